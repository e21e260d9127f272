using System;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.OccupancySensingCluster
{
    ///<summary>Occupancy Sensing Cluster, Occupancy Attribute</summary>
    ///<remarks> See section 3.8.2.2.1 of Zigbee Cluster Library 075123r03ZB	</remarks>
    public class OccupancyAttribute : ZclAttribute
    {
        /// <summary>
        /// This is attribute 0x0000 of the occupancy sensing cluster, with no manufacturer code.
        /// The byte constructor stores the raw Bitmap8 value with SUCCESS status.
        /// </summary>
        public const ZclClusterId CLUSTER_ID = ZclClusterId.OccupancySensing;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.Bitmap8;
        public const UInt16 ATTRIBUTE_ID = 0x0000;

        /// <summary>Create an empty attribute</summary>	
        public OccupancyAttribute()
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
        {
        }

        /// <summary>Create a null attribute with a failure status</summary>	
        public OccupancyAttribute(ZclStatus status)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
        {
        }

        /// <summary>Create an attribute with a known value</summary>	
        public OccupancyAttribute(byte occupancy)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.SUCCESS, new ZclAttributeData(DATA_TYPE, occupancy))
        {
        }
    }
}
