namespace ZigBee.Zcl.OnOffCluster
{
	/// <summary>
	/// On/Off cluster On command (0x01), client to server, carrying no payload.
	/// </summary>
	public class On : ZclCommand
	{
		public const byte COMMAND_ID = 0x01;

		/// <summary>
		/// Leaves sequence number and disable-default-response null.
		/// </summary>
		public On() :
			this(null, null)
		{ }

		public On(
			byte? sequenceNumber,
			ZclDisableDefaultResponse? disableDefaultResponse) :
			base(
			ZclClusterId.OnOff, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
		{ }

		/// <summary>
		/// Throws MatchHeaderException unless the header matches exactly. Only then is the base
		/// header copied in.
		/// </summary>
		public On(ZclCommand command)
		{
			Parse(command);
		}

		public override bool MatchHeader(ZclCommand command)
		{
			if (command.ClusterId != ZclClusterId.OnOff) return false; // cluster doesn't match
			if (command.FrameType != ZclFrameType.ClusterSpecific) return false; // frame type doesn't match
			if (command.Direction != ZclDirection.ClientToServer) return false; // direction doesn't match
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
		}

		public override string ToString()
		{
			var s = new ZigBeeCommandString(GetType().Name);

			this.AddFieldStrings(s, "sequenceNumber", "disableDefaultResponse");

			return s.ToString();
		}
	}	
}
