/*
 * Describes the Commissioning cluster's signed 8-bit attribute ATTRIBUTE_ID with no manufacturer
 * code, built empty, with a status, or with a value.
 */
using System;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.CommissioningCluster
{
    public class RssiThresholdAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.Commissioning;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.Int8;
        public const ushort ATTRIBUTE_ID = 0x4070;

        public RssiThresholdAttribute()
            : base( ZclClusterId.Commissioning, ATTRIBUTE_ID, ZclManufacturerCode.None, ZclDataType.Int8 )
        {}

        /// <summary>
        /// Pairs a caller-given status with the identity and Int8 type, with no value.
        /// </summary>
        public RssiThresholdAttribute( ZclStatus status )
            : base( ZclClusterId.Commissioning, ATTRIBUTE_ID, ZclManufacturerCode.None, status, ZclDataType.Int8 )
        {}

        /// <summary>
        /// The cast to UInt64 sign-extends, so a threshold of -70 is handed over as
        /// 0xFFFFFFFFFFFFFFBA under Int8, and the status is SUCCESS.
        /// </summary>
        public RssiThresholdAttribute( SByte threshold )
            : base( ZclClusterId.Commissioning, ATTRIBUTE_ID, ZclManufacturerCode.None, ZclStatus.SUCCESS, new ZclAttributeData(ZclDataType.Int8, (UInt64)threshold) )
        {}
    }
}
