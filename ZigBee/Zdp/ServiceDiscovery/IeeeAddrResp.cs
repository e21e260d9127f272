/*
 * Models the ZDP response on cluster 0x8001. Its payload is a status byte, a 64-bit IEEE address
 * and a 16-bit network address, in that order. It is built from values or parsed from a generic
 * ZdpCommand. Unlike the ZCL command parsing, base.Parse runs first here because the fields are
 * read from the inherited Payload, which only that call fills in. Match compares the three fields
 * with nulls as wildcards, after the base has compared cluster id and sequence number.
 */
namespace ZigBee.Zdp.ServiceDiscovery
{
    public class IeeeAddrResp : ZdpCommand
    {
        public const ushort CLUSTER_ID = 0x8001;

        #region Properties

        /// <summary>
        /// Null until set or parsed; the getter throws while it is unset, but Match and ToString
        /// read the field and accept null.
        /// </summary>
        private ZdpStatus? status;

        public ZdpStatus Status
        {
            get { return status.Value; }
            set { status = value; }
        }

        private ulong? ieeeAddress;

        public ulong IeeeAddress
        {
            get { return ieeeAddress.Value; }
            set { ieeeAddress = value; }
        }

        private ushort? nwkAddress;

        public ushort NwkAddress
        {
            get { return nwkAddress.Value; }
            set { nwkAddress = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Everything unset; this is the shell that As&lt;T&gt; parses into.
        /// </summary>
        public IeeeAddrResp()
            : this(null, null, null, null)
        {
        }

        /// <summary>
        /// The base stores the cluster id and sequence number but no payload, so a response built
        /// from values has a null Payload.
        /// </summary>
        public IeeeAddrResp(ZdpStatus? status, ulong? ieeeAddress, ushort? nwkAddress, byte? sequenceNumber)
            : base(CLUSTER_ID, sequenceNumber)
        {
            this.status = status;
            this.ieeeAddress = ieeeAddress;
            this.nwkAddress = nwkAddress;
        }

        /// <summary>
        /// Throws if the command is on another cluster or its payload is too short for the three
        /// fields.
        /// </summary>
        public IeeeAddrResp(ZdpCommand command)
        {
            Parse(command);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The cluster id is the only header check, since the base header holds nothing else that
        /// identifies the command.
        /// </summary>
        public override bool MatchHeader(ZdpCommand command)
        {
            if (command.ClusterId != CLUSTER_ID) return false;
            return true;
        }

        /// <summary>
        /// The base Parse uses the source's ClusterId and SequenceNumber getters, so both must be
        /// set on the source command.
        /// </summary>
        public override void Parse(ZdpCommand command)
        {
            if (!MatchHeader(command)) throw new MatchHeaderException(string.Format("Not a {0} command", this.GetType().Name), command);

            // Parse common command bytes
            base.Parse(command);

            // Parse command specific bytes
            PayloadReader reader = new PayloadReader(Payload);
            try
            {
                // Reads the status byte, then the 8-byte IEEE address, then the 2-byte network
                // address, which is 11 bytes in all. Running out of bytes partway raises
                // MalformedCommandException.
                this.status = (ZdpStatus)reader.GetUInt8();
                this.ieeeAddress = reader.GetUInt64();
                this.nwkAddress = reader.GetUInt16();
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", this.GetType().Name), command, ex);
            }
        }

        /// <summary>
        /// Writes only the three fields; the sequence number goes out through WriteHeaderToPayload.
        /// </summary>
        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            writer.AddUInt8((byte)Status);
            writer.AddUInt64(IeeeAddress);
            writer.AddUInt16(NwkAddress);
        }

        /// <summary>
        /// As parses a generic command into a response; a null result means the cluster id differs.
        /// </summary>
        public override bool Match(ZdpCommand command)
        {
            if (!base.Match(command)) return false;

            IeeeAddrResp response = As<IeeeAddrResp>(command);
            if (response == null) return false;
            if (!Match(this.status, response.status)) return false;
            if (!Match(this.ieeeAddress, response.ieeeAddress)) return false;
            if (!Match(this.nwkAddress, response.nwkAddress)) return false;
            return true;
        }

        /// <summary>
        /// Lists the three fields, then the sequence number; an unset field is passed to AddField
        /// as null.
        /// </summary>
        public override string ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString(GetType().Name);
            s.AddField("Status", "{0}", status);
            s.AddField("IeeeAddress", "{0}", ieeeAddress);
            s.AddField("NwkAddress", "{0}", nwkAddress);
            AddFieldStrings(s,
                            "sequenceNumber");
            return s.ToString();
        }
        #endregion

    }
}
