/*
 * Models the foundation Write Attributes Response, command 0x04 sent server to client, which
 * reports either overall success or a list of attributes whose write failed. The attribute list
 * has three states. A null list leaves the result unknown and matches any response. An empty list
 * means success and is written as a single success status byte. A non-empty list holds one status
 * byte and one 16-bit attribute ID per failed attribute. Constructors enforce these rules, Parse
 * rebuilds the list from payload bytes, WriteToPayload emits it, and Match compares lists
 * regardless of order.
 */
using System;
using System.Collections.Generic;

namespace ZigBee.Zcl.Foundation
{
    public class WriteAttributesResponse : ZclCommand
    {
        public const byte COMMAND_ID = 0x04;

        /// <summary>
        /// Holds one of the three list states described above; the Attributes property returns a
        /// new array on each call and throws NullReferenceException when the list is null.
        /// </summary>
        private List<ZclAttribute> attributes;
        public ZclAttribute[] Attributes
            { get { return attributes.ToArray(); } }

        /// <summary>
        /// Four nulls resolve to the constructor taking a nullable cluster, manufacturer, flag and
        /// sequence number, so the list stays null.
        /// </summary>
        public WriteAttributesResponse() :
            this(null, null, null, null)
        {
        }

        /// <summary>
        /// Also leaves the list null; only the sequence number is set.
        /// </summary>
        public WriteAttributesResponse(byte sequenceNumber) :
            this(null, null, null, sequenceNumber)
        {
        }

        public WriteAttributesResponse(ZclClusterId clusterId, ZclManufacturerCode manufacturerCode, byte? sequenceNumber, ZclStatus status) :
            this(clusterId, manufacturerCode, ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, status)
        {
        }

        public WriteAttributesResponse(byte? sequenceNumber, ZclAttribute[] attributes) :
            this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, attributes)
        {
        }

        /// <summary>
        /// Success-only form: any other status throws ArgumentException, and the empty list stored
        /// here is later written as the lone success byte.
        /// </summary>
        public WriteAttributesResponse(ZclClusterId clusterId, ZclManufacturerCode manufacturerCode, ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, ZclStatus status) :
            base(clusterId, ZclFrameType.Foundation, ZclDirection.ServerToClient, disableDefaultResponse, manufacturerCode, sequenceNumber, COMMAND_ID)
        {
            if (status != ZclStatus.Success)
            {
                throw new ArgumentException("Status must be SUCCESS when no attribute list is supplied");
            }

            this.attributes = new List<ZclAttribute>();
        }

        /// <summary>
        /// Cluster and manufacturer are passed to the base as null and then taken from the first
        /// attribute. The list must therefore be non-empty, and every entry must share both values.
        /// An entry with status Success throws, because this list carries only failures.
        /// </summary>
        public WriteAttributesResponse(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, ZclAttribute[] attributes) : 
            base(null, ZclFrameType.Foundation, ZclDirection.ServerToClient, disableDefaultResponse, null, sequenceNumber, COMMAND_ID)
        {
            if (attributes.Length == 0)
            {
                throw new ArgumentException("Empty attribute list");
            }

            ClusterId = attributes[0].ClusterId;
            ManufacturerCode = attributes[0].ManufacturerCode;
            foreach (ZclAttribute attribute in attributes)
            {
                if (ClusterId != attribute.ClusterId || ManufacturerCode != attribute.ManufacturerCode)
                {
                    throw new ArgumentException("Attributes for different clusters mixed");
                }

                if (attribute.Status != null && attribute.Status == ZclStatus.Success)
                {
                    throw new ArgumentException("Attribute cannot have status: SUCCESS");
                }
            }

            // Copies the array, so later changes to the caller's array leave this command
            // unchanged.
            this.attributes = new List<ZclAttribute>(attributes);
        }

        /// <summary>
        /// The list stays null, which makes this instance a template for Match.
        /// </summary>
        public WriteAttributesResponse(ZclClusterId? clusterId, ZclManufacturerCode? manufacturerCode, ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber) :
            base(clusterId, ZclFrameType.Foundation, ZclDirection.ServerToClient, disableDefaultResponse, manufacturerCode, sequenceNumber, COMMAND_ID)
        {
            attributes = null;
        }

        public WriteAttributesResponse(ZclCommand command)
        {
            Parse(command);
        }

        /// <summary>
        /// Cluster and manufacturer are not checked, so a response for any cluster passes.
        /// </summary>
        public override bool MatchHeader(ZclCommand command)
        {
            if (command.FrameType != ZclFrameType.Foundation)
            {
                return false;
            }

            if (command.Direction != ZclDirection.ServerToClient)
            {
                return false;
            }

            if (command.CommandId != COMMAND_ID)
            {
                return false;
            }

            return true;
        }

