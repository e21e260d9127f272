/*
 * Describes the Commissioning-cluster attribute with ID 0x0012 as a NetworkKey-typed ZclAttribute.
 * The constructors forward the same fixed cluster, ID, manufacturer code and type, and add
 * nothing, a status, or a key.
 */
using ZigBee;
using ZigBee.Zcl.Foundation;

namespace ZigBee.Zcl.CommissioningCluster
{
    public class NetworkKeyAttribute : ZclAttribute
    {
        public const ZclClusterId CLUSTER_ID
            = ZclClusterId.Commissioning;
        public const ZclManufacturerCode MANUFACTURER_CODE
            = ZclManufacturerCode.None;
        public const ZclDataType DATA_TYPE = ZclDataType.NetworkKey;
        public const ushort ATTRIBUTE_ID = 0x0012;

        public NetworkKeyAttribute()
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Status only; no key data is built.
        /// </summary>
        public NetworkKeyAttribute(ZclStatus status)
            : base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                status, DATA_TYPE
                )
        {
        }

        /// <summary>
        /// Only networkKey.Key is passed on, and a null networkKey throws NullReferenceException
        /// while the base arguments are evaluated.
        /// </summary>
        public NetworkKeyAttribute(
            NetworkKey networkKey
            ) :
            base(
                CLUSTER_ID, ATTRIBUTE_ID, MANUFACTURER_CODE,
                ZclStatus.SUCCESS, new ZclAttributeData(
                    DATA_TYPE, networkKey.Key
                )
                )
        {
        }
    }
}
