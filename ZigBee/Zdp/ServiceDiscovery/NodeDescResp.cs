/*
 * Represents the reply that carries a node descriptor, converting between a raw ZDP command
 * payload and typed fields in both directions. Parse checks the cluster id, lets the base class
 * take the common part, then reads status, the network address of interest and, only on success, a
 * packed descriptor; WriteToPayload emits the same fields in the same order after the base part.
 * Every field is nullable so a partly filled instance can serve as a pattern: Match treats a null
 * on either side as matching anything. The typed properties throw when read while their field is
 * still null.
 */
using System.Collections.Generic;
using System.Globalization;

namespace ZigBee.Zdp.ServiceDiscovery
{
    /// <summary>
    /// Implements the Node_Desc_resp command as defined in [R18].  This is the response carrying
    /// the node descriptor of a specified node.
    /// </summary>
    public class NodeDescResp : ZdpCommand
    {
        /// <summary>
        /// Cluster Id that indentifies commands of type NodeDescResp.
        /// </summary>
        public const ushort CLUSTER_ID = 0x8002;

        /// <summary>
        /// Null means not set; the properties unwrap these with .Value, so reading one before it is
        /// assigned or parsed throws InvalidOperationException, and Match and ToString read the raw
        /// fields to avoid that.
        /// </summary>
        private ZdpStatus? status;
        private ushort? nwkAddressOfInterest;
        private NodeDescriptor? nodeDescriptor;

        /// <summary>
        /// Gets and sets the status.
        /// </summary>
        public ZdpStatus Status
        {
            get { return this.status.Value; }
            set { this.status = value; }
        }

        /// <summary>
        /// Gets and sets the nwkAddressOfInterest.
        /// </summary>
        public ushort NwkAddressOfInterest
        {
            get { return this.nwkAddressOfInterest.Value; }
            set { this.nwkAddressOfInterest = value; }
        }

        /// <summary>
        /// Gets and sets the nodeDescriptor.
        /// </summary>
        public NodeDescriptor NodeDescriptor
        {
            get { return this.nodeDescriptor.Value; }
            set { this.nodeDescriptor = value; }
        }

        /// <summary>
        /// Instantiates a new instance of the NodeDescResp class.
        /// </summary>
        public NodeDescResp()
            : this(null, null, null, null)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the NodeDescResp class.
        /// </summary>
        public NodeDescResp(ZdpStatus? status, byte? sequenceNumber)
            : this(status, null, null, sequenceNumber)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the NodeDescResp class.
        /// </summary>
        public NodeDescResp(ZdpStatus? status, ushort? nwkAddressOfInterest, byte? sequenceNumber)
            : this(status, nwkAddressOfInterest, null, sequenceNumber)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the NodeDescResp class.
        /// </summary>
        public NodeDescResp(ZdpStatus? status, ushort? nwkAddressOfInterest,
            NodeDescriptor? nodeDescriptor, byte? sequenceNumber)
            : base(NodeDescResp.CLUSTER_ID, sequenceNumber)
        {
            // Any of these may be null, which leaves that field unset for matching or for later
            // assignment.
            this.status = status;
            this.nwkAddressOfInterest = nwkAddressOfInterest;
            this.nodeDescriptor = nodeDescriptor;
        }

        /// <summary>
        /// Instantiates a new instance of the NodeDescResp class from a general ZDP command.
        /// </summary>
        public NodeDescResp(ZdpCommand command)
        {
            // Fills the instance from the given command; an unmatched cluster id or a short
            // payload throws from here.
            this.Parse(command);
        }

        /// <summary>
        /// Returns true if the given command can be parsed into a command of this type.
        /// </summary>
        public override bool MatchHeader(ZdpCommand command)
        {
            // Only the cluster id is checked; the payload content is validated later by Parse.
            if (command.ClusterId != NodeDescResp.CLUSTER_ID)
                return false;

            return true;
        }

