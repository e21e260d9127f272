using System.Linq;

namespace ZigBee.Zcl.ScenesCluster
{
    /// <summary>
    /// GetSceneMembership command
    ///
    /// Recipient: Server
    /// </summary>
    public class GetSceneMembership : ZclCommand
    {
        /// <summary>
        /// Command Identifier
        /// </summary>
        public const byte COMMAND_ID = 0x06;

        /// <summary>
        /// The field stays null until it is set or parsed. The GroupId getter throws
        /// InvalidOperationException while it is null.
        /// </summary>
        private ushort? groupId;

        // Command Fields

        public ushort GroupId
        {
            get { return groupId.Value; }
            set { groupId = value; }
        }

        public GetSceneMembership()
            : this(null, null, null)
        {}
        public GetSceneMembership(byte? sequenceNumber, ushort? groupId)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, groupId)
        {}
        public GetSceneMembership(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, ushort? groupId)
            : base(ZclClusterId.Scenes, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.UseProfileDefault, sequenceNumber, COMMAND_ID)
        {
            this.groupId = groupId;
        }

        /// <summary>
        /// Create a new ZclCommand that's an instance of this class.
        ///
        /// This constructor is handy when you know you're parsing a particular
        /// command and you want an object that exposes the command-specific fields.
        /// </summary>
        /// <param name="command">The base ZclCommand to copy</param>
        public GetSceneMembership(ZclCommand command)
        {
            // Parse overwrites the header from the command and throws when it is not a
            // GetSceneMembership.
            Parse(command);
        }

        #region ZigBeeCommand

        /// <summary>
        /// Determine if the command uses the same header data as this GetSceneMembership command type.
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
            // This compares against UseProfileDefault, which is None, so manufacturer-specific
            // frames are rejected.
            if (command.ManufacturerCode != ZclManufacturerCode.UseProfileDefault)
                return false;
            if (command.CommandId != COMMAND_ID)
                return false;
            return true;
        }

        // Create an GetSceneMembership command from a ZclCommand object
        public override void Parse(ZclCommand command)
        {
            if (!MatchHeader(command))
                throw new MatchHeaderException("Not a " + GetType().Name + " command", command);

            base.Parse(command);
            PayloadReader payloadReader = new PayloadReader(Payload);
            try
            {
                // The payload is a single UInt16 group ID. Fewer than 2 bytes becomes
                // MalformedCommandException, and later bytes are not read.
                groupId = payloadReader.GetUInt16();
            }
            catch (EndOfPayloadException e)
            {
                throw new MalformedCommandException("Malformed " + GetType().Name + " command", command, e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // GroupId must be set before writing, since the getter reads the nullable through
            // .Value.
            writer.AddUInt16(GroupId);
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command))
                return false;
            GetSceneMembership getSceneMembership = As<GetSceneMembership>(command);
            if (getSceneMembership == null)
                return false;
            // The group ID is compared through the nullable Match helper after the base match
            // succeeds.
            if (!Match(groupId, getSceneMembership.groupId))
                return false;
            return true;
        }

        /// <summary>
        /// Override ToString() for GetSceneMembership command type output.
        /// </summary>
        override public string ToString()
        {
            ZigBeeCommandString str = new ZigBeeCommandString(GetType().Name);
            str.AddField("groupId", "{0}", groupId);
            AddFieldStrings(str, "sequenceNumber", "disableDefaultResponse");
            return str.ToString();
        }

        #endregion // ZclCommand
    }
}
