/*
 * Builds, parses, compares and prints the monitor configuration command with id 3, sent client to
 * server. Its payload is a 16-bit assigned area, a one-byte count and that many 16-bit area
 * entries. Fields are nullable so an unset one can be handed to Match and ToString as null, while
 * the non-nullable properties throw when read unset. Parsing an incoming command first checks its
 * header, then lets the base class take the shared parts before reading this payload.
 */
namespace ZigBee.Zcl.MonitorConfigurationCluster
{
    public class SetAdditionalAreaList : ZclCommand
    {
        public const byte COMMAND_ID = 0x03;

        private ushort? assignedArea;
        public ushort AssignedArea
        {
            get { return assignedArea.Value; }
            set { assignedArea = value; }
        }
        private byte? count;
        public byte Count
        {
            get { return count.Value; }
            set { count = value; }
        }
        private ushort[] areaList;
        public ushort[] AreaList
        {
            get { return areaList; }
        }

        /// <summary>
        /// Passes null for every argument, including the default-response flag, which the
        /// four-argument form sets to enabled instead.
        /// </summary>
        public SetAdditionalAreaList() : this(null, null, null, null, null) { }
        public SetAdditionalAreaList(byte? sequenceNumber, ushort? assignedArea, byte? count, ushort[] areaList)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, assignedArea, count, areaList) { }
        public SetAdditionalAreaList(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, ushort? assignedArea, byte? count, ushort[] areaList)
            : base(ZclClusterId.MonitorConfiguration, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
            this.assignedArea = assignedArea;
            this.count = count;
            this.areaList = areaList;
        }
        /// <summary>
        /// Fills the fields from an existing generic command; Parse throws if the header doesn't
        /// match or the payload is short.
        /// </summary>
        public SetAdditionalAreaList(ZclCommand command)
        {
            Parse(command);
        }
        public override bool MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.MonitorConfiguration)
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
                assignedArea = reader.GetUInt16();
                count = reader.GetUInt8();
                // The array is sized from the count byte just read; for example, count 2 reads two
                // more 16-bit values, for a payload of 2 + 1 + 4 = 7 bytes.
                areaList = new ushort[Count];
                for (int i = 0; i < areaList.Length; i++)
                    areaList[i] = reader.GetUInt16();
            }
            catch (EndOfPayloadException ex)
            {
                // A short payload surfaces as a malformed-command error that carries the original
                // command and the read failure.
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
            }
        }
        public override void WriteToPayload(PayloadWriter writer)
        {
            // Base parts come before this command's own fields, the same order Parse reads them
            // back.
            base.WriteToPayload(writer);
            writer.AddUInt16(AssignedArea);
            // Count is written from its own field, not from areaList.Length, so the two must agree
            // for Parse to read the list back intact.
            writer.AddUInt8(Count);
            for (int i = 0; i < areaList.Length; i++)
                writer.AddUInt16(areaList[i]);
        }
        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command))
                return false;
            SetAdditionalAreaList other = As<SetAdditionalAreaList>(command);
            if (other == null)
                return false;
            if (!Match(this.assignedArea, other.assignedArea))
                return false;
            if (!Match(this.count, other.count))
                return false;
            // Lists are compared only when this side has one, and the array Match below also
            // treats a null on either side as a match.
            if ((AreaList != null) && (!Match(this.AreaList, other.AreaList)))
                return false;
            return true;
        }
        public override string ToString()
        {
            ZigBeeCommandString text = new ZigBeeCommandString(GetType().Name);
            text.AddField("assignedArea", "{0}", assignedArea);
            text.AddField("count", "{0}", count);
            text.AddField("AreaList", "{0}", ListToString(areaList));
            AddFieldStrings(text, "sequenceNumber", "disableDefaultResponse");
            return text.ToString();
        }
        private static string ListToString(ushort[] aList)
        {
            if (aList == null)
                return null;
            string[] items = new string[aList.Length];
            for (int i = 0; i < aList.Length; i++)
                items[i] = string.Format("{0}", aList[i]);
            // Produces text such as "{ 1, 2 }", or "{  }" for an empty array.
            return "{ " + string.Join(", ", items) + " }";
        }
        /// <summary>
        /// A null list on either side matches anything; otherwise the lengths and then each element
        /// must agree.
        /// </summary>
        private static bool Match(ushort[] a, ushort[] b)
        {
            if (a == null || b == null)
                return true;
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                    return false;
            }
            return true;
        }
    }
}
