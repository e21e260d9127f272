/*
 * Represents one inter-PAN scan response: it decodes the command's payload into nullable fields,
 * encodes those fields back out in the same order, compares two responses field by field and
 * renders them as text. Parse and WriteToPayload share one fixed layout of 29 bytes, followed by a
 * 7-byte sub-device block that appears only when the sub-device count equals 1, so the two methods
 * must change together. The nullable backing fields let a partly filled instance exist, but the
 * public getters throw when read before a value is set.
 */
using System;

namespace ZigBee.InterPan
{
    public class ScanResponse : InterPanCommand
    {
        /// <summary>
        /// Parse accepts a command only when its CommandId equals this value, and the full
        /// constructor passes it to the base so that built responses carry it.
        /// </summary>
        public const byte COMMAND_ID = 0x01;

        /// <summary>
        /// Each field is nullable so that null can mean "not set". The matching property returns
        /// .Value, which throws InvalidOperationException while the field is null, whereas ToString
        /// and Match read the fields directly and tolerate null.
        /// </summary>
        private uint? transactionId;
        private byte? rssiCorrection;
        private ZigBeeInfo zigBeeInfo;
        private ClsnInfo clsnInfo;
        private UInt16? keyBitMask;
        private uint? responseId;
        private UInt64? extendedPanId;
        private byte? networkUpdateId;
        private byte? channel;
        private UInt16? panId;
        private UInt16? networkAddress;
        private byte? numberSubDevices;
        private byte? totalGroupIds;
        /// <summary>
        /// The five fields from endPoint to groupIds describe a single sub-device. Parse fills them
        /// only when numberSubDevices is 1 and otherwise sets them to null.
        /// </summary>
        private byte? endPoint;
        private UInt16? profileId;
        private UInt16? deviceId;
        private byte? version;
        private byte? groupIds;

        public UInt32 TransactionId
        {
            get { return transactionId.Value; }
            set { transactionId = value; }
        }

        public byte RssiCorrection
        {
            get { return rssiCorrection.Value; }
            set { rssiCorrection = value; }
        }

        public ZigBeeInfo ZigBeeInfo
        {
            get { return zigBeeInfo; }
            set { zigBeeInfo = value; }
        }

        public ClsnInfo ClsnInfo
        {
            get { return clsnInfo; }
            set { clsnInfo = value; }
        }

        public UInt16 KeyBitMask
        {
            get { return keyBitMask.Value; }
            set { keyBitMask = value; }
        }

        public uint ResponseId
        {
            get { return responseId.Value; }
            set { responseId = value; }
        }

        public UInt64 ExtendedPanId
        {
            get { return extendedPanId.Value; }
            set { extendedPanId = value; }
        }

        public byte NetworkUpdateId
        {
            get { return networkUpdateId.Value; }
            set { networkUpdateId = value; }
        }

        public byte Channel
        {
            get { return channel.Value; }
            set { channel = value; }
        }

        public UInt16 PanId
        {
            get { return panId.Value; }
            set { panId = value; }
        }

        public UInt16 NetworkAddress
        {
            get { return networkAddress.Value; }
            set { networkAddress = value; }
        }

        public byte NumberSubDevices
        {
            get { return numberSubDevices.Value; }
            set { numberSubDevices = value; }
        }

        public byte TotalGroupIds
        {
            get { return totalGroupIds.Value; }
            set { totalGroupIds = value; }
        }

        public byte EndPoint
        {
            get { return endPoint.Value; }
            set { endPoint = value; }
        }

        public UInt16 ProfileId
        {
            get { return profileId.Value; }
            set { profileId = value; }
        }

        public UInt16 DeviceId
        {
            get { return deviceId.Value; }
            set { deviceId = value; }
        }

        public byte Version
        {
            get { return version.Value; }
            set { version = value; }
        }

        public byte GroupIds
        {
            get { return groupIds.Value; }
            set { groupIds = value; }
        }

        /// <summary>
        /// Calls the full constructor with 19 nulls, one for the sequence number and one for each
        /// of the 18 fields, so every property stays unreadable until it is assigned.
        /// </summary>
        public ScanResponse()
            : this(null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null)
        {
        }

        /// <summary>
        /// Sets only the transaction id and ClsnInfo, and leaves the sequence number and all other
        /// fields null.
        /// </summary>
        public ScanResponse(uint? transactionId, ClsnInfo clsnInfo)
            : this(null, transactionId, null, null, clsnInfo, null, null, null, null, null, null, null, null, null, null, null, null, null, null)
        {
        }

