/*
 * Device role on the network: coordinator, router or end device.
 */
namespace ZigBee.InterPan
{
    public enum LogicalType
    {
        Coordinator	= 0x00,
        Router      = 0x01,
        EndDevice   = 0x02
    }
}
