/*
 * Describes the Commissioning-cluster attribute with ID 0x0000 as a UInt16 ZclAttribute, keeping
 * cluster, ID, manufacturer code and type as constants. All constructors forward these; they add
 * nothing, a status, or a value.
 */
using ZigBee;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.CommissioningCluster
{
    public class ShortAddressAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID
            = ZclClusterId.Commissioning;
        public const ZclManufacturerCode MANUFACTURER_CODE
            = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        public const ushort ATTRIBUTE_ID = 0x0000;

        public ShortAddressAttribute()
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Status only; the value stays absent.
        /// </summary>
        public ShortAddressAttribute(ZclStatus status)
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                status, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Widens the ushort to ulong and wraps it with SUCCESS status; 0x0000 through 0xFFFF are
        /// all kept as given.
        /// </summary>
        public ShortAddressAttribute(
            ushort shortAddress
            ) :
            base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                ZclStatus.SUCCESS, new ZclAttributeData(
                    DATA_TYPE, (ulong)shortAddress
                )
                )
        {
        }
    }
}
