/*
 * Models an inter-PAN command with ID 0x03 that carries a transaction ID, a sub-device count, a
 * start index and a list of per-device entries. Parse checks the command ID, lets the base class
 * parse, then reads the fields from Payload in a fixed order. WriteToPayload writes the same
 * fields in that same order after the base part. Match compares field by field for template
 * matching, and ToString renders the fields with each IEEE address as colon-separated hex.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZigBee.InterPan
{
    public class DeviceInfoResponse : InterPanCommand
    {
        public const byte COMMAND_ID = 0x03;

        /// <summary>
        /// Like the other scalar properties, the getter reads Value from a nullable field, so
        /// reading it before it is set or parsed throws InvalidOperationException.
        /// </summary>
        public uint TransactionId
        {
            get { return transactionId.Value; }
            set { transactionId = value; }
        }
        public byte NumberSubDevices
        {
            get { return numberSubDevices.Value; }
            set { numberSubDevices = value; }
        }
        public byte StartIndex
        {
            get { return startIndex.Value; }
            set { startIndex = value; }
        }

        /// <summary>
        /// Returns a read-only wrapper over the live list, so later changes to the list show
        /// through it; the list must be set, as a null list makes AsReadOnly throw
        /// NullReferenceException.
        /// </summary>
        public System.Collections.Generic.IList<DeviceInfoEntry> DeviceInfoList
        {
            get { return this.deviceInfoList.AsReadOnly(); }
        }

        /// <summary>
        /// The fields are nullable so a command built with the parameterless constructor holds no
        /// values; Match and ToString use the fields directly, avoiding the throw the properties
        /// would raise on unset values.
        /// </summary>
        private uint? transactionId;
        private byte? numberSubDevices;
        private byte? startIndex;
        private List<DeviceInfoEntry> deviceInfoList;

        /// <summary>
        /// Leaves every field and the sequence number null, giving a blank command to fill through
        /// the setters or to use as a match template.
        /// </summary>
        public DeviceInfoResponse()
            : this(null, null, null, null, null)
        {
        }

        public DeviceInfoResponse(uint? transactionID, byte? numberSubDevices, byte? startIndex, DeviceInfoEntry[] deviceInfoList, byte? sequenceNumber)
            : base(sequenceNumber, COMMAND_ID)
        {
            this.transactionId = transactionID;
            this.numberSubDevices = numberSubDevices;
            this.startIndex = startIndex;
            // The array is copied into a new list, so later changes to the caller's array do not
            // reach this command; a null array leaves the list unset.
            this.deviceInfoList = deviceInfoList != null ? new List<DeviceInfoEntry>(deviceInfoList) : null;
        }

        /// <summary>
        /// The base part comes from its parameterless constructor and every value comes from Parse,
        /// which throws if the command is not of this kind or its payload is too short.
        /// </summary>
        public DeviceInfoResponse(InterPanCommand command) 
        {
            Parse(command);
        }

        public override bool MatchHeader(InterPanCommand command)
        {
            if (command.CommandId != COMMAND_ID) return false;
            return true;
        }

        public override void Parse(InterPanCommand command)
        {
            // The command ID is checked before base.Parse, so a different command is rejected with
            // MatchHeaderException before any state of this object changes.
            if (!MatchHeader(command)) throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
            base.Parse(command);

            PayloadReader reader = new PayloadReader(this.Payload);
            try
            {
                this.transactionId = reader.GetUInt32();
                this.numberSubDevices = reader.GetUInt8();
                this.startIndex = reader.GetUInt8();
                // The wire carries its own entry count in one byte (0 to 255), read after the
                // 4-byte transaction ID and the 1-byte sub-device count and start index.
                byte DeviceInfoListCount = reader.GetUInt8();
                this.deviceInfoList = new List<DeviceInfoEntry>(DeviceInfoListCount);
                // Each entry takes 16 bytes (8 address, 1 endpoint, 2 profile, 2 device, 1
                // version, 1 groupIds, 1 sort), so a count of 2 needs 7 + 32 = 39 payload bytes;
                // fewer makes a read throw EndOfPayloadException, and extra trailing bytes are not
                // read.
                while (DeviceInfoListCount-- > 0)
                {
                    DeviceInfoEntry entry = new DeviceInfoEntry();
                    entry.ieeeAddress = reader.GetUInt64();
                    entry.endpoint = reader.GetUInt8();
                    entry.profileId = reader.GetUInt16();
                    entry.deviceId = reader.GetUInt16();
                    entry.version = reader.GetUInt8();
                    entry.groupIds = reader.GetUInt8();
                    entry.sort = reader.GetUInt8();
                    this.deviceInfoList.Add(entry);
                }
            }
            catch (EndOfPayloadException ex)
            {
                // A short payload surfaces as MalformedCommandException with the read failure as
                // inner exception; fields read before the failure keep their new values.
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
            }
        }

        /// <summary>
        /// Reads through the properties, so all three scalars must be set, and the list must be
        /// non-null for its Count to be read.
        /// </summary>
        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            writer.AddUInt32(this.TransactionId);
            writer.AddUInt8(this.NumberSubDevices);
            writer.AddUInt8(this.StartIndex);
            // The count is cast to one byte, so the list must hold at most 255 entries for the
            // written count to agree with the entries that follow.
            writer.AddUInt8((byte)this.deviceInfoList.Count);
            foreach (DeviceInfoEntry entry in this.deviceInfoList)
            {
                writer.AddUInt64(entry.ieeeAddress);
                writer.AddUInt8(entry.endpoint);
                writer.AddUInt16(entry.profileId);
                writer.AddUInt16(entry.deviceId);
                writer.AddUInt8(entry.version);
                writer.AddUInt8(entry.groupIds);
                writer.AddUInt8(entry.sort);
            }
        }

        /// <summary>
        /// After the base check and the type check, each field is compared in turn, with the list
        /// compared by the helper below.
        /// </summary>
        public override bool Match(InterPanCommand command)
        {
            if (!base.Match(command)) return false;
            DeviceInfoResponse deviceInfoResp = As<DeviceInfoResponse>(command); 
            if (deviceInfoResp == null) return false;
   
            if (!Match(this.transactionId, deviceInfoResp.transactionId)) return false;
            if (!Match(this.numberSubDevices, deviceInfoResp.numberSubDevices)) return false;
            if (!Match(this.startIndex, deviceInfoResp.startIndex)) return false;
            if (!Match(this.deviceInfoList, deviceInfoResp.deviceInfoList)) return false;

            return true;
        }

        /// <summary>
        /// Passes the nullable fields rather than the properties, and the list text is null when
        /// the list is unset, so a partly filled command can still be printed.
        /// </summary>
        public override string ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString(GetType().Name);
            s.AddField("transactionId", "0x{0:X8}", this.transactionId);
            s.AddField("numberSubDevices", "{0}", this.numberSubDevices);
            s.AddField("startIndex", "{0}", this.startIndex);
            s.AddField("deviceInfoList", "{0}", DeviceInfoListToString(this.deviceInfoList));
            AddFieldStrings(s, "sequenceNumber");
            return s.ToString();
        }
        /// <summary>
        /// Produces text such as "{ DeviceInfo(ieeeAddress: ..., endpoint: 1, ...) }" with entries
        /// joined by commas; an empty list gives "{  }" and a null list gives null.
        /// </summary>
        private static string DeviceInfoListToString(List<DeviceInfoEntry> deviceInfoList)
        {
            if (deviceInfoList == null)
                return null;
            List<string> list = new List<string>(deviceInfoList.Count);
            foreach (DeviceInfoEntry deviceInfoEntry in deviceInfoList)
            {
                List<string> deviceInfoEntryBuilder = new List<string>();
                deviceInfoEntryBuilder.Add(string.Format(CultureInfo.InvariantCulture, "ieeeAddress: {0}", ULongToIeee(deviceInfoEntry.ieeeAddress)));
                deviceInfoEntryBuilder.Add(string.Format(CultureInfo.InvariantCulture, "endpoint: {0}", deviceInfoEntry.endpoint));
                deviceInfoEntryBuilder.Add(string.Format(CultureInfo.InvariantCulture, "profileId: {0}", deviceInfoEntry.profileId));
                deviceInfoEntryBuilder.Add(string.Format(CultureInfo.InvariantCulture, "deviceId: {0}", deviceInfoEntry.deviceId));
                deviceInfoEntryBuilder.Add(string.Format(CultureInfo.InvariantCulture, "version: {0}", deviceInfoEntry.version));
                deviceInfoEntryBuilder.Add(string.Format(CultureInfo.InvariantCulture, "groupIds: {0}", deviceInfoEntry.groupIds));
                deviceInfoEntryBuilder.Add(string.Format(CultureInfo.InvariantCulture, "sort: {0}", deviceInfoEntry.sort));
                list.Add(string.Format(CultureInfo.InvariantCulture, "DeviceInfo({0})", string.Join(", ", deviceInfoEntryBuilder.ToArray())));
            }
            return "{ " + string.Join(", ", list.ToArray()) + " }";
        }

        /// <summary>
        /// Splits the 64-bit value into eight bytes, most significant first: i = 0 takes the lowest
        /// byte and stores it in the last slot. For 0x0011223344556677 the result is
        /// "00:11:22:33:44:55:66:77".
        /// </summary>
        private static string ULongToIeee(ulong ieee)
        {
            string[] split = new string[8];
            for (int i = 0; i < split.Length; i++)
            {
                split[split.Length - i - 1] = string.Format(CultureInfo.InvariantCulture, "{0:X2}", (ieee >> (8 * i)) & 0xFF);
            }
            return string.Join(":", split);
        }

        /// <summary>
        /// A null list on either side counts as a match. Otherwise the counts must be equal and
        /// every entry of each list must be found in the other through Contains, so order is
        /// ignored and [A, B] matches [B, A]. Repeats are not counted, so with equal lengths [A, A,
        /// B] also matches [A, B, B].
        /// </summary>
        private static bool Match(List<DeviceInfoEntry> a, List<DeviceInfoEntry> b)
        {
            if (a == null || b == null)
                return true;
            if (a.Count != b.Count)
                return false;
            foreach (DeviceInfoEntry entry in a)
            {
                if (!b.Contains(entry))
                    return false;
            }
            foreach (DeviceInfoEntry entry in b)
            {
                if (!a.Contains(entry))
                    return false;
            }
            return true;
        }
    }
}
