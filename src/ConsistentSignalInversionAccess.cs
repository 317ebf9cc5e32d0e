namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// The inversion of a digital signal, named Inversion, off by default.
    /// </summary>
    public class ConsistentSignalInversionAccess : ConsistentValue, IConsistentSignalInversionAccess
    {
        /// <summary>
        /// Creates the inversion access of a signal.
        /// </summary>
        /// <param name="slot">Slot of the module.</param>
        /// <param name="slotPinNumber">Hardware signal number.</param>
        public ConsistentSignalInversionAccess(uint slot, uint slotPinNumber)
            : base("Inversion", "Inverts the signal", false, false, false, null)
        {
            // Slot and pin number tie this value to one hardware signal. The value starts as false
            // with no range.
            this.Slot = slot;
            this.SlotPinNumber = slotPinNumber;
        }

        /// <summary>
        /// Provides the slot index of the inversion parameter.
        /// </summary>
        public uint Slot { get; private set; }

        /// <summary>
        /// Provides the hardware signal number of the inversion parameter.
        /// </summary>
        public uint SlotPinNumber { get; private set; }
    }
}
