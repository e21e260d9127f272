using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.BasicCluster
{
	/// <summary>
	/// Implements the Zigbee Cluster Library ModelIdentifier attribute.
	/// </summary>
	///
	public class ModelIdentifierAttribute : ZclAttribute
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
		public const ZclDataType DATA_TYPE = ZclDataType.CharStr;
		
		/// <summary>
		/// ZCL attribute ID, in the context of ZclClusterId.Basic.
		/// </summary>
		public const ushort ATTRIBUTE_ID = 0x0005;
		
		/// <summary>
		/// Create a ModelIdentifier attribute object, with default manufacturer
		/// code.
		/// </summary>
		public
		ModelIdentifierAttribute() :
			base( CLUSTER_ID, ATTRIBUTE_ID,
				MANUFACTURER_CODE, DATA_TYPE )
		{
		} // BasicCluster.ModelIdentifierAttribute
		
		/// <summary>
		/// Create a ModelIdentifier attribute object, with specified status (e.g.
		/// Unsupported), and default manufacturer code.
		/// </summary>
		public
		ModelIdentifierAttribute( ZclStatus status ) :
			base( CLUSTER_ID, ATTRIBUTE_ID,
				MANUFACTURER_CODE, status, DATA_TYPE )
		{
		} // BasicCluster.ModelIdentifierAttribute
		
		/// <summary>
		/// Create a ModelIdentifier attribute object, with specified properties, and
		/// default manufacturer code.
		/// </summary>
		public
		ModelIdentifierAttribute( string modelIdentifier ) :
			base( CLUSTER_ID, ATTRIBUTE_ID,
				MANUFACTURER_CODE, ZclStatus.SUCCESS,
				new ZclAttributeData( DATA_TYPE, modelIdentifier ) )
		{
		} // BasicCluster.ModelIdentifierAttribute

	} // BasicCluster.ModelIdentifierAttribute

} // namespace ZigBee.Zcl.BasicCluster
