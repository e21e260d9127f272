using System.Linq;

namespace ZigBee.Zcl.ScenesCluster
{
    /// <summary>
    /// ViewScene command
    ///
    /// Recipient: Server
    /// </summary>
    public class ViewScene : ZclCommand
    {
        /// <summary>
        /// Command Identifier
        /// </summary>
        public const byte COMMAND_ID = 0x01;

        private ushort? groupId;

        // Command Fields

        public ushort GroupId
        {
            // Throws InvalidOperationException while unset, so WriteToPayload fails on a command
            // whose group id was never given.
            get { return groupId.Value; }
            set { groupId = value; }
        }

        private byte? sceneId;

        public byte SceneId
        {
            // Throws InvalidOperationException while unset, just as GroupId does.
            get { return sceneId.Value; }
            set { sceneId = value; }
        }

        public ViewScene()
            : this(null, null, null, null)
        {}
        public ViewScene(byte? sequenceNumber, ushort? groupId, byte? sceneId)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, groupId, sceneId)
        {}
        /// <summary>
        /// Unlike the other Scenes commands here, this one is built with
        /// ZclManufacturerCode.UseProfileDefault, and MatchHeader accepts only frames carrying that
        /// value.
        /// </summary>
        public ViewScene(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, ushort? groupId, byte? sceneId)
            : base(ZclClusterId.Scenes, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.UseProfileDefault, sequenceNumber, COMMAND_ID)
        {
            this.groupId = groupId;
            this.sceneId = sceneId;
        }

        /// <summary>
        /// Create a new ZclCommand that's an instance of this class.
        ///
        /// This constructor is handy when you know you're parsing a particular
        /// command and you want an object that exposes the command-specific fields.
        /// </summary>
        /// <param name="command">The base ZclCommand to copy</param>
        public ViewScene(ZclCommand command)
        {
            Parse(command);
        }

        #region ZigBeeCommand

        /// <summary>
        /// Determine if the command uses the same header data as this ViewScene command type.
        /// </summary>
        /// <param name="command">The command in question</param>
        public override bool MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.Scenes)
                return false;
            if (command.FrameType != ZclFrameType.ClusterSpecific)
                return false;
            if (command.Direction != ZclDirection.ClientToServer)
                return false;
            // This must stay equal to the code passed in the constructor. Otherwise a command
            // built here would fail its own MatchHeader and Parse.
            if (command.ManufacturerCode != ZclManufacturerCode.UseProfileDefault)
                return false;
            if (command.CommandId != COMMAND_ID)
                return false;
            return true;
        }

        // Create an ViewScene command from a ZclCommand object
        public override void Parse(ZclCommand command)
        {
            if (!MatchHeader(command))
                throw new MatchHeaderException("Not a " + GetType().Name + " command", command);

            base.Parse(command);
            PayloadReader payloadReader = new PayloadReader(Payload);
            // The wire order is a two-byte group id, then a one-byte scene id, so at least three
            // bytes are needed. WriteToPayload must keep the same order. Any shortfall becomes a
            // MalformedCommandException.
            try
            {
                groupId = payloadReader.GetUInt16();
                sceneId = payloadReader.GetUInt8();
            }
            catch (EndOfPayloadException e)
            {
                throw new MalformedCommandException("Malformed " + GetType().Name + " command", command, e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            writer.AddUInt16(GroupId);
            writer.AddUInt8(SceneId);
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command))
                return false;
            // A command that As cannot view as ViewScene never matches. Otherwise each field is
            // compared after the base header fields.
            ViewScene viewScene = As<ViewScene>(command);
            if (viewScene == null)
                return false;
            if (!Match(groupId, viewScene.groupId))
                return false;
            if (!Match(sceneId, viewScene.sceneId))
                return false;
            return true;
        }

        /// <summary>
        /// Override ToString() for ViewScene command type output.
        /// </summary>
        override public string ToString()
        {
            ZigBeeCommandString str = new ZigBeeCommandString(GetType().Name);
            // The nullable fields are used directly, so printing an unparsed command does not
            // throw.
            str.AddField("groupId", "{0}", groupId);
            str.AddField("sceneId", "{0}", sceneId);
            AddFieldStrings(str, "sequenceNumber", "disableDefaultResponse");
            return str.ToString();
        }

        #endregion // ZclCommand
    }
}
