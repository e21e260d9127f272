/*
 * Describes attribute 0x0000 of the area assignment cluster as an unsigned 16-bit value with no
 * manufacturer code. The constructors build it with no value, with only a status, or with a value.
 */
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.AreaAssignmentCluster
{
    public class AreaAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.AreaAssignment;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        public const ushort ATTRIBUTE_ID = 0x0000;

        public AreaAttribute() :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }

        public AreaAttribute(ZclStatus status) :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
        {
        }

        /// <summary>
        /// A supplied area value implies status Success and is wrapped as UInt16 attribute data.
        /// </summary>
        public AreaAttribute(ushort area) :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.Success, new ZclAttributeData(DATA_TYPE, area))
        {
        }
    }
}
