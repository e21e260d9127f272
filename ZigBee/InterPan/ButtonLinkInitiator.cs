/*
 * Yes/no flag, 0x00 or 0x01, marking a button link initiator.
 */
namespace ZigBee.InterPan
{
    public enum ButtonLinkInitiator
    {
        No = 0x00,
        Yes = 0x01
    }
}
