/*
 * Selects normal or time-windowed touch link behaviour, as 0x00 or 0x01.
 */
namespace ZigBee.InterPan
{
    public enum TouchLinkTimeWindow
    {
        Normal          = 0x00,
        TimeWindowed    = 0x01
    }
}
