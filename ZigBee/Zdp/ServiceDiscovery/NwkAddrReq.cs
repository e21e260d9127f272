/*
 * Represents the ZDP request under cluster 0x0000 whose payload is an 8-byte IEEE address, a
 * request type byte and a start index byte, 10 bytes in total. Parse checks only the cluster id,
 * then reads the three fields in that order, and WriteToPayload appends them in the same order
 * after the base parts. Match compares each field in turn after the base comparison, and ToString
 * prints the stored nullables.
 */
namespace ZigBee.Zdp.ServiceDiscovery
{
    public class NwkAddrReq : ZdpCommand
    {
        public const ushort CLUSTER_ID = 0x0000;

        private ulong? ieeeAddress;
        public ulong IeeeAddress
        {
            // Each of the three getters throws InvalidOperationException until its field is set or
            // parsed.
            get { return ieeeAddress.Value; }
            set { ieeeAddress = value; }
        }
        private byte? requestType;
        public byte RequestType
        {
            get { return requestType.Value; }
            set { requestType = value; }
        }
        private byte? startIndex;
        public byte StartIndex
        {
            get { return startIndex.Value; }
            set { startIndex = value; }
        }

        public NwkAddrReq() : this(null, null, null, null) { }
        /// <summary>
        /// The sequence number comes last; the parameterless form passes null for all four.
        /// </summary>
        public NwkAddrReq(ulong? ieeeAddress, byte? requestType, byte? startIndex, byte? sequenceNumber)
            : base(CLUSTER_ID, sequenceNumber)
        {
            this.ieeeAddress = ieeeAddress;
            this.requestType = requestType;
            this.startIndex = startIndex;
        }
        public NwkAddrReq(ZdpCommand command)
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
                // The 64-bit address is read first; a payload shorter than 10 bytes fails on one
                // of these reads and is reported as malformed.
                ieeeAddress = reader.GetUInt64();
                requestType = reader.GetUInt8();
                startIndex = reader.GetUInt8();
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
            }
        }
        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // All three properties are read here, so writing throws if any field is unset.
            writer.AddUInt64(IeeeAddress);
            writer.AddUInt8(RequestType);
            writer.AddUInt8(StartIndex);
        }
        public override bool Match(ZdpCommand command)
        {
            if (!base.Match(command))
                return false;
            NwkAddrReq other = As<NwkAddrReq>(command);
            if (other == null)
                return false;
            // Fields are compared in payload order, and the first mismatch returns false.
            if (!Match(this.ieeeAddress, other.ieeeAddress))
                return false;
            if (!Match(this.requestType, other.requestType))
                return false;
            if (!Match(this.startIndex, other.startIndex))
                return false;
            return true;
        }
        public override string ToString()
        {
            ZigBeeCommandString text = new ZigBeeCommandString(GetType().Name);
            // Fields print as stored nullables, so an unset one is passed as null.
            text.AddField("IeeeAddress", "{0}", ieeeAddress);
            text.AddField("RequestType", "{0}", requestType);
            text.AddField("StartIndex", "{0}", startIndex);
            AddFieldStrings(text, "sequenceNumber");
            return text.ToString();
        }
    }
}
