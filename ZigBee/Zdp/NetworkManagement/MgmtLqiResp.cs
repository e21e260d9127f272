/*
 * Converts between a generic ZdpCommand on cluster 0x8031 and typed fields: a status, followed,
 * unless the status is NotSupported, by an entry count, a start index and a list of neighbor
 * records. Parse reads the status first and reads the table fields only when they are present.
 * WriteToPayload applies the same rule, so a NotSupported response is a single status byte after
 * the base data. Each neighbor record packs four small enumerations into one 16-bit word, which
 * Parse splits and WriteToPayload rebuilds with the same masks and shifts. ToString follows the
 * same status rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZigBee.Zdp.NetworkManagement
{
    /// <summary>
    /// One decoded neighbor entry, taking 22 bytes on the wire (8 + 8 + 2 + 2 + 1 + 1). It is read
    /// and written field by field in declaration order, with the four enumerations sharing the
    /// single 16-bit word.
    /// </summary>
    public class NeighborTableListRecord
    {
        public ulong extendedPanId;
        public ulong extendedAddress;
        public ushort networkAddress;

        public NeighborDeviceType deviceType;
        public NeighborRxOnWhenIdle rxOnWhenIdle;
        public NeighborRelationship relationship;
        public NeighborPermitJoining permitJoining;

        public byte depth;
        public byte lqi;

        /// <summary>
        /// Equality looks only at networkAddress, so two records with the same network address but
        /// different IEEE address or LQI are equal. GetHashCode hashes the same field so that
        /// hashing stays consistent with this Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            // first check unambiguous cases
            if (ReferenceEquals(this, obj))
                return true;

            // A null argument or an object of another type fails the as-cast and compares unequal.
            NeighborTableListRecord record = obj as NeighborTableListRecord;
            if (record == null)
                return false;

            // Two records are the same if their network address is the same
            if (networkAddress != record.networkAddress)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return networkAddress.GetHashCode();
        }
    }

    public class MgmtLqiResp : ZdpCommand
    { 
        /// <summary>
        /// Cluster ID
        /// </summary>
        public const ushort CLUSTER_ID = 0x8031;

        private ZdpStatus? status;

        public ZdpStatus Status
        {
            get { return status.Value; }
            set { status = value; }
        }

        private byte? neighborTableEntries;

        public byte NeighborTableEntries
        {
            get { return neighborTableEntries.Value; }
            set { neighborTableEntries = value; }
        }

        private byte? startIndex;

        public byte StartIndex
        {
            get { return startIndex.Value; }
            set { startIndex = value; }
        }

        /// <summary>
        /// Stays null until Parse reads a table or the five-argument constructor supplies one; the
        /// four-argument constructor does not assign it, and neither does a NotSupported parse.
        /// </summary>
        private List<NeighborTableListRecord> neighborTableList;

        public NeighborTableListRecord[] NeighborTableList
        {
            // ToArray returns a new array on each call, so changing that array does not alter the
            // stored list.
            get { return neighborTableList.ToArray(); }
        }

        public MgmtLqiResp()
            : this(null, null, null, null)
        {}

        public MgmtLqiResp(ZdpStatus? status, byte? neighborTableEntries, byte? startIndex, NeighborTableListRecord[] neighborTableList, byte? sequenceNumber)
            : this(status, neighborTableEntries, startIndex, sequenceNumber)
        {
            // The given array is copied into a new list, so later changes to the caller's array
            // are not seen here.
            this.neighborTableList = new List<NeighborTableListRecord>(neighborTableList);
        }

        public MgmtLqiResp(ZdpStatus? status, byte? neighborTableEntries, byte? startIndex, byte? sequenceNumber)
            : base(CLUSTER_ID, sequenceNumber)
        {
            this.status = status;
            this.neighborTableEntries = neighborTableEntries;
            this.startIndex = startIndex;
        }

        /// <summary>
        /// Create a new ZdpCommand that's an instance of this class.
        ///
        /// This constructor is handy when you know you're parsing a particular
        /// command and you want an object that exposes the command-specific fields.
        /// </summary>
        /// <param name="command">The base ZdpCommand to copy</param>
        public MgmtLqiResp(ZdpCommand command)
        {
            Parse(command);
        }

        #region ZdpCommand

        /// <summary>
        /// Determine if the command uses the same header data as this MgmtLqiResp command type.
        /// </summary>
        /// <param name="command">The command in question</param>
        public override bool MatchHeader(ZdpCommand command)
        {
            if (command.ClusterId != CLUSTER_ID)
                return false;

            return true;
        }

        // Create an MgmtLqiResp command from a ZdpCommand object
        public override void Parse(ZdpCommand command)
        {
            if (!MatchHeader(command))
                throw new MatchHeaderException("Not a " + GetType().Name + " command", command);

            base.Parse(command);
            PayloadReader payloadReader = new PayloadReader(Payload);
            try {
                // The status byte is cast straight to ZdpStatus with no range check, so a value
                // outside the enum is kept as it is.
                status = (ZdpStatus)payloadReader.GetUInt8();
                if (Status != ZdpStatus.NotSupported)
                {
                    neighborTableEntries = payloadReader.GetUInt8();
                    startIndex = payloadReader.GetUInt8();
                    // count is the number of records that follow in this payload and drives the
                    // loop; it is not stored, and neighborTableEntries is kept separately, exactly
                    // as read.
                    byte count = payloadReader.GetUInt8();
                    neighborTableList = new List<NeighborTableListRecord>(count);
                    while (count > 0)
                    {
                        var record = new NeighborTableListRecord();
                        record.extendedPanId = payloadReader.GetUInt64();
                        record.extendedAddress = payloadReader.GetUInt64();
                        record.networkAddress = payloadReader.GetUInt16();
                        // The 16-bit word packs bits 0-1 device type, 2-3 rx-on-when-idle, 4-6
                        // relationship and 8-9 permit joining, and bit 7 and bits 10-15 are
                        // dropped. For temp = 0x0125: 0x25 & 0x3 = 1, (0x25 >> 2) & 0x3 = 1, (0x25
                        // >> 4) & 0x7 = 2, and (0x0125 >> 8) & 0x3 = 1.
                        ushort temp = payloadReader.GetUInt16();
                        record.deviceType = (NeighborDeviceType)(temp & 0x3);
                        record.rxOnWhenIdle = (NeighborRxOnWhenIdle)((temp >> 2) & 0x3);
                        record.relationship = (NeighborRelationship)((temp >> 4) & 0x7);
                        record.permitJoining = (NeighborPermitJoining)((temp >> 8) & 0x3);
                        record.depth = payloadReader.GetUInt8();
                        record.lqi = payloadReader.GetUInt8();
                        neighborTableList.Add(record);
                        --count;
                    }
                }
            }
            catch (EndOfPayloadException e)
            {
                throw new MalformedCommandException("Malformed " + GetType().Name + " command", command, e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // Values are read through the getters, so the status must be set, and the entry count
            // and start index must also be set unless the status is NotSupported.
            writer.AddUInt8((byte)Status);
            if (Status != ZdpStatus.NotSupported)
            {
                writer.AddUInt8(NeighborTableEntries);
                writer.AddUInt8(StartIndex);
                NeighborTableListRecord[] array = NeighborTableList;
                // The record count byte is taken from the list length at write time, while
                // NeighborTableEntries is written separately, so the two values can differ.
                writer.AddUInt8((byte)array.Length);
                ushort temp;
                foreach (NeighborTableListRecord record in array)
                {
                    writer.AddUInt64(record.extendedPanId);
                    writer.AddUInt64(record.extendedAddress);
                    writer.AddUInt16(record.networkAddress);
                    // temp is reset for each record and rebuilt with the same masks and shifts
                    // Parse uses, so unused bits are written as zero and out-of-range enum values
                    // are cut to their field width, e.g. a relationship of 9 is written as 1 (9 &
                    // 0x7).
                    temp = 0;
                    temp |= (ushort)(((ushort)record.deviceType) & 0x3);
                    temp |= (ushort)((((ushort)record.rxOnWhenIdle) & 0x3) << 2);
                    temp |= (ushort)((((ushort)record.relationship) & 0x7) << 4);
                    temp |= (ushort)((((ushort)record.permitJoining) & 0x3) << 8);
                    writer.AddUInt16(temp);
                    writer.AddUInt8(record.depth);
                    writer.AddUInt8(record.lqi);
                }
            }
        }

        public override bool Match(ZdpCommand command)
        {
            if (!base.Match(command))
                return false;
            MgmtLqiResp mgmtLqiResp = As<MgmtLqiResp>(command);
            if (mgmtLqiResp == null)
                return false;
            if (!Match(status, mgmtLqiResp.status))
                return false;
            if (!Match(neighborTableEntries, mgmtLqiResp.neighborTableEntries))
                return false;
            if (!Match(startIndex, mgmtLqiResp.startIndex))
                return false;
            if (!Match(neighborTableList, mgmtLqiResp.neighborTableList))
                return false;
            return true;
        }

        /// <summary>
        /// Override ToString() for MgmtLqiResp command type output.
        /// </summary>
        override public string ToString()
        {
            ZigBeeCommandString str = new ZigBeeCommandString(GetType().Name);
            str.AddField("status", "{0}", status);
            // Under lifted comparison a null status also passes this test, so the table fields are
            // printed for an unset status.
            if (status != ZdpStatus.NotSupported)
            {
                str.AddField("neighborTableEntries", "{0}", neighborTableEntries);
                str.AddField("startIndex", "{0}", startIndex);
                str.AddField("neighborTableList", "{0}", NeighborListToString(neighborTableList));
            }
            AddFieldStrings(str, "sequenceNumber");
            return str.ToString();
        }

        #endregion // ZdpCommand

        private static string NeighborListToString(List<NeighborTableListRecord> neighborList)
        {
            // A null list yields null, and an empty list yields "{  }" because the two padding
            // spaces surround an empty join.
            if (neighborList == null)
                return null;
            List<string> records = new List<string>(neighborList.Count);
            foreach (NeighborTableListRecord record in neighborList)
            {
                List<string> strings = new List<string>();
                strings.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "extendedPanId: {0}", ULongToIeee(record.extendedPanId)));
                strings.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "extendedAddress: {0}", ULongToIeee(record.extendedAddress)));
                // The network address is shown as four uppercase hex digits, e.g. 0x1A2B.
                strings.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "networkAddress: 0x{0:X4}", record.networkAddress));
                strings.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "deviceType: {0}", record.deviceType));
                strings.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "rxOnWhenIdle: {0}", record.rxOnWhenIdle));
                strings.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "relationship: {0}", record.relationship));
                strings.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "permitJoining: {0}", record.permitJoining));
                strings.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "depth: {0}", record.depth));
                strings.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "lqi: {0}", record.lqi));
                records.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Neighbor({0})", string.Join(", ", strings.ToArray())));
            }
            return "{ " + string.Join(", ", records.ToArray()) + " }";
        }

        /// <summary>
        /// Formats the eight bytes most significant first as colon-separated hex. Step i takes the
        /// byte at shift 8*i and stores it counting from the end, so 0x0011223344556677 becomes
        /// 00:11:22:33:44:55:66:77.
        /// </summary>
        private static string ULongToIeee(ulong ieee)
        {
            string[] output = new string[8];
            for (int i = 0; i < output.Length; i++)
            {
                output[output.Length - i - 1] = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:X2}", (ieee >> (8 * i)) & 0xFF);
            }
            return string.Join(":", output);
        }

        /// <summary>
        /// A null list on either side counts as a match. Otherwise both lists must have the same
        /// length and equal records at each position. Every field is compared, unlike
        /// NeighborTableListRecord.Equals, which checks only networkAddress, and order matters, so
        /// the same records in a different order do not match.
        /// </summary>
        private static bool Match(List<NeighborTableListRecord> a, List<NeighborTableListRecord> b)
        {
            if (a == null || b == null)
                return true;
            if (a.Count != b.Count)
                return false;
            for (int i = 0; i < a.Count; i++)
            {
                if (a[i].extendedPanId != b[i].extendedPanId)
                    return false;
                if (a[i].extendedAddress != b[i].extendedAddress)
                    return false;
                if (a[i].networkAddress != b[i].networkAddress)
                    return false;
                if (a[i].deviceType != b[i].deviceType)
                    return false;
                if (a[i].rxOnWhenIdle != b[i].rxOnWhenIdle)
                    return false;
                if (a[i].relationship != b[i].relationship)
                    return false;
                if (a[i].permitJoining != b[i].permitJoining)
                    return false;
                if (a[i].depth != b[i].depth)
                    return false;
                if (a[i].lqi != b[i].lqi)
                    return false;
            }
            return true;
        }
    }
}
