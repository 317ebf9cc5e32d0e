namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// The migrate information of each kind of node that a plug-in configures.
    /// </summary>
    public class PluginMigrateTable
    {
        /// <summary>
        /// Creates the table.
        /// </summary>
        /// <param name="module">Module node.</param>
        /// <param name="channel">Channel node.</param>
        /// <param name="channelPort">Port node of a channel block.</param>
        /// <param name="modulePort">Port node of the module block.</param>
        /// <param name="mountingParameters">Mounting parameters node.</param>
        public PluginMigrateTable(NodeMigrateInfo module, NodeMigrateInfo channel, NodeMigrateInfo channelPort,
            NodeMigrateInfo modulePort, NodeMigrateInfo mountingParameters)
        {
            // No argument is checked. A null entry shows only when its Version is read, as
            // UpdateConfigMigrateVersion does for all but MountingParameters.
            this.Module = module;
            this.Channel = channel;
            this.ChannelPort = channelPort;
            this.ModulePort = modulePort;
            this.MountingParameters = mountingParameters;
        }

        /// <summary>
        /// Gets the migrate information of the module node.
        /// </summary>
        public NodeMigrateInfo Module { get; private set; }

        /// <summary>
        /// Gets the migrate information of the channel nodes.
        /// </summary>
        public NodeMigrateInfo Channel { get; private set; }

        /// <summary>
        /// Gets the migrate information of the port nodes of channel blocks.
        /// </summary>
        public NodeMigrateInfo ChannelPort { get; private set; }

        /// <summary>
        /// Gets the migrate information of the port nodes of the module block.
        /// </summary>
        public NodeMigrateInfo ModulePort { get; private set; }

        /// <summary>
        /// Gets the migrate information of the mounting parameters node.
        /// </summary>
        public NodeMigrateInfo MountingParameters { get; private set; }
    }
}
