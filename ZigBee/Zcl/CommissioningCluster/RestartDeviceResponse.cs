/*
 * Models the server-to-client command 0x00 of the commissioning cluster, which carries a one-byte
 * status. An instance is either built with a status and serialized by WriteToPayload, or decoded
 * from a received ZclCommand by Parse. Parse runs the MatchHeader check, then base.Parse, then
 * reads the status byte. Match checks the base fields and then the status, and ToString prints the
 * status as two hex digits, so 5 shows as 05.
 */
using System;

namespace ZigBee.Zcl.CommissioningCluster
{
    public class RestartDeviceResponse : ZclCommand
    {
        public const byte COMMAND_ID = 0x00;

        /// <summary>
        /// The short form fixes disableDefaultResponse to OnlyOnError.
        /// </summary>
        public RestartDeviceResponse(
            Nullable<byte> sequenceNumber,
            Nullable<byte> status)
            : this(
            ZclDisableDefaultResponse.OnlyOnError,
            sequenceNumber,
            status)
        { }

        public RestartDeviceResponse(
            Nullable<ZclDisableDefaultResponse> disableDefaultResponse,
            Nullable<byte> sequenceNumber,
            Nullable<byte> status)
            : base(
            ZclClusterId.Commissioning,
            ZclFrameType.ClusterSpecific,
            ZclDirection.ServerToClient,
            disableDefaultResponse,
            ZclManufacturerCode.Standard,
            sequenceNumber,
            COMMAND_ID)
        {
            this.status = status;
        }

        /// <summary>
        /// Parse throws MatchHeaderException when the cluster, frame type, direction, manufacturer
        /// code or command id differs, and MalformedCommandException when reading the status raises
        /// EndOfPayloadException.
        /// </summary>
        public RestartDeviceResponse(
            ZclCommand command)
        {
            Parse(command);
        }

        /// <summary>
        /// Leaves every value unset; Status must be assigned before WriteToPayload, which reads it
        /// through the throwing property.
        /// </summary>
        public RestartDeviceResponse()
            : this(
            default(Nullable<ZclDisableDefaultResponse>),
            default(Nullable<byte>),
            default(Nullable<byte>))
        { }

        public byte Status
        {
            get { return status.Value; }
            set { status = value; }
        }

        public override bool MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.Commissioning) return false;
            if (command.FrameType != ZclFrameType.ClusterSpecific) return false;
            if (command.Direction != ZclDirection.ServerToClient) return false;
            if (command.ManufacturerCode != ZclManufacturerCode.Standard) return false;
            if (command.CommandId != COMMAND_ID) return false;

            return true;
        }

        public override void Parse(ZclCommand command)
        {
            if (!MatchHeader(command)) throw new MatchHeaderException(
                String.Format("Not a {0} command", GetType().Name), command);
            base.Parse(command);

            // Only the first payload byte is read, and any later bytes are ignored.
            PayloadReader reader = new PayloadReader(Payload);
            try
            {
                // required
                status = reader.GetUInt8();
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(
                    String.Format("Malformed {0} command", GetType().Name), command, ex);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);

            // required
            writer.AddUInt8(Status);
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;

            // A null result from As ends the match with false before the status is compared.
            RestartDeviceResponse response = ZclCommand.As<RestartDeviceResponse>(command);
            if (response == null) return false;

            if (!Match(status, response.status)) return false;

            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString cs = new ZigBeeCommandString(GetType().Name);
            cs.AddField("status", "{0:X2}", status);
            AddFieldStrings(cs,
                "sequenceNumber",
                "disableDefaultResponse");
            return cs.ToString();
        }

        Nullable<byte> status;
    }
}
