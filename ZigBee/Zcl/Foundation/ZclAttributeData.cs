/*
 * Holds one typed attribute value and converts it to and from its byte form: a type byte followed
 * by a value whose width depends on that type. Values come either from a PayloadReader or from a
 * constructor for each kind of value. WriteToPayload mirrors the reading constructor case for
 * case, and ToArray wraps it to produce raw bytes. Numbers live in a 64-bit unsigned or signed
 * field, a key in a NetworkKey and strings in a string, and the type decides which field each
 * method consults. Equality and hashing use the type together with the ToString text.
 */
using System;
using System.Text;

namespace ZigBee.Zcl.Foundation
{
    public class ZclAttributeData
    {
        /// <summary>
        /// Byte count of the encoded form, including the leading type byte. For example, UInt16
        /// gives 1 + 2 = 3, and a CharStr "abc" gives 1 + 1 length byte + 3 = 5. Types without a
        /// case report 0.
        /// </summary>
        public int Length
        {
            get
            {
                switch (dataType)
                {
                    case ZclDataType.Boolean:
                    case ZclDataType.Bitmap8:
                    case ZclDataType.UInt8:
                    case ZclDataType.Int8:
                    case ZclDataType.Enum8: return 2;
                    case ZclDataType.UInt16:
                    case ZclDataType.Int16: return 3;
                    case ZclDataType.UInt24: return 4;
                    case ZclDataType.Bitmap32:
                    case ZclDataType.UInt32: return 5;
                    case ZclDataType.IEEE: return 9;
                    case ZclDataType.NetworkKey: return 17;
                    case ZclDataType.OctetStr:
                    case ZclDataType.CharStr: return 2 + dataString.Length;
                    default: return 0;
                }
            }
        }
        private ZclDataType dataType;
        public ZclDataType Type
        {
            get { return dataType; }
        }
        /// <summary>
        /// Unsigned numbers, booleans, enums, bitmaps and IEEE addresses are stored here; signed 8-
        /// and 16-bit values use dataSigned.
        /// </summary>
        private ulong dataUnsigned;
        private long dataSigned;
        /// <summary>
        /// Starts as a fresh key so the byte[] constructor can assign its Key directly.
        /// </summary>
        private NetworkKey dataNetworkKey = new NetworkKey();
        private string dataString;

