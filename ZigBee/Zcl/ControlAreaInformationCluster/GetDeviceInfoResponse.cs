/*
 * Models the server-to-client Control Area Information reply with command ID 0x01. It carries a
 * device's network and IEEE addresses, type, status, capability bits and a counted list of alarm
 * records. Parse checks the header and then reads the fields from the payload in a fixed order,
 * and WriteToPayload writes them back in that same order, so the two must change together. Every
 * field is nullable, and the property getters fail when a field was never set; WriteToPayload
 * reads through those getters. Match compares each field and then the alarm records position by
 * position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.ControlAreaInformationCluster
{
    /// <summary>
    /// Get Device Info Response Command
    /// </summary>
    public class GetDeviceInfoResponse : ZclCommand
    {
        /// <summary>
        /// Command ID for the Get Device Info Response Command
        /// </summary>
        public const byte COMMAND_ID = 0x01;

        /// <summary>
        /// Each field is nullable so an unset value can be told apart from zero; Parse sets all of
        /// them, while the constructors keep whatever nulls they are given.
        /// </summary>
        private UInt16? networkAddress;
        private UInt64? ieeeAddress;
        private DeviceType_t? deviceType;
        private DeviceStatus_t? deviceStatus;
        private UInt32? capabilities;
        /// <summary>
        /// Left null when the constructor receives a null array, in which case AlarmList and
        /// WriteToPayload throw NullReferenceException; Parse always assigns a list, which is empty
        /// when the count read is zero.
        /// </summary>
        private List<AlarmRecord> alarmList;

        #region Properties

        public UInt32 Capabilities {
            get { return capabilities.Value; }
            set { capabilities = value; }
        }

        public UInt16 NetworkAddress
        {
            get { return networkAddress.Value; }
            set { networkAddress = value; }
        }

        public UInt64 IeeeAddress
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
            get
            {
                // ToArray returns a new array, so changes to the returned array do not reach the
                // stored list.
                return alarmList.ToArray();
            }
        }

        #endregion

        /// <summary>
        /// Empty constructor...
        /// </summary>
        public GetDeviceInfoResponse() : this(null, null, null, null, null, null, null, null)
        {
        }

        /// <summary>
        /// Constructor with properties
        /// </summary>
        public GetDeviceInfoResponse(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, UInt16? networkAddress, UInt64? ieeeAddress, DeviceType_t? deviceType, DeviceStatus_t? deviceStatus, UInt32? capabilities, AlarmRecord[] alarmList)
            : base(ZclClusterId.ControlAreaInformation, ZclFrameType.ClusterSpecific, ZclDirection.ServerToClient, disableDefaultResponse,
                  ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
            this.networkAddress = networkAddress;
            this.ieeeAddress = ieeeAddress;
            this.deviceType = deviceType;
            this.deviceStatus = deviceStatus;
            this.capabilities = capabilities;
            if (alarmList != null)
            {
                // The array is copied into a new list, so later changes to the caller's array do
                // not affect this command.
                this.alarmList = new List<AlarmRecord>(alarmList);
            }
        }

        /// <summary>
        /// Constructor with ZclCommand
        /// </summary>
        public GetDeviceInfoResponse(ZclCommand command)
        {
            Parse(command);
        }

        #region Methods         

        /// <summary>
        /// Member values match the byte read and written on the wire; a byte with no named member,
        /// such as 5, still casts and is kept as that number.
        /// </summary>
        public enum DeviceType_t : int
        {
            Unknown = 0,
            EndDevice = 1,
            Router = 2
        }

        public enum DeviceStatus_t : int
        {
            Present = 0,
            Missing = 1,
            Active = 2,
            Unknown = 3
        }

        /// <summary>
        /// Each record takes 7 payload bytes: 1 for alarmCode, 2 for clusterId and 4 for timeStamp.
        /// </summary>
        public struct AlarmRecord
        {
            public byte alarmCode;
            public UInt16 clusterId;
            public UInt32 timeStamp;

            public AlarmRecord(byte alarmCode, UInt16 clusterId, UInt32 timeStamp) 
            {
                this.alarmCode = alarmCode;
                this.clusterId = clusterId;
                this.timeStamp = timeStamp;
            }

        }

        public override bool MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.ControlAreaInformation)
            {
                return false;
            }

            if (command.FrameType != ZclFrameType.ClusterSpecific)
            {
                return false;
            }

            // The direction is what separates this reply from GetDeviceInfo, which uses the same
            // command ID 0x01 from client to server.
            if (command.Direction != ZclDirection.ServerToClient)
            {
                return false;
            }

            if (command.ManufacturerCode != ZclManufacturerCode.None)
            {
                return false;
            }

            if (command.CommandId != COMMAND_ID)
            {
                return false;
            }

            return true;
        }

        public override void Parse(ZclCommand command)
        {
            if (!MatchHeader(command))
            {
                throw new MatchHeaderException(String.Format("Not a {0} command", this.GetType().Name), command);
            }

            base.Parse(command);
            PayloadReader reader = new PayloadReader(this.Payload);
            try
            {
                // The fixed part is 2+8+1+1+4+2 = 18 bytes, followed by 7 bytes per alarm; for
                // example, two alarms give 18+14 = 32 bytes.
                this.networkAddress = reader.GetUInt16();
                this.ieeeAddress = reader.GetUInt64();
                this.deviceType = (DeviceType_t)reader.GetUInt8();
                this.deviceStatus = (DeviceStatus_t)reader.GetUInt8();
                this.capabilities = reader.GetUInt32();
                this.alarmList = new List<AlarmRecord>();
                // The 16-bit count limits the list to 65535 records; if the payload holds fewer
                // records than the count says, a read inside the loop runs past the end and is
                // caught below.
                UInt16 alarmListCount = reader.GetUInt16();
                for( int i = 0; i < alarmListCount; i++ ){
                    AlarmRecord alarm = new AlarmRecord();
                    alarm.alarmCode = reader.GetUInt8();
                    alarm.clusterId = reader.GetUInt16();
                    alarm.timeStamp = reader.GetUInt32();
                    this.alarmList.Add( alarm );
                }
            }
            catch (ZigBee.EndOfPayloadException e)
            {
                // Fields assigned before the failing read keep their values, but the exception
                // still leaves Parse and any constructor that called it.
                throw new MalformedCommandException(String.Format("Malformed {0} command", this.GetType().Name), command, e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // The properties are read here instead of the fields, so an unset value throws
            // InvalidOperationException rather than being written as zero.
            writer.AddUInt16(this.NetworkAddress);
            writer.AddUInt64(this.IeeeAddress);
            writer.AddUInt8((byte)this.DeviceType);
            writer.AddUInt8((byte)this.DeviceStatus);
            writer.AddUInt32(this.Capabilities);
            // The copy is taken once, so the count written and the records written both come from
            // the same snapshot.
            AlarmRecord[] alarmList = this.AlarmList;
            writer.AddUInt16( (UInt16) alarmList.Length );
            foreach( AlarmRecord alarm in alarmList ){
                writer.AddUInt8( alarm.alarmCode );
                writer.AddUInt16( alarm.clusterId );
                writer.AddUInt32( alarm.timeStamp );
            }
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command))
            {
                return false;
            }

            GetDeviceInfoResponse other = ZclCommand.As<GetDeviceInfoResponse>(command);
            if (other == null)
            {
                return false;
            }

            if (!ZigBee.ZigBeeCommand.Match(this.networkAddress, other.networkAddress))
            {
                return false;
            }

            if (!ZigBee.ZigBeeCommand.Match(this.ieeeAddress, other.ieeeAddress))
            {
                return false;
            }

            // Both enums are cast to byte? so they can go through the same comparison helper as
            // the other byte-sized fields.
            if (!ZigBee.ZigBeeCommand.Match((byte?)this.deviceType, (byte?)other.deviceType))
            {
                return false;
            }

            if (!ZigBee.ZigBeeCommand.Match((byte?)this.deviceStatus, (byte?)other.deviceStatus))
            {
                return false;
            }

            if (!ZigBee.ZigBeeCommand.Match(this.capabilities, other.capabilities))
            {
                return false;
            }

            // This calls the private static overload below, which treats a null list on either
            // side as a match.
            if (!Match(alarmList, other.alarmList))
            {
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString result = new ZigBeeCommandString(GetType().Name);
            result.AddField("networkAddress", "0x{0:X4}", this.networkAddress);
            result.AddField("ieeeAddress", "0x{0:X4}", this.ieeeAddress);
            result.AddField("deviceType", "{0}", this.deviceType);
            result.AddField("deviceStatus", "{0}", this.deviceStatus);
            result.AddField("capabilities", "0x{0:X4}", this.capabilities);
            // The count is boxed as object so the conditional can produce null when no list is
            // set.
            result.AddField("alarmCount", "{0}", this.alarmList != null ? (object)this.alarmList.Count : null);
            result.AddField("alarmList", "{0}", AlarmListToString(this.alarmList));
            this.AddFieldStrings(result, "sequenceNumber", "disableDefaultResponse");
            return result.ToString();
        }

        /// <summary>
        /// Returns null for an unset list and "{  }" for an empty one; one alarm with code 0x05,
        /// cluster 0x0006 and timestamp 0x10 gives "{ Alarm(alarmCode: 0x05, clusterId: 0x0006,
        /// timeStamp: 0x0010) }".
        /// </summary>
        private static String AlarmListToString(List<AlarmRecord> alarmList)
        {
            if (alarmList == null)
            {
                return null;
            }

            List<String> result = new List<string>(alarmList.Count);
            foreach (AlarmRecord alarm in alarmList)
            {
                List<String> subresult = new List<String>();
                // InvariantCulture keeps the output independent of the current thread's culture.
                subresult.Add( String.Format(CultureInfo.InvariantCulture, "alarmCode: 0x{0:X2}", alarm.alarmCode ) );
                subresult.Add( String.Format(CultureInfo.InvariantCulture, "clusterId: 0x{0:X4}", alarm.clusterId ) );
                subresult.Add( String.Format(CultureInfo.InvariantCulture, "timeStamp: 0x{0:X4}", alarm.timeStamp ) );
                result.Add( String.Format(CultureInfo.InvariantCulture, "Alarm({0})", String.Join(", ", subresult.ToArray())) );
            }
            return "{ " + String.Join(", ", result.ToArray()) + " }";
        }

        /// <summary>
        /// Order matters: lists match only with equal counts and equal alarmCode, clusterId and
        /// timeStamp at every index, so the same records in a different order do not match.
        /// </summary>
        private static bool Match(List<AlarmRecord> a, List<AlarmRecord> b)
        {
            if (a == null || b == null)
            {
                return true;
            }

            if (a.Count != b.Count)
            {
                return false;
            }

            for (int i = 0; i < a.Count; i++)
            {
                if (a[i].alarmCode != b[i].alarmCode)
            {
                return false;
            }
            if (a[i].clusterId != b[i].clusterId)
            {
                return false;
            }
            if (a[i].timeStamp != b[i].timeStamp)
            {
                return false;
            }
            }
            return true;
        }
        #endregion
    }
}
