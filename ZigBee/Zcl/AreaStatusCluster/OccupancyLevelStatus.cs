/*
 * Models a cluster-specific Area Status command, ID 0x00, sent server to client with the standard
 * manufacturer code, whose payload is a status byte followed by a 16-bit area. Parse rejects any
 * command whose cluster, frame type, direction, manufacturer code or ID differs, then reads the
 * two fields; WriteToPayload appends them after the base part in the same order.
 */
namespace ZigBee.Zcl.AreaStatusCluster
{
	public class OccupancyLevelStatus : ZclCommand
	{
		public const byte COMMAND_ID = 0x00;

        public byte Status
        {
            get { return status.Value; }
            set { status = value; }
        }
        public ushort Area
        {
            get { return area.Value; }
            set { area = value; }
        }

        private byte? status;
        private ushort? area;

		/// <summary>
		/// Calls the four-argument constructor directly, so disableDefaultResponse stays null here
		/// rather than taking the OnlyOnError default of the three-argument one.
		/// </summary>
		public OccupancyLevelStatus()
			: this( null, null, null, null )
		{
		}

		/// <summary>
		/// Unlike the Level Control commands, the sequence number comes first in the parameter
		/// list.
		/// </summary>
		public OccupancyLevelStatus(byte? sequenceNumber, byte? status, ushort? area)
            : this(ZclDisableDefaultResponse.OnlyOnError, sequenceNumber, status, area)
        {
        }

        public OccupancyLevelStatus(ZclDisableDefaultResponse? disableDefaultResponse, byte? sequenceNumber, byte? status, ushort? area)
            : base(ZclClusterId.AreaStatus, ZclFrameType.ClusterSpecific, ZclDirection.ServerToClient, disableDefaultResponse, ZclManufacturerCode.Standard, sequenceNumber, COMMAND_ID)
        {
			this.status = status;
			this.area = area;
		}

        public OccupancyLevelStatus(ZclCommand command) 
		{
			Parse(command);
		}

		public override bool MatchHeader(ZclCommand command)
		{
			if (command.ClusterId != ZclClusterId.AreaStatus) return false;
			if (command.FrameType != ZclFrameType.ClusterSpecific) return false;
			if (command.Direction != ZclDirection.ServerToClient) return false;
			if (command.ManufacturerCode != ZclManufacturerCode.Standard) return false;
			if (command.CommandId != COMMAND_ID) return false;
			return true;
		}

		public override void Parse(ZclCommand command)
		{
			if (!MatchHeader(command)) throw new MatchHeaderException(string.Format("Not a {0} command", GetType().Name), command);
			base.Parse(command);

			// The payload must hold at least 3 bytes, 1 for status and 2 for area; trailing bytes
			// are not read.
			PayloadReader reader = new PayloadReader(this.Payload);
			try
			{
                this.status = reader.GetUInt8();
                this.area = reader.GetUInt16();
			}
			catch (EndOfPayloadException ex)
			{
				throw new MalformedCommandException(string.Format("Malformed {0} command", GetType().Name), command, ex);
			}
		}

		/// <summary>
		/// Reads through the properties, so both fields must be set before writing or
		/// InvalidOperationException is thrown.
		/// </summary>
		public override void WriteToPayload(PayloadWriter writer)
		{
			base.WriteToPayload(writer);
            writer.AddUInt8(this.Status);
            writer.AddUInt16(this.Area);
		}

		public override bool Match(ZclCommand command)
		{
			if (!base.Match(command)) return false;
			OccupancyLevelStatus a = As<OccupancyLevelStatus>(command); 
			if (a == null) return false;
			if (!Match(this.status, a.status)) return false;
			if (!Match(this.area, a.area)) return false;
			return true;
		}

        /// <summary>
        /// Passes the nullable fields, so an unset or partly set command can still be printed.
        /// </summary>
        public override string ToString()
        {
            ZigBeeCommandString s = new ZigBeeCommandString(GetType().Name);
            s.AddField("Status", "{0}", status);
            s.AddField("Area", "{0}", area);
            AddFieldStrings(s, "sequenceNumber", "disableDefaultResponse");
            return s.ToString();
        }
	}
}
