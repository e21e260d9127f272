namespace ZigBee
{
    using System;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// A ZigBee exception which is thrown when parsing an invalid Address
    /// </summary>
    [Serializable]
    public class InvalidAddressException : Exception
    {
        /// <summary>
        /// Instantiates a new instance of the InvalidAddressException class.
        /// </summary>
        public InvalidAddressException()
        {
        }

        /// <summary>
        /// Instantiates a new instance of the InvalidAddressException class.
        /// </summary>
        /// <param name="message">Human readable exception message</param>
        public InvalidAddressException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the InvalidAddressException class.
        /// </summary>
        /// <param name="message">Human readable exception message</param>
        /// <param name="innerException">The inner exception for this exception.
        /// </param>
        public InvalidAddressException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the InvalidAddressException class.
        /// </summary>
        /// <param name="info">The data for serializing or deserializing the InvalidAddressException</param>
        /// <param name="context">The source and destination for this serialized stream</param>
        protected InvalidAddressException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Retrieve the exception object data.
        /// </summary>
        /// <param name="info">The data for serializing or deserializing the InvalidAddressException</param>
        /// <param name="context">The source and destination for this serialized stream</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The class declares no fields of its own, so the base call writes all the state there
            // is: message, inner exception and stack trace. Any field added later must be written
            // to info here and read back in the protected serialization constructor, or it will be
            // lost on a round trip.
            base.GetObjectData(info, context);
        }
    }
}
