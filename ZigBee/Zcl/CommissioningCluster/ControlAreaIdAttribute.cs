/*
 * Describes a UInt16 Commissioning-cluster attribute with ID 0x4030, fixing cluster, ID,
 * manufacturer code and type as constants. The constructors share these constants and add nothing,
 * a status, or a value with SUCCESS status.
 */
using ZigBee;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.CommissioningCluster
{
    public class ControlAreaIdAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID
            = ZclClusterId.Commissioning;
        public const ZclManufacturerCode MANUFACTURER_CODE
            = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.UInt16;
        public const ushort ATTRIBUTE_ID = 0x4030;

        public ControlAreaIdAttribute()
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Gives a status without a value.
        /// </summary>
        public ControlAreaIdAttribute(ZclStatus status)
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                status, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// The ushort widens to ulong, so any input from 0 to 65535 is stored unchanged, e.g. 300
        /// stays 300.
        /// </summary>
        public ControlAreaIdAttribute(
            ushort controlAreaId
            ) :
            base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                ZclStatus.SUCCESS, new ZclAttributeData(
                    DATA_TYPE, (ulong)controlAreaId
                )
                )
        {
        }
    }
}
