namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Version of a configuration node and the method that migrates older ones to it.
    /// </summary>
    public class NodeMigrateInfo
    {
        /// <summary>
        /// Creates the migrate information.
        /// </summary>
        /// <param name="version">Version of the node.</param>
        /// <param name="migrateMethod">Name of the method that migrates older nodes.</param>
        public NodeMigrateInfo(int version, string migrateMethod)
        {
            // MigrateMethod is only a name string, so nothing at compile time ties it to a method.
            // Renaming a migrate method means updating this name by hand.
            this.Version = version;
            this.MigrateMethod = migrateMethod;
        }

        /// <summary>
        /// Gets the version of the node.
        /// </summary>
        public int Version { get; private set; }

        /// <summary>
        /// Gets the name of the method that migrates older nodes.
        /// </summary>
        public string MigrateMethod { get; private set; }
    }
}
