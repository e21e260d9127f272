/*
 * Models the client-to-server command 0x00 of the control area information cluster, which carries
 * no payload of its own. The class only fixes the header values and checks them in MatchHeader.
 * Parsing, writing and matching pass straight through to the base class.
 */
using System;

namespace ZigBee.Zcl.ControlAreaInformationCluster
{
    public class GetDeviceCount : ZclCommand
    {
        public const byte COMMAND_ID = 0x00;

        /// <summary>
        /// Unlike the response commands, this short form requests a default response by passing
        /// DefaultResponseEnabled.
        /// </summary>
        public GetDeviceCount(
            Nullable<byte> sequenceNumber)
            : this(
            ZclDisableDefaultResponse.DefaultResponseEnabled,
            sequenceNumber)
        { }

        public GetDeviceCount(
            Nullable<ZclDisableDefaultResponse> disableDefaultResponse,
            Nullable<byte> sequenceNumber)
            : base(
            ZclClusterId.ControlAreaInformation,
            ZclFrameType.ClusterSpecific,
            ZclDirection.ClientToServer,
            disableDefaultResponse,
            ZclManufacturerCode.Standard,
            sequenceNumber,
            COMMAND_ID)
        {
        }

        /// <summary>
        /// Throws MatchHeaderException when any of the five fixed header fields differs.
        /// </summary>
        public GetDeviceCount(
            ZclCommand command)
        {
            Parse(command);
        }

        /// <summary>
        /// Passes null for both disableDefaultResponse and the sequence number to the base class.
        /// </summary>
        public GetDeviceCount()
            : this(
            default(Nullable<ZclDisableDefaultResponse>),
            default(Nullable<byte>))
        { }

        public override bool MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.ControlAreaInformation) return false;
            if (command.FrameType != ZclFrameType.ClusterSpecific) return false;
            if (command.Direction != ZclDirection.ClientToServer) return false;
            if (command.ManufacturerCode != ZclManufacturerCode.Standard) return false;
            if (command.CommandId != COMMAND_ID) return false;

            return true;
        }

        /// <summary>
        /// No payload is read here, so any bytes a received command carries go unchecked by this
        /// class.
        /// </summary>
        public override void Parse(ZclCommand command)
        {
            if (!MatchHeader(command)) throw new MatchHeaderException(
                String.Format("Not a {0} command", GetType().Name), command);
            base.Parse(command);
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
        }

        /// <summary>
        /// Apart from the base comparison, the only requirement is that As yields a GetDeviceCount.
        /// </summary>
        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;

            GetDeviceCount response = ZclCommand.As<GetDeviceCount>(command);
            if (response == null) return false;

            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString cs = new ZigBeeCommandString(GetType().Name);
            AddFieldStrings(cs,
                "sequenceNumber",
                "disableDefaultResponse");
            return cs.ToString();
        }
    }
}
