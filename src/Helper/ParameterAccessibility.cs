namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Check whether the parameter is readable or writable
    /// </summary>
    public enum ParameterAccessibility
    {
        /// <summary>
        /// Store the read memory only
        /// </summary>
        Readable,

        /// <summary>
        /// Store both the read and write memory
        /// </summary>
        ReadWritable
    }
}
