/*
 * ZCL status byte values, which can be cast straight from a status byte. SUCCESS is an alias of
 * Success, so the two compare equal and ToString on 0x00 may return either name. Error codes start
 * at 0x80, and an unlisted byte such as 0x8E still casts but matches no member.
 */
namespace ZigBee.Zcl
{
    public enum ZclStatus : byte
    {
        Success                     = 0x00,
        SUCCESS                     = Success,
        Failure                     = 0x01,

        MalformedCommand            = 0x80,
        UnsupClusterCommand         = 0x81,
        UnsupGeneralCommand         = 0x82,
        UnsupManuClusterCommand     = 0x83,
        UnsupManuGeneralCommand     = 0x84,
        InvalidField                = 0x85,
        UnsupportedAttribute        = 0x86,
        Invalid_Value               = 0x87,
        ReadOnly                    = 0x88,
        InsufficientSpace           = 0x89,
        DuplicateExists             = 0x8A,
        NotFound                    = 0x8B,
        UnreportableAttribute       = 0x8C,
        InvalidDataType             = 0x8D,
        InconsistentStartupState    = 0x90
    }
}
