/*
 * Exception raised when a weak command's header does not fit the strong command type it is being
 * parsed into. It keeps that command in a public field for inspection.
 */
using System;

namespace ZigBee
{
    /// <summary>
    /// The verification of the strong command header failed
    /// </summary>
    [Serializable]
    public class MatchHeaderException : System.Exception
    {
        public ZigBeeCommand command;

        /// <summary>
        /// The message is the given text, a colon, then command.ToString(), so command must not be
        /// null.
        /// </summary>
        public MatchHeaderException(string message, ZigBeeCommand command) : base(string.Format("{0}: {1}", message, command.ToString()))
        {
            this.command = command;
        }

        public MatchHeaderException(string message, ZigBeeCommand command, System.Exception inner)
            : base(string.Format("{0}: {1}", message, command.ToString()), inner)
        {
            this.command = command;
        }

        public MatchHeaderException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
