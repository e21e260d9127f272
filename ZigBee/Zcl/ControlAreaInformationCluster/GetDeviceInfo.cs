/*
 * Builds, parses and compares the client-to-server Control Area Information command with ID 0x01,
 * whose payload is a single device-index byte. The constructors either take the header values and
 * index directly or rebuild everything from a generic ZclCommand through Parse. Parse checks the
 * header with MatchHeader, lets the base class load the header and payload, and then reads the
 * index. WriteToPayload writes the base content and then that one byte, so the index has to be set
 * first.
 */
using System;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.ControlAreaInformationCluster
{
    /// <summary>
    /// Get Device Info Command
    /// </summary>
    public class GetDeviceInfo : ZclCommand
    {
        /// <summary>
        /// Command ID for the Get Device Info Command
        /// </summary>
        public const byte COMMAND_ID = 0x01;

        /// <summary>
        /// Nullable, so a command built without an index (as by the empty constructor) stays
        /// distinct from index 0; reading DeviceIndex or calling WriteToPayload while it is null
        /// throws InvalidOperationException from Nullable.Value.
        /// </summary>
        private byte? deviceIndex;

        #region Properties
        
        public byte DeviceIndex
        {
            get { return deviceIndex.Value; }
        }

        #endregion

        /// <summary>
        /// Empty constructor...
        /// </summary>
        public GetDeviceInfo() : this(null, null, null)
        {            
        }
        
        /// <summary>
        /// Constructor with properties
        /// </summary>
        public GetDeviceInfo(byte? sequenceNumber, byte? deviceIndex)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, deviceIndex)
        {
        }

        /// <summary>
        /// Constructor with properties
        /// </summary>
        public GetDeviceInfo(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, byte? deviceIndex)
            : base(ZclClusterId.ControlAreaInformation, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse,
                  ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
            this.deviceIndex = deviceIndex;
        }
        
        /// <summary>
        /// Constructor with ZclCommand
        /// </summary>
        public GetDeviceInfo(ZclCommand command)
        {
            // Loads both header and index from the given command; a command whose header does not
            // match makes this constructor throw MatchHeaderException.
            Parse(command);
        }

        #region Methods        

        /// <summary>
        /// All five checks must pass, so a manufacturer-specific frame or a server-to-client frame
        /// with the same command ID 0x01 is rejected.
        /// </summary>
        public override bool MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.ControlAreaInformation)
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
            if (!MatchHeader(command))
            {
                throw new MatchHeaderException(String.Format("Not a {0} command", this.GetType().Name), command);
            }

            // Must run before the reader is created so that this.Payload holds the incoming
            // command's payload.
            base.Parse(command);
            PayloadReader reader = new PayloadReader(this.Payload);
            try
            {
                // Only the first byte is read; any further payload bytes are left unread.
                this.deviceIndex = reader.GetUInt8();
            }
            catch (ZigBee.EndOfPayloadException e)
            {
                // An empty payload ends the read early and is reported as
                // MalformedCommandException wrapping the end-of-payload error.
                throw new MalformedCommandException(String.Format("Malformed {0} command", this.GetType().Name), command, e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            writer.AddUInt8(deviceIndex.Value);
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command))
            {
                return false;
            }

            // If the command cannot be viewed as a GetDeviceInfo, the result is no match.
            GetDeviceInfo other = ZclCommand.As<GetDeviceInfo>(command);
            if (other == null)
            {
                return false;
            }

            if (!ZigBee.ZigBeeCommand.Match(this.deviceIndex, other.deviceIndex))
            {
                return false;
            }
            return true;
        }


        public override string ToString()
        {
            ZigBeeCommandString result = new ZigBeeCommandString(GetType().Name);
            result.AddField("deviceIndex", "{0}", this.deviceIndex);
            this.AddFieldStrings(result, "sequenceNumber", "disableDefaultResponse");
            return result.ToString();
        }
        #endregion
    }
}
