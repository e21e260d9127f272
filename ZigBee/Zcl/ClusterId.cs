namespace ZigBee.Zcl
{
    /// <summary>
    /// This is backed by ushort to match the 16-bit cluster id, so a value read from a frame casts
    /// directly. Casting an unlisted id still succeeds but has no name; check Enum.IsDefined before
    /// relying on ToString. Unlike AttributeId and ZclCommandId, every value here is distinct, so
    /// each id maps back to exactly one name.
    /// </summary>
    public enum  ZclClusterId : ushort
    {
        /// <summary>
        /// 0x0000 - Basic
        /// </summary>
        Basic                           = 0x0000,
        
        /// <see cref="PowerCluster"/>
        /// <summary>
        /// 0x0001 - Power Configuration
        /// </summary>
        Powerconfiguration              = 0x0001,

        /// <summary>
        /// 0x0002 - Device Temperature Configuration
        /// </summary>
        DeviceTemperature               = 0x0002,

        /// <see cref="IdentifyCluster"/>
        /// <summary>
        /// 0x0003 - Identify
        /// </summary>
        Identify                        = 0x0003,
        
        /// <see cref="GroupsCluster"/>
        /// <summary>
        /// 0x0004 - Groups
        /// </summary>
        Groups                          = 0x0004,
        
        /// <see cref="ScenesCluster"/>
        /// <summary>
        /// 0x0005 - Scenes
        /// </summary>
        Scenes                          = 0x0005,
        
        /// <see cref="OnOffCluster"/>
        /// <summary>
        /// 0x0006 - On/Off
        /// </summary>
        OnOff                           = 0x0006,

        /// <summary>
        /// 0x0007 - On/Off Switch Configuration
        /// </summary>
        OnOffSwitchConfiguration        = 0x0007,
        
        /// <summary>
        /// 0x0008 - Level Control
        /// </summary>
        LevelControl                    = 0x0008,
        
        /// <see cref="GenAlarmsCluster"/>
        /// <summary>
        /// 0x0009 - Alarms
        /// </summary>
        Alarms                          = 0x0009,
        
        /// <see cref="TimeCluster"/>
        /// <summary>
        /// 0x000A - Time
        /// </summary>
        Time                            = 0x000A,
        
        /// <see cref="CommissioningCluster"/>
        /// <summary>
        /// 0x0015 - Commissioning
        /// </summary>
        Commissioning                   = 0x0015,
        
        /// <summary>
        /// 0x0300 - Color Control
        /// </summary>
        ColorControl                    = 0x0300,
        
        /// <see cref="IlluminanceMeasurementCluster"/>
        /// <summary>
        /// 0x0400 - Illuminance Measurement
        /// </summary>
        IlluminanceMeasurement          = 0x0400,
        
        /// <see cref="IlluminanceLevelSensingCluster"/>
        /// <summary>
        /// 0x0401 - Illuminance level sensing
        /// </summary>
        IlluminanceLevelSensing         = 0x0401,
        
        /// <see cref="OccupancySensingCluster"/>
        /// <summary>
        /// 0x0406 - Occupancy sensing
        /// </summary>
        OccupancySensing                = 0x0406,
        
        /// <see cref="ControlZoneOccupancyCluster"/>
        /// <summary>
        /// 0x0420 - Control zone Occupancy
        /// </summary>
        ControlZoneOccupancy            = 0x0420,
        
        /// <see cref="HeartbeatCluster"/>
        /// <summary>
        /// 0x1100 - Heartbeat
        /// </summary>
        Heartbeat                       = 0x1100,

        /// <summary>
        /// 0x1100 to 0x1109 are numbered without gaps, as are 0x1110 to 0x1115 and 0x1120 to
        /// 0x1122. A new member inside those spans collides with an existing one.
        /// </summary>
        WakeUp                          = 0x1101,

        /// <summary>
        /// 0x1102 - Blink
        /// </summary>
        Blink                           = 0x1102,
        
        /// <see cref="DimmerSynchronizationCluster"/>
        /// <summary>
        /// 0x1103 - Dimmer synchronization
        /// </summary>
        DimmerSynchronization           = 0x1103,
        
        /// <see cref="DaylightRegulationCluster"/>
        /// <summary>
        /// 0x1104 - Daylight regulation
        /// </summary>
        DaylightRegulation              = 0x1104,
        
        /// <see cref="IlluminanceMeasurementCorrectionCluster"/>
        /// <summary>
        /// 0x1105 - Illuminance Measurement Correction
        /// </summary>
        IlluminanceMeasurementCorrection = 0x1105,
        
        /// <see cref="ControlAreaOccupancyCluster"/>
        /// <summary>
        /// 0x1106 - Control Area Occupancy
        /// </summary>
        ControlAreaOccupancy            = 0x1106,
        
        /// <summary>
        /// 0x1107 - MultiWay configuration
        /// </summary>
        MultiWayConfiguration           = 0x1107,

        /// <see cref="ManualDimmerSynchronizationCluster"/>
        /// <summary>
        /// 0x1108 - Manual dimmer synchronization
        /// </summary>
        ManualDimmerSynchronization     = 0x1108,

        /// <see cref="ControlAreaInformationCluster"/>
        /// <summary>
        /// 0x1109 - Control Area Information
        /// </summary>
        ControlAreaInformation          = 0x1109,

        /// <see cref="CapabilityCluster"/>
        /// <summary>
        /// 0x1110 - Capability
        /// </summary>
        Capability                      = 0x1110,
        
        /// <see cref="AreaStatusCluster"/>
        /// <summary>
        /// 0x1111 - Area status
        /// </summary>
        AreaStatus                      = 0x1111,
        
        /// <see cref="ControlAreaConfigurationCluster"/>
        /// <summary>
        /// 0x1112 - Control area configuration
        /// </summary>
        ControlAreaConfiguration        = 0x1112,
        
        /// <see cref="OccupancyControlZoneConfigurationCluster"/>
        /// <summary>
        /// 0x1113 - Occupancy control zone configuration
        /// </summary>
        OccupancyControlZoneConfiguration = 0x1113,
        
        /// <see cref="IlluminanceMeasurementControlZoneConfigurationCluster"/>
        /// <summary>
        /// 0x1114 - Illuminance measurement control zone configuration
        /// </summary>
        IlluminanceMeasurementControlZoneConfiguration = 0x1114,
        
        /// <see cref="DistributorSyncCluster"/>
        /// <summary>
        /// 0x1115 - Distributor sync
        /// </summary>
        Distributor_Sync                = 0x1115,
        
        /// <see cref="AreaAssignmentCluster"/>
        /// <summary>
        /// 0x1120 - Area assignment
        /// </summary>
        AreaAssignment                  = 0x1120,

        /// <see cref="MonitorConfigurationCluster"/>
        /// <summary>
        /// 0x1121 - Monitor configuration
        /// </summary>
        MonitorConfiguration            = 0x1121,
        
        /// <see cref="DataTransferCluster"/>
        /// <summary>
        /// 0x1122 - Data Transfer
        /// </summary>
        DataTransfer                    = 0x1122
    }
}
