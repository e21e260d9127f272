/*
 * Describes attribute 0x10 of the illuminance level sensing cluster as an unsigned 16-bit value
 * with no manufacturer code. The constructors build it with no value, with only a status, or with
 * a value.
 */
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.IlluminanceLevelSensingCluster
{
    public class IlluminanceTargetLevelAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.IlluminanceLevelSensing;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        public const ushort ATTRIBUTE_ID = 0x10;

        public IlluminanceTargetLevelAttribute() :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }

        public IlluminanceTargetLevelAttribute(ZclStatus status) :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
        {
        }

        /// <summary>
        /// A supplied target level implies status Success and is wrapped as UInt16 attribute data.
        /// </summary>
        public IlluminanceTargetLevelAttribute(ushort illuminanceTargetLevel) :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.Success, new ZclAttributeData(DATA_TYPE, illuminanceTargetLevel))
        {
        }
    }     
}
