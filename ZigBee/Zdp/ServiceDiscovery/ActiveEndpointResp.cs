/*
 * Models the ZDP response on cluster 0x8005, which reports a status and a list of active endpoint
 * numbers for one network address. The payload is a status byte, a 16-bit address, an endpoint
 * count byte and then that many endpoint bytes. Parse decodes it from a received ZdpCommand after
 * MatchHeader checks the cluster id. WriteToPayload builds the same layout for sending, with the
 * list written only when the status is Success.
 */
using System;
using System.Collections.Generic;

namespace ZigBee.Zdp.ServiceDiscovery
{
    public class ActiveEndpointResp : ZdpCommand
    {
        public const UInt16 CLUSTER_ID = 0x8005;

        /// <summary>
        /// Copies the array into a new list, so later changes to the caller's array do not show
        /// here; a null array throws ArgumentNullException.
        /// </summary>
        public ActiveEndpointResp(
            Nullable<ZdpStatus> status,
            Nullable<UInt16> nwkAddressOfInterest,
            byte[] activeEndpointList,
            Nullable<byte> sequenceNumber)
            : this(
            status,
            nwkAddressOfInterest,
            sequenceNumber)
        {
            this.activeEndpointList = new List<byte>(activeEndpointList);
        }

        /// <summary>
        /// The endpoint list is created only by the array constructor and by Parse. Until one of
        /// them runs, ActiveEndpointList throws NullReferenceException.
        /// </summary>
        public ActiveEndpointResp(
            Nullable<ZdpStatus> status,
            Nullable<UInt16> nwkAddressOfInterest,
            Nullable<byte> sequenceNumber)
            : base(
            CLUSTER_ID,
            sequenceNumber)
        {
            this.status = status;
            this.nwkAddressOfInterest = nwkAddressOfInterest;
        }

        public ActiveEndpointResp(
            ZdpCommand command)
        {
            Parse(command);
        }

        public ActiveEndpointResp()
            : this(
            default(Nullable<ZdpStatus>),
            default(Nullable<UInt16>),
            default(Nullable<byte>))
        { }

        public ZdpStatus Status
        {
            get { return status.Value; }
            set { status = value; }
        }

        public UInt16 NwkAddressOfInterest
        {
            get { return nwkAddressOfInterest.Value; }
            set { nwkAddressOfInterest = value; }
        }

        public byte[] ActiveEndpointList
        {
            // Returns a copy, so callers cannot change the stored list through it.
            get { return activeEndpointList.ToArray(); }
        }

        /// <summary>
        /// The cluster id is the only header field checked.
        /// </summary>
        public override bool MatchHeader(ZdpCommand command)
        {
            if (command.ClusterId != CLUSTER_ID) return false;

            return true;
        }

        public override void Parse(ZdpCommand command)
        {
            if (!MatchHeader(command)) throw new MatchHeaderException(
                String.Format("Not a {0} command", GetType().Name), command);
            base.Parse(command);

            PayloadReader reader = new PayloadReader(Payload);
            try
            {
                status = (ZdpStatus)reader.GetUInt8();
                nwkAddressOfInterest = reader.GetUInt16();
                // The count byte is read whatever the status is. For example, the bytes 02, 01, 0B
                // after the address give the list [1, 11]. If the reader throws
                // EndOfPayloadException because fewer bytes remain than the count says, that
                // becomes MalformedCommandException.
                byte activeEndpointCount = reader.GetUInt8();
                activeEndpointList = new List<byte>(activeEndpointCount);
                for (int i = 0; i < activeEndpointCount; i++)
                    activeEndpointList.Add(reader.GetUInt8());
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
            writer.AddUInt8((byte)Status);
            writer.AddUInt16(NwkAddressOfInterest);
            // For any status other than Success, a count of zero is written and the stored list is
            // skipped.
            if (Status == ZdpStatus.Success)
            {
                // The cast keeps only the low 8 bits of Count, so 256 entries would give a count
                // of 0 followed by all 256 bytes.
                writer.AddUInt8((byte)activeEndpointList.Count);
                foreach (byte item in activeEndpointList)
                    writer.AddUInt8(item);
            }
            else
            {
                writer.AddUInt8(0);
            }
        }

        public override bool Match(ZdpCommand command)
        {
            if (!base.Match(command)) return false;

            ActiveEndpointResp response = As<ActiveEndpointResp>(command);
            if (response == null) return false;

            if (!Match(status, response.status)) return false;
            if (!Match(nwkAddressOfInterest, response.nwkAddressOfInterest)) return false;
            if (!Match(activeEndpointList, response.activeEndpointList)) return false;

            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString cs = new ZigBeeCommandString(GetType().Name);
            cs.AddField("status", "{0}", status);
            // The address is printed as four hex digits with a 0x prefix, for example 0x00A1.
            cs.AddField("nwkAddressOfInterest", "0x{0:X4}", nwkAddressOfInterest);
            cs.AddField("activeEndpoints", "{0}", ListToString(activeEndpointList, "{0}"));
            AddFieldStrings(cs,
                "sequenceNumber");
            return cs.ToString();
        }

        Nullable<ZdpStatus> status;
        Nullable<UInt16> nwkAddressOfInterest;
        List<byte> activeEndpointList;
    }
}
