/*
 * Models a cluster-specific MonitorConfiguration command sent server to client with command ID
 * 0x00 and no manufacturer code, carrying an assigned area, a count and a list of 16-bit areas.
 * Incoming commands go through Parse, which checks the header with MatchHeader and then reads the
 * payload. Outgoing ones are written by WriteToPayload in the same field order. Fields are
 * nullable, so a partly filled instance can act as a pattern in Match.
 */
using ZigBee;
using ZigBee.Zcl.Foundation;
using System;

namespace ZigBee.Zcl.MonitorConfigurationCluster
{
    public class GetAdditionalAreaListResponse : ZclCommand
    {
        #region Constants

        /// <summary>
        ///   The ZCL command ID associated with a
        ///   <see cref="GetAdditionalAreaListResponse"/>.
        /// </summary>
        public const Byte COMMAND_ID = 0x00;

        #endregion // Constants

        #region Fields

        /// <summary>
        /// Stays null until a constructor, the setter or Parse assigns it; the AssignedArea getter
        /// reads .Value and throws InvalidOperationException while it is null.
        /// </summary>
        UInt16? assignedArea;
        Byte? count;
        /// <summary>
        /// AreaList has no setter, so only the constructors and Parse replace this array.
        /// </summary>
        UInt16[] areaList;

        #endregion // Fields

        #region Properties

