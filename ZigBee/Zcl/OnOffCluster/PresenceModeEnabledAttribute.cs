using System;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.OnOffCluster
{
	/// <summary>
	/// Implements the Zigbee Cluster Library PresenceModeEnabled attribute.
	/// </summary>
	///
	public class PresenceModeEnabledAttribute : ZclAttribute
	{
		// Constants
		
		/// <summary>
		/// ZCL cluster ID. See <see cref="ZclClusterId"/>
		/// </summary>
		public const ZclClusterId CLUSTER_ID = ZclClusterId.OnOff;
		
		/// <summary>
		/// Default ZCL manufacturer code. See <see cref="ZclManufacturerCode"/>
		/// </summary>
		public const ZclManufacturerCode
			MANUFACTURER_CODE = ZclManufacturerCode.None;
		
		/// <summary>
		/// ZCL data type. See <see cref="ZclDataType"/>
		/// </summary>
		public const ZclDataType DATA_TYPE = ZclDataType.Boolean;
		
		/// <summary>
		/// ZCL attribute ID, in the context of ZclClusterId.OnOff.
		/// </summary>
		public const ushort ATTRIBUTE_ID = 0x4010;
		
		/// <summary>
		/// Create a PresenceModeEnabled attribute object, with default 
		/// manufacturer code.
		/// </summary>
		public
		PresenceModeEnabledAttribute() :
			base( CLUSTER_ID, ATTRIBUTE_ID,
				MANUFACTURER_CODE, DATA_TYPE )
		{
		} // OnOffCluster.PresenceModeEnabledAttribute
		
		/// <summary>
		/// Create a PresenceModeEnabled attribute object, with specified status 
		/// (e.g. Unsupported), and default manufacturer code.
		/// </summary>
		public
		PresenceModeEnabledAttribute( ZclStatus status ) :
			base( CLUSTER_ID, ATTRIBUTE_ID,
				MANUFACTURER_CODE, status, DATA_TYPE )
		{
		} // OnOffCluster.PresenceModeEnabledAttribute
		
		/// <summary>
		/// Create a PresenceModeEnabled attribute object, with specified 
		/// properties, and default manufacturer code.
		/// </summary>
		public
		PresenceModeEnabledAttribute( byte presenceMode ) :
			base( CLUSTER_ID, ATTRIBUTE_ID,
				MANUFACTURER_CODE, ZclStatus.SUCCESS,
				new ZclAttributeData( DATA_TYPE, presenceMode ) )
		{
		} // OnOffCluster.PresenceModeEnabledAttribute

	} // OnOffCluster.PresenceModeEnabledAttribute

} // namespace ZigBee.Zcl.OnOffCluster
