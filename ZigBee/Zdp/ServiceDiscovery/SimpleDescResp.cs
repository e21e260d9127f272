/*
 * Decodes and encodes the ZDP response with cluster id 0x8004, which carries a status, a network
 * address and, on success, a simple descriptor held in the SimpleDescriptor struct. The wire
 * layout is: the status byte, the two-byte address and a length byte. On Success, these follow:
 * endpoint, profile, device id, version, input count and ids, output count and ids. The length
 * byte must equal SimpleDescriptor.Length, which Parse checks and WriteToPayload computes. For any
 * other status, only a zero length is written, and Parse skips the descriptor. The private static
 * Match and SimpleDescriptorToString serve the instance Match and ToString.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZigBee.Zdp.ServiceDiscovery
{
    /// <summary>
    /// A struct whose lists are references, so copying a descriptor shares the same lists, and a
    /// default instance has null lists.
    /// </summary>
    public struct SimpleDescriptor
    {
        public byte endpoint;
        public ushort appProfileId;
        public ushort appDeviceId;
        public byte appDeviceVersion;
        public List<ZigBee.Zcl.ZclClusterId> appInputClusterList;
        public List<ZigBee.Zcl.ZclClusterId> appOutputClusterList;

        /// <summary>
        /// Counts the bytes after the length byte: 1 endpoint + 2 profile + 2 device + 1 version +
        /// 1 input count + 1 output count = 8, plus 2 per id. For example, 3 inputs and 2 outputs
        /// give 8+6+4 = 18. The sum is cast to a byte, and null lists throw.
        /// </summary>
        public byte Length { get { return (byte)(8 + (2 * appInputClusterList.Count) + (2 * appOutputClusterList.Count)); } }

        /// <summary>
        /// Compares the four scalar fields and the sizes of the two lists, but not the ids in them,
        /// so lists of the same size with different ids count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
                return true;

            SimpleDescriptor other = (SimpleDescriptor)obj;
            if (this.endpoint != other.endpoint) return false;
            if (this.appProfileId != other.appProfileId) return false;
            if (this.appDeviceId != other.appDeviceId) return false;
            if (this.appDeviceVersion != other.appDeviceVersion) return false;
            if (this.appInputClusterList.Count != other.appInputClusterList.Count) return false;
            if (this.appOutputClusterList.Count != other.appOutputClusterList.Count) return false;

            return true;
        }

        public override string ToString()
        {
            string iclist = "";
            string oclist = "";
            // Each id is followed by a comma, and each list is wrapped in in(...) or out(...) in
            // the final string.
            foreach (ZigBee.Zcl.ZclClusterId id in appInputClusterList)
            {
                iclist = string.Format("{0} {1},", iclist, id);
            }
            foreach (ZigBee.Zcl.ZclClusterId id in appOutputClusterList)
            {
                oclist = string.Format("{0}{1},", oclist, id);
            }
            return string.Format("EP:{0}, DeviceId: 0x{1:X4}, ProfileId: 0x{2:X4}, version: {3}, in({4}), out({5})", endpoint, appDeviceId, appProfileId, appDeviceVersion, iclist, oclist);
        }
    }

   
    public class SimpleDescResp : ZdpCommand
    {
        public const UInt16 CLUSTER_ID = 0x8004;

        private ZdpStatus? status = null;
        private UInt16? nwkAddressOfInterest = null;
        /// <summary>
        /// Null when no descriptor was given, or after Parse of a non-Success status; the getter
        /// then throws InvalidOperationException.
        /// </summary>
        private SimpleDescriptor? simpleDescriptor;

        public ZdpStatus Status
        {
            get
            {
                return this.status.Value;
            }
            set
            {
                this.status = value;
            }
        }

        public UInt16 NwkAddressOfInterest
        {
            get
            {
                return this.nwkAddressOfInterest.Value;
            }
            set
            {
                this.nwkAddressOfInterest = value;
            }
        }

        public ZigBee.Zdp.ServiceDiscovery.SimpleDescriptor SimpleDescriptor
        {
            get
            {
                return this.simpleDescriptor.Value;
            }
            set
            {
                this.simpleDescriptor = value;
            }
        }

        public SimpleDescResp()
          : this(null, null, null, null)
        {
        }

        /// <summary>
        /// Leaves the address and descriptor null, which fits a non-Success reply, because
        /// WriteToPayload reads the descriptor only on Success. The address is still read there, so
        /// it must be set before writing.
        /// </summary>
        public SimpleDescResp(ZdpStatus? status, byte? sequenceNumber)
          : this(status, null, null, sequenceNumber)
        {
        }

        public SimpleDescResp(ZdpStatus? status, ushort? nwkAddressOfInterest, byte? sequenceNumber)
          : this(status, nwkAddressOfInterest, null, sequenceNumber)
        {
        }

        public SimpleDescResp(ZdpStatus? status, ushort? nwkAddressOfInterest, SimpleDescriptor? simpleDescriptor, byte? sequenceNumber)
          : base(CLUSTER_ID, sequenceNumber)
        {
            this.status = status;
            this.nwkAddressOfInterest = nwkAddressOfInterest;
            this.simpleDescriptor = simpleDescriptor;
        }

        public SimpleDescResp(ZdpCommand command)
        {
            Parse(command);
        }

        public override bool MatchHeader(ZdpCommand command)
        {
            if (command.ClusterId != CLUSTER_ID)
                return false;

            return true;
        }

        public override void Parse(ZdpCommand command)
        {
            if (!MatchHeader(command))
                throw new MatchHeaderException(String.Format("Not a {0} command", GetType().Name), command);

            base.Parse(command);

            PayloadReader reader = new PayloadReader(Payload);
            try
            {
                // The byte is cast to ZdpStatus without a range check.
                status = (ZdpStatus)reader.GetUInt8();
                nwkAddressOfInterest = reader.GetUInt16();
                // The length byte is read for every status, but it is checked only on the Success
                // path.
                var byteCount = reader.GetUInt8();
                if (Status.Equals(ZdpStatus.Success))
                {
                    SimpleDescriptor descriptor = new SimpleDescriptor();
                    descriptor.endpoint = reader.GetUInt8();
                    descriptor.appProfileId = reader.GetUInt16();
                    descriptor.appDeviceId = reader.GetUInt16();
                    // Only the low four bits of the version byte are kept, e.g. 0x21 & 0x0f =
                    // 0x01.
                    descriptor.appDeviceVersion = (byte)(reader.GetUInt8() & (0x0f));

                    Byte numIc = reader.GetUInt8();
                    descriptor.appInputClusterList = new List<ZigBee.Zcl.ZclClusterId>(numIc);
                    int i;
                    for (i = 0; i < numIc; i++)
                        descriptor.appInputClusterList.Add((ZigBee.Zcl.ZclClusterId)reader.GetUInt16());

                    Byte numOc = reader.GetUInt8();
                    descriptor.appOutputClusterList = new List<ZigBee.Zcl.ZclClusterId>(numOc);
                    for (i = 0; i < numOc; i++)
                        descriptor.appOutputClusterList.Add((ZigBee.Zcl.ZclClusterId)reader.GetUInt16());

                    // Cross-checks the declared length against the ids actually read. For example,
                    // with 2 inputs and 1 output, the byte must be 14. A mismatch throws with no
                    // inner exception, after status and address have already been set and with the
                    // descriptor left unchanged.
                    if (byteCount != descriptor.Length)
                        throw new MalformedCommandException(String.Format("Malformed {0} command", GetType().Name), command);

                    this.simpleDescriptor = descriptor;
                }
                else {
                    // Clears any descriptor left from an earlier state, so a failure reply never
                    // keeps a stale descriptor.
                    simpleDescriptor = null;
                }
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(String.Format("Malformed {0} command", GetType().Name), command, ex);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);

            writer.AddUInt8((byte)Status);
            writer.AddUInt16(NwkAddressOfInterest);

            if (Status.Equals(ZdpStatus.Success))
            {
                // The length byte is recomputed from the current lists rather than stored, so it
                // always agrees with the ids written after it.
                writer.AddUInt8(SimpleDescriptor.Length);
                writer.AddUInt8(SimpleDescriptor.endpoint);
                writer.AddUInt16(SimpleDescriptor.appProfileId);
                writer.AddUInt16(SimpleDescriptor.appDeviceId);
                // The version is masked with 0x0f, as Parse does, so a round trip keeps the same
                // value.
                writer.AddUInt8((byte)(SimpleDescriptor.appDeviceVersion & 0x0f));
                writer.AddUInt8((byte)SimpleDescriptor.appInputClusterList.Count);

                foreach (ZigBee.Zcl.ZclClusterId id in SimpleDescriptor.appInputClusterList)
                {
                    writer.AddUInt16((UInt16)id);
                }

                writer.AddUInt8((byte)SimpleDescriptor.appOutputClusterList.Count);
                foreach (ZigBee.Zcl.ZclClusterId id in SimpleDescriptor.appOutputClusterList)
                {
                    writer.AddUInt16((UInt16)id);
                }
            }
            else
            {
                // A failure reply ends with a zero length and no descriptor, which matches Parse,
                // which reads the length byte and then stops.
                writer.AddUInt8(0);
            }
        }

        public override bool Match(ZdpCommand command)
        {
            if (!base.Match(command))
                return false;

            SimpleDescResp other = As<SimpleDescResp>(command);
            if (other == null)
                return false;

            if (!Match(this.status, other.status))
                return false;

            if (!Match(this.nwkAddressOfInterest, other.nwkAddressOfInterest))
                return false;

            // The arguments are SimpleDescriptor?, so this call resolves to the static overload at
            // the end of the class.
            if (!Match(this.simpleDescriptor, other.simpleDescriptor))
                return false;

            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString(this.GetType().Name);
            s.AddField("status", "{0}", status);
            s.AddField("nwkAddressOfInterest", "0x{0:X4}", nwkAddressOfInterest);
            // The descriptor is printed when the status is unknown or Success; for any other
            // status it is left out.
            if(status == null || status.Value == ZdpStatus.Success)
            {
                s.AddField("simpleDescriptor", "{0}", SimpleDescriptorToString(simpleDescriptor));
            }
            AddFieldStrings(s, "sequenceNumber");

            return s.ToString();
        }

        /// <summary>
        /// Returns null for a missing descriptor, which ZigBeeCommandString.AddField prints as "?".
        /// </summary>
        static private string SimpleDescriptorToString(SimpleDescriptor? simpleDescriptor)
        {
            if (simpleDescriptor == null)
                return null;

            List<string> text = new List<string>();
            // The invariant culture keeps the number format the same on every machine locale.
            text.Add(string.Format(CultureInfo.InvariantCulture, "endPoint: {0}", simpleDescriptor.Value.endpoint));
            text.Add(string.Format(CultureInfo.InvariantCulture, "profileId: 0x{0:X4}", simpleDescriptor.Value.appProfileId));
            text.Add(string.Format(CultureInfo.InvariantCulture, "deviceId: 0x{0:X4}", simpleDescriptor.Value.appDeviceId));
            text.Add(string.Format(CultureInfo.InvariantCulture, "deviceVersion: 0x{0:X2}", simpleDescriptor.Value.appDeviceVersion));
            text.Add(string.Format(CultureInfo.InvariantCulture, "inClusterList: {0}", ListToString<ZigBee.Zcl.ZclClusterId>(simpleDescriptor.Value.appInputClusterList, "{0}")));
            text.Add(string.Format(CultureInfo.InvariantCulture, "outClusterList: {0}", ListToString<ZigBee.Zcl.ZclClusterId>(simpleDescriptor.Value.appOutputClusterList, "{0}")));
            return "{ " + String.Join(", ", text.ToArray()) + " }";
        }

        /// <summary>
        /// A null on either side acts as a wildcard and matches anything. Length is compared first,
        /// and it already covers the combined size of the two lists.
        /// </summary>
        static private bool Match(SimpleDescriptor? a, SimpleDescriptor? b)
        {
            if (a == null || b == null)
                return true;

            if (a.Value.Length != b.Value.Length)
                return false;

            if (a.Value.endpoint != b.Value.endpoint)
                return false;

            if (a.Value.appProfileId != b.Value.appProfileId)
                return false;

            if (a.Value.appDeviceId != b.Value.appDeviceId)
                return false;

            if (a.Value.appDeviceVersion != b.Value.appDeviceVersion)
                return false;

            // The ids in each list are compared through the base Match<ZclClusterId> helper.
            if (!Match<ZigBee.Zcl.ZclClusterId>(a.Value.appInputClusterList, b.Value.appInputClusterList))
                return false;

            if (!Match<ZigBee.Zcl.ZclClusterId>(a.Value.appOutputClusterList, b.Value.appOutputClusterList))
                return false;

            return true;
        }
    }
}
