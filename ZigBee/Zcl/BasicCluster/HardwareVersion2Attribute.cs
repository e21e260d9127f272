using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.BasicCluster
{
	/// <summary>
	/// Implements the Zigbee Cluster Library HardwareVersion2 attribute.
	/// </summary>
	///
	public class HardwareVersion2Attribute : ZclAttribute
	{
		// Constants
		
		/// <summary>
		/// ZCL cluster ID. See <see cref="ZclClusterId"/>
		/// </summary>
		public const ZclClusterId CLUSTER_ID = ZclClusterId.Basic;
		
		/// <summary>
		/// Default ZCL manufacturer code. See <see cref="ZclManufacturerCode"/>
		/// </summary>
		public const ZclManufacturerCode
			MANUFACTURER_CODE = ZclManufacturerCode.None;
		
		/// <summary>
		/// ZCL data type. See <see cref="ZclDataType"/>
		/// </summary>
		public const ZclDataType DATA_TYPE = ZclDataType.UInt8;
		
		/// <summary>
		/// ZCL attribute ID, in the context of ZclClusterId.Basic.
		/// </summary>
		public const ushort ATTRIBUTE_ID = 0x4001;
		
		/// <summary>
		/// Create a HardwareVersion2 attribute object, with default manufacturer
		/// code.
		/// </summary>
		public
		HardwareVersion2Attribute() :
			base( CLUSTER_ID, ATTRIBUTE_ID,
				MANUFACTURER_CODE, DATA_TYPE )
		{
		} // BasicCluster.HardwareVersion2Attribute
		
		/// <summary>
		/// Create a HardwareVersion2 attribute object, with specified status (e.g.
		/// Unsupported), and default manufacturer code.
		/// </summary>
		public
		HardwareVersion2Attribute( ZclStatus status ) :
			base( CLUSTER_ID, ATTRIBUTE_ID,
				MANUFACTURER_CODE, status, DATA_TYPE )
		{
		} // BasicCluster.HardwareVersion2Attribute
		
		/// <summary>
		/// Create a HardwareVersion2 attribute object, with specified properties, and
		///  default manufacturer code.
		/// </summary>
		public
		HardwareVersion2Attribute( byte hardwareVersion ) :
			base( CLUSTER_ID, ATTRIBUTE_ID,
				MANUFACTURER_CODE, ZclStatus.SUCCESS,
				new ZclAttributeData( DATA_TYPE, hardwareVersion ) )
		{
		} // BasicCluster.HardwareVersion2Attribute

	} // BasicCluster.HardwareVersion2Attribute

} // namespace ZigBee.Zcl.BasicCluster
