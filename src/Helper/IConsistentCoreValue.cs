using torneTec.HostCoreServer.SystemConfiguration;
using torneTec.HostCoreServer.HWSystem;

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Data access object that provide access to a certain hardware value represented in RapidPro memory.
    /// </summary>
    public interface IConsistentCoreValue<UserType, HardwareType> : IConsistentValue, ICoreMemoryAllocation, ICoreParameterInformation
    {
        /// <summary>
        /// This modifier is used for data consistency to modify user parameters, i.e. the parameters represented
        /// in the system configuration, before the parameter are written to memory.
        /// The reference value to be modified will always be the user representation.
        /// @note Pack modifier will not be used between include and workspace download or between deinclude and workspaced download.
        /// </summary>
        ModifyMethod<UserType, HardwareType> PackModifier { get; }

        /// <summary>
        /// This modifier is used for data consistency to modify parameters associated to the hardware, 
        /// i.e. tidy the parameters received from memory before the parameters are written into the 
        /// system configuration.
        /// The reference value to be modified will always be the user representation.
        /// @note Tidy modifier will not be used between include and workspace download or between deinclude and workspaced download.
        /// </summary>
        ModifyMethod<HardwareType, UserType> TidyModifier { get; }
    }
}
