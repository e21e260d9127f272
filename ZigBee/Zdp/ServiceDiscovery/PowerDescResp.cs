/*
 * Models the ZDP response on cluster 0x8003, which carries a status, the network address of
 * interest and, only when the status is Success, a power descriptor. The descriptor is packed into
 * one 16-bit word of four 4-bit fields. Each value sits in a nullable field: unset fields match
 * anything in Match, and reading the property of an unset field throws InvalidOperationException.
 * Parse and WriteToPayload use the same byte order: the status byte, the 16-bit address, then the
 * descriptor word.
 */
using System.Collections.Generic;
using System.Globalization;

namespace ZigBee.Zdp.ServiceDiscovery
{
    public class PowerDescResp : ZdpCommand
    {
        public const ushort CLUSTER_ID = 0x8003;

        private ZdpStatus? status;
        public ZdpStatus Status
        {
            get { return status.Value; }
            set { status = value; }
        }

        private ushort? nwkAddressOfInterest;
        public ushort NwkAddressOfInterest
        {
            get { return nwkAddressOfInterest.Value; }
            set { nwkAddressOfInterest = value; }
        }

        /// <summary>
        /// Null when the descriptor is unset or when the parsed status was not Success.
        /// </summary>
        private PowerDescriptor? powerDescriptor;
        public PowerDescriptor PowerDescriptor
        {
            get { return powerDescriptor.Value; }
            set { powerDescriptor = value; }
        }

        /// <summary>
        /// Leaves all values unset, which gives a template that matches any power descriptor
        /// response.
        /// </summary>
        public PowerDescResp() :
            this(null, null, null, null)
        {
        }

        /// <summary>
        /// Builds a response without a descriptor, such as one with a failure status; the address
        /// also stays unset here.
        /// </summary>
        public PowerDescResp(ZdpStatus? status, byte? sequenceNumber) :
            this(status, null, null, sequenceNumber)
        {
        }

        public PowerDescResp(ZdpStatus? status, ushort? nwkAddressOfInterest, byte? sequenceNumber) :
            this(status, nwkAddressOfInterest, null, sequenceNumber)
        {
        }

        public PowerDescResp(ZdpStatus? status, ushort? nwkAddressOfInterest, PowerDescriptor? powerDescriptor, byte? sequenceNumber) :
            base(CLUSTER_ID, sequenceNumber)
        {
            this.status = status;
            this.nwkAddressOfInterest = nwkAddressOfInterest;
            this.powerDescriptor = powerDescriptor;
        }

        public PowerDescResp(ZdpCommand command)
        {
            Parse(command);
        }

        /// <summary>
        /// Only the cluster ID is checked.
        /// </summary>
        public override bool MatchHeader(ZdpCommand command)
        {
            if (command.ClusterId != CLUSTER_ID)
            {
                return false;
            }

            return true;
        }

        public override void Parse(ZdpCommand command)
        {
            if (!MatchHeader(command))
            {
                throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
            }
            base.Parse(command);

            PayloadReader reader = new PayloadReader(Payload);
            try
            {
                status = (ZdpStatus)reader.GetUInt8();
                nwkAddressOfInterest = reader.GetUInt16();
                // The descriptor is read only on Success; otherwise the field is reset to null, so
                // a value from an earlier Parse does not remain.
                if (Status.Equals(ZdpStatus.Success))
                {
                    PowerDescriptor powerDescriptor = new PowerDescriptor();
                    // Unpacks four nibbles from low to high. Example: 0x1234 gives
                    // currentPowerMode 4, availablePowerSources 3, currentPowerSource 2 and
                    // currentPowerSourceLevel 1.
                    ushort value = reader.GetUInt16();
                    powerDescriptor.currentPowerMode = (byte)(value & 0xF);
                    powerDescriptor.availablePowerSources = (byte)((value >> 4) & 0xF);
                    powerDescriptor.currentPowerSource = (byte)((value >> 8) & 0xF);
                    powerDescriptor.currentPowerSourceLevel = (byte)((value >> 12) & 0xF);
                    // The local variable shares the field's name, so this. is needed to store it.
                    this.powerDescriptor = powerDescriptor;
                }
                else
                {
                    this.powerDescriptor = null;
                }
            }
            catch (EndOfPayloadException e)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);

