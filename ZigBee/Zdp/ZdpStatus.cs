/*
 * ZDP status codes: 0x00 is success and failures start at 0x80, with gaps such as 0x85 left
 * unnamed.
 */
namespace ZigBee.Zdp
{
    public enum ZdpStatus
    {
        Success             = 0x00,
        InvalidRequestType  = 0x80,
        DeviceNotFound      = 0x81,
        InvalidEndpoint     = 0x82,
        NotActive           = 0x83,
        NotSupported        = 0x84,
        NoEntry             = 0x88,
        NoDescriptor        = 0x89,
        TableFull           = 0x8c
    }
}
