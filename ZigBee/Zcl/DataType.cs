/*
 * Maps each ZCL data type to its one-byte type code; the byte backing lets a received type byte be
 * cast directly. Codes come in blocks by kind: 0x08 to 0x0B for raw data, 0x20 to 0x25 for
 * unsigned integers and 0x28 to 0x2B for signed ones. A byte not listed, for example 0x26, casts
 * without error but matches no member.
 */
using System;

namespace ZigBee.Zcl
{
    public enum ZclDataType : byte
    {
        NoData              = 0x00,
        
        Data8               = 0x08,
        Data16              = 0x09,
        Data24              = 0x0A,
        Data32              = 0x0B,

        Boolean             = 0x10,

        Bitmap8             = 0x18,
        Bitmap16            = 0x19,
        Bitmap24            = 0x1A,
        Bitmap32            = 0x1B,

        UInt8               = 0x20,
        UInt16              = 0x21,
        UInt24              = 0x22,
        UInt32              = 0x23,
        UInt40              = 0x24,
        UInt48              = 0x25,

        Int8                = 0x28,
        Int16               = 0x29,
        Int24               = 0x2A,
        Int32               = 0x2B,
        
        Enum8               = 0x30,
        Enum16              = 0x31,

        SemiPrec            = 0x38,
        SinglePrec          = 0x39,
        DoublePrec          = 0x3A,

        OctetStr            = 0x41,
        CharStr             = 0x42,

        Tod                 = 0xE0,
        Date                = 0xE1,
        Utc                 = 0xE2,

        ClusterId           = 0xE8,
        AttrId              = 0xE9,
        BacOid              = 0xEA,

        IEEE                = 0xF0,
        NetworkKey          = 0xF1,

        Unknown             = 0xFF
    }
}
