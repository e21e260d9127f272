/*
 * Models the client-to-server command 0x03 of the control area information cluster, whose payload
 * is one 16-bit network address. Because NwkAddress has no setter, an outgoing instance takes the
 * address in its constructor, and WriteToPayload writes it after the base fields. An incoming
 * instance comes from the ZclCommand constructor, where Parse checks the header, runs base.Parse
 * and reads the address. Match compares the base fields and then the address.
 */
using System;

namespace ZigBee.Zcl.ControlAreaInformationCluster
{
    public class GetQueryDeviceInfo : ZclCommand
    {
        public const byte COMMAND_ID = 0x03;

        /// <summary>
        /// The short form fixes disableDefaultResponse to DefaultResponseEnabled.
        /// </summary>
        public GetQueryDeviceInfo(
            Nullable<byte> sequenceNumber, Nullable<UInt16> nwkAddress)
            : this(
            ZclDisableDefaultResponse.DefaultResponseEnabled,
            sequenceNumber,
            nwkAddress)
        { }

        public GetQueryDeviceInfo(
            Nullable<ZclDisableDefaultResponse> disableDefaultResponse,
            Nullable<byte> sequenceNumber,
            Nullable<UInt16> nwkAddress)
            : base(
            ZclClusterId.ControlAreaInformation,
            ZclFrameType.ClusterSpecific,
            ZclDirection.ClientToServer,
            disableDefaultResponse,
            ZclManufacturerCode.Standard,
            sequenceNumber,
            COMMAND_ID)
        {
            this.nwkAddress = nwkAddress;
        }

        /// <summary>
        /// A wrong header raises MatchHeaderException, and an EndOfPayloadException while reading
        /// the address becomes MalformedCommandException.
        /// </summary>
        public GetQueryDeviceInfo(
            ZclCommand command)
        {
            Parse(command);
        }

        /// <summary>
        /// Leaves every value unset, so NwkAddress and WriteToPayload throw
        /// InvalidOperationException on such an instance.
        /// </summary>
        public GetQueryDeviceInfo()
            : this(
            default(Nullable<ZclDisableDefaultResponse>),
            default(Nullable<byte>),
            default(Nullable<UInt16>))
        { }

        public UInt16 NwkAddress { get { return nwkAddress.Value; } }

        public override bool MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.ControlAreaInformation) return false;
            if (command.FrameType != ZclFrameType.ClusterSpecific) return false;
            if (command.Direction != ZclDirection.ClientToServer) return false;
            if (command.ManufacturerCode != ZclManufacturerCode.Standard) return false;
            if (command.CommandId != COMMAND_ID) return false;

            return true;
        }

        public override void Parse(ZclCommand command)
        {
            if (!MatchHeader(command)) throw new MatchHeaderException(
                String.Format("Not a {0} command", GetType().Name), command);
            base.Parse(command);

            // Reads only the first two payload bytes, and anything after them is ignored.
            PayloadReader reader = new PayloadReader(Payload);
            try
            {
                // required
                nwkAddress = reader.GetUInt16();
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
            writer.AddUInt16(nwkAddress.Value);
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;

            GetQueryDeviceInfo response = ZclCommand.As<GetQueryDeviceInfo>(command);
            if (response == null) return false;

            // Runs only after As has confirmed the type, and compares the two addresses with the
            // base helper.
            if (!Match(nwkAddress, response.nwkAddress)) return false;

            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString cs = new ZigBeeCommandString(GetType().Name);
            cs.AddField("nwkAddress", "{0}", nwkAddress);
            AddFieldStrings(cs,
                "sequenceNumber",
                "disableDefaultResponse");
            return cs.ToString();
        }

        Nullable<UInt16> nwkAddress;
    }
}
