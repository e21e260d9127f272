/*
 * Models the foundation Report Attributes command: a list of attribute id/value pairs sent from
 * server to client for a single cluster and manufacturer code. A command is either built from an
 * attribute array or parsed from a received ZclCommand. WriteToPayload and Parse use the same
 * layout: a 16-bit attribute id followed by the attribute's own value encoding, repeated until the
 * payload ends. Match compares against another command as an unordered set, treating a null list
 * on either side as a wildcard, and ToString renders the list for logs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZigBee.Zcl.Foundation
{
    /// <summary>
    /// ReportAttributes command.
    /// </summary>
    public class ReportAttributes : ZclCommand
    {
        #region Constants

        /// <summary>
        /// Command identifier.
        /// </summary>
        public const byte COMMAND_ID = 0x0A;

        #endregion

        #region Fields

        /// <summary>
        /// Null when built through the parameterless or cluster-id constructor, otherwise the
        /// attributes in the order given or parsed; Match and AttributeListToString both treat null
        /// as "no list".
        /// </summary>
        private List<ZclAttribute> attributes;

        #endregion

        #region Properties

        /// <summary>
        /// AttributeList.
        /// </summary>
        public ZclAttribute[] Attributes
        {
            get 
            {
                // Hands out a new array each time, so callers can't add to or remove from the
                // command's own list through it.
                return attributes.ToArray();
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public ReportAttributes()
            : this(null, null, null, null)
        {
        }

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public ReportAttributes(
            byte? sequenceNumber,
            ZclAttribute[] attributes)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, attributes)
        {
        }

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public ReportAttributes(
            ZclDisableDefaultResponse? disableDefaultResponse,
            byte? sequenceNumber,
            ZclAttribute[] attributes)
            : base(null, ZclFrameType.Foundation, ZclDirection.ServerToClient, disableDefaultResponse, null, sequenceNumber, COMMAND_ID)
        {
            // An empty array is rejected because the cluster id and manufacturer code are taken
            // from the first attribute.
            if (attributes.Length == 0)
            {
                throw new ArgumentException("Empty attribute list");
            }

            // The header's cluster and manufacturer code come from the attributes, so the base
            // constructor's null cluster and manufacturer code are overwritten here.
            this.ClusterId = attributes[0].ClusterId;
            this.ManufacturerCode = attributes[0].ManufacturerCode;
            // Every attribute must share the first one's cluster id and manufacturer code, since a
            // single frame header carries one of each.
            foreach (ZclAttribute a in attributes)
            {
                if (this.ClusterId != a.ClusterId || this.ManufacturerCode != a.ManufacturerCode)
                {
                    throw new ArgumentException("Attributes for different clusters mixed");
                }
            }

            // The list is a copy of the array, so later changes to the caller's array don't change
            // this command.
            this.attributes = new List<ZclAttribute>(attributes);
        }

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public ReportAttributes(
            ZclClusterId? clusterId,
            ZclManufacturerCode? manufacturerCode,
            ZclDisableDefaultResponse? disableDefaultResponse,
            byte? sequenceNumber)
            : base(clusterId, ZclFrameType.Foundation, ZclDirection.ServerToClient, disableDefaultResponse, manufacturerCode, sequenceNumber, COMMAND_ID)
        {
            attributes = null;
        }

        /// <summary>
        /// Creates an instance from a ZclCommand object.
        /// </summary>
        public ReportAttributes(ZclCommand command)
        {
            this.Parse(command);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks whether the command has a correct header and can be parsed
        /// as this command.
        /// </summary>
        public override bool MatchHeader(ZclCommand command)
        {
            // The cluster id and manufacturer code aren't checked because this foundation command
            // can report attributes of any cluster.
            if (command.FrameType != ZclFrameType.Foundation) return false;
            if (command.Direction != ZclDirection.ServerToClient) return false;
            if (command.CommandId != COMMAND_ID) return false;
            return true;
        }

        /// <summary>
        /// Parses the command.
        /// </summary>
        public override void Parse(ZclCommand command)
        {
            if (!MatchHeader(command))
            {
                throw new MatchHeaderException(string.Format(
                    "Not a {0} command", GetType().Name), command);
            }

            base.Parse(command);
            PayloadReader reader = new PayloadReader(Payload);

            // Each parse starts a fresh list, so parsing into an existing instance replaces its
            // attributes.
            attributes = new List<ZclAttribute>();
            try
            {
                // Pairs are read until the payload is exhausted; no count is sent, so the end of
                // the payload marks the end of the list.
                while (!reader.EndOfPayload)
                {
                    ushort attributeId = reader.GetUInt16();
                    // Parsed attributes inherit the cluster id and manufacturer code from the
                    // frame header that base.Parse has just filled in.
                    ZclAttribute zclAttribute = new ZclAttribute(this.ClusterId, attributeId, this.ManufacturerCode);
                    zclAttribute.ReadValueFromPayload(reader);
                    attributes.Add(zclAttribute);
                }
            }
            catch (EndOfPayloadException e)
            {
                // A payload that ends partway through an id or a value becomes a
                // MalformedCommandException carrying the original command.
                throw new MalformedCommandException(string.Format(
                    "Malformed {0} command", GetType().Name), command, e);
            }
        }

        /// <summary>
        /// Writes the command's payload to the given PayloadWriter.
        /// </summary>
        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);

            // Written in list order, with the same id-then-value layout that Parse reads back.
            foreach (ZclAttribute a in attributes)
            {
                writer.AddUInt16(a.AttributeId);
                a.WriteValueToPayload(writer);
            }
        }

        /// <summary>
        /// Returns true if the parameter specified values match this command's values.
        /// </summary>
        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;
            ReportAttributes c = As<ReportAttributes>(command);
            if (c == null) return false;

            // A null list on either side acts as a wildcard, so a template built without
            // attributes matches any report that passes base.Match.
            if (attributes == null || c.attributes == null)
            {
                return true;
            }

            if (attributes.Count != c.attributes.Count)
            {
                return false;
            }

            // Both lists are sorted as copies so the stored order is kept. For example, [0x0001,
            // 0x0000] and [0x0000, 0x0001] both become [0x0000, 0x0001] and then compare pairwise.
            List<ZclAttribute> thisAttributes = new List<ZclAttribute>(this.attributes);
            thisAttributes.Sort(CompareAttributes);
            List<ZclAttribute> thatAttributes = new List<ZclAttribute>(c.attributes);
            thatAttributes.Sort(CompareAttributes);
            for (int i = 0; i < thisAttributes.Count; i++)
            {
                if (!thisAttributes[i].Equals(thatAttributes[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        public override string ToString()
        {
            ZigBeeCommandString b = new ZigBeeCommandString(GetType().Name);

            AddFieldStrings(b, "clusterId", "manufacturerCode");
            b.AddField("attributeList", "{0}", AttributeListToString(this.attributes));
            AddFieldStrings(b, "sequenceNumber", "disableDefaultResponse");
            return b.ToString();
        }

        private static string AttributeListToString(
            List<ZclAttribute> attributeList)
        {
            // A null list stays null, so the field shows no value rather than an empty set.
            if (attributeList == null) return null;

            List<string> attributeStringList = 
                new List<string>(attributeList.Count);

            foreach (ZclAttribute a in attributeList)
            {
                // A missing type or value string becomes "?". For example, an attribute with id
                // 0x1A and no type string renders as "Attribute(attributeId: 0x001A, type: ?)".
                if (a.GetTypeString() == null)
                {
                    attributeStringList.Add(string.Format(
                        "Attribute(attributeId: 0x{0:X4}, type: ?)",
                        a.AttributeId));
                }
                else if (a.GetValueString() == null)
                {
                    attributeStringList.Add(string.Format(
                        "Attribute(attributeId: 0x{0:X4}, type: {1}, value: ?)",
                        a.AttributeId,
                        a.GetTypeString()));
                }
                else
                {
                    attributeStringList.Add(string.Format(
                        "Attribute(attributeId: 0x{0:X4}, type: {1}, value: {2})",
                        a.AttributeId,
                        a.GetTypeString(),
                        a.GetValueString()));
                }
            }
            // Entries are joined inside braces, e.g. "{ Attribute(...), Attribute(...) }", or "{
            // }" when the list is empty.
            return "{ " + string.Join(", ", attributeStringList.ToArray()) + " }";
        }

        private static int CompareAttributes(ZclAttribute x, ZclAttribute y)
        {
            // Orders attributes by ascending attribute id only; the values play no part in the
            // sort order.
            return x.AttributeId.CompareTo(y.AttributeId);
        }

        #endregion
    }
}
