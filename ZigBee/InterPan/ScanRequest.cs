/*
 * Models the inter-PAN scan request, command id 0x00, and converts it to and from a byte payload.
 * Parse checks the command id and lets the base class handle its share of the command. It then
 * reads a four-byte little-endian transaction id, followed by one ZigBeeInfo byte and one ClsnInfo
 * byte. WriteToPayload emits the same three fields in that order after the base output. Match
 * compares field by field after the base comparison.
 */
using System;

namespace ZigBee.InterPan
{
    public class ScanRequest : InterPanCommand
    {
        /// <summary>
        /// MatchHeader accepts a command on this id alone, so any inter-PAN command whose id is
        /// 0x00 is treated as a scan request.
        /// </summary>
        public const byte COMMAND_ID = 0x00;

        /// <summary>
        /// The transaction id. The responding node should echo this transaction id in its response.
        /// </summary>
        uint? transactionId;

        /// <summary>
        /// The ZigBee Information. If the original node is not capable of receiving security protected packets over-the-air, 
        /// this field should be set to 1.
        /// </summary>
        ZigBeeInfo zigBeeInfo;

        /// <summary>
        /// The ClsnInfo field of this scan request.
        /// </summary>
        ClsnInfo clsnInfo;

        /// <summary>
        /// The transction id of this scan request.
        /// </summary>
        public uint TransactionId
        {
            // Reading this before a value is set throws InvalidOperationException, because the
            // backing nullable stays null after the parameterless constructors.
            get { return this.transactionId.Value; }
            set { this.transactionId = value; }
        }

        /// <summary>
        /// Gets/Sets the ZigBee Info on this scan request.
        /// </summary>
        public ZigBeeInfo ZigBeeInfo
        {
            get { return this.zigBeeInfo; }
            set { this.zigBeeInfo = value; }
        }

        /// <summary>
        /// Gets/Sets the ClsnInfo on this scan request.
        /// </summary>
        public ClsnInfo ClsnInfo
        {
            get { return this.clsnInfo; }
            set { this.clsnInfo = value; }
        }

        public ScanRequest()
            : this(null, null, null, null)
        {

        }

        public ScanRequest(ClsnInfo clsnInfo)
            : this(null, null, null, clsnInfo)
        {

        }

        public ScanRequest(byte? sequenceNumber, uint? transactionID, ZigBeeInfo zigBeeInfo, ClsnInfo clsnInfo)
            : base(sequenceNumber, COMMAND_ID)
        {
            this.transactionId = transactionID;
            this.zigBeeInfo = zigBeeInfo;
            this.clsnInfo = clsnInfo;
        }

        /// <summary>
        /// Runs the base class's parameterless constructor, then fills this class's three fields
        /// through Parse, so it throws the same exceptions Parse does.
        /// </summary>
        public ScanRequest(InterPanCommand command)
        {
            Parse(command);
        }

        override public bool MatchHeader(InterPanCommand command)
        {
            if (command.CommandId != COMMAND_ID) return false;
            return true;
        }

        override public void Parse(InterPanCommand command)
        {
            if (!MatchHeader(command))
                throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);

            base.Parse(command);

            // The reader starts at the first byte of Payload, so the three fields must sit at its
            // start in the order they are read.
            PayloadReader reader = new PayloadReader(this.Payload);

            try
            {
                this.transactionId = reader.GetUInt32();
                this.zigBeeInfo = new ZigBeeInfo(reader.GetUInt8());
                this.clsnInfo = new ClsnInfo(reader.GetUInt8());
            }
            catch (EndOfPayloadException e)
            {
                // A payload shorter than six bytes runs out during one of the reads and is
                // reported as malformed, with the end-of-payload exception passed along.
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, e);
            }
        }

        override public void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // Written least significant byte first, so 0x12345678 becomes 78 56 34 12, the order
            // GetUInt32 reads back; an unset transaction id throws here.
            writer.AddUInt32(TransactionId);
            writer.AddUInt8(this.ZigBeeInfo.ToByte());
            writer.AddUInt8(this.ClsnInfo.ToByte());
        }

        override public bool Match(InterPanCommand command)
        {
            if (!base.Match(command)) return false;

            ScanRequest other = As<ScanRequest>(command);
            if (other == null) return false;

            if (!ZigBeeCommand.Match(this.transactionId, other.transactionId)) return false;
            // A null ZigBeeInfo or ClsnInfo on either side counts as a match, so a request built
            // with the parameterless constructor matches any value in these two fields.
            if (!Match(this.zigBeeInfo, other.zigBeeInfo)) return false;
            if (!Match(this.clsnInfo, other.clsnInfo)) return false;
            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString(GetType().Name);
            // The X8 specifier asks for eight uppercase hex digits, so 42 would read 0000002A
            // after the 0x prefix.
            s.AddField("transactionId", "0x{0:X8}", transactionId);
            s.AddField("zigBeeInfo", "{0}", zigBeeInfo);
            s.AddField("clsnInfo", "{0}", clsnInfo);
            AddFieldStrings(s, "sequenceNumber");
            return s.ToString();
        }

        public static bool Match(ZigBeeInfo a, ZigBeeInfo b)
        {
            return (a == null || b == null || a.Equals(b));
        }

        public static bool Match(ClsnInfo a, ClsnInfo b)
        {
            return (a == null || b == null || a.Equals(b));
        }
    }
}
