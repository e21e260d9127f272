/*
 * Packs and unpacks a one-byte field that holds a two-bit logical type in bits 0–1 and a
 * receive-on-when-idle flag in bit 2. Both are kept as nullable enums so that Equals can skip a
 * value missing on either side.
 */
using System;
using System.Collections.Generic;

namespace ZigBee.InterPan
{
    public class ZigBeeInfo
    {
        public ZigBeeInfo(
            LogicalType logicalType,
            RxOnWhenIdle rxOnWhenIdle)
        {
            this.logicalType = logicalType;
            this.rxOnWhenIdle = rxOnWhenIdle;
        }

        public ZigBeeInfo(
            byte zigBeeInfo)
        {
            // Bits 3–7 are dropped. For example, 0xFE decodes to logical type 2 and flag 1, and
            // ToByte returns 0x06.
            logicalType = (LogicalType)(zigBeeInfo & 0x03);
            rxOnWhenIdle = (RxOnWhenIdle)((zigBeeInfo >> 2) & 0x01);
        }

        public LogicalType LogicalType { get { return logicalType.Value; } }
        public RxOnWhenIdle RxOnWhenIdle { get { return rxOnWhenIdle.Value; } }

        public byte ToByte()
        {
            // Reads both values through the properties, so both must be set or
            // InvalidOperationException is thrown.
            return (byte)(
                ((byte)LogicalType) |
                ((byte)RxOnWhenIdle << 2));
        }

        public override bool Equals(object obj)
        {
            if (Object.ReferenceEquals(this, obj)) return true;
            ZigBeeInfo that = obj as ZigBeeInfo;
            if (that == null) return false;

            // A value is compared only when both instances have it, as in the other bit-field
            // class.
            if (logicalType.HasValue && that.logicalType.HasValue)
            {
                if (logicalType != that.logicalType) return false;
            }

            if (rxOnWhenIdle.HasValue && that.rxOnWhenIdle.HasValue)
            {
                if (rxOnWhenIdle != that.rxOnWhenIdle) return false;
            }

            return true;
        }

        public override string ToString()
        {
            List<string> list = new List<string>();
            list.Add(String.Format("logicalType: {0}",
                (this.logicalType == null ? "?" : this.LogicalType.ToString())));
            list.Add(String.Format("rxOnWhenIdle: {0}",
                (this.rxOnWhenIdle == null ? "?" : this.RxOnWhenIdle.ToString())));
            return "{ " + String.Join(", ", list.ToArray()) + " }";
        }

        Nullable<LogicalType> logicalType;
        Nullable<RxOnWhenIdle> rxOnWhenIdle;
    }
}
