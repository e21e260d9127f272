/*
 * Models the ZDP request on cluster 0x0004, which carries a network address of interest and an
 * endpoint. The payload is the 16-bit address followed by one endpoint byte; Parse reads and
 * WriteToPayload writes them in that order. Unset fields act as wildcards in Match.
 */
namespace ZigBee.Zdp.ServiceDiscovery
{
    public class SimpleDescReq : ZdpCommand
    {
        public const ushort CLUSTER_ID = 0x0004;

        /// <summary>
        /// Null until set; the property throws InvalidOperationException when read while unset.
        /// </summary>
        private ushort? nwkAddressOfInterest;
        public ushort NwkAddressOfInterest
        {
            get { return nwkAddressOfInterest.Value; }
            set { nwkAddressOfInterest = value;  }
        }

        private byte? endpoint;
        public byte Endpoint
        {
            get { return endpoint.Value; }
            set { endpoint = value;  }
        }

        /// <summary>
        /// Leaves all values unset, which gives a template for Match.
        /// </summary>
        public SimpleDescReq() :
            this(null, null, null)
        {
        }

        public SimpleDescReq(ushort? nwkAddressOfInterest, byte? endpoint, byte? sequenceNumber) :
            base(CLUSTER_ID, sequenceNumber)
        {
            this.nwkAddressOfInterest = nwkAddressOfInterest;
            this.endpoint = endpoint;
        }

        public SimpleDescReq(ZdpCommand command)
        {
            Parse(command);
        }

        /// <summary>
        /// Only the cluster ID is checked.
        /// </summary>
        public override bool MatchHeader(ZdpCommand command)
        {
            if (command.ClusterId != CLUSTER_ID)
            {
                return false;
            }

            return true;
        }

        public override void Parse(ZdpCommand command)
        {
            if (!MatchHeader(command))
            {
                throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
            }
            base.Parse(command);

            PayloadReader reader = new PayloadReader(Payload);
            try
            {
                // The payload needs three bytes. A shorter payload becomes
                // MalformedCommandException, and any further bytes are not read.
                nwkAddressOfInterest = reader.GetUInt16();
                endpoint = reader.GetUInt8();
            }
            catch (EndOfPayloadException e)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);

            // Reads the properties, so an unset address or endpoint throws.
            writer.AddUInt16(NwkAddressOfInterest);
            writer.AddUInt8(Endpoint);
        }

        /// <summary>
        /// Compares the base header first, then the type, then the address and endpoint through
        /// ZigBeeCommand.Match.
        /// </summary>
        public override bool Match(ZdpCommand command)
        {
            if (!base.Match(command))
            {
                return false;
            }

            SimpleDescReq request = ZdpCommand.As<SimpleDescReq>(command);
            if (request == null)
            {
                return false;
            }

            if (!ZigBeeCommand.Match(nwkAddressOfInterest, request.nwkAddressOfInterest))
            {
                return false;
            }

            if (!ZigBeeCommand.Match(endpoint, request.endpoint))
            {
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString commandString = new ZigBeeCommandString(GetType().Name);

            // Uses the nullable fields, so an incomplete request still prints. The address is
            // formatted in decimal, unlike the hex form used in PowerDescResp.
            commandString.AddField("nwkAddressOfInterest", "{0}", nwkAddressOfInterest);
            commandString.AddField("endpoint", "{0}", endpoint);

            AddFieldStrings(commandString, "sequenceNumber");

            return commandString.ToString();
        }
    }
}
