using System;

namespace ZigBee.Zdp.NetworkManagement
{
    /// <summary>
    /// A flat copy of N_Zdp_NeighborTableRecord_t, with each Address reduced to its Target value.
    /// The two flag bytes are kept raw, not split into fields.
    /// </summary>
    public class N_Zdp_NeighborTableRecordM1_t
    {
        public UInt64 ExtPanId; //!< Extended PAN ID of the device
        public UInt64 ExtAddress; //!< Extended address of the device
        public UInt16 networkAddress; //!< Network address of the device
        public byte flag1; //!< First flag bits (refer to BDB Zigbee spec)
        public byte flag2; //!< Second flag bits (refer to BDB Zigbee spec)
        public byte depth; //!< Depth of the device
        public byte lqi; //!< Link quality value of the device
        public N_Zdp_NeighborTableRecordM1_t(N_Zdp_NeighborTableRecord_t rec)
        {
            ExtPanId = rec.ExtPanId.Target;
            ExtAddress = rec.ExtAddress.Target;
            networkAddress = rec.networkAddress;
            flag1 = rec.flag1;
            flag2 = rec.flag2;
            depth = rec.depth;
            lqi = rec.lqi;
        }
        public override string ToString()
        {
            // The 64-bit IDs are printed as 16 hex digits. The other fields are printed in
            // decimal.
            return String.Format("0x{0:X16},0x{1:X16},{2},{3},{4},{5},{6}", ExtPanId, ExtAddress, networkAddress, flag1, flag2, depth, lqi);
        }
    }
}
