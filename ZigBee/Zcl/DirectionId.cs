/*
 * Direction of a ZCL frame: client to server, or back.
 */
namespace ZigBee.Zcl
{
    public enum ZclDirection
    {
        ClientToServer = 0x00,
        ServerToClient = 0x01
    }
}
