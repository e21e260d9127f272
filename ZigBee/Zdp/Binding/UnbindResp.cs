/*
 * Represents the ZDP response under cluster 0x8022 that carries a single status byte. MatchHeader
 * checks only the cluster id, and Parse then lets the base class read the shared parts before
 * reading the status from the payload.
 */
namespace ZigBee.Zdp.Binding
{
    public class UnbindResp : ZdpCommand
    {
        public const ushort CLUSTER_ID = 0x8022;

        private ZdpStatus? status;
        public ZdpStatus Status
        {
            get { return status.Value; }
            set { status = value; }
        }

        public UnbindResp() : this(null, null) { }
        /// <summary>
        /// Status comes before the sequence number; the parameterless form passes null for both.
        /// </summary>
        public UnbindResp(ZdpStatus? status, byte? sequenceNumber)
            : base(CLUSTER_ID, sequenceNumber)
        {
            this.status = status;
        }
        public UnbindResp(ZdpCommand command)
        {
            Parse(command);
        }
        public override bool MatchHeader(ZdpCommand command)
        {
            if (command.ClusterId != CLUSTER_ID)
                return false;
            return true;
        }
        public override void Parse(ZdpCommand command)
        {
            if (!MatchHeader(command))
                throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
            base.Parse(command);
            PayloadReader reader = new PayloadReader(Payload);
            try
            {
                // Any byte is cast into ZdpStatus, including values the enum doesn't name; an
                // empty payload is reported as malformed.
                status = (ZdpStatus)reader.GetUInt8();
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
            }
        }
        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // Throws when Status is unset, because the getter reads the nullable's value.
            writer.AddUInt8((byte)Status);
        }
        public override bool Match(ZdpCommand command)
        {
            if (!base.Match(command))
                return false;
            UnbindResp other = As<UnbindResp>(command);
            if (other == null)
                return false;
            if (!Match(this.status, other.status))
                return false;
            return true;
        }
        public override string ToString()
        {
            ZigBeeCommandString text = new ZigBeeCommandString(GetType().Name);
            text.AddField("status", "{0}", status);
            // Only the sequence number is listed besides the command's own field; no
            // default-response flag is passed here.
            AddFieldStrings(text, "sequenceNumber");
            return text.ToString();
        }
    }
}
