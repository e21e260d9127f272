/*
 * Models the device request that asks for an IEEE address given a 16-bit network address, together
 * with a request type and a start index, under cluster 0x0001. Each field is nullable, so an
 * instance can be left partly unset, as the parameterless constructor does for matching. The
 * public properties read through Value and throw InvalidOperationException while a field is null.
 * Parse checks the cluster, lets the base class parse, then reads the payload; WriteToPayload
 * writes the same fields in the same order after the base class.
 */
using System;

namespace ZigBee.Zdp.ServiceDiscovery
{
    /// <summary>IEEE Address Request</summary>
    public class IeeeAddrReq : ZdpCommand
    {
        public const UInt16 CLUSTER_ID = 0x0001;

        UInt16? nwkAddress;

        public UInt16 NwkAddress
        {
            get { return this.nwkAddress.Value; }
            set { this.nwkAddress = value; }
        }

        Byte? requestType;

        public Byte RequestType
        {
            get { return this.requestType.Value; }
            set { this.requestType = value; }
        }

        Byte? startIndex;

        public Byte StartIndex
        {
            get { return this.startIndex.Value; }
            set { this.startIndex = value; }
        }

        /// <summary>Create an empty command</summary>
        /// <remarks>Useful for matching a response</remarks>
        public IeeeAddrReq()
            : this(null, null, null, null)
        {
        }

        /// <summary>Create an IEEE Address Request Message</summary>
        /// <param name="sequenceNumber">ZigBee command sequence number</param>
        /// <param name="nwkAddress">NwkAddress of interest</param>
        public IeeeAddrReq(UInt16? nwkAddress, Byte? requestType, Byte? startIndex, Byte? sequenceNumber)
            : base(CLUSTER_ID, sequenceNumber)
        {
            this.nwkAddress = nwkAddress;
            this.requestType = requestType;
            this.startIndex = startIndex;
        }

        /// <summary>
        /// Leaves all fields to Parse, which throws MatchHeaderException for another cluster and
        /// MalformedCommandException for a short payload.
        /// </summary>
        public IeeeAddrReq(ZdpCommand command)
        {
            this.Parse(command);
        }

        /// <summary>
        /// Only the cluster id is checked, so any command with cluster 0x0001 is accepted here.
        /// </summary>
        public override bool MatchHeader(ZdpCommand command)
        {
            if (command.ClusterId != CLUSTER_ID) { return false; }
            return true;
        }

        public override void Parse(ZdpCommand command)
        {
            if (!this.MatchHeader(command)) { throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command); }
            base.Parse(command);
            // The payload is a two-byte network address, one request type byte and one start index
            // byte, four bytes in all. With only three bytes, reading the start index runs off the
            // end and becomes MalformedCommandException.
            PayloadReader reader = new PayloadReader(this.Payload);
            try
            {
                this.nwkAddress = reader.GetUInt16();
                this.requestType = reader.GetUInt8();
                this.startIndex = reader.GetUInt8();
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
            }
        }

        /// <summary>
        /// Goes through the properties, so any field still null throws InvalidOperationException
        /// when its turn to be written comes.
        /// </summary>
        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            writer.AddUInt16(this.NwkAddress);
            writer.AddUInt8(this.RequestType);
            writer.AddUInt8(this.StartIndex);
        }

        public override bool Match(ZdpCommand command)
        {
            if (!base.Match(command)) { return false; }

            IeeeAddrReq rpl = As<IeeeAddrReq>(command);
            if (rpl == null) { return false; }

            if (!Match(this.nwkAddress, rpl.nwkAddress)) { return false; }
            if (!Match(this.requestType, rpl.requestType)) { return false; }
            if (!Match(this.startIndex, rpl.startIndex)) { return false; }
            return true;
        }

        /// <summary>Create a human readable representation of the command</summary>	
        public override string ToString()
        {
            ZigBeeCommandString cs = new ZigBeeCommandString(GetType().Name);
            cs.AddField("NwkAddress", "{0}", nwkAddress);
            cs.AddField("RequestType", "{0}", requestType);
            cs.AddField("StartIndex", "{0}", startIndex);
            this.AddFieldStrings(cs, "sequenceNumber");
            return cs.ToString();
        }
    }
}
