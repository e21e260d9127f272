using System;
using System.Linq;

namespace ZigBee.Zcl.ManualDimmerSync
{
	/// <summary>
	/// Implements the Zigbee Cluster Library ManualDimmerSync command.
	/// </summary>
	///
	public class ManualDimmerSync : ZclCommand
	{
		// Private fields
		private byte? dimLevel;

		// Public fields
		public byte
		DimLevel
		{
			// Throws InvalidOperationException while dimLevel is unset, as after the parameterless
			// constructor.
			get { return dimLevel.Value; }
			set { dimLevel = value; }
		} // ManualDimmerSync.ManualDimmerSync.DimLevel

		// Constants
		
		/// <summary>
		/// ZCL command ID.
		/// </summary>
		public const byte COMMAND_ID = 0x00;
		
		/// <summary>
		/// Create a ManualDimmerSync command object, with default field
		/// values.
		/// </summary>
		public
		ManualDimmerSync() :
			this( null, null, null )
		{
		} // ManualDimmerSync.ManualDimmerSync

		/// <summary>
		/// Create a ManualDimmerSync command object, with specified payload
		/// fields, and default header fields.
		/// </summary>
		public
		ManualDimmerSync( byte? dimLevel, byte? sequenceNumber,
			ZclDisableDefaultResponse? disableDefaultResponse ) :
			base( ZclClusterId.ManualDimmerSynchronization,
				ZclFrameType.ClusterSpecific,
				ZclDirection.ClientToServer,
				disableDefaultResponse,
				ZclManufacturerCode.None,
				sequenceNumber, COMMAND_ID )
		{
			// A null dimLevel is kept as unset. WriteToPayload reads DimLevel and so needs a value
			// first.
			this.dimLevel = dimLevel;
		} // ManualDimmerSync.ManualDimmerSync

		/// <summary>
		/// Create a ManualDimmerSync command object from an existing command
		/// object, typically one that has been received.  The command object
		/// is parsed and its field values are copied.  The command object
		/// will be matched to ensure it is a ManualDimmerSync command.
		/// </summary>
		public
		ManualDimmerSync( ZclCommand command ) :
			base()
		{
			// Starts from the empty base object. Every header and payload value comes from Parse,
			// which throws if the header or payload does not fit.
			Parse( command );
		} // ManualDimmerSync.ManualDimmerSync

		/// <summary>
		/// Test whether the specified command object header indicates a 
		/// ManualDimmerSync command.
		/// </summary>
		///
		/// <param name="command">
		/// A ZclCommand object that is typically one received from another 
		/// node.
		/// </param>
		///
		/// <returns>
		/// Returns true if the command object header can be parsed as a 
		/// ManualDimmerSync command.  Note, however, that the command object 
		/// may or may not include a valid payload.
		/// </returns>
		public override bool
		MatchHeader( ZclCommand command )
		{
			// Only header fields are compared, in the order cluster, frame type, direction,
			// manufacturer code, command ID. The first mismatch returns false.
			if( command.ClusterId != ZclClusterId.ManualDimmerSynchronization )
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
		} // ManualDimmerSync.ManualDimmerSync.MatchHeader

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
			// Exactly one byte is read for the level, 0 to 255. An empty payload fails here, and
			// extra bytes are not checked.
			try
			{
				dimLevel = pr.GetUInt8();
			}
			catch( EndOfPayloadException e )
			{
				// The reader's exception is kept as the inner exception so the cause of the short
				// payload is not lost.
				throw new MalformedCommandException(
					String.Format( "Malformed {0} command", GetType().Name ),
					command, e );
			}

		} // ManualDimmerSync.ManualDimmerSync.Parse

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
			writer.AddUInt8( DimLevel );
		} // ManualDimmerSync.ManualDimmerSync.WriteToPayload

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
			ManualDimmerSync zclCommand = ZclCommand.As<ManualDimmerSync>( command );
			// A null result means the command could not be taken as a ManualDimmerSync, which
			// counts as no match.
			if( zclCommand == null )
				return false;

			// Match all fields
			if( !ZigBeeCommand.Match( dimLevel, zclCommand.dimLevel ) ) return false;
			// dimLevel is the only payload field, so nothing else needs comparing.
			return true;
		} // ManualDimmerSync.ManualDimmerSync.Match

		/// <summary>
		/// Get a string representation of the field values.
		/// </summary>
		///
		/// <returns>A string representation of the field values.</returns>
		public override string
		ToString()
		{
			var zcs = new ZigBeeCommandString( GetType().Name );
			zcs.AddField( "DimLevel", "{0}", DimLevel );
			AddFieldStrings( zcs, "sequenceNumber", "disableDefaultResponse" );
			return zcs.ToString();
		} // ManualDimmerSync.ManualDimmerSync.ToString
		
	} // ManualDimmerSync.ManualDimmerSync

} // namespace ZigBee.Zcl.ManualDimmerSync
