/*
 * Represents the foundation command 0x0B, whose payload is the id of the answered command followed
 * by a status byte. An instance is either built from optional header and payload values or parsed
 * from a received ZclCommand. WriteToPayload emits the base content and then the two bytes, in the
 * order Parse reads them. Match applies the base comparison, then the type check, then both
 * payload fields. ForCommand builds the reply to a given command.
 */
using System;

namespace ZigBee.Zcl.Foundation
{
    public class DefaultResponse : ZclCommand
    {
        public const byte COMMAND_ID = 0x0B;

        /// <summary>
        /// Null means unset; the getters throw InvalidOperationException until a value is assigned.
        /// </summary>
        private byte? statusForCommandId;
        private byte? status;

        public byte StatusForCommandId
        {
            set { statusForCommandId = value; }
            get { return statusForCommandId.Value; }
        }

        public byte Status
        {
            set { status = value; }
            get { return status.Value; }
        }

        public DefaultResponse()
            : this(null, null, null, null, null, null, null) { }

        /// <summary>
        /// Frame type and command id are fixed; arguments left null stay unset.
        /// </summary>
        public DefaultResponse(
                ZclClusterId? clusterId = null,
                ZclDirection? direction = null,
                ZclDisableDefaultResponse? disableDefaultResponse = null,
                ZclManufacturerCode? manufacturerCode = null,
                byte? sequenceNumber = null,
                byte? statusForCommandId = null,
                byte? status = null)

            : base(
                    clusterId: clusterId,
                    frameType: ZclFrameType.Foundation,
                    direction: direction,
                    disableDefaultResponse: disableDefaultResponse,
                    manufacturerCode: manufacturerCode,
                    sequenceNumber: sequenceNumber,
                    commandId: COMMAND_ID)
        {
            this.statusForCommandId = statusForCommandId;
            this.status = status;
        }

        public DefaultResponse(ZclCommand command)
        {
            Parse(command);
        }

        /// <summary>
        /// Checking the frame type stops a cluster-specific command that uses id 0x0B from
        /// matching.
        /// </summary>
        public override bool MatchHeader(ZclCommand command)
        {
            if (command.FrameType != ZclFrameType.Foundation)
                return false;

            if (command.CommandId != COMMAND_ID)
                return false;

            return true;
        }

        public override void Parse(ZclCommand command)
        {
            if (MatchHeader(command) == false)
                throw new MatchHeaderException(
                        String.Format("Not a {0} command", this.GetType().Name),
                        command);
            
            base.Parse(command);

            PayloadReader r = new PayloadReader(Payload);

            // A payload that runs out raises EndOfPayloadException, which is rethrown as
            // MalformedCommandException with the command attached. Extra trailing bytes are not
            // checked.
            try
            {
                statusForCommandId = r.GetUInt8();
                status = r.GetUInt8();
            }
            catch (EndOfPayloadException e)
            {
                throw new MalformedCommandException(
                        String.Format("Malformed {0} command", this.GetType().Name),
                        command,
                        e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // Goes through the properties, so an unset field throws here.
            writer.AddUInt8(StatusForCommandId);
            writer.AddUInt8(Status);
        }

        public override bool Match(ZclCommand command)
        {
            if (base.Match(command) == false)
                return false;

            DefaultResponse c = As<DefaultResponse>(command);
            if (c == null)
                return false;

            if (Match(statusForCommandId, c.statusForCommandId) == false)
                return false;
            
            if (Match(status, c.status) == false)
                return false;

            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString str = new ZigBeeCommandString(this.GetType().Name);
            
            str.AddField("statusForCommandId", "0x{0:X2}", statusForCommandId);
            // This format has no 0x prefix, so status 0x81 prints as 81.
            str.AddField("status", "{0:X2}", status);
            
            this.AddFieldStrings(str,
                    "clusterId",
                    "manufacturerCode",
                    "direction",
                    "sequenceNumber",
                    "disableDefaultResponse");

            return str.ToString();
        }

        /// <summary>
        /// Reverses the direction and copies cluster, manufacturer code and sequence number. For
        /// example, a client-to-server command with id 0x01 and sequence 7 gives a server-to-client
        /// response with sequence 7, statusForCommandId 0x01 and the given status. Any direction
        /// other than ClientToServer becomes ClientToServer, and disableDefaultResponse stays
        /// unset.
        /// </summary>
        public static DefaultResponse ForCommand(
                ZclCommand command,
                byte status)
        {
            ZclDirection direction =
                (command.Direction == ZclDirection.ClientToServer)
                ? ZclDirection.ServerToClient : ZclDirection.ClientToServer;

            return new DefaultResponse(
                    clusterId: command.ClusterId,
                    direction: direction,
                    manufacturerCode: command.ManufacturerCode,
                    sequenceNumber: command.SequenceNumber,
                    statusForCommandId: command.CommandId,
                    status: status);
        }
    }
}
