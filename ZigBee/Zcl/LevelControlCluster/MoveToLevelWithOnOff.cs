/*
 * Models the Level Control cluster's client-to-server, cluster-specific command COMMAND_ID,
 * carrying a target level and a transition time. The constructors fill nullable fields that Parse
 * can also decode from a generic ZclCommand once MatchHeader accepts its header; WriteToPayload
 * writes them back in the same order, and Match compares them after the base check.
 */
using System;

namespace ZigBee.Zcl.LevelControlCluster
{
    public class MoveToLevelWithOnOff : ZclCommand
    {
        public const byte COMMAND_ID = 0x04;

        //
        // Properties
        //
        private byte? level;
        /// <summary>
        /// Reading Level or TransitionTime before it is set throws InvalidOperationException,
        /// because the getter unwraps with .Value.
        /// </summary>
        public byte Level
        {
            get { return level.Value; }
            set { level = value; }
        }

        private UInt16? transitionTime;
        public UInt16 TransitionTime
        {
            get { return transitionTime.Value; }
            set { transitionTime = value; }
        }

        //
        // Constructors
        //
        public MoveToLevelWithOnOff()
            : this( null, null, null, null )
        { }
        /// <summary>
        /// Here the payload values come before the sequence number and default-response flag, and
        /// the header is fixed to Level Control, cluster-specific, client to server, with no
        /// manufacturer code.
        /// </summary>
        public MoveToLevelWithOnOff( byte? level, UInt16? transitionTime, byte? sequenceNumber, ZclDisableDefaultResponse? disableDefaultResponse )
            : base( ZclClusterId.LevelControl,
                    ZclFrameType.ClusterSpecific,
                    ZclDirection.ClientToServer,
                    disableDefaultResponse,
                    ZclManufacturerCode.None,
                    sequenceNumber,
                    COMMAND_ID )
        {
            this.level = level;
            this.transitionTime = transitionTime;
        }

        public MoveToLevelWithOnOff( ZclCommand command )
        {
            Parse( command );
        }

        //
        // Command Parser Overrides
        //
        public override bool MatchHeader( ZclCommand command )
        {
            // All five header fields must equal the values this class sends with, so a
            // manufacturer-specific command with the same id is rejected.
            if ( command.ClusterId != ZclClusterId.LevelControl )
                return false;
            if ( command.FrameType != ZclFrameType.ClusterSpecific )
                return false;
            if ( command.Direction != ZclDirection.ClientToServer )
                return false;
            if ( command.ManufacturerCode != ZclManufacturerCode.None )
                return false;
            if ( command.CommandId != MoveToLevelWithOnOff.COMMAND_ID )
                return false;

            return true;
        }

        public override void Parse( ZclCommand command )
        {
            if ( !MatchHeader( command ) )
                throw new MatchHeaderException( String.Format( "Not a {0} command", this.GetType().Name ), command );

            base.Parse( command );

            PayloadReader reader = new PayloadReader( this.Payload );
            try
            {
                // Level is read as one byte and then transition time as a UInt16; a shorter
                // payload raises EndOfPayloadException, which is rethrown as
                // MalformedCommandException, possibly with level already assigned.
                this.level = reader.GetUInt8();
                this.transitionTime = reader.GetUInt16();
            }
            catch ( EndOfPayloadException e )
            {
                throw new MalformedCommandException( String.Format( "Malformed {0} command", this.GetType().Name ), command, e );
            }
        }

        public override void WriteToPayload( PayloadWriter writer )
        {
            base.WriteToPayload( writer );

            // Both properties must be set or InvalidOperationException is thrown, and the order
            // must stay level then transition time to match Parse.
            writer.AddUInt8( this.Level );
            writer.AddUInt16( this.TransitionTime );
        }

        //
        // Command Matching Overrides
        //

        public override bool Match( ZclCommand command )
        {
            if ( !base.Match( command ) )
                return false;

            // A null from As counts as no match; otherwise level and then transition time go to
            // ZigBeeCommand.Match.
            MoveToLevelWithOnOff c = ZclCommand.As<MoveToLevelWithOnOff>( command );
            if ( c == null )
                return false;

            if ( !ZigBeeCommand.Match( level, c.level ) )
                return false;
            if ( !ZigBeeCommand.Match( transitionTime, c.transitionTime ) )
                return false;

            return true;
        }

        public override String ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString( this.GetType().Name );

            s.AddField( "level", "{0}", level );
            s.AddField( "transitionTime", "{0}", transitionTime );

            // The inherited sequence number and default-response flag follow the two payload
            // fields.
            this.AddFieldStrings( s, "sequenceNumber", "disableDefaultResponse" );
            return s.ToString();
        }
    }
}
