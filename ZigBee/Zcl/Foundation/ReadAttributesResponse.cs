/*
 * Represents a ZCL foundation Read Attributes Response sent server to client, carrying a list of
 * attribute records that all share one cluster and manufacturer code. An instance is built from an
 * attribute array, as a template with no list, or by parsing a received ZclCommand. Parsing checks
 * the header, lets the base class load the header fields and Payload, and then decodes the
 * records. WriteToPayload emits the same record layout that Parse reads, and Match treats a
 * missing list as matching any list.
 */
using System;
using System.Collections.Generic;

namespace ZigBee.Zcl.Foundation
{
    public class ReadAttributesResponse : ZclCommand
    {
        public const byte COMMAND_ID = 0x01;
 
        /// <summary>
        /// Null in a template built by the parameterless or four-argument constructor; Parse always
        /// replaces it with a new list, which is empty when the payload holds no records.
        /// </summary>
        private List<ZclAttribute> attributes;
        /// <summary>
        /// ToArray returns a new array, so callers cannot change the internal list through it.
        /// </summary>
        public ZclAttribute[] Attributes { get { return attributes.ToArray(); } }

        /// <summary>
        /// The four nulls select the cluster/manufacturer overload, which leaves the attribute list
        /// null so that Match accepts any list.
        /// </summary>
        public ReadAttributesResponse() :
        this(null, null, null, null)
        {
        }
 
        public ReadAttributesResponse(byte? sequenceNumber, ZclAttribute[] attributes) :
        this(ZclDisableDefaultResponse.OnlyOnError, sequenceNumber, attributes)
        {
        }

        /// <summary>
        /// The base gets a null cluster and manufacturer code, and both are then taken from the
        /// first attribute. Every attribute must carry that same pair because the frame header
        /// holds only one. An empty array or a mix of pairs throws ArgumentException. The array is
        /// copied into a new list.
        /// </summary>
        public ReadAttributesResponse(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber,
            ZclAttribute[] attributes) :
        base(null, ZclFrameType.Foundation, ZclDirection.ServerToClient, disableDefaultResponse,
            null, sequenceNumber, COMMAND_ID)
        {
            if (attributes.Length == 0)
                throw new ArgumentException("Empty attribute list");
            ClusterId = attributes[0].ClusterId;
            ManufacturerCode = attributes[0].ManufacturerCode;
            foreach (ZclAttribute a in attributes)
                if (ClusterId != a.ClusterId || ManufacturerCode != a.ManufacturerCode)
                    throw new ArgumentException("Attributes for different clusters mixed");
            this.attributes = new List<ZclAttribute>(attributes);
        }

        public ReadAttributesResponse(ZclClusterId? clusterId, ZclManufacturerCode? manufacturerCode,
            ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber) :
        base(clusterId, ZclFrameType.Foundation, ZclDirection.ServerToClient, disableDefaultResponse,
            manufacturerCode, sequenceNumber, COMMAND_ID)
        {
            this.attributes = null;
        }
 
        public ReadAttributesResponse(ZclCommand command)
        {
            Parse(command);
        }

        /// <summary>
        /// Cluster and manufacturer code are not checked, so this matches the response for any
        /// cluster; only frame type, direction and command ID decide.
        /// </summary>
        public override bool MatchHeader(ZclCommand command)
        {
            if (command.FrameType != ZclFrameType.Foundation) return false;
            if (command.Direction != ZclDirection.ServerToClient) return false;
            if (command.CommandId != COMMAND_ID) return false;
            return true;
        }

        public override void Parse(ZclCommand command)
        {
            if (!MatchHeader(command)) {
                throw new MatchHeaderException(
                    "Not a " + GetType().Name + " command",
                    command);
            }
            // base.Parse fills the header fields, including the ClusterId and ManufacturerCode
            // given to each decoded attribute, and the Payload read below.
            base.Parse(command);
            PayloadReader payloadReader = new PayloadReader(Payload);
            attributes = new List<ZclAttribute>();
            try {
                // Each record is a 16-bit attribute ID and an 8-bit status, followed by the value
                // only when the status is SUCCESS. A payload that ends partway through a record
                // raises EndOfPayloadException, which is rethrown as MalformedCommandException
                // wrapping the original.
                while (!payloadReader.EndOfPayload) {
                    ushort attributeId = payloadReader.GetUInt16();
                    ZclStatus status = (ZclStatus)payloadReader.GetUInt8();
                    ZclAttribute attribute = new ZclAttribute(ClusterId, attributeId, ManufacturerCode, status, null);
                    if (status == ZclStatus.SUCCESS)
                        attribute.ReadValueFromPayload(payloadReader);
                    attributes.Add(attribute);
                }
            } catch (EndOfPayloadException e) {
                throw new MalformedCommandException(
                    "Malformed " + GetType().Name + " command",
                    command, e);
            }
        }

