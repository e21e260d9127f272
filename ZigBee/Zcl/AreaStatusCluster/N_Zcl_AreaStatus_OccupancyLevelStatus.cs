/*
 * Area occupancy level: vacant, or occupied below, at or above target.
 */
namespace ZigBee.Zcl.AreaStatusCluster
{
    public enum N_Zcl_AreaStatus_OccupancyLevelStatus
    {
        Vacant        = 0x00,
        OccupiedBelow = 0x01,
        OccupiedTarget= 0x02,
        OccupiedAbove = 0x03
    }
}
