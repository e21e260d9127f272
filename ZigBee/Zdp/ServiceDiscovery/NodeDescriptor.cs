/*
 * Holds node descriptor fields as plain public byte and ushort values. Because it is a mutable
 * struct, it is copied on assignment, so changing a copy leaves the original unchanged.
 */
namespace ZigBee.Zdp.ServiceDiscovery
{
    public struct NodeDescriptor
    {
        public byte logicalType;
        public byte complexDescriptorAvailable;
        public byte userDescriptorAvailable;
        public byte apsFlags;
        public byte frequencyBand;
        public byte macCapabilityFlags;
        public ushort manufacturerCode;
        public byte maximumBufferSize;
        public ushort maxmimumIncomingTransferSize;
        public ushort serverMask;
        public ushort maximumOutgoingTransferSize;
        public byte descriptorCapabilityField;
    }
}
