/*
 * Describes a UInt16 Commissioning-cluster attribute with ID 0x4002, whose cluster, ID,
 * manufacturer code and type are constants. Each constructor forwards them to ZclAttribute and
 * adds nothing, a status, or a value.
 */
using ZigBee;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.CommissioningCluster
{
    public class FreeNetworkAddressRangeEndAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID
            = ZclClusterId.Commissioning;
        public const ZclManufacturerCode MANUFACTURER_CODE
            = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        public const ushort ATTRIBUTE_ID = 0x4002;

        public FreeNetworkAddressRangeEndAttribute()
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Carries a status and no value.
        /// </summary>
        public FreeNetworkAddressRangeEndAttribute(ZclStatus status)
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                status, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Widens the ushort to ulong and marks it SUCCESS; 0x0FFF is stored as 0x0FFF.
        /// </summary>
        public FreeNetworkAddressRangeEndAttribute(
            ushort freeNetworkAddressRangeEnd
            ) :
            base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                ZclStatus.SUCCESS, new ZclAttributeData(
                    DATA_TYPE, (ulong)freeNetworkAddressRangeEnd
                )
                )
        {
        }
    }
}
