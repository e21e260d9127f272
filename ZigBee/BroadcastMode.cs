namespace ZigBee
{
    /// <summary>
    /// The underlying type is int, but these are 16-bit NWK addresses. Any short address from
    /// 0xfff8 to 0xffff is a broadcast, so cast to ushort when writing the field.
    /// </summary>
    public enum BroadcastMode
    {
        /// <summary>0xfff8
        /// </summary>
        Reserverd_F8 = 0xfff8,

        /// <summary>0xfff9
        /// </summary>
        Reserverd_F9 = 0xfff9,

        /// <summary>0xfffa
        /// </summary>
        Reserverd_FA = 0xfffa,

        /// <summary>0xfffb
        /// </summary>
        Reserverd_FB = 0xfffb,

        /// <summary>Routers and Coordinators
        /// </summary>
        RoutersAndCoordinators = 0xfffc,

        /// <summary>Receiver is on when idle
        /// </summary>
        RxOnWhenIdle      = 0xfffd,

        /// <summary>Reserved (0xfffe)
        /// </summary>
        Reserverd_Invalid = 0xfffe,

        /// <summary>All non-sleeping devices
        /// </summary>
        AllDevices          = 0xffff
    }
}
