namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Provides information about the type of the value - of a plugin parameter, hide the actual implementation of the transformation type.
    /// </summary>
    /// @since Version 2.2
    public interface ICoreParameterInformation
    {
        /// <summary>
        /// The current type of the plugin parameter.
        /// </summary>
        ConsistentCoreValueType ValueType { get; }
    }
}
