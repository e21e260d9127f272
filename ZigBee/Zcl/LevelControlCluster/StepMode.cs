/*
 * Step direction for level changes: 0x00 is up, 0x01 is down.
 */
namespace ZigBee.Zcl.LevelControlCluster
{
    public enum StepMode
    {
        Up   = 0x00,
        Down = 0x01
    }
}
