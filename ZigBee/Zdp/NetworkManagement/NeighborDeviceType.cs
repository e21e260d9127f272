/*
 * Neighbor table device role, with 0x03 when the role is unknown.
 */
namespace ZigBee.Zdp.NetworkManagement
{
    public enum NeighborDeviceType
    {
        Coordinator = 0x00,
        Router      = 0x01,
        EndDevice   = 0x02,
        Unknown     = 0x03
    }
}
