/*
 * Models the ZDP command with cluster id 0x0006, which carries a network address, a profile id and
 * two lists of 16-bit cluster ids. The wire layout is: the address (two bytes), the profile (two
 * bytes), an input count byte and that many two-byte ids, then an output count byte and its ids.
 * Parse and WriteToPayload follow this same order. The lists live in public fields, while the
 * array properties hand out copies. Match compares the fields after the base match.
 */
using System;
using System.Collections.Generic;

namespace ZigBee.Zdp.ServiceDiscovery
{
    public class MatchDescReq : ZdpCommand
    {
        public const UInt16 CLUSTER_ID = 0x0006;

        private UInt16? nwkAddressOfInterest = null;
        private UInt16? profileId = null;
        /// <summary>
        /// Both list fields stay null after the three-argument or default constructor alone, and
        /// the array properties and WriteToPayload then throw NullReferenceException. They must be
        /// set first, for example by Parse.
        /// </summary>
        public List<UInt16> inClusterList = null;
        public List<UInt16> outClusterList = null;

        public UInt16 NwkAddressOfInterest
        {
            get
            {
                return this.nwkAddressOfInterest.Value;
            }
            set
            {
                this.nwkAddressOfInterest = value;
            }
        }

        public UInt16 ProfileId
        {
            get
            {
                return this.profileId.Value;
            }
            set
            {
                this.profileId = value;
            }
        }

        /// <summary>
        /// ToArray gives a new array on each call, so changes to the result do not reach the list.
        /// </summary>
        public UInt16[] InClusterList
        {
            get
            {
                return this.inClusterList.ToArray();
            }
        }

		public UInt16[] OutClusterList
        {
            get
            {
                return this.outClusterList.ToArray();
            }
        }

        /// <summary>
        /// Resolves to the three-argument constructor below, so every field and both lists start
        /// out null.
        /// </summary>
        public MatchDescReq()
            :this(null, null, null)
        {
        }

        /// <summary>
        /// Both arrays are copied into new lists; a null array makes the List constructor throw
        /// ArgumentNullException.
        /// </summary>
        public MatchDescReq(UInt16? nwkAddressOfInterest, UInt16? profileId, UInt16[] inClusterList, UInt16[] outClusterList, Byte? sequenceNumber)
            :this(nwkAddressOfInterest, profileId, sequenceNumber)
        {
            this.inClusterList = new List<ushort>(inClusterList);
            this.outClusterList = new List<ushort>(outClusterList);
        }

		/// <summary>
		/// The output list is left empty, so WriteToPayload writes an output count of 0 and no
		/// output ids.
		/// </summary>
		public MatchDescReq(UInt16? nwkAddressOfInterest, UInt16? profileId, UInt16[] inClusterList, Byte? sequenceNumber)
            :this(nwkAddressOfInterest, profileId, sequenceNumber)
        {
            this.inClusterList = new List<ushort>(inClusterList);
            this.outClusterList = new List<ushort>();
        }

        public MatchDescReq(UInt16? nwkAddressOfInterest, UInt16? profileId, Byte? sequenceNumber)
            : base(CLUSTER_ID, sequenceNumber)
        {
            this.nwkAddressOfInterest = nwkAddressOfInterest;
            this.profileId = profileId;
        }

        public MatchDescReq(ZdpCommand command)
        {
            Parse(command);
        }

        /// <summary>
        /// Only the cluster id is checked, so any command with cluster 0x0006 is accepted.
        /// </summary>
        public override bool MatchHeader(ZdpCommand command)
        {
            if (command.ClusterId != CLUSTER_ID)
                return false;

            return true;
        }

        public override void Parse(ZdpCommand command)
        {
            if (!MatchHeader(command))
                throw new MatchHeaderException(String.Format("Not a {0} command", GetType().Name), command);

            base.Parse(command);

            PayloadReader reader = new PayloadReader(Payload);
            try
            {
                nwkAddressOfInterest = reader.GetUInt16();
                profileId = reader.GetUInt16();
                // Each count byte is followed by that many two-byte ids. With 2 input ids and 1
                // output id, the payload is 2+2+1+4+1+2 = 12 bytes.
                Byte numIc = reader.GetUInt8();
                List<UInt16> iclist = new List<ushort>(numIc);
                for (int i = 0; i< numIc; i++)
                    iclist.Add(reader.GetUInt16());
                // Each list field is replaced only once all its entries are read. If the payload
                // ends early, the fields already read keep their new values, and the rest keep
                // their old ones.
                inClusterList = iclist;

                Byte numOc = reader.GetUInt8();
                List<UInt16> oclist = new List<ushort>(numOc);
                for (int i = 0; i < numOc; i++)
                    oclist.Add(reader.GetUInt16());
                outClusterList = oclist;
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(String.Format("Malformed {0} command", GetType().Name), command, ex);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);

            writer.AddUInt16(NwkAddressOfInterest);
            writer.AddUInt16(ProfileId);
            // The count is a single byte, so a list must hold at most 255 ids for the count to
            // agree with the ids that follow.
            writer.AddUInt8((byte)InClusterList.Length);
            foreach (UInt16 tag in InClusterList)
            {
                writer.AddUInt16(tag);
            }
			writer.AddUInt8((byte)OutClusterList.Length);
            foreach (UInt16 tag in OutClusterList)
            {
                writer.AddUInt16(tag);
            }
        }

        public override bool Match(ZdpCommand command)
        {
            if (!base.Match(command))
                return false;

            MatchDescReq other = As<MatchDescReq>(command);
            if(other == null)
                return false;

            if (!Match(this.nwkAddressOfInterest, other.nwkAddressOfInterest))
                return false;

            if (!Match(this.profileId, other.profileId))
                return false;

            // Lists are compared through the base Match<UInt16> helper, in the same field order as
            // the wire layout.
            if (!Match<UInt16>(this.inClusterList, other.inClusterList))
                return false;

            if (!Match<UInt16>(this.outClusterList, other.outClusterList))
                return false;

            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString(this.GetType().Name);
            // The address prints in decimal here, while the cluster ids print in four-digit hex.
            s.AddField("nwkAddressOfInterest", "{0}", nwkAddressOfInterest);
            s.AddField("profileId", "{0}", profileId);
            s.AddField("inClusterList", "{0}", ListToString(inClusterList, "0x{0:X4}"));
            s.AddField("outClusterList", "{0}", ListToString(outClusterList, "0x{0:X4}"));
			AddFieldStrings(s, "sequenceNumber");

            return s.ToString();
        }
    }
}
