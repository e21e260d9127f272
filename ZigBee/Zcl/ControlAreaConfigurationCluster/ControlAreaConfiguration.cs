/*
 * Defines four attributes of the control area configuration cluster, each a ZclAttribute subclass
 * with no manufacturer code and its own attribute id from 0x0000 to 0x0003. Three hold UInt16
 * identifiers and the profile id flag holds a Boolean. Every class offers the same three
 * constructors: identity and type only, identity with a caller-given status and no value, and
 * identity with a value whose status is fixed to Success.
 */
using System;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.ControlAreaConfigurationCluster
{
    #region Control Area Information ID Attribute
    /// <summary>
    /// This attribute identifies the Control Area Information table on the device.
    /// </summary>
    public class ControlAreaInformationIdAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.ControlAreaConfiguration;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        public const ushort ATTRIBUTE_ID = 0x0000;

        /// <summary>
        /// Passes only the identity and data type, with no status and no value.
        /// </summary>
        public ControlAreaInformationIdAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }

        /// <summary>
        /// Carries a status but no value, so a non-Success result can be represented for this
        /// attribute.
        /// </summary>
        public ControlAreaInformationIdAttribute(ZclStatus status)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
        {
        }

        /// <summary>
        /// The id is wrapped in a ZclAttributeData tagged UInt16, and the status is set to Success.
        /// </summary>
        public ControlAreaInformationIdAttribute(ushort controlAreaInformationId)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.Success, new ZclAttributeData(DATA_TYPE, controlAreaInformationId))
        {
        }
    }
    #endregion

    #region Heartbeat ID Attribute
    /// <summary>
    /// This attribute identifies the Heartbeat on the device.
    /// </summary>
    public class HeartbeatIdAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.ControlAreaConfiguration;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        /// <summary>
        /// Attribute ids repeat across clusters, so this class is identified by CLUSTER_ID together
        /// with this value.
        /// </summary>
        public const ushort ATTRIBUTE_ID = 0x0001;

        public HeartbeatIdAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }

        public HeartbeatIdAttribute(ZclStatus status)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
        {
        }

        /// <summary>
        /// Same pattern as the control area constructor: the value is tagged UInt16 and marked
        /// Success.
        /// </summary>
        public HeartbeatIdAttribute(ushort heartbeatId)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.Success, new ZclAttributeData(DATA_TYPE, heartbeatId))
        {
        }
    }
    #endregion

    #region Configuration ID Attribute
    /// <summary>
    /// This determines which <see cref="ConfigurationParameterClusters"/> are supported.
    /// </summary>
    public class ConfigurationIdAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.ControlAreaConfiguration;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        public const ushort ATTRIBUTE_ID = 0x0002;

        public ConfigurationIdAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }

        public ConfigurationIdAttribute(ZclStatus status)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
        {
        }

        public ConfigurationIdAttribute(ushort configurationId)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.Success, new ZclAttributeData(DATA_TYPE, configurationId))
        {
        }
    }
    #endregion

    #region Profile ID Flag Attribute
    /// <summary>
    /// This flag identifies if the device supports ProfileId 0x0107 (True) or not (False).
    /// </summary>
    public class ProfileIdFlagAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.ControlAreaConfiguration;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        /// <summary>
        /// This is the only attribute in the file typed Boolean rather than UInt16.
        /// </summary>
        public const ZclDataType DATA_TYPE = ZclDataType.Boolean;
        public const ushort ATTRIBUTE_ID = 0x0003;

        public ProfileIdFlagAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }

        public ProfileIdFlagAttribute(ZclStatus status)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
        {
        }

        /// <summary>
        /// The bool is handed to ZclAttributeData as is, unlike OnOffAttribute, which first
        /// converts its bool to the byte 1 or 0.
        /// </summary>
        public ProfileIdFlagAttribute(bool profileIdFlag)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.Success, new ZclAttributeData(DATA_TYPE, profileIdFlag))
        {
        }
    }
    #endregion
}
