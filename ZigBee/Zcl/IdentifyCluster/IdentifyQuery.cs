using ZigBee.Zcl;

namespace ZigBee.Zcl.IdentifyCluster
{
    /// Query whether the identify function on a device being actively enabled.
    public class IdentifyQuery : ZclCommand
    {
        /// <summary>
        /// Identifier for this command.
        /// </summary>
        public const byte COMMAND_ID = 0x01;
        
        /// <summary>
        /// Represents a Identify Query command.
        /// </summary>
        public IdentifyQuery()
            : this(null, null)
        {
        }

        /// <summary>
        /// Represents a Identify Query command.
        /// </summary>
        /// <param name="sequenceNumber">Sequence number to distinguish commands.</param>
        public IdentifyQuery(byte? sequenceNumber)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber)
        {
        }

        /// <summary>
        /// Represents a Identify Query command.
        /// </summary>
        /// <param name="disableDefaultResponse">Whether or not the receiving device should respond.</param>
        /// <param name="sequenceNumber">Sequence number to distinguish commands.</param>
        public IdentifyQuery(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber)
            : base(ZclClusterId.Identify, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
        }
        
        /// <summary>
        /// Builds a strong Identify Query command out of a weak command.
        /// </summary>
        /// <param name="command">Weak command received over the network</param>
        public IdentifyQuery(ZclCommand command)
        {
            // Parse copies header fields only. A command whose header does not match throws
            // MatchHeaderException out of the constructor.
            Parse(command);
        }
        
        public override bool MatchHeader(ZclCommand command)
        {
            if (ZclClusterId.Identify != command.ClusterId) return false;
            if (ZclFrameType.ClusterSpecific != command.FrameType) return false;
            // Shares the Identify cluster and client-to-server direction with Identify and
            // IdentifyShowEvent; only command ID 0x01 tells them apart.
            if (ZclDirection.ClientToServer != command.Direction) return false;
            if (ZclManufacturerCode.None != command.ManufacturerCode) return false;
            if (command.CommandId != COMMAND_ID) return false;
            return true;
        }
        
        public override void Parse(ZclCommand command)
        {
            if (!MatchHeader(command)) throw new MatchHeaderException(string.Format("Not a {0} command", this.GetType().Name), command);
            // This command has no payload fields, so nothing is read and any payload bytes present
            // are not checked.
            base.Parse(command);
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            // Only the base header and payload are written; no fields of its own follow.
            base.WriteToPayload(writer);
        }
    
        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;
            var external = As<IdentifyQuery>(command);
            // With no fields of its own, any IdentifyQuery that passes the base match counts as a
            // match.
            if (external == null) return false;
            return true;
        }
        
        public override string ToString()
        {
            var command = new ZigBeeCommandString(this.GetType().Name);
            AddFieldStrings(command, "sequenceNumber", "disableDefaultResponse");
            return command.ToString();
        }
    }
}
