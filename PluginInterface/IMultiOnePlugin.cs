/*
 * Describes a plugin by its name, version, Windows Forms control, load status and error text, plus
 * the dependencies it declares.
 */
namespace PluginInterface
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    public interface IMultiOnePlugin
    {
        string Name { get; }

        int Version { get; }

        UserControl UserControl { get; }

        bool IsLoaded { get; }

        string ErrorMessage { get; set; }

        List<PluginDependency> Dependencies { get; }

        /// <summary>
        /// Receives the dependencies as objects keyed by PluginDependency values, such as
        /// DeviceLayer.
        /// </summary>
        void Initialize(Dictionary<PluginDependency, object> pluginDependencies);
    }

    public enum PluginDependency
    {
        DeviceLayer,
    }
}
