using System;
using System.Collections.Generic;
using System.Text;

namespace ZigBee
{
    /// <summary>Zigbee Payload</summary>
    public class Payload : List<Byte>
    {
        /// <summary>The Zero length Payload singleton</summary>
        public static readonly Payload Empty = new Payload();

        /// <summary>Create an empty payload</summary>	
        public Payload()
        {
        }

        /// <summary>Create a payload from a byte array</summary>	
        /// <param name="data">The bytes of the created payload</param>
        public Payload(Byte[] data)
            : base(data)
        {
        }

        /// <summary>Create a payload from a string in hex format</summary>	
        /// <param name="data">a string in hex format</param>
        public Payload(String data)
        {
            // Each byte takes two hex characters, so "0AFF" becomes 0x0A, 0xFF, and an empty
            // string gives an empty payload.
            for (int ii = 0; ii < data.Length; ii = ii + 2)
            {
                try
                {
                    this.Add(Convert.ToByte(data.Substring(ii, 2), 16));
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    // An odd-length string runs out of characters on the last pair and is reported
                    // as ArgumentException. A non-hex character throws FormatException from
                    // Convert.ToByte instead.
                    throw new ArgumentException("Invalid hex string", ex);
                }
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            for (int ii = 0; ii < this.Count; ii++)
            {
                // Two uppercase digits per byte (10 becomes "0A"), so the output can be fed back
                // to the string constructor.
                sb.AppendFormat("{0:X2}", this[ii]);
            }

            return sb.ToString();
        }
    }
}