        public override void Parse(ZclCommand command)
        {
            if (!MatchHeader(command))
            {
                throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
            }
            base.Parse(command);

            PayloadReader reader = new PayloadReader(Payload);
            // Starts a fresh list on each Parse. A payload holding only the success byte leaves
            // the list empty, the same state the success-only constructor sets.
            attributes = new List<ZclAttribute>();
            try
            {
                while (!reader.EndOfPayload)
                {
                    // Each record starts with a status byte. A non-success status is followed by a
                    // 16-bit attribute ID and yields an attribute tagged with this command's
                    // cluster and manufacturer. Example: two such three-byte records give a
                    // two-entry list.
                    ZclStatus status = (ZclStatus)reader.GetUInt8();
                    if (status != ZclStatus.Success)
                    {
                        ushort attributeId = reader.GetUInt16();
                        attributes.Add(new ZclAttribute(ClusterId, attributeId, ManufacturerCode, status));
                    }
                    else
                    {
                        // A success byte is skipped while the list is still empty, but a success
                        // byte that follows a failure record makes the command malformed.
                        if (attributes.Count != 0)
                        {
                            throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command);
                        }
                    }
                }
            }
            catch (EndOfPayloadException e)
            {
                // Reached when a status byte is not followed by a full attribute ID.
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, e);
            }
        }

        /// <summary>
        /// Writes one status byte and one 16-bit ID per attribute, or only the success byte when
        /// the list is empty; a null list makes the foreach throw NullReferenceException.
        /// </summary>
        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);

            foreach (ZclAttribute attribute in attributes)
            {
                writer.AddUInt8((byte)attribute.Status);
                writer.AddUInt16(attribute.AttributeId);
            }

            // If no attribute is included, we must include a "success" attribute
            if (attributes.Count == 0)
            {
                writer.AddUInt8((byte)ZclStatus.Success);
            }
        }

        /// <summary>
        /// Compares the base header first, then the type. A null list on either side matches
        /// anything; otherwise the counts must agree before the contents are compared.
        /// </summary>
        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command))
            {
                return false;
            }

            WriteAttributesResponse response = ZclCommand.As<WriteAttributesResponse>(command);
            if (response == null)
            {
                return false;
            }

            // Consider this command all matching if either is without values
            if (attributes == null || response.attributes == null)
            {
                return true;
            }

            // Both commands have values, so compare them
            if (attributes.Count != response.attributes.Count)
            {
                return false;
            }

            // Sort the lists by attribute ID to make sure they are aligned correctly
            List<ZclAttribute> thisAttributes = new List<ZclAttribute>(attributes);
            thisAttributes.Sort(CompareAttributes);
            List<ZclAttribute> responseAttributes = new List<ZclAttribute>(response.attributes);
            responseAttributes.Sort(CompareAttributes);

            for (int i = 0; i < thisAttributes.Count; ++i)
            {
                if (!thisAttributes[i].Equals(responseAttributes[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// An empty list prints as status SUCCESS; a null list reaches the else branch, where the
        /// helper returns null.
        /// </summary>
        public override string ToString()
        {
            ZigBeeCommandString commandString = new ZigBeeCommandString(GetType().Name);
            AddFieldStrings(commandString, "clusterId", "manufacturerCode");
            if (attributes != null && attributes.Count == 0)
            {
                commandString.AddField("status", "{0}", ZclStatus.Success);
            }
            else
            {
                commandString.AddField("attributeList", "{0}", AttributeListToString(attributes));
            }
            AddFieldStrings(commandString, "sequenceNumber", "disableDefaultResponse");

            return commandString.ToString();
        }

        /// <summary>
        /// Formats each entry as its four-digit hex ID and its status, using ? when the status has
        /// no string. Example: ID 0x10 with no status string gives Attribute(attributeId: 0x0010,
        /// status: ?).
        /// </summary>
        private static string AttributeListToString(List<ZclAttribute> attributeList)
        {
            if (attributeList == null)
            {
                return null;
            }

            List<string> attributeStrings = new List<string>(attributeList.Count);

            foreach (ZclAttribute attribute in attributeList)
            {
                if (attribute.GetStatusString() == null)
                {
                    attributeStrings.Add(string.Format("Attribute(attributeId: 0x{0:X4}, status: ?)",
                        attribute.AttributeId));
                }
                else
                {
                    attributeStrings.Add(string.Format("Attribute(attributeId: 0x{0:X4}, status: {1})",
                        attribute.AttributeId, attribute.GetStatusString()));
                }
            }
            return "{ " + string.Join(", ", attributeStrings.ToArray()) + " }";
        }

        /// <summary>
        /// Orders attributes by ascending attribute ID.
        /// </summary>
        private static int CompareAttributes(ZclAttribute x, ZclAttribute y)
        {
            return x.AttributeId.CompareTo(y.AttributeId);
        }
    }
}
