/*
 * Whether a neighbor's receiver stays on when idle; 0x02 means unknown.
 */
namespace ZigBee.Zdp.NetworkManagement
{
    public enum NeighborRxOnWhenIdle
    {
        No      = 0x00,
        Yes     = 0x01,
        Unknown = 0x02
    }
}
