/*
 * Models the response to a match descriptor request under cluster 0x8006: a status, the 16-bit
 * network address of interest, and a list of byte values prefixed by a one-byte count. The scalar
 * fields are nullable, and the list may be null when the response is built without one, so an
 * instance from the parameterless constructor can serve as a pattern in Match. Parse checks the
 * cluster, lets the base class parse, then reads the fields. WriteToPayload appends the same
 * fields after the base class, in the same order.
 */
using System;
using System.Collections.Generic;

namespace ZigBee.Zdp.ServiceDiscovery
{
    /// <summary>Match Descriptor Response</summary>
    public class MatchDescResp : ZdpCommand
    {
        public const UInt16 CLUSTER_ID = 0x8006;

        ZdpStatus? status;

        public ZdpStatus Status
        {
            get { return this.status.Value; }
            set { this.status = value; }
        }

        UInt16? nwkAddressOfInterest;

        public UInt16 NwkAddressOfInterest
        {
            get { return this.nwkAddressOfInterest.Value; }
            set { this.nwkAddressOfInterest = value; }
        }

        /// <summary>
        /// Stays null unless the four-argument constructor or Parse sets it.
        /// </summary>
        List<Byte> matchList;

        public Byte[] MatchList
        {
            get { return this.matchList.ToArray(); }
        }

        /// <summary>Create an empty command</summary>
        /// <remarks>Useful for matching a response</remarks>	
        public MatchDescResp()
            : this(null, null, null)
        {
        }

        /// <summary>
        /// Copies the array into a new list, so later changes to the caller's array do not reach
        /// this command; the array must not be null.
        /// </summary>
        public MatchDescResp(ZdpStatus? status, UInt16? nwkAddressOfInterest, Byte[] matchList, Byte? sequenceNumber)
            : this(status, nwkAddressOfInterest, sequenceNumber)
        {
            this.matchList = new List<byte>(matchList);
        }

        /// <summary>Create Match Descriptor Response command</summary>
        /// <param name="status">ZDP command result status</param>
        /// <param name="nwkAddressOfInterest">NwkAddress of interest</param>
        /// <param name="sequenceNumber">ZigBee command sequence number</param>
        public MatchDescResp(ZdpStatus? status, UInt16? nwkAddressOfInterest, Byte? sequenceNumber)
            : base(CLUSTER_ID, sequenceNumber)
        {
            this.status = status;
            this.nwkAddressOfInterest = nwkAddressOfInterest;
        }

        public MatchDescResp(ZdpCommand command)
        {
            this.Parse(command);
        }

        public override bool MatchHeader(ZdpCommand command)
        {
            if (command.ClusterId != CLUSTER_ID) { return false; }
            return true;
        }

        public override void Parse(ZdpCommand command)
        {
            if (!this.MatchHeader(command)) { throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command); }
            base.Parse(command);

            PayloadReader reader = new PayloadReader(this.Payload);
            try
            {
                this.status = (ZdpStatus)reader.GetUInt8();
                this.nwkAddressOfInterest = reader.GetUInt16();

                // The count byte caps the list at 255 entries. For a count of 3 with only two
                // bytes left, the third read fails and the exception is rethrown as
                // MalformedCommandException.
                Byte length = reader.GetUInt8();
                matchList = new List<byte>(length);
                for (int ii = 0; ii < length; ii++)
                {
                    matchList.Add(reader.GetUInt8());
                }
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // The status enum is sent as its one-byte value.
            writer.AddUInt8((Byte)this.Status);
            writer.AddUInt16(this.NwkAddressOfInterest);

            //Match List (none when the response was built without one)
            List<Byte> matchList = this.matchList ?? new List<Byte>();
            // A count above 255 cannot fit the one-byte length; 256 entries would cast to 0, so
            // the method throws instead of writing a wrong count.
            if (matchList.Count > Byte.MaxValue)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), this);
            }

            writer.AddUInt8((Byte)matchList.Count);

            foreach (Byte b in matchList)
            {
                writer.AddUInt8(b);
            }
        }

        public override bool Match(ZdpCommand command)
        {
            if (!base.Match(command)) { return false; }

            MatchDescResp rpl = As<MatchDescResp>(command);
            if (rpl == null) { return false; }

            if (!Match(this.status, rpl.status)) { return false; }
            if (!Match(this.nwkAddressOfInterest, rpl.nwkAddressOfInterest)) { return false; }
            if (!Match(this.matchList, rpl.matchList)) { return false; }

            return true;
        }

        /// <summary>Create a human readable representation of the command</summary>	
        public override string ToString()
        {
            ZigBeeCommandString cs = new ZigBeeCommandString(GetType().Name);
            cs.AddField("status", "{0}", status);
            // Prints the address as four hex digits, so 4660 appears as 0x1234.
            cs.AddField("nwkAddressOfInterest", "0x{0:X4}", nwkAddressOfInterest);
            cs.AddField("matchList", "{0}", ListToString(matchList, "{0}"));

            this.AddFieldStrings(cs, "sequenceNumber");

            return cs.ToString();
        }
    }
}
