/*
 * Represents the Level Control client-to-server command 0x06, which carries a step mode, a step
 * size and a transition time. Parse checks the header and then reads a 4-byte payload that
 * WriteToPayload writes in the same order. Match compares the fields after the base match, and a
 * step mode left unset on either side matches any mode.
 */
namespace ZigBee.Zcl.LevelControlCluster
{
	public class StepWithOnOff : ZclCommand
	{
		public const byte COMMAND_ID = 0x06;

		private StepMode? stepMode;
		private byte? stepSize;
		private ushort? transitionTime;

		public StepMode StepMode
		{
			get { return this.stepMode.Value; }
			set { this.stepMode = value; }
		}

		public byte StepSize
		{
			get { return this.stepSize.Value; }
			set { this.stepSize = value; }
		}

		public ushort TransitionTime
		{
			get { return this.transitionTime.Value; }
			set { this.transitionTime = value; }
		}

		public StepWithOnOff() :
			this(null, null, null, null, null)
		{ }

		/// <summary>
		/// Payload fields come first here and the sequence number and default-response flag come
		/// last, so callers that pass positional arguments must keep this order.
		/// </summary>
		public StepWithOnOff(
			StepMode? stepMode,
			byte? stepSize,
			ushort? transitionTime,
			byte? sequenceNumber,
			ZclDisableDefaultResponse? disableDefaultResponse) :
			base(
			ZclClusterId.LevelControl, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
		{
			this.stepMode = stepMode;
			this.stepSize = stepSize;
			this.transitionTime = transitionTime;
		}

		public StepWithOnOff(ZclCommand command)
		{
			Parse(command);
		}

		public override bool MatchHeader(ZclCommand command)
		{
			if (command.ClusterId != ZclClusterId.LevelControl) return false; // cluster doesn't match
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
				// Payload layout is step mode 1 byte, step size 1 byte and transition time 2
				// bytes; a mode byte outside the enum is kept as its number.
				this.stepMode = (StepMode)reader.GetUInt8();
				this.stepSize = reader.GetUInt8();
				this.transitionTime = reader.GetUInt16();
			}
			catch (EndOfPayloadException ex)
			{
				throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
			}
		}

		public override void WriteToPayload(PayloadWriter writer)
		{
			base.WriteToPayload(writer);

			// Each getter throws InvalidOperationException if its field was never set, so all
			// three must be assigned before writing.
			writer.AddUInt8((byte)StepMode);
			writer.AddUInt8(StepSize);
			writer.AddUInt16(TransitionTime);
		}

		public override bool Match(ZclCommand command)
		{
			if (!base.Match(command))
				return false;

			var that = ZclCommand.As<StepWithOnOff>(command);
			if (that == null)
				return false;

			// Uses the private StepMode overload below; the other two fields use the shared
			// comparison.
			if (!Match(this.stepMode, that.stepMode)) return false;
			if (!ZigBeeCommand.Match(this.stepSize, that.stepSize)) return false;
			if (!ZigBeeCommand.Match(this.transitionTime, that.transitionTime)) return false;

			return true;
		}

		public override string ToString()
		{
			var s = new ZigBeeCommandString(GetType().Name);

			s.AddField("stepMode", "{0}", stepMode);
			s.AddField("stepSize", "{0}", stepSize);
			s.AddField("transitionTime", "{0}", transitionTime);

			this.AddFieldStrings(s, "sequenceNumber", "disableDefaultResponse");

			return s.ToString();
		}

		/// <summary>
		/// Returns true when either side is unset, so a template with no step mode matches any
		/// mode; otherwise both values must be equal.
		/// </summary>
		private static bool Match(StepMode? first, StepMode? second)
		{
			return !first.HasValue || !second.HasValue || first.Equals(second);
		}
	}
}
