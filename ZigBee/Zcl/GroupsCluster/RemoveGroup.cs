namespace ZigBee.Zcl.GroupsCluster
{
	/// <summary>
	/// Groups cluster Remove Group command, sent client to server, carrying only a 16-bit group ID.
	/// </summary>
	public class RemoveGroup : ZclCommand
	{
		public const byte COMMAND_ID = 0x03;

		private ushort? groupId;

		public ushort GroupId
		{
			// Throws if the group ID was never set or parsed.
			get { return this.groupId.Value; }
			set { this.groupId = value; }
		}

		public RemoveGroup() :
			this(null, null, null)
		{ }

		public RemoveGroup(
			byte? sequenceNumber,
			ushort? groupId) :
			this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, groupId)
		{ }

		public RemoveGroup(ZclDisableDefaultResponse? disableDefaultResponse,
			byte? sequenceNumber,
			ushort? groupId) :
			base(
			ZclClusterId.Groups, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
		{
			// A null group ID leaves the command unencodable until GroupId is set.
			this.groupId = groupId;
		}

		public RemoveGroup(ZclCommand command)
		{
			Parse(command);
		}

		public override bool MatchHeader(ZclCommand command)
		{
			if (command.ClusterId != ZclClusterId.Groups) return false; // cluster doesn't match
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

			// parse the payload
			var reader = new PayloadReader(this.Payload);

			try
			{
				// The payload must hold at least two bytes, and a shorter one is reported as a
				// malformed command. Any bytes after the ID are not read.
				this.groupId = reader.GetUInt16();
			}
			catch (EndOfPayloadException ex)
			{
				throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
			}
		}

		public override void WriteToPayload(PayloadWriter writer)
		{
			base.WriteToPayload(writer);

			// Writes only the ID, after the base fields, mirroring what Parse reads.
			writer.AddUInt16(GroupId);
		}

		public override bool Match(ZclCommand command)
		{
			if (!base.Match(command))
				return false;

			var that = ZclCommand.As<RemoveGroup>(command);
			if (that == null)
				return false;

			if (!ZigBeeCommand.Match(this.groupId, that.groupId)) return false;

			return true;
		}

		public override string ToString()
		{
			var s = new ZigBeeCommandString(GetType().Name);

			s.AddField("groupId", "{0}", groupId);

			this.AddFieldStrings(s, "sequenceNumber", "disableDefaultResponse");

			return s.ToString();
		}
	}
}
