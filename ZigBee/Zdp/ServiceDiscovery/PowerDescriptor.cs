/*
 * Four byte-wide power descriptor fields, copied whenever the struct is assigned.
 */
namespace ZigBee.Zdp.ServiceDiscovery
{
    public struct PowerDescriptor
    {
        public byte currentPowerMode;
        public byte availablePowerSources;
        public byte currentPowerSource;
        public byte currentPowerSourceLevel;
    }
}
