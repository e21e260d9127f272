/*
 * Models the Area Assignment cluster command that asks the recipient for its current Area, and
 * carries a single 16-bit Area value as its whole payload. MatchHeader decides which incoming
 * commands it accepts, Parse fills the area from the payload, and WriteToPayload writes it back
 * after the base header.
 */
using System;

namespace ZigBee.Zcl.AreaAssignmentCluster
{
    // The Get Area Assignment command MAY be issued by the initiator at any time in
    // order to obtain the current value of the Area field on the recipient.
    public class GetAreaAssignment : ZclCommand
    {
        public const byte COMMAND_ID = 0x00;

        private UInt16? area;

        /// <summary>
        /// Reading Area before it is set throws InvalidOperationException, because the backing
        /// field is nullable and the parameterless constructor leaves it null.
        /// </summary>
        public UInt16 Area
        {
            get { return area.Value; }
            set { area = value; }
        }

        public GetAreaAssignment()
            : this(null, null, null)
        { }

        /// <summary>
        /// Uses DefaultResponseEnabled when the caller gives no setting.
        /// </summary>
        public GetAreaAssignment(byte? sequenceNumber, UInt16? area)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, area)
        { }

        public GetAreaAssignment(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, UInt16? area)
            : base(ZclClusterId.AreaAssignment, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
            this.area = area;
        }

        public GetAreaAssignment(ZclCommand command)
        {
            Parse(command);
        }

        public override bool MatchHeader(ZclCommand command)
        {
            // All five checks must pass: the Area Assignment cluster, a cluster-specific frame,
            // client-to-server direction, no manufacturer code and command id 0.
            if (command.ClusterId != ZclClusterId.AreaAssignment) return false;
            if (command.FrameType != ZclFrameType.ClusterSpecific) return false;
            if (command.Direction != ZclDirection.ClientToServer) return false;
            if (command.ManufacturerCode != ZclManufacturerCode.None) return false;
            if (command.CommandId != COMMAND_ID) return false;
            return true;
        }

        public override void Parse(ZclCommand command)
        {
            // Check class
            if (!MatchHeader(command))
            {
                throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
            }

            // Parse base class
            base.Parse(command);

            // Cached byte array for efficiency
            PayloadReader payload = new PayloadReader(Payload);

            try
            {
                // The payload is one 16-bit value. Fewer than two bytes ends in the
                // MalformedCommandException below, and any extra bytes are not read.
                area = payload.GetUInt16();
            }
            catch (EndOfPayloadException e)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // Area must be set before writing, because its getter throws on null.
            writer.AddUInt16(Area);
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;

            GetAreaAssignment other = ZclCommand.As<GetAreaAssignment>(command);
            if (other == null) return false;

            if (!Match(area, other.area)) return false;

            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString builder = new ZigBeeCommandString(GetType().Name);
            builder.AddField("Area", "{0}", area);

            AddFieldStrings(builder, "sequenceNumber", "disableDefaultResponse");

            return builder.ToString();
        }
    }
}
