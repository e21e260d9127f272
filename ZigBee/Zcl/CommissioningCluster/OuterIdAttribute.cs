/*
 * Describes the Commissioning cluster's unsigned 16-bit attribute ATTRIBUTE_ID with no
 * manufacturer code, built empty, with a status, or with a value.
 */
using System;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.CommissioningCluster
{
    public class OuterIdAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.Commissioning;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        public const ushort ATTRIBUTE_ID = 0x4060;

        /// <summary>
        /// Only the identity and data type reach the base; no status or value is given.
        /// </summary>
        public OuterIdAttribute()
            : base( ZclClusterId.Commissioning, ATTRIBUTE_ID, ZclManufacturerCode.None, ZclDataType.UInt16 )
        {}

        /// <summary>
        /// Carries a caller-given status with the identity and data type, without a value.
        /// </summary>
        public OuterIdAttribute( ZclStatus status )
            : base( ZclClusterId.Commissioning, ATTRIBUTE_ID, ZclManufacturerCode.None, status, ZclDataType.UInt16 )
        {}

        /// <summary>
        /// Stores the value as UInt16 attribute data and fixes the status at SUCCESS.
        /// </summary>
        public OuterIdAttribute( UInt16 outerId )
            : base( ZclClusterId.Commissioning, ATTRIBUTE_ID, ZclManufacturerCode.None, ZclStatus.SUCCESS, new ZclAttributeData(ZclDataType.UInt16, outerId) )
        {}
    }
}
