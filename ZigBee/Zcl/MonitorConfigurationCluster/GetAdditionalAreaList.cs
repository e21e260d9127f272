using System;
using System.Linq;

namespace ZigBee.Zcl.MonitorConfigurationCluster
{
	/// <summary>
	/// Implements the Zigbee Cluster Library GetAdditionalAreaList command.
	/// </summary>
	///
	public class GetAdditionalAreaList : ZclCommand
	{
		// Constants
		
		/// <summary>
		/// ZCL command ID.
		/// </summary>
		public const byte COMMAND_ID = 0x00;
		
		/// <summary>
		/// Create a GetAdditionalAreaList command object, with default field
		/// values.
		/// </summary>
		public
		GetAdditionalAreaList() :
			this( null, null )
		{
		} // MonitorConfigurationCluster.GetAdditionalAreaList
		
		/// <summary>
		/// Create a GetAdditionalAreaList command object, with specified 
		/// sequence number, other fields default.
		/// </summary>
		public
		GetAdditionalAreaList( byte? sequenceNumber ) :
			this( ZclDisableDefaultResponse.DefaultResponseEnabled,
				sequenceNumber )
		{
		} // MonitorConfigurationCluster.GetAdditionalAreaList

		/// <summary>
		/// Create a GetAdditionalAreaList command object, with specified 
		/// field values.
		/// </summary>
		public
		GetAdditionalAreaList( ZclDisableDefaultResponse?
			disableDefaultResponse, byte? sequenceNumber ) :
			base( ZclClusterId.MonitorConfiguration,
				ZclFrameType.ClusterSpecific,
				ZclDirection.ClientToServer,
				disableDefaultResponse,
				ZclManufacturerCode.None,
				sequenceNumber, COMMAND_ID )
		{
		} // MonitorConfigurationCluster.GetAdditionalAreaList

		/// <summary>
		/// Create a GetAdditionalAreaList command object from an existing 
		/// command object, typically one that has been received.  The command 
		/// object is parsed and its field values are copied.  The command 
		/// object will be matched to ensure it is a GetAdditionalAreaList command.
		/// </summary>
		public
		GetAdditionalAreaList( ZclCommand command ) :
			base()
		{
			// Parse replaces every header field with the received command's values and throws
			// MatchHeaderException when the header is not this command's.
			Parse( command );
		} // MonitorConfigurationCluster.GetAdditionalAreaList

		/// <summary>
		/// Test whether the specified command object header indicates a 
		/// GetAdditionalAreaList command.
		/// </summary>
		///
		/// <param name="command">
		/// A ZclCommand object that is typically one received from another 
		/// node.
		/// </param>
		///
		/// <returns>
		/// Returns true if the command object header can be parsed as a 
		/// GetAdditionalAreaList command.  Note, however, that the command 
		/// object may or may not include a valid payload.
		/// </returns>
		public override bool
		MatchHeader( ZclCommand command )
		{
			// All five header fields must match. A manufacturer-specific frame with the same
			// cluster and command ID is rejected.
			if( command.ClusterId != ZclClusterId.MonitorConfiguration )
				return false;
			if( command.FrameType != ZclFrameType.ClusterSpecific )
				return false;
			if( command.Direction != ZclDirection.ClientToServer )
				return false;
			if( command.ManufacturerCode != ZclManufacturerCode.None )
				return false;
			if( command.CommandId != COMMAND_ID )
				return false;
			return true;
		} // MonitorConfigurationCluster.GetAdditionalAreaList.MatchHeader

		/// <summary>
		/// Parse from a command object.
		/// </summary>
		///
		/// <param name="command">
		/// ZclCommand object that is typically one received from another 
		/// node.
		/// </param>
		///
		/// <exception cref="ZigBeeException">
		/// Thrown if the specified command cannot be parsed as this type.
		/// </exception>
		public override void
		Parse( ZclCommand command )
		{
			// Match the header; throws an exception if not a match
			if( !MatchHeader( command ) )
				throw new MatchHeaderException(
					String.Format( "Not a {0} command", GetType().Name ),
					command );
			
			// Parse the base class fields
			base.Parse( command );

		} // MonitorConfigurationCluster.GetAdditionalAreaList.Parse

		/// <summary>
		/// Get a string representation of the field values.
		/// </summary>
		///
		/// <returns>A string representation of the field values.</returns>
		public override string
		ToString()
		{
			// With no payload fields, only the sequence number and the default-response flag are
			// shown.
			var zcs = new ZigBeeCommandString( GetType().Name );
			AddFieldStrings( zcs, "sequenceNumber", "disableDefaultResponse" );
			return zcs.ToString();
		} // MonitorConfigurationCluster.GetAdditionalAreaList.ToString
		
	} // MonitorConfigurationCluster.GetAdditionalAreaList

} // namespace ZigBee.Zcl.MonitorConfigurationCluster