        /// <summary>
        /// Parses a command into this command type.
        /// </summary>
        /// <param name="command">ZDP command to parse</param>
        public override void Parse(ZdpCommand command)
        {
            // The cluster id is checked first, so any other command type fails with
            // MatchHeaderException before any parsing begins.
            if (!this.MatchHeader(command))
                throw new MatchHeaderException(string.Format("Not a {0} command", this.GetType().Name), command);

            base.Parse(command);

            // Fields are read in sequence, so the order of reads here must mirror the order of
            // writes in WriteToPayload.
            PayloadReader reader = new PayloadReader(this.Payload);

            try
            {
                this.status = (ZdpStatus)reader.GetUInt8();
                this.nwkAddressOfInterest = reader.GetUInt16();
                // On any non-success status the payload ends after the address and the descriptor
                // is set to null, so a descriptor from an earlier parse does not survive.
                if (this.Status.Equals(ZdpStatus.Success))
                {
                    NodeDescriptor descriptor = new NodeDescriptor();
                    // The first 16 bits pack five subfields: bits 0-2 logical type, bits 3 and 4
                    // the two availability flags, bits 8-10 APS flags, bits 11-15 frequency band;
                    // bits 5-7 are skipped. For example 0x4011 gives logicalType 1, complex 0,
                    // user 1, apsFlags 0 and frequencyBand 8.
                    ushort flags = reader.GetUInt16();
                    descriptor.logicalType = (byte)(flags & 7);
                    descriptor.complexDescriptorAvailable = (byte)((flags >> 3) & 1);
                    descriptor.userDescriptorAvailable = (byte)((flags >> 4) & 1);
                    descriptor.apsFlags = (byte)((flags >> 8) & 7);
                    descriptor.frequencyBand = (byte)((flags >> 11) & 31);
                    // Eleven more bytes follow, so a success reply needs 1 status + 2 address + 2
                    // flags + 11 = 16 bytes to read.
                    descriptor.macCapabilityFlags = reader.GetUInt8();
                    descriptor.manufacturerCode = reader.GetUInt16();
                    descriptor.maximumBufferSize = reader.GetUInt8();
                    descriptor.maxmimumIncomingTransferSize = reader.GetUInt16();
                    descriptor.serverMask = reader.GetUInt16();
                    descriptor.maximumOutgoingTransferSize = reader.GetUInt16();
                    descriptor.descriptorCapabilityField = reader.GetUInt8();
                    this.nodeDescriptor = descriptor;
                }
                else
                    this.nodeDescriptor = null;
            }
            catch (EndOfPayloadException e)
            {
                // Running out of payload in any read above is reported as a malformed command,
                // keeping the reader's exception as the inner cause; fields assigned before the
                // failure stay set.
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, e);
            }
        }

        /// <summary>
        /// Writes this command to a command payload.
        /// </summary>
        public override void WriteToPayload(PayloadWriter writer)
        {
            // The base part goes first, mirroring the base.Parse call in Parse.
            base.WriteToPayload(writer);

            // Status and NwkAddressOfInterest are read through their properties, so writing with
            // either still null throws InvalidOperationException.
            writer.AddUInt8((byte)this.Status);
            writer.AddUInt16(this.NwkAddressOfInterest);
            // The descriptor is written only for success, and then it must be set or the
            // NodeDescriptor property throws.
            if (this.Status.Equals(ZdpStatus.Success))
            {
                // Each subfield is masked to its width before shifting, so out-of-range values are
                // truncated rather than spilling into their neighbours: logicalType 9 becomes 1,
                // frequencyBand 40 becomes 8. Bits 5-7 always go out as zero through reserved.
                ushort flags = 0;
                byte reserved = 0;
                flags |= (ushort)(this.NodeDescriptor.logicalType & 7);
                flags |= (ushort)((this.NodeDescriptor.complexDescriptorAvailable & 1) << 3);
                flags |= (ushort)((this.NodeDescriptor.userDescriptorAvailable & 1) << 4);
                flags |= (ushort)((reserved & 7) << 5);
                flags |= (ushort)((this.NodeDescriptor.apsFlags & 7) << 8);
                flags |= (ushort)((this.NodeDescriptor.frequencyBand & 31) << 11);
                writer.AddUInt16(flags);
                writer.AddUInt8(this.NodeDescriptor.macCapabilityFlags);
                writer.AddUInt16(this.NodeDescriptor.manufacturerCode);
                writer.AddUInt8(this.NodeDescriptor.maximumBufferSize);
                writer.AddUInt16(this.NodeDescriptor.maxmimumIncomingTransferSize);
                writer.AddUInt16(this.NodeDescriptor.serverMask);
                writer.AddUInt16(this.NodeDescriptor.maximumOutgoingTransferSize);
                writer.AddUInt8(this.NodeDescriptor.descriptorCapabilityField);
            }
        }

        /// <summary>
        /// Returns true when this command matches another command by their properties
        /// where both commands do not contain <c>null</c> values.
        /// </summary>
        public override bool Match(ZdpCommand command)
        {
            // The base comparison runs first; after that each field is compared only when both
            // sides hold a value, so an instance with null fields acts as a wildcard pattern.
            if (!base.Match(command))
                return false;
            // When As yields null, the command does not match.
            NodeDescResp nodeDescRespCommand = ZdpCommand.As<NodeDescResp>(command);
            if (nodeDescRespCommand == null)
                return false;
            if (!ZdpCommand.Match(this.status, nodeDescRespCommand.status))
                return false;
            if (!ZigBeeCommand.Match(this.nwkAddressOfInterest, nodeDescRespCommand.nwkAddressOfInterest))
                return false;
            if (!NodeDescResp.Match(this.nodeDescriptor, nodeDescRespCommand.nodeDescriptor))
                return false;
            return true;
        }

