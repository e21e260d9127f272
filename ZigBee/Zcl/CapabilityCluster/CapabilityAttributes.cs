/*
 * Defines single-bit values for a 32-bit capability bitmap, and an attribute type that carries
 * such a bitmap as attribute 0x0000 of the Capability cluster.
 */
using System;

using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.CapabilityCluster
{
	/// <summary>
	/// Each value is one bit, grouped by byte: sensing, switches, lights, then node traits. Flags
	/// are OR-ed together, e.g. ONOFF_SWITCH | DIMMER_SWITCH = 0x0300.
	/// </summary>
	public class CapabilityFlag
	{
		public const UInt32 OCCUPANCY_SENSING = 1;
		public const UInt32 ILLUMINANCE_MEASURING = 2;
		public const UInt32 ILLUMINANCE_LEVEL_SENSING = 4;
		public const UInt32 ONOFF_SWITCH = 0x0100;
		public const UInt32 DIMMER_SWITCH = 0x0200;
		public const UInt32 ONOFF_LIGHT = 0x10000;
		public const UInt32 DIMMABLE_LIGHT = 0x20000;
		public const UInt32 AREA_MONITORING = 0x1000000;
		public const UInt32 MULTIWAY_OPERATION = 0x2000000;
		public const UInt32 HEARTBEAT = 0x4000000;
		public const UInt32 NEEDS_WAKEUP = 0x8000000;
		public const UInt32 FAST_POLLING = 0x10000000;
		public const UInt32 ENDDEVICE = 0x20000000;
		public const UInt32 ROUTER = 0x40000000;
	}

	public class CapabilitiesAttribute : ZclAttribute
	{
		public const ZclClusterId CLUSTER_ID = ZclClusterId.Capability;
		public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
		public const ZclDataType DATA_TYPE = ZclDataType.Bitmap32;
		public const UInt16 ATTRIBUTE_ID = 0x0000;

		/// <summary>
		/// Builds the attribute with its type but no value.
		/// </summary>
		public CapabilitiesAttribute()
			: base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
		{
		}

		/// <summary>
		/// The 32-bit bitmap is widened to UInt64 for ZclAttributeData, while the declared type
		/// stays Bitmap32, and the status is set to Success.
		/// </summary>
		public CapabilitiesAttribute(UInt32 capabilities)
			: base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
				ZclStatus.Success, new ZclAttributeData(DATA_TYPE, (UInt64)capabilities))
		{
		}
	}
}
