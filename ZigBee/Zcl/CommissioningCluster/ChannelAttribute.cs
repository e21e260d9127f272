/*
 * Describes one Commissioning-cluster attribute whose cluster, attribute ID, manufacturer code and
 * data type are fixed constants. Each of the three constructors passes those constants to
 * ZclAttribute and differs only in what it adds: nothing, a status, or a value.
 */
using ZigBee;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.CommissioningCluster
{
    public class ChannelAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID
            = ZclClusterId.Commissioning;
        public const ZclManufacturerCode MANUFACTURER_CODE
            = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt8;
        public const ushort ATTRIBUTE_ID = 0x4000;

        public ChannelAttribute()
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Carries a status but no attribute value.
        /// </summary>
        public ChannelAttribute(ZclStatus status)
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                status, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Stores the byte as UInt8 data with SUCCESS status; the cast to ulong only widens, so 11
        /// stays 11.
        /// </summary>
        public ChannelAttribute(
            byte channel
            ) :
            base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                ZclStatus.SUCCESS, new ZclAttributeData(
                    DATA_TYPE, (ulong)channel
                )
                )
        {
        }
    }
}
