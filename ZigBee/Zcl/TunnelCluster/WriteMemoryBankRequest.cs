/*
 * Models a tunnelled request with op code 0x3F0D that names a bank, a sub-bank and an offset and
 * carries data bytes with their count. The full constructor derives the count from the data.
 * WriteToPayload lays the fields into iliPayload and then calls the base, while Parse reads them
 * back from iliPayload after the base has parsed, both in the same order.
 */
using System;

namespace ZigBee.Zcl.TunnelCluster
{
    public class WriteMemoryBankRequest : ILIMessageTunnel
    {
        public const UInt16 OP_CODE = 0x3F0D;

        public byte Bank;
        public byte subBank;
        public byte Offset;
        public byte dataCount;
        public Payload Data;

        public WriteMemoryBankRequest()
            : this((byte?)null)
        {
        }

        /// <summary>
        /// Data must be non-null because its Count is read here; the count is cast to a byte, so
        /// the data should stay at 255 bytes or fewer. With three data bytes, dataCount is 3.
        /// </summary>
        public WriteMemoryBankRequest(byte? sequenceNumber, byte bank, byte subBank, byte Offset, Payload Data)
            : this(sequenceNumber)
        {
            this.Bank = bank;
            this.subBank = subBank;
            this.Offset = Offset;
            this.dataCount = (byte) Data.Count;
            this.Data = Data;
        }

        public WriteMemoryBankRequest(byte? sequenceNumber)
            : base(sequenceNumber,OP_CODE, new Payload())
        {
        }

        public WriteMemoryBankRequest(ZclCommand command) 
        {
            Parse(command);
        }

        public override void Parse(ZclCommand command)
        {
            if (!MatchHeader(command)) throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
            base.Parse(command);

            PayloadReader reader = new PayloadReader(this.iliPayload);
            try
            {
                // The sub-bank comes before the bank on the wire, the reverse of the constructor's
                // parameter order.
                this.subBank = reader.GetUInt8();
                this.Bank = reader.GetUInt8();
                this.Offset = reader.GetUInt8();
                this.dataCount = reader.GetUInt8();
                this.Data = reader.CopyRemaining();
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            // Clearing first keeps a repeated write from leaving earlier bytes ahead of the new
            // fields.
            this.iliPayload.Clear();
            PayloadWriter iliWriter = new PayloadWriter(this.iliPayload);
            // Example: bank 2, sub-bank 1, offset 0x10 and data AA BB give the tunnelled bytes 01
            // 02 10 02 AA BB.
            iliWriter.AddUInt8(this.subBank);
            iliWriter.AddUInt8(this.Bank);
            iliWriter.AddUInt8(this.Offset);
            iliWriter.AddUInt8(this.dataCount);
            foreach (byte data in Data)
            {
                iliWriter.AddUInt8(data);
            }
            base.WriteToPayload(writer);
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;
            WriteMemoryBankRequest ilimt = As<WriteMemoryBankRequest>(command); 
            if (ilimt == null) return false;
            
            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString(GetType().Name);
            AddFieldStrings(s, "clusterId", "manufacturerCode");
            AddFieldStrings(s, "sequenceNumber", "disableDefaultResponse");
            return s.ToString();
        }
    }
}
