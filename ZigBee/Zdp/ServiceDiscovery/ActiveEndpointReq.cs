/*
 * Represents the ZDP request under cluster 0x0005 whose payload is one 16-bit network address.
 * Construction stores it, Parse checks the cluster id before reading it, WriteToPayload appends it
 * after the base parts, and Match compares it after the base fields.
 */
namespace ZigBee.Zdp.ServiceDiscovery
{
    public class ActiveEndpointReq : ZdpCommand
    {
        public const ushort CLUSTER_ID = 0x0005;

        private ushort? nwkAddressOfInterest;
        public ushort NwkAddressOfInterest
        {
            // Throws InvalidOperationException until an address is set or parsed.
            get { return nwkAddressOfInterest.Value; }
            set { nwkAddressOfInterest = value; }
        }

        public ActiveEndpointReq() : this(null, null) { }
        /// <summary>
        /// The address comes first and the sequence number last; either may be null.
        /// </summary>
        public ActiveEndpointReq(ushort? nwkAddressOfInterest, byte? sequenceNumber)
            : base(CLUSTER_ID, sequenceNumber)
        {
            this.nwkAddressOfInterest = nwkAddressOfInterest;
        }
        public ActiveEndpointReq(ZdpCommand command)
        {
            Parse(command);
        }
        public override bool MatchHeader(ZdpCommand command)
        {
            if (command.ClusterId != CLUSTER_ID)
                return false;
            return true;
        }
        public override void Parse(ZdpCommand command)
        {
            if (!MatchHeader(command))
                throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
            base.Parse(command);
            PayloadReader reader = new PayloadReader(Payload);
            try
            {
                // Fewer than two payload bytes make this read fail, and the failure becomes a
                // malformed-command error.
                nwkAddressOfInterest = reader.GetUInt16();
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
            }
        }
        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // Writing needs the address to be set, since the property reads the nullable's value.
            writer.AddUInt16(NwkAddressOfInterest);
        }
        public override bool Match(ZdpCommand command)
        {
            if (!base.Match(command))
                return false;
            ActiveEndpointReq other = As<ActiveEndpointReq>(command);
            if (other == null)
                return false;
            // Mismatching addresses make the whole match fail even when the base fields agree.
            if (!Match(this.nwkAddressOfInterest, other.nwkAddressOfInterest))
                return false;
            return true;
        }
        public override string ToString()
        {
            ZigBeeCommandString text = new ZigBeeCommandString(GetType().Name);
            // The raw nullable goes to the formatter, so an unset address is passed as null.
            text.AddField("nwkAddressOfInterest", "{0}", nwkAddressOfInterest);
            AddFieldStrings(text, "sequenceNumber");
            return text.ToString();
        }
    }
}
