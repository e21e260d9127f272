/*
 * Represents the Groups cluster Get Group Membership request, whose payload is a one-byte count
 * followed by that many 16-bit group ids. Parse sizes the array from the count and fills it,
 * WriteToPayload writes the count and the ids back in the same order, and Match treats a null list
 * on either side as a wildcard.
 */
using System;
using System.Collections.Generic;

namespace ZigBee.Zcl.GroupsCluster
{
    // The Get Group Membership command has been adopted in order to facilitate the discovery of
    // existing group IDs on a per device basis. Upon receipt of this command the receiving
    // device SHALL respond with a Get Group Membership Response.
    public class GetGroupMembership : ZclCommand
    {
        public const byte COMMAND_ID = 0x02;

        /// <summary>
        /// Null means there is no list. The parameterless constructor leaves it null, and
        /// WriteToPayload needs it set.
        /// </summary>
        private UInt16[] groupList;

        /// <summary>
        /// The Group List field SHALL contain a list of group IDs to which the
        /// receiving device belongs.
        /// </summary>
        public UInt16[] GroupList { get { return groupList; } }

        public GetGroupMembership()
            : this(null, null, null)
        { }

        public GetGroupMembership(byte? sequenceNumber, UInt16[] groupList)
            : this(ZclDisableDefaultResponse.DefaultResponseEnabled, sequenceNumber, groupList)
        { }

        public GetGroupMembership(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, UInt16[] groupList)
            : base(ZclClusterId.Groups, ZclFrameType.ClusterSpecific, ZclDirection.ClientToServer, disableDefaultResponse, ZclManufacturerCode.None, sequenceNumber, COMMAND_ID)
        {
            this.groupList = groupList;
        }

        public GetGroupMembership(ZclCommand command)
        {
            Parse(command);
        }

        public override bool MatchHeader(ZclCommand command)
        {
            // Requires the Groups cluster, a cluster-specific frame, client-to-server direction,
            // no manufacturer code and command id 2.
            if (command.ClusterId != ZclClusterId.Groups) return false;
            if (command.FrameType != ZclFrameType.ClusterSpecific) return false;
            if (command.Direction != ZclDirection.ClientToServer) return false;
            if (command.ManufacturerCode != ZclManufacturerCode.None) return false;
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

            // Cached byte array for efficiency
            PayloadReader payload = new PayloadReader(Payload);

            try
            {
                // The first byte gives the number of ids, from 0 to 255. With a count of 2 the
                // reader then needs four more bytes, and running short is reported as malformed. A
                // count of 0 gives an empty array, not null.
                groupList = new UInt16[payload.GetUInt8()];
                for (int position = 0; position < groupList.Length; position++)
                {
                    groupList[position] = payload.GetUInt16();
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
            // The count is a single byte, so the list must hold at most 255 ids for the count to
            // agree with the ids that follow. For example, ids 1 and 16 are written as the byte 2,
            // then the 16-bit values 1 and 16.
            writer.AddUInt8((byte)groupList.Length);
            for (int position = 0; position < groupList.Length; position++)
            {
                writer.AddUInt16(groupList[position]);
            }
        }

        public override bool Match(ZclCommand command)
        {
            if (!base.Match(command)) return false;

            GetGroupMembership other = ZclCommand.As<GetGroupMembership>(command);
            if (other == null) return false;

            if (!Match(groupList, other.groupList)) return false;

            return true;
        }

        public override string ToString()
        {
            ZigBeeCommandString builder = new ZigBeeCommandString(GetType().Name);
            // A null list prints as null, and a list of 1 and 16 prints as "{ 1, 16 }".
            builder.AddField("groupList", "{0}", GroupListToString(groupList));

            AddFieldStrings(builder, "sequenceNumber", "disableDefaultResponse");

            return builder.ToString();
        }

        private static string GroupListToString(UInt16[] groupList)
        {
            if (groupList == null) return null;
            string[] temporaryArray = new string[groupList.Length];
            for (int position = 0; position < groupList.Length; position++)
            {
                temporaryArray[position] = string.Format("{0}", groupList[position]);
            }
            return "{ " + String.Join(", ", temporaryArray) + " }";
        }

        // Null values for array are considered a wild card
        private static bool Match(UInt16[] a, UInt16[] b)
        {
            if (a == null || b == null) return true;
            // Ids are compared position by position, so order matters: [1, 2] does not match [2,
            // 1], and lists of different lengths never match.
            if (a.Length != b.Length) return false;
            for (int position = 0; position < a.Length; position++)
            {
                if (a[position] != b[position]) return false;
            }
            return true;
        }
    }
}
