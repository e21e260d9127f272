/*
 * Models the client-to-server command 0x00 of the wake-up cluster, which has no payload fields.
 * The class only fixes the header and checks it in MatchHeader. Parsing, writing and matching of
 * the common fields are left to the base class.
 */
using System;

namespace ZigBee.Zcl.WakeUpCluster
{
    public class WakeUp : ZclCommand
    {
        public const byte COMMAND_ID = 0x00;

        /// <summary>
        /// The short form requests a default response by passing DefaultResponseEnabled.
        /// </summary>
        public WakeUp(
            Nullable<byte> sequenceNumber)
            : this(
            ZclDisableDefaultResponse.DefaultResponseEnabled,
            sequenceNumber)
        { }

        public WakeUp(
            Nullable<ZclDisableDefaultResponse> disableDefaultResponse,
            Nullable<byte> sequenceNumber)
            : base(
            ZclClusterId.WakeUp,
            ZclFrameType.ClusterSpecific,
            ZclDirection.ClientToServer,
            disableDefaultResponse,
            ZclManufacturerCode.Standard,
            sequenceNumber,
            COMMAND_ID)
        {
        }

        /// <summary>
        /// Throws MatchHeaderException unless the cluster, frame type, direction, manufacturer code
        /// and command id all match.
        /// </summary>
        public WakeUp(
            ZclCommand command)
        {
            Parse(command);
        }

        /// <summary>
        /// Passes null for both disableDefaultResponse and the sequence number to the base class.
        /// </summary>
        public WakeUp()
            : this(
            default(Nullable<ZclDisableDefaultResponse>),
            default(Nullable<byte>))
        { }

        public override bool MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.WakeUp) return false;
            if (command.FrameType != ZclFrameType.ClusterSpecific) return false;
            if (command.Direction != ZclDirection.ClientToServer) return false;
            if (command.ManufacturerCode != ZclManufacturerCode.Standard) return false;
            if (command.CommandId != COMMAND_ID) return false;

            return true;
        }

        /// <summary>
        /// This method reads no payload bytes beyond what base.Parse handles.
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
        /// A command matches when the base comparison succeeds and As gives a WakeUp instance.
        /// </summary>
        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;

            WakeUp response = ZclCommand.As<WakeUp>(command);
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
