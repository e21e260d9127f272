/*
 * Names cluster-specific command ids as Cluster_Command, using the value of a frame's command id
 * byte. An id is unique only together with its cluster and direction, so many members share a
 * value. For example, the Commissioning, Groups, Identify, AreaAssignment, MonitorConfiguration
 * and ControlAreaInformation responses reuse their request ids. A raw byte cast to this enum
 * therefore cannot say which member it is. Members of different clusters compare equal whenever
 * their values agree, and ToString or Enum.GetName on a shared value may return any of the names
 * that carry it.
 */
namespace ZigBee.Zcl
{
    public enum ZclCommandId
    {
        /// <summary>
        /// Each group of members below belongs to one cluster, and a cluster's commands start again
        /// from 0x00.
        /// </summary>
        Blink_Blink                                         = 0x00,

        Commissioning_RestartDevice                         = 0x00,
        Commissioning_SaveStartupParameters                 = 0x01,
        Commissioning_RestoreStartupParameters              = 0x02,
        Commissioning_ResetStartupParameters                = 0x03,
        /// <summary>
        /// Responses restart at 0x00, so RestartDeviceResponse == RestartDevice is true; only the
        /// cluster and direction fields of the frame can tell them apart.
        /// </summary>
        Commissioning_RestartDeviceResponse                 = 0x00,
        Commissioning_SaveStartupParametersResponse         = 0x01,
        Commissioning_RestoreStartupParametersResponse      = 0x02,
        Commissioning_ResetStartupParametersResponse        = 0x03,
        
        DaylightRegulation_SetpointCalibrationRequest       = 0x00,
       
        DimmerSync_DimmerSync                               = 0x00,

        GenAlarms_Alarm                                     = 0x00,

        Groups_AddGroup                                     = 0x00,
        Groups_ViewGroup                                    = 0x01,
        Groups_GetGroupMembership                           = 0x02,
        Groups_RemoveGroup                                  = 0x03,
        Groups_RemoveAllGroups                              = 0x04,
        Groups_AddGroupIfIdentifying                        = 0x05,
        Groups_AddGroup_Response                            = 0x00,
        Groups_ViewGroup_Response                           = 0x01,
        Groups_GetGroupMembership_Response                  = 0x02,
        Groups_RemoveGroup_Response                         = 0x03,

        Heartbeat_Heartbeat                                 = 0x00,
        
        Identify_Identify                                   = 0x00,
        Identify_IdentifyQuery                              = 0x01,
        /// <summary>
        /// IdentifyShowEvent is 0x41, while the query response reuses 0x00, the same value as
        /// Identify_Identify.
        /// </summary>
        Identify_IdentifyShowEvent                          = 0x41,
        Identify_IdentifyQueryResponse                      = 0x00,

        IlluminanceLevelSensing_ConfigureThreshold          = 0x00,

        LevelControl_MoveToLevel                            = 0x00,
        LevelControl_Move                                   = 0x01,               
        LevelControl_Step                                   = 0x02,
        LevelControl_Stop                                   = 0x03,
        LevelControl_MoveToSaturation                       = 0x03,
        LevelControl_MoveToLevelWithOnOff                   = 0x04,
        LevelControl_MoveWithOnOff                          = 0x05,
        LevelControl_StepWithOnOff                          = 0x06,
        /// <summary>
        /// Values are explicit, so listing order has no effect, and 0xA0 and 0xA1 can come before
        /// 0x40 and 0x41.
        /// </summary>
        LevelControl_MoveToDimmingLevelRange                = 0xA0,
        LevelControl_MoveToDimmingLevelRangeWithOnOff       = 0xA1,
        LevelControl_MoveExtended                           = 0x40,
        LevelControl_StepExtended                           = 0x41,
        
        ManualDimmerSync_ManualDimmerSync                   = 0x00,

        MultiWayConfiguration_StartConfiguration            = 0x00,
        MultiWayConfiguration_CancelConfiguration           = 0x01,
        MultiWayConfiguration_CommitConfiguration           = 0x02,

        OnOff_Off                                           = 0x00,
        OnOff_On                                            = 0x01,
        OnOff_Toggle                                        = 0x02,
        /// <summary>
        /// OffWithEffect, Restore and ForceAutoMode take 0x40, 0x41 and 0x43. 0x42 is not an OnOff
        /// command, yet casting 0x42 gives a value equal to Scenes_CopyScene.
        /// </summary>
        OnOff_OffWithEffect                                 = 0x40,
        OnOff_Restore                                       = 0x41,
        OnOff_ForceAutoMode                                 = 0x43,

        WakeUp_WakeUp                                       = 0x00,

        /// <summary>
        /// Shares 0x05 with Groups_AddGroupIfIdentifying, LevelControl_MoveWithOnOff and
        /// Scenes_RecallScene, so frame type and cluster decide what a received 0x05 means.
        /// </summary>
        WriteAttribute_NoResponse                           = 0x05,

        ControlZoneOccupancy_ControlZoneOccupancyStatus    = 0x00,

        AreaStatus_OccupancyLevelStatus                     = 0x00,

        Distributor_Sync_RefreshOccupiedStatus              = 0x00,

        AreaAssignment_GetAreaAssignment                    = 0x00,
        AreaAssignment_GetAreaAssignmentResponse            = 0x00,

        MonitorConfiguration_GetAdditionalAreaList          = 0x00,
        MonitorConfiguration_AddAdditionalArea              = 0x01,
        MonitorConfiguration_RemoveAdditionalArea           = 0x02,
        MonitorConfiguration_SetAdditionalAreaList          = 0x03,
        MonitorConfiguration_GetAdditionalAreaListResponse  = 0x00,

        ControlAreaInformation_GetDeviceCount               = 0x00,
        ControlAreaInformation_GetDeviceInfo                = 0x01,
        ControlAreaInformation_QueryDeviceList              = 0x02,
        ControlAreaInformation_GetQueryDeviceInfo           = 0x03,
        ControlAreaInformation_GetDeviceCountResponse       = 0x00,
        ControlAreaInformation_GetDeviceInfoResponse        = 0x01,
        ControlAreaInformation_QueryDeviceListResponse      = 0x02,
        ControlAreaInformation_GetQueryDeviceInfoResponse   = 0x03,

        /// <summary>
        /// Scene ids 0x40, 0x41 and 0x43 share values with LevelControl, Identify or OnOff members.
        /// </summary>
        Scenes_AddScene                                     = 0x00,
        Scenes_ViewScene                                    = 0x01,
        Scenes_RemoveScene                                  = 0x02,
        Scenes_RemoveAllScenes                              = 0x03,
        Scenes_StoreScene                                   = 0x04,
        Scenes_RecallScene                                  = 0x05,
        Scenes_GetSceneMembership                           = 0x06,
        Scenes_AddZentevikScene                              = 0x40,
        Scenes_ViewZentevikScene                             = 0x41,
        Scenes_CopyScene                                    = 0x42,
        Scenes_RestoreDefaultScenes                         = 0x43
    }
}
