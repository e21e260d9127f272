using System;
using System.Collections.Generic;

namespace ZigBee.Zcl.Foundation
{
    /// <summary>Zcl Foundation: Read Attributes Request</summary>	
    /// <remarks>Client to Server Foundation Command</remarks>	
    public class ReadAttributes : ZclCommand
    {
        /// <summary>Foundation Read Attributes Command Id</summary>	
        public const Byte COMMAND_ID = 0x00;

        /// <summary>List of attributes to read (non null)</summary>	
        List<ZclAttribute> attributes;

        /// <summary>List of attributes read</summary>	
        public ZclAttribute[] Attributes
        {
            // Throws NullReferenceException when the list is null, as it is after the constructor
            // without an attribute list.
            get { return this.attributes.ToArray(); }
        }

        /// <summary>Create ReadAttributes command request</summary>	
        public ReadAttributes()
            : this(null, null, null, null)
        {
        }

        /// <summary>Create ReadAttributes command request</summary>	
        /// <param name="sequenceNumber">transaction sequence number</param>
        /// <param name="attributes">
        /// List of the attributes to read. All attributes must be in the same cluster.
        /// </param>
        public ReadAttributes(Byte? sequenceNumber, ZclAttribute[] attributes)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, attributes)
        {
        }

        /// <summary>Create ReadAttributes command request</summary>	
        /// <param name="sequenceNumber">transaction sequence number</param>
        /// <param name="attributes">
        /// List of the attributes to read. All attributes must be in the same cluster.
        /// </param>
        public ReadAttributes(ZclDisableDefaultResponse? disableDefaultResponse, Byte? sequenceNumber, ZclAttribute[] attributes)
            : base(null, ZclFrameType.Foundation, ZclDirection.ClientToServer, disableDefaultResponse, null, sequenceNumber, COMMAND_ID)
        {
            // A null array throws NullReferenceException here. An empty one is rejected because
            // the header's cluster and manufacturer code are taken from the first attribute.
            if (attributes.Length == 0) { throw new ArgumentException("Empty attribute list"); }

            // The payload carries only attribute ids, so every attribute must share the cluster
            // and manufacturer code stored in the header.
            this.ClusterId = attributes[0].ClusterId;
            this.ManufacturerCode = attributes[0].ManufacturerCode;

            foreach (ZclAttribute attribute in attributes)
            {
                if ((this.ClusterId != attribute.ClusterId) || (this.ManufacturerCode != attribute.ManufacturerCode))
                {
                    throw new ArgumentException("Attributes for different clusters mixed");
                }
            }

            // The list is copied, so later changes to the caller's array do not alter the command.
            this.attributes = new List<ZclAttribute>(attributes);
        }


        /// <summary>Create ReadAttributes command request without an attribute list</summary>	
        /// <param name="clusterId">cluster that the attributes are defined in</param>
        /// <param name="sequenceNumber">transaction sequence number</param>
        public ReadAttributes(ZclClusterId? clusterId, ZclManufacturerCode? manufacturerCode, ZclDisableDefaultResponse? disableDefaultResponse, Byte? sequenceNumber)
            : base(clusterId, ZclFrameType.Foundation, ZclDirection.ClientToServer, disableDefaultResponse, manufacturerCode, sequenceNumber, COMMAND_ID)
        {
            // A null list matches any attribute list in Match and writes a header with no ids.
            this.attributes = null;
        }

        /// <summary>Create an empty command</summary>
        /// <remarks>Useful for matching any command</remarks>	

        public ReadAttributes(ZclCommand command)
        {
            this.Parse(command);
        }

        /// <summary>Match PDU</summary>	
        /// <remarks>
        /// This is used to determine if a response matches a request 
        /// (e.g. Request group id of 0x1234 would match a response for group id 0x1234)    
        /// </remarks>
        public override bool MatchHeader(ZclCommand command)
        {
            if (command.FrameType != ZclFrameType.Foundation) { return false; }
            // Only client-to-server requests match. Cluster and manufacturer code come from the
            // parsed header instead.
            if (command.Direction != ZclDirection.ClientToServer) { return false; }
            if (command.CommandId != COMMAND_ID) { return false; }

            return true;
        }

