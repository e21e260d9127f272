/*
 * Models command 0x01 of the monitor configuration cluster, a cluster-specific client-to-server
 * command. Its payload is two 16-bit fields, the assigned area followed by the additional area. An
 * instance is either built from values to send or parsed from a generic received ZclCommand. When
 * parsing, MatchHeader must accept the header before the payload is read. Match treats unset
 * fields as wildcards, so a partly filled instance can act as a pattern against received commands.
 */
namespace ZigBee.Zcl.MonitorConfigurationCluster
{
    public class AddAdditionalArea : ZclCommand
    {
        public const byte COMMAND_ID = 0x01;

        #region Properties

        /// <summary>
        /// Null until set or parsed. The property getter throws while it is null, but Match and
        /// ToString read the field directly, so there it counts as a wildcard or blank.
        /// </summary>
        private ushort? assignedArea;

        public ushort AssignedArea
        {
            get { return assignedArea.Value; }
            set { assignedArea = value; }
        }

        private ushort? additionalArea;

        public ushort AdditionalArea
        {
            get { return additionalArea.Value; }
            set { additionalArea = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every field unset; As&lt;T&gt; uses this form as an empty shell before calling
        /// Parse.
        /// </summary>
        public AddAdditionalArea()
            : this(null, null, null, null)
        {
        }

        /// <summary>
        /// Default responses stay enabled when the caller does not choose.
        /// </summary>
        public AddAdditionalArea(byte? sequenceNumber, ushort? assignedArea, ushort? additionalArea)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, assignedArea, additionalArea)
        {
        }

        public AddAdditionalArea(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, ushort? assignedArea, ushort? additionalArea)
            : base(ZclClusterId.MonitorConfiguration, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
            this.assignedArea = assignedArea;
            this.additionalArea = additionalArea;
        }

        /// <summary>
        /// Throws MatchHeaderException or MalformedCommandException if the command is not a valid
        /// AddAdditionalArea.
        /// </summary>
        public AddAdditionalArea(ZclCommand command)
        {
            Parse(command);
        }

        #endregion

        #region Methods

        public override bool MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.MonitorConfiguration) return false;
            if (command.FrameType != ZclFrameType.ClusterSpecific) return false;
            if (command.Direction != ZclDirection.ClientToServer) return false;
            if (command.ManufacturerCode != ZclManufacturerCode.None) return false;
            if (command.CommandId != COMMAND_ID) return false;
            return true;
        }

        public override void Parse(ZclCommand command)
        {
            // Checking the header first keeps another cluster's command from having its payload
            // misread as two area fields.
            if (!MatchHeader(command)) throw new MatchHeaderException(string.Format("Not a {0} command", this.GetType().Name), command);

            // Parse command specific bytes
            PayloadReader reader = new PayloadReader(command.Payload);
            // Reads the fields in wire order. If the payload ends before both 16-bit values are
            // read, the error is rethrown as MalformedCommandException with the original as its
            // cause.
            try
            {
                this.assignedArea = reader.GetUInt16();
                this.additionalArea = reader.GetUInt16();
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", this.GetType().Name), command, ex);
            }

            // Call base
            base.Parse(command);
        }

        /// <summary>
        /// The base adds nothing, so the payload is just the two fields. Both properties throw if
        /// their field is unset.
        /// </summary>
        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            writer.AddUInt16(AssignedArea);
            writer.AddUInt16(AdditionalArea);
        }

        /// <summary>
        /// The base compares the header fields first. As then returns this type, parsing a generic
        /// command if needed; a null result means the header did not match. As can also throw if
        /// the header matches but the payload is short.
        /// </summary>
        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;

            AddAdditionalArea command2 = As<AddAdditionalArea>(command);
            if (command2 == null) return false;
            if (!Match(this.assignedArea, command2.assignedArea)) return false;
            if (!Match(this.additionalArea, command2.additionalArea)) return false;
            return true;
        }

        /// <summary>
        /// Shows the two area fields, then the sequence number and default-response flag from the
        /// base.
        /// </summary>
        public override string ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString(GetType().Name);
            s.AddField("assignedArea", "{0}", assignedArea);
            s.AddField("additionalArea", "{0}", additionalArea);
            AddFieldStrings(s,
                            "sequenceNumber",
                            "disableDefaultResponse");
            return s.ToString();
        }
        
        #endregion
    }
}
