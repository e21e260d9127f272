/*
 * Declares Scenes cluster attribute 0x0005 with the IEEE address data type and no manufacturer
 * code. Its constructors create an empty attribute, an attribute holding only a status, or one
 * holding an address value.
 */
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.ScenesCluster
{
    // Table 8-18 Scene Table Extensions
    // Indicates IEEE address of device that last configured contents of the associated scene list.
    public class LastConfiguredByAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.Scenes;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.IEEE;
        public const ushort ATTRIBUTE_ID = 0x0005;

        public LastConfiguredByAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        { }
        public LastConfiguredByAttribute(ZclStatus status)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
        { }
        /// <summary>
        /// The address bytes are read as one 64-bit value through PayloadReader, so the array must
        /// supply at least eight bytes, and only the first eight are used.
        /// </summary>
        public LastConfiguredByAttribute(byte[] ieeeAddress)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.SUCCESS, new ZclAttributeData(DATA_TYPE, new PayloadReader(new Payload(ieeeAddress)).GetUInt64()))
        { }
    }
}
