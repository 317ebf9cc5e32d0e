using torneTec.HostCoreServer.SystemConfiguration;
using torneTec.HostCoreServer.HWSystem;

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Interface for a digital inversion access.
    /// </summary>
    public interface IConsistentSignalInversionAccess : IConsistentValue
    {
        /// <summary>
        /// Provides the slot index of the inversion parameter.
        /// </summary>
        uint Slot { get; }

        /// <summary>
        /// Provides the hardware signal number of the inversion parameter.
        /// </summary>
        uint SlotPinNumber { get; }
    }
}
