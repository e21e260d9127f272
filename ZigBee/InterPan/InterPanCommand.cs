using System;

namespace ZigBee.InterPan
{
    /// <summary>
    /// Represents a generic ZigBee command.
    /// </summary>
    public class InterPanCommand : ZigBeeCommand
    {
        /// <summary>
        /// The header fields are nullable so a command can exist with them unknown. The getters
        /// throw InvalidOperationException until a value is set.
        /// </summary>
        private byte? frameControl;
        private byte? sequenceNumber;
        private byte? commandId;
        private Payload payload;
        
        #region Public Properties
        public byte FrameControl { get { return frameControl.Value; } set { this.frameControl = value; } }
        public byte SequenceNumber { get { return sequenceNumber.Value; } set { this.sequenceNumber = value; } }
        public byte CommandId { get { return commandId.Value; } set { this.commandId = value; } }
        public Payload Payload { get { return payload; } }
        #endregion
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public InterPanCommand()
            : this(null, null)
        {
        }

        /// <summary>
        /// Constructs a generic InterPanCommand.
        /// </summary>
        /// <param name="sequenceNumber">Sequence number to distinguish commands.</param>
        public InterPanCommand(byte? sequenceNumber, byte? commandId)
        {
            this.payload = null;
            // New commands always start with frame control 0x11, the only value the reader
            // constructor accepts.
            this.frameControl = 0x11;
            this.sequenceNumber = sequenceNumber;
            this.commandId = commandId;
        }

        /// <summary>
        /// A copy constructor.
        /// </summary>
        /// <param name="command">A preconstructed command.</param>
        public InterPanCommand(InterPanCommand command)
        {
            Parse(command);
        }
        
        public InterPanCommand(PayloadReader reader)
        {
            this.frameControl = reader.GetUInt8();
            // Only frame control 0x11 is accepted. The header is read in wire order: frame
            // control, sequence number, command id.
            if(this.frameControl != 0x11 || this.frameControl == null)
                throw new MalformedCommandException(string.Format("Invalid frame control value for a CLSN InterPan command: "), this);
            this.sequenceNumber = reader.GetUInt8();
            this.commandId = reader.GetUInt8();
            // Every byte after the three header bytes becomes the payload, which the typed
            // commands read in their Parse.
            payload = reader.CopyRemaining();
        }
        
        /// <summary>
        /// Determines if the header of the command potentially matches this type.
        /// </summary>
        /// <param name="command">Weak command to check.</param>
        /// <returns>True if the header may parse, otherwise false.</returns>
        public virtual bool MatchHeader(InterPanCommand command)
        {
            return true;
        }

        /// <summary>
        /// Converts a generic ZbCommand to this type
        /// </summary>
        /// <param name="command">The generic command</param>
        public virtual void Parse(InterPanCommand command)
        {
            this.frameControl = command.frameControl;
            this.sequenceNumber = command.sequenceNumber;
            this.commandId = command.commandId;
            // The payload reference is shared, so the source and the copy hold the same Payload
            // object.
            this.payload = command.payload;
        }

        public virtual void WriteHeaderToPayload(PayloadWriter writer)
        {
            // Writes the three header bytes in the same order the reader constructor reads them.
            // Any unset field throws.
            writer.AddUInt8(this.frameControl.Value);
            writer.AddUInt8(this.sequenceNumber.Value);
            writer.AddUInt8(this.commandId.Value);
        }

        public virtual void WriteToPayload(PayloadWriter writer)
        {
        }

        public virtual bool Match(InterPanCommand command)
        {
            // Frame control and payload are not compared here. Only the sequence number and
            // command id are checked.
            if (!ZigBeeCommand.Match(this.sequenceNumber, command.sequenceNumber)) return false;
            if (!ZigBeeCommand.Match(this.commandId, command.commandId)) return false;
            return true;
        }

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj)) return true;
            var external = obj as InterPanCommand;
            if (external == null) return false;
            // this is a bit interesting. Consider remote ZCL Write Attribute command R that was sent to a ZCL Read Attribute command L.
            // R.Match(L) would fail because of the payload.  But L.Match(R) would succeed, as we had no payload that was null to compare
            // with. So this is a short circut to call the one that may succeed.
            if (this.Payload != null && external.Payload == null)
                return external.Match(this);
            return Match(external);
        }

        public override string ToString()
        {
            var command = new ZigBeeCommandString(this.GetType().Name);
            AddFieldStrings(command, "sequenceNumber", "commandId");
            if (this.payload != null) command.AddField("payload", "{0}", this.payload.ToString());
            return command.ToString();
        }

        /// <summary>
        /// Adds a set of fields to the given command string using matching method names with a string suffix.
        /// </summary>
        /// <param name="commandString">Command string to append fields to.</param>
        /// <param name="fieldIds">Name of the fields to add.</param>
        public virtual void AddFieldStrings(ZigBeeCommandString commandString, params string[] fieldIds)
        {
            foreach (var fieldId in fieldIds)
                AddFieldString(commandString, fieldId);
        }

        /// <summary>
        /// Adds a specifically named field to the given command string for inspection.
        /// </summary>
        /// <param name="commandString">Command string to append to.</param>
        /// <param name="fieldId">Name of the field to add.</param>
        public virtual void AddFieldString(ZigBeeCommandString commandString, string fieldId)
        {
            switch (fieldId)
            {
                // The names must match the strings passed to AddFieldStrings exactly. Unknown
                // names are skipped without output.
                case "sequenceNumber":
                    commandString.AddField("sequenceNumber", "{0}", this.sequenceNumber);
                    break;
                case "commandId":
                    commandString.AddField("commandId", "0x{0:X2}", this.commandId);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Try to convert a weak command to a strong command.
        /// </summary>
        /// <typeparam name="T">Type of the strong command.</typeparam>
        /// <param name="generic">Weak command.</param>
        /// <returns>If compatible with T, the strong command. If not, null.</returns>
        /// <remarks>
        /// This method will check the header first, and only perform the Parse if
        /// the header matches. If the Parse fails (unlikely) then it will return null.
        /// </remarks>
        public static T As<T>(InterPanCommand generic) where T : InterPanCommand, new()
        {
            // If generic is already a T, the same instance is returned without parsing again.
            // Exceptions thrown by Parse, such as MalformedCommandException, are not caught here.
            T strong = generic as T;
            if (strong == null)
            {
                strong = new T();
                if (strong.MatchHeader(generic))
                {
                    strong.Parse(generic);
                }
                else
                    strong = null;
            }
            return strong;
        }

    }
}
