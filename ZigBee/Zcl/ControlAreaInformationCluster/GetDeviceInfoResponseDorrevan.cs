/*
 * Represents the server-to-client reply, command 0x01 of the ControlAreaInformation cluster,
 * carrying one device's network address, IEEE address, type, status and a list of alarm records.
 * Values come from the constructor arguments or from Parse. Parse checks the header with
 * MatchHeader, lets the base class parse the common part, then reads the payload fields in a fixed
 * order. WriteToPayload emits the same fields in that same order, so the two must be changed
 * together. Match compares field by field against another command, and ToString formats the fields
 * for logging.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZigBee.Zcl.ControlAreaInformationCluster
{
    public class GetDeviceInfoResponseDorrevan : ZclCommand
    {
        public const byte COMMAND_ID = 0x01;

        /// <summary>
        /// Each field is nullable so an unset value can be told apart from zero; the matching
        /// property getter reads .Value and throws InvalidOperationException while the field is
        /// still null.
        /// </summary>
        private ushort? networkAddress;
        private ulong? ieeeAddress;
        private DeviceType_t? deviceType;
        private DeviceStatus_t? deviceStatus;
        /// <summary>
        /// Stays null until the constructor or Parse fills it; AlarmList returns a fresh array from
        /// ToArray each time, so changing that array does not change the command.
        /// </summary>
        private List<AlarmRecord> alarmList;

        public ushort NetworkAddress
        {
            get { return networkAddress.Value; }
            set { networkAddress = value; }
        }
        public ulong IeeeAddress
        {
            get { return ieeeAddress.Value; }
            set { ieeeAddress = value; }
        }
        public DeviceType_t DeviceType
        {
            get { return deviceType.Value; }
            set { deviceType = value; }
        }
        public DeviceStatus_t DeviceStatus
        {
            get { return deviceStatus.Value; }
            set { deviceStatus = value; }
        }
        public AlarmRecord[] AlarmList
        {
            get { return alarmList.ToArray(); }
        }

        /// <summary>
        /// Parse casts the raw byte to this enum, so a byte with no named member, such as 5, is
        /// kept as that number rather than rejected.
        /// </summary>
        public enum DeviceType_t
        {
            Unknown = 0,
            EndDevice = 1,
            Router = 2,
        }

        public enum DeviceStatus_t
        {
            Present = 0,
            Missing = 1,
            Active = 2,
            Unknown = 3,
        }

        /// <summary>
        /// One alarm entry, taking 7 bytes on the wire: alarm code (1), cluster id (2) and time
        /// stamp (4), in that order.
        /// </summary>
        public struct AlarmRecord
        {
            public byte alarmCode;
            public ushort clusterId;
            public uint timeStamp;

            public AlarmRecord(byte alarmCode, ushort clusterId, uint timeStamp)
            {
                this.alarmCode = alarmCode;
                this.clusterId = clusterId;
                this.timeStamp = timeStamp;
            }
        }

        /// <summary>
        /// Every field stays null, so the properties must be set before WriteToPayload; the alarm
        /// list has no setter and stays null when built this way.
        /// </summary>
        public GetDeviceInfoResponseDorrevan()
            : this(default(ZclDisableDefaultResponse?), default(byte?), default(ushort?), default(ulong?), default(DeviceType_t?), default(DeviceStatus_t?), default(AlarmRecord[]))
        {
        }

        public GetDeviceInfoResponseDorrevan(
            ZclDisableDefaultResponse? disableDefaultResponse,
            byte? sequenceNumber,
            ushort? networkAddress,
            ulong? ieeeAddress,
            DeviceType_t? deviceType,
            DeviceStatus_t? deviceStatus,
            AlarmRecord[] alarmList
        ) : base(ZclClusterId.ControlAreaInformation, ZclFrameType.ClusterSpecific, ZclDirection.ServerToClient, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
            this.networkAddress = networkAddress;
            this.ieeeAddress = ieeeAddress;
            this.deviceType = deviceType;
            this.deviceStatus = deviceStatus;
            // The array is copied into a new list, so later changes to the caller's array do not
            // reach this command; a null array leaves the list null.
            if (alarmList != null) {
                this.alarmList = new List<AlarmRecord>(alarmList);
            }
        }

        /// <summary>
        /// Throws MatchHeaderException for another command's header and MalformedCommandException
        /// for a payload that ends too early.
        /// </summary>
        public GetDeviceInfoResponseDorrevan(ZclCommand command)
        {
            Parse(command);
        }

        public override bool MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.ControlAreaInformation) {
                return false;
            }
            if (command.FrameType != ZclFrameType.ClusterSpecific) {
                return false;
            }
            if (command.Direction != ZclDirection.ServerToClient) {
                return false;
            }
            if (command.ManufacturerCode != ZclManufacturerCode.None) {
                return false;
            }
            if (command.CommandId != COMMAND_ID) {
                return false;
            }

            return true;
        }

        public override void Parse(ZclCommand command)
        {
            // The header is checked before base.Parse, so a command of another type is rejected
            // before any of its data is parsed into this object.
            if (!MatchHeader(command)) {
                throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
            }
            base.Parse(command);

            // Payload layout: network address 2 bytes, IEEE address 8, device type 1, device
            // status 1, alarm count 2, then count records of 7 bytes each; with two alarms the
            // payload is 2+8+1+1+2+14 = 28 bytes.
            var reader = new PayloadReader(Payload);
            try {
                networkAddress = reader.GetUInt16();
                ieeeAddress = reader.GetUInt64();
                deviceType = (DeviceType_t)reader.GetUInt8();
                deviceStatus = (DeviceStatus_t)reader.GetUInt8();
                alarmList = new List<AlarmRecord>();
                var alarmCount = reader.GetUInt16();
                for (var i = 0; i < alarmCount; i++) {
                    AlarmRecord item;
                    item.alarmCode = reader.GetUInt8();
                    item.clusterId = reader.GetUInt16();
                    item.timeStamp = reader.GetUInt32();
                    alarmList.Add(item);
                }
            } catch (EndOfPayloadException exception) {
                // A payload that ends before all fields are read becomes MalformedCommandException
                // with the read error kept as inner exception; fields read before the end keep
                // their new values.
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, exception);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            writer.AddUInt16(NetworkAddress);
            writer.AddUInt64(IeeeAddress);
            writer.AddUInt8((byte)DeviceType);
            writer.AddUInt8((byte)DeviceStatus);
            // Reading AlarmList needs the list to be set, and the count is written as 16 bits, so
            // the list must hold at most 65535 records for the count to match the records written.
            var alarmList = AlarmList;
            writer.AddUInt16((ushort)alarmList.Length);
            foreach (var alarmRecord in alarmList) {
                writer.AddUInt8(alarmRecord.alarmCode);
                writer.AddUInt16(alarmRecord.clusterId);
                writer.AddUInt32(alarmRecord.timeStamp);
            }
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) {
                return false;
            }
            var other = As<GetDeviceInfoResponseDorrevan>(command);
            if (other == null) {
                return false;
            }

            if (!Match(networkAddress, other.networkAddress)) {
                return false;
            }
            if (!Match(ieeeAddress, other.ieeeAddress)) {
                return false;
            }
            // Enum fields are compared as their byte values.
            if (!Match((byte?)deviceType, (byte?)other.deviceType)) {
                return false;
            }
            if (!Match((byte?)deviceStatus, (byte?)other.deviceStatus)) {
                return false;
            }
            // Uses the list overload below, where a null list on either side counts as a match.
            if (!Match(alarmList, other.alarmList)) {
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            var builder = new ZigBeeCommandString(GetType().Name);
            builder.AddField("networkAddress", "0x{0:X4}", networkAddress);
            builder.AddField("ieeeAddress", "0x{0:X4}", ieeeAddress);
            builder.AddField("deviceType", "{0}", deviceType);
            builder.AddField("deviceStatus", "{0}", deviceStatus);
            builder.AddField("alarmCount", "{0}", alarmList == null ? (int?)null : alarmList.Count);
            builder.AddField("alarmList", "{0}", AlarmListToString(alarmList));
            AddFieldStrings(builder, "sequenceNumber", "disableDefaultResponse");
            return builder.ToString();
        }

        /// <summary>
        /// Formats each alarm with invariant culture and joins them inside braces; a record (1,
        /// 0x0006, 0x10) gives "{ Alarm(alarmCode: 0x01, clusterId: 0x0006, timeStamp: 0x0010) }",
        /// and a null list gives null.
        /// </summary>
        private static string AlarmListToString(List<AlarmRecord> alarmList)
        {
            if (alarmList == null) {
                return null;
            }
            var alarms = new List<string>(alarmList.Count);
            foreach (var alarm in alarmList) {
                var fields = new List<string>();
                fields.Add(string.Format(CultureInfo.InvariantCulture, "alarmCode: 0x{0:X2}", alarm.alarmCode));
                fields.Add(string.Format(CultureInfo.InvariantCulture, "clusterId: 0x{0:X4}", alarm.clusterId));
                fields.Add(string.Format(CultureInfo.InvariantCulture, "timeStamp: 0x{0:X4}", alarm.timeStamp));
                alarms.Add(string.Format(CultureInfo.InvariantCulture, "Alarm({0})", string.Join(", ", fields.ToArray())));
            }
            return "{ " + string.Join(", ", alarms.ToArray()) + " }";
        }

        /// <summary>
        /// Null on either side counts as a match, so an unset list acts as a wildcard; otherwise
        /// both lists must have the same length and equal records in the same order.
        /// </summary>
        private static bool Match(List<AlarmRecord> a, List<AlarmRecord> b)
        {
            if (a == null || b == null) {
                return true;
            }
            if (a.Count != b.Count) {
                return false;
            }
            for (var index = 0; index < a.Count; index++) {
                if (a[index].alarmCode != b[index].alarmCode) {
                    return false;
                }
                if (a[index].clusterId != b[index].clusterId) {
                    return false;
                }
                if (a[index].timeStamp != b[index].timeStamp) {
                    return false;
                }
            }
            return true;
        }
    }
}
