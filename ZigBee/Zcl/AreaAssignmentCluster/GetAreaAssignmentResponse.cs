/*
 * Models the server-to-client command 0x00 of the area assignment cluster, whose payload is a
 * single 16-bit area. An outgoing instance is built through the constructors and serialized by
 * WriteToPayload, which writes the area after the base fields. An incoming one comes from the
 * ZclCommand constructor, where Parse checks the header with MatchHeader, runs base.Parse and then
 * reads the area. Match compares the base fields first and then the area.
 */
using System;

namespace ZigBee.Zcl.AreaAssignmentCluster
{
    public class GetAreaAssignmentResponse : ZclCommand
    {
        public const byte COMMAND_ID = 0x00;

        /// <summary>
        /// Fixes disableDefaultResponse to OnlyOnError for callers that give only the sequence
        /// number and the area.
        /// </summary>
        public GetAreaAssignmentResponse(
            Nullable<byte> sequenceNumber,
            Nullable<UInt16> area)
            : this(
            ZclDisableDefaultResponse.OnlyOnError,
            sequenceNumber,
            area)
        { }

        public GetAreaAssignmentResponse(
            Nullable<ZclDisableDefaultResponse> disableDefaultResponse,
            Nullable<byte> sequenceNumber,
            Nullable<UInt16> area)
            : base(
            ZclClusterId.AreaAssignment,
            ZclFrameType.ClusterSpecific,
            ZclDirection.ServerToClient,
            disableDefaultResponse,
            ZclManufacturerCode.Standard,
            sequenceNumber,
            COMMAND_ID)
        {
            this.area = area;
        }

        /// <summary>
        /// Throws MatchHeaderException if the command is a different one, and
        /// MalformedCommandException if reading the area raises EndOfPayloadException.
        /// </summary>
        public GetAreaAssignmentResponse(
            ZclCommand command)
        {
            Parse(command);
        }

        /// <summary>
        /// Leaves every value unset, so Area and WriteToPayload throw InvalidOperationException
        /// until Area is assigned.
        /// </summary>
        public GetAreaAssignmentResponse()
            : this(
            default(Nullable<ZclDisableDefaultResponse>),
            default(Nullable<byte>),
            default(Nullable<UInt16>))
        { }

        public UInt16 Area
        {
            get { return area.Value; }
            set { area = value; }
        }

        /// <summary>
        /// Only the five fixed header fields are checked; disableDefaultResponse and the sequence
        /// number may take any value.
        /// </summary>
        public override bool MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.AreaAssignment) return false;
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

            // Only the first two payload bytes are read, and anything after them is not checked.
            PayloadReader reader = new PayloadReader(Payload);
            try
            {
                // required
                area = reader.GetUInt16();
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
            writer.AddUInt16(Area);
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;

            // A null result from As counts as no match, before the area is compared.
            GetAreaAssignmentResponse response = ZclCommand.As<GetAreaAssignmentResponse>(command);
            if (response == null) return false;

            if (!Match(area, response.area)) return false;

            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString cs = new ZigBeeCommandString(GetType().Name);
            cs.AddField("Area", "{0}", area);
            AddFieldStrings(cs,
                "sequenceNumber",
                "disableDefaultResponse");
            return cs.ToString();
        }

        Nullable<UInt16> area;
    }
}
