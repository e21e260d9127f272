/*
 * Builds and parses a tunnel request carrying four one-byte fields (sub-bank, bank, offset and
 * data count) as an inner payload under the fixed op code 0x3F0E. Writing fills that inner payload
 * and then hands off to the base class. Parsing lets the base class unpack the command first, then
 * reads the same four bytes, in the same order, from the inner payload.
 */
using System;


namespace ZigBee.Zcl.TunnelCluster
{
    public class ReadMemoryBankRequest :ILIMessageTunnel
    {
        public const UInt16 OP_CODE = 0x3F0E;

        public byte Bank;
        public byte subBank;
        public byte Offset;
        public byte dataCount;

        /// <summary>
        /// The cast selects the one-argument sequence number constructor, because a bare null would
        /// fit both it and the command constructor.
        /// </summary>
        public ReadMemoryBankRequest()
            : this((byte?)null)
        {

        }

        public ReadMemoryBankRequest(Byte? sequenceNumber, byte bank,byte subBank, byte Offset, byte count)
            : this(sequenceNumber)
        {
            this.Bank = bank;
            this.subBank = subBank;
            this.Offset = Offset;
            this.dataCount = count;
        }
        /// <summary>
        /// Hands the base class the op code and a new, empty Payload; the four public fields stay
        /// zero until they are set.
        /// </summary>
        public ReadMemoryBankRequest(Byte? sequenceNumber):base(sequenceNumber, OP_CODE,new Payload())
        {

        }

        public ReadMemoryBankRequest(ZclCommand command)
        {
            this.Parse(command);
        }

        public override void Parse(ZclCommand command)
        {
            if (!this.MatchHeader(command)) { throw new MatchHeaderException(String.Format("Not a {0} command", GetType().Name), command); }
            base.Parse(command);

            PayloadReader reader = new PayloadReader(this.iliPayload);
            try
            {
                this.subBank = reader.GetUInt8();
                this.Bank = reader.GetUInt8();
                this.Offset = reader.GetUInt8();
                this.dataCount = reader.GetUInt8();
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(String.Format("Malformed {0} command", this.GetType().Name), command, ex);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            // Sub-bank goes first and bank second, matching the read order in Parse. Clearing
            // first keeps a repeated call from keeping earlier bytes, and the inner payload is
            // filled before base.WriteToPayload runs.
            this.iliPayload.Clear();
            PayloadWriter tempwriter = new PayloadWriter(this.iliPayload);
            tempwriter.AddUInt8(this.subBank);
            tempwriter.AddUInt8(this.Bank);
            tempwriter.AddUInt8(this.Offset);
            tempwriter.AddUInt8(this.dataCount);
            base.WriteToPayload(writer);
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) { return false; }

            ReadMemoryBankRequest rpl = ZclCommand.As<ReadMemoryBankRequest>(command);
            if (rpl == null) { return false; }

         

            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString cs = new ZigBeeCommandString(GetType().Name);
            this.AddFieldStrings(cs, "clusterId", "manufacturerCode");
            this.AddFieldStrings(cs, "sequenceNumber", "disableDefaultResponse");
            return cs.ToString();
        }
    }
}
