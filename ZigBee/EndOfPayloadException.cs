/*
 * Signals that a payload read ran past the end of the data; the command parsers catch it and
 * rethrow it as MalformedCommandException carrying the offending command.
 */
using System;
using System.Runtime.Serialization;

namespace ZigBee
{
    [Serializable]
    public class EndOfPayloadException : Exception
    {
        public EndOfPayloadException() { }
        public EndOfPayloadException( string message ) : base( message ) { }
        public EndOfPayloadException( string message, Exception inner ) : base( message, inner ) { }
        public EndOfPayloadException( SerializationInfo info, StreamingContext context ) : base( info, context ) { }
    }
}
