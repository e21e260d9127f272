using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZigBee
{
    /// <summary>
    /// Sequential little-endian reader over a Payload. Each read advances the position, and reads
    /// past the end throw EndOfPayloadException.
    /// </summary>
    public class PayloadReader
    {
        /// <summary>
        /// The payload we are reading from
        /// </summary>
        private Payload payload;

        /// <summary>
        /// Our current position in the payload
        /// </summary>
        private int index;

        public bool EndOfPayload
        {
            get
            {
                // Skip methods do not check bounds, so index can pass Count. This stays true until
                // then.
                return index >= payload.Count;
            }
        }

        public int PayloadCount
        {
            get
            {
                return payload.Count;
            }
        }

        public PayloadReader(Payload payload)
        {
            this.payload = payload;
            this.index = 0;
        }

        /// <summary>
        /// Creates a new payload from all the bytes remaining in the current payload.
        /// </summary>
        public Payload CopyRemaining()
        {
            try
            {
                // Copies from the current position to the end, giving an empty payload when
                // exactly at the end. Both range exceptions map to EndOfPayloadException.
                return new Payload(this.payload.GetRange(this.index, (payload.Count - index)).ToArray());
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new EndOfPayloadException();
            }
            catch (ArgumentException)
            {
                throw new EndOfPayloadException();
            }
        }

        /// <summary>
        /// Gets the next byte in the payload as an unsigned 8-bit integer, leaving the rest of the bytes in the payload.
        /// </summary>
        /// <returns></returns>
        public byte GetUInt8()
        {
            byte result;
            try
            {
                // index moves only after a successful read, so a failed read leaves the position
                // unchanged.
                result = payload[index];
                index++;
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new EndOfPayloadException();
            }
            return result;
        }

        /// <summary>
        /// Gets the next byte in the payload as a signed 8-bit integer, leaving the rest of the bytes in the payload.
        /// </summary>
        /// <returns></returns>
        public sbyte GetInt8()
        {
            sbyte result;
            try
            {
                result = 0;
                // Bytes 0x80-0xFF become negative in the default unchecked context, e.g. 0xFF
                // gives -1.
                result += (sbyte)payload[index++];
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new EndOfPayloadException();
            }
            return result;
        }

        /// <summary>
        /// Gets the next two bytes in the payload as an unsigned 16-bit integer, leaving the rest of the bytes in the payload.
        /// The next byte will be the least significant byte.
        /// </summary>
        /// <returns></returns>
        public ushort GetUInt16()
        {
            ushort result;
            try
            {
                result = 0;
                // Least significant byte first: 0x34, 0x12 gives 0x1234. If the second byte is
                // missing, index has already moved past the first.
                result += payload[index++];
                result += (ushort)(payload[index++] << 8);
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new EndOfPayloadException();
            }
            return result;
        }

        /// <summary>
        /// Gets the next two bytes in the payload as a signed 16-bit integer, leaving the rest of the bytes in the payload.
        /// The next byte will be the least significant byte.
        /// </summary>
        /// <returns></returns>
        public short GetInt16()
        {
            short result;
            try
            {
                result = 0;
                result += payload[index++];
                // The high byte is cast to short so the sign comes from it: 0xFE, 0xFF gives 254 +
                // (-256) = -2.
                result += (short)(payload[index++] << 8);
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new EndOfPayloadException();
            }
            return result;
        }

        /// <summary>
        /// Gets the next four bytes in the payload as an unsigned 32-bit integer, leaving the rest of the bytes in the payload.
        /// The next byte will be the least significant byte.
        /// </summary>
        /// <returns></returns>
        public uint GetUInt32()
        {
            uint result;
            try
            {
                result = 0;
                result += payload[index++];
                // Cast to uint before shifting so that a high byte of 0x80 or more does not give a
                // negative int.
                result += ((uint)payload[index++] << 8);
                result += ((uint)payload[index++] << 16);
                result += ((uint)payload[index++] << 24);
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new EndOfPayloadException();
            }
            return result;
        }

        /// <summary>
        /// Gets the next eight bytes in the payload as an unsigned 64-bit integer, leaving the rest of the bytes in the payload.
        /// The next byte will be the least significant byte.
        /// </summary>
        /// <returns></returns>
        public ulong GetUInt64()
        {
            ulong result;
            try
            {
                result = 0;
                result += payload[index++];
                // The ulong cast is required because an int shift count is masked to 5 bits.
                // Without it, << 32 would shift by 0.
                result += ((ulong)payload[index++] << 8);
                result += ((ulong)payload[index++] << 16);
                result += ((ulong)payload[index++] << 24);
                result += ((ulong)payload[index++] << 32);
                result += ((ulong)payload[index++] << 40);
                result += ((ulong)payload[index++] << 48);
                result += ((ulong)payload[index++] << 56);
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new EndOfPayloadException();
            }
            return result;
        }

        /// <summary>
        /// Gets the next 128-bit network key in the payload, leaving the rest of the bytes in the payload.
        /// </summary>
        /// <returns></returns>
        public NetworkKey GetNetworkKey()
        {
            try
            {
                NetworkKey result = new NetworkKey();
                // Copies exactly 16 bytes. index advances only if the copy succeeds.
                payload.CopyTo(index, result.Key, 0, 16);
                index += 16;
                return result;
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new EndOfPayloadException();
            }
            catch (ArgumentException)
            {
                throw new EndOfPayloadException();
            }
        }


        /// <summary>
        /// Gets the next "Length" ascii characters, leaving the rest of the bytes in the payload.
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public string GetString(byte length)
        {
            try
            {
                // Copies the whole payload on every call. length counts bytes, and Encoding.ASCII
                // turns bytes above 0x7F into '?'. A length past the end throws before index
                // moves.
                string result = Encoding.ASCII.GetString(this.payload.ToArray(), index, length);
                index += length;
                return result;
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new EndOfPayloadException();
            }
        }

        /// <summary>
        /// No bounds check. Overrunning shows only at the next read or in EndOfPayload.
        /// </summary>
        public void SkipUInt8()
        {
            index++;
        }

        public void SkipUInt16()
        {
            index += 2;
        }

        public void SkipUInt32()
        {
            index += 4;
        }

        public void SkipUInt64()
        {
            index += 8;
        }

        public void SkipNetworkKey()
        {
            index += 16;
        }
    }
}
