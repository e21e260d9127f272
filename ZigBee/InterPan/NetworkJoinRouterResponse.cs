/*
 * Models the inter-PAN command with id 0x13, whose payload carries a 32-bit transaction id
 * followed by a one-byte status. Parse turns a weak InterPanCommand into this type: it checks the
 * header, then reads the two fields from the payload that base.Parse copied. WriteToPayload writes
 * the same fields back in the same order, while WriteHeaderToPayload in the base writes the three
 * header bytes. Match compares the sequence number and command id, then both fields.
 */
namespace ZigBee.InterPan
{
    public class NetworkJoinRouterResponse
        : InterPanCommand
    {
        public const byte COMMAND_ID = 0x13;
        #region Public Properties
        /// <summary>
        /// Stays null until a constructor or Parse sets it. While it is null the property getter
        /// throws InvalidOperationException, and the same holds for status.
        /// </summary>
        private uint? transactionId;
        public uint TransactionId { get { return this.transactionId.Value; } set { this.transactionId = value; } }

        private byte? status;
        public byte Status { get { return this.status.Value; } set { this.status = value; } }
        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public NetworkJoinRouterResponse()
            : this(null, null, null)
        {
        }

        /// <summary>
        /// Constructs a Network Join Response command.
        /// </summary>
        /// <param name="status"></param>
        /// <param name="sequenceNumber"></param>
        public NetworkJoinRouterResponse(byte? sequenceNumber, uint? transactionID, byte? status)
            : base(sequenceNumber, COMMAND_ID)
        {
            this.transactionId = transactionID;
            this.status = status;
        }

        /// <summary>
        /// The base default constructor sets frame control to 0x11 first, and Parse then overwrites
        /// every header field from command.
        /// </summary>
        public NetworkJoinRouterResponse(InterPanCommand command)
        {
            Parse(command);
        }

        /// <summary>
        /// Only the command id is checked. CommandId reads a nullable value, so a command built
        /// without an id throws here instead of returning false.
        /// </summary>
        public override bool MatchHeader(InterPanCommand command)
        {
            if (command.CommandId != COMMAND_ID) return false;
            return true;
        }

        public override void Parse(InterPanCommand command)
        {
            if (!MatchHeader(command)) throw new MatchHeaderException(string.Format("Not a {0} command", this.GetType().Name), command);
            base.Parse(command);

            // The payload must hold at least five bytes: four for the transaction id, then one for
            // status. A shorter payload ends in MalformedCommandException.
            var reader = new PayloadReader(this.Payload);
            try
            {
                this.transactionId = reader.GetUInt32();
                this.status = reader.GetUInt8();
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", this.GetType().Name), command, ex);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            // The base writes no fields, so the payload is exactly the transaction id followed by
            // status.
            base.WriteToPayload(writer);
            writer.AddUInt32(this.TransactionId);
            writer.AddUInt8(this.Status);
        }

        public override bool Match(InterPanCommand command)
        {
            if (!base.Match(command)) return false;
            // As returns command itself when it already has this type. Otherwise it parses a new
            // instance, or returns null when the id is not 0x13.
            var external = As<NetworkJoinRouterResponse>(command);
            if (external == null) return false;
            if (!Match(this.transactionId, external.transactionId)) return false;
            if (!Match(this.status, external.status)) return false;
            return true;
        }

        public override string ToString()
        {
            var command = new ZigBeeCommandString(this.GetType().Name);
            // Prints eight zero-padded hex digits: a transaction id of 0x1A2B prints as 00001A2B.
            command.AddField("transactionId", "{0:X8}", this.transactionId);
            command.AddField("status", "{0:X2}", this.status);
            AddFieldStrings(command, "sequenceNumber");
            return command.ToString();
        }
    }
}
