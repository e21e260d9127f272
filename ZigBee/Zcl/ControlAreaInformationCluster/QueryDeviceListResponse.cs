/*
 * Represents the server-to-client Control Area Information response with command id 0x02, which
 * carries a one-byte count followed by that many two-byte network addresses. It follows the same
 * build, Parse, WriteToPayload, Match and ToString pattern: Parse validates the header before it
 * reads the payload, and WriteToPayload must keep the field order that Parse expects.
 */
using System.Collections.Generic;
using System.Globalization;

namespace ZigBee.Zcl.ControlAreaInformationCluster
{
	public class QueryDeviceListResponse : ZclCommand
	{
		public const byte COMMAND_ID = 0x02;

		/// <summary>
		/// The count is stored apart from the list and is not derived from it.
		/// </summary>
		byte? listCount;
		private List<ushort> nwkAddressList;

		public byte ListCount
		{
			get { return this.listCount.Value; }
			set { this.listCount = value; }
		}

		public ushort[] NwkAddressList
		{
			// Throws while the list is null, which is the case after the parameterless
			// constructor; the returned array is a copy.
			get { return this.nwkAddressList.ToArray(); }
		}

		public QueryDeviceListResponse() :
			this(null, null, null, null)
		{ }

		public QueryDeviceListResponse(
			ZclDisableDefaultResponse? disableDefaultResponse,
			byte? sequenceNumber,
			byte? listCount,
			ushort[] nwkList) :
			base(
			ZclClusterId.ControlAreaInformation, ZclFrameType.ClusterSpecific, ZclDirection.ServerToClient, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
		{
			this.listCount = listCount;
			if (nwkList != null)
				this.nwkAddressList = new List<ushort>(nwkList);
		}

		public QueryDeviceListResponse(ZclCommand command)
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
				this.listCount = reader.GetUInt8();
				this.nwkAddressList = new List<ushort>();
				// The one-byte count caps the list at 255 entries; with a count of 3 the reader
				// needs 1 + 3 × 2 = 7 payload bytes, or EndOfPayloadException is raised and
				// rethrown below.
				for (int i = 0; i < this.listCount; i++)
					this.nwkAddressList.Add(reader.GetUInt16());
			}
			catch (EndOfPayloadException ex)
			{
				throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
			}
		}

		public override void WriteToPayload(PayloadWriter writer)
		{
			base.WriteToPayload(writer);

			// ListCount is written as stored rather than taken from the list length, so the two
			// must agree, or Parse on the receiving side reads a different number of addresses
			// than were written.
			writer.AddUInt8(this.ListCount);
			foreach (var nwkAddress in this.NwkAddressList)
				writer.AddUInt16(nwkAddress);
		}

		public override bool Match(ZclCommand command)
		{
			if (!base.Match(command))
				return false;

			var that = ZclCommand.As<QueryDeviceListResponse>(command);
			if (that == null)
				return false;

			if (!ZigBeeCommand.Match(this.listCount, that.listCount)) return false;
			if (!Match(this.nwkAddressList, that.nwkAddressList)) return false;

			return true;
		}

		public override string ToString()
		{
			var s = new ZigBeeCommandString(GetType().Name);

			s.AddField("count", "{0}", listCount);
			s.AddField("nwkList", "{0}", NwkListToString(nwkAddressList));

			this.AddFieldStrings(s, "sequenceNumber", "disableDefaultResponse");

			return s.ToString();
		}

		private static string NwkListToString(List<ushort> nwkList)
		{
			if (nwkList == null)
				return null;

			var entries = new List<string>(nwkList.Count);
			foreach (var nwkAddress in nwkList)
				entries.Add(string.Format(CultureInfo.InvariantCulture, "nwkAddress: 0x{0:X4}", nwkAddress));

			return "{ " + string.Join(", ", entries.ToArray()) + " }";
		}

		/// <summary>
		/// A null list on either side matches; otherwise the lengths and every address, in order,
		/// must be equal.
		/// </summary>
		private static bool Match(List<ushort> first, List<ushort> second)
		{
			if (first == null || second == null)
				return true;

			if (first.Count != second.Count)
				return false;

			for (int i = 0; i < first.Count; i++)
			{
				if (first[i] != second[i]) return false;
			}

			return true;
		}
	}
}
