namespace torneTec.HostCoreServer.HWSystem.Plugin
{
	/// <summary>
    /// Provides functions to change the internal value of ICoreValue.
    /// </summary>
    public interface ICoreValue
    {
        /// <summary>
        /// Sets the value of the current parameter.
        /// </summary>
        /// <typeparam name="ValueType">The parameter type that shall be set.</typeparam>
        /// <param name="newValue">The parameter value that shall be set.</param>
        void ForceValue<ValueType>(ValueType newValue);
        /// <summary>
        /// Sets the read-only flag to the given flag, i.e. sets the IsReadOnly property given flag.
        /// </summary>
		/// <param name="flag">New value for the IsReadOnly property.</param>
        void ForceReadOnlyFlag(bool flag);
        /// <summary>
		/// Sets the name of the given current item.
        /// </summary>
		/// <param name="name">New name of the item.</param>
        /// <remarks>Only usefull when having a single item container, i.e. a hierarchy of other items and no vector elements.</remarks>
        void ForceName(string name);
    }
}
