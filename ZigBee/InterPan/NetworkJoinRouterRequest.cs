/*
 * Models an inter-PAN command with id COMMAND_ID whose payload carries a transaction id, extended
 * PAN id, key index, encrypted network key, update id, channel, addresses and several begin/end
 * ranges. Each field is held as a nullable so an instance can be built partially, while the public
 * properties unwrap with .Value and throw InvalidOperationException while a field is unset. Parse
 * decodes the fields from the command payload in a fixed order and WriteToPayload emits them in
 * that same order, so the two must change together. Match runs the base check, then compares field
 * by field, and ToString renders every field for logging.
 */
using System;

namespace ZigBee.InterPan
{
    public class NetworkJoinRouterRequest : InterPanCommand
    {
        public const byte COMMAND_ID = 0x12;

        //
        // Properties
        //
        private UInt32? transactionId;
        /// <summary>
        /// This and every other unwrapped property throws InvalidOperationException if read before
        /// its field is set by a constructor, the setter or Parse.
        /// </summary>
        public UInt32 TransactionId
        {
            get { return transactionId.Value; }
            set { transactionId = value; }
        }

        private UInt64? extendedPanId;
        public UInt64 ExtendedPanId
        {
            get { return extendedPanId.Value; }
            set { extendedPanId = value; }
        }

        private Byte? keyIndex;
        public Byte KeyIndex
        {
            get { return keyIndex.Value; }
            set { keyIndex = value; }
        }

        /// <summary>
        /// Unlike the other fields this one is a plain reference with no nullable unwrap, so
        /// WriteToPayload passes whatever it holds straight to AddNetworkKey.
        /// </summary>
        private NetworkKey encyptedNetworkKey;
        public NetworkKey EncyptedNetworkKey
        {
            get { return encyptedNetworkKey; }
            set { encyptedNetworkKey = value; }
        }

        private Byte? networkUpdateId;
        public Byte NetworkUpdateId
        {
            get { return networkUpdateId.Value; }
            set { networkUpdateId = value; }
        }

        private Byte? channel;
        public Byte Channel
        {
            get { return channel.Value; }
            set { channel = value; }
        }

        private UInt16? panId;
        public UInt16 PanId
        {
            get { return panId.Value; }
            set { panId = value; }
        }

        private UInt16? networkAddress;
        public UInt16 NetworkAddress
        {
            get { return networkAddress.Value; }
            set { networkAddress = value; }
        }

        private UInt16? groupIdsBegin;
        public UInt16 GroupIdsBegin
        {
            get { return groupIdsBegin.Value; }
            set { groupIdsBegin = value; }
        }

        private UInt16? groupIdsEnd;
        public UInt16 GroupIdsEnd
        {
            get { return groupIdsEnd.Value; }
            set { groupIdsEnd = value; }
        }

        private UInt16? freeNetworkAddressRangeBegin;
        public UInt16 FreeNetworkAddressRangeBegin
        {
            get { return freeNetworkAddressRangeBegin.Value; }
            set { freeNetworkAddressRangeBegin = value; }
        }

        private UInt16? freeNetworkAddressRangeEnd;
        public UInt16 FreeNetworkAddressRangeEnd
        {
            get { return freeNetworkAddressRangeEnd.Value; }
            set { freeNetworkAddressRangeEnd = value; }
        }

        private UInt16? freeGroupIdRangeBegin;
        public UInt16 FreeGroupIdRangeBegin
        {
            get { return freeGroupIdRangeBegin.Value; }
            set { freeGroupIdRangeBegin = value; }
        }

        private UInt16? freeGroupIdRangeEnd;
        public UInt16 FreeGroupIdRangeEnd
        {
            get { return freeGroupIdRangeEnd.Value; }
            set { freeGroupIdRangeEnd = value; }
        }

        //
        // Constructors
        //

        public NetworkJoinRouterRequest()
            : this( null, null, null, null, null, null, null, null, null, null, null, null, null, null, null )
        { }

        /// <summary>
        /// Sets only the transaction id; the sequence number and every other payload field stay
        /// null.
        /// </summary>
        public NetworkJoinRouterRequest( UInt32? transactionId )
            : this( null, transactionId, null, null, null, null, null, null, null, null, null, null, null, null, null )
        { }

