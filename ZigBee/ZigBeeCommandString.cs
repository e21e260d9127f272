/*
 * Builds text of the form Name(field: value, ...). For example, AddField("deviceCount", "{0}", 5)
 * on "X" gives "X(deviceCount: 5)".
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZigBee
{
    public class ZigBeeCommandString
    {
        string id;
        List<string> fields = new List<string>();

        public ZigBeeCommandString(string id)
        {
            this.id = id;
        }

        public void AddField(string id, string format, object obj)
        {
            // A null value prints as "?" and skips the format. A non-null value is formatted with
            // the invariant culture.
            fields.Add(String.Format("{0}: {1}", id, obj != null ? String.Format(CultureInfo.InvariantCulture, format, obj) : "?"));
        }

        /// <summary>
        /// The strings are added as they are, with no "id:" prefix.
        /// </summary>
        public void AddFields(IList<string> fields)
        {
            foreach (string s in fields)
            {
                this.fields.Add(s);
            }
        }

        public override string ToString()
        {
            return String.Format("{0}({1})", id, String.Join(", ", fields.ToArray()));
        }
    }
}
