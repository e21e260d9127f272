
/*
 * Represents the Groups cluster's server-to-client response with command id 0x03, carrying a
 * one-byte status and a 16-bit group id. A received command goes through MatchHeader and then
 * Parse, which reads the status and group id after the base class has parsed the common part.
 * WriteToPayload writes them back in the same order as 3 bytes of command fields. Match compares
 * fields against another command, and ToString formats them.
 */
namespace ZigBee.Zcl.GroupsCluster
{    
    public class RemoveGroupResponse : ZclCommand
    {
        public const byte COMMAND_ID = 0x03;

        /// <summary>
        /// Nullable so an unset value can be kept apart from zero; the Status and GroupId getters
        /// throw while their field is null, so WriteToPayload needs both set.
        /// </summary>
        private byte? status;
        private ushort? groupId;

        public byte Status
        {
            get { return status.Value; }
            set { status = value; }
        }
        public ushort GroupId
        {
            get { return groupId.Value; }
            set { groupId = value; }
        }

        public RemoveGroupResponse() : this(default(ZclDisableDefaultResponse?), default(byte?), default(byte?), default(ushort?))
        {
        }

        /// <summary>
        /// Without an explicit choice, disableDefaultResponse is set to OnlyOnError; the
        /// parameterless constructor passes null instead.
        /// </summary>
        public RemoveGroupResponse(
            byte? sequenceNumber,
            byte? status,
            ushort? groupId
        ) : this(ZclDisableDefaultResponse.OnlyOnError, sequenceNumber, status, groupId)
        {
        }

        public RemoveGroupResponse(
            ZclDisableDefaultResponse? disableDefaultResponse,
            byte? sequenceNumber,
            byte? status,
            ushort? groupId
        ) : base(ZclClusterId.Groups, ZclFrameType.ClusterSpecific, ZclDirection.ServerToClient, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
            this.status = status;
            this.groupId = groupId;
        }

        /// <summary>
        /// Throws MatchHeaderException for a command with another header and
        /// MalformedCommandException if the payload ends before both fields are read.
        /// </summary>
        public RemoveGroupResponse(ZclCommand command)
        {
            Parse(command);
        }

        public override bool MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.Groups) {
                return false;
            }
            if (command.FrameType != ZclFrameType.ClusterSpecific) {
                return false;
            }
            if (command.Direction != ZclDirection.ServerToClient) {
                return false;
            }
            if (command.ManufacturerCode != ZclManufacturerCode.None) {
                return false;
            }
            if (command.CommandId != COMMAND_ID) {
                return false;
            }

            return true;
        }

        public override void Parse(ZclCommand command)
        {
            // The header check runs first, so commands of other types are rejected before
            // base.Parse touches this object.
            if (!MatchHeader(command)) {
                throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
            }
            base.Parse(command);

            var reader = new PayloadReader(Payload);
            try {
                status = reader.GetUInt8();
                groupId = reader.GetUInt16();
            } catch (EndOfPayloadException exception) {
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, exception);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            writer.AddUInt8(Status);
            writer.AddUInt16(GroupId);
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) {
                return false;
            }
            var other = As<RemoveGroupResponse>(command);
            if (other == null) {
                return false;
            }

            if (!Match(status, other.status)) {
                return false;
            }
            if (!Match(groupId, other.groupId)) {
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            var builder = new ZigBeeCommandString(GetType().Name);
            // Status is printed as two hex digits without a prefix, while groupId is printed in
            // decimal.
            builder.AddField("status", "{0:X2}", status);
            builder.AddField("groupId", "{0}", groupId);
            AddFieldStrings(builder, "sequenceNumber", "disableDefaultResponse");
            return builder.ToString();
        }
    }
}
