using System;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.LevelControlCluster
{
    /// <summary>Module for Current Level.</summary>
    public class CurrentLevelAttribute : ZclAttribute
    {
        /// <summary>
        /// The Cluster ID for the Current Level ID
        /// </summary>
        public const ZclClusterId CLUSTER_ID = ZclClusterId.LevelControl;
        /// <summary>
        /// The Manufacturer ID for the Current Level ID
        /// </summary>
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        /// <summary>
        /// The Data ID for the Current Level ID
        /// </summary>
        public const ZclDataType DATA_TYPE = ZclDataType.UInt8;
        /// <summary>
        /// Attribute ID for the Current Level ID
        /// </summary>
        public const UInt16 ATTRIBUTE_ID = 0x0000;
        
        /// <summary>
        /// Constructor that builds a request for the Current Level Attribute to be returned.
        /// </summary>
        public CurrentLevelAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }
    }
}
