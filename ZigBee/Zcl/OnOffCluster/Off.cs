/*
 * Represents the on/off cluster's Off command with id 0, sent client to server. It carries no
 * payload, so parsing only checks the header and hands the rest to the base class.
 */
namespace ZigBee.Zcl.OnOffCluster
{
    public class Off : ZclCommand
    {
        public const byte COMMAND_ID = 0x00;

        public Off() : this(null, null) { }
        /// <summary>
        /// Here the sequence number comes before the default-response flag; the parameterless form
        /// passes null for both.
        /// </summary>
        public Off(byte? sequenceNumber, ZclDisableDefaultResponse? disableDefaultResponse)
            : base(ZclClusterId.OnOff, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
        }
        public Off(ZclCommand command)
        {
            Parse(command);
        }
        public override bool MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.OnOff)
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
        /// <summary>
        /// Throws when the command's cluster, frame type, direction, manufacturer code or id
        /// differ.
        /// </summary>
        public override void Parse(ZclCommand command)
        {
            if (!MatchHeader(command))
                throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
            base.Parse(command);
        }
        public override string ToString()
        {
            ZigBeeCommandString text = new ZigBeeCommandString(GetType().Name);
            AddFieldStrings(text, "sequenceNumber", "disableDefaultResponse");
            return text.ToString();
        }
    }
}
