/*
 * Represents the cluster-specific, client-to-server command 0x40 on the DataTransfer cluster. Its
 * payload is a data type byte, then a length byte, then the data itself. Parse checks the header
 * and reads these three parts from the payload copied by the base. WriteToPayload writes them back
 * in the same order after the base fields. Match compares the base fields and the data type.
 */
using System;
using System.Linq;
using ZigBee.Zcl;

namespace ZigBee.Zcl.TunnelCluster
{
    public class TransferData : ZclCommand
    {
        public const byte COMMAND_ID = 0x40;
        public const ZclClusterId CLUSTER_ID = ZclClusterId.DataTransfer;

        /// <summary>
        /// Names a known dataType value; the field itself is a raw byte and accepts any value.
        /// </summary>
        public enum CommandType : byte
        {
            ILIMessage = 0x01
        }

        public byte? dataType;
        public Payload CommandData;

        /// <summary>
        /// The cast selects the single-argument constructor, since a bare null would match the
        /// ZclCommand constructor equally well.
        /// </summary>
        public TransferData()
            : this((byte?)null)
        {
        }

        public TransferData(byte? sequenceNumber, byte? dataType, Payload cmd)
            : this(sequenceNumber)
        {
            this.dataType = dataType;
            this.CommandData = cmd;
        }

        /// <summary>
        /// Represents a Frame command.
        /// </summary>
        /// <param name="sequenceNumber">Sequence number to distinguish commands.</param>
        public TransferData(byte? sequenceNumber)
            : base(CLUSTER_ID, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, ZclDisableDefaultResponse.OnlyOnError, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
        }

        /// <summary>
        /// Builds a strong Frame command out of a weak command.
        /// </summary>
        /// <param name="command">Weak command received over the network</param>
        public TransferData(ZclCommand command)
        {
            Parse(command);
        }

        public override bool MatchHeader(ZclCommand command)
        {
            if (CLUSTER_ID != command.ClusterId) return false;
            if (ZclFrameType.ClusterSpecific != command.FrameType) return false;
            if (ZclDirection.ClientToServer != command.Direction) return false;
            if (ZclManufacturerCode.None != command.ManufacturerCode) return false;
            if (command.CommandId != COMMAND_ID) return false;
            return true;
        }

        public override void Parse(ZclCommand command)
        {
            if (!MatchHeader(command)) throw new MatchHeaderException(string.Format("Not a {0} command", this.GetType().Name), command);
            base.Parse(command);
            var reader = new PayloadReader(Payload);
            try
            {
                this.dataType = reader.GetUInt8();
                byte len = reader.GetUInt8();
                // CommandData takes every byte left after the length byte, whatever count that
                // byte holds: 01 03 AA BB CC gives dataType 01 and data AA BB CC.
                this.CommandData = reader.CopyRemaining();
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", this.GetType().Name), command, ex);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            writer.AddUInt8(this.dataType.Value);
            // The length byte is CommandData.Count cast to byte. Both dataType and CommandData
            // must be set, or this method throws.
            writer.AddUInt8((byte)this.CommandData.Count);
            foreach (var b in this.CommandData)
                writer.AddUInt8(b);
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;
            var external = As<TransferData>(command);
            if (external == null) return false;
            // CommandData is not compared, so two commands that differ only in their data still
            // match.
            if (!Match(this.dataType, external.dataType)) return false;
            return true;
        }

        public override string ToString()
        {
            var command = new ZigBeeCommandString(this.GetType().Name);
            AddFieldStrings(command, "clusterId", "manufacturerCode");
            // CommandData is left out of the string; only its data type is printed.
            command.AddField("dataType", "{0}", dataType);
            AddFieldStrings(command, "sequenceNumber", "disableDefaultResponse");
            return command.ToString();
        }
    }
}
