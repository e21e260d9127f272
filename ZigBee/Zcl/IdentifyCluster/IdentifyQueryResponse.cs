using ZigBee.Zcl;

namespace ZigBee.Zcl.IdentifyCluster
{
    /// Respond if the identify function on a device being actively enabled.
    public class IdentifyQueryResponse : ZclCommand
    {
        /// <summary>
        /// Identifier for this command.
        /// </summary>
        public const byte COMMAND_ID = 0x00;
        
        /// <summary>
        /// Read-only from outside: the value comes only from the constructor or Parse.
        /// RemainingTime throws InvalidOperationException while unset.
        /// </summary>
        private ushort? remainingTime;
        public ushort RemainingTime { get { return remainingTime.Value; } }
        
        /// <summary>
        /// Represents a Identify Query Response command.
        /// </summary>
        public IdentifyQueryResponse()
            : this(null, null, null)
        {
        }

        /// <summary>
        /// Represents a Identify Query Response command.
        /// </summary>
        /// <param name="disableDefaultResponse">Whether or not the receiving device should respond.</param>
        /// <param name="sequenceNumber">Sequence number to distinguish commands.</param>
        /// <param name="remainingTime">No description.</param>
        public IdentifyQueryResponse(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, ushort? remainingTime)
            : base(ZclClusterId.Identify, ZclFrameType.ClusterSpecific, ZclDirection.ServerToClient, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
            // There is no sequence-number-only overload here, so callers must supply the
            // disable-default-response value themselves.
            this.remainingTime = remainingTime;
        }
        
        /// <summary>
        /// Builds a strong Identify Query Response command out of a weak command.
        /// </summary>
        /// <param name="command">Weak command received over the network</param>
        public IdentifyQueryResponse(ZclCommand command)
        {
            // Parse fills every field. A header that is not a server-to-client Identify command
            // 0x00 throws MatchHeaderException.
            Parse(command);
        }
        
        public override bool MatchHeader(ZclCommand command)
        {
            if (ZclClusterId.Identify != command.ClusterId) return false;
            if (ZclFrameType.ClusterSpecific != command.FrameType) return false;
            // This direction is what separates the response from Identify, which uses the same
            // command ID 0x00.
            if (ZclDirection.ServerToClient != command.Direction) return false;
            if (ZclManufacturerCode.None != command.ManufacturerCode) return false;
            if (command.CommandId != COMMAND_ID) return false;
            return true;
        }
        
        public override void Parse(ZclCommand command)
        {
            if (!MatchHeader(command)) throw new MatchHeaderException(string.Format("Not a {0} command", this.GetType().Name), command);
            base.Parse(command);
            var reader = new PayloadReader(Payload);
            try {
                // The payload needs two bytes. A shorter one becomes MalformedCommandException,
                // and remainingTime keeps its previous value.
                this.remainingTime = reader.GetUInt16();
            } catch (EndOfPayloadException ex) {
                throw new MalformedCommandException(string.Format("Malformed {0} command", this.GetType().Name), command, ex);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // Goes through RemainingTime, so a response built with the parameterless constructor
            // fails here until a value is parsed.
            writer.AddUInt16(RemainingTime);
        }
    
        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;
            var external = As<IdentifyQueryResponse>(command);
            if (external == null) return false;
            if (!Match(this.remainingTime, external.remainingTime)) return false;
            return true;
        }
        
        public override string ToString()
        {
            var command = new ZigBeeCommandString(this.GetType().Name);
            command.AddField("remainingTime", "{0}", this.remainingTime);
            AddFieldStrings(command, "sequenceNumber", "disableDefaultResponse");
            return command.ToString();
        }
    }
}
