/*
 * Exception for plugin errors, carrying a message and, optionally, the exception that caused it.
 */
namespace PluginInterface
{
    using System;

    public class PluginException : Exception
    {
        public PluginException(string errorMessage) : base(errorMessage)
        {
        }

        public PluginException(string errorMessage, Exception innerException) : base(errorMessage, innerException)
        {
        }
    }
}
