/*
 * Models the client-to-server command 0x02 of the ControlAreaInformation cluster, whose payload is
 * one 32-bit capabilities value. Parse runs only after MatchHeader accepts the header, and it
 * reads four bytes. WriteToPayload writes the same four bytes after the base header. Match and
 * ToString work on the nullable field, so an unset value still compares and prints.
 */
using System;

namespace ZigBee.Zcl.ControlAreaInformationCluster
{
	public class QueryDeviceList: ZclCommand
	{
		public const byte COMMAND_ID = 0x02;
		
		/// <summary>
		/// Null until set; the Capabilities getter throws InvalidOperationException while it is
		/// null, and WriteToPayload reads through that getter.
		/// </summary>
		private uint? capabilities;

		public uint Capabilities { 
			get { return capabilities.Value; }
		}

		public QueryDeviceList()
			: this(null, null, null)
		{ }

		/// <summary>
		/// Shorthand that sets DefaultResponseEnabled.
		/// </summary>
		public QueryDeviceList(byte? sequenceNumber, uint? capabilities)
			: this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, capabilities)
		{ }

		public QueryDeviceList(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, uint? capabilities)
			: base(ZclClusterId.ControlAreaInformation, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
		{
			this.capabilities = capabilities;
		}

		/// <summary>
		/// Parse throws MatchHeaderException on a foreign header and MalformedCommandException on a
		/// short payload.
		/// </summary>
		public QueryDeviceList(ZclCommand command)
		{
			Parse(command);
		}

		public override bool MatchHeader(ZclCommand command)
		{
			if (command.ClusterId != ZclClusterId.ControlAreaInformation)
				return false;

			if (command.FrameType != ZclFrameType.ClusterSpecific)
				return false;

			if (command.Direction != ZclDirection.ClientToServer)
				return false;

			if (command.ManufacturerCode != ZclManufacturerCode.None)
				return false;

			if (command.CommandId != COMMAND_ID)
				return false;

			return true;
		}

		public override void Parse(ZclCommand command)
		{
			if (!MatchHeader(command))
				throw new MatchHeaderException(String.Format("Not a {0} command", this.GetType().Name), command);

			base.Parse(command);

			PayloadReader reader = new PayloadReader(Payload);
			try
			{
				// Reads exactly four bytes; fewer raises EndOfPayloadException, which becomes
				// MalformedCommandException below.
				capabilities = reader.GetUInt32();
			}
			catch (EndOfPayloadException ex)
			{
				throw new MalformedCommandException(String.Format("Malformed {0} command", this.GetType().Name), command, ex);
			}
		}

		public override void WriteToPayload(PayloadWriter writer)
		{
			base.WriteToPayload(writer);

			writer.AddUInt32(Capabilities);
		}

		public override bool Match(ZclCommand command)
		{
			if (!base.Match(command))
				return false;
		
			// A null from As makes the match fail.
			QueryDeviceList other = As<QueryDeviceList>(command);
			if(other == null)
				return false;

			if (!Match(this.capabilities, other.capabilities))
				return false;
	
			return true;
		}

		public override string ToString()
		{
			ZigBeeCommandString s = new ZigBeeCommandString(this.GetType().Name);
			// X4 is only a minimum width: 0x0300 prints as "0x0300", but 0x10000 prints as
			// "0x10000". An unset value prints as "?".
			s.AddField("capabilities", "0x{0:X4}", capabilities);
			AddFieldStrings(s, "sequenceNumber", "disableDefaultResponse");

			return s.ToString();
		}
	}
}
