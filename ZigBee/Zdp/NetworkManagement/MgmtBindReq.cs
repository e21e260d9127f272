/*
 * Models the ZDP management bind request, cluster 0x0033, whose own payload is a single start
 * index byte. Parse checks the cluster id, lets the base class parse the common command, then
 * reads that byte. WriteToPayload appends it after the base output, and Match and ToString cover
 * it alongside the base fields.
 */
namespace ZigBee.Zdp.NetworkManagement
{
    public class MgmtBindReq : ZdpCommand
    {
        public const ushort CLUSTER_ID = 0x0033;

        private byte? startIndex;

        /// <summary>
        /// The getter throws InvalidOperationException while startIndex is null, as it is after the
        /// parameterless constructor, and WriteToPayload reads it through this getter.
        /// </summary>
        public byte StartIndex { get { return this.startIndex.Value; } set { this.startIndex = value; } }

        public MgmtBindReq()
            : this(null, null)
        {
        }

        /// <summary>
        /// The start index comes before the sequence number here, the reverse of the order in
        /// ScanRequest's full constructor.
        /// </summary>
        public MgmtBindReq(byte? startIndex, byte? sequenceNumber)
            : base(CLUSTER_ID, sequenceNumber)
        {
            this.startIndex = startIndex;
        }

        public MgmtBindReq(ZdpCommand command)
        {
            Parse(command);
        }

        public override bool MatchHeader(ZdpCommand command)
        {
            if (command.ClusterId != CLUSTER_ID) return false;
            return true;
        }


        public override void Parse(ZdpCommand command)
        {
            if (!MatchHeader(command))
                throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);

            base.Parse(command);

            PayloadReader reader = new PayloadReader(this.Payload);

            try
            {
                this.startIndex = reader.GetUInt8();
            }
            catch (EndOfPayloadException e)
            {
                // An empty payload has no start index byte and ends up here as a malformed
                // command.
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, e);
            }
        }

        override public void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            writer.AddUInt8(StartIndex);
        }

        override public bool Match(ZdpCommand command)
        {
            if (!base.Match(command)) return false;

            MgmtBindReq other = As<MgmtBindReq>(command);
            if (other == null) return false;

            if (!Match(this.startIndex, other.startIndex)) return false;
            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString(GetType().Name);
            s.AddField("startIndex", "{0}", this.startIndex);
            AddFieldStrings(s, "sequenceNumber");
            return s.ToString();
        }
    }
}
