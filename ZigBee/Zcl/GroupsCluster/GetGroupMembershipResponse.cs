using System;
using System.Collections.Generic;

namespace ZigBee.Zcl.GroupsCluster
{
    /// <summary>Groups Cluster: Get Group Membership Response</summary>	
    /// <remarks>Server to Client Groups Command</remarks>	
    public class GetGroupMembershipResponse : ZclCommand
    {
        /// <summary>Groups Cluster Get Group Membership Response Command Id</summary>	
        public const Byte COMMAND_ID = 0x02;

        /// <summary>How many more groups this endpoint can support</summary>	
        Byte? capacity;

        /// <summary>How many more groups this endpoint can support</summary>	
        public Byte Capacity
        {
            // Throws if capacity was never set or parsed.
            get { return this.capacity.Value; }
            set { this.capacity = value; }
        }

        /// <summary>List of group IDs from the Group Table of the endpoint</summary>	
        UInt16[] groupList;

        /// <summary>List of group IDs from the Group Table of the endpoint</summary>	
        public UInt16[] GroupList
        {
            // Returns the stored array itself, so changes made through it affect this command.
            get { return this.groupList; }
        }

        /// <summary>Create Get Group Membership response command request</summary>	

        public GetGroupMembershipResponse()
            : this(null, null, null, null)
        {
        }

        /// <summary>Create Get Group Membership response command request</summary>	
        /// <param name="sequenceNumber">Zigbee command transaction sequence number</param>
        /// <param name="capacity">How many more groups this endpoint can support</param>
        /// <param name="groupList"> List of group IDs from the Group Table of the endpoint</param>    
        public GetGroupMembershipResponse(Byte? sequenceNumber, Byte? capacity, UInt16[] groupList)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, capacity, groupList)
        {
        }

        /// <summary>Create Get Group Membership response command request</summary>	
        /// <param name="sequenceNumber">Zigbee command transaction sequence number</param>
        /// <param name="capacity">How many more groups this endpoint can support</param>
        /// <param name="groupList"> List of group IDs from the Group Table of the endpoint</param>    
        public GetGroupMembershipResponse(ZclDisableDefaultResponse? disableDefaultResponse, Byte? sequenceNumber, Byte? capacity, UInt16[] groupList)
            : base(ZclClusterId.Groups, ZclFrameType.ClusterSpecific, ZclDirection.ServerToClient, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
            // Null arguments leave the fields unset. Capacity must be set and the list must be
            // non-null before WriteToPayload is used.
            this.capacity = capacity;
            this.groupList = groupList;
        }

        /// <summary>Create an empty command</summary>
        /// <remarks>Useful for matching any command</remarks>	

        public GetGroupMembershipResponse(ZclCommand command)
        {
            // Parse throws on a foreign header or a short payload. A successful construction
            // leaves both capacity and the list set.
            this.Parse(command);
        }

        /// <summary>Match PDU</summary>	
        /// <remarks>
        /// This is used to determine if a response matches a request 
        /// (e.g. Request group id of 0x1234 would match a response for group id 0x1234)    
        /// </remarks>
        public override bool MatchHeader(ZclCommand command)
        {
            if (command.ClusterId != ZclClusterId.Groups) { return false; }
            if (command.FrameType != ZclFrameType.ClusterSpecific) { return false; }
            if (command.Direction != ZclDirection.ServerToClient) { return false; }
            if (command.ManufacturerCode != ZclManufacturerCode.None) { return false; }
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
            try
            {
                this.capacity = reader.GetUInt8();
                // The layout is a capacity byte, a count byte, then count 16-bit IDs. For example,
                // capacity 5 with groups 1 and 2 takes 1 + 1 + 2×2 = 6 bytes. A count of 0 gives
                // an empty array.
                this.groupList = new UInt16[reader.GetUInt8()];

                for (int ii = 0; ii < this.groupList.Length; ii++)
                {
                    this.groupList[ii] = reader.GetUInt16();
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
            writer.AddUInt8(this.Capacity);
            // The count is one byte, so the list length must be between 0 and 255 to round-trip
            // through Parse.
            writer.AddUInt8((Byte)this.groupList.Length);

            for (int ii = 0; ii < this.groupList.Length; ii++)
            {
                writer.AddUInt16(this.groupList[ii]);
            }
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) { return false; }

            GetGroupMembershipResponse rpl = As<GetGroupMembershipResponse>(command);
            if (rpl == null) { return false; }

            // Capacity is compared through the base helper, and the list through the private
            // overload below.
            if (!Match(this.capacity, rpl.capacity)) { return false; }
            // A null list on this side matches any list; the overload below would also return true
            // in that case.
            if (this.GroupList != null)
            {
                if (!Match(this.groupList, rpl.groupList)) { return false; }
            }

            return true;
        }

        /// <summary>Create a human readable representation of the command</summary>	
        public override string ToString()
        {
            ZigBeeCommandString cs = new ZigBeeCommandString(GetType().Name);
            cs.AddField("capacity", "{0}", capacity);
            cs.AddField("groupList", "{0}", GroupListToString(this.groupList));
            this.AddFieldStrings(cs, "sequenceNumber", "disableDefaultResponse");
            return cs.ToString();
        }

        /// <summary>Create a human readable list of the group list</summary>	
        private static string GroupListToString(UInt16[] groupList)
        {
            // A null list prints as null. An empty list prints as braces with no entries.
            if (groupList == null) { return null; }
            string[] sa = new string[groupList.Length];

            for (int ii = 0; ii < groupList.Length; ii++)
            {
                sa[ii] = String.Format("{0}", groupList[ii]);
            }

            return "{ " + string.Join(", ", sa) + " }";
        }

        /// <summary>Match group lists</summary>	
        /// <param name="a">Left hand group list</param>    
        /// <param name="b">Right hand group list</param>
        private static bool Match(UInt16[] a, UInt16[] b)
        {
            // A null on either side matches, so a template with no list accepts any response list.
            if (a == null) { return true; }
            if (b == null) { return true; }
            if (a.Length != b.Length) { return false; }

            for (int ii = 0; ii < a.Length; ii++)
            {
                if (a[ii] != b[ii]) { return false; }
            }

            return true;
        }
    }
}
