// Stand-in for the torneTec HostCoreServer: the hardware system's plug-in interface and its memory blocks.
using System;
using torneTec.HostCoreServer.SystemConfiguration;

namespace torneTec.HostCoreServer.HWSystem
{
    /// <summary>
    /// Tells the host version that a plug-in needs.
    /// </summary>
    public interface IVersionCompare
    {
        /// <summary>
        /// Gets the host version that the plug-in needs.
        /// </summary>
        string RequiredVersion { get; }
    }

    /// <summary>
    /// A hardware module of the host.
    /// </summary>
    public interface IHWModule
    {
    }

    /// <summary>
    /// A hardware channel of the host.
    /// </summary>
    public interface IHWChannel
    {
    }

    /// <summary>
    /// Inventory information of a module.
    /// </summary>
    public class HWModuleInitParameter
    {
    }

    /// <summary>
    /// The processor states that the host knows.
    /// </summary>
    public enum ProcessorState
    {
        /// <summary>
        /// The processor is stopped.
        /// </summary>
        Stopped,

        /// <summary>
        /// The processor is running.
        /// </summary>
        Running
    }

    /// <summary>
    /// Marks a class as a hardware system plug-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HWSystemPluginAttribute : Attribute
    {
        /// <summary>
        /// Creates the attribute.
        /// </summary>
        /// <param name="name">Name of the plug-in.</param>
        /// <param name="description">Description of the plug-in.</param>
        /// <param name="number">Number of the plug-in.</param>
        public HWSystemPluginAttribute(string name, string description, int number)
        {
            this.Name = name;
            this.Description = description;
            this.Number = number;
        }

        /// <summary>
        /// Gets the name of the plug-in.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the description of the plug-in.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the number of the plug-in.
        /// </summary>
        public int Number { get; private set; }
    }

    /// <summary>
    /// Where a block lies in RapidPro memory.
    /// </summary>
    public class RapidProMemoryBlockLocation
    {
        /// <summary>
        /// Creates the location.
        /// </summary>
        /// <param name="offset">Offset in RapidPro memory.</param>
        public RapidProMemoryBlockLocation(uint offset)
        {
            this.Offset = offset;
        }

        /// <summary>
        /// Gets the offset in RapidPro memory.
        /// </summary>
        public uint Offset { get; private set; }
    }

    /// <summary>
    /// A block of bytes in RapidPro memory.
    /// </summary>
    public class RapidProMemoryBlock
    {
        /// <summary>
        /// Creates the block.
        /// </summary>
        /// <param name="location">Where the block lies.</param>
        /// <param name="data">The bytes of the block.</param>
        public RapidProMemoryBlock(RapidProMemoryBlockLocation location, byte[] data)
        {
            this.Location = location;
            this.Data = data;
        }

        /// <summary>
        /// Gets where the block lies.
        /// </summary>
        public RapidProMemoryBlockLocation Location { get; private set; }

        /// <summary>
        /// Gets the bytes of the block.
        /// </summary>
        public byte[] Data { get; private set; }
    }

    /// <summary>
    /// Asks the host to enable a data model event in a processor state.
    /// </summary>
    public class HWSystemEnableDataModelEvents : EventArgs
    {
        /// <summary>
        /// Creates the arguments.
        /// </summary>
        /// <param name="eventType">The event type.</param>
        /// <param name="requiredProcessorState">The processor state the event needs.</param>
        public HWSystemEnableDataModelEvents(string eventType, ProcessorState requiredProcessorState)
        {
            this.EventType = eventType;
            this.RequiredProcessorState = requiredProcessorState;
        }

        /// <summary>
        /// Gets the event type.
        /// </summary>
        public string EventType { get; private set; }

        /// <summary>
        /// Gets the processor state the event needs.
        /// </summary>
        public ProcessorState RequiredProcessorState { get; private set; }
    }

    /// <summary>
    /// The interface that the host calls on a hardware module plug-in.
    /// </summary>
    public interface IHWModulePlugin : IVersionCompare
    {
        /// <summary>
        /// Initializes the inventory data.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="inventoryData">The inventory data found.</param>
        /// <returns>Inventory information.</returns>
        HWModuleInitParameter InitHWModule(IHWModule module, HWModuleInitParameter inventoryData);

