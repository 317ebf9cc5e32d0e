using System.Collections.Generic;

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// The host versions that the plug-ins need.
    /// </summary>
    public static class RequiredVersionTable
    {
        // DS1647: its core values use the 2.2 interfaces ICoreMemoryAllocation and ICoreParameterInformation.
        private static readonly Dictionary<string, string> versions = new Dictionary<string, string>
        {
            { "DS1647", "2.2" }
        };

        /// <summary>
        /// Gets the host version that a plug-in needs.
        /// </summary>
        /// <param name="identifier">Identifier of the plug-in, e.g. DS1647.</param>
        /// <returns>The version, or null for an unknown plug-in.</returns>
        public static string GetVersionInfo(string identifier)
        {
            string version;
            // TryGetValue leaves the version null for an absent identifier. The lookup is
            // case-sensitive, so "ds1647" gives null, and a null identifier throws.
            versions.TryGetValue(identifier, out version);
            return version;
        }
    }
}
