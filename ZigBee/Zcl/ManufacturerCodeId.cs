/*
 * Manufacturer codes; None, Standard and UseProfileDefault are all aliases of 0x0000.
 */
namespace ZigBee.Zcl
{
    public enum ZclManufacturerCode : ushort
    {
        None    = 0x0000,
        Standard = None,
        UseProfileDefault = None,
        Zentevik = 0x100B
    }
}
