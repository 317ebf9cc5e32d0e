using torneTec.HostCoreServer.SystemConfiguration;
using torneTec.HostCoreServer.HWSystem;

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Interface to a MapEntry
    /// </summary>
    public interface IConsistentMapEntry : IConsistentValue
    {
        /// <summary>
        /// Return the channel
        /// </summary>
        string Channel { get;}

        /// <summary>
        /// Return the style
        /// </summary>
        string Style { get;}

        /// <summary>
        /// Check whether the map entry shall be generated
        /// </summary>
        bool AutoGenerate { get;  }
    }
}
