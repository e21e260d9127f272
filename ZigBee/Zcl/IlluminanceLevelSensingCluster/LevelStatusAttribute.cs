/*
 * Defines attribute 0x0000 of the illuminance level sensing cluster as an 8-bit enumeration with
 * no manufacturer code. It offers a type-only constructor, a status-only constructor and a value
 * constructor. The value form wraps the byte as Enum8 data and marks it SUCCESS.
 */
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.IlluminanceLevelSensingCluster
{
    public class LevelStatusAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.IlluminanceLevelSensing;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.Enum8;
        public const ushort ATTRIBUTE_ID = 0x0000;

        #region Constructors

        /// <summary>
        /// Key and type are set but there is no value.
        /// </summary>
        public LevelStatusAttribute()
            : base(ZclClusterId.IlluminanceLevelSensing, ATTRIBUTE_ID, ZclManufacturerCode.None, ZclDataType.Enum8)
        {

        }

        /// <summary>
        /// Carries a status without a value.
        /// </summary>
        public LevelStatusAttribute(ZclStatus status)
            : base(ZclClusterId.IlluminanceLevelSensing, ATTRIBUTE_ID, ZclManufacturerCode.None, status, ZclDataType.Enum8)
        {

        }

        /// <summary>
        /// The raw byte is stored as Enum8 data; the attribute's type is then taken from that data.
        /// </summary>
        public LevelStatusAttribute(byte levelStatus)
            : base(ZclClusterId.IlluminanceLevelSensing, ATTRIBUTE_ID, ZclManufacturerCode.None, ZclStatus.SUCCESS, new ZclAttributeData(ZclDataType.Enum8, levelStatus))
        {
        }

        #endregion

    }
}
