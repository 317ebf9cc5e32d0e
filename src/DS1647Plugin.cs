using torneTec.HostCoreServer;
using torneTec.HostCoreServer.HWSystem;
using torneTec.HostCoreServer.HWSystem.Plugin;
using torneTec.HostCoreServer.HWSystem.Plugin.Messages;
using torneTec.HostCoreServer.SystemConfiguration;

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Plugin for Standalone non-scalable module
    /// </summary>
    [HWSystemPluginAttribute("Module block plugin", "Description", 0)]
    public class DS1647Plugin : IHWModulePlugin
    {
        private static string identifier = "DS1647";
        /// <summary>
        /// Entries are positional, in the order the comments name. MountingParameters of this table
        /// versions the mounting structure in InitMountingParameters, so the order must not change.
        /// </summary>
        private static PluginMigrateTable pluginMigrateTable = new PluginMigrateTable(
            new NodeMigrateInfo(1, "DefaultModuleMigrate"),         //Module
            new NodeMigrateInfo(1, "DefaultChannelMigrate"),        //Channel
            new NodeMigrateInfo(1, "DefaultPortMigrate"),           //Port of Channel block
            new NodeMigrateInfo(1, "DefaultPortMigrate"),           //Port of Module block
            new NodeMigrateInfo(1, "DefaultMountingMigrate"));      //Mounting

        private PluginDataManager dataManager;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DS1647Plugin()
        {
            this.dataManager = new PluginDataManager(identifier, DS1647ResX.ResourceManager);
        }

        #region IVersionCompare Members

        /// <summary>
        /// Gets the necessary plugin version for compiling.
        /// </summary>
        public string RequiredVersion
        {
            get { return RequiredVersionTable.GetVersionInfo(identifier); }
        }

        #endregion

        #region IHWModulePlugin Members

        /// <summary>
        /// Initializes the inventory data and returns an object containing inventory information.
        /// </summary>
        /// <param name="module">Provides access to the module object.</param>
        /// <param name="inventoryData">Contains the determined inventory data.</param>
        /// <returns>Object containing inventory information.</returns>
        public HWModuleInitParameter InitHWModule(IHWModule module, HWModuleInitParameter inventoryData)
        {
            //DS1647 board does not have readable inventory data in Module DMA,
            //pass null value to this interface

            return null;
        }

        /// <summary>
        /// Sets default values, as defined in the plugin.
        /// </summary>
        /// <param name="configurationData">Hierarchical list containing the values that need to be initialized.</param>
        /// <param name="position">Position of a single board in a multiboard system.</param>
        public void SetDefaultValues(IConsistentNode configurationData, ModulePosition position)
        {
            // SynchronizeCoreValues builds paths from the generated node's name plus each value
            // name, so configurationData must hold a node of that name. Values missing there are
            // skipped. position must not be null.
            PluginAssistance.SynchronizeCoreValues(
                this.dataManager.GenerateParameters("System Monitoring", position.Variant),
                configurationData);
        }

        /// <summary>
        /// Converts measurement data from RapidPro memory to working data.
        /// </summary>
        /// <param name="rapidProMem">Byte stream with data from RapidPro memory.</param>
        /// <param name="node">Contains the returned measurement working data.</param>
        /// <param name="measurementType">Contains the applicable measurement type.</param>
        public void ConvertMeasurementDataToWorkingData(RapidProMemoryBlock[] rapidProMem, IWorkingNode node,
            string measurementType)
        {
            // Any null argument leaves node unchanged without an error.
            if (rapidProMem == null || node == null || measurementType == null)
            {
                return;
            }

            //Measure IO
            IWorkingNode toBeServedNode;
            // Other measurement types, or a node without this child, leave node unchanged.
            if (measurementType == "System Monitoring" && node.TryGetNode("System Monitoring", out toBeServedNode))
            {
                PluginAssistance.UpdateMonitoringParameters(rapidProMem, toBeServedNode);
            }
        }

        /// <summary>
        /// Provides data for moving from configuration data to RapidPro memory.
        /// </summary>
        /// <param name="channel">Contains the plugin channel object of the affecting channel.</param>
        /// <param name="measurementType">Shows the calling data type.</param>
        /// <param name="position">Multiboard func.</param>
        /// <returns>Returns a list of memory blocks representing the channel's data blocks for RapidPro memory.</returns>
        public RapidProMemoryBlock[] GetMeasurementActionMemory(IHWChannel channel, string measurementType,
            ModulePosition position)
        {
            return null;
        }

        /// <summary>
        /// Obtains data from the RapidPro memory and provides a list of memory blocks.
        /// </summary>
        /// <param name="channel">Contains the plugin channel object of the affecting channel or null if the data belongs to the module.</param>
        /// <param name="measurementType">Shows the calling data type.</param>
        /// <param name="position">Multiboard function.</param>
        /// <returns>Returns list of memory blocks for RapidPro memory.</returns>
        public RapidProMemoryBlock[] GetMeasurementDataMemory(IHWChannel channel, string measurementType,
            ModulePosition position)
        {
            //Measure IO
            if (measurementType == "System Monitoring")
            {
                // Module temperature evaluation
                if (channel == null)
                {
                    // For the module only: one zero-filled block per distinct offset of every
                    // monitoring core value, read-only ones included.
                    return PluginAssistance.CumulateMemory(
                        this.dataManager.GenerateParameters(
                            "System Monitoring",
                            position.Variant), false, ParameterAccessibility.Readable);
                }
                else
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Updates the RapidPro memory request for a special device action.
        /// </summary>
        /// <param name="channel">Contains the plugin channel object of the affecting channel.</param>
        /// <param name="memoryBlock">List of memory blocks.</param>
        /// <param name="measurementType">Shows the calling data type.</param>
        /// <param name="enable">Indicates whether the measurement is enabled or disabled.</param>
        /// <param name="position">Indicates the position in a multi board system.</param>
        /// <returns>Returns list of memory blocks for RapidPro memory.</returns>
        public RapidProMemoryBlock[] UpdateMeasurementActionMemory(IHWChannel channel, RapidProMemoryBlock[] memoryBlock, string measurementType, bool enable, ModulePosition position)
        {
            return null;
        }

        /// <summary>
        /// Provides a RapidPro memory list of all readable parameters that belong to the handed over subBlock.
        /// This is necessary to prepare the RapidPro memory for accessing these parameters.
        /// </summary>
        /// <param name="moduleBlock">Contains either a module block or a channel block.</param>
        /// <returns>Returns list of memory blocks for RapidPro memory.</returns>
        public RapidProMemoryBlock[] GetConfigParameterMemory(IGeneralConfigBlock moduleBlock)
        {
            if (moduleBlock != null)
            {
                // pack is false, so the blocks are zero-filled buffers of CellBatch bytes.
                // Read-only parameters are included because they can still be read.
                return PluginAssistance.CumulateMemory(moduleBlock.ConfigData, false, ParameterAccessibility.Readable);
            }
            return null;
        }

        /// <summary>
        /// Initializes the subBlock's configuration element after it was created 
        /// either out of an XML file or a newly created one.
        /// </summary>
        /// <param name="moduleBlock">Provides access to either module or channel block.</param>
        public void InitConfigElement(IModuleBlock moduleBlock)
        {
            if (moduleBlock == null) return;
            // Variant 0 means Variant is missing or not a number. In that case nothing is attached
            // and the block keeps its current content.
            uint variant = PluginAssistance.ExtractVariantNo(moduleBlock.Properties);
            if (variant != 0)
            {
                this.dataManager.UpdatePluginTextValues(moduleBlock, moduleBlock.ModulePosition.IsSingleUnit);
                this.dataManager.UpdateInversionAccess(moduleBlock, variant);
                this.dataManager.AttachParameters(moduleBlock.ConfigData, "Configuration", "Configuration", variant);
                // The monitoring node must exist before parameters are attached to it, so it is
                // ensured first and becomes the attach target.
                IConsistentNode monitoringStructure = this.dataManager.EnsureSetupStructure(
                    moduleBlock.ConfigData, "System Monitoring", "System Monitoring", variant);
                this.dataManager.AttachParameters(monitoringStructure, "System Monitoring", variant);
                PluginDataManager.UpdateConfigMigrateVersion(moduleBlock, pluginMigrateTable);
            }
        }

        /// <summary>
        /// Converts the parameters' values of the handed over configuration data into RapidPro memory and
        /// gets a memory representation of all changeable parameters that belong to the handed over configData.
        /// </summary>
        /// <param name="configData">Node with all changeable config parameters inside.</param>
        /// <returns>Returns changeable config parameter memory.</returns>
        public RapidProMemoryBlock[] ConvertConfigParametersToModuleMem(IConsistentNode configData)
        {
            // Only parameters that are not read-only are written, each block carrying its packed
            // value. configData must not be null.
            return PluginAssistance.CumulateMemory(configData, true, ParameterAccessibility.ReadWritable);
        }

        /// <summary>
        /// Converts configuration parameters from RapidPro memory to working data.
        /// </summary>
        /// <param name="rapidProMem">Byte stream with data from RapidPro memory.</param>
        /// <param name="configData">Contains the returned changeable config parameters.</param>
        public void ConvertModuleMemToConfigParameters(RapidProMemoryBlock[] rapidProMem, IConsistentNode configData)
        {
            if (configData == null) return;
            // A null rapidProMem is accepted. UpdateSetupParameters then changes nothing.
            PluginAssistance.UpdateSetupParameters(rapidProMem, configData);
        }

        /// <summary>
        /// Provides all parameters which are readable and relevant for mounting.
        /// This is necessary to identify and to prepare the memory for accessing these parameters.
        /// </summary>
        /// <param name="HWModuleProperties">Node containing all HWModule properties.</param>
        /// <returns>Returns mounting parameter memory.</returns>
        public RapidProMemoryBlock[] GetMountingParameterMemory(IConsistentNode HWModuleProperties)
        {
            uint variant = PluginAssistance.ExtractVariantNo(HWModuleProperties);
            if (variant != 0)
            {
                // The map is built from the generated mounting parameters of the variant, so it
                // does not depend on a mounting node in HWModuleProperties.
                return this.dataManager.GenerateMemoryMap("Mounting", ParameterAccessibility.Readable, variant);
            }
            return null;
        }

        /// <summary>
        /// Converts the parameters' values of the handed over mounting data into RapidPro memory and
        /// gets a memory representation of all changeable parameters that belong to the handed over mounting data.
        /// </summary>
        /// <param name="mountingData">Node with all changeable mounting parameters inside.</param>
        /// <returns>Returns changeable mounting parameter memory.</returns>
        public RapidProMemoryBlock[] ConvertMountingParametersToModuleMem(IConsistentNode mountingData)
        {
            // Same rule as for configuration. mountingData must not be null.
            return PluginAssistance.CumulateMemory(mountingData, true, ParameterAccessibility.ReadWritable);
        }

        /// <summary>
        /// Initializes the mounting parameters after they were created either out of an XML file or a newly created one and/or
        /// fills the mounting parameters with data that has been read from RapidPro memory.
        /// </summary>
        /// <param name="memory">
        /// RapidPro memory blocks already loaded with the data to be converted, or null if no values are read from RapidPro memory.
        /// </param>
        /// <param name="HWModuleProperties">Node containing all HWModule properties.</param>
        public void InitMountingParameters(RapidProMemoryBlock[] memory, IConsistentNode HWModuleProperties)
        {
            if (HWModuleProperties == null) return;
            uint variant = PluginAssistance.ExtractVariantNo(HWModuleProperties);
            if (variant != 0)
            {
                IConsistentNode mountingParameters = this.dataManager.EnsureVersionSetupStructure(
                    HWModuleProperties, "Mounting Parameters", "Mounting", variant, pluginMigrateTable.MountingParameters);
                this.dataManager.AttachParameters(mountingParameters, "Mounting", variant);
                // memory is null for a freshly created structure. Then the parameters are only
                // attached and no value is read.
                PluginAssistance.UpdateSetupParameters(memory, mountingParameters);
            }
        }

        #endregion

        #region Channel's plugin support functions

        /// <summary>
        /// Converts the temperature value in the hardware access format.
        /// </summary>
        /// <param name="input">Input value.</param>
        /// <param name="output">Output value.</param>
        /// <param name="actualValue">Belonging IConsistentValue.</param>
        public static void PackActualTemperature(double input, ref byte[] output, IConsistentValue actualValue)
        {
            // Fixed point with 16 steps per unit. Example: 25.5 * 16 = 408. The cast truncates
            // toward zero, so 25.53 also gives 408. input must stay within about -2048 to 2047.9.
            short temp = (short)(input * 16);
            // GetBytes allocates a new 2-byte array in the machine's byte order. It replaces the
            // caller's buffer whatever its length.
            output = System.BitConverter.GetBytes(temp);
        }

        /// <summary>
        /// Converts the temperature value to the user format.
        /// </summary>
        /// <param name="input">Input value.</param>
        /// <param name="output">Output value.</param>
        /// <param name="actualValue">Belonging IConsistentValue.</param>
        public static void TidyActualTemperature(byte[] input, ref double output, IConsistentValue actualValue)
        {
            // Reads the first two bytes in the byte order GetBytes used when packing, so input
            // needs at least two bytes.
            short rawTemperature = System.BitConverter.ToInt16(input, 0);

            // 0.0625 is 1/16, the inverse of the pack scale. Example: raw 408 gives 25.5.
            // Multiples of 1/16 have at most four decimals, so rounding only drops floating-point
            // noise.
            output = System.Math.Round(rawTemperature * 0.0625, 4);
        }

        /// <summary>
        /// Converts 8 mode values into 2 Byte with each 2 bit encoded.
        /// </summary>
        /// <param name="input">Input value.</param>
        /// <param name="output">Output value.</param>
        /// <param name="actualValue">Belonging IConsistentValue.</param>
        public static void PackBytesExecDriverMode(string input, ref byte[] output, IConsistentValue actualValue)
        {
            // The value sits three levels below the node that holds Channel 1 to Channel 8, so one
            // value reaches all eight channels.
            IConsistentNode block = actualValue.Parent.Parent.Parent;
            // The row is the output byte and the column is the bit pair inside it. Channels 1-4 go
            // to byte 0 and channels 5-8 to byte 1.
            IConsistentValue[,] runningMode = new IConsistentValue[2, 4];

            // get all 8 driver modes for execution
            runningMode[0, 0] = block.GetValue("Channel 1\\Configuration\\OutputDriverStateExecMode");
            runningMode[0, 1] = block.GetValue("Channel 2\\Configuration\\OutputDriverStateExecMode");
            runningMode[0, 2] = block.GetValue("Channel 3\\Configuration\\OutputDriverStateExecMode");
            runningMode[0, 3] = block.GetValue("Channel 4\\Configuration\\OutputDriverStateExecMode");
            runningMode[1, 0] = block.GetValue("Channel 5\\Configuration\\OutputDriverStateExecMode");
            runningMode[1, 1] = block.GetValue("Channel 6\\Configuration\\OutputDriverStateExecMode");
            runningMode[1, 2] = block.GetValue("Channel 7\\Configuration\\OutputDriverStateExecMode");
            runningMode[1, 3] = block.GetValue("Channel 8\\Configuration\\OutputDriverStateExecMode");

            string valString;
            int coding;
            // Range must be an ItemRange<string>. The switch below assumes index 0 InCircuit, 1
            // Pre.Off and 2 Extern.
            System.Collections.Generic.IList<string> mode = ((ItemRange<string>)actualValue.Range).List;

            for (int i = 0; i <= 1; i++)
            {
                // output is filled in place, so the caller's buffer must hold at least two bytes.
                output[i] = 0x00;
                // Walking j from 3 down while shifting left puts column 0 in the lowest bit pair.
                // Example: channels 1-4 set to InCircuit, Pre.Off, Extern and InCircuit give codes
                // 3, 0, 2, 3 and the byte 0xE3.
                for (int j = 3; j >= 0; j--)
                {
                    // translate into hardware coding
                    valString = runningMode[i, j].Value.ToString();
                    // IndexOf gives -1 for text not in the list. Such text falls back to index 0
                    // and is written as InCircuit.
                    coding = mode.IndexOf(valString);
                    if (coding < 0 || coding >= mode.Count)
                        coding = 0;
                    int enc = 0;
                    // Hardware codes differ from list order. An index above 2 leaves enc at 0.
                    switch (coding)
                    {
                        case 0: enc = 3; break; // InCircuit
                        case 1: enc = 0; break; // Pre.Off
                        case 2: enc = 2; break; // Extern
                    }
                    output[i] <<= 2;
                    output[i] |= (byte)enc;
                }
            }
        }

        /// <summary>
        /// Converts 8 mode values into 2 Byte with each 2 bit encoded.
        /// </summary>
        /// <param name="input">Input value.</param>
        /// <param name="output">Output value.</param>
        /// <param name="actualValue">Belonging IConsistentValue.</param>
        public static void PackBytesIdleDriverMode(string input, ref byte[] output, IConsistentValue actualValue)
        {
            IConsistentNode block = actualValue.Parent.Parent.Parent;
            IConsistentValue[,] idleMode = new IConsistentValue[2, 4];

            // get all 8 driver modes for idle
            idleMode[0, 0] = block.GetValue("Channel 1\\Configuration\\OutputDriverStateIdleMode");
            idleMode[0, 1] = block.GetValue("Channel 2\\Configuration\\OutputDriverStateIdleMode");
            idleMode[0, 2] = block.GetValue("Channel 3\\Configuration\\OutputDriverStateIdleMode");
            idleMode[0, 3] = block.GetValue("Channel 4\\Configuration\\OutputDriverStateIdleMode");
            idleMode[1, 0] = block.GetValue("Channel 5\\Configuration\\OutputDriverStateIdleMode");
            idleMode[1, 1] = block.GetValue("Channel 6\\Configuration\\OutputDriverStateIdleMode");
            idleMode[1, 2] = block.GetValue("Channel 7\\Configuration\\OutputDriverStateIdleMode");
            idleMode[1, 3] = block.GetValue("Channel 8\\Configuration\\OutputDriverStateIdleMode");

            string valString;
            int coding;
            System.Collections.Generic.IList<string> mode = ((ItemRange<string>)actualValue.Range).List;

            for (int i = 0; i <= 1; i++)
            {
                output[i] = 0x00;
                for (int j = 3; j >= 0; j--)
                {
                    // no translation needed, because both interfaces provide same values
                    valString = idleMode[i, j].Value.ToString();
                    // Here the list index itself is the hardware code. The idle list must follow
                    // the hardware order and hold at most four entries, so that each index fits in
                    // two bits.
                    coding = mode.IndexOf(valString);
                    output[i] <<= 2;
                    if (coding < 0 || coding >= mode.Count)
                        coding = 0;
                    output[i] |= (byte)coding;
                }
            }
        }

        /// <summary>
        /// Converts 2 Byte with each 2 bit encoded to a mode enumerator.
        /// </summary>
        /// <param name="input">Input value.</param>
        /// <param name="output">Output value.</param>
        /// <param name="actualValue">Belonging IConsistentValue.</param>
        public static void TidyBytesExecDriverMode(byte[] input, ref string output, IConsistentValue actualValue)
        {
            IConsistentNode node = actualValue.Parent.Parent;
            // Parent.Parent is the channel node, named "Channel N". Index 8 is the character after
            // "Channel ", so only single digits work. A shorter name or a non-digit throws.
            char digit = node.Name[8];
            int channelNo = int.Parse(digit.ToString());
            int val; // decoded hardware value
            switch (channelNo)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    // Channel n of 1-4 uses bit pair 2*(n-1) of byte 0. Example: channel 3 of 0xE3
                    // gives (0xE3 >> 4) & 3 = 2, Extern.
                    val = (input[0] >> (2 * (channelNo - 1))) & 0x03;
                    break;
                case 5:
                case 6:
                case 7:
                case 8:
                    val = (input[1] >> (2 * (channelNo - 5))) & 0x03;
                    break;
                default:
                    // A digit such as 0 or 9 reads code 0.
                    val = 0x00;
                    break;
            }

            int coding = 0; // index in the enumeration
            switch (val) // translate hardware value to index in enumeration
            {
                // Codes 0 and 1 both map to Pre.Off. The packer writes only 0, 2 and 3, and those
                // round-trip exactly.
                case 0:
                case 1: coding = 1; break; // Pre.Off
                case 2: coding = 2; break; // Extern
                case 3: coding = 0; break; // InCircuit
            }

            System.Collections.Generic.IList<string> mode = ((ItemRange<string>)actualValue.Range).List;
            output = mode[coding];
        }

        /// <summary>
        /// Converts 2 Byte with each 2 bit encoded in a mode enumerator.
        /// </summary>
        /// <param name="input">Input value.</param>
        /// <param name="output">Output value.</param>
        /// <param name="actualValue">Belonging IConsistentValue.</param>
        public static void TidyBytesIdleDriverMode(byte[] input, ref string output, IConsistentValue actualValue)
        {
            IConsistentNode node = actualValue.Parent.Parent;

            char digit = node.Name[8];
            int channelNo = int.Parse(digit.ToString());
            int val; // decoded hardware value
            switch (channelNo)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    val = (input[0] >> (2 * (channelNo - 1))) & 0x03;
                    break;
                case 5:
                case 6:
                case 7:
                case 8:
                    val = (input[1] >> (2 * (channelNo - 5))) & 0x03;
                    break;
                default:
                    val = 0x00;
                    break;
            }

            // Code 3 is read as index 2, so the list needs at least three entries.
            if (val > 2)
                val = 2;

            System.Collections.Generic.IList<string> mode = ((ItemRange<string>)actualValue.Range).List;
            output = mode[val];
        }
        #endregion
    }
}
