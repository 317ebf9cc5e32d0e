// Stand-in for the torneTec HostCoreServer: a module's place and configuration blocks.
namespace torneTec.HostCoreServer.SystemConfiguration
{
    /// <summary>
    /// Where a module stands in the system.
    /// </summary>
    public class ModulePosition
    {
        /// <summary>
        /// Creates the position.
        /// </summary>
        /// <param name="variant">Variant of the module.</param>
        /// <param name="isSingleUnit">Whether the module is a single unit.</param>
        /// <param name="slot">Slot of the module.</param>
        public ModulePosition(uint variant, bool isSingleUnit, uint slot)
        {
            this.Variant = variant;
            this.IsSingleUnit = isSingleUnit;
            this.Slot = slot;
        }

        /// <summary>
        /// Gets the variant of the module.
        /// </summary>
        public uint Variant { get; private set; }

        /// <summary>
        /// Gets whether the module is a single unit.
        /// </summary>
        public bool IsSingleUnit { get; private set; }

        /// <summary>
        /// Gets the slot of the module.
        /// </summary>
        public uint Slot { get; private set; }
    }

    /// <summary>
    /// A block of the system configuration.
    /// </summary>
    public interface IGeneralConfigBlock
    {
        /// <summary>
        /// Gets the configuration data of the block.
        /// </summary>
        IConsistentNode ConfigData { get; }
    }

    /// <summary>
    /// A module's block of the system configuration.
    /// </summary>
    public interface IModuleBlock : IGeneralConfigBlock
    {
        /// <summary>
        /// Gets the module's properties.
        /// </summary>
        IConsistentNode Properties { get; }

        /// <summary>
        /// Gets where the module stands.
        /// </summary>
        ModulePosition ModulePosition { get; }
    }

    /// <summary>
    /// A module's block; its properties hold the module's variant.
    /// </summary>
    public class ModuleBlock : IModuleBlock
    {
        /// <summary>
        /// Creates the block.
        /// </summary>
        /// <param name="name">Name of the module.</param>
        /// <param name="position">Where the module stands.</param>
        public ModuleBlock(string name, ModulePosition position)
        {
            this.ModulePosition = position;
            this.ConfigData = new ConsistentNode(name, "");
            this.Properties = new ConsistentNode("Properties", "");
            this.Properties.Add(new ConsistentValue("Variant", "", position.Variant, false, false, null));
        }

        /// <summary>
        /// Gets the configuration data of the block.
        /// </summary>
        public IConsistentNode ConfigData { get; private set; }

        /// <summary>
        /// Gets the module's properties.
        /// </summary>
        public IConsistentNode Properties { get; private set; }

        /// <summary>
        /// Gets where the module stands.
        /// </summary>
        public ModulePosition ModulePosition { get; private set; }
    }
}
