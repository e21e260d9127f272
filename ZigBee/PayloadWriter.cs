/*
 * Appends values to a caller-supplied Payload in the byte order PayloadReader expects. Multi-byte
 * integers go least significant byte first, network keys are copied as their raw bytes, and
 * strings are written as ASCII with no length prefix, so a reader must learn the length elsewhere.
 */
using System.Collections.Generic;
using System.Text;

namespace ZigBee
{
    public class PayloadWriter
    {
        /// <summary>
        /// The payload we are writing to
        /// </summary>
        public Payload payload;

        public PayloadWriter(Payload payload)
        {
            this.payload = payload;
        }

       public void AddUInt8(byte value)
        {
            payload.Add((byte)(value & 0xFF));
        }

       public void AddInt8(sbyte value)
        {
            // The sbyte widens to int before masking, so -1 becomes 0xFF and -2 becomes 0xFE.
            payload.Add((byte)(value & 0xFF));
        }

       public void AddUInt16(ushort value)
        {
            payload.Add((byte)(value & 0xFF));
            payload.Add((byte)(((value) >> 8) & 0xFF));
        }

       public void AddInt16(short value)
        {
            payload.Add((byte)(value & 0xFF));
            // The shift keeps the sign and the mask trims it, so -2 is written as FE FF.
            payload.Add((byte)(((value) >> 8) & 0xFF));
        }

        public void AddUInt32(uint value)
        {
            payload.Add((byte)((value & 0xFF)));
            payload.Add((byte)(((value) >> 8) & 0xFF));
            payload.Add((byte)(((value) >> 16) & 0xFF));
            payload.Add((byte)(((value) >> 24) & 0xFF));
        }

       public void AddUInt64(ulong value)
       {
           payload.Add((byte)(value & 0xFF));
           payload.Add((byte)(((value) >> 8) & 0xFF));
           payload.Add((byte)(((value) >> 16) & 0xFF));
           payload.Add((byte)(((value) >> 24) & 0xFF));
           payload.Add((byte)(((value) >> 32) & 0xFF));
           payload.Add((byte)(((value) >> 40) & 0xFF));
           payload.Add((byte)(((value) >> 48) & 0xFF));
           payload.Add((byte)(((value) >> 56) & 0xFF));
       }

       public void AddNetworkKey(NetworkKey value)
       {
           payload.AddRange(value.Key);
       }

       public void AddString(string value)
       {
           // Encoding.ASCII replaces characters outside ASCII with '?', one byte per character.
           payload.AddRange(Encoding.ASCII.GetBytes(value));
       }
   }
}
