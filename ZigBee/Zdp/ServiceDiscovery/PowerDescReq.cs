using System.Linq;

namespace ZigBee.Zdp.ServiceDiscovery
{
    /// <summary>
    /// Power_Desc_req command.
    /// </summary>
    public class PowerDescReq : ZdpCommand
    {
        #region Constants

        /// <summary>
        /// Cluster identifier.
        /// </summary>
        public const ushort CLUSTER_ID = 0x0003;

        #endregion

        #region Fields

        /// <summary>
        /// Stays null until set or parsed; reading NwkAddressOfInterest then throws
        /// InvalidOperationException.
        /// </summary>
        private ushort? nwkAddressOfInterest;

        #endregion

        #region Properties

        /// <summary>
        /// NwkAdddressOfInterest.
        /// </summary>
        public ushort NwkAddressOfInterest
        {
            get { return nwkAddressOfInterest.Value; }
            set { nwkAddressOfInterest = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public PowerDescReq()
            : this(null, null)
        {
        }

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public PowerDescReq(
            ushort? nwkAddressOfInterest,
            byte? sequenceNumber)
            : base(CLUSTER_ID, sequenceNumber)
        {
            this.nwkAddressOfInterest = nwkAddressOfInterest;
        }

        /// <summary>
        /// Creates an instance from a ZdpCommand object.
        /// </summary>
        public PowerDescReq(ZdpCommand command)
        {
            this.Parse(command);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks whether the command has a correct header and can be parsed
        /// as this command.
        /// </summary>
        public override bool MatchHeader(ZdpCommand command)
        {
            // Only the cluster id identifies this request; no other header field is checked.
            if (command.ClusterId != CLUSTER_ID) return false;
            return true;
        }

        /// <summary>
        /// Parses the command.
        /// </summary>
        public override void Parse(ZdpCommand command)
        {
            if (!MatchHeader(command))
            {
                throw new MatchHeaderException(string.Format(
                    "Not a {0} command", GetType().Name), command);
            }

            base.Parse(command);
            PayloadReader reader = new PayloadReader(Payload);

            try
            {
                // The payload is only this 16-bit address; any bytes after it are not read and
                // cause no error.
                nwkAddressOfInterest = reader.GetUInt16();
            }
            catch (EndOfPayloadException e)
            {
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
            // Goes through the property, so an unset address throws instead of being written.
            writer.AddUInt16(NwkAddressOfInterest);
        }

        /// <summary>
        /// Returns true if the parameter specified values match this command's values.
        /// </summary>
        public override bool Match(ZdpCommand command)
        {
            if (!base.Match(command)) return false;
            PowerDescReq c = As<PowerDescReq>(command);
            if (c == null) return false;

            // The single field decides the match once the base header matches.
            if (!ZigBeeCommand.Match(this.nwkAddressOfInterest, c.nwkAddressOfInterest)) return false;

            return true;
        }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        public override string ToString()
        {
            ZigBeeCommandString b = new ZigBeeCommandString(GetType().Name);

            b.AddField("nwkAddressOfInterest", "{0}", this.nwkAddressOfInterest);

            AddFieldStrings(b, "sequenceNumber");
            return b.ToString();
        }

        #endregion
    }
}
