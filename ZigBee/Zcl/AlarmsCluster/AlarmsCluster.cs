/*
 * Declares the Alarms cluster attribute 0x0000, an unsigned 16-bit value with no manufacturer
 * code. It can be built empty, with only a status, or from a count that is wrapped in attribute
 * data and marked SUCCESS.
 */
using System;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.AlarmsCluster
{
	public class AlarmCountAttribute : ZclAttribute
	{
		public const ZclClusterId CLUSTER_ID = ZclClusterId.Alarms;
		public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
		public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
		public const ushort ATTRIBUTE_ID = 0x0000;


		//CTOR
		public AlarmCountAttribute() :
			base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE)
		{ }

		//CTOR
		public AlarmCountAttribute(ZclStatus status) :
			base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, status, DATA_TYPE)
		{ }

		//CTOR
		public AlarmCountAttribute(UInt16 AlarmCount) :
			base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.SUCCESS, new ZclAttributeData(DATA_TYPE, AlarmCount))
		{ }
	}
}
