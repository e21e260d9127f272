/*
 * Models the Level Control step command, ID 0x02, sent client to server with the standard
 * manufacturer code; its payload is a step mode byte, a step size byte and a 16-bit transition
 * time. It uses the same header checks as MoveToLevel, so the two classes are told apart only by
 * command ID. A private Match overload handles the enum field for template matching.
 */
using System;

namespace ZigBee.Zcl.LevelControlCluster
{
	public class Step : ZclCommand
	{
		public const byte COMMAND_ID = 0x02;

        public StepMode StepMode
        {
            get { return stepMode.Value; }
            set { stepMode = value; }
        }
        public byte StepSize
        {
            get { return stepSize.Value; }
            set { stepSize = value; }
        }
        public ushort TransitionTime
        {
            get { return transitionTime.Value; }
            set { transitionTime = value; }
        }

        private StepMode? stepMode;
        private byte? stepSize;
        private ushort? transitionTime;

		/// <summary>
		/// Every argument is null, leaving a blank command for the setters or for template use.
		/// </summary>
		public Step()
			: this(null, null, null, null, null)
		{
		}

        public Step(StepMode? stepMode, byte? stepSize, ushort? transitionTime, byte? sequenceNumber, ZclDisableDefaultResponse? disableDefaultResponse)
            : base(ZclClusterId.LevelControl, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.Standard, sequenceNumber, COMMAND_ID)
		{
            this.stepMode = stepMode;
            this.stepSize = stepSize;
			this.transitionTime = transitionTime;
		}

		public Step(ZclCommand command) 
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

			// Four payload bytes are needed; a shorter payload fails on the first missing read and
			// is reported as MalformedCommandException.
			PayloadReader reader = new PayloadReader(this.Payload);
			try
			{
                // Any byte casts to StepMode, including values with no named member, so Parse does
                // not reject an unknown mode.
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

            // The mode goes out as its byte value, the reverse of the cast in Parse.
            writer.AddUInt8((byte)StepMode);
            writer.AddUInt8(this.StepSize);
            writer.AddUInt16(this.TransitionTime);
		}

		public override bool Match(ZclCommand command)
		{
			if (!base.Match(command)) return false;
			Step s = As<Step>(command); 
			if (s == null) return false;
			if (!Match(this.stepMode, s.stepMode)) return false;
			if (!Match(this.stepSize, s.stepSize)) return false;
			if (!Match(this.transitionTime, s.transitionTime)) return false;
			return true;
		}

        public override string ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString(GetType().Name);
            s.AddField("stepMode", "{0}", stepMode);
            s.AddField("stepSize", "{0}", stepSize);
            s.AddField("transitionTime", "{0}", transitionTime);
            AddFieldStrings(s, "sequenceNumber", "disableDefaultResponse");
            return s.ToString();
        }

		/// <summary>
		/// An unset mode on either side counts as a match, so a template with no mode accepts any
		/// mode; when both are set, the enum values must be equal.
		/// </summary>
		static private bool Match(StepMode? a, StepMode? b)
		{
			if (!a.HasValue || !b.HasValue) return true;
			return a.Equals(b);
		}
	}
}
