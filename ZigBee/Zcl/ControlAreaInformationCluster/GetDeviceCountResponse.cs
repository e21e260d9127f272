/*
 * Models the server-to-client command 0x00 of the ControlAreaInformation cluster, whose payload is
 * a single device-count byte. A received ZclCommand is checked by MatchHeader, then Parse reads
 * the byte; WriteToPayload writes the header through the base class and then the byte. Match
 * compares the header through the base class, then the count; ToString prints the count and the
 * inherited fields.
 */
using System;

namespace ZigBee.Zcl.ControlAreaInformationCluster
{
	public class GetDeviceCountResponse: ZclCommand
	{
		public const byte COMMAND_ID = 0x00;
		
		/// <summary>
		/// Stays null until a constructor or Parse sets it; the DeviceCount getter throws
		/// InvalidOperationException while it is null.
		/// </summary>
		private byte? deviceCount;

		public byte DeviceCount { 
			get { return deviceCount.Value; }
		}

		public GetDeviceCountResponse()
			: this(null, null, null)
		{ }

		public GetDeviceCountResponse(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, byte? deviceCount)
			: base(ZclClusterId.ControlAreaInformation, ZclFrameType.ClusterSpecific, ZclDirection.ServerToClient, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
		{
			this.deviceCount = deviceCount;
		}

		/// <summary>
		/// Throws MatchHeaderException if the command has another header, and
		/// MalformedCommandException if its payload is too short.
		/// </summary>
		public GetDeviceCountResponse(ZclCommand command)
		{
			Parse(command);
		}

		public override bool MatchHeader(ZclCommand command)
		{
			if (command.ClusterId != ZclClusterId.ControlAreaInformation)
				return false;

			if (command.FrameType != ZclFrameType.ClusterSpecific)
				return false;

			if (command.Direction != ZclDirection.ServerToClient)
				return false;

			if (command.ManufacturerCode != ZclManufacturerCode.None)
				return false;

			if (command.CommandId != COMMAND_ID)
				return false;

			return true;
		}

		public override void Parse(ZclCommand command)
		{
			// The header is checked before base.Parse, so a command with another cluster,
			// direction, manufacturer code or id is refused before any of it is read.
			if (!MatchHeader(command))
				throw new MatchHeaderException(String.Format("Not a {0} command", this.GetType().Name), command);

			base.Parse(command);

			PayloadReader reader = new PayloadReader(Payload);
			try
			{
				// An empty payload ends here with EndOfPayloadException, which the catch below
				// rewraps with the command attached.
				deviceCount = reader.GetUInt8();
			}
			catch (EndOfPayloadException ex)
			{
				throw new MalformedCommandException(String.Format("Malformed {0} command", this.GetType().Name), command, ex);
			}
		}

		public override void WriteToPayload(PayloadWriter writer)
		{
			base.WriteToPayload(writer);

			// Reading DeviceCount throws if the count was never set, so the count must be given
			// before serialising.
			writer.AddUInt8(DeviceCount);
		}

		public override bool Match(ZclCommand command)
		{
			if (!base.Match(command))
				return false;
		
			// A null from As ends the match as false.
			GetDeviceCountResponse other = As<GetDeviceCountResponse>(command);
			if(other == null)
				return false;

			if (!Match(this.deviceCount, other.deviceCount))
				return false;
	
			return true;
		}

		public override string ToString()
		{
			ZigBeeCommandString s = new ZigBeeCommandString(this.GetType().Name);
			// An unset count is boxed as null, and AddField prints it as "?".
			s.AddField("deviceCount", "{0}", deviceCount);
			AddFieldStrings(s, "sequenceNumber", "disableDefaultResponse");

			return s.ToString();
		}
	}
}
