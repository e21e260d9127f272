/*
 * Holds a network key as a byte array, sixteen zero bytes by default. It prints the key as
 * colon-separated hex pairs and compares two keys byte by byte.
 */
using System;

namespace ZigBee
{
    public class NetworkKey
    {
        public const int N_ZCL_ATTRIBUTE_DATA_NWK_KEY_LEN = 16;

        private byte[] key;

        public NetworkKey()
        {
            key = new byte[N_ZCL_ATTRIBUTE_DATA_NWK_KEY_LEN];

        }
        public NetworkKey(byte[] data)
        {
            // The array is stored rather than copied, so later changes the caller makes to it show
            // in this key.
            key = data;
        }

        public byte[] Key { get { return key; } set { key = value; } }
        public override string ToString()
        {
            // Prints the first sixteen bytes as two-digit upper-case hex joined by colons, so a
            // key starting 01, 0A, FF prints as 01:0A:FF and so on.
            string s = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:X2}", Key[0]);
            for (int i = 1; i < N_ZCL_ATTRIBUTE_DATA_NWK_KEY_LEN; i++)
                s += string.Format(System.Globalization.CultureInfo.InvariantCulture, ":{0:X2}", Key[i]);
            return s;
        }

        public override bool Equals(Object obj)
        {
            if (object.ReferenceEquals(this, obj)) return true;
            var external = obj as NetworkKey;
            if (external == null) return false;
            // Keys of different lengths are never equal; for equal lengths every byte must match.
            if (this.key.Length != external.key.Length) return false;
            for (int i = 0; i < key.Length; i++)
            {
                if (this.key[i] != external.key[i]) return false;
            }

            return true;
        }

    }
}
