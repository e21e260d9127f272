/*
 * Builds, parses and compares the foundation Write Attributes command, whose payload is a run of
 * attribute id and value pairs with no count in front. The constructor that takes attributes
 * copies them into a list and takes the command's cluster id and manufacturer code from the first
 * one, while the four-argument constructor leaves the list null. Parse reads pairs until the
 * payload is used up, WriteToPayload writes them back in list order, and Match compares the
 * attribute sets regardless of order.
 */
using System;
using System.Collections.Generic;

namespace ZigBee.Zcl.Foundation
{
    // Section 2.5.12 Write Attributes
    public class WriteAttributes : ZclCommand
    {
        public const byte COMMAND_ID = 0x02;

        private List<ZclAttribute> attributes;

        /// <summary>
        /// Returns a new array from the list on each call, so changing the array does not change
        /// the command. It throws while the list is null.
        /// </summary>
        public ZclAttribute[] Attributes { get { return attributes.ToArray(); } }

        /// <summary>
        /// With four nulls this call resolves to the clusterId/manufacturerCode overload, so the
        /// attribute list starts out null.
        /// </summary>
        public WriteAttributes()
            : this(null, null, null, null)
        {
        }

        public WriteAttributes(byte? sequenceNumber, ZclAttribute[] attributes)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, attributes)
        {
        }

        /// <summary>
        /// The cluster id and manufacturer code passed to the base are null and are set afterwards
        /// from the attributes. A null array throws when Length is read.
        /// </summary>
        public WriteAttributes(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, ZclAttribute[] attributes)
            : base(null, ZclFrameType.Foundation, ZclDirection.ClientToServer, disableDefaultResponse, null, sequenceNumber, COMMAND_ID)
        {
            // Check if cluster is empty
            if (attributes.Length == 0) throw new ArgumentException("Empty attribute list");

            // Check if more than one cluster
            ClusterId = attributes[0].ClusterId;
            ManufacturerCode = attributes[0].ManufacturerCode;
            foreach (ZclAttribute attribute in attributes)
            {
                // Every attribute must share the first one's cluster id and manufacturer code,
                // because the command holds a single pair of them. Any mismatch throws
                // ArgumentException.
                if (ClusterId != attribute.ClusterId || ManufacturerCode != attribute.ManufacturerCode)
                    throw new ArgumentException("Attributes for different clusters mixed");
            }

            // Copy
            this.attributes = new List<ZclAttribute>(attributes);
        }

        public WriteAttributes(ZclClusterId? clusterId, ZclManufacturerCode? manufacturerCode, ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber)
            : base(clusterId, ZclFrameType.Foundation, ZclDirection.ClientToServer, disableDefaultResponse, manufacturerCode, sequenceNumber, COMMAND_ID)
        {
            // Must be set by child class in callback
            attributes = null;
        }

        public WriteAttributes(ZclCommand command)
        {
            Parse(command);
        }

        public override bool MatchHeader(ZclCommand command)
        {
            if (command.FrameType != ZclFrameType.Foundation) return false;
            // The cluster id and manufacturer code are not checked, so a write to any cluster is
            // accepted.
            if (command.Direction != ZclDirection.ClientToServer) return false;
            if (command.CommandId != COMMAND_ID) return false;
            return true;
        }

        public override void Parse(ZclCommand command)
        {
            // Check class
            if (!MatchHeader(command))
            {
                throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
            }

            // Parse base class
            base.Parse(command);

            PayloadReader payload = new PayloadReader(Payload);
            // A fresh list replaces any earlier one, and an empty payload leaves it empty.
            attributes = new List<ZclAttribute>();

            try
            {
                // There is no attribute count, so the loop runs until the reader reports the end.
                // Each pair is a 16-bit attribute id followed by a value whose length
                // ReadValueFromPayload decides, and a value cut short partway is reported as
                // malformed.
                while (!payload.EndOfPayload)
                {
                    UInt16 attributeId = payload.GetUInt16();
                    // Each parsed attribute takes the cluster id and manufacturer code from the
                    // command header, since the payload carries only the attribute id.
                    ZclAttribute attribute = new ZclAttribute(ClusterId, attributeId, ManufacturerCode);
                    attribute.ReadValueFromPayload(payload);
                    attributes.Add(attribute);
                }
            }
            catch (EndOfPayloadException e)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // Writes the attributes in list order, which is the order given to the constructor or
            // read by Parse. The list must not be null here.
            foreach (ZclAttribute attribute in attributes)
            {
                writer.AddUInt16(attribute.AttributeId);
                attribute.WriteValueToPayload(writer);
            }
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;

            WriteAttributes other = ZclCommand.As<WriteAttributes>(command);
            if (other == null) return false;

            // Null is wildcard
            if (attributes == null || other.attributes == null) return true;

            // Different counts fail at once. Equal counts are compared after sorting by attribute
            // id, so lists with ids [0x0002, 0x0001] and [0x0001, 0x0002] match when the
            // attributes with equal ids are Equal.
            if (attributes.Count != other.attributes.Count) return false;
            // Sort copies of the attributes in-case the base class requires this for comparison
            List<ZclAttribute> sortedAttributes = new List<ZclAttribute>(attributes);
            // Sorting copies leaves the stored list, and therefore the written order, unchanged.
            sortedAttributes.Sort(CompareAttributes);
            List<ZclAttribute> otherSortedAttributes = new List<ZclAttribute>(other.attributes);
            otherSortedAttributes.Sort(CompareAttributes);
            // Compare the elements
            for (int position = 0; position < sortedAttributes.Count; position++)
            {
                // Attributes at the same sorted position are compared with ZclAttribute.Equals.
                if (!sortedAttributes[position].Equals(otherSortedAttributes[position])) return false;
            }

            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString builder = new ZigBeeCommandString(GetType().Name);

            AddFieldStrings(builder, "clusterId", "manufacturerCode");

            builder.AddField("attributeList", "{0}", AttributeListToString(attributes));

            AddFieldStrings(builder, "sequenceNumber", "disableDefaultResponse");

            return builder.ToString();
        }

        private static string AttributeListToString(List<ZclAttribute> attributeList)
        {
            if (attributeList == null) return null;
            List<string> builder = new List<string>(attributeList.Count);
            foreach (ZclAttribute attribute in attributeList)
            {
                // An attribute with no type string prints "?" for the type and leaves out the
                // value. One with a type but no value string prints "?" for the value. The id is
                // shown as four hex digits, so attribute 5 appears as 0x0005.
                if (attribute.GetTypeString() == null)
                {
                    builder.Add(string.Format("Attribute(attributeId: 0x{0:X4}, type: ?)",
                        attribute.AttributeId));
                }
                else if (attribute.GetValueString() == null)
                {
                    builder.Add(string.Format("Attribute(attributeId: 0x{0:X4}, type: {1}, value: ?)",
                        attribute.AttributeId, attribute.GetTypeString()));
                }
                else
                {
                    builder.Add(string.Format("Attribute(attributeId: 0x{0:X4}, type: {1}, value: {2})",
                        attribute.AttributeId, attribute.GetTypeString(), attribute.GetValueString()));
                }
            }
            // A null list gives null, and an empty list gives "{  }".
            return "{ " + String.Join(", ", builder.ToArray()) + " }";
        }

        private static int CompareAttributes(ZclAttribute x, ZclAttribute y)
        {
            // Orders attributes by attribute id only.
            return x.AttributeId.CompareTo(y.AttributeId);
        }
    }
}
