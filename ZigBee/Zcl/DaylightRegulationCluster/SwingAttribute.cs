/*
 * Describes attribute 0x0001 of the DaylightRegulation cluster, an unsigned 16-bit swing value
 * with no manufacturer code, created empty, with only a status, or with a value and Success
 * status.
 */
namespace ZigBee.Zcl.DaylightRegulationCluster
{
    public class SwingAttribute : Foundation.ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.DaylightRegulation;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        public const ushort ATTRIBUTE_ID = 0x0001;

        public SwingAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }

        public SwingAttribute(ZclStatus status)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
        {
        }

        /// <summary>
        /// The swing value is wrapped as UInt16 attribute data and the status is fixed at Success.
        /// </summary>
        public SwingAttribute(ushort lightRegulationSwing)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.Success, new Foundation.ZclAttributeData(DATA_TYPE, lightRegulationSwing))
        {
        }
    }
}
