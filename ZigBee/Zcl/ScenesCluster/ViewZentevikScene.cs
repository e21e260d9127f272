/*
 * Represents a scenes cluster command with id 0x41, sent client to server, whose payload is a
 * 16-bit group id followed by a one-byte scene id, three bytes in all. Construction fills both
 * fields, Parse checks the header before reading them in that order, and WriteToPayload appends
 * them in the same order after the base parts. Match and ToString work on the nullable fields, so
 * an unset one reaches the base helpers as null.
 */
namespace ZigBee.Zcl.ScenesCluster
{
    public class ViewZentevikScene : ZclCommand
    {
        public const byte COMMAND_ID = 0x41;

        private ushort? groupId;
        public ushort GroupId
        {
            // Both getters throw InvalidOperationException until a value is set or parsed.
            get { return groupId.Value; }
            set { groupId = value; }
        }
        private byte? sceneId;
        public byte SceneId
        {
            get { return sceneId.Value; }
            set { sceneId = value; }
        }

        /// <summary>
        /// Passes null for the default-response flag, which the three-argument form sets to
        /// enabled.
        /// </summary>
        public ViewZentevikScene() : this(null, null, null, null) { }
        public ViewZentevikScene(byte? sequenceNumber, ushort? groupId, byte? sceneId)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, groupId, sceneId) { }
        public ViewZentevikScene(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, ushort? groupId, byte? sceneId)
            : base(ZclClusterId.Scenes, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
            this.groupId = groupId;
            this.sceneId = sceneId;
        }
        public ViewZentevikScene(ZclCommand command)
        {
            Parse(command);
        }
        public override bool MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.Scenes)
                return false;
            if (command.FrameType != ZclFrameType.ClusterSpecific)
                return false;
            if (command.Direction != ZclDirection.ClientToServer)
                return false;
            if (command.ManufacturerCode != ZclManufacturerCode.None)
                return false;
            if (command.CommandId != COMMAND_ID)
                return false;
            return true;
        }
        public override void Parse(ZclCommand command)
        {
            if (!MatchHeader(command))
                throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
            base.Parse(command);
            PayloadReader reader = new PayloadReader(Payload);
            try
            {
                groupId = reader.GetUInt16();
                // If only two payload bytes are present, this read fails and Parse reports a
                // malformed command.
                sceneId = reader.GetUInt8();
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
            }
        }
        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // Both properties are read here, so writing throws if either field is unset.
            writer.AddUInt16(GroupId);
            writer.AddUInt8(SceneId);
        }
        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command))
                return false;
            ViewZentevikScene other = As<ViewZentevikScene>(command);
            if (other == null)
                return false;
            if (!Match(this.groupId, other.groupId))
                return false;
            // The scene id is checked only after the group id matched; any mismatch ends the
            // comparison.
            if (!Match(this.sceneId, other.sceneId))
                return false;
            return true;
        }
        public override string ToString()
        {
            ZigBeeCommandString text = new ZigBeeCommandString(GetType().Name);
            // Fields print as stored, so an unset one passes null to the formatter.
            text.AddField("groupId", "{0}", groupId);
            text.AddField("sceneId", "{0}", sceneId);
            AddFieldStrings(text, "sequenceNumber", "disableDefaultResponse");
            return text.ToString();
        }
    }
}
