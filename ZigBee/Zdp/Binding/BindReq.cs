/*
 * Converts between a generic ZdpCommand on cluster 0x0021 and typed bind request fields: a source
 * address, endpoint and cluster, plus a destination that is either a long address with an endpoint
 * or a group. Parse checks the header, lets the base class copy the command, then reads the fields
 * in payload order, and WriteToPayload writes them back in that same order after the base data.
 * Match first compares through the base class, then field by field.
 */
using System.Linq;

namespace ZigBee.Zdp.Binding
{
    public class BindReq : ZdpCommand
    { 
        /// <summary>
        /// Cluster ID
        /// </summary>
        public const ushort CLUSTER_ID = 0x0021;

        /// <summary>
        /// Each field is nullable so a constructor can leave it unset; the matching property getter
        /// reads Value and so throws InvalidOperationException until the field is assigned.
        /// </summary>
        private ulong? sourceAddress;

        public ulong SourceAddress
        {
            get { return sourceAddress.Value; }
            set { sourceAddress = value; }
        }

        private byte? sourceEndpoint;

        public byte SourceEndpoint
        {
            get { return sourceEndpoint.Value; }
            set { sourceEndpoint = value; }
        }

        private ushort? sourceClusterId;

        public ushort SourceClusterId
        {
            get { return sourceClusterId.Value; }
            set { sourceClusterId = value; }
        }

        /// <summary>
        /// Holds either a long destination (IEEE address plus endpoint) or a group destination; its
        /// addressing mode decides which wire layout WriteToPayload uses.
        /// </summary>
        private Address destinationAddress;

        public Address DestinationAddress
        {
            get { return destinationAddress; }
            set { destinationAddress = value; }
        }

        /// <summary>
        /// Leaves every field and the sequence number unset, so the field getters throw until Parse
        /// or the setters fill them.
        /// </summary>
        public BindReq()
            : this(null, null, null, null, null)
        {}

        public BindReq(ulong? sourceAddress, byte? sourceEndpoint, ushort? sourceClusterId, Address destinationAddress, byte? sequenceNumber)
            : base(CLUSTER_ID, sequenceNumber)
        {
            this.sourceAddress = sourceAddress;
            this.sourceEndpoint = sourceEndpoint;
            this.sourceClusterId = sourceClusterId;
            this.destinationAddress = destinationAddress;
        }

        /// <summary>
        /// Create a new ZdpCommand that's an instance of this class.
        ///
        /// This constructor is handy when you know you're parsing a particular
        /// command and you want an object that exposes the command-specific fields.
        /// </summary>
        /// <param name="command">The base ZdpCommand to copy</param>
        public BindReq(ZdpCommand command)
        {
            Parse(command);
        }

        #region ZdpCommand

        /// <summary>
        /// Determine if the command uses the same header data as this BindReq command type.
        /// </summary>
        /// <param name="command">The command in question</param>
        public override bool MatchHeader(ZdpCommand command)
        {
            // Only the cluster ID identifies this command; no other header data is checked.
            if (command.ClusterId != CLUSTER_ID)
                return false;

            return true;
        }

        // Create an BindReq command from a ZdpCommand object
        public override void Parse(ZdpCommand command)
        {
            if (!MatchHeader(command))
                throw new MatchHeaderException("Not a " + GetType().Name + " command", command);

            // The header is checked before base.Parse, so a command of another type is rejected
            // without changing this instance's base state.
            base.Parse(command);
            PayloadReader payloadReader = new PayloadReader(Payload);
            try {
                sourceAddress = payloadReader.GetUInt64();
                sourceEndpoint = payloadReader.GetUInt8();
                sourceClusterId = payloadReader.GetUInt16();
                // Layout so far: 8-byte source address, 1-byte endpoint, 2-byte cluster ID, then a
                // 1-byte address mode. Running out of bytes anywhere raises EndOfPayloadException,
                // which is rethrown below as MalformedCommandException.
                byte addressMode = payloadReader.GetUInt8();

                // Only mode 3 is read as a long destination (8-byte address plus 1-byte endpoint);
                // every other mode value, including unknown ones, is read as a 2-byte group
                // address.
                if (addressMode == 3)
                {
                    ulong remoteIeee = payloadReader.GetUInt64();
                    byte destinationEndpoint = payloadReader.GetUInt8();

                    destinationAddress = Address.Long(remoteIeee, destinationEndpoint);
                }
                else
                {
                    ushort groupAddress = payloadReader.GetUInt16();

                    destinationAddress = Address.Group(groupAddress);
                }
            }
            catch (EndOfPayloadException e)
            {
                throw new MalformedCommandException("Malformed " + GetType().Name + " command", command, e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            // All four properties must be set, because each getter throws on an unset field.
            base.WriteToPayload(writer);
            writer.AddUInt64(SourceAddress);
            writer.AddUInt8(SourceEndpoint);
            writer.AddUInt16(SourceClusterId);
            // Writes mode 3 for long destinations and mode 1 for anything else. In the group
            // layout the cast keeps only the low 16 bits of Target, e.g. 0x0000000000001234 is
            // written as 0x1234.
            if (DestinationAddress.AddressingMode == AddressingMode.Long)
            {
                writer.AddUInt8(3);
                writer.AddUInt64(DestinationAddress.Target);
                writer.AddUInt8(DestinationAddress.Endpoint.Value);
            }
            else
            {
                writer.AddUInt8(1);
                writer.AddUInt16((ushort)DestinationAddress.Target);
            }
        }

        public override bool Match(ZdpCommand command)
        {
            if (!base.Match(command))
                return false;
            BindReq bindReq = As<BindReq>(command);
            if (bindReq == null)
                return false;
            if (!Match(sourceAddress, bindReq.sourceAddress))
                return false;
            if (!Match(sourceEndpoint, bindReq.sourceEndpoint))
                return false;
            if (!Match(sourceClusterId, bindReq.sourceClusterId))
                return false;
            if (!Match(destinationAddress, bindReq.destinationAddress))
                return false;
            return true;
        }

        /// <summary>
        /// Override ToString() for BindReq command type output.
        /// </summary>
        override public string ToString()
        {
            ZigBeeCommandString str = new ZigBeeCommandString(GetType().Name);
            str.AddField("sourceAddress", "{0}", sourceAddress);
            str.AddField("sourceEndpoint", "{0}", sourceEndpoint);
            str.AddField("clusterId", "{0}", sourceClusterId);
            str.AddField("destinationAddress", "{0}", destinationAddress);
            AddFieldStrings(str, "sequenceNumber");
            return str.ToString();
        }
        #endregion // ZdpCommand

        /// <summary>
        /// A null on either side counts as a match. Otherwise the mode and target must agree, and
        /// the endpoint is compared only for long addresses, because group destinations carry none.
        /// </summary>
        private static bool Match(Address a, Address b)
        {
            if (a == null || b == null)
                return true;
            if (a.AddressingMode != b.AddressingMode)
                return false;
            if (a.Target != b.Target)
                return false;
            if (a.AddressingMode == AddressingMode.Long)
            {
                if (a.Endpoint != b.Endpoint)
                    return false;
            }
            return true;
        }
    }
}
