/*
 * Lets callers check CanRead, call Read, and learn of completion through ReadDone.
 */
namespace PluginInterface
{
    using System;

    public interface IPluginOperation
    {
        event EventHandler ReadDone;

        bool CanRead();

        void Read();
    }
}
