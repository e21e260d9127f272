/*
 * Describes the Commissioning-cluster attribute with ID 0x0006 as an Enum8 ZclAttribute, with
 * cluster, ID, manufacturer code and type as constants. The constructors forward these and add
 * nothing, a status, or a byte value.
 */
using ZigBee;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.CommissioningCluster
{
    public class StartupControlAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID
            = ZclClusterId.Commissioning;
        public const ZclManufacturerCode MANUFACTURER_CODE
            = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.Enum8;
        public const ushort ATTRIBUTE_ID = 0x0006;

        public StartupControlAttribute()
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Reports a status with no value attached.
        /// </summary>
        public StartupControlAttribute(ZclStatus status)
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                status, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// The byte widens to ulong under the Enum8 type with SUCCESS status, so 3 stays 3.
        /// </summary>
        public StartupControlAttribute(
            byte startupControl
            ) :
            base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                ZclStatus.SUCCESS, new ZclAttributeData(
                    DATA_TYPE, (ulong)startupControl
                )
                )
        {
        }
    }
}
