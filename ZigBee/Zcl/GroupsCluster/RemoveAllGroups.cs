/*
 * Represents the Groups cluster Remove All Groups command, a client-to-server cluster-specific
 * frame with the standard manufacturer code. It declares no payload fields, so it adds no Parse,
 * WriteToPayload or Match logic of its own. Its string form shows only the sequence number and the
 * default-response setting.
 */
namespace ZigBee.Zcl.GroupsCluster
{
    public class RemoveAllGroups : ZclCommand
    {
        public const byte COMMAND_ID = 0x04;
 
        public RemoveAllGroups() :
        this(null, null)
        {
        }
 
        public RemoveAllGroups(byte? sequenceNumber) :
        this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber)
        {
        }

        public RemoveAllGroups(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber) :
        base(ZclClusterId.Groups, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse,
            ZclManufacturerCode.Standard, sequenceNumber, COMMAND_ID)
        {
        }

        public RemoveAllGroups(ZclCommand command)
        {
            Parse(command);
        }

        /// <summary>
        /// Each of the five header fields must match for the command to be recognised.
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

        public override string ToString()
        {
            ZigBeeCommandString builder = new ZigBeeCommandString(GetType().Name);
            AddFieldStrings(builder, "sequenceNumber", "disableDefaultResponse");
            return builder.ToString();
        }
    }
}
