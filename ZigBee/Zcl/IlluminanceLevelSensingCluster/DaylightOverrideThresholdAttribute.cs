/*
 * Defines attribute 0x4000 of the illuminance level sensing cluster as an unsigned 16-bit
 * attribute with no manufacturer code. Its constructors give a type-only form for requests, a
 * status-only form for failed responses, and a value form marked SUCCESS whose type the base
 * constructor takes from the value.
 */
using System;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.IlluminanceLevelSensingCluster
{
    public class DaylightOverrideThresholdAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.IlluminanceLevelSensing;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        public const ushort ATTRIBUTE_ID = 0x4000;

        #region Constructors

        /// <summary>
        /// Type is set but there is no value, so this form suits building a read request.
        /// </summary>
        public DaylightOverrideThresholdAttribute()
            : base(ZclClusterId.IlluminanceLevelSensing, ATTRIBUTE_ID, ZclManufacturerCode.None, ZclDataType.UInt16)
        {
        }

        /// <summary>
        /// Status and type are set but there is no value, as in an error response.
        /// </summary>
        public DaylightOverrideThresholdAttribute(ZclStatus status)
            : base(ZclClusterId.IlluminanceLevelSensing, ATTRIBUTE_ID, ZclManufacturerCode.None, status, ZclDataType.UInt16)
        {
        }

        /// <summary>
        /// Wraps the number as UInt16 attribute data and marks it SUCCESS; the base constructor
        /// then takes the type from that data.
        /// </summary>
        public DaylightOverrideThresholdAttribute(UInt16 daylightOverrideThreshold)
            : base(ZclClusterId.IlluminanceLevelSensing, ATTRIBUTE_ID, ZclManufacturerCode.None, ZclStatus.SUCCESS, new ZclAttributeData(ZclDataType.UInt16, daylightOverrideThreshold))
        {
        }

        #endregion
    }
}
