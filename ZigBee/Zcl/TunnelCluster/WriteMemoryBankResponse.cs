/*
 * Models a tunnelled response with op code 0xBF0D whose only field is a status byte. Parse reads
 * the status from iliPayload after the base class has parsed the message. WriteToPayload clears
 * iliPayload, writes the status into it and then has the base write the message.
 */
using System;

namespace ZigBee.Zcl.TunnelCluster
{
    public class WriteMemoryBankResponse : ILIMessageTunnel
    {
        public const UInt16 OP_CODE = 0xBF0D;

        public byte Status;

        /// <summary>
        /// Status is left at 0 by the parameterless and one-argument constructors.
        /// </summary>
        public WriteMemoryBankResponse()
            : this((byte?)null)
        {
        }

        public WriteMemoryBankResponse(byte? sequenceNumber, byte Status)
            : this(sequenceNumber)
        {
            this.Status = Status;
        }

        public WriteMemoryBankResponse(byte? sequenceNumber)
            : base(sequenceNumber, OP_CODE, new Payload())
        {
        }

        public WriteMemoryBankResponse(ZclCommand command) 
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
                // An empty tunnelled payload makes this read fail, which Parse reports as
                // MalformedCommandException; any bytes after the status are not read.
                this.Status = reader.GetUInt8();
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            // Clearing first keeps a repeated write from leaving earlier bytes ahead of the
            // status.
            this.iliPayload.Clear();
            PayloadWriter iliWriter = new PayloadWriter(this.iliPayload);
            iliWriter.AddUInt8(this.Status);
            base.WriteToPayload(writer);
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;
            WriteMemoryBankResponse ilimt = As<WriteMemoryBankResponse>(command); 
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
