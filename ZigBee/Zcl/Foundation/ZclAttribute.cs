/*
 * Holds one ZCL attribute, keyed by cluster, attribute id and manufacturer code, which may also
 * carry a status, a data type and a value. Every public constructor chains to the private one, and
 * the constructors that take a value set the type from that value. ReadValueFromPayload fills both
 * value and type from a reader, and WriteValueToPayload writes the value back out. Equals treats
 * status, type and value as wildcards when either side lacks them, and GetHashCode uses only the
 * three key fields, so attributes that compare equal always hash alike.
 */
using System;

namespace ZigBee.Zcl.Foundation
{
    public class ZclAttribute
    {
        #region Properties

        private ZclClusterId clusterId;

        public ZclClusterId ClusterId
        {
            get { return clusterId; }
            set { clusterId = value; }
        }

        private ushort attributeId;

        public ushort AttributeId
        {
            get { return attributeId; }
            set { attributeId = value; }
        }

        private ZclManufacturerCode manufacturerCode;

        public ZclManufacturerCode ManufacturerCode
        {
            get { return manufacturerCode; }
            set { manufacturerCode = value; }
        }

        /// <summary>
        /// Null when no status was supplied, as in a plain read request; Equals then skips the
        /// status comparison.
        /// </summary>
        private ZclStatus? status;

        public ZclStatus? Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Null until a type is supplied or taken from a value.
        /// </summary>
        private ZclDataType? type;

        /// <summary>
        /// Reading Type while the field is null throws InvalidOperationException; GetTypeString is
        /// the null-tolerant form.
        /// </summary>
        public ZclDataType Type
        {
            get { return type.Value; }
        }

        private ZclAttributeData value;

        public ZclAttributeData Value
        {
            get { return value; }
            // Assigning null leaves the current value in place. The type field is not changed
            // here, so Type keeps what a constructor or ReadValueFromPayload last set.
            set { if (value != null) this.value = value; }
        }
        
        #endregion

        #region Constructors

        /// <summary>
        /// Only the key is set, so Type throws until ReadValueFromPayload supplies a value.
        /// </summary>
        public ZclAttribute(ZclClusterId clusterId, ushort attributeId, ZclManufacturerCode manufacturerCode)
            : this(clusterId, attributeId, manufacturerCode, null, null, null)
        {
        }

        public ZclAttribute(ZclClusterId clusterId, ushort attributeId, ZclManufacturerCode manufacturerCode, ZclDataType type)
            : this(clusterId, attributeId, manufacturerCode, null, type, null)
        {
        }

        public ZclAttribute(ZclClusterId clusterId, ushort attributeId, ZclManufacturerCode manufacturerCode, ZclStatus? status, ZclDataType type)
            : this(clusterId, attributeId, manufacturerCode, status, type, null)
        {
        }

        public ZclAttribute(ZclClusterId clusterId, ushort attributeId, ZclManufacturerCode manufacturerCode, ZclStatus status)
            : this(clusterId, attributeId, manufacturerCode, status, null, null)
        {
        }

        public ZclAttribute(ZclClusterId clusterId, ushort attributeId, ZclManufacturerCode manufacturerCode, ZclAttributeData value)
            : this(clusterId, attributeId, manufacturerCode, null, null, value)
        {
            // The chained constructor passes a null type, so the type comes from the value; a null
            // value leaves it null.
            if (value != null) this.type = value.Type;
        }

        public ZclAttribute(ZclClusterId clusterId, ushort attributeId, ZclManufacturerCode manufacturerCode, ZclStatus? status, ZclAttributeData value)
            : this(clusterId, attributeId, manufacturerCode, status, null, value)
        {
            if (value != null) this.type = value.Type;
        }

        /// <summary>
        /// Sets all six fields as given; null status, type or value mean "unspecified" to Equals
        /// and the string helpers.
        /// </summary>
        private ZclAttribute(ZclClusterId clusterId, ushort attributeId, ZclManufacturerCode manufacturerCode, ZclStatus? status, ZclDataType? type, ZclAttributeData value)
        {
            this.clusterId = clusterId;
            this.attributeId = attributeId;
            this.manufacturerCode = manufacturerCode;
            this.status = status;
            this.type = type;
            this.value = value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Decodes the value at the reader's current position and records its type, so Type stops
        /// throwing afterwards.
        /// </summary>
        public void ReadValueFromPayload(PayloadReader reader)
        {
            this.value = new ZclAttributeData(reader);
            this.type = this.value.Type;
        }

        /// <summary>
        /// Needs a value to be set first; with none, the call on the null field throws.
        /// </summary>
        public void WriteValueToPayload(PayloadWriter writer)
        {
            this.value.WriteToPayload(writer);
        }

        #endregion

        #region Static

        /// <summary>
        /// Builds a key-only attribute from the command's cluster and manufacturer code; either
        /// getter throws if the command has that field unset.
        /// </summary>
        public static ZclAttribute ForCommand(ZclCommand command, ushort attributeId)
        {
            return new ZclAttribute(command.ClusterId, attributeId, command.ManufacturerCode);
        }

        #endregion

        #region Object overrides

        /// <summary>
        /// An attribute with status SUCCESS equals one with the same key and no status, because a
        /// null on either side skips that comparison; the same applies to type and value.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj)) return true;

            // Cast object to attribute, if it isn't an attribute return false
            ZclAttribute attr = obj as ZclAttribute;
            if (attr == null) return false;

            // Compare the clusterid
            if (this.ClusterId != attr.ClusterId) return false;

            // Compare the attribute ids
            if (this.AttributeId != attr.AttributeId) return false;

            // Compare the manufacturer codes
            if (this.ManufacturerCode != attr.ManufacturerCode) return false;

            // Compare the status. This field is only meaningful when comparing response commands.
            if (this.status != null && attr.status != null && !this.status.Equals(attr.status)) return false;

            // Compare the type. This field is only meaningful when ZclAttributeData values are null.
            if (this.type != null && attr.type != null && !this.type.Equals(attr.type)) return false;

            // Compare the values
            if (this.value != null && attr.value != null && !this.value.Equals(attr.value)) return false;

            // Every check that was not skipped agreed.
            return true;
        }

        /// <summary>
        /// Checks the field instead of Type, so a missing type gives null rather than an exception.
        /// </summary>
        public string GetTypeString()
        {
            if (type == null) return null;
            return this.Type.ToString();
        }

        public string GetValueString()
        {
            if (value == null) return null;
            return this.Value.ToString();
        }

        public string GetStatusString()
        {
            if (status == null) return null;
            return this.Status.ToString();
        }

        /// <summary>
        /// Equals also requires these three fields to match, and status, type and value can be
        /// skipped as wildcards, so leaving them out keeps hashes consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ClusterId.GetHashCode() ^ this.ManufacturerCode.GetHashCode() ^ this.AttributeId.GetHashCode();
        }

        #endregion
    }
}
