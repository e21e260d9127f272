using ZigBee.Zcl;

namespace ZigBee.Zcl.IdentifyCluster
{
    /// Start or stop the device identifying itself for a period of time.
    public class Identify : ZclCommand
    {
        /// <summary>
        /// Identifier for this command.
        /// </summary>
        public const byte COMMAND_ID = 0x00;
        
        /// <summary>
        /// Unset until assigned or parsed. Reading IdentifyTime before then throws
        /// InvalidOperationException from Nullable.Value.
        /// </summary>
        private ushort? identifyTime;
        /// <summary>
        /// How long, in seconds, the device should identify itself.
        /// </summary>
        public ushort IdentifyTime
        {
            get { return identifyTime.Value; }
            set { identifyTime = value; }
        }
        
        /// <summary>
        /// Represents a Identify command.
        /// </summary>
        public Identify()
            : this(null, null, null)
        {
        }

        /// <summary>
        /// Represents a Identify command.
        /// </summary>
        /// <param name="sequenceNumber">Sequence number to distinguish commands.</param>
        /// <param name="identifyTime">How long, in seconds, the device should identify itself.</param>
        public Identify(byte? sequenceNumber, ushort? identifyTime)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, identifyTime)
        {
        }

        /// <summary>
        /// Represents a Identify command.
        /// </summary>
        /// <param name="disableDefaultResponse">Whether or not the receiving device should respond.</param>
        /// <param name="sequenceNumber">Sequence number to distinguish commands.</param>
        /// <param name="identifyTime">How long, in seconds, the device should identify itself.</param>
        public Identify(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, ushort? identifyTime)
            : base(ZclClusterId.Identify, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
            // A null identifyTime is stored as unset, so WriteToPayload will fail until
            // IdentifyTime is assigned.
            this.identifyTime = identifyTime;
        }
        
        /// <summary>
        /// Builds a strong Identify command out of a weak command.
        /// </summary>
        /// <param name="command">Weak command received over the network</param>
        public Identify(ZclCommand command)
        {
            // Parse sets every header and payload field, so the command must carry this exact
            // header or MatchHeaderException propagates out of the constructor.
            Parse(command);
        }
        
        public override bool MatchHeader(ZclCommand command)
        {
            // Direction matters here: IdentifyQueryResponse shares command ID 0x00 in this cluster
            // and differs only by being server to client.
            if (ZclClusterId.Identify != command.ClusterId) return false;
            if (ZclFrameType.ClusterSpecific != command.FrameType) return false;
            if (ZclDirection.ClientToServer != command.Direction) return false;
            if (ZclManufacturerCode.None != command.ManufacturerCode) return false;
            if (command.CommandId != COMMAND_ID) return false;
            return true;
        }
        
        public override void Parse(ZclCommand command)
        {
            // The header is checked before base.Parse, so a mismatched command throws without
            // copying its header into this object.
            if (!MatchHeader(command)) throw new MatchHeaderException(string.Format("Not a {0} command", this.GetType().Name), command);
            base.Parse(command);
            var reader = new PayloadReader(Payload);
            try {
                // The payload must hold at least two bytes. Anything shorter ends up as
                // MalformedCommandException with the reader's exception as inner. Bytes after the
                // first two are not checked.
                this.identifyTime = reader.GetUInt16();
            } catch (EndOfPayloadException ex) {
                throw new MalformedCommandException(string.Format("Malformed {0} command", this.GetType().Name), command, ex);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            writer.AddUInt16(IdentifyTime);
        }
    
        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;
            var external = As<Identify>(command);
            if (external == null) return false;
            if (!Match(this.identifyTime, external.identifyTime)) return false;
            return true;
        }
        
        public override string ToString()
        {
            var command = new ZigBeeCommandString(this.GetType().Name);
            command.AddField("identifyTime", "{0}", this.identifyTime);
            AddFieldStrings(command, "sequenceNumber", "disableDefaultResponse");
            return command.ToString();
        }
    }
}
