/*
 * Models a Scenes cluster command, ID 0x43, sent client to server with the standard manufacturer
 * code, that carries no payload fields of its own. Parsing only checks the header and then hands
 * over to the base class, and writing only writes the base part. Matching succeeds when the base
 * match does and the command is of this type.
 */
namespace ZigBee.Zcl.ScenesCluster
{
	/// <summary>
	/// Represents the RestoreDefaultScenes command.
	/// </summary>
	public class RestoreDefaultScenes : ZclCommand
	{
		public const byte COMMAND_ID = 0x43;

		/// <summary>
		/// Passes null for both values, so the DefaultResponseEnabled default of the one-argument
		/// constructor does not apply here.
		/// </summary>
		public RestoreDefaultScenes()
			: this(null, null)
		{
		}

        public RestoreDefaultScenes(byte? sequenceNumber)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber)
        {
        }

        public RestoreDefaultScenes(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber)
			: base(ZclClusterId.Scenes, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.Standard, sequenceNumber, COMMAND_ID)
		{
		}

		public RestoreDefaultScenes(ZclCommand command) 
		{
			Parse(command);
		}

		public override bool MatchHeader(ZclCommand command)
		{
			if (command.ClusterId != ZclClusterId.Scenes) return false;
			if (command.FrameType != ZclFrameType.ClusterSpecific) return false;
			if (command.Direction != ZclDirection.ClientToServer) return false;
			if (command.ManufacturerCode != ZclManufacturerCode.Standard) return false;
			if (command.CommandId != COMMAND_ID) return false;
			return true;
		}

		public override void Parse(ZclCommand command)
		{
			// The header is checked before base.Parse, so a different command is rejected with
			// MatchHeaderException; this class reads no payload bytes itself.
			if (!MatchHeader(command)) throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
			base.Parse(command);
		}

		public override void WriteToPayload(PayloadWriter writer)
		{
			base.WriteToPayload(writer);
		}

		public override bool Match(ZclCommand command)
		{
			if (!base.Match(command)) return false;
			RestoreDefaultScenes gds = As<RestoreDefaultScenes>(command); 
			if (gds == null) return false;
			return true;
		}

        public override string ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString(GetType().Name);
            AddFieldStrings(s, "sequenceNumber", "disableDefaultResponse");
            return s.ToString();
        }
	}
}
