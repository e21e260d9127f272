using ZigBee;
using ZigBee.Zcl.Foundation;
using System;

namespace ZigBee.Zcl.MonitorConfigurationCluster
{
    /// <summary>
    /// Client-to-server Monitor Configuration command whose payload is two 16-bit values, assigned
    /// area then additional area, 4 bytes in all. The short constructor requests a default
    /// response, while GetAdditionalAreaListResponse uses OnlyOnError.
    /// </summary>
    public class RemoveAdditionalArea : ZclCommand
    {
        #region Constants

        /// <summary>
        ///   The ZCL command ID associated with a
        ///   <see cref="RemoveAdditionalArea"/>.
        /// </summary>
        public const Byte COMMAND_ID = 0x02;

        #endregion // Constants

        #region Fields

        /// <summary>
        /// Null means unset. The getters throw InvalidOperationException while their field is
        /// unset.
        /// </summary>
        UInt16? assignedArea;
        UInt16? additionalArea;

        #endregion // Fields

        #region Properties

        /// <summary>
        /// 
        /// </summary>
        public UInt16 AssignedArea
        {
            get { return assignedArea.Value; }
            set { assignedArea = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public UInt16 AdditionalArea
        {
            get { return additionalArea.Value; }
            set { additionalArea = value; }
        }

        #endregion // Properties

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="RemoveAdditionalArea"/>
        ///   class as empty.
        /// </summary>
        public RemoveAdditionalArea()
            : this(null, null, null, null)
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="RemoveAdditionalArea"/>
        ///   class with specified functional arguments.
        /// </summary>
        public RemoveAdditionalArea(
            Byte? sequenceNumber, UInt16? assignedArea, UInt16? additionalArea
            ) :
            this(
                ZclDisableDefaultResponse.DefaultResponseEnabled,
                sequenceNumber, assignedArea, additionalArea
                )
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="RemoveAdditionalArea"/>
        ///   class with specified functional arguments.
        /// </summary>
        public RemoveAdditionalArea(
            ZclDisableDefaultResponse? disableDefaultResponse,
            Byte? sequenceNumber, UInt16? assignedArea, UInt16? additionalArea
            ) :
            base(
                ZclClusterId.MonitorConfiguration,
                ZclFrameType.ClusterSpecific,
                ZclDirection.ClientToServer,
                disableDefaultResponse,
                ZclManufacturerCode.None,
                sequenceNumber,
                COMMAND_ID
                )
        {
            this.assignedArea = assignedArea;
            this.additionalArea = additionalArea;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="RemoveAdditionalArea"/>
        ///   class by parsing the specified ZCL command.
        /// </summary>
        /// 
        /// <param name="command">
        ///   The ZCL command to parse for initialization.
        /// </param>
        /// 
        /// <exception cref="ZigBee.MatchHeaderException">
        ///   <paramref name="command"/> does not have the cluster ID of a 
        ///   <see cref="RemoveAdditionalArea"/>.
        /// </exception>
        /// <exception cref="ZigBee.MalformedCommandException">
        ///   The payload of <paramref name="command"/> is malformed in some
        ///   way.
        /// </exception>
        public RemoveAdditionalArea(ZclCommand command)
        {
            // Parse checks the header first and may throw before any field is assigned.
            this.Parse(command);
        }

        #endregion // Constructors

        #region Methods


        /// <see cref="ZigBeeCommand.MatchHeader"/>
        public override Boolean MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.MonitorConfiguration)
            {
                return false;
            }
            if (command.FrameType != ZclFrameType.ClusterSpecific)
            {
                return false;
            }
            // Only the client-to-server direction is accepted, so a frame with the same command ID
            // going the other way is rejected.
            if (command.Direction != ZclDirection.ClientToServer)
            {
                return false;
            }
            if (command.ManufacturerCode != ZclManufacturerCode.None)
            {
                return false;
            }
            if (command.CommandId != COMMAND_ID) { return false; }

            return true;
        }

        /// <see cref="ZigBeeCommandImplementation.Parse"/>
        public override void Parse(ZclCommand command)
        {
            if (!this.MatchHeader(command))
            {
                throw new MatchHeaderException(
                    string.Format("Not a {0} command", this.GetType().Name
                    ), command);
            }

            // The base class parses only after the header matches. The fields below come from
            // this.Payload.
            base.Parse(command);

            var reader = new PayloadReader(this.Payload);
            try
            {
                // The order must match WriteToPayload. With 2 or 3 payload bytes, assignedArea is
                // already updated when the second read fails.
                this.assignedArea = reader.GetUInt16();
                this.additionalArea = reader.GetUInt16();
            }
            catch (EndOfPayloadException ex)
            {
                // A short payload is rethrown as a malformed command, with the end-of-payload
                // exception as inner.
                throw new MalformedCommandException(
                    string.Format("Malformed {0} command", this.GetType().Name
                    ), command, ex);
            }
        }

        /// <see cref="ZigBeeCommand.WriteTopayload"/>
        public override void WriteToPayload(PayloadWriter writer)
        {
            // Both values go through their getters, so both must be set before writing.
            base.WriteToPayload(writer);
            writer.AddUInt16(this.AssignedArea);
            writer.AddUInt16(this.AdditionalArea);
        }

        /// <see cref="ZigBeeCommand.Match"/>
        public override Boolean Match(ZclCommand command)
        {
            if (!base.Match(command)) { return false; }

            var other = ZclCommand.As<RemoveAdditionalArea>(command);
            if (other == null) { return false; }

            // Each field is compared through ZigBeeCommand.Match on the nullable fields, not
            // through the getters.
            if (!ZigBeeCommand.Match(this.assignedArea, other.assignedArea))
            {
                return false;
            }
            if (!ZigBeeCommand.Match(this.additionalArea, other.additionalArea))
            {
                return false;
            }

            return true;
        }

        public override String ToString()
        {
            var str = new ZigBeeCommandString(GetType().Name);
            // The values print in decimal, unlike the hex formatting in
            // GetAdditionalAreaListResponse. Both getters throw if a field is unset.
            str.AddField("assignedArea", "{0}", this.AssignedArea);
            str.AddField("additionalArea", "{0}", this.AdditionalArea);
            this.AddFieldStrings(str, "sequenceNumber", "disableDefaultResponse");

            return str.ToString();
        }

        #endregion // Methods
    }
}
