using System;
using System.Linq;

namespace ZigBee.Zcl.GroupsCluster
{
	/// <summary>
	/// Implements the Zigbee Cluster Library AddGroupResponse command.
	/// </summary>
	///
	public class AddGroupResponse : ZclCommand
	{
		// Private fields
		private byte? status;
		/// <summary>
		/// Both fields stay null until they are set or parsed, and the properties below throw if
		/// read in that state.
		/// </summary>
		private ushort? groupId;

		// Public fields
		public byte
		Status
		{
			get { return status.Value; }
			set { status = value; }
		} // GroupsCluster.AddGroupResponse.Status
		
		public ushort
		GroupId
		{
			get { return groupId.Value; }
			set { groupId = value; }
		} // GroupsCluster.AddGroupResponse.GroupId

		// Constants
		
		/// <summary>
		/// ZCL command ID.
		/// </summary>
		public const byte COMMAND_ID = 0x00;
		
		/// <summary>
		/// Create a AddGroupResponse command object, with default field values.
		/// </summary>
		public
		AddGroupResponse() :
			this( null, null, null, null )
		{
		} // GroupsCluster.AddGroupResponse
		
		/// <summary>
		/// Create a AddGroupResponse command object, with specified sequence
		/// number, payload fields, and default remaining header fields.
		/// </summary>
		public
		AddGroupResponse( byte? sequenceNumber, byte? status, ushort? groupId
			) :
			this( ZclDisableDefaultResponse.OnlyOnError,
				sequenceNumber, status, groupId )
		{
		} // GroupsCluster.AddGroupResponse

		/// <summary>
		/// Create a AddGroupResponse command object, with specified field
		/// values.
		/// </summary>
		public
		AddGroupResponse( ZclDisableDefaultResponse? disableDefaultResponse,
			byte? sequenceNumber, byte? status, ushort? groupId ) :
			base( ZclClusterId.Groups,
				ZclFrameType.ClusterSpecific,
				ZclDirection.ServerToClient,
				disableDefaultResponse,
				ZclManufacturerCode.None,
				sequenceNumber, COMMAND_ID )
		{
			// Null arguments leave the fields unset. An object built by the default constructor
			// cannot be encoded until Status and GroupId have been given values.
			this.status = status;
			this.groupId = groupId;
		} // GroupsCluster.AddGroupResponse

		/// <summary>
		/// Create a AddGroupResponse command object from an existing command
		/// object, typically one that has been received.  The command object
		/// is parsed and its field values are copied.  The command object
		/// will be matched to ensure it is a AddGroupResponse command.
		/// </summary>
		public
		AddGroupResponse( ZclCommand command ) :
			base()
		{
			// Parse either throws on a foreign header or short payload, or sets both fields. A
			// successfully constructed object therefore always has status and group ID.
			Parse( command );
		} // GroupsCluster.AddGroupResponse

		/// <summary>
		/// Test whether the specified command object header indicates a 
		/// AddGroupResponse command.
		/// </summary>
		///
		/// <param name="command">
		/// A ZclCommand object that is typically one received from another 
		/// node.
		/// </param>
		///
		/// <returns>
		/// Returns true if the command object header can be parsed as a 
		/// AddGroupResponse command.  Note, however, that the command object 
		/// may or may not include a valid payload.
		/// </returns>
		public override bool
		MatchHeader( ZclCommand command )
		{
			if( command.ClusterId != ZclClusterId.Groups )
				return false;
			if( command.FrameType != ZclFrameType.ClusterSpecific )
				return false;
			if( command.Direction != ZclDirection.ServerToClient )
				return false;
			// This response is matched only when it carries no manufacturer code. A command that
			// carries one is not taken as this response.
			if( command.ManufacturerCode != ZclManufacturerCode.None )
				return false;
			if( command.CommandId != COMMAND_ID )
				return false;
			return true;
		} // GroupsCluster.AddGroupResponse.MatchHeader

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
			
			// Parse the payload fields
			PayloadReader pr = new PayloadReader( Payload );
			// The payload is the status byte followed by the 16-bit group ID, 3 bytes in all.
			// Fewer bytes raise EndOfPayloadException, which is re-thrown as a malformed command.
			try
			{
				status = pr.GetUInt8();
				groupId = pr.GetUInt16();
			}
			catch( EndOfPayloadException e )
			{
				throw new MalformedCommandException(
					String.Format( "Malformed {0} command", GetType().Name ),
					command, e );
			}

		} // GroupsCluster.AddGroupResponse.Parse

		/// <summary>
		/// Write the fields to the Payload field.  Derived classes should
		/// update the Payload field according to the derived class's field
		/// values, so the resulting command object can be used to construct a
		/// command to send.
		/// </summary>
		///
		/// <param name="writer">
		/// PayloadWriter object being used to write payload data.
		/// </param>
		public override void
		WriteToPayload( PayloadWriter writer )
		{
			// Write the base class fields
			base.WriteToPayload( writer );

			// Write the payload fields
			writer.AddUInt8( Status );
			// The order must match Parse: status first, then group ID.
			writer.AddUInt16( GroupId );
		} // GroupsCluster.AddGroupResponse.WriteToPayload

		/// <summary>
		/// Test whether this command object matches another command object,
		/// i.e. the two command objects have equal field values.  Note that
		/// distinguishing fields in the command object header or payload are
		/// used in the matching (e.g. Cluster ID, Command ID, Payload length
		/// and payload bytes), but header fields that vary are not (e.g.
		/// sequence number, disable default response).
		/// </summary>
		///
		/// <param name="command">
		/// ZclCommand object being compared with this one.
		/// </param>
		///
		/// <returns>
		/// Returns true if the specified command object matches this one.
		/// </returns>
		public override bool
		Match( ZclCommand command )
		{
			// Match base class
			if( !base.Match( command ) )
				return false;

			// Down cast command to this class
			AddGroupResponse zclCommand =
				ZclCommand.As<AddGroupResponse>( command );
			if( zclCommand == null )
				return false;
			
			// Match all fields
			if( !ZigBeeCommand.Match( status, zclCommand.status ) ) return false;
			// Status and group ID are compared through the shared matcher. Header fields such as
			// the sequence number are left to base.Match.
			if( !ZigBeeCommand.Match( groupId, zclCommand.groupId ) ) return false;
			return true;
		} // GroupsCluster.AddGroupResponse.Match

		/// <summary>
		/// Get a string representation of the field values.
		/// </summary>
		///
		/// <returns>A string representation of the field values.</returns>
		public override string
		ToString()
		{
			var zcs = new ZigBeeCommandString( GetType().Name );
			// Status is printed as two hex digits; for example, 10 prints as 0A.
			zcs.AddField( "status", "{0:X2}", status );
			zcs.AddField( "groupId", "{0}", groupId );
			AddFieldStrings( zcs, "sequenceNumber", "disableDefaultResponse" );
			return zcs.ToString();
		} // GroupsCluster.AddGroupResponse.ToString
		
	} // GroupsCluster.AddGroupResponse

} // namespace ZigBee.Zcl.GroupsCluster
