/*
 * Defines the Boolean attribute 0x4000 of the OnOffSwitchConfiguration cluster, built with no
 * value, with a status only, or with a value and Success.
 */
using System;

using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.OnOffSwitchConfigurationCluster
{
	public class ThreeWaySwitchAttribute : ZclAttribute
	{
		public const ZclClusterId CLUSTER_ID = ZclClusterId.OnOffSwitchConfiguration;
		public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
		public const ZclDataType DATA_TYPE = ZclDataType.Boolean;
		public const UInt16 ATTRIBUTE_ID = 0x4000;

		public ThreeWaySwitchAttribute()
			: base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
		{
		}

		/// <summary>
		/// Carries the given status and type but no value.
		/// </summary>
		public ThreeWaySwitchAttribute(ZclStatus status)
			: base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
		{
		}

		public ThreeWaySwitchAttribute(bool threeWaySwitch)
			: base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
				ZclStatus.Success, new ZclAttributeData(DATA_TYPE, threeWaySwitch))
		{
		}
	}
}