        public ScanResponse(byte? sequenceNumber, uint? transactionId, byte? rssiCorrection, ZigBeeInfo zigBeeInfo, ClsnInfo clsnInfo, UInt16? keyBitMask, uint? responseId, UInt64? extendedPanId, byte? networkUpdateId, byte? channel, UInt16? panId, UInt16? networkAddress, byte? numberSubDevices, byte? totalGroupIDs, byte? endPoint, UInt16? profileId, UInt16? deviceId, byte? version, byte? groupIds)
            : base(sequenceNumber, COMMAND_ID)
        {
            this.transactionId = transactionId;
            this.rssiCorrection = rssiCorrection;
            this.zigBeeInfo = zigBeeInfo;
            this.clsnInfo = clsnInfo;
            this.keyBitMask = keyBitMask;
            this.responseId = responseId;
            this.extendedPanId = extendedPanId;
            this.networkUpdateId = networkUpdateId;
            this.channel = channel;
            this.panId = panId;
            this.networkAddress = networkAddress;
            this.numberSubDevices = numberSubDevices;
            this.totalGroupIds = totalGroupIDs;
            this.endPoint = endPoint;
            this.profileId = profileId;
            this.deviceId = deviceId;
            this.version = version;
            this.groupIds = groupIds;
        }

        /// <summary>
        /// Builds a response from a received command by running Parse on it, which throws if the
        /// command id differs or the payload runs short.
        /// </summary>
        public ScanResponse(InterPanCommand command)
        {
            Parse(command);
        }

        public override bool MatchHeader(InterPanCommand command)
        {
            // Only the command id is checked, and no other header field is compared.
            if (command.CommandId != COMMAND_ID) return false;
            return true;
        }

