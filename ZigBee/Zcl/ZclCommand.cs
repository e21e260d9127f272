/*
 * Base class for ZCL commands. It holds the frame header as nullable fields plus a payload. A null
 * header field means "unspecified", and Match treats it as matching anything, so an instance can
 * serve as a pattern. Subclasses override MatchHeader, Parse, WriteToPayload and Match. As<T>
 * turns a generic received command into a typed one by calling MatchHeader and then Parse. Equals
 * decides which side's Match to run from whether each side has a payload.
 */
using System;

namespace ZigBee.Zcl
{
    public class ZclCommand : ZigBeeCommand
    {
        #region Fields

        /// <summary>
        /// Each header field is nullable so it can be left unset; the matching property getter
        /// throws InvalidOperationException while it is null.
        /// </summary>
        private ZclClusterId? clusterId;
        private ZclFrameType? frameType;
        private ZclDirection? direction;
        private ZclDisableDefaultResponse? disableDefaultResponse;
        private ZclManufacturerCode? manufacturerCode;
        private byte? sequenceNumber;
        private byte? commandId;
        /// <summary>
        /// Every constructor sets this to a non-null payload. Parse replaces it with the source
        /// command's reference instead of building a new one.
        /// </summary>
        private Payload payload;

        #endregion

        #region Properties

        public ZclClusterId ClusterId
        {
            get { return clusterId.Value; }
            set { clusterId = value; }
        }

        public ZclFrameType FrameType
        {
            get { return frameType.Value; }
            set { frameType = value; }
        }

        public ZclDirection Direction
        {
            get { return direction.Value; }
            set { direction = value; }
        }

        public ZclDisableDefaultResponse DisableDefaultResponse
        {
            get { return disableDefaultResponse.Value; }
            set { disableDefaultResponse = value; }
        }

        public ZclManufacturerCode ManufacturerCode
        {
            get { return manufacturerCode.Value; }
            set { manufacturerCode = value; }
        }

        public byte SequenceNumber
        {
            get { return sequenceNumber.Value; }
            set { sequenceNumber = value; }
        }

        public byte CommandId
        {
            get { return commandId.Value; }
            set { commandId = value; }
        }

