/*
 * Models the ZDP network address response, cluster 0x8000. Its payload carries a status byte, an
 * eight-byte IEEE address and a two-byte network address, eleven bytes in that order. Parse and
 * WriteToPayload handle the fields in the same order, integers least significant byte first, after
 * the base class has handled its share. Match and ToString work over the same three fields.
 */
namespace ZigBee.Zdp.ServiceDiscovery
{
    public class NwkAddrResp : ZdpCommand
    {
        public const ushort CLUSTER_ID = 0x8000;

        ZdpStatus? status;
        ulong? ieeeAddress;
        ushort? nwkAddress;

        /// <summary>
        /// Each getter throws InvalidOperationException while its field is null, so an instance
        /// from the parameterless constructor must have all three set before WriteToPayload.
        /// </summary>
        public ZdpStatus Status { get { return this.status.Value; } set { this.status = value; } }
        public ulong IeeeAddress { get { return this.ieeeAddress.Value; } set { this.ieeeAddress = value; } }
        public ushort NwkAddress { get { return this.nwkAddress.Value; } set { this.nwkAddress = value; } }

        public NwkAddrResp()
            : this(null, null, null, null)
        {
        }

        public NwkAddrResp(ZdpStatus? status, ulong? ieeeAddress, ushort? nwkAddress, byte? sequenceNumber)
            : base(CLUSTER_ID, sequenceNumber)
        {
            this.status = status;
            this.ieeeAddress = ieeeAddress;
            this.nwkAddress = nwkAddress;
        }

        public NwkAddrResp(ZdpCommand command)
        {
            Parse(command);
        }

        override public bool MatchHeader(ZdpCommand command)
        {
            if (command.ClusterId != NwkAddrResp.CLUSTER_ID) return false;
            return true;
        }


        override public void Parse(ZdpCommand command)
        {
            if (!MatchHeader(command))
                throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);

            base.Parse(command);

            PayloadReader reader = new PayloadReader(this.Payload);
            try
            {
                // The byte is cast to ZdpStatus without a check, so a value with no named member
                // still parses.
                this.status = (ZdpStatus)reader.GetUInt8();
                this.ieeeAddress = reader.GetUInt64();
                this.nwkAddress = reader.GetUInt16();
            }
            catch (EndOfPayloadException e)
            {
                // A payload shorter than eleven bytes makes one of the three reads run short.
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, e);
            }
        }
        override public void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            writer.AddUInt8((byte)Status);
            writer.AddUInt64(IeeeAddress);
            // A network address of 0x1234 is written as 34 12.
            writer.AddUInt16(NwkAddress);
        }

        override public bool Match(ZdpCommand command)
        {
            if (!base.Match(command)) return false;

            NwkAddrResp other = As<NwkAddrResp>(command);
            if (other == null) return false;

            if (!Match(this.status, other.status)) return false;
            if (!Match(this.ieeeAddress, other.ieeeAddress)) return false;
            if (!Match(this.nwkAddress, other.nwkAddress)) return false;

            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString(GetType().Name);
            s.AddField("Status", "{0}", this.status);
            // Uses the plain {0} format, with no X specifier like the one ScanRequest applies to
            // its transaction id.
            s.AddField("IeeeAddress", "{0}", this.ieeeAddress);
            s.AddField("NwkAddress", "{0}", this.nwkAddress);
            AddFieldStrings(s, "sequenceNumber");
            return s.ToString();
        }
    }
}
