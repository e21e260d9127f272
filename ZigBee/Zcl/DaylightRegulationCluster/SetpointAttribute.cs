/*
 * Describes attribute 0x0000 of the DaylightRegulation cluster, an unsigned 16-bit setpoint with
 * no manufacturer code; the constructors give no value, only a status, or a value with Success
 * status.
 */
namespace ZigBee.Zcl.DaylightRegulationCluster
{
    public class SetpointAttribute : Foundation.ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.DaylightRegulation;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        public const ushort ATTRIBUTE_ID = 0x0000;

        public SetpointAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }

        public SetpointAttribute(ZclStatus status)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
        {
        }

        /// <summary>
        /// The setpoint is wrapped as UInt16 attribute data and the status is fixed at Success.
        /// </summary>
        public SetpointAttribute(ushort lightRegulationSetpoint)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.Success, new Foundation.ZclAttributeData(DATA_TYPE, lightRegulationSetpoint))
        {
        }
    }
}
