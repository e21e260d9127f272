/*
 * Represents the server-to-client Control Area Information response with command id 0x03, which
 * reports one device's addresses, type, status, capability bits and a list of alarm records. A
 * message is either built from nullable field values or read from a received ZclCommand by Parse,
 * which checks the header before it reads the payload in a fixed order. WriteToPayload writes that
 * same order, so the two must change together. Match compares two responses field by field after
 * the base header check, and ToString renders a response for logs.
 */
using System.Collections.Generic;
using System.Globalization;

namespace ZigBee.Zcl.ControlAreaInformationCluster
{
	public class GetQueryDeviceInfoResponse : ZclCommand
	{
		public const byte COMMAND_ID = 0x03;

		/// <summary>
		/// Each field is nullable so an unset value can be told apart from zero; the property
		/// getters read .Value and throw InvalidOperationException while the field is still unset.
		/// </summary>
		private ushort? networkAddress;
		private ulong? ieeeAddress;
		private DeviceType_t? deviceType;
		private DeviceStatus_t? deviceStatus;
		private uint? capabilities;
		/// <summary>
		/// Stays null when the message is built without a list; AlarmList and WriteToPayload then
		/// fail, so set it through the constructor or Parse before writing.
		/// </summary>
		private List<AlarmRecord> alarmList;

		public uint Capabilities
		{
			get { return this.capabilities.Value; }
			set { this.capabilities = value; }
		}

		public ushort NetworkAddress
		{
			get { return this.networkAddress.Value; }
			set { this.networkAddress = value; }
		}

		public ulong IeeeAddress
		{
			get { return this.ieeeAddress.Value; }
			set { this.ieeeAddress = value; }
		}

		public DeviceType_t DeviceType
		{
			get { return this.deviceType.Value; }
			set { this.deviceType = value; }
		}

		public DeviceStatus_t DeviceStatus
		{
			get { return this.deviceStatus.Value; }
			set { this.deviceStatus = value; }
		}

		public AlarmRecord[] AlarmList
		{
			// Returns a copy, so changing the returned array does not change the stored list.
			get { return this.alarmList.ToArray(); }
		}

		public GetQueryDeviceInfoResponse() :
			this(null, null, null, null, null, null, null, null)
		{ }

		public GetQueryDeviceInfoResponse(
			ZclDisableDefaultResponse? disableDefaultResponse,
			byte? sequenceNumber,
			ushort? networkAddress,
			ulong? ieeeAddress,
			DeviceType_t? deviceType,
			DeviceStatus_t? deviceStatus,
			uint? capabilities,
			AlarmRecord[] alarmList) :
			base(
			ZclClusterId.ControlAreaInformation, ZclFrameType.ClusterSpecific, ZclDirection.ServerToClient, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
		{
			this.networkAddress = networkAddress;
			this.ieeeAddress = ieeeAddress;
			this.deviceType = deviceType;
			this.deviceStatus = deviceStatus;
			this.capabilities = capabilities;
			// The array is copied into a new list, so later changes to the caller's array do not
			// reach this message.
			if (alarmList != null)
				this.alarmList = new List<AlarmRecord>(alarmList);
		}

		/// <summary>
		/// Relies on Parse to fill the header and payload fields; it throws MatchHeaderException or
		/// MalformedCommandException rather than leaving a partly read object.
		/// </summary>
		public GetQueryDeviceInfoResponse(ZclCommand command)
		{
			Parse(command);
		}

		public override bool MatchHeader(ZclCommand command)
		{
			if (command.ClusterId != ZclClusterId.ControlAreaInformation) return false; // cluster doesn't match
			if (command.FrameType != ZclFrameType.ClusterSpecific) return false; // frame type doesn't match
			if (command.Direction != ZclDirection.ServerToClient) return false; // direction doesn't match
			if (command.ManufacturerCode != ZclManufacturerCode.None) return false; // manufacturer code doesn't match
			if (command.CommandId != COMMAND_ID) return false; // command doesn't match

			return true;
		}

		public override void Parse(ZclCommand command)
		{
			// first, match the header and be sure we have the right kind of command
			if (!MatchHeader(command))
				throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);

			// only do this after we've matched this specific message
			// (that way, we can construct a partial match via ZclCommand)
			base.Parse(command);

			// parse the payload
			var reader = new PayloadReader(this.Payload);

			try
			{
				// The fixed part of the payload is 16 bytes: network address 2, IEEE address 8,
				// device type 1, device status 1 and capabilities 4.
				this.networkAddress = reader.GetUInt16();
				this.ieeeAddress = reader.GetUInt64();
				// The byte is cast without a range check, so a value outside the enum is kept as a
				// plain number.
				this.deviceType = (DeviceType_t)reader.GetUInt8();
				this.deviceStatus = (DeviceStatus_t)reader.GetUInt8();
				this.capabilities = reader.GetUInt32();
				this.alarmList = new List<AlarmRecord>();
				// The alarm count is a 2-byte prefix followed by 7 bytes per record (code 1,
				// cluster id 2, timestamp 4); with two alarms the whole payload is 16 + 2 + 14 =
				// 32 bytes.
				ushort alarmCount = reader.GetUInt16();
				for (int i = 0; i < alarmCount; i++)
				{
					var alarm = new AlarmRecord();
					alarm.alarmCode = reader.GetUInt8();
					alarm.clusterId = reader.GetUInt16();
					alarm.timeStamp = reader.GetUInt32();
					this.alarmList.Add(alarm);
				}
			}
			catch (EndOfPayloadException ex)
			{
				// A payload shorter than its fields or its alarm count requires ends here,
				// rethrown with the original command and cause attached.
				throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
			}
		}

