/*
 * Holds one device record of seven public fields, an IEEE address, endpoint, profile and device
 * IDs, version, group IDs and sort, and gives it value equality over all seven.
 */
namespace ZigBee.InterPan
{
	public class DeviceInfoEntry
	{
		public ulong ieeeAddress;
		public byte endpoint;
		public ushort profileId;
		public ushort deviceId;
		public byte version;
		public byte groupIds;
		public byte sort;
		
		public
		DeviceInfoEntry()
		{
		} // InterPan.DeviceInfoEntry
		
		/// <summary>
		/// Version and groupIds are zeroed, so two entries built here are equal exactly when the
		/// five arguments match.
		/// </summary>
		public
		DeviceInfoEntry( ulong ieeeAddress, byte endpoint, ushort profileId, ushort deviceId, byte sort )
		{
			this.ieeeAddress = ieeeAddress;
			this.endpoint = endpoint;
			this.profileId = profileId;
			this.deviceId = deviceId;
			this.version = 0;
			this.groupIds = 0;
			this.sort = sort;
		} // InterPan.DeviceInfoEntry
		
		public override bool
		Equals( object obj )
		{
			if( ReferenceEquals( this, obj ) )
			{
				return true;
			}
			// The as cast gives null for a null argument or an unrelated type, and both return
			// false.
			DeviceInfoEntry entry = obj as DeviceInfoEntry;
			if( entry == null )
			{
				return false;
			}

			if( this.ieeeAddress != entry.ieeeAddress )
			{
				return false;
			}

			if( this.endpoint != entry.endpoint )
			{
				return false;
			}

			if( this.profileId != entry.profileId )
			{
				return false;
			}

			if( this.deviceId != entry.deviceId )
			{
				return false;
			}

			// Version, groupIds and sort count toward equality even though this constructor does
			// not take the first two.
			if( this.version != entry.version )
			{
				return false;
			}

			if( this.groupIds != entry.groupIds )
			{
				return false;
			}

			if( this.sort != entry.sort )
			{
				return false;
			}

			return true;
		} // InterPan.DeviceInfoEntry.Equals
	} // InterPan.DeviceInfoEntry

} // namespace ZigBee.InterPan
