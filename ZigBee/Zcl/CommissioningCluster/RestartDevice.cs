/*
 * Models command 0x00 of the commissioning cluster, sent client to server, which carries a startup
 * mode, an immediate option, a delay and a jitter. Each value lives in a nullable field: null
 * means unset, which Match treats as matching anything, while reading the property of an unset
 * field throws InvalidOperationException. Parse checks the header with MatchHeader and then reads
 * three payload bytes into the fields. WriteToPayload writes them back, packing both options into
 * the first byte.
 */
namespace ZigBee.Zcl.CommissioningCluster
{
    public class RestartDevice : ZclCommand
    {
        public enum StartupModeOption
        {
            RestartUsingCurrentParameterSet = 0x00,
            RestartUsingCurrentNetworkState = 0x01
        }

        public enum ImmediateOption
        {
            DeviceMustRestartImmediatelyAfterDelay = 0x00,
            DeviceMayChoosesTimeOfRestart = 0x01
        }

        public const byte COMMAND_ID = 0x00;

        /// <summary>
        /// Backing fields stay null until a constructor, a setter or Parse fills them.
        /// </summary>
        private StartupModeOption? startupMode;
        public StartupModeOption StartupMode
        {
            get { return startupMode.Value; }
            set { startupMode = value;  }
        }

        private ImmediateOption? immediate;
        public ImmediateOption Immediate
        {
            get { return immediate.Value; }
            set { immediate = value;  }
        }

        private byte? delay;
        public byte Delay
        {
            get { return delay.Value; }
            set { delay = value;  }
        }

        private byte? jitter;
        public byte Jitter
        {
            get { return jitter.Value; }
            set { jitter = value;  }
        }


        /// <summary>
        /// Leaves every value unset, including the sequence number and the default-response flag,
        /// which gives a template that matches any restart command.
        /// </summary>
        public RestartDevice() :
            this(null, null, null, null, null, null)
        {
        }

        /// <summary>
        /// Same as the full constructor, with the default response enabled.
        /// </summary>
        public RestartDevice(byte? sequenceNumber, StartupModeOption? startupMode, ImmediateOption? immediate, byte? delay, byte? jitter) :
            this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, startupMode, immediate, delay, jitter)
        {
        }

        public RestartDevice(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber,
            StartupModeOption? startupMode, ImmediateOption? immediate, byte? delay, byte? jitter) :
            base(ZclClusterId.Commissioning, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
            this.startupMode = startupMode;
            this.immediate = immediate;
            this.delay = delay;
            this.jitter = jitter;
        }

        public RestartDevice(ZclCommand command)
        {
            Parse(command);
        }

        /// <summary>
        /// All five header checks must pass: the commissioning cluster, a cluster-specific frame,
        /// client-to-server direction, no manufacturer code, and command ID 0x00.
        /// </summary>
        public override bool MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.Commissioning)
            {
                return false;
            }

            if (command.FrameType != ZclFrameType.ClusterSpecific)
            {
                return false;
            }

            if (command.Direction != ZclDirection.ClientToServer)
            {
                return false;
            }

            if (command.ManufacturerCode != ZclManufacturerCode.None)
            {
                return false;
            }

            if (command.CommandId != COMMAND_ID)
            {
                return false;
            }

            return true;
        }

        public override void Parse(ZclCommand command)
        {
            // Checking the header first means a command of another type raises
            // MatchHeaderException before any payload byte is read.
            if (!MatchHeader(command))
            {
                throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
            }
            base.Parse(command);

            PayloadReader reader = new PayloadReader(Payload);
            try
            {
                // Bit 0 of the options byte gives the startup mode and bit 3 gives the immediate
                // option; all other bits are ignored. Example: 0x09 yields
                // RestartUsingCurrentNetworkState and DeviceMayChoosesTimeOfRestart.
                byte options = reader.GetUInt8();

                startupMode = (StartupModeOption) (options & 0x01);
                immediate = (ImmediateOption) ((options >> 3) & 0x01);

                // Delay and jitter are one byte each, so the payload needs three bytes. A shorter
                // payload surfaces as MalformedCommandException, and bytes after the third are not
                // read.
                delay = reader.GetUInt8();
                jitter = reader.GetUInt8();
            }
            catch (EndOfPayloadException e)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);

            // Reads the properties, so an unset field throws before its byte is written. Example:
            // StartupMode 0x01 and Immediate 0x01 give (0x01 & 0x07) | (0x01 << 3) = 0x09, which
            // Parse decodes back to the same options.
            writer.AddUInt8((byte) (((((byte) StartupMode) & 0x07) | (((byte) Immediate & 0x01) << 3))));

            writer.AddUInt8(Delay);
            writer.AddUInt8(Jitter);
        }

        /// <summary>
        /// Compares the base header first, then the type, then the four values. The two options
        /// match when either side is null, by the helpers below; delay and jitter go through
        /// ZigBeeCommand.Match.
        /// </summary>
        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command))
            {
                return false;
            }

            RestartDevice request = ZclCommand.As<RestartDevice>(command);
            if (request == null)
            {
                return false;
            }

            if (!Match(startupMode, request.startupMode))
            {
                return false;
            }

            if (!Match(immediate, request.immediate))
            {
                return false;
            }

            if (!ZigBeeCommand.Match(delay, request.delay))
            {
                return false;
            }

            if (!ZigBeeCommand.Match(jitter, request.jitter))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the nullable fields rather than the properties, so printing an incomplete command
        /// does not throw.
        /// </summary>
        public override string ToString()
        {
            ZigBeeCommandString commandString = new ZigBeeCommandString(GetType().Name);

            commandString.AddField("startupMode", "{0}", startupMode);
            commandString.AddField("immediate", "{0}", immediate);
            commandString.AddField("delay", "{0}", delay);
            commandString.AddField("jitter", "{0}", jitter);

            AddFieldStrings(commandString, "sequenceNumber", "disableDefaultResponse");

            return commandString.ToString();
        }

        /// <summary>
        /// Either value null counts as a match; otherwise the two must be equal. Example:
        /// Match(null, RestartUsingCurrentNetworkState) is true.
        /// </summary>
        public static bool Match(StartupModeOption? a, StartupModeOption? b)
        {
            if (!a.HasValue || !b.HasValue)
                return true;
            if (!a.Equals(b))
                return false;
            return true;
        }

        /// <summary>
        /// Same wildcard rule as the startup-mode helper, applied to the immediate option.
        /// </summary>
        public static bool Match(ImmediateOption? a, ImmediateOption? b)
        {
            if (!a.HasValue || !b.HasValue)
                return true;
            if (!a.Equals(b))
                return false;
            return true;
        }
    }
}
