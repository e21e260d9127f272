/*
 * Describes the IlluminanceMeasurement-cluster attribute with ID 0x0000 as a UInt16 ZclAttribute,
 * with cluster, ID, manufacturer code and type fixed as constants. The constructors forward them
 * and add nothing, a status, or a value.
 */
using ZigBee;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.IlluminanceMeasurementCluster
{
    public class MeasuredValueAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID
            = ZclClusterId.IlluminanceMeasurement;
        public const ZclManufacturerCode MANUFACTURER_CODE
            = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        public const ushort ATTRIBUTE_ID = 0x0000;

        public MeasuredValueAttribute()
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Status only; no data is built.
        /// </summary>
        public MeasuredValueAttribute(ZclStatus status)
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                status, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Unlike its Commissioning siblings, the ushort is passed without an explicit cast; its
        /// range is still 0 to 65535.
        /// </summary>
        public MeasuredValueAttribute(
            ushort measuredValue
            ) :
            base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                ZclStatus.SUCCESS, new ZclAttributeData(
                    DATA_TYPE, measuredValue
                )
                )
        {
        }
    }
}
