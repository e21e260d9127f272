/*
 * Builds, parses, compares and prints the inter-PAN command with id 0x02, whose payload is a
 * 32-bit transaction id followed by an 8-bit start index. Both fields are nullable and stay null
 * until a constructor argument, a setter or Parse fills them. Parse checks the id, lets the base
 * class read the shared header, then reads the two fields in order. WriteToPayload writes the base
 * content and then the two fields in that same order.
 */
using System;

namespace ZigBee.InterPan
{
    public class DeviceInfoRequest : InterPanCommand
    {
        public const byte COMMAND_ID = 0x02;

        private uint? transactionId;
        private byte? startIndex;

        public uint TransactionId
        {
            set { transactionId = value; }
            // Throws InvalidOperationException while the field is still null.
            get { return transactionId.Value; }
        }

        public byte StartIndex
        {
            set { startIndex = value; }
            get { return startIndex.Value; }
        }

        public DeviceInfoRequest()
            : this(null, null, null) { }

        public DeviceInfoRequest(
                uint? transactionID = null,
                byte? startIndex = null,
                byte? sequenceNumber = null)

            : base(
                    sequenceNumber: sequenceNumber,
                    commandId: COMMAND_ID)
        {
            this.transactionId = transactionID;
            this.startIndex = startIndex;
        }

        /// <summary>
        /// Parses a received command: MatchHeaderException for another id,
        /// MalformedCommandException for a payload too short for both fields.
        /// </summary>
        public DeviceInfoRequest(InterPanCommand command)
        {
            Parse(command);
        }

        public override bool MatchHeader(InterPanCommand command)
        {
            if (command.CommandId != COMMAND_ID)
                return false;

            return true;
        }

        public override void Parse(InterPanCommand command)
        {
            if (MatchHeader(command) == false)
                throw new MatchHeaderException(
                        String.Format("Not a {0} command", this.GetType().Name),
                        command);

            base.Parse(command);

            PayloadReader r = new PayloadReader(Payload);

            // When the reader runs out it throws EndOfPayloadException, which is rethrown as
            // MalformedCommandException with the source command attached. Trailing bytes after the
            // start index are not checked.
            try
            {
                transactionId = r.GetUInt32();
                startIndex = r.GetUInt8();
            }
            catch (EndOfPayloadException e)
            {
                throw new MalformedCommandException(
                        String.Format("Malformed {0} command", this.GetType().Name),
                        command,
                        e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // Writes through the properties, so an unset field throws here instead of writing
            // zero.
            writer.AddUInt32(TransactionId);
            writer.AddUInt8(StartIndex);
        }

        public override bool Match(InterPanCommand command)
        {
            if (base.Match(command) == false)
                return false;

            DeviceInfoRequest c = As<DeviceInfoRequest>(command);
            // A null result from As counts as no match.
            if (c == null)
                return false;

            if (Match(transactionId, c.transactionId) == false)
                return false;

            if (Match(startIndex, c.startIndex) == false)
                return false;
            
            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString str = new ZigBeeCommandString(this.GetType().Name);

            str.AddField("transactionId", "0x{0:X8}", transactionId);
            str.AddField("startIndex", "{0}", startIndex);

            this.AddFieldStrings(str,
                    "sequenceNumber");

            return str.ToString();
        }
    }
}
