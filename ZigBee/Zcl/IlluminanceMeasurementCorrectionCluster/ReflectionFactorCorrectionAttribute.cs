using System;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.IlluminanceMeasurementCorrectionCluster
{
	/// <summary>
	/// Implements the Zigbee Cluster Library ReflectionFactorCorrection attribute.
	/// </summary>
	///
	public class ReflectionFactorCorrectionAttribute : ZclAttribute
	{
		// Constants
		
		/// <summary>
		/// ZCL cluster ID. See <see cref="ZclClusterId"/>
		/// </summary>
		public const ZclClusterId CLUSTER_ID = ZclClusterId.IlluminanceMeasurementCorrection;
		
		/// <summary>
		/// Default ZCL manufacturer code. See <see cref="ZclManufacturerCode"/>
		/// </summary>
		public const ZclManufacturerCode
			MANUFACTURER_CODE = ZclManufacturerCode.None;
		
		/// <summary>
		/// ZCL data type. See <see cref="ZclDataType"/>
		/// </summary>
		public const ZclDataType DATA_TYPE = ZclDataType.Int16;
		
		/// <summary>
		/// ZCL attribute ID, in the context of ZclClusterId.IlluminanceMeasurementCorrection.
		/// </summary>
		public const ushort ATTRIBUTE_ID = 0x0000;
		
		/// <summary>
		/// Create a ReflectionFactorCorrection attribute object, with default
		/// manufacturer code.
		/// </summary>
		public
		ReflectionFactorCorrectionAttribute() :
			base( CLUSTER_ID, ATTRIBUTE_ID,
				MANUFACTURER_CODE, DATA_TYPE )
		{
		} // IlluminanceMeasurementCorrectionCluster.ReflectionFactorCorrectionAttribute
		
		/// <summary>
		/// Create a ReflectionFactorCorrection attribute object, with specified
		/// status (e.g. Unsupported), and default manufacturer code.
		/// </summary>
		public
		ReflectionFactorCorrectionAttribute( ZclStatus status ) :
			base( CLUSTER_ID, ATTRIBUTE_ID,
				MANUFACTURER_CODE, status, DATA_TYPE )
		{
		} // IlluminanceMeasurementCorrectionCluster.ReflectionFactorCorrectionAttribute
		
		/// <summary>
		/// Create a ReflectionFactorCorrection attribute object, with specified
		/// properties, and default manufacturer code.
		/// </summary>
		public
		ReflectionFactorCorrectionAttribute( short reflectionFactorCorrection ) :
			base( CLUSTER_ID, ATTRIBUTE_ID,
				MANUFACTURER_CODE, ZclStatus.SUCCESS,
				new ZclAttributeData( DATA_TYPE, reflectionFactorCorrection ) )
		{
		} // IlluminanceMeasurementCorrectionCluster.ReflectionFactorCorrectionAttribute

	} // IlluminanceMeasurementCorrectionCluster.ReflectionFactorCorrectionAttribute

} // namespace ZigBee.Zcl.IlluminanceMeasurementCorrectionCluster
