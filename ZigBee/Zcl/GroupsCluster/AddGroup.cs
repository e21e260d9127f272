/*
 * Represents the Groups cluster Add Group command, a cluster-specific client-to-server frame with
 * the standard manufacturer code. Its payload is a 16-bit group ID followed by a length-prefixed
 * group name. Construction, parsing and writing all work on these two fields, and Match compares
 * them one by one through the base class helper.
 */
namespace ZigBee.Zcl.GroupsCluster
{
    public class AddGroup : ZclCommand
    {
        public const byte COMMAND_ID = 0x00;
 
        /// <summary>
        /// Nullable so that a template can leave the ID unset; the GroupId getter reads .Value and
        /// throws InvalidOperationException while it is null.
        /// </summary>
        private ushort? fieldGroupId;
        private string fieldGroupName;

        public ushort GroupId { get { return fieldGroupId.Value; } set { fieldGroupId = value; } }
        public string GroupName { get { return fieldGroupName; } set { fieldGroupName = value; } }

        /// <summary>
        /// The four nulls select the full constructor, which leaves the group ID and name unset.
        /// </summary>
        public AddGroup() :
        this(null, null, null, null)
        {
        }
 
        /// <summary>
        /// The name is left null, and WriteToPayload sends a null name as a zero-length name.
        /// </summary>
        public AddGroup(byte? sequenceNumber, ushort? groupId) :
        this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, groupId, null)
        {
        }

        public AddGroup(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, ushort? groupId,
            string groupName) :
        base(ZclClusterId.Groups, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse,
            ZclManufacturerCode.Standard, sequenceNumber, COMMAND_ID)
        {
            this.fieldGroupId = groupId;
            this.fieldGroupName = groupName;
        }

        public AddGroup(ZclCommand command)
        {
            Parse(command);
        }

        /// <summary>
        /// All five header fields must match for the command to be recognised.
        /// </summary>
        public override bool MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.Groups) return false;
            if (command.FrameType != ZclFrameType.ClusterSpecific) return false;
            if (command.Direction != ZclDirection.ClientToServer) return false;
            if (command.ManufacturerCode != ZclManufacturerCode.Standard) return false;
            if (command.CommandId != COMMAND_ID) return false;
            return true;
        }
 
        public override void Parse(ZclCommand command)
        {
            if (!MatchHeader(command)) {
                throw new MatchHeaderException(
                    "Not a " + GetType().Name + " command",
                    command);
            }
            base.Parse(command);
            PayloadReader payloadReader = new PayloadReader(Payload);
            try {
                fieldGroupId = payloadReader.GetUInt16();
                // The name is preceded by a one-byte length that sets how much GetString reads.
                // Running short of payload in any field becomes MalformedCommandException.
                byte length = payloadReader.GetUInt8();
                fieldGroupName = payloadReader.GetString(length);
            } catch (EndOfPayloadException e) {
                throw new MalformedCommandException(
                    "Malformed " + GetType().Name + " command",
                    command, e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // This reads through GroupId, so the group ID must be set before writing.
            writer.AddUInt16(GroupId);
            // A null name is encoded as length 0 with no text; otherwise the length byte is the
            // string's character count.
            if (fieldGroupName == null)
                writer.AddUInt8(0);
            else {
                writer.AddUInt8((byte)GroupName.Length);
                writer.AddString(GroupName);
            }
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;
            AddGroup that = As<AddGroup>(command);
            if (that == null) return false;
            if (!Match(fieldGroupId, that.fieldGroupId)) return false;
            if (!Match(fieldGroupName, that.fieldGroupName)) return false;
            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString builder = new ZigBeeCommandString(GetType().Name);
            builder.AddField("groupId", "{0}", fieldGroupId);
            builder.AddField("groupName", "{0}", fieldGroupName);
            AddFieldStrings(builder, "sequenceNumber", "disableDefaultResponse");
            return builder.ToString();
        }
    }
}