        /// <summary>
        /// The sequence number goes to the base together with COMMAND_ID, and each remaining
        /// argument is stored in its backing field unchanged, nulls included.
        /// </summary>
        public NetworkJoinRouterRequest( Byte? sequenceNumber, UInt32? transactionId, UInt64? extendedPanId, Byte? keyIndex, NetworkKey encyptedNetworkKey, Byte? networkUpdateId, Byte? channel, UInt16? panId, UInt16? networkAddress, UInt16? groupIdsBegin, UInt16? groupIdsEnd, UInt16? freeNetworkAddressRangeBegin, UInt16? freeNetworkAddressRangeEnd, UInt16? freeGroupIdRangeBegin, UInt16? freeGroupIdRangeEnd )
            : base( sequenceNumber, COMMAND_ID )
        {
            this.transactionId = transactionId;
            this.extendedPanId = extendedPanId;
            this.keyIndex = keyIndex;
            this.encyptedNetworkKey = encyptedNetworkKey;
            this.networkUpdateId = networkUpdateId;
            this.channel = channel;
            this.panId = panId;
            this.networkAddress = networkAddress;
            this.groupIdsBegin = groupIdsBegin;
            this.groupIdsEnd = groupIdsEnd;
            this.freeNetworkAddressRangeBegin = freeNetworkAddressRangeBegin;
            this.freeNetworkAddressRangeEnd = freeNetworkAddressRangeEnd;
            this.freeGroupIdRangeBegin = freeGroupIdRangeBegin;
            this.freeGroupIdRangeEnd = freeGroupIdRangeEnd;
        }

        /// <summary>
        /// Builds the typed command from a generic one by running Parse, so it throws
        /// MatchHeaderException when the command id differs and MalformedCommandException when the
        /// payload is too short.
        /// </summary>
        public NetworkJoinRouterRequest( InterPanCommand command )
        {
            Parse( command );
        }

        //
        // Command Parser Overrides
        //
        public override bool MatchHeader( InterPanCommand command )
        {
            // Only the command id is checked, so any InterPanCommand carrying COMMAND_ID passes.
            if ( command.CommandId != NetworkJoinRouterRequest.COMMAND_ID )
                return false;

            return true;
        }

        public override void Parse( InterPanCommand command )
        {
            // The header is checked before anything is decoded, so a command with another id is
            // rejected before base.Parse or any field is touched.
            if ( !MatchHeader( command ) )
                throw new MatchHeaderException( String.Format( "Not a {0} command", this.GetType().Name ), command );

            // base.Parse runs first because the reader below is built on this.Payload, which the
            // fields are decoded from.
            base.Parse( command );

            PayloadReader reader = new PayloadReader( this.Payload );
            try
            {
                // Reads follow the wire order and must mirror WriteToPayload; if each read takes
                // its type's width, the fixed-size fields span 4 + 8 + 1 + 1 + 1 + 8×2 = 31 bytes,
                // plus whatever the network key occupies.
                this.transactionId = reader.GetUInt32();
                this.extendedPanId = reader.GetUInt64();
                this.keyIndex = reader.GetUInt8();
                this.encyptedNetworkKey = reader.GetNetworkKey();
                this.networkUpdateId = reader.GetUInt8();
                this.channel = reader.GetUInt8();
                this.panId = reader.GetUInt16();
                this.networkAddress = reader.GetUInt16();
                this.groupIdsBegin = reader.GetUInt16();
                this.groupIdsEnd = reader.GetUInt16();
                this.freeNetworkAddressRangeBegin = reader.GetUInt16();
                this.freeNetworkAddressRangeEnd = reader.GetUInt16();
                this.freeGroupIdRangeBegin = reader.GetUInt16();
                this.freeGroupIdRangeEnd = reader.GetUInt16();
            }
            catch ( EndOfPayloadException e )
            {
                // A short payload ends here; fields read before the failure keep their new values,
                // so the instance may be left partly filled.
                throw new MalformedCommandException( String.Format( "Malformed {0} command", this.GetType().Name ), command, e );
            }
        }

        public override void WriteToPayload( PayloadWriter writer )
        {
            // The base writes its part first, and the fields below follow in the same order Parse
            // reads them back.
            base.WriteToPayload( writer );

            // These go through the public properties, so every nullable field must be set; an
            // unset one throws InvalidOperationException partway, leaving the writer partly
            // filled.
            writer.AddUInt32( this.TransactionId );
            writer.AddUInt64( this.ExtendedPanId );
            writer.AddUInt8( this.KeyIndex );
            writer.AddNetworkKey( this.EncyptedNetworkKey );
            writer.AddUInt8( this.NetworkUpdateId );
            writer.AddUInt8( this.Channel );
            writer.AddUInt16( this.PanId );
            writer.AddUInt16( this.NetworkAddress );
            writer.AddUInt16( this.GroupIdsBegin );
            writer.AddUInt16( this.GroupIdsEnd );
            writer.AddUInt16( this.FreeNetworkAddressRangeBegin );
            writer.AddUInt16( this.FreeNetworkAddressRangeEnd );
            writer.AddUInt16( this.FreeGroupIdRangeBegin );
            writer.AddUInt16( this.FreeGroupIdRangeEnd );
        }

