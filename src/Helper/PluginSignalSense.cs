namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Specifies if a signal is digital input, digital output or analog
    /// </summary>
    public enum PluginSignalSense
    {
        /// <summary>
        /// Signal is a digital input
        /// </summary>
        DigIn,
        /// <summary>
        /// Signal is a digital output
        /// </summary>
        DigOut,
        /// <summary>
        /// Signal is an analog signal
        /// </summary>
        Analog
    }
}
