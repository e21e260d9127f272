/*
 * Root of the ZCL and ZDP command classes. It holds static Match overloads for numeric, key and
 * string fields. Each overload counts a null on either side as a match, which lets unset fields in
 * a pattern command act as wildcards.
 */
namespace ZigBee
{
    public class ZigBeeCommand
    {
        #region Static

        /// <summary>
        /// For example, Match(null, 5) and Match(5, 5) are true, while Match(4, 5) is false.
        /// </summary>
        public static bool Match(byte? a, byte? b)
        {
            return (a == null || b == null) || a.Equals(b);
        }

        public static bool Match(ushort? a, ushort? b)
        {
            return (a == null || b == null) || a.Equals(b);
        }

        public static bool Match(uint? a, uint? b)
        {
            return (a == null || b == null) || a.Equals(b);
        }

        public static bool Match(ulong? a, ulong? b)
        {
            return (a == null || b == null) || a.Equals(b);
        }

        public static bool Match(NetworkKey a, NetworkKey b)
        {
            return (a == null || b == null) || a.Equals(b);
        }

        /// <summary>
        /// string.Equals(string) compares ordinally and is case-sensitive, so "Abc" does not match
        /// "abc".
        /// </summary>
        public static bool Match(string a, string b)
        {
            return (a == null || b == null) || a.Equals(b);
        }

        #endregion
    }
}
