/*
 * Describes a UInt16 Commissioning-cluster attribute with ID 0x0002, with cluster, ID,
 * manufacturer code and type fixed as constants. The three constructors pass those constants on
 * and add nothing, a status, or a value.
 */
using ZigBee;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.CommissioningCluster
{
    public class PanIdAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID
            = ZclClusterId.Commissioning;
        public const ZclManufacturerCode MANUFACTURER_CODE
            = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        public const ushort ATTRIBUTE_ID = 0x0002;

        public PanIdAttribute()
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Gives a status without a value.
        /// </summary>
        public PanIdAttribute(ZclStatus status)
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                status, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// The ushort widens to ulong with SUCCESS status, so 0x1A62 stays 0x1A62.
        /// </summary>
        public PanIdAttribute(
            ushort panId
            ) :
            base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                ZclStatus.SUCCESS, new ZclAttributeData(
                    DATA_TYPE, (ulong)panId
                )
                )
        {
        }
    }
}
