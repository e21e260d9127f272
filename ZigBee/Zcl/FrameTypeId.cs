/*
 * Frame type: foundation commands for all clusters, or cluster-specific ones.
 */
namespace ZigBee.Zcl
{
    public enum ZclFrameType
    {
        Foundation      = 0x00,
        ClusterSpecific = 0x01
    }
}
