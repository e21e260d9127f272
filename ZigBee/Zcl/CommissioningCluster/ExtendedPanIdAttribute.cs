/*
 * Describes the Commissioning-cluster attribute with ID 0x0001 as an IEEE-typed ZclAttribute. The
 * three constructors forward fixed cluster, ID, manufacturer code and type, adding nothing, a
 * status, or a 64-bit value.
 */
using ZigBee;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.CommissioningCluster
{
    public class ExtendedPanIdAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID
            = ZclClusterId.Commissioning;
        public const ZclManufacturerCode MANUFACTURER_CODE
            = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.IEEE;
        public const ushort ATTRIBUTE_ID = 0x0001;

        public ExtendedPanIdAttribute()
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Status only, with no data attached.
        /// </summary>
        public ExtendedPanIdAttribute(ZclStatus status)
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                status, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Needs no cast because the parameter is already ulong; all 64 bits go into
        /// ZclAttributeData as given.
        /// </summary>
        public ExtendedPanIdAttribute(
            ulong extendedPanId
            ) :
            base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                ZclStatus.SUCCESS, new ZclAttributeData(
                    DATA_TYPE, extendedPanId
                )
                )
        {
        }
    }
}
