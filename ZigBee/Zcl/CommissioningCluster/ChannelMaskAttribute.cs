/*
 * Describes the Commissioning-cluster attribute with ID 0x0003 as a Bitmap32 ZclAttribute. All
 * three constructors forward the same fixed cluster, ID, manufacturer code and type, and add
 * either nothing, a status, or a value.
 */
using ZigBee;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.CommissioningCluster
{
    public class ChannelMaskAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID
            = ZclClusterId.Commissioning;
        public const ZclManufacturerCode MANUFACTURER_CODE
            = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.Bitmap32;
        public const ushort ATTRIBUTE_ID = 0x0003;

        public ChannelMaskAttribute()
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Status only; no data object is built.
        /// </summary>
        public ChannelMaskAttribute(ZclStatus status)
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                status, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// The uint widens to ulong with the top 32 bits zero, so 0x00000800 becomes
        /// 0x0000000000000800 and no bit is lost.
        /// </summary>
        public ChannelMaskAttribute(
            uint channelMask
            ) :
            base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                ZclStatus.SUCCESS, new ZclAttributeData(
                    DATA_TYPE, (ulong)channelMask
                )
                )
        {
        }
    }
}
