using System;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.ControlAreaOccupancyCluster
{
	/// <summary>
	/// ControlAreaOccupancyAttribute.
	/// </summary>
	public class ControlAreaOccupancyAttribute : ZclAttribute
	{
		/// <summary>
		/// Cluster identifier.
		/// </summary>
		public const ZclClusterId CLUSTER_ID = ZclClusterId.ControlAreaOccupancy;

		/// <summary>
		/// Manufacturer code.
		/// </summary>
		public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
	    
		/// <summary>
		/// Data type.
		/// </summary>
		public const ZclDataType DATA_TYPE = ZclDataType.Bitmap8;
		
		/// <summary>
		/// Attribute identifier.
		/// </summary>
		public const ushort ATTRIBUTE_ID = 0x0000;

		/// <summary>
		/// Creates a new ControlAreaOccupancyAttribute instance.
		/// </summary>
		public ControlAreaOccupancyAttribute()
			: base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclDataType.Bitmap8)
		{
		}

		/// <summary>
		/// Creates a new ControlAreaOccupancyAttribute instance.
		/// </summary>
		public ControlAreaOccupancyAttribute(ZclStatus status)
			: base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, ZclDataType.Bitmap8)
		{
		}

		/// <summary>
		/// Creates a new ControlAreaOccupancyAttribute instance.
		/// </summary>
		public ControlAreaOccupancyAttribute(byte occupancy)
			: base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.SUCCESS, new ZclAttributeData(ZclDataType.Bitmap8, occupancy))
		{
		}
	}
}
