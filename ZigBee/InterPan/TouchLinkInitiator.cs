/*
 * Yes/no flag, 0x00 or 0x01, marking a touch link initiator.
 */
namespace ZigBee.InterPan
{
    public enum TouchLinkInitiator
    {
        No = 0x00,
        Yes = 0x01
    }
}
