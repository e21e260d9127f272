using System;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.LevelControlCluster
{
    /// <summary>Module for Max Level.</summary>
    public class MaxLevelAttribute : ZclAttribute
    {
        /// <summary>
        /// The Cluster ID for the Max Level ID
        /// </summary>
        public const ZclClusterId CLUSTER_ID = ZclClusterId.LevelControl;
        /// <summary>
        /// The Manufacturer ID for the Max Level ID
        /// </summary>
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        /// <summary>
        /// The Data ID for the Max Level ID
        /// </summary>
        public const ZclDataType DATA_TYPE = ZclDataType.UInt8;
        /// <summary>
        /// Attribute ID for the Max Level ID
        /// </summary>
        public const UInt16 ATTRIBUTE_ID = 0x0003;
        
        /// <summary>
        /// Constructor that builds a request for the Max Level Attribute to be returned.
        /// </summary>
        public MaxLevelAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }

        /// <summary>
        /// The level is one byte, matching UInt8, so values run from 0 to 255. This constructor
        /// always pairs the value with SUCCESS status; the parameterless one carries no value.
        /// </summary>
        public MaxLevelAttribute(byte maxLevel)
             : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.SUCCESS, new ZclAttributeData(DATA_TYPE, maxLevel))
        {
        }
    }
}
