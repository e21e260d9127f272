namespace ZigBee
{
    /// <summary>
    /// Only the two special endpoints are named. A cast of any other byte is valid but has no name.
    /// </summary>
    public enum Endpoint
    {
        /// <summary>Device endpoint
        /// </summary>
        Device    = 0x00,

        /// <summary>Broadcast to all endpoints
        /// </summary>
        Broadcast = 0xff
    }
}