        public override void WriteToPayload(PayloadWriter writer)
        {
            // Records follow the header in list order, in the layout Parse reads; records whose
            // status is not SUCCESS carry no value.
            base.WriteToPayload(writer);
            foreach (ZclAttribute attribute in attributes) {
                writer.AddUInt16(attribute.AttributeId);
                writer.AddUInt8((byte)attribute.Status);
                if (attribute.Status == ZclStatus.SUCCESS)
                    attribute.WriteValueToPayload(writer);
            }
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;
            ReadAttributesResponse that = As<ReadAttributesResponse>(command);
            if (that == null) return false;
            // A null list on either side acts as a wildcard.
            if (attributes == null || that.attributes == null) return true;
            if (attributes.Count != that.attributes.Count) return false;
            // Sorted copies are compared so that record order does not matter: IDs 0x0002, 0x0000
            // match 0x0000, 0x0002 when each sorted pair is Equal. The stored lists keep their
            // order.
            List<ZclAttribute> a = new List<ZclAttribute>(attributes);
            a.Sort(CompareAttributes);
            List<ZclAttribute> b = new List<ZclAttribute>(that.attributes);
            b.Sort(CompareAttributes);
            for (int i = 0; i < a.Count; i++)
                if (!a[i].Equals(b[i]))
                    return false;
            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString builder = new ZigBeeCommandString(GetType().Name);
            AddFieldStrings(builder, "clusterId", "manufacturerCode");
            builder.AddField("attributeList", "{0}",
                AttributeListToString(attributes));
            AddFieldStrings(builder, "sequenceNumber", "disableDefaultResponse");
            return builder.ToString();
        }

        private static string AttributeListToString(List<ZclAttribute> attributeList)
        {
            if (attributeList == null) return null;
            List<string> desc = new List<string>(attributeList.Count);
            foreach (ZclAttribute attribute in attributeList)
            {
                // Each record is described as far as it is known, a ? marks the first unknown
                // part, and later parts are left out. For example, a successful record for ID 5
                // with known type and value prints as attributeId: 0x0005 with its status, type
                // and value.
                if (attribute.GetStatusString() == null)
                    desc.Add(string.Format("Attribute(attributeId: 0x{0:X4}, status: ?)",
                        attribute.AttributeId));
                else if (attribute.Status != ZclStatus.SUCCESS)
                    desc.Add(string.Format("Attribute(attributeId: 0x{0:X4}, status: {1})",
                        attribute.AttributeId, attribute.GetStatusString()));
                else if (attribute.GetTypeString() == null)
                    desc.Add(string.Format("Attribute(attributeId: 0x{0:X4}, status: {1}, type: ?)",
                        attribute.AttributeId, attribute.GetStatusString()));
                else if (attribute.GetValueString() == null)
                    desc.Add(string.Format("Attribute(attributeId: 0x{0:X4}, status: {1}, type: {2}, value: ?)",
                        attribute.AttributeId, attribute.GetStatusString(), attribute.GetTypeString()));
                else
                    desc.Add(string.Format("Attribute(attributeId: 0x{0:X4}, status: {1}, type: {2}, value: {3})",
                        attribute.AttributeId, attribute.GetStatusString(), attribute.GetTypeString(),
                        attribute.GetValueString()));
            }
            // Entries are joined inside braces; an empty list gives "{  }".
            return "{ " + string.Join(", ", desc.ToArray()) + " }";
        }
 
        /// <summary>
        /// Orders by attribute ID only; Match uses it before comparing the records pairwise.
        /// </summary>
        private static int CompareAttributes(ZclAttribute x, ZclAttribute y)
        {
            return x.AttributeId.CompareTo(y.AttributeId);
        }
    }
}
