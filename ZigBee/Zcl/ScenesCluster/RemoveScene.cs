/*
 * Models the Scenes cluster's client-to-server, cluster-specific command COMMAND_ID, whose payload
 * names a group id and a scene id. Parse decodes those two fields once MatchHeader accepts the
 * header, WriteToPayload writes them back in the same order, and Match compares them after the
 * base check.
 */
using System;

namespace ZigBee.Zcl.ScenesCluster
{
    public class RemoveScene : ZclCommand
    {
        public const byte COMMAND_ID = 0x02;

        //
        // Properties
        //
        private UInt16? groupId;
        /// <summary>
        /// Unwrapped with .Value, so reading GroupId or SceneId before it is set throws
        /// InvalidOperationException.
        /// </summary>
        public UInt16 GroupId
        {
            get { return groupId.Value; }
            set { groupId = value; }
        }

        private byte? sceneId;
        public byte SceneId
        {
            get { return sceneId.Value; }
            set { sceneId = value; }
        }

        //
        // Constructors
        //
        public RemoveScene()
            : this( null, null, null, null )
        { }
        /// <summary>
        /// This overload fixes the flag at DefaultResponseEnabled, whereas the parameterless
        /// constructor's four nulls bind to the four-argument overload and leave the flag null.
        /// </summary>
        public RemoveScene( byte? sequenceNumber, UInt16? groupId, byte? sceneId )
            : this( ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, groupId, sceneId )
        { }
        /// <summary>
        /// The header is fixed to Scenes, cluster-specific, client to server, with no manufacturer
        /// code.
        /// </summary>
        public RemoveScene( ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, UInt16? groupId, byte? sceneId )
            : base( ZclClusterId.Scenes,
                    ZclFrameType.ClusterSpecific,
                    ZclDirection.ClientToServer,
                    disableDefaultResponse,
                    ZclManufacturerCode.None,
                    sequenceNumber,
                    COMMAND_ID )
        {
            this.groupId = groupId;
            this.sceneId = sceneId;
        }

        public RemoveScene( ZclCommand command )
        {
            Parse( command );
        }

        //
        // Command Parser Overrides
        //
        public override bool MatchHeader( ZclCommand command )
        {
            // StoreScene checks the same header fields with a different command id, so the id
            // alone separates the two.
            if ( command.ClusterId != ZclClusterId.Scenes )
                return false;
            if ( command.FrameType != ZclFrameType.ClusterSpecific )
                return false;
            if ( command.Direction != ZclDirection.ClientToServer )
                return false;
            if ( command.ManufacturerCode != ZclManufacturerCode.None )
                return false;
            if ( command.CommandId != RemoveScene.COMMAND_ID )
                return false;

            return true;
        }

        public override void Parse( ZclCommand command )
        {
            if ( !MatchHeader( command ) )
                throw new MatchHeaderException( String.Format( "Not a {0} command", this.GetType().Name ), command );

            // base.Parse must come before the reader, since the fields are decoded from
            // this.Payload.
            base.Parse( command );

            PayloadReader reader = new PayloadReader( this.Payload );
            try
            {
                // The two-byte group id is read before the one-byte scene id, the same order
                // WriteToPayload uses; group 5 with scene 3 therefore takes three bytes.
                this.groupId = reader.GetUInt16();
                this.sceneId = reader.GetUInt8();
            }
            catch ( EndOfPayloadException e )
            {
                // A short payload ends here, possibly with groupId already assigned.
                throw new MalformedCommandException( String.Format( "Malformed {0} command", this.GetType().Name ), command, e );
            }
        }

        public override void WriteToPayload( PayloadWriter writer )
        {
            base.WriteToPayload( writer );

            // Both properties must be set, or InvalidOperationException is thrown partway through
            // the write.
            writer.AddUInt16( this.GroupId );
            writer.AddUInt8( this.SceneId );
        }

        //
        // Command Matching Overrides
        //

        public override bool Match( ZclCommand command )
        {
            if ( !base.Match( command ) )
                return false;

            // A null from As counts as no match.
            RemoveScene c = ZclCommand.As<RemoveScene>( command );
            if ( c == null )
                return false;

            if ( !ZigBeeCommand.Match( groupId, c.groupId ) )
                return false;
            if ( !ZigBeeCommand.Match( sceneId, c.sceneId ) )
                return false;

            return true;
        }

        public override String ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString( this.GetType().Name );

            s.AddField( "groupId", "{0}", groupId );
            s.AddField( "sceneId", "{0}", sceneId );

            // The sequence number and default-response flag are appended after the payload fields.
            this.AddFieldStrings( s, "sequenceNumber", "disableDefaultResponse" );
            return s.ToString();
        }
    }
}
