/*
 * Represents a ZDP response with cluster id 0x8033 that carries a status, the binding table size,
 * a start index and a list of binding entries. Parse checks only the cluster id and lets the base
 * class parse the common part. It then reads the status and, unless that is NotSupported, the
 * remaining fields and records. WriteToPayload and ToString apply the same NotSupported rule. Each
 * destination is held as an Address, either long with an endpoint or group, and the wire mode byte
 * is derived from it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZigBee.Zdp.NetworkManagement
{
    public class MgmtBindResp : ZdpCommand
    {
        public const ushort CLUSTER_ID = 0x8033;

        private ZdpStatus? status;
        private byte? bindingTableEntries;
        private byte? startIndex;
        /// <summary>
        /// Null after the parameterless and status-only constructors; BindingTableList returns a
        /// ToArray copy and throws while the list is null.
        /// </summary>
        private List<BindingTableListRecord> bindingTableList;

        public ZdpStatus Status
        {
            get { return status.Value; }
            set { status = value; }
        }
        public byte BindingTableEntries
        {
            get { return bindingTableEntries.Value; }
            set { bindingTableEntries = value; }
        }
        public byte StartIndex
        {
            get { return startIndex.Value; }
            set { startIndex = value; }
        }
        public BindingTableListRecord[] BindingTableList
        {
            get { return bindingTableList.ToArray(); }
        }

        public MgmtBindResp()
            : this(default(ZdpStatus?), default(byte?), default(byte?), default(byte?))
        {
        }

        /// <summary>
        /// sequenceNumber comes last here; the array must not be null because it is copied into a
        /// new list, so later changes to the caller's array do not reach this command.
        /// </summary>
        public MgmtBindResp(
            ZdpStatus? status,
            byte? bindingTableEntries,
            byte? startIndex,
            BindingTableListRecord[] bindingTableList,
            byte? sequenceNumber
        ) : this(status, bindingTableEntries, startIndex, sequenceNumber)
        {
            this.bindingTableList = new List<BindingTableListRecord>(bindingTableList);
        }

        /// <summary>
        /// For a response that carries only a status, such as NotSupported; the other fields stay
        /// null.
        /// </summary>
        public MgmtBindResp(
            ZdpStatus? status,
            byte? sequenceNumber
        ) : this(status, default(byte?), default(byte?), sequenceNumber)
        {
        }

        public MgmtBindResp(
            ZdpStatus? status,
            byte? bindingTableEntries,
            byte? startIndex,
            byte? sequenceNumber
        ) : base(CLUSTER_ID, sequenceNumber)
        {
            this.status = status;
            this.bindingTableEntries = bindingTableEntries;
            this.startIndex = startIndex;
        }

        public MgmtBindResp(ZdpCommand command)
        {
            Parse(command);
        }

        public override bool MatchHeader(ZdpCommand command)
        {
            if (command.ClusterId != CLUSTER_ID) {
                return false;
            }

            return true;
        }

        public override void Parse(ZdpCommand command)
        {
            if (!MatchHeader(command)) {
                throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
            }
            base.Parse(command);

            var reader = new PayloadReader(Payload);
            try
            {
                // Layout after status: entries (1 byte), start index (1), record count (1), then
                // per record source IEEE address (8), source endpoint (1), cluster id (2),
                // addressing mode (1) and a destination of 9 bytes for mode 0x03 or 2 bytes
                // otherwise, so a long record is 21 bytes and a group record 14.
                status = (ZdpStatus)reader.GetUInt8();
                
                // the remaining fields are absent when the status is NotSupported
                if (!Status.Equals(ZdpStatus.NotSupported))
                {
                    bindingTableEntries = reader.GetUInt8();
                    startIndex = reader.GetUInt8();
                
                    var bindingListCount = reader.GetUInt8();
                
                    bindingTableList = new List<BindingTableListRecord>(bindingListCount);
                    // The loop counts down, but records are still appended in wire order; a count
                    // of 0 gives an empty list, not null.
                    for (var i = bindingListCount; i > 0; i--)
                    {
                        BindingTableListRecord bindingListRecord;
                        bindingListRecord.srcAddress = reader.GetUInt64();
                        bindingListRecord.srcEndpoint = reader.GetUInt8();
                        bindingListRecord.clusterId = reader.GetUInt16();
                        var dstAddressingMode = reader.GetUInt8();
                        // Mode 0x03 carries an 8-byte IEEE address and an endpoint; every other
                        // mode value is read as a 16-bit group address.
                        if (dstAddressingMode == 0x03)
                        {
                            var dstAddress = reader.GetUInt64();
                            var dstEndpoint = reader.GetUInt8();
                            bindingListRecord.dstAddress = Address.Long(dstAddress, dstEndpoint);
                        }
                        else
                        {
                            var dstAddress = reader.GetUInt16();
                            bindingListRecord.dstAddress = Address.Group(dstAddress);
                        }
                        bindingTableList.Add(bindingListRecord);
                    }
                }
            } catch (EndOfPayloadException exception) {
                // A payload that ends early, even midway through a record, becomes
                // MalformedCommandException with the read error as inner exception.
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, exception);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            writer.AddUInt8((byte)Status);

            // the remaining fields are absent when the status is NotSupported
            if (!Status.Equals(ZdpStatus.NotSupported))
            {
                writer.AddUInt8(BindingTableEntries);
                writer.AddUInt8(StartIndex);
                // A null list is written as zero records; the count is one byte, so the list must
                // hold at most 255 entries for the count to match the records written.
                var bindingTableListArray = bindingTableList == null ? new BindingTableListRecord[0] : BindingTableList;
                writer.AddUInt8((byte)bindingTableListArray.Length);
                foreach (var bindingListRecord in bindingTableListArray)
                {
                    writer.AddUInt64(bindingListRecord.srcAddress);
                    writer.AddUInt8(bindingListRecord.srcEndpoint);
                    writer.AddUInt16(bindingListRecord.clusterId);
                    // Long addresses need Endpoint set because Endpoint.Value is read; any other
                    // addressing mode is written as mode 0x01 with Target cut to 16 bits.
                    if (bindingListRecord.dstAddress.AddressingMode == AddressingMode.Long)
                    {
                        writer.AddUInt8(0x03);
                        writer.AddUInt64(bindingListRecord.dstAddress.Target);
                        writer.AddUInt8(bindingListRecord.dstAddress.Endpoint.Value);
                    }
                    else
                    {
                        writer.AddUInt8(0x01);
                        writer.AddUInt16((ushort)bindingListRecord.dstAddress.Target);
                    }
                }
            }
        }

        public override bool Match(ZdpCommand command)
        {
            if (!base.Match(command)) {
                return false;
            }
            var other = As<MgmtBindResp>(command);
            if (other == null) {
                return false;
            }

            if (!Match(status, other.status)) {
                return false;
            }
            if (!Match(bindingTableEntries, other.bindingTableEntries)) {
                return false;
            }
            if (!Match(startIndex, other.startIndex)) {
                return false;
            }
            // Uses the list overload below, where a null list on either side counts as a match.
            if (!Match(bindingTableList, other.bindingTableList)) {
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            var builder = new ZigBeeCommandString(GetType().Name);
            builder.AddField("status", "{0}", status);
            
            // the remaining fields are absent when the status is NotSupported
            if (status != ZdpStatus.NotSupported)
            {
                builder.AddField("bindingTableEntries", "{0}", bindingTableEntries);
                builder.AddField("startIndex", "{0}", startIndex);
                builder.AddField("bindingTableList", "{0}", BindingListToString(bindingTableList));
            }
            
            AddFieldStrings(builder, "sequenceNumber");
            return builder.ToString();
        }

        /// <summary>
        /// Each entry becomes Binding(srcAddress, srcEndpoint, clusterId, dstAddress) formatted
        /// with invariant culture, all joined inside braces; a null list gives null.
        /// </summary>
        private static string BindingListToString(List<BindingTableListRecord> bindingList)
        {
            if (bindingList == null) {
                return null;
            }
            var bindings = new List<string>(bindingList.Count);
            foreach (var binding in bindingList) {
                var fields = new List<string>();
                fields.Add(string.Format(CultureInfo.InvariantCulture, "srcAddress: {0}", ULongToIeee(binding.srcAddress)));
                fields.Add(string.Format(CultureInfo.InvariantCulture, "srcEndpoint: {0}", binding.srcEndpoint));
                fields.Add(string.Format(CultureInfo.InvariantCulture, "clusterId: 0x{0:X4}", binding.clusterId));
                fields.Add(string.Format(CultureInfo.InvariantCulture, "dstAddress: {0}", binding.dstAddress.ToString()));
                bindings.Add(string.Format(CultureInfo.InvariantCulture, "Binding({0})", string.Join(", ", fields.ToArray())));
            }
            return "{ " + string.Join(", ", bindings.ToArray()) + " }";
        }

        /// <summary>
        /// Splits the value into 8 bytes, highest first, joined with colons: 0x0011223344556677
        /// becomes 00:11:22:33:44:55:66:77, because i = 0 takes the lowest byte 0x77 and stores it
        /// in the last slot.
        /// </summary>
        private static string ULongToIeee(ulong ieee)
        {
            var buffer = new string[8];
            for (int i = 0; i < buffer.Length; i++) {
                buffer[buffer.Length - i - 1] = string.Format(CultureInfo.InvariantCulture, "{0:X2}", (ieee >> (8 * i)) & 0xFF);
            }
            return string.Join(":", buffer);
        }

        /// <summary>
        /// Null on either side counts as a match; otherwise lengths and each record must agree in
        /// order, and the destination endpoint is compared only for long addresses, since Parse
        /// builds group addresses without one.
        /// </summary>
        private static bool Match(List<BindingTableListRecord> a, List<BindingTableListRecord> b)
        {
            if (a == null || b == null) {
                return true;
            }
            if (a.Count != b.Count) {
                return false;
            }
            for (var index = 0; index < a.Count; index++) {
                if (a[index].srcAddress != b[index].srcAddress) {
                    return false;
                }
                if (a[index].srcEndpoint != b[index].srcEndpoint) {
                    return false;
                }
                if (a[index].clusterId != b[index].clusterId) {
                    return false;
                }
                if (a[index].dstAddress.AddressingMode != b[index].dstAddress.AddressingMode) {
                    return false;
                }
                if (a[index].dstAddress.Target != b[index].dstAddress.Target) {
                    return false;
                }
                if (a[index].dstAddress.AddressingMode == AddressingMode.Long) {
                    if (a[index].dstAddress.Endpoint != b[index].dstAddress.Endpoint) {
                        return false;
                    }
                }
            }
            return true;
        }
    }
    
    /// <summary>
    /// One binding entry; dstAddress is either a long address with endpoint or a group address,
    /// matching the two destination forms on the wire.
    /// </summary>
    public struct BindingTableListRecord
    {
        public ulong srcAddress;
        public byte srcEndpoint;
        public ushort clusterId;
        public Address dstAddress;

        public BindingTableListRecord(ulong srcAddress, byte srcEndpoint, ushort clusterId, Address dstAddress)
        {
            this.srcAddress = srcAddress;
            this.srcEndpoint = srcEndpoint;
            this.clusterId = clusterId;
            this.dstAddress = dstAddress;
        }
    }
}
