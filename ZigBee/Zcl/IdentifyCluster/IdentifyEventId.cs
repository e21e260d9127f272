/*
 * Identify event codes, from 0x00 for no event to 0x03 for selected.
 */
namespace ZigBee.Zcl.IdentifyCluster
{
    public enum IdentifyEventId
    {
        NoEvent         = 0x00,
        InConfiguration = 0x01,
        PartOf          = 0x02,
        Selected        = 0x03
    }
}
