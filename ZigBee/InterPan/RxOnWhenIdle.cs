/*
 * Yes/no flag, 0x00 or 0x01, for a receiver on when idle.
 */
namespace ZigBee.InterPan
{
    public enum RxOnWhenIdle
    {
        No  = 0x00,
        Yes = 0x01
    }
}
