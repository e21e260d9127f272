namespace ZigBee
{
    /// <summary>
    /// Values are not consecutive, so most cast bytes are undefined; check with Enum.IsDefined.
    /// </summary>
    public enum AddressingMode
    {
        NotPresent = 0x4e,
        
        /// <summary>Indirect NWK address
        /// </summary>
        Short      = 0x53,
        
        /// <summary>Direct IEEE address
        /// </summary>
        Long       = 0x4c,
        
        /// <summary>Indirect group id
        /// </summary>
        Group      = 0x47,
        Broadcast  = 0x42,
        Local      = 0x4f
    }
}