        /// <summary>
        /// Sets default values.
        /// </summary>
        /// <param name="configurationData">The values to initialize.</param>
        /// <param name="position">Position of the module.</param>
        void SetDefaultValues(IConsistentNode configurationData, ModulePosition position);

        /// <summary>
        /// Converts measurement data from RapidPro memory to working data.
        /// </summary>
        /// <param name="rapidProMem">The memory blocks read.</param>
        /// <param name="node">The working data.</param>
        /// <param name="measurementType">The measurement type.</param>
        void ConvertMeasurementDataToWorkingData(RapidProMemoryBlock[] rapidProMem, IWorkingNode node, string measurementType);

        /// <summary>
        /// Gets the memory for a measurement action.
        /// </summary>
        /// <param name="channel">The channel, or null.</param>
        /// <param name="measurementType">The measurement type.</param>
        /// <param name="position">Position of the module.</param>
        /// <returns>The memory blocks.</returns>
        RapidProMemoryBlock[] GetMeasurementActionMemory(IHWChannel channel, string measurementType, ModulePosition position);

        /// <summary>
        /// Gets the memory for measurement data.
        /// </summary>
        /// <param name="channel">The channel, or null for the module.</param>
        /// <param name="measurementType">The measurement type.</param>
        /// <param name="position">Position of the module.</param>
        /// <returns>The memory blocks.</returns>
        RapidProMemoryBlock[] GetMeasurementDataMemory(IHWChannel channel, string measurementType, ModulePosition position);

        /// <summary>
        /// Updates the memory request for a measurement action.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="memoryBlock">The memory blocks.</param>
        /// <param name="measurementType">The measurement type.</param>
        /// <param name="enable">Whether the measurement is enabled.</param>
        /// <param name="position">Position of the module.</param>
        /// <returns>The memory blocks.</returns>
        RapidProMemoryBlock[] UpdateMeasurementActionMemory(IHWChannel channel, RapidProMemoryBlock[] memoryBlock, string measurementType, bool enable, ModulePosition position);

        /// <summary>
        /// Gets the memory of all readable configuration parameters.
        /// </summary>
        /// <param name="moduleBlock">The module or channel block.</param>
        /// <returns>The memory blocks.</returns>
        RapidProMemoryBlock[] GetConfigParameterMemory(IGeneralConfigBlock moduleBlock);

        /// <summary>
        /// Initializes the configuration element of a block.
        /// </summary>
        /// <param name="moduleBlock">The module block.</param>
        void InitConfigElement(IModuleBlock moduleBlock);

        /// <summary>
        /// Converts configuration parameters into RapidPro memory.
        /// </summary>
        /// <param name="configData">The configuration parameters.</param>
        /// <returns>The memory blocks.</returns>
        RapidProMemoryBlock[] ConvertConfigParametersToModuleMem(IConsistentNode configData);

        /// <summary>
        /// Converts RapidPro memory into configuration parameters.
        /// </summary>
        /// <param name="rapidProMem">The memory blocks read.</param>
        /// <param name="configData">The configuration parameters.</param>
        void ConvertModuleMemToConfigParameters(RapidProMemoryBlock[] rapidProMem, IConsistentNode configData);

        /// <summary>
        /// Gets the memory of all readable mounting parameters.
        /// </summary>
        /// <param name="HWModuleProperties">The module properties.</param>
        /// <returns>The memory blocks.</returns>
        RapidProMemoryBlock[] GetMountingParameterMemory(IConsistentNode HWModuleProperties);

        /// <summary>
        /// Converts mounting parameters into RapidPro memory.
        /// </summary>
        /// <param name="mountingData">The mounting parameters.</param>
        /// <returns>The memory blocks.</returns>
        RapidProMemoryBlock[] ConvertMountingParametersToModuleMem(IConsistentNode mountingData);

        /// <summary>
        /// Initializes the mounting parameters.
        /// </summary>
        /// <param name="memory">The memory blocks read, or null.</param>
        /// <param name="HWModuleProperties">The module properties.</param>
        void InitMountingParameters(RapidProMemoryBlock[] memory, IConsistentNode HWModuleProperties);
    }
}
