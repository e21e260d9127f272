using System;

namespace ZigBee.Zdp.NetworkManagement
{
    /// <summary>
    /// ZDP request identified only by cluster 0x0031. Its payload is a single start-index byte.
    /// </summary>
    public class MgmtLqiReq : ZdpCommand
    {
        #region Constants

        /// <summary>
        ///   The cluster ID associated with a {@link MgmtLqiReq}.
        /// </summary>
        public const UInt16 CLUSTER_ID = 0x0031;

        #endregion // Constants

        #region Fields

        /// <summary>
        /// Null means unset. The StartIndex getter throws InvalidOperationException while it is
        /// unset.
        /// </summary>
        Byte? startIndex;

        #endregion // Fields

        #region Properties

        /// <summary>
        /// 
        /// </summary>
        public Byte StartIndex
        {
            get { return startIndex.Value; }
            set { startIndex = value; }
        }

        #endregion // Properties

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="MgmtLqiReq"/>
        ///   class as empty.
        /// </summary>
        public MgmtLqiReq()
            : this(null, null)
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="MgmtLqiReq"/>
        ///   class with specified functional arguments.
        /// </summary>
        public MgmtLqiReq(Byte? startIndex, Byte? sequenceNumber)
            : base(MgmtLqiReq.CLUSTER_ID, sequenceNumber)
        {
            // Argument order is start index then sequence number, the reverse of the ZCL command
            // constructors, so swapped byte arguments compile silently.
            this.startIndex = startIndex;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="MgmtLqiReq"/>
        ///   class by parsing the specified ZDP command.
        /// </summary>
        /// 
        /// <param name="command">
        ///   The ZDP command to parse for initialization.
        /// </param>
        /// 
        /// <exception cref="ZigBee.MatchHeaderException">
        ///   <paramref name="command"/> does not have the cluster ID of a 
        ///   <see cref="MgmtLqiReq"/>.
        /// </exception>
        /// <exception cref="ZigBee.MalformedCommandException">
        ///   The <paramref name="command"/> is malformed in some way.
        /// </exception>
        public MgmtLqiReq(ZdpCommand command)
        {
            // Parse checks the cluster first and may throw before startIndex is assigned.
            this.Parse(command);
        }

        #endregion // Constructors

        #region Methods


        /// <summary>
        ///   Parses the header of a specified command and updates this 
        ///   instance accordingly.
        /// </summary>
        /// 
        /// <param name="command">
        ///   The ZDP command to parse the header of.
        /// </param>
        /// 
        /// <returns>
        ///   <c>true</c> if the header of <paramref name="command"/> is that
        ///   of a <see cref="MgmtLqiReq"/>; <c>false</c> otherwise.
        /// </returns>
        /// 
        /// <remarks>
        ///   The current state of the instance may be changed even if the
        ///   method fails to recognize the argument, i.e. it may return
        ///   <c>false</c>.
        /// </remarks>
        public override Boolean MatchHeader(ZdpCommand command)
        {
            // Only the cluster ID is checked. This header has no frame type, direction or
            // manufacturer code to compare.
            if (command.ClusterId != MgmtLqiReq.CLUSTER_ID) { return false; }
            return true;
        }

        /// <summary>
        ///   Parses a specified ZDP command and updates this instance 
        ///   accordingly.
        /// </summary>
        /// 
        /// <param name="command">
        ///   The ZDP command to parse for updating this instance.
        /// </param>
        /// 
        /// <exception cref="ZigBee.MatchHeaderException">
        ///   <paramref name="command"/> does not have the cluster ID of a 
        ///   <see cref="MgmtLqiReq"/>.
        /// </exception>
        /// <exception cref="ZigBee.MalformedCommandException">
        ///   The <paramref name="command"/> is malformed in some way.
        /// </exception>
        public override void Parse(ZdpCommand command)
        {
            if (!this.MatchHeader(command))
            {
                throw new MatchHeaderException(
                    string.Format("Not a {0} command", this.GetType().Name
                    ), command);
            }

            // The base class parses only after the cluster matches. The start index is then read
            // from this.Payload.
            base.Parse(command);

            var reader = new PayloadReader(this.Payload);
            try
            {
                // Exactly one byte is read, and bytes after it are not examined. An empty payload
                // becomes a malformed command.
                this.startIndex = reader.GetUInt8();
            }
            catch (EndOfPayloadException ex)
            {
                throw new MalformedCommandException(
                    string.Format("Malformed {0} command", this.GetType().Name
                    ), command, ex);
            }
        }

        /// <see cref="ZigBeeCommand.WriteTopayload"/>
        public override void WriteToPayload(PayloadWriter writer)
        {
            base.WriteToPayload(writer);
            // This goes through the getter, so the start index must be set before writing.
            writer.AddUInt8(this.StartIndex);
        }

        /// <see cref="ZigBeeCommand.Match"/>
        public override Boolean Match(ZdpCommand command)
        {
            if (!base.Match(command)) { return false; }

            var other = ZdpCommand.As<MgmtLqiReq>(command);
            if (other == null) { return false; }

            // The comparison uses the nullable field, not the getter.
            if (!ZigBeeCommand.Match(this.startIndex, other.startIndex))
            {
                return false;
            }

            return true;
        }

        public override String ToString()
        {
            var str = new ZigBeeCommandString(GetType().Name);
            // This reads the nullable field rather than the StartIndex getter, so an unset start
            // index does not throw here.
            str.AddField("startIndex", "{0}", this.startIndex);
            this.AddFieldStrings(str, "sequenceNumber");

            return str.ToString();
        }

        #endregion // Methods
    }
}
