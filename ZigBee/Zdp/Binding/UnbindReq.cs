/*
 * Represents the device-profile Unbind request on cluster 0x0022. It carries a source IEEE
 * address, endpoint and cluster id, and a destination that is either a long address plus endpoint
 * or a group address. A request is either built from nullable values or parsed from a received
 * ZdpCommand. WriteToPayload and Parse share one layout in which a mode byte selects the
 * destination form, and Match compares two requests field by field, treating unset fields as
 * wildcards.
 */
using System.Linq;

namespace ZigBee.Zdp.Binding
{
    /// <summary>
    /// UnbindReq command.
    /// </summary>
    public class UnbindReq : ZdpCommand
    {
        #region Constants

        /// <summary>
        /// Cluster identifier.
        /// </summary>
        public const ushort CLUSTER_ID = 0x0022;

        #endregion

        #region Fields

        /// <summary>
        /// The nullable fields stay null when the parameterless constructor is used; the matching
        /// property getters throw InvalidOperationException through .Value until a value is set or
        /// parsed.
        /// </summary>
        private ulong? sourceAddress;
        private byte? sourceEndpoint;
        private ushort? sourceClusterId;
        /// <summary>
        /// Either a long address with an endpoint or a group address; Parse creates it from the
        /// mode byte, and WriteToPayload chooses the mode from its AddressingMode.
        /// </summary>
        private Address destinationAddress;

        #endregion

        #region Properties

        /// <summary>
        /// SourceAddress.
        /// </summary>
        public ulong SourceAddress
        {
            get { return sourceAddress.Value; }
            set { sourceAddress = value; }
        }

        /// <summary>
        /// SourceEndpoint.
        /// </summary>
        public byte SourceEndpoint
        {
            get { return sourceEndpoint.Value; }
            set { sourceEndpoint = value; }
        }

        /// <summary>
        /// ClusterId.
        /// </summary>
        public ushort SourceClusterId
        {
            get { return sourceClusterId.Value; }
            set { sourceClusterId = value; }
        }

        /// <summary>
        /// DestinationAddress.
        /// </summary>
        public Address DestinationAddress
        {
            get { return destinationAddress; }
            set { destinationAddress = value; }
        }
        
        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public UnbindReq()
            : this(null, null, null, null, null)
        {
        }

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public UnbindReq(
            ulong? sourceAddress,
            byte? sourceEndpoint,
            ushort? sourceClusterId,
            Address destinationAddress,
            byte? sequenceNumber)
            : base(CLUSTER_ID, sequenceNumber)
        {
            this.sourceAddress = sourceAddress;
            this.sourceEndpoint = sourceEndpoint;
            this.sourceClusterId = sourceClusterId;
            this.destinationAddress = destinationAddress;
        }

        /// <summary>
        /// Creates an instance from a ZdpCommand object.
        /// </summary>
        public UnbindReq(ZdpCommand command)
        {
            this.Parse(command);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks whether the command has a correct header and can be parsed
        /// as this command.
        /// </summary>
        public override bool MatchHeader(ZdpCommand command)
        {
            // Only the cluster id identifies this request; no other header field is checked.
            if (command.ClusterId != CLUSTER_ID) return false;
            return true;
        }

        /// <summary>
        /// Parses the command.
        /// </summary>
        public override void Parse(ZdpCommand command)
        {
            if (!MatchHeader(command))
            {
                throw new MatchHeaderException(string.Format(
                    "Not a {0} command", GetType().Name), command);
            }

            base.Parse(command);
            PayloadReader reader = new PayloadReader(Payload);

            try
            {
                // Payload order: 8-byte source address, 1-byte endpoint, 2-byte cluster id, 1-byte
                // destination mode, then the destination fields.
                sourceAddress = reader.GetUInt64();
                sourceEndpoint = reader.GetUInt8();
                sourceClusterId = reader.GetUInt16();
                byte destinationAddressMode = reader.GetUInt8();
                // Mode 3 is followed by an 8-byte address and a 1-byte endpoint. Every other mode
                // byte is read as a 2-byte group address, so for example mode 1 followed by 0x1234
                // gives Address.Group(0x1234).
                if (destinationAddressMode == 3)
                {
                    ulong destinationLongAddress = reader.GetUInt64();
                    byte destinationEndpoint = reader.GetUInt8();
                    destinationAddress = Address.Long(destinationLongAddress, destinationEndpoint);
                }
                else
                {
                    ushort destinationGroupAddress = reader.GetUInt16();
                    destinationAddress = Address.Group(destinationGroupAddress);
                }
            }
            catch (EndOfPayloadException e)
            {
                // A payload shorter than the chosen layout, e.g. mode 3 with only two bytes left,
                // becomes a MalformedCommandException.
                throw new MalformedCommandException(string.Format(
                    "Malformed {0} command", GetType().Name), command, e);
            }
        }

        /// <summary>
        /// Writes the command's payload to the given PayloadWriter.
        /// </summary>
        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // The properties are used here rather than the fields, so any unset source value
            // throws before the write completes.
            writer.AddUInt64(SourceAddress);
            writer.AddUInt8(SourceEndpoint);
            writer.AddUInt16(SourceClusterId);

            if (DestinationAddress.AddressingMode == AddressingMode.Long)
            {
                // Long destinations write mode 3, the 8-byte target and the endpoint, which must
                // be set because .Value is read.
                writer.AddUInt8(3);
                writer.AddUInt64(DestinationAddress.Target);
                writer.AddUInt8(DestinationAddress.Endpoint.Value);
            }
            else
            {
                // Every non-long destination is written as mode 1 with the target cast to 16 bits,
                // keeping only its low 16 bits.
                writer.AddUInt8(1);
                writer.AddUInt16((ushort)DestinationAddress.Target);
            }
        }

        /// <summary>
        /// Returns true if the parameter specified values match this command's values.
        /// </summary>
        public override bool Match(ZdpCommand command)
        {
            if (!base.Match(command)) return false;
            UnbindReq c = As<UnbindReq>(command);
            if (c == null) return false;

            if (!ZigBeeCommand.Match(this.sourceAddress, c.sourceAddress)) return false;
            if (!ZigBeeCommand.Match(this.sourceEndpoint, c.sourceEndpoint)) return false;
            if (!ZigBeeCommand.Match(this.sourceClusterId, c.sourceClusterId)) return false;
            // This resolves to the private Address overload below, not the base command Match.
            if (!Match(this.destinationAddress, c.destinationAddress)) return false;

            return true;
        }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        public override string ToString()
        {
            ZigBeeCommandString b = new ZigBeeCommandString(GetType().Name);

            b.AddField("sourceAddress", "{0}", this.sourceAddress);
            b.AddField("sourceEndpoint", "{0}", this.sourceEndpoint);
            b.AddField("clusterId", "{0}", this.sourceClusterId);
            b.AddField("destinationAddress", "{0}", this.destinationAddress);

            AddFieldStrings(b, "sequenceNumber");
            return b.ToString();
        }


        /// <summary>
        /// Compares two destinations, where a null on either side counts as a match. Addressing
        /// mode and target must both be equal, and the endpoint matters only for long addresses,
        /// because group addresses carry none.
        /// </summary>
        private static bool Match(Address a, Address b)
        {
            if (a == null || b == null) return true;
            if (a.AddressingMode != b.AddressingMode) return false;
            if (a.Target != b.Target) return false;
            if (a.AddressingMode == AddressingMode.Long)
            {
                if (a.Endpoint != b.Endpoint) return false;
            }
            return true;
        }

        #endregion
    }
}
