/*
 * Represents the ZDP Node Descriptor request, identified by cluster ID 0x02, whose payload is a
 * single 16-bit network address of the node of interest. Commands are built from an address and a
 * sequence number or parsed from a received ZdpCommand. WriteToPayload emits the header followed
 * by that address.
 */
namespace ZigBee.Zdp.ServiceDiscovery
{
    public class NodeDescReq : ZdpCommand
    {
        public const ushort CLUSTER_ID = 0x02;

        /// <summary>
        /// Null until set or parsed; the property getter reads .Value and throws
        /// InvalidOperationException while it is unset, so WriteToPayload needs an address.
        /// </summary>
        private ushort? fieldNwkAddressOfInterest;

        public ushort NwkAddressOfInterest { get { return fieldNwkAddressOfInterest.Value; } set { fieldNwkAddressOfInterest = value; } }
 
        public NodeDescReq() :
        this(null,
            null)
        {
        }
 
        public NodeDescReq(ushort? nwkAddressOfInterest, byte? sequenceNumber) :
        base(CLUSTER_ID, sequenceNumber)
        {
            this.fieldNwkAddressOfInterest = nwkAddressOfInterest;
        }
 
        public NodeDescReq(ZdpCommand command)
        {
            Parse(command);
        }
 
        /// <summary>
        /// Only the cluster ID is checked.
        /// </summary>
        public override bool MatchHeader(ZdpCommand command)
        {
            if (command.ClusterId != CLUSTER_ID) return false;
            return true;
        }
 
        public override void Parse(ZdpCommand command)
        {
            if (!MatchHeader(command)) {
                throw new MatchHeaderException(
                    "Not a " + GetType().Name + " command",
                    command);
            }
            base.Parse(command);
            // The payload must hold at least two bytes for the address, and fewer raise
            // MalformedCommandException; any bytes after the address are not read.
            PayloadReader payloadReader = new PayloadReader(Payload);
            try {
                fieldNwkAddressOfInterest = payloadReader.GetUInt16();
            } catch (EndOfPayloadException e) {
                throw new MalformedCommandException(
                    "Malformed " + GetType().Name + " command",
                    command, e);
            }
        }
 
        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            writer.AddUInt16(NwkAddressOfInterest);
        }
 
        public override bool Match(ZdpCommand command)
        {
            if (!base.Match(command)) return false;
            NodeDescReq that = As<NodeDescReq>(command);
            if (that == null) return false;
            // The address is compared through the base class helper, after the header checks in
            // base.Match.
            if (!Match(fieldNwkAddressOfInterest, that.fieldNwkAddressOfInterest)) return false;
            return true;
        }
 
        public override string ToString()
        {
            ZigBeeCommandString builder = new ZigBeeCommandString(GetType().Name);
            // This shows the raw nullable field, so an unset address does not throw here.
            builder.AddField("nwkAddressOfInterest", "{0}", fieldNwkAddressOfInterest);
            AddFieldStrings(builder, "sequenceNumber");
            return builder.ToString();
        }
    }
}