            // Status and address come from the properties and throw if unset.
            writer.AddUInt8((byte)Status);
            writer.AddUInt16(NwkAddressOfInterest);
            // Mirrors Parse: the descriptor word is written only on Success, and in that case an
            // unset descriptor throws.
            if (Status.Equals(ZdpStatus.Success))
            {
                ushort value = 0;
                // Each field is masked to four bits before shifting, so a value above 15 loses its
                // high bits; for example, 0x12 is written as 2. Fields 4, 3, 2 and 1 pack back to
                // 0x1234.
                value |= (ushort)(PowerDescriptor.currentPowerMode & 0xF);
                value |= (ushort)((PowerDescriptor.availablePowerSources & 0xF) << 4);
                value |= (ushort)((PowerDescriptor.currentPowerSource & 0xF) << 8);
                value |= (ushort)((PowerDescriptor.currentPowerSourceLevel & 0xF) << 12);
                writer.AddUInt16(value);
            }
        }

        /// <summary>
        /// Compares the base header first, then the type, then status, address and descriptor in
        /// turn; the descriptor uses the wildcard helper at the end of this class.
        /// </summary>
        public override bool Match(ZdpCommand command)
        {
            if (!base.Match(command))
            {
                return false;
            }

            PowerDescResp response = ZdpCommand.As<PowerDescResp>(command);
            if (response == null)
            {
                return false;
            }

            if (!ZdpCommand.Match(status, response.status))
            {
                return false;
            }

            if (!ZigBeeCommand.Match(nwkAddressOfInterest, response.nwkAddressOfInterest))
            {
                return false;
            }

            if (!Match(powerDescriptor, response.powerDescriptor))
            {
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString commandString = new ZigBeeCommandString(GetType().Name);

            commandString.AddField("status", "{0}", status);
            commandString.AddField("nwkAddressOfInterest", "0x{0:X4}", nwkAddressOfInterest);

            // The descriptor is printed when the status is Success or unset, which are the cases
            // in which Parse reads one.
            if (!status.HasValue || status == ZdpStatus.Success)
            {
                commandString.AddField("powerDescriptor", "{0}", PowerDescriptorToString(powerDescriptor));
            }

            AddFieldStrings(commandString, "sequenceNumber");

            return commandString.ToString();
        }

        /// <summary>
        /// Returns null for an unset descriptor; otherwise lists the four fields as decimal
        /// numbers, formatted with the invariant culture.
        /// </summary>
        private static string PowerDescriptorToString(PowerDescriptor? powerDescriptor)
        {
            if (!powerDescriptor.HasValue)
            {
                return null;
            }

            List<string> parameters = new List<string>();

            parameters.Add(string.Format(CultureInfo.InvariantCulture, "currentPowerMode: {0}",
                powerDescriptor.Value.currentPowerMode));
            parameters.Add(string.Format(CultureInfo.InvariantCulture, "availablePowerSources: {0}",
                powerDescriptor.Value.availablePowerSources));
            parameters.Add(string.Format(CultureInfo.InvariantCulture, "currentPowerSource: {0}",
                powerDescriptor.Value.currentPowerSource));
            parameters.Add(string.Format(CultureInfo.InvariantCulture, "currentPowerSourceLevel: {0}",
                powerDescriptor.Value.currentPowerSourceLevel));
            return "{ " + string.Join(", ", parameters.ToArray()) + " }";
        }

        /// <summary>
        /// Either side null counts as a match; otherwise all four fields must be equal.
        /// </summary>
        private static bool Match(PowerDescriptor? a, PowerDescriptor? b)
        {
            if (!a.HasValue || !b.HasValue)
                return true;
            if (a.Value.currentPowerMode != b.Value.currentPowerMode)
                return false;
            if (a.Value.availablePowerSources != b.Value.availablePowerSources)
                return false;
            if (a.Value.currentPowerSource != b.Value.currentPowerSource)
                return false;
            if (a.Value.currentPowerSourceLevel != b.Value.currentPowerSourceLevel)
                return false;
            return true;
        }
    }
}
