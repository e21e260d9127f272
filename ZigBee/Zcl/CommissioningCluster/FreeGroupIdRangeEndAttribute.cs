/*
 * Describes a UInt16 Commissioning-cluster attribute with ID 0x4004, whose cluster, ID,
 * manufacturer code and type are constants. The constructors all forward these and add either
 * nothing, a status, or a value.
 */
using ZigBee;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.CommissioningCluster
{
    public class FreeGroupIdRangeEndAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID
            = ZclClusterId.Commissioning;
        public const ZclManufacturerCode MANUFACTURER_CODE
            = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        public const ushort ATTRIBUTE_ID = 0x4004;

        public FreeGroupIdRangeEndAttribute()
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Reports a status without any value.
        /// </summary>
        public FreeGroupIdRangeEndAttribute(ZclStatus status)
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                status, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Widens the ushort to ulong and wraps it with SUCCESS status, so 0xFFFF is kept as
        /// 0xFFFF.
        /// </summary>
        public FreeGroupIdRangeEndAttribute(
            ushort freeGroupIdRangeEnd
            ) :
            base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                ZclStatus.SUCCESS, new ZclAttributeData(
                    DATA_TYPE, (ulong)freeGroupIdRangeEnd
                )
                )
        {
        }
    }
}
