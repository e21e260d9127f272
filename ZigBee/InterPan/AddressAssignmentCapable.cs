/*
 * Two-value byte flag for whether a device can assign network addresses.
 */
namespace ZigBee.InterPan
{
    public enum AddressAssignmentCapable
    {
        NonCapable  = 0x00,
        Capable     = 0x01
    }
}