        /// <summary>
        /// Returns a string representation this Node_Desc_resp ZDP command.
        /// </summary>
        public override string ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString(this.GetType().Name);
            s.AddField("status", "{0}", this.status);
            s.AddField("nwkAddressOfInterest", "0x{0:X4}", this.nwkAddressOfInterest);
            // The descriptor is printed when the status is unset or success; for other statuses it
            // is left out, since Parse leaves it null then.
            if (!this.status.HasValue || this.status == ZdpStatus.Success)
                s.AddField("simpleDescriptor",
                    "{0}",
                    NodeDescResp.NodeDescriptorToString(this.nodeDescriptor));
            this.AddFieldStrings(s, "sequenceNumber");
            return s.ToString();
        }

        /// <summary>
        /// Returns null when no descriptor is held; otherwise lists all twelve subfields as name:
        /// value pairs, with masks and codes in hex, inside braces, e.g. { logicalType: 1, ...,
        /// descriptorCapabilityField: 0x00 }.
        /// </summary>
        private static string NodeDescriptorToString(NodeDescriptor? nodeDescriptor)
        {
            if (!nodeDescriptor.HasValue)
                return null;

            List<string> parts = new List<string>();
            parts.Add(string.Format(CultureInfo.InvariantCulture,
                "logicalType: {0}",
                nodeDescriptor.Value.logicalType));
            parts.Add(string.Format(CultureInfo.InvariantCulture,
                "complexDescriptorAvailable: {0}",
                nodeDescriptor.Value.complexDescriptorAvailable));
            parts.Add(string.Format(CultureInfo.InvariantCulture,
                "userDescriptorAvailable: {0}",
                nodeDescriptor.Value.userDescriptorAvailable));
            parts.Add(string.Format(CultureInfo.InvariantCulture,
                "apsFlags: {0}",
                nodeDescriptor.Value.apsFlags));
            parts.Add(string.Format(CultureInfo.InvariantCulture,
                "frequencyBand: {0}",
                nodeDescriptor.Value.frequencyBand));
            parts.Add(string.Format(CultureInfo.InvariantCulture,
                "macCapabilityFlags: 0x{0:X2}",
                nodeDescriptor.Value.macCapabilityFlags));
            parts.Add(string.Format(CultureInfo.InvariantCulture,
                "manufacturerCode: 0x{0:X4}",
                nodeDescriptor.Value.manufacturerCode));
            parts.Add(string.Format(CultureInfo.InvariantCulture,
                "maximumBufferSize: {0}",
                nodeDescriptor.Value.maximumBufferSize));
            parts.Add(string.Format(CultureInfo.InvariantCulture,
                "maxmimumIncomingTransferSize: {0}",
                nodeDescriptor.Value.maxmimumIncomingTransferSize));
            parts.Add(string.Format(CultureInfo.InvariantCulture,
                "serverMask: 0x{0:X4}",
                nodeDescriptor.Value.serverMask));
            parts.Add(string.Format(CultureInfo.InvariantCulture,
                "maximumOutgoingTransferSize: {0}",
                nodeDescriptor.Value.maximumOutgoingTransferSize));
            parts.Add(string.Format(CultureInfo.InvariantCulture,
                "descriptorCapabilityField: 0x{0:X2}",
                nodeDescriptor.Value.descriptorCapabilityField));
            return "{ " + string.Join(", ", parts.ToArray()) + " }";
        }

        /// <summary>
        /// The whole descriptor is the wildcard unit: if either side is null it matches, otherwise
        /// all twelve subfields must be equal.
        /// </summary>
        private static bool Match(NodeDescriptor? a, NodeDescriptor? b)
        {
            if (!a.HasValue || !b.HasValue)
                return true;

            if (a.Value.logicalType != b.Value.logicalType)
                return false;
            if (a.Value.complexDescriptorAvailable != b.Value.complexDescriptorAvailable)
                return false;
            if (a.Value.userDescriptorAvailable != b.Value.userDescriptorAvailable)
                return false;
            if (a.Value.apsFlags != b.Value.apsFlags)
                return false;
            if (a.Value.frequencyBand != b.Value.frequencyBand)
                return false;
            if (a.Value.macCapabilityFlags != b.Value.macCapabilityFlags)
                return false;
            if (a.Value.manufacturerCode != b.Value.manufacturerCode)
                return false;
            if (a.Value.maximumBufferSize != b.Value.maximumBufferSize)
                return false;
            if (a.Value.maxmimumIncomingTransferSize != b.Value.maxmimumIncomingTransferSize)
                return false;
            if (a.Value.serverMask != b.Value.serverMask)
                return false;
            if (a.Value.maximumOutgoingTransferSize != b.Value.maximumOutgoingTransferSize)
                return false;
            if (a.Value.descriptorCapabilityField != b.Value.descriptorCapabilityField)
                return false;
            return true;
        }
    }
}