        /// <remarks>
        /// All nullable propertes that are null (not seen in payload)
        /// are set to a non null value, any set properties that differ
        /// from the payload will be over-written. The properties in
        /// the newly parsed packet are guaranteed to be non-null.           
        /// </remarks>
        public override void Parse(ZclCommand command)
        {
            if (!this.MatchHeader(command)) { throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command); }

            base.Parse(command);

            PayloadReader reader = new PayloadReader(this.Payload);

            // Parsing always replaces the list with a new non-null one. An empty payload leaves it
            // empty.
            this.attributes = new List<ZclAttribute>();
            try
            {
                // Each entry is a two-byte id. A dangling odd byte raises EndOfPayloadException,
                // so a five-byte payload yields two ids and then MalformedCommandException.
                while (!reader.EndOfPayload)
                {
                    UInt16 attributeId = reader.GetUInt16();
                    // Every parsed attribute takes the cluster and manufacturer code of the
                    // command header.
                    ZclAttribute attribute = new ZclAttribute(ClusterId, attributeId, ManufacturerCode);
                    this.attributes.Add(attribute);
                }
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
            }
        }

        /// <summary>Transform to Payload</summary>	
        /// <remarks>
        /// If the properties are not set to a value before calling this method the values will
        /// be set to a default that is contextually  equivqlent to Zero
        /// </remarks>
        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);

            if (this.attributes == null) { return; }

            foreach (ZclAttribute attribute in this.attributes)
            {
                writer.AddUInt16(attribute.AttributeId);
            }
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) { return false; }

            ReadAttributes rpl = As<ReadAttributes>(command);
            if (rpl == null) { return false; }

            // A null list on either side acts as a wildcard, so only the header has to match.
            if ((this.attributes == null) || (rpl.attributes == null)) { return true; }

            if (this.attributes.Count != rpl.attributes.Count) { return false; }

            // Sorted copies make the comparison ignore order, for example {0x0005, 0x0001} matches
            // {0x0001, 0x0005}, while the stored lists keep their order.
            List<ZclAttribute> attributes0 = new List<ZclAttribute>(this.attributes);
            attributes0.Sort(CompareAttributes);

            List<ZclAttribute> attributes1 = new List<ZclAttribute>(rpl.attributes);
            attributes1.Sort(CompareAttributes);

            for (int ii = 0; ii < attributes0.Count; ii++)
            {
                if (!attributes0[ii].Equals(attributes1[ii])) { return false; }
            }

            return true;
        }

        /// <summary>Create a human readable representation of the command</summary>	
        /// <remarks> The <c>ClusterId</c>, etc... are the cluster that the attributes are defined in</remarks>
        public override String ToString()
        {
            ZigBeeCommandString cs = new ZigBeeCommandString(GetType().Name);
            this.AddFieldStrings(cs, "clusterId", "manufacturerCode");
            cs.AddField("attributes", "{0}", AttributeListToString(this.attributes));
            this.AddFieldStrings(cs, "sequenceNumber", "disableDefaultResponse");
            return cs.ToString();
        }

        /// <summary>Create a human readable list of the attributes</summary>	
        private static String AttributeListToString(List<ZclAttribute> attributeList)
        {
            // A null list prints as null, which tells a wildcard apart from an empty list "{  }".
            if (attributeList == null) { return null; }

            List<String> sa = new List<string>(attributeList.Count);
            foreach (ZclAttribute attribute in attributeList)
            {
                sa.Add(string.Format("Attribute(attributeId: 0x{0:X4})", attribute.AttributeId));
            }

            return "{ " + string.Join(", ", sa.ToArray()) + " }";
        }

        /// <summary>typed attribute comparer</summary>	
        /// <remarks>
        /// This is used to compare attribute lists when the order might be different.
        /// </remarks>
        /// <param name="x">Left hand attribute to compare</param>
        /// <param name="y">Right hand attribute to compare</param>
        private static int CompareAttributes(ZclAttribute x, ZclAttribute y)
        {
            return x.AttributeId.CompareTo(y.AttributeId);
        }
    }
}
