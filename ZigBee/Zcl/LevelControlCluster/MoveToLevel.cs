/*
 * Models the Level Control command with ID 0x00, sent client to server with the standard
 * manufacturer code, carrying a target level byte and a 16-bit transition time. The header must
 * agree on cluster, frame type, direction, manufacturer code and ID before the base class parses.
 * The payload fields are then read, and later written, in the order level, then transition time.
 */
namespace ZigBee.Zcl.LevelControlCluster
{
	public class MoveToLevel : ZclCommand
	{
		public const byte COMMAND_ID = 0x00;

        public byte Level
        {
            get { return level.Value; }
            set { level = value; }
        }
        public ushort TransitionTime
        {
            get { return transitionTime.Value; }
            set { transitionTime = value; }
        }

        private byte? level;
        private ushort? transitionTime;

		/// <summary>
		/// Every argument is null, including disableDefaultResponse, since this class has no
		/// constructor that supplies a default for it.
		/// </summary>
		public MoveToLevel()
			: this( null, null, null, null )
		{
		}

        public MoveToLevel(byte? level, ushort? transitionTime, byte? sequenceNumber, ZclDisableDefaultResponse? disableDefaultResponse)
            : base(ZclClusterId.LevelControl, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.Standard, sequenceNumber, COMMAND_ID)
		{
			this.level = level;
			this.transitionTime = transitionTime;
		}

		public MoveToLevel(ZclCommand command) 
		{
			Parse(command);
		}

		public override bool MatchHeader(ZclCommand command)
		{
			if (command.ClusterId != ZclClusterId.LevelControl) return false;
			if (command.FrameType != ZclFrameType.ClusterSpecific) return false;
			if (command.Direction != ZclDirection.ClientToServer) return false;
			if (command.ManufacturerCode != ZclManufacturerCode.Standard) return false;
			if (command.CommandId != COMMAND_ID) return false;
			return true;
		}

		public override void Parse(ZclCommand command)
		{
			if (!MatchHeader(command)) throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
			base.Parse(command);

			// Needs at least 3 payload bytes: 1 for the level and 2 for the transition time.
			PayloadReader reader = new PayloadReader(this.Payload);
			try
			{
                this.level = reader.GetUInt8();
                this.transitionTime = reader.GetUInt16();
			}
			catch (EndOfPayloadException ex)
			{
				throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
			}
		}

		/// <summary>
		/// Throws InvalidOperationException from the property getters if either field is unset.
		/// </summary>
		public override void WriteToPayload(PayloadWriter writer)
		{
			base.WriteToPayload(writer);
            writer.AddUInt8(this.Level);
            writer.AddUInt16(this.TransitionTime);
		}

		public override bool Match(ZclCommand command)
		{
			if (!base.Match(command)) return false;
			MoveToLevel mtl = As<MoveToLevel>(command); 
			if (mtl == null) return false;
			if (!Match(this.level, mtl.level)) return false;
			if (!Match(this.transitionTime, mtl.transitionTime)) return false;
			return true;
		}

        public override string ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString(GetType().Name);
            s.AddField("level", "{0}", level);
            s.AddField("transitionTime", "{0}", transitionTime);
            AddFieldStrings(s, "sequenceNumber", "disableDefaultResponse");
            return s.ToString();
        }
	}
}
