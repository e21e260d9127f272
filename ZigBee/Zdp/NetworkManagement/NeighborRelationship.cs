/*
 * Relationship of a neighbor to this device, from parent to previous child.
 */
namespace ZigBee.Zdp.NetworkManagement
{
    public enum NeighborRelationship
    {
        Parent          = 0x00,
        Child           = 0x01,
        Sibling         = 0x02,
        Other           = 0x03,
        PreviousChild   = 0x04
    }
}
