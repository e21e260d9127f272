/*
 * Byte flag for whether a device is factory new or not.
 */
namespace ZigBee.InterPan
{
    public enum FactoryState
    {
        NonFactoryNew   = 0x00,
        FactoryNew      = 0x01
    }
}
