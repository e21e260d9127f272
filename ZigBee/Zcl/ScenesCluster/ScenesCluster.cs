/*
 * Declares five attributes of the Scenes cluster, ids 0x0000 through 0x0004, each as a
 * ZclAttribute subclass. Each subclass fixes its cluster, manufacturer code, data type and
 * attribute id as constants. Every class offers the same three constructors: one with neither
 * status nor value, one carrying only a status, and one taking a value. The value form wraps the
 * value in ZclAttributeData under the class's data type and sets status SUCCESS.
 */
using System;

namespace ZigBee.Zcl.ScenesCluster
{
    public class SceneCountAttribute : ZigBee.Zcl.Foundation.ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.Scenes;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt8;
        public const ushort ATTRIBUTE_ID = 0x0000;

        public SceneCountAttribute() :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE) { }
        /// <summary>
        /// Status-only form: the status and data type are passed on, but no value.
        /// </summary>
        public SceneCountAttribute(ZclStatus status) :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE) { }
        /// <summary>
        /// The count is stored under the UInt8 data type, so it ranges from 0 to 255.
        /// </summary>
        public SceneCountAttribute(byte count) :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.SUCCESS, new ZigBee.Zcl.Foundation.ZclAttributeData(DATA_TYPE, count)) { }
    }

    public class CurrentSceneAttribute : ZigBee.Zcl.Foundation.ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.Scenes;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt8;
        public const ushort ATTRIBUTE_ID = 0x0001;

        public CurrentSceneAttribute() :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE) { }
        public CurrentSceneAttribute(ZclStatus status) :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE) { }
        public CurrentSceneAttribute(byte currentScene) :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.SUCCESS, new ZigBee.Zcl.Foundation.ZclAttributeData(DATA_TYPE, currentScene)) { }
    }

    public class CurrentGroupAttribute : ZigBee.Zcl.Foundation.ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.Scenes;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        public const ushort ATTRIBUTE_ID = 0x0002;

        public CurrentGroupAttribute() :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE) { }
        public CurrentGroupAttribute(ZclStatus status) :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE) { }
        /// <summary>
        /// The group id is the only 16-bit value among these attributes, so it takes a ushort
        /// ranging from 0 to 65535.
        /// </summary>
        public CurrentGroupAttribute(ushort currentGroup) :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.SUCCESS, new ZigBee.Zcl.Foundation.ZclAttributeData(DATA_TYPE, currentGroup)) { }
    }

    public class SceneValidAttribute : ZigBee.Zcl.Foundation.ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.Scenes;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.Boolean;
        public const ushort ATTRIBUTE_ID = 0x0003;

        public SceneValidAttribute() :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE) { }
        public SceneValidAttribute(ZclStatus status) :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE) { }
        /// <summary>
        /// The bool goes into ZclAttributeData under the Boolean data type.
        /// </summary>
        public SceneValidAttribute(bool valid) :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.SUCCESS, new ZigBee.Zcl.Foundation.ZclAttributeData(DATA_TYPE, valid)) { }
    }

    public class NameSupportAttribute : ZigBee.Zcl.Foundation.ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.Scenes;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        /// <summary>
        /// Bitmap8 holds a single byte, so the value constructor keeps only the first byte of the
        /// array it is given.
        /// </summary>
        public const ZclDataType DATA_TYPE = ZclDataType.Bitmap8;
        public const ushort ATTRIBUTE_ID = 0x0004;

        public NameSupportAttribute() :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE) { }
        public NameSupportAttribute(ZclStatus status) :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE) { }
        /// <summary>
        /// Widens name[0] to ulong and ignores any further bytes: new byte[] { 0x80, 0x01 } stores
        /// 0x80. A null or empty array throws before the base constructor runs.
        /// </summary>
        public NameSupportAttribute(byte[] name) :
            base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.SUCCESS, new ZigBee.Zcl.Foundation.ZclAttributeData(DATA_TYPE, (ulong)name[0])) { }
    }
}
