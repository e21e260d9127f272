/*
 * 0x00 keeps the default response enabled; 0x01 limits it to errors.
 */
namespace ZigBee.Zcl
{
    public enum ZclDisableDefaultResponse
    {
        DefaultResponseEnabled = 0x00,
        OnlyOnError = 0x01
    }
}
