/*
 * Describes attribute 0x0002 of the DaylightRegulation cluster, an unsigned 16-bit value with no
 * manufacturer code, built with no value, with only a status, or with a value and Success status.
 */
namespace ZigBee.Zcl.DaylightRegulationCluster
{
    public class SensorAttribute : Foundation.ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.DaylightRegulation;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        public const ushort ATTRIBUTE_ID = 0x0002;

        public SensorAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }

        public SensorAttribute(ZclStatus status)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
        {
        }

        /// <summary>
        /// The ushort is wrapped as UInt16 attribute data, so this constructor always reports
        /// Success.
        /// </summary>
        public SensorAttribute(ushort sensorAddress)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.Success, new Foundation.ZclAttributeData(DATA_TYPE, sensorAddress))
        {
        }
    }
}
