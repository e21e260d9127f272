using ZigBee;

namespace ZigBee.Zcl.BlinkCluster
{
    /// <summary>
    /// Blink command
    ///
    /// Recipient: Server
    /// </summary>
    public class Blink : ZclCommand
    {
        /// <summary>
        /// Command Identifier
        /// </summary>
        public const byte COMMAND_ID = 0x00;

        /// <summary>
        /// Null means the field has not been set or parsed. The nullable backing field lets a
        /// template Blink leave a field unset, while the property exposes a plain byte.
        /// </summary>
        private byte? effectId;

        // Command Fields

        public byte EffectId
        {
            // Nullable .Value throws InvalidOperationException when the field is unset, so reading
            // EffectId on a default-constructed Blink fails until it is assigned or parsed.
            get { return effectId.Value; }
            set { effectId = value; }
        }

        private byte? variant;

        public byte Variant
        {
            get { return variant.Value; }
            set { variant = value; }
        }

        /// <summary>
        /// All header and payload fields start null, so this instance cannot be written to a
        /// payload until EffectId and Variant are set.
        /// </summary>
        public Blink()
            : this(null, null, null, null)
        {}
        public Blink(byte? sequenceNumber, byte? effectId, byte? variant)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, effectId, variant)
        {}
        public Blink(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, byte? effectId, byte? variant)
            : base(ZclClusterId.Blink, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.UseProfileDefault, sequenceNumber, COMMAND_ID)
        {
            this.effectId = effectId;
            this.variant = variant;
        }

        /// <summary>
        /// Create a new ZclCommand that's an instance of this class.
        ///
        /// This constructor is handy when you know you're parsing a particular
        /// command and you want an object that exposes the command-specific fields.
        /// </summary>
        /// <param name="command">The base ZclCommand to copy</param>
        public Blink(ZclCommand command)
        {
            // Throws MatchHeaderException if the header is not a Blink header, or
            // MalformedCommandException if the payload is shorter than two bytes.
            Parse(command);
        }

        #region ZigBeeCommand

        /// <summary>
        /// Determine if the command uses the same header data as this Blink command type.
        /// </summary>
        /// <param name="command">The command in question</param>
        public override bool MatchHeader(ZclCommand command)
        {
            // Each check mirrors a value the full constructor passes to base, so parsing accepts
            // exactly what this class would send.
            if (command.ClusterId != ZclClusterId.Blink)
                return false;
            if (command.FrameType != ZclFrameType.ClusterSpecific)
                return false;
            if (command.Direction != ZclDirection.ClientToServer)
                return false;
            if (command.ManufacturerCode != ZclManufacturerCode.UseProfileDefault)
                return false;
            if (command.CommandId != COMMAND_ID)
                return false;
            return true;
        }

        // Create an Blink command from a ZclCommand object
        public override void Parse(ZclCommand command)
        {
            // The header is checked before base.Parse, so a mismatched command is rejected before
            // any state is copied into this object.
            if (!MatchHeader(command))
                throw new MatchHeaderException("Not a " + GetType().Name + " command", command);

            base.Parse(command);
            // Wire layout is effectId (1 byte) then variant (1 byte); WriteToPayload must keep the
            // same order.
            PayloadReader payloadReader = new PayloadReader(Payload);
            try
            {
                effectId = payloadReader.GetUInt8();
                variant = payloadReader.GetUInt8();
            }
            catch (EndOfPayloadException e)
            {
                throw new MalformedCommandException("Malformed " + GetType().Name + " command", command, e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // Same order as Parse. The properties are used here, so an unset field throws instead
            // of writing a byte.
            writer.AddUInt8(EffectId);
            writer.AddUInt8(Variant);
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command))
                return false;
            // A null result means the command cannot be viewed as a Blink, so it cannot match.
            Blink blink = As<Blink>(command);
            if (blink == null)
                return false;
            if (!Match(effectId, blink.effectId))
                return false;
            if (!Match(variant, blink.variant))
                return false;
            return true;
        }

        /// <summary>
        /// Override ToString() for Blink command type output.
        /// </summary>
        override public string ToString()
        {
            ZigBeeCommandString str = new ZigBeeCommandString(GetType().Name);
            // The backing fields are read, not the properties, so ToString does not throw on an
            // instance with unset fields.
            str.AddField("effectId", "{0}", effectId);
            str.AddField("variant", "{0}", variant);
            AddFieldStrings(str, "sequenceNumber", "disableDefaultResponse");
            return str.ToString();
        }

        #endregion // ZclCommand
    }
}
