/*
 * Carries an ILI message inside a tunnel TransferData command of the ILIMessage command type. The
 * transfer data's CommandData holds a 16-bit ILI opcode followed by the ILI payload bytes. Parse
 * splits CommandData into these two public fields, and WriteToPayload rebuilds CommandData from
 * them before the base class writes the frame.
 */
namespace ZigBee.Zcl.TunnelCluster
{
    public class ILIMessageTunnel : TransferData
    {
        public ushort iliOpCode;
        public Payload iliPayload;

        /// <summary>
        /// The cast picks the sequence-number overload; a bare null would be ambiguous with the
        /// ZclCommand constructor.
        /// </summary>
        public ILIMessageTunnel() : this((byte?)null)
        {
        }

        /// <summary>
        /// This chains to the sequence-number constructor first, so the fields are set after the
        /// base has been initialised with an empty Payload.
        /// </summary>
        public ILIMessageTunnel(byte? sequenceNumber, ushort iliOpCode, Payload iliPayload) : this(sequenceNumber)
        {
            this.iliOpCode = iliOpCode;
            this.iliPayload = iliPayload;
        }

        public ILIMessageTunnel(byte? sequenceNumber) : base(sequenceNumber, (byte)TransferData.CommandType.ILIMessage, new Payload())
        {
        }

        public ILIMessageTunnel(ZclCommand command)
        {
            Parse(command);
        }

        public override void Parse(ZclCommand command)
        {
            if (!MatchHeader(command))
            {
                throw new MatchHeaderException(
                    "Not a " + GetType().Name + " command",
                    command);
            }

            // Header matching is inherited from TransferData; base.Parse then fills the
            // CommandData read here.
            base.Parse(command);
            PayloadReader payloadReader = new PayloadReader(CommandData);
            try
            {
                this.iliOpCode = payloadReader.GetUInt16();

                // Everything after the opcode becomes the ILI payload. Fewer than two bytes of
                // CommandData ends in MalformedCommandException.
                iliPayload = payloadReader.CopyRemaining();
            }
            catch (EndOfPayloadException e)
            {
                throw new MalformedCommandException(
                    "Malformed " + GetType().Name + " command",
                    command, e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            // CommandData is cleared and refilled from iliOpCode and iliPayload on every write, so
            // changes to those fields reach the output; this has to happen before the base call
            // below.
            CommandData.Clear();
            PayloadWriter payloadWriter = new PayloadWriter(CommandData);
            payloadWriter.AddUInt16(iliOpCode);
            foreach (byte b in iliPayload)
            {
                payloadWriter.AddUInt8(b);
            }
            // Writes the Transfer Data Header and also appends the ILI header
            base.WriteToPayload(writer);
        }

        public override bool Match(ZclCommand command)
        {
            // Beyond the base comparison, a match only needs the command to convert to this type;
            // the opcode and payload are not compared.
            if (!base.Match(command)) return false;
            ILIMessageTunnel that = As<ILIMessageTunnel>(command);
            if (that == null) return false;
            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString builder = new ZigBeeCommandString(GetType().Name);
            AddFieldStrings(builder, "clusterId", "manufacturerCode");
            AddFieldStrings(builder, "sequenceNumber", "disableDefaultResponse");
            return builder.ToString();
        }
    }
}