        //
        // Command Matching Overrides
        //

        public override bool Match( InterPanCommand command )
        {
            // The base comparison runs first; only if it passes is the candidate converted with As
            // and compared field by field.
            if ( !base.Match( command ) )
                return false;

            NetworkJoinRouterRequest c = InterPanCommand.As<NetworkJoinRouterRequest>( command );
            // When As yields null the candidate is treated as a non-match.
            if ( c == null )
                return false;

            // Both nullable fields, unset ones included, go to ZigBeeCommand.Match, and the first
            // failing field ends the check with false.
            if ( !ZigBeeCommand.Match( transactionId, c.transactionId ) )
                return false;
            if ( !ZigBeeCommand.Match( extendedPanId, c.extendedPanId ) )
                return false;
            if ( !ZigBeeCommand.Match( keyIndex, c.keyIndex ) )
                return false;
            if ( !ZigBeeCommand.Match( encyptedNetworkKey, c.encyptedNetworkKey ) )
                return false;
			if ( !ZigBeeCommand.Match( networkUpdateId, c.networkUpdateId ) )
                return false;
            if ( !ZigBeeCommand.Match( channel, c.channel ) )
                return false;
            if ( !ZigBeeCommand.Match( panId, c.panId ) )
                return false;
            if ( !ZigBeeCommand.Match( networkAddress, c.networkAddress ) )
                return false;
            if ( !ZigBeeCommand.Match( groupIdsBegin, c.groupIdsBegin ) )
                return false;
            if ( !ZigBeeCommand.Match( groupIdsEnd, c.groupIdsEnd ) )
                return false;
            if ( !ZigBeeCommand.Match( freeNetworkAddressRangeBegin, c.freeNetworkAddressRangeBegin ) )
                return false;
            if ( !ZigBeeCommand.Match( freeNetworkAddressRangeEnd, c.freeNetworkAddressRangeEnd ) )
                return false;
            if ( !ZigBeeCommand.Match( freeGroupIdRangeBegin, c.freeGroupIdRangeBegin ) )
                return false;
            if ( !ZigBeeCommand.Match( freeGroupIdRangeEnd, c.freeGroupIdRangeEnd ) )
                return false;

            return true;
        }

        public override String ToString()
        {
            // The backing fields are passed rather than the properties, so rendering does not go
            // through the throwing .Value getters.
            ZigBeeCommandString s = new ZigBeeCommandString( this.GetType().Name );

            s.AddField( "transactionId", "0x{0:X8}", transactionId );
            // The transaction id gets an 0x prefix while PAN ids and addresses are bare hex and
            // group ids, update id and channel are decimal; a PAN id of 4660 prints as 1234 and a
            // channel of 11 as 11.
            s.AddField( "extendedPanId", "{0:X16}", extendedPanId );
            s.AddField( "keyIndex", "{0:X2}", keyIndex );
            s.AddField( "encyptedNetworkKey", "{0}", encyptedNetworkKey );
            s.AddField( "networkUpdateId", "{0}", networkUpdateId );
            s.AddField( "channel", "{0}", channel );
            s.AddField( "panId", "{0:X4}", panId );
            s.AddField( "networkAddress", "{0:X4}", networkAddress );
            s.AddField( "groupIdsBegin", "{0}", groupIdsBegin );
            s.AddField( "groupIdsEnd", "{0}", groupIdsEnd );
            s.AddField( "freeNetworkAddressRangeBegin", "{0:X4}", freeNetworkAddressRangeBegin );
            s.AddField( "freeNetworkAddressRangeEnd", "{0:X4}", freeNetworkAddressRangeEnd );
            s.AddField( "freeGroupIdRangeBegin", "{0}", freeGroupIdRangeBegin );
            s.AddField( "freeGroupIdRangeEnd", "{0}", freeGroupIdRangeEnd );

            // The inherited sequence number is appended after the payload fields.
            this.AddFieldStrings( s, "sequenceNumber" );
            return s.ToString();
        }
    }
}