        /// <summary>
        /// Read-only; only constructors and Parse change which payload is held.
        /// </summary>
        public Payload Payload
        {
            get { return payload; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// All header fields unset, which is the shell As&lt;T&gt; creates before Parse fills it.
        /// </summary>
        public ZclCommand()
            : this(null, null, null, null, null, null, null)
        {
        }

        /// <summary>
        /// Stores the header as given, including nulls, and starts with an empty payload.
        /// </summary>
        public ZclCommand(ZclClusterId? clusterId, ZclFrameType? frameType, ZclDirection? direction, ZclDisableDefaultResponse? disableDefaultResponse, ZclManufacturerCode? manufacturerCode, byte? sequenceNumber, byte? commandId)
        {
            this.clusterId = clusterId;
            this.frameType = frameType;
            this.direction = direction;
            this.disableDefaultResponse = disableDefaultResponse;
            this.manufacturerCode = manufacturerCode;
            this.sequenceNumber = sequenceNumber;
            this.commandId = commandId;

            // Create the payload
            this.payload = new Payload();
        }

        /// <summary>
        /// Copies the nullable header fields directly, so unset fields stay unset. The payload is
        /// then replaced with what CopyRemaining returns from a new reader over the source payload.
        /// </summary>
        public ZclCommand(ZclCommand message)
            : this(message.clusterId, message.frameType, message.direction, message.disableDefaultResponse, message.manufacturerCode, message.sequenceNumber, message.commandId)
        {
            this.payload = new PayloadReader(message.payload).CopyRemaining();
        }

        /// <summary>
        /// The reader is expected to sit just past the header; every byte left in it becomes this
        /// command's payload.
        /// </summary>
        public ZclCommand(ZclClusterId clusterId, ZclFrameType frameType, ZclDirection direction, ZclDisableDefaultResponse disableDefaultResponse, ZclManufacturerCode manufacturerCode, byte sequenceNumber, byte commandId, PayloadReader reader)
            : this(clusterId, frameType, direction, disableDefaultResponse, manufacturerCode, sequenceNumber, commandId)
        {
            // Copy remaining
            this.payload = reader.CopyRemaining();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The base accepts any header; typed commands narrow this to their own cluster, direction
        /// and id.
        /// </summary>
        public virtual bool MatchHeader(ZclCommand command)
        {
            return true;
        }

        /// <summary>
        /// Copies the nullable header fields and shares the source's payload reference. Subclasses
        /// call this after reading their own fields from command.Payload.
        /// </summary>
        public virtual void Parse(ZclCommand command)
        {
            this.clusterId = command.clusterId;
            this.frameType = command.frameType;
            this.direction = command.direction;
            this.disableDefaultResponse = command.disableDefaultResponse;
            this.manufacturerCode = command.manufacturerCode;
            this.sequenceNumber = command.sequenceNumber;
            this.commandId = command.commandId;
            this.payload = command.payload;
        }

        /// <summary>
        /// The base writes nothing; subclasses append their own fields.
        /// </summary>
        public virtual void WriteToPayload(PayloadWriter writer)
        {
            // Do nothing
        }

        /// <summary>
        /// Each field matches when the two are equal or either is null. For example, a pattern with
        /// only clusterId and commandId 0x01 set matches any sequence number and direction.
        /// </summary>
        public virtual bool Match(ZclCommand command)
        {
            if (!Match(this.clusterId, command.clusterId)) return false;
            if (!Match(this.frameType, command.frameType)) return false;
            if (!Match(this.direction, command.direction)) return false;
            if (!Match(this.disableDefaultResponse, command.disableDefaultResponse)) return false;
            if (!Match(this.manufacturerCode, command.manufacturerCode)) return false;
            if (!Match(this.sequenceNumber, command.sequenceNumber)) return false;
            if (!Match(this.commandId, command.commandId)) return false;
            return true;
        }

        #endregion

        #region Object overrides

        /// <summary>
        /// When only this side has a payload, the other command's Match is run, so any override on
        /// that side does the comparison; otherwise this instance's Match runs. The result can
        /// therefore depend on which object Equals is called on.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj)) return true;

            // Cast object to this command type, if it isn't this command type return false
            ZclCommand command = obj as ZclCommand;
            if (command == null) return false;

            if (this.payload != null && command.payload == null)
            {
                // Ask the deserialized command if we match us
                return command.Match(this);
            }
            else
            {
                // Ask this command object if we match the other command
                // This is faster if the other command has a payload (which means it's a serialized message)
                return this.Match(command);
            }
        }

        /// <summary>
        /// Lists the header fields in a fixed order, then the payload if one is present.
        /// </summary>
        public override string ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString(GetType().Name);
            AddFieldStrings(s,
                            "clusterId",
                            "frameType",
                            "direction",
                            "disableDefaultResponse",
                            "manufacturerCode",
                            "sequenceNumber",
                            "commandId");
            if (payload != null)
                s.AddField("payload", "{0}", payload.ToString());
            return s.ToString();
        }

        /// <summary>
        /// Adds the named fields in the order given, so subclasses choose which header fields their
        /// text shows.
        /// </summary>
        public virtual void AddFieldStrings(ZigBeeCommandString commandString, params string[] fieldIds)
        {
            foreach (string fieldId in fieldIds)
            {
                AddFieldString(commandString, fieldId);
            }
        }

        /// <summary>
        /// A field id that is not listed adds nothing. The command id is formatted as two hex
        /// digits, so 1 shows as 0x01.
        /// </summary>
        public virtual void AddFieldString(ZigBeeCommandString commandString, string fieldId)
        {
            switch (fieldId)
            {
                case "clusterId":
                    commandString.AddField("clusterId", "{0}", this.clusterId);
                    break;
                case "frameType":
                    commandString.AddField("frameType", "{0}", this.frameType);
                    break;
                case "direction":
                    commandString.AddField("direction", "{0}", this.direction);
                    break;
                case "disableDefaultResponse":
                    commandString.AddField("disableDefaultResponse", "{0}", this.disableDefaultResponse);
                    break;
                case "manufacturerCode":
                    commandString.AddField("manufacturerCode", "{0}", this.manufacturerCode);
                    break;
                case "sequenceNumber":
                    commandString.AddField("sequenceNumber", "{0}", this.sequenceNumber);
                    break;
                case "commandId":
                    commandString.AddField("commandId", "0x{0:X2}", this.commandId);
                    break;
            }
        }

        #endregion

        #region Static

        /// <summary>
        /// If the command is already a T, the same instance is returned. Otherwise a new T checks
        /// the header and parses it, or null is returned when the header does not match. Parse may
        /// still throw if the payload is malformed.
        /// </summary>
        public static T As<T>(ZclCommand generic) where T : ZclCommand, new()
        {
            T command = generic as T;
            if (command == null)
            {
                command = new T();
                if (command.MatchHeader(generic))
                    command.Parse(generic);
                else
                    command = null;
            }
            return command;
        }

        /// <summary>
        /// These enum overloads follow the same rule as the ones in ZigBeeCommand: null on either
        /// side counts as a match.
        /// </summary>
        public static bool Match(ZclFrameType? a, ZclFrameType? b)
        {
            return (a == null || b == null) || a.Equals(b);
        }

        public static bool Match(ZclDirection? a, ZclDirection? b)
        {
            return (a == null || b == null) || a.Equals(b);
        }

        public static bool Match(ZclDisableDefaultResponse? a, ZclDisableDefaultResponse? b)
        {
            return (a == null || b == null) || a.Equals(b);
        }

        public static bool Match(ZclClusterId? a, ZclClusterId? b)
        {
            return (a == null || b == null) || a.Equals(b);
        }

        public static bool Match(ZclManufacturerCode? a, ZclManufacturerCode? b)
        {
            return (a == null || b == null) || a.Equals(b);
        }

        #endregion
    }
}