		public override void WriteToPayload(PayloadWriter writer)
		{
			base.WriteToPayload(writer);

			// Field order and widths mirror Parse exactly; each getter throws if its field was
			// never set.
			writer.AddUInt16(NetworkAddress);
			writer.AddUInt64(IeeeAddress);
			writer.AddUInt8((byte)DeviceType);
			writer.AddUInt8((byte)DeviceStatus);
			writer.AddUInt32(Capabilities);
			var alarms = AlarmList;
			// The count is taken from the list length, so it always matches the number of records
			// that follow.
			writer.AddUInt16((ushort)alarms.Length);
			foreach (var alarm in alarms)
			{
				writer.AddUInt8(alarm.alarmCode);
				writer.AddUInt16(alarm.clusterId);
				writer.AddUInt32(alarm.timeStamp);
			}
		}

		public override bool Match(ZclCommand command)
		{
			if (!base.Match(command))
				return false;

			var that = ZclCommand.As<GetQueryDeviceInfoResponse>(command);
			if (that == null)
				return false;

			if (!ZigBeeCommand.Match(this.networkAddress, that.networkAddress)) return false;
			if (!ZigBeeCommand.Match(this.ieeeAddress, that.ieeeAddress)) return false;
			// The enums are cast to byte? so that the shared nullable comparison can handle them.
			if (!ZigBeeCommand.Match((byte?)this.deviceType, (byte?)that.deviceType)) return false;
			if (!ZigBeeCommand.Match((byte?)this.deviceStatus, (byte?)that.deviceStatus)) return false;
			if (!ZigBeeCommand.Match(this.capabilities, that.capabilities)) return false;
			// Uses the private list overload below rather than ZigBeeCommand.Match.
			if (!Match(this.alarmList, that.alarmList)) return false;

			return true;
		}

		public override string ToString()
		{
			var s = new ZigBeeCommandString(GetType().Name);

			s.AddField("networkAddress", "0x{0:X4}", networkAddress);
			s.AddField("ieeeAddress", "0x{0:X4}", ieeeAddress);
			s.AddField("deviceType", "{0}", deviceType);
			s.AddField("deviceStatus", "{0}", deviceStatus);
			s.AddField("capabilities", "0x{0:X4}", capabilities);
			s.AddField("alarmCount", "{0}", this.alarmList != null ? (object)this.alarmList.Count : null);
			s.AddField("alarmList", "{0}", AlarmListToString(this.alarmList));

			this.AddFieldStrings(s, "sequenceNumber", "disableDefaultResponse");

			return s.ToString();
		}

		/// <summary>
		/// Returns null for a missing list; otherwise it formats each record in hex with the
		/// invariant culture, e.g. code 5, cluster 9 and timestamp 16 give Alarm(alarmCode: 0x05,
		/// clusterId: 0x0009, timeStamp: 0x0010).
		/// </summary>
		private static string AlarmListToString(List<AlarmRecord> alarmList)
		{
			if (alarmList == null)
				return null;

			var alarms = new List<string>(alarmList.Count);
			foreach (var alarm in alarmList)
			{
				var fields = new List<string>();
				fields.Add(string.Format(CultureInfo.InvariantCulture, "alarmCode: 0x{0:X2}", alarm.alarmCode));
				fields.Add(string.Format(CultureInfo.InvariantCulture, "clusterId: 0x{0:X4}", alarm.clusterId));
				fields.Add(string.Format(CultureInfo.InvariantCulture, "timeStamp: 0x{0:X4}", alarm.timeStamp));
				alarms.Add(string.Format(CultureInfo.InvariantCulture, "Alarm({0})", string.Join(", ", fields.ToArray())));
			}

			return "{ " + string.Join(", ", alarms.ToArray()) + " }";
		}

		/// <summary>
		/// A null list on either side counts as a wildcard and matches anything; otherwise both
		/// lists need the same length and equal records in the same order.
		/// </summary>
		private static bool Match(List<AlarmRecord> first, List<AlarmRecord> second)
		{
			if (first == null || second == null)
				return true;

			if (first.Count != second.Count)
				return false;

			for (int i = 0; i < first.Count; i++)
			{
				if (first[i].alarmCode != second[i].alarmCode) return false;
				if (first[i].clusterId != second[i].clusterId) return false;
				if (first[i].timeStamp != second[i].timeStamp) return false;
			}

			return true;
		}

		/// <summary>
		/// One alarm entry as carried in the payload, 7 bytes when written.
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

		public enum DeviceStatus_t
		{
			Present = 0,
			Missing = 1,
			Active = 2,
			Unknown = 3,
		}

		public enum DeviceType_t
		{
			Unknown = 0,
			EndDevice = 1,
			Router = 2,
		}
	}
}