        public ZclAttributeData(PayloadReader reader)
        {
            // The type byte comes first and selects how many value bytes follow; for a type with
            // no case, only this byte is consumed.
            this.dataType = (ZclDataType)reader.GetUInt8();
            switch (this.dataType)
            {
                case ZclDataType.Boolean:
                case ZclDataType.Bitmap8:
                case ZclDataType.UInt8:
                case ZclDataType.Enum8: dataUnsigned = reader.GetUInt8(); break;
                case ZclDataType.Int8: dataSigned = reader.GetInt8(); break;
                case ZclDataType.UInt16: dataUnsigned = reader.GetUInt16(); break;
                case ZclDataType.Int16: dataSigned = reader.GetInt16(); break;
                // The low 16 bits are read first and the next byte becomes bits 16 to 23, so a
                // 16-bit part of 0x1234 and a byte 0x56 give 0x561234.
                case ZclDataType.UInt24: dataUnsigned = reader.GetUInt16() | ((ulong)reader.GetUInt8() << 16); break;
                case ZclDataType.Bitmap32:
                case ZclDataType.UInt32: dataUnsigned = reader.GetUInt32(); break;
                case ZclDataType.IEEE: dataUnsigned = reader.GetUInt64(); break;
                case ZclDataType.NetworkKey: dataNetworkKey = reader.GetNetworkKey(); break;
                case ZclDataType.OctetStr:
                case ZclDataType.CharStr:
                    {
                        // Strings carry a one-byte length, so at most 255 bytes are read, and each
                        // byte is turned into a char as ASCII.
                        byte length = reader.GetUInt8();
                        byte[] item = new byte[length];
                        for (byte i = 0; i < length; i++)
                            item[i] = reader.GetUInt8();
                        dataString = new string(Encoding.ASCII.GetChars(item));
                    }
                    break;
            }
        }
        public ZclAttributeData(ZclDataType dataType, bool data)
        {
            this.dataType = dataType;
            // Only dataUnsigned is set, which is the field the Boolean case writes and prints.
            this.dataUnsigned = data ? (ulong)1 : 0;
        }
        public ZclAttributeData(ZclDataType dataType, byte[] data)
        {
            this.dataType = dataType;
            // The array becomes the key's bytes; the type is stored as given, and the key is
            // written only when that type is NetworkKey.
            dataNetworkKey.Key = data;
        }
        public ZclAttributeData(ZclDataType dataType, ulong data)
        {
            this.dataType = dataType;
            this.dataUnsigned = data;
            // Both fields are filled, so the value is found whether the type's case reads the
            // signed or the unsigned field.
            this.dataSigned = (long)data;
        }
        public ZclAttributeData(ZclDataType dataType, long data)
        {
            this.dataType = dataType;
            this.dataSigned = data;
            this.dataUnsigned = (ulong)data;
        }
        public ZclAttributeData(ZclDataType dataType, string data)
        {
            this.dataType = dataType;
            this.dataString = data;
        }
        public void WriteToPayload(PayloadWriter writer)
        {
            // Each case writes the same width that the reading constructor reads for that type.
            writer.AddUInt8((byte)Type);
            switch (this.dataType)
            {
                case ZclDataType.Boolean:
                case ZclDataType.Bitmap8:
                case ZclDataType.UInt8:
                case ZclDataType.Enum8: writer.AddUInt8((byte)dataUnsigned); break;
                case ZclDataType.Int8: writer.AddInt8((sbyte)dataSigned); break;
                case ZclDataType.UInt16: writer.AddUInt16((ushort)dataUnsigned); break;
                case ZclDataType.Int16: writer.AddInt16((short)dataSigned); break;
                // Mirrors the reading side: the cast keeps the low 16 bits, then the shift moves
                // bits 16 to 23 into one byte, so 0x561234 becomes 0x1234 followed by 0x56.
                case ZclDataType.UInt24: writer.AddUInt16((ushort)dataUnsigned); writer.AddUInt8((byte)(dataUnsigned >> 16)); break;
                case ZclDataType.Bitmap32:
                case ZclDataType.UInt32: writer.AddUInt32((uint)dataUnsigned); break;
                case ZclDataType.IEEE: writer.AddUInt64(dataUnsigned); break;
                case ZclDataType.NetworkKey: writer.AddNetworkKey(dataNetworkKey); break;
                case ZclDataType.OctetStr:
                case ZclDataType.CharStr:
                    // The length prefix is the string's char count cast to a byte.
                    writer.AddUInt8((byte)dataString.Length);
                    writer.AddString(dataString);
                    break;
            }
        }
        public byte[] ToArray()
        {
            Payload payload = new Payload();
            WriteToPayload(new PayloadWriter(payload));
            return payload.ToArray();
        }
        public override string ToString()
        {
            // Unsigned kinds print dataUnsigned and signed ones print dataSigned; an unlisted type
            // falls through to null.
            switch (this.dataType)
            {
                case ZclDataType.Boolean:
                case ZclDataType.Bitmap8:
                case ZclDataType.Bitmap32:
                case ZclDataType.UInt8:
                case ZclDataType.Enum8:
                case ZclDataType.UInt16:
                case ZclDataType.UInt24:
                case ZclDataType.UInt32:
                    return dataUnsigned.ToString();
                case ZclDataType.Int8:
                case ZclDataType.Int16:
                    return dataSigned.ToString();
                case ZclDataType.IEEE: return Address.Long(dataUnsigned).ToString();
                case ZclDataType.NetworkKey: return dataNetworkKey.ToString();
                case ZclDataType.OctetStr:
                case ZclDataType.CharStr: return dataString;
            }
            return null;
        }
        /// <summary>
        /// Two values are equal when their types match and their printed text matches, so two
        /// UInt16 values of 5 compare equal whichever constructor made them.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
                return true;
            ZclAttributeData other = obj as ZclAttributeData;
            if (other == null)
                return false;
            if (this.Type != other.Type)
                return false;
            if (this.ToString() != other.ToString())
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            // Combines the same two parts that Equals compares, so equal values get equal hashes.
            return Type.GetHashCode() ^ ToString().GetHashCode();
        }
    }
}
