using ZigBee.Zcl;

namespace ZigBee.Zcl.IdentifyCluster
{
    /// Trigger the Identify cluster’s built-in identification effect.
    public class IdentifyShowEvent : ZclCommand
    {
        /// <summary>
        /// Identifier for this command.
        /// </summary>
        public const byte COMMAND_ID = 0x41;
        
        /// <summary>
        /// Unset until assigned or parsed; EventId throws InvalidOperationException before then.
        /// </summary>
        private ushort? eventId;
        /// <summary>
        /// Idenitfy cluster’s built-in identification effect.
        /// </summary>
        public ushort EventId
        {
            get { return eventId.Value; }
            set { eventId = value; }
        }
        
        /// <summary>
        /// Represents a Show Event command.
        /// </summary>
        public IdentifyShowEvent()
            : this(null, null, null)
        {
        }

        /// <summary>
        /// Represents a Show Event command.
        /// </summary>
        /// <param name="sequenceNumber">Sequence number to distinguish commands.</param>
        /// <param name="eventId">Idenitfy cluster’s built-in identification effect.</param>
        public IdentifyShowEvent(byte? sequenceNumber, ushort? eventId)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, eventId)
        {
        }

        /// <summary>
        /// Represents a Show Event command.
        /// </summary>
        /// <param name="disableDefaultResponse">Whether or not the receiving device should respond.</param>
        /// <param name="sequenceNumber">Sequence number to distinguish commands.</param>
        /// <param name="eventId">Idenitfy cluster’s built-in identification effect.</param>
        public IdentifyShowEvent(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, ushort? eventId)
            : base(ZclClusterId.Identify, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
            // Stored as given, null included, so WriteToPayload needs EventId assigned first.
            this.eventId = eventId;
        }
        
        /// <summary>
        /// Builds a strong Show Event command out of a weak command.
        /// </summary>
        /// <param name="command">Weak command received over the network</param>
        public IdentifyShowEvent(ZclCommand command)
        {
            // Parse fills every field. A header other than client-to-server Identify command 0x41
            // throws MatchHeaderException from the constructor.
            Parse(command);
        }
        
        public override bool MatchHeader(ZclCommand command)
        {
            if (ZclClusterId.Identify != command.ClusterId) return false;
            if (ZclFrameType.ClusterSpecific != command.FrameType) return false;
            if (ZclDirection.ClientToServer != command.Direction) return false;
            if (ZclManufacturerCode.None != command.ManufacturerCode) return false;
            // 0x41 is the only value that separates this command from Identify and IdentifyQuery,
            // which share cluster, direction and manufacturer code.
            if (command.CommandId != COMMAND_ID) return false;
            return true;
        }
        
        public override void Parse(ZclCommand command)
        {
            // The header is checked first, so a wrong command is rejected before base.Parse copies
            // any of its fields.
            if (!MatchHeader(command)) throw new MatchHeaderException(string.Format("Not a {0} command", this.GetType().Name), command);
            base.Parse(command);
            var reader = new PayloadReader(Payload);
            try {
                // Exactly two payload bytes are consumed. A shorter payload is reported as
                // MalformedCommandException, and extra bytes are not checked.
                this.eventId = reader.GetUInt16();
            } catch (EndOfPayloadException ex) {
                throw new MalformedCommandException(string.Format("Malformed {0} command", this.GetType().Name), command, ex);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            writer.AddUInt16(EventId);
        }
    
        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;
            var external = As<IdentifyShowEvent>(command);
            if (external == null) return false;
            // Field comparison runs only after the base header match and the type check have both
            // passed.
            if (!Match(this.eventId, external.eventId)) return false;
            return true;
        }
        
        public override string ToString()
        {
            var command = new ZigBeeCommandString(this.GetType().Name);
            // The stored number is shown through IdentifyEventId rather than as a raw number.
            command.AddField("eventId", "{0}", (IdentifyEventId)this.eventId);
            AddFieldStrings(command, "sequenceNumber", "disableDefaultResponse");
            return command.ToString();
        }
    }
}