        /// <summary>
        /// 
        /// </summary>
        public UInt16 AssignedArea
        {
            get { return assignedArea.Value; }
            set { assignedArea = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public Byte Count
        {
            // Throws InvalidOperationException until a count is set; setting Count does not resize
            // AreaList.
            get { return count.Value; }
            set { count = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public UInt16[] AreaList
        {
            get { return areaList; }
        }

        #endregion // Properties

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="GetAdditionalAreaListResponse"/>
        ///   class as empty.
        /// </summary>
        public GetAdditionalAreaListResponse()
            : this(null, null, null, null, null)
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="GetAdditionalAreaListResponse"/>
        ///   class with specified functional arguments.
        /// </summary>
        public GetAdditionalAreaListResponse(
            Byte? sequenceNumber, UInt16? assignedArea, Byte? count, UInt16[] areaList
            ) :
            this(
                ZclDisableDefaultResponse.OnlyOnError,
                sequenceNumber, assignedArea, count, areaList
                )
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="GetAdditionalAreaListResponse"/>
        ///   class with specified functional arguments.
        /// </summary>
        public GetAdditionalAreaListResponse(
            ZclDisableDefaultResponse? disableDefaultResponse,
            Byte? sequenceNumber, UInt16? assignedArea, Byte? count, UInt16[] areaList
            ) :
            base(
                ZclClusterId.MonitorConfiguration,
                ZclFrameType.ClusterSpecific,
                ZclDirection.ServerToClient,
                disableDefaultResponse,
                ZclManufacturerCode.None,
                sequenceNumber,
                COMMAND_ID
                )
        {
            // Every value constructor ends here. The parameterless one calls this overload
            // directly with five nulls, so its disableDefaultResponse is null rather than
            // OnlyOnError.
            this.assignedArea = assignedArea;
            this.count = count;
            this.areaList = areaList;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="GetAdditionalAreaListResponse"/>
        ///   class by parsing the specified ZCL command.
        /// </summary>
        /// 
        /// <param name="command">
        ///   The ZCL command to parse for initialization.
        /// </param>
        /// 
        /// <exception cref="ZigBee.MatchHeaderException">
        ///   <paramref name="command"/> does not have the cluster ID of a 
        ///   <see cref="GetAdditionalAreaListResponse"/>.
        /// </exception>
        /// <exception cref="ZigBee.MalformedCommandException">
        ///   The payload of <paramref name="command"/> is malformed in some
        ///   way.
        /// </exception>
        public GetAdditionalAreaListResponse(ZclCommand command)
        {
            this.Parse(command);
        }

        #endregion // Constructors

        #region Methods


        /// <see cref="ZigBeeCommand.MatchHeader"/>
        public override Boolean MatchHeader(ZclCommand command)
        {
            // Returns false on the first mismatch; all five header fields must equal this
            // command's fixed values.
            if (command.ClusterId != ZclClusterId.MonitorConfiguration)
            {
                return false;
            }
            if (command.FrameType != ZclFrameType.ClusterSpecific)
            {
                return false;
            }
            if (command.Direction != ZclDirection.ServerToClient)
            {
                return false;
            }
            if (command.ManufacturerCode != ZclManufacturerCode.None)
            {
                return false;
            }
            if (command.CommandId != COMMAND_ID) { return false; }

            return true;
        }

        /// <see cref="ZigBeeCommandImplementation.Parse"/>
        public override void Parse(ZclCommand command)
        {
            if (!this.MatchHeader(command))
            {
                throw new MatchHeaderException(
                    string.Format("Not a {0} command", this.GetType().Name
                    ), command);
            }

            // The header check comes first, so base.Parse runs only for a matching command.
            base.Parse(command);

            var reader = new PayloadReader(this.Payload);
            try
            {
                // The payload layout is a 2-byte assigned area, a 1-byte count, then count 2-byte
                // entries; for a count of 3 that is 2 + 1 + 6 = 9 bytes.
                this.assignedArea = reader.GetUInt16();
                this.count = reader.GetUInt8();
                // The array is sized from the count just read, so a count of 0 gives an empty
                // array and at most 255 entries are read.
                this.areaList = new UInt16[this.Count];
                for (int i = 0; i < this.areaList.Length; ++i)
                {
                    this.areaList[i] = reader.GetUInt16();
                }
            }
            catch (EndOfPayloadException ex)
            {
                // A payload shorter than its count requires ends up here. Fields read before the
                // shortage keep their new values.
                throw new MalformedCommandException(
                    string.Format("Malformed {0} command", this.GetType().Name
                    ), command, ex);
            }
        }

        /// <see cref="ZigBeeCommand.WriteTopayload"/>
        public override void WriteToPayload(PayloadWriter writer)
        {
            // Writes the base data first, then the fields in the order Parse reads them.
            // AssignedArea and Count throw if unset, and a null areaList throws
            // NullReferenceException at its Length.
            base.WriteToPayload(writer);
            writer.AddUInt16(this.AssignedArea);
            writer.AddUInt8(this.Count);
            for (int i = 0; i < this.areaList.Length; ++i)
            {
                writer.AddUInt16(this.areaList[i]);
            }
        }

        /// <see cref="ZigBeeCommand.Match"/>
        public override Boolean Match(ZclCommand command)
        {
            // The base header comparison comes first; a null result from As counts as no match.
            if (!base.Match(command)) { return false; }

            var other = ZclCommand.As<GetAdditionalAreaListResponse>(command);
            if (other == null) { return false; }

            if (!ZigBeeCommand.Match(this.assignedArea, other.assignedArea))
            {
                return false;
            }
            if (!ZigBeeCommand.Match(this.count, other.count))
            {
                return false;
            }

            // A null list on this side skips the list check, so a pattern without a list matches
            // any list.
            if (this.AreaList != null)
            {
                if (!Match(this.areaList, other.areaList)) { return false; }
            }

            return true;
        }

        /// <summary>
        /// Reads AssignedArea and Count through their properties, so printing an instance with
        /// either unset throws. The assigned area prints as four hex digits, e.g. 171 becomes
        /// 0x00AB.
        /// </summary>
        public override String ToString()
        {
            var str = new ZigBeeCommandString(GetType().Name);
            str.AddField("assignedArea", "0x{0:X4}", this.AssignedArea);
            str.AddField("count", "{0}", this.Count);
            str.AddField("AreaList", "{0}", ListToString(this.areaList));
            this.AddFieldStrings(str, "sequenceNumber", "disableDefaultResponse");

            return str.ToString();
        }

        /// <summary>
        /// Each entry becomes four hex digits inside braces, e.g. {5, 300} gives "{ 0x0005, 0x012C
        /// }". An empty array gives "{  }" and null gives null.
        /// </summary>
        private static String ListToString(UInt16[] aList)
        {
            if (aList == null) { return null; }

            var parts = new String[aList.Length];
            for (int i = 0; i < aList.Length; ++i)
            {
                parts[i] = string.Format("0x{0:X4}", aList[i]);
            }

            return "{ " + string.Join(", ", parts) + " }";
        }

        /// <summary>
        /// A null on either side counts as a match. Otherwise the lengths must agree and the
        /// elements must be equal in order, so {1, 2} and {2, 1} differ.
        /// </summary>
        private static Boolean Match(UInt16[] a, UInt16[] b)
        {
            if (a == null || b == null) { return true; }
            if (a.Length != b.Length) { return false; }

            for (int i = 0; i < a.Length; ++i)
            {
                if (a[i] != b[i]) { return false; }
            }

            return true;
        }

        #endregion // Methods
    }
}
