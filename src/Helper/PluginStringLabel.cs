namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Specifies all strings which can be dynamically created.
    /// <image html="StructureElementProperties.jpg" />
    /// </summary>
    public enum PluginStringLabel
    {
        /// <summary>
        /// Specifies the hardware identification string.
        /// </summary>
        HWT,
        /// <summary>
        /// Specifies the config element name.
        /// </summary>
        Name,
        /// <summary>
        /// Specifies the config element description.
        /// </summary>
        Desc
    }
}
