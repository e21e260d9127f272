/*
 * Holds one neighbor-table entry as public fields that the constructor fills in a single step with
 * no checks, and renders the entry as one comma-separated line.
 */
namespace ZigBee.Zdp.NetworkManagement
{
    public class N_Zdp_NeighborTableRecord_t
    {

        public Address ExtPanId;

        public Address ExtAddress;

        public ushort networkAddress;

        public byte flag1; 

        public byte flag2;

        public byte depth;

        public byte lqi;

        public N_Zdp_NeighborTableRecord_t(Address ExtPanId, Address ExtAddress, ushort networkAddress,
                                          byte flag1, byte flag2, byte depth, byte lqi)
        {
            this.ExtPanId = ExtPanId;
            this.ExtAddress = ExtAddress;
            this.networkAddress = networkAddress;
            this.flag1 = flag1;
            this.flag2 = flag2;
            this.depth = depth;
            this.lqi = lqi;
        }

        /// <summary>
        /// Returns a string representation of this NeighborTableRecord
        /// </summary>
        public override string ToString()
        {
            // The two Address fields print through Address.ToString, for example "L=" followed by
            // colon-separated hex bytes, so they add no commas of their own; a null field prints
            // as empty text and the numeric fields print in decimal.
            return string.Format("{0},{1},{2},{3},{4},{5},{6}",
                                ExtPanId, ExtAddress, networkAddress, flag1, flag2, depth, lqi);
        }

        
    }

}
