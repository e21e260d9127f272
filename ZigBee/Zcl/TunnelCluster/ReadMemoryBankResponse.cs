/*
 * Models a tunnelled message with op code 0xBF0E that holds a status byte, a data count byte and
 * the remaining bytes as data. Parse lets the base class parse first and then reads the three
 * fields from iliPayload. WriteToPayload rebuilds iliPayload from the fields and only then calls
 * the base to write the message.
 */
using System;

namespace ZigBee.Zcl.TunnelCluster
{
    public class ReadMemoryBankResponse : ILIMessageTunnel
    {
        public const UInt16 OP_CODE = 0xBF0E;

        public byte Status;
        public byte dataCount;
        public Payload Data;

        public ReadMemoryBankResponse()
            : this((byte?)null)
        {
        }

        /// <summary>
        /// dataCount is stored as given and is not derived from data, so callers must keep it
        /// consistent with the data they pass.
        /// </summary>
        public ReadMemoryBankResponse(byte? sequenceNumber, byte Status, byte dataCount, Payload data)
            : this(sequenceNumber)
        {
            this.Status = Status;
            this.dataCount = dataCount;
            this.Data = data;
        }

        public ReadMemoryBankResponse(byte? sequenceNumber)
            : base(sequenceNumber,OP_CODE, new Payload())
        {
        }

        public ReadMemoryBankResponse(ZclCommand command) 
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
                this.Status = reader.GetUInt8();
                this.dataCount = reader.GetUInt8();
                // Data takes every byte after the count byte, whatever dataCount says.
                this.Data = reader.CopyRemaining();
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            // Clearing first makes a second write replace the tunnelled bytes instead of adding to
            // them; the base call comes last so it runs with the rebuilt payload.
            this.iliPayload.Clear();
            PayloadWriter iliWriter = new PayloadWriter(this.iliPayload);
            iliWriter.AddUInt8(this.Status);
            iliWriter.AddUInt8(this.dataCount);
            // Data must be set here; the parameterless and one-argument constructors leave it
            // null.
            foreach (byte data in Data)
            {
                iliWriter.AddUInt8(data);
            }
            base.WriteToPayload(writer);
        }

        /// <summary>
        /// The result depends only on the base match and the type check; Status, dataCount and Data
        /// are not compared.
        /// </summary>
        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;
            ReadMemoryBankResponse ilimt = As<ReadMemoryBankResponse>(command); 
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
