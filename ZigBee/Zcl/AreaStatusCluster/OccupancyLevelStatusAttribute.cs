/*
 * Describes attribute 0x0000 of the area status cluster as an 8-bit enumeration with no
 * manufacturer code. The constructors build it with no value, with only a status, or with a value.
 */
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.AreaStatusCluster
{
    public class OccupancyLevelStatusAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.AreaStatus;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.Enum8;
        public const ushort ATTRIBUTE_ID = 0x0000;

        public OccupancyLevelStatusAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }

        public OccupancyLevelStatusAttribute(ZclStatus status)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
        {
        }

        /// <summary>
        /// Despite its name, the byte argument is the attribute value, stored as Enum8 with status
        /// Success; a ZclStatus argument selects the previous constructor instead.
        /// </summary>
        public OccupancyLevelStatusAttribute(byte status)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.Success, new ZclAttributeData(DATA_TYPE, status))
        {
        }
    }
}
