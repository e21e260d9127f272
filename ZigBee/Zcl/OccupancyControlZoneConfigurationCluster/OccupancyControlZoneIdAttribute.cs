using System;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.OccupancyControlZoneConfigurationCluster
{
    /// <summary>
    /// Describes attribute 0x0000 of the Occupancy Control Zone Configuration cluster as a UInt16
    /// with no manufacturer code. Current Level also uses ID 0x0000, so the cluster ID is needed to
    /// tell them apart. The parameterless constructor builds a request, the status constructor
    /// builds a response without a value, and the value constructor always reports SUCCESS.
    /// </summary>
    public class OccupancyControlZoneIdAttribute : ZclAttribute
    {
        /// <summary>
        /// The Cluster ID for the Occupancy Control Zone Id ID
        /// </summary>
        public const ZclClusterId CLUSTER_ID = ZclClusterId.OccupancyControlZoneConfiguration;
        /// <summary>
        /// The Manufacturer ID for the Occupancy Control Zone Id ID
        /// </summary>
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        /// <summary>
        /// The Data ID for the Occupancy Control Zone Id ID
        /// </summary>
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        /// <summary>
        /// Attribute ID for the Occupancy Control Zone Id ID
        /// </summary>
        public const UInt16 ATTRIBUTE_ID = 0x0000;
        
        /// <summary>
        /// Constructor that builds a request for the Occupancy Control Zone Id Attribute to be returned.
        /// </summary>
        public OccupancyControlZoneIdAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }
        
        /// <summary>
        /// Constructor for creating a response to the Occupancy Control Zone Id Attribute request.
        /// </summary>
        public OccupancyControlZoneIdAttribute(ZclStatus status)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
        {
        }
        
        /// <summary>
        /// Constructor for creating a response to the Occupancy Control Zone Id Attribute request.
        /// </summary>
        public OccupancyControlZoneIdAttribute(UInt16 OccupancyControlZoneId)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.SUCCESS, new ZclAttributeData(DATA_TYPE, OccupancyControlZoneId))
        {
        }

    }
}
