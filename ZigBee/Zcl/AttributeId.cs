namespace ZigBee.Zcl
{
    /// <summary>
    /// Many members share a value, because an attribute id only has a meaning together with its
    /// cluster id. For example, 0x0000 alone names OnOff, Identify, ScenesCount and more. As a
    /// result, ToString on a shared value may return any of the names, and two such members cannot
    /// both be case labels in one switch. The underlying type is int while attribute ids are
    /// 16-bit; every value here fits in a ushort.
    /// </summary>
    public enum AttributeId
    {
        /// ClusterId = 0x0008 LevelControl
        /// <summary>The current level being driven by the device. Manufacturers can implement extensions to these levels if they wish. Not all device types will support all of the levels. It is suggested that each manufacturer maintains a list of the levels their device supports.
        /// <list type="bullet">
        /// <item><description>datatype - UINT8</description></item>
        /// <item><description>range - {0x00 : 0xff}</description></item>
        /// <item><description>mandatory, read only</description></item>
        /// <item><description>default - OFF_LEVEL</description></item>
        /// <item><description>reportable change - 0x01</description></item>
        /// </list>
        /// </summary>
        GeneralLevelControlCurrentLevel       = 0x0000,

        /// The maximum value of the Pointing Profile specific attribute "Max Level"
        GeneralLevelControlMaxLevel           = 0x4000,

        /// ClusterId = 0x0407 PointingCluster
        /// <summary>The profile of the selected pointing source, from 0x01 to 0xfe
        /// <list type="bullet">
        /// <item><description>datatype - UINT8</description></item>
        /// <item><description>range - {0x01 : 0xfe}</description></item>
        /// <item><description>mandatory, read only</description></item>
        /// <item><description>default - OFF_LEVEL</description></item>
        /// <item><description>reportable change - 0x01</description></item>
        /// </list>
        /// </summary>
        PointingProfileSupport                = 0x0000,
        /// <summary>
        /// 0x0001 to 0x0003 are also HeartbeatId, ConfigurationId and ProfileIdFlag, and are reused
        /// again by the scene attributes. Pass the cluster id along with these.
        /// </summary>
        PointingChannelAssignment             = 0x0001,
        PointingFrequencyBase                 = 0x0002,
        PointingFrequencyDivider              = 0x0003,

        /// ClusterId=0x0406 Bedroom::OccupancyCluster
        OccupancySensingOccupancy             = 0x0000,

        /// ClusterId=0x0401 IlluminanceLevelSensingCluster
        IlluminanceLevelSensingLevelStatus    = 0x0000,

        /// ClusterId=0x0400 IlluminanceMeasurementCluster
        IlluminanceMeasurementMeasuredValue   = 0x0000,

        /// ClusterId=0x1105 IlluminanceMeasurementCorrectionCluster
        ReflectionFactorCorrection            = 0x0000,
 
        /// ClusterId=0x0009 Alarms
        GenAlarmsAlarmCount                   = 0x0000,

        /// ClusterId=0x1106 ControlAreaOccupancyCluster
        PirWalkTestMode                       = 0x4000,

        /// <summary>ClusterId=0x1111
        /// </summary>
        ControlAreaOccupancy                  = 0x0000,

        /// <summary>ClusterId = 0x1112
        /// </summary>
        ControlZoneOccupancy                  = 0x0000,

        /// <summary>0x0000 Basic cluster - Identifies the type of device.
        /// <list type="bullet">
        /// <item><description>datatype - UINT8</description></item>
        /// <item><description>range - {0x00 : 0xff}</description></item>
        /// <item><description>mandatory, read only</description></item>
        /// <item><description>default - OFF_LEVEL</description></item>
        /// <item><description>reportable change</description></item>
        /// </list></summary>
        BasicDeviceType                       = 0x0100,

        /// <summary>0x0001 Basic cluster - A character string describing the manufacturer-specific model of device.\n
        /// <list type="bullet">
        /// <item><description>datatype - CHAR_STR</description></item>
        /// <item><description>range - {0x00, 0x41 : 0x44}</description></item>
        /// <item><description>mandatory, read only</description></item>
        /// <item><description>default - OFF_LEVEL/description>
        /// <item><description>reportable change -none</description></item>
        /// </list></summary>
        SoftwareVersion                       = 0x4000,

        /// <summary>0x0010 Basic cluster - A value specifying the appropriate region dependent settings.
        /// <list type="bullet">
        /// <item><description>datatype - UINT8</description></item>
        /// <item><description>range - {0x02}</description></item>
        /// <item><description>mandatory, read/write</description></item>
        /// <item><description>default - OFF_LEVEL</description></item>
        /// <item><description>reportable change -none /item>
        /// </list></summary>
        BasicRegion                           = 0x4010,

        /// ClusterId = 0x1002 Living::Switching::ThreeWaySwitch::DescriptionCluster
        ThreeWaySwitch                        = 0x4000,

        /// <summary>0x0000 On/Off cluster - Indicates the current onoff status of device.
        /// <list type="bullet">
        /// <item><description>datatype - BOOLEAN</description></item>
        /// <item><description>range - {0,1}</description></item>
        /// <item><description>mandatory, read only</description></item>
        /// <item><description>default - OFF_LEVEL</description></item>
        /// <item><description>reportable change - none</description></item>
        /// </list></summary>
        OnOff                                 = 0x0000,


        /// <summary>
        /// 0x4000 here equals GeneralLevelControlMaxLevel, SoftwareVersion, ThreeWaySwitch,
        /// PirWalkTestMode and CommissioningChannel, so the number alone cannot tell them apart.
        /// </summary>
        PowerUpState                          = 0x4000,

        /// <summary>
        /// 0x4010 is also BasicRegion.
        /// </summary>
        PresenceMode                          = 0x4010,

        LightLevelStatusMode                  = 0x4012,

        LightSwitchTarget                     = 0x4013,

        /// <summary>
        /// DaylightRegulationSetpoint, Swing and Sensor take 0x0000 to 0x0002, the same numbers as
        /// PointingProfileSupport to PointingFrequencyBase.
        /// </summary>
        DaylightRegulationSetpoint            = 0x0000,

        DaylightRegulationSwing               = 0x0001,

        DaylightRegulationSensor              = 0x0002,

        IlluminanceTargetLevel                = 0x0010,

        CommissioningChannel                  = 0x4000,

        FreeGroupIDRangeBegin                 = 0x4003,

        Commissioning_ControlAreaId           = 0x4030,

        Commissioning_ConfigurationId         = 0x4032,

        /// <summary>
        /// <list type="bullet">
        /// <item><description>mandatory, read only</description></item>
        /// <item><description>default - OFF_LEVEL</description></item>
        /// </list></summary>
        Identify                              = 0x0000,

        /// <summary>
        /// These three, like Identify and OnOff, are all 0x0000. Enum.Parse by name gives the
        /// member, but turning the number back into a name does not recover which one was meant.
        /// </summary>
        OccupancyLevelStatus                  = 0x0000,

        OccupancyControlZoneId                = 0x0000,

        ControlAreaInformationId              = 0x0000,


        /// ClusterId=0x1100 Heartbeat cluster
        HeartbeatId                           = 0x0001,

        /// ClusterId=0x1100 Heartbeat cluster
        ConfigurationId                       = 0x0002,

        /// ClusterId=0x1100 Heartbeat cluster
        ProfileIdFlag                         = 0x0003,

        /// ClusterId=0x2000 ZentevikColor::Scenes_Cluster
        ScenesCount                           = 0x0000,

        /// ClusterId=0x2000 ZentevikColor::Scene_Cluster
        CurrentScene                          = 0x0001,

        /// ClusterId=0x2000 ZentevikColor::Scene_Cluster
        CurrentGroup                          = 0x0002,

        /// ClusterId=0x2000 ZentevikColor::Scene_Cluster
        SceneValid                            = 0x0003,

        /// ClusterId=0x2000 ZentevikColor::Scene_Cluster
        NameSupport                           = 0x0004,
        
        /// ClusterId=0X2000 ZentevikColor::Scene_Cluster
        Capabilities                          = 0x0000
    }
}
