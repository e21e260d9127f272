using System.Linq;

namespace ZigBee.Zcl.ScenesCluster
{
	/// <summary>
	/// StoreSceneResponse command.
	/// </summary>
	public class StoreSceneResponse : ZclCommand
	{
		#region Constants

		/// <summary>
		/// Command identifier.
		/// </summary>
		public const byte COMMAND_ID = 0x04;

		#endregion

		#region Fields

		/// <summary>
		/// Each field stays null until set or parsed; reading its property then throws
		/// InvalidOperationException.
		/// </summary>
		private byte? status;
		private ushort? groupId;
		private byte? sceneId;

		#endregion

		#region Properties

		/// <summary>
		/// Status.
		/// </summary>
		public byte Status
		{
			get { return status.Value; }
			set { status = value; }
		}

		/// <summary>
		/// GroupId.
		/// </summary>
		public ushort GroupId
		{
			get { return groupId.Value; }
			set { groupId = value; }
		}

		/// <summary>
		/// SceneId.
		/// </summary>
		public byte SceneId
		{
			get { return sceneId.Value; }
			set { sceneId = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an instance.
		/// </summary>
		public StoreSceneResponse()
			: this(null, null, null, null, null)
		{
		}

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public StoreSceneResponse(
            byte? sequenceNumber,
            byte? status,
            ushort? groupId,
            byte? sceneId)
            : this(ZclDisableDefaultResponse.OnlyOnError, sequenceNumber, status, groupId, sceneId)
        {
        }

		/// <summary>
		/// Creates an instance.
		/// </summary>
		public StoreSceneResponse(
			ZclDisableDefaultResponse? disableDefaultResponse,
			byte? sequenceNumber,
			byte? status,
			ushort? groupId,
			byte? sceneId)
			: base(ZclClusterId.Scenes, ZclFrameType.ClusterSpecific, ZclDirection.ServerToClient, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
		{
			this.status = status;
			this.groupId = groupId;
			this.sceneId = sceneId;
		}

		/// <summary>
		/// Creates an instance from a ZclCommand object.
		/// </summary>
		public StoreSceneResponse(ZclCommand command)
		{
			this.Parse(command);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Checks whether the command has a correct header and can be parsed
		/// as this command.
		/// </summary>
		public override bool MatchHeader(ZclCommand command)
		{
			// Only the standard Scenes command is accepted; a manufacturer-specific frame with the
			// same id is rejected.
			if (command.ClusterId != ZclClusterId.Scenes) return false;
			if (command.FrameType != ZclFrameType.ClusterSpecific) return false;
			if (command.Direction != ZclDirection.ServerToClient) return false;
			if (command.ManufacturerCode != ZclManufacturerCode.None) return false;
			if (command.CommandId != COMMAND_ID) return false;
			return true;
		}

		/// <summary>
		/// Parses the command.
		/// </summary>
		public override void Parse(ZclCommand command)
		{
			if (!MatchHeader(command))
			{
				throw new MatchHeaderException(string.Format(
					"Not a {0} command", GetType().Name), command);
			}

			base.Parse(command);
			PayloadReader reader = new PayloadReader(Payload);

			try
			{
				// Payload layout is status (1 byte), group id (2 bytes), scene id (1 byte), 4
				// bytes in all, and WriteToPayload keeps the same order.
				status = reader.GetUInt8();
				groupId = reader.GetUInt16();
				sceneId = reader.GetUInt8();
			}
			catch (EndOfPayloadException e)
			{
				throw new MalformedCommandException(string.Format(
					"Malformed {0} command", GetType().Name), command, e);
			}
		}

		/// <summary>
		/// Writes the command's payload to the given PayloadWriter.
		/// </summary>
		public override void WriteToPayload(PayloadWriter writer)
		{
			base.WriteToPayload(writer);
			// Goes through the properties, so an unset field throws instead of writing a value.
			writer.AddUInt8(Status);
			writer.AddUInt16(GroupId);
			writer.AddUInt8(SceneId);
		}

		/// <summary>
		/// Returns true if the parameter specified values match this command's values.
		/// </summary>
		public override bool Match(ZclCommand command)
		{
			if (!base.Match(command)) return false;
			StoreSceneResponse c = As<StoreSceneResponse>(command);
			if (c == null) return false;

			// Each field is compared on its own, and the first mismatch ends the check.
			if (!ZigBeeCommand.Match(this.status, c.status)) return false;
			if (!ZigBeeCommand.Match(this.groupId, c.groupId)) return false;
			if (!ZigBeeCommand.Match(this.sceneId, c.sceneId)) return false;

			return true;
		}

		/// <summary>
		/// Returns a string that represents this instance.
		/// </summary>
		public override string ToString()
		{
			ZigBeeCommandString b = new ZigBeeCommandString(GetType().Name);

			// Status is shown as two hex digits, e.g. 5 as "05"; the ids are shown in decimal.
			b.AddField("status", "{0:X2}", this.status);
			b.AddField("groupId", "{0}", this.groupId);
			b.AddField("sceneId", "{0}", this.sceneId);

			AddFieldStrings(b, "sequenceNumber", "disableDefaultResponse");
			return b.ToString();
		}

		#endregion
	}
}