        public override void Parse(InterPanCommand command)
        {
            // Check class
            if (!MatchHeader(command))
            {
                // Commands of another type are rejected before any bytes are read, so the fields
                // keep their earlier values.
                throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
            }

            // Parse base class
            base.Parse(command);

            // The reader walks Payload from its start and takes each field in the same fixed order
            // that WriteToPayload uses.
            PayloadReader payload = new PayloadReader(Payload);

            try
            {
                // The fixed part has these sizes in bytes: transaction id 4, RSSI correction 1,
                // ZigBee info 1, CLSN info 1, key bit mask 2, response id 4, extended PAN id 8,
                // network update id 1, channel 1, PAN id 2, network address 2, sub-device count 1
                // and total group ids 1, which adds up to 29 bytes.
                transactionId = payload.GetUInt32();
                rssiCorrection = payload.GetUInt8();
                // Each raw byte is handed to the ZigBeeInfo or ClsnInfo constructor, and ToByte in
                // WriteToPayload turns each back into one byte.
                zigBeeInfo = new ZigBeeInfo(payload.GetUInt8());
                clsnInfo = new ClsnInfo(payload.GetUInt8());
                keyBitMask = payload.GetUInt16();
                responseId = payload.GetUInt32();
                extendedPanId = payload.GetUInt64();
                networkUpdateId = payload.GetUInt8();
                channel = payload.GetUInt8();
                panId = payload.GetUInt16();
                networkAddress = payload.GetUInt16();
                numberSubDevices = payload.GetUInt8();
                totalGroupIds = payload.GetUInt8();
                // The optional block (endpoint 1, profile id 2, device id 2, version 1, group ids
                // 1, so 7 bytes) is read only for exactly one sub-device. A count of 0 or 2 skips
                // it, and with a count of 1 the payload needs 36 bytes in all. Bytes after the
                // last field read are not examined.
                if (NumberSubDevices == 1)
                {
                    endPoint = payload.GetUInt8();
                    profileId = payload.GetUInt16();
                    deviceId = payload.GetUInt16();
                    version = payload.GetUInt8();
                    groupIds = payload.GetUInt8();
                }
                else
                {
                    // Clearing these fields stops values from an earlier parse on the same
                    // instance from surviving when the new response has no sub-device block.
                    endPoint = null;
                    profileId = null;
                    deviceId = null;
                    version = null;
                    groupIds = null;
                }
            }
            catch (EndOfPayloadException e)
            {
                // Running out of bytes at any field is reported as a malformed command that wraps
                // the reader's exception. Fields read before that point keep their new values.
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            // Every write below reads a property's .Value or calls ToByte, so all fields of the
            // fixed part must be set first, and ZigBeeInfo and ClsnInfo must be non-null.
            base.WriteToPayload(writer);
            writer.AddUInt32(TransactionId);
            writer.AddUInt8(RssiCorrection);
            writer.AddUInt8(ZigBeeInfo.ToByte());
            writer.AddUInt8(ClsnInfo.ToByte());
            writer.AddUInt16(KeyBitMask);
            writer.AddUInt32(ResponseId);
            writer.AddUInt64(ExtendedPanId);
            writer.AddUInt8(NetworkUpdateId);
            writer.AddUInt8(Channel);
            writer.AddUInt16(PanId);
            writer.AddUInt16(NetworkAddress);
            writer.AddUInt8(NumberSubDevices);
            writer.AddUInt8(TotalGroupIds);
            // Mirrors Parse: the sub-device block is written only when NumberSubDevices is 1, and
            // then all five of its fields must be set.
            if (NumberSubDevices == 1)
            {
                writer.AddUInt8(EndPoint);
                writer.AddUInt16(ProfileId);
                writer.AddUInt16(DeviceId);
                writer.AddUInt8(Version);
                writer.AddUInt8(GroupIds);
            }
        }

        public override bool Match(InterPanCommand command)
        {
            // The base comparison runs first. The command is then converted with As, and a null
            // result means it is not a ScanResponse.
            if (!base.Match(command)) return false;

            ScanResponse other = InterPanCommand.As<ScanResponse>(command);
            if (other == null) return false;

            // Fields are compared one by one in declaration order, and the first mismatch ends the
            // check.
            if (!Match(transactionId, other.transactionId)) return false;
            if (!Match(rssiCorrection, other.rssiCorrection)) return false;
            // These two calls resolve to the static overloads at the end of the class, where a
            // null on either side counts as a match.
            if (!Match(zigBeeInfo, other.zigBeeInfo)) return false;
            if (!Match(clsnInfo, other.clsnInfo)) return false;
            if (!Match(keyBitMask, other.keyBitMask)) return false;
            if (!Match(responseId, other.responseId)) return false;
            if (!Match(extendedPanId, other.extendedPanId)) return false;
            if (!Match(networkUpdateId, other.networkUpdateId)) return false;
            if (!Match(channel, other.channel)) return false;
            if (!Match(panId, other.panId)) return false;
            if (!Match(networkAddress, other.networkAddress)) return false;
            if (!Match(numberSubDevices, other.numberSubDevices)) return false;
            if (!Match(totalGroupIds, other.totalGroupIds)) return false;
            if (!Match(endPoint, other.endPoint)) return false;
            if (!Match(profileId, other.profileId)) return false;
            if (!Match(deviceId, other.deviceId)) return false;
            if (!Match(version, other.version)) return false;
            if (!Match(groupIds, other.groupIds)) return false;

            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString builder = new ZigBeeCommandString(GetType().Name);
            builder.AddField("transactionId", "{0}", transactionId);
            builder.AddField("rssiCorrection", "{0}", rssiCorrection);
            builder.AddField("zigBeeInfo", "{0}", zigBeeInfo);
            builder.AddField("clsnInfo", "{0}", clsnInfo);
            builder.AddField("keyBitMask", "{0}", keyBitMask);
            builder.AddField("responseId", "{0}", responseId);
            builder.AddField("extendedPanId", "{0}", extendedPanId);
            builder.AddField("networkUpdateId", "{0}", networkUpdateId);
            builder.AddField("channel", "{0}", channel);
            builder.AddField("panId", "{0}", panId);
            builder.AddField("networkAddress", "{0}", networkAddress);
            builder.AddField("numberSubDevices", "{0}", numberSubDevices);
            builder.AddField("totalGroupIds", "{0}", totalGroupIds);
            // The sub-device fields are printed only when the count is 1, which matches the layout
            // that Parse and WriteToPayload use.
            if (numberSubDevices != null && numberSubDevices == 1)
            {
                builder.AddField("endPoint", "{0}", endPoint);
                builder.AddField("profileId", "{0}", profileId);
                builder.AddField("deviceId", "{0}", deviceId);
                builder.AddField("version", "{0}", version);
                builder.AddField("groupIds", "{0}", groupIds);
            }

            // The inherited sequence number is added after the scan fields.
            AddFieldStrings(builder, "sequenceNumber");

            return builder.ToString();
        }

        #region Match Filtering

        /// <summary>
        /// A null on either side acts as a wildcard, so a template with no ZigBeeInfo matches any
        /// response; otherwise the objects' Equals decides.
        /// </summary>
        public static bool Match(ZigBeeInfo a, ZigBeeInfo b) { return (a == null || b == null || a.Equals(b)); }
        public static bool Match(ClsnInfo a, ClsnInfo b) { return (a == null || b == null || a.Equals(b)); }

        #endregion
    }
}
