namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Defines the owner of the parameter, i.e where the parameter is stored.
    /// </summary>
    public enum ParameterOwner
    {
        /// <summary>
        /// The owner is the module, i.e. the parameter is stored in the module block.
        /// </summary>
        Module,
        /// <summary>
        /// The owner is the channel block, i.e. the parameter is stored in the channel blocks.
        /// </summary>
        Channels
    }

}
