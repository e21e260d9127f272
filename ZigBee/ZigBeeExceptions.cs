/*
 * Signals a command whose payload could not be read. The message is the given text followed by the
 * command's ToString, and the command is kept in a public field.
 */
using System;

namespace ZigBee
{
	[Serializable]
	public class MalformedCommandException : Exception
	{
		public ZigBee.ZigBeeCommand command;

		public MalformedCommandException(string message, ZigBeeCommand command)
			: base(String.Format("{0}: {1}", message, command.ToString()))
		{
			this.command = command;
		}

		public MalformedCommandException(string message, ZigBeeCommand command, Exception inner)
			: base(String.Format("{0}: {1}", message, command.ToString()), inner)
		{
			this.command = command;
		}

		/// <summary>
		/// Restores only the base exception data, so the command field is null after
		/// deserialisation.
		/// </summary>
		public MalformedCommandException(
		  System.Runtime.Serialization.SerializationInfo info,
		  System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
	}
}
