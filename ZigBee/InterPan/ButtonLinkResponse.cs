/*
 * Yes/no flag, 0x00 or 0x01, for a button link response.
 */
namespace ZigBee.InterPan
{
    public enum ButtonLinkResponse
    {
        No = 0x00,
        Yes = 0x01
    }
}
