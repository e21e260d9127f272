using System;

namespace ZigBee.Zcl.ScenesCluster
{
    /// <summary>Scenes Cluster: Recall Scene Request</summary>	
    /// <remarks>Client to Server Scenes Command</remarks>	
    public class RecallScene : ZclCommand
    {
        /// <summary>Scenes Cluster Recall Scene Command Id</summary>	
        public const Byte COMMAND_ID = 0x05;

        /// <summary>Group ID for which specified scene is applicable</summary>	
        UInt16? groupId;

        /// <summary>Group ID for which specified scene is applicable</summary>	
        public UInt16 GroupId
        {
            // The getter throws InvalidOperationException if groupId was never set or parsed.
            get { return this.groupId.Value; }
            set { this.groupId = value; }
        }

        /// <summary>Scene ID for scene to be recalled.</summary>	
        Byte? sceneId;

        /// <summary>Scene ID for scene to be recalled.</summary>	
        public Byte SceneId
        {
            // The getter throws InvalidOperationException if sceneId was never set or parsed.
            get { return this.sceneId.Value; }
            set { this.sceneId = value; }
        }

        /// <summary>Create Recall Scene command request</summary>	
        public RecallScene()
            : this(null, null, null, null)
        {
        }

        /// <summary>Create Recall Scene command request</summary>	
        /// <param name="sequenceNumber">Zigbee command transaction sequence number</param>
        /// <param name="groupId">Group ID for which specified scene is applicable</param>
        /// <param name="sceneId">Scene ID for scene to be recalled</param>    
        public RecallScene(Byte? sequenceNumber, UInt16? groupId, Byte? sceneId)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, groupId, sceneId)
        {
        }

        /// <summary>Create Recall Scene command request</summary>	
        /// <param name="sequenceNumber">Zigbee command transaction sequence number</param>
        /// <param name="groupId">Group ID for which specified scene is applicable</param>
        /// <param name="sceneId">Scene ID for scene to be recalled</param>    
        public RecallScene(ZclDisableDefaultResponse? disableDefaultResponse, Byte? sequenceNumber, UInt16? groupId, Byte? sceneId)
            : base(ZclClusterId.Scenes, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
            this.groupId = groupId;
            this.sceneId = sceneId;
        }

        /// <summary>Create an empty command</summary>
        /// <remarks>Useful for matching any command</remarks>	
        /// <param name="command">The command to parse</param>    
        public RecallScene(ZclCommand command)
        {
            // Parse fills both IDs from the command, or throws MatchHeaderException or
            // MalformedCommandException.
            this.Parse(command);
        }

        /// <summary>Match PDU</summary>	
        /// <remarks>
        /// This is used to determine if a response matches a request 
        /// (e.g. Request group id of 0x1234 would match a response for group id 0x1234)
        /// </remarks>
        /// <param name="command">The command to parse</param>    
        public override bool MatchHeader(ZclCommand command)
        {
            // The cluster, frame type, direction, manufacturer code and command ID must all match,
            // so a manufacturer-specific Recall Scene is rejected.
            if (command.ClusterId != ZclClusterId.Scenes) { return false; }
            if (command.FrameType != ZclFrameType.ClusterSpecific) { return false; }
            if (command.Direction != ZclDirection.ClientToServer) { return false; }
            if (command.ManufacturerCode != ZclManufacturerCode.None) { return false; }
            if (command.CommandId != COMMAND_ID) { return false; }
            return true;
        }

        /// <remarks>
        /// All nullable propertes that are null (not seen in payload)
        /// are set to a non null value, any set properties that differ
        /// from the payload will be over-written. The properties in
        /// the newly parsed packet are guaranteed to be non-null.
        /// </remarks>
        /// <param name="command">The command to parse</param>    
        public override void Parse(ZclCommand command)
        {
            if (!this.MatchHeader(command)) { throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command); }

            base.Parse(command);

            PayloadReader reader = new PayloadReader(this.Payload);
            try
            {
                // The payload is the group ID (UInt16) followed by the scene ID (UInt8), 3 bytes
                // in all. Anything shorter throws MalformedCommandException, and extra bytes are
                // ignored.
                this.groupId = reader.GetUInt16();
                this.sceneId = reader.GetUInt8();
            }
            catch (EndOfPayloadException ex)
            {
                // The reader error is wrapped so callers see a malformed command with the original
                // command attached.
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
            }
        }

        /// <summary>Transform to Payload</summary>	
        /// <remarks>
        /// If the properties are not set to a value before calling this method the values will
        /// be set to a default that is contextually  equivqlent to Zero
        /// </remarks>
        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // Fields are written in the same order Parse reads them. Both GroupId and SceneId go
            // through .Value, so they must be set before writing or InvalidOperationException is
            // thrown.
            writer.AddUInt16(this.GroupId);
            writer.AddUInt8(this.SceneId);
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) { return false; }

            // A command that cannot be viewed as RecallScene never matches.
            RecallScene rpl = As<RecallScene>(command);
            if (rpl == null) { return false; }

            // The group and scene IDs must both pass the nullable Match helper for the commands to
            // match.
            if (!Match(this.groupId, rpl.groupId)) { return false; }
            if (!Match(this.sceneId, rpl.sceneId)) { return false; }

            return true;
        }

        /// <summary>Create a human readable representation of the command</summary>			
        public override string ToString()
        {
            ZigBeeCommandString cs = new ZigBeeCommandString(GetType().Name);
            cs.AddField("groupId", "{0}", groupId);
            cs.AddField("sceneId", "{0}", sceneId);
            this.AddFieldStrings(cs, "sequenceNumber", "disableDefaultResponse");
            return cs.ToString();
        }
    }
}
