/*
 * Defines the identify time attribute as an unsigned 16-bit value with id zero in the identify
 * cluster, with no manufacturer code; the second constructor wraps a given time with a success
 * status.
 */
using System;
using ZigBee.Zcl;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.IdentifyCluster
{
    public class IdentifyTimeAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID = ZclClusterId.Identify;
        public const ZclManufacturerCode MANUFACTURER_CODE = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        public const ushort ATTRIBUTE_ID = 0x0000;

        public IdentifyTimeAttribute() : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE) { }
        public IdentifyTimeAttribute(ushort time)
            : base(CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, ZclStatus.Success, new ZclAttributeData(DATA_TYPE, time))
        {
        }
    }
}
