using System;
using System.Globalization;
using torneTec.HostCoreServer.HWSystem;

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// A plug-in parameter with its place in RapidPro memory and the modifiers that convert it.
    /// </summary>
    /// <typeparam name="UserType">Type of the value that the user sees.</typeparam>
    /// <typeparam name="HardwareType">Type of the value in RapidPro memory.</typeparam>
    public class ConsistentCoreValue<UserType, HardwareType> : ConsistentValue, IConsistentCoreValue<UserType, HardwareType>, ICoreValue
    {
        /// <summary>
        /// Creates the parameter.
        /// </summary>
        /// <param name="name">Name of the parameter.</param>
        /// <param name="description">Description of the parameter.</param>
        /// <param name="value">Initial value.</param>
        /// <param name="isReadOnly">Whether the parameter may only be read.</param>
        /// <param name="range">Range of the parameter, or null.</param>
        /// <param name="location">Location in RapidPro memory, or null.</param>
        /// <param name="cellBatch">Length in RapidPro memory.</param>
        /// <param name="valueType">Core type of the parameter.</param>
        /// <param name="packModifier">Converts the user value to memory.</param>
        /// <param name="tidyModifier">Converts memory to the user value.</param>
        public ConsistentCoreValue(string name, string description, UserType value, bool isReadOnly, IRange range,
            RapidProMemoryBlockLocation location, uint cellBatch, ConsistentCoreValueType valueType,
            ModifyMethod<UserType, HardwareType> packModifier, ModifyMethod<HardwareType, UserType> tidyModifier)
            : base(name, description, value, isReadOnly, false, range)
        {
            // Location may be null. PluginAssistance skips values without a location, so such a
            // parameter never gets a memory block.
            this.Location = location;
            this.CellBatch = cellBatch;
            this.ValueType = valueType;
            this.PackModifier = packModifier;
            this.TidyModifier = tidyModifier;
        }

        /// <summary>
        /// Converts the user value before it is written to memory.
        /// </summary>
        public ModifyMethod<UserType, HardwareType> PackModifier { get; private set; }

        /// <summary>
        /// Converts memory read into the user value.
        /// </summary>
        public ModifyMethod<HardwareType, UserType> TidyModifier { get; private set; }

        /// <summary>
        /// Location in RapidPro memory.
        /// </summary>
        public RapidProMemoryBlockLocation Location { get; set; }

        /// <summary>
        /// Length in RapidPro memory.
        /// </summary>
        public uint CellBatch { get; set; }

        /// <summary>
        /// Core type of the parameter.
        /// </summary>
        public ConsistentCoreValueType ValueType { get; private set; }

        /// <summary>
        /// Duplicates the parameter with its location.
        /// </summary>
        /// <returns>The copy.</returns>
        public ICoreMemoryAllocation Duplicate()
        {
            // The copy gets this same Location, so it addresses the same memory cell as the
            // original.
            return this.Copy(this.Location);
        }

        /// <summary>
        /// Duplicates the parameter with its location shifted.
        /// </summary>
        /// <param name="relativePlacement">Shift of the location.</param>
        /// <returns>The copy.</returns>
        public ICoreMemoryAllocation Duplicate(int relativePlacement)
        {
            // Only the offset moves and CellBatch stays. Example: offset 16 shifted by 8 gives 24.
            // A negative shift must not take the sum below 0, because it is cast to uint. A value
            // without a location stays without one.
            return this.Copy(this.Location == null ? null
                : new RapidProMemoryBlockLocation((uint)(this.Location.Offset + relativePlacement)));
        }

        /// <summary>
        /// Copies the parameter without its location.
        /// </summary>
        /// <returns>The copy.</returns>
        public ICoreMemoryAllocation ShallowCopy()
        {
            // With a null location the copy is skipped by CumulateMemory and
            // UpdateSetupParameters.
            return this.Copy(null);
        }

        /// <summary>
        /// Sets the value, even when the parameter is read-only.
        /// </summary>
        /// <typeparam name="ValueType">Type of the value given.</typeparam>
        /// <param name="newValue">The value, converted to the user type.</param>
        public void ForceValue<ValueType>(ValueType newValue)
        {
            // ChangeType with the invariant culture parses text such as "1.5" the same way on
            // every machine. It throws when the value cannot become UserType.
            this.SetValue(Convert.ChangeType(newValue, typeof(UserType), CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Sets the read-only flag.
        /// </summary>
        /// <param name="flag">The new flag.</param>
        public void ForceReadOnlyFlag(bool flag)
        {
            this.SetReadOnly(flag);
        }

        /// <summary>
        /// Sets the name.
        /// </summary>
        /// <param name="name">The new name.</param>
        public void ForceName(string name)
        {
            this.SetName(name);
        }

        private ConsistentCoreValue<UserType, HardwareType> Copy(RapidProMemoryBlockLocation location)
        {
            // Value is unboxed to UserType, so it must hold exactly that type. The same modifier
            // delegates and range are handed to the copy.
            return new ConsistentCoreValue<UserType, HardwareType>(this.Name, this.Description, (UserType)this.Value,
                this.IsReadOnly, this.Range, location, this.CellBatch, this.ValueType, this.PackModifier, this.TidyModifier);
        }
    }
}
