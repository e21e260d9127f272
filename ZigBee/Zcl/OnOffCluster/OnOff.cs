/*
 * Defines five attributes of the On/Off cluster as ZclAttribute subclasses with no manufacturer
 * code. OnOffAttribute, id 0x0000, is Boolean and converts a bool to the byte 1 or 0. Power-up
 * state (0x4000) and restore light state (0x4011) are also Boolean but take the byte directly.
 * Light level status mode (0x4012) and light switch target (0x4013) are Enum8 bytes. Every value
 * constructor marks its attribute Success, and all but OnOffAttribute also offer a status-only
 * constructor.
 */
using System;

namespace ZigBee.Zcl.OnOffCluster
{
    #region On/Off Attribute
    /// <summary>
    /// This attribute identifies a lights status as being On or Off.
    /// </summary>
    public class OnOffAttribute : ZigBee.Zcl.Foundation.ZclAttribute
    {
        /// <summary>
        /// The base type and ZclAttributeData are named through Foundation because this file has no
        /// using for it; inside ZigBee.Zcl.OnOffCluster the short Foundation prefix resolves to
        /// ZigBee.Zcl.Foundation.
        /// </summary>
        public const ZclClusterId CLUSTER_ID = ZclClusterId.OnOff;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.Boolean;
        public const ushort ATTRIBUTE_ID = 0x0000;

        /// <summary>
        /// OnOffAttribute has only this and the bool constructor, with no status-only form like its
        /// siblings.
        /// </summary>
        public OnOffAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }

        /// <summary>
        /// true is stored as byte 1 and false as byte 0, so the data object receives a byte rather
        /// than a bool even though the type is Boolean.
        /// </summary>
        public OnOffAttribute(bool onOff)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.Success, new Foundation.ZclAttributeData(DATA_TYPE, (byte)(onOff == true ? 1 : 0)))
        {
        }
    }
    #endregion

    #region Light Level Status Mode Attribute
    /// <summary>
    /// This attribute identifies the Light Level Status Mode.
    /// </summary>
    public class LightLevelStatusModeAttribute : ZigBee.Zcl.Foundation.ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.OnOff;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        /// <summary>
        /// Enum8 values are single raw bytes, and the constructor below does not check them against
        /// any set of allowed values.
        /// </summary>
        public const ZclDataType DATA_TYPE = ZclDataType.Enum8;
        public const ushort ATTRIBUTE_ID = 0x4012;

        public LightLevelStatusModeAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }

        public LightLevelStatusModeAttribute(ZclStatus status)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
        {
        }

        public LightLevelStatusModeAttribute(byte lightLevelStatusMode)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.Success, new Foundation.ZclAttributeData(DATA_TYPE, lightLevelStatusMode))
        {
        }
    }
    #endregion

    #region Light Switch Target Attribute
    /// <summary>
    /// This attribute identifies the Light Switch Target.
    /// </summary>
    public class LightSwitchTargetAttribute : ZigBee.Zcl.Foundation.ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.OnOff;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.Enum8;
        /// <summary>
        /// Shares the Enum8 type with light level status mode and differs only in attribute id, so
        /// swapping the two classes changes which attribute is addressed but not the encoding.
        /// </summary>
        public const ushort ATTRIBUTE_ID = 0x4013;

        public LightSwitchTargetAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }

        public LightSwitchTargetAttribute(ZclStatus status)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
        {
        }

        public LightSwitchTargetAttribute(byte lightSwitchTarget)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.Success, new Foundation.ZclAttributeData(DATA_TYPE, lightSwitchTarget))
        {
        }
    }
    #endregion

    #region Power Up State Attribute
    /// <summary>
    /// This attribute identifies the Power Up State.
    /// </summary>
    public class PowerUpStateAttribute : ZigBee.Zcl.Foundation.ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.OnOff;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.Boolean;
        /// <summary>
        /// Although the type is Boolean, the value constructor below takes a byte, so callers
        /// supply the encoded value themselves, as OnOffAttribute does with 1 or 0.
        /// </summary>
        public const ushort ATTRIBUTE_ID = 0x4000;

        public PowerUpStateAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }

        public PowerUpStateAttribute(ZclStatus status)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
        {
        }

        /// <summary>
        /// The byte goes into ZclAttributeData unchanged, with no mapping from bool here.
        /// </summary>
        public PowerUpStateAttribute(byte powerUpState)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.Success, new Foundation.ZclAttributeData(DATA_TYPE, powerUpState))
        {
        }
    }
    #endregion

    #region Restore Light State Attribute
    /// <summary>
    /// This attribute identifies the Restore Light Sate.
    /// </summary>
    public class RestoreLightStateAttribute : ZigBee.Zcl.Foundation.ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.OnOff;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.Boolean;
        public const ushort ATTRIBUTE_ID = 0x4011;

        public RestoreLightStateAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }

        public RestoreLightStateAttribute(ZclStatus status)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
        {
        }

        /// <summary>
        /// Same byte-for-Boolean handling as PowerUpStateAttribute.
        /// </summary>
        public RestoreLightStateAttribute(byte restoreLightState)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.Success, new Foundation.ZclAttributeData(DATA_TYPE, restoreLightState))
        {
        }
    }
    #endregion
}
