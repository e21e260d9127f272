namespace ZigBee.Zcl
{
    public enum ZclManufacturerCode : ushort
    {
        None    = 0x0000,
        Zentevik = 0x100B
    }
}
