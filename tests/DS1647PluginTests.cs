/*
 * Drives the DS1647 hardware plug-in through the host interface it implements. Each test builds a
 * module block with variant 1 at slot 3, runs one plug-in entry point on it and compares the
 * resulting nodes, values or memory blocks with fixed expectations. Memory is compared as text
 * made by Hex, so one string covers every block's offset and bytes in order. Most tests call
 * InitConfigElement first, because the configuration and measurement conversions find their values
 * by paths that this call creates.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using torneTec.HostCoreServer;
using torneTec.HostCoreServer.HWSystem;
using torneTec.HostCoreServer.HWSystem.Plugin;
using torneTec.HostCoreServer.SystemConfiguration;
using Xunit;

// Tests replace standard error to read the messages shown.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace torneTec.Hcs.HWSystem.Plugin.DS1647.Tests
{
    /// <summary>
    /// xUnit creates a new instance of this class for each test, so every test gets its own plug-in
    /// object from the field below.
    /// </summary>
    public class DS1647PluginTests
    {
        private readonly DS1647Plugin plugin = new DS1647Plugin();

        /// <summary>
        /// ModuleBlock stores the variant as a Variant value in Properties, where the plug-in reads
        /// it. The slot 3 given here shows up later as the Slot of each inversion value.
        /// isSingleUnit decides whether rear signals get the single unit names and texts.
        /// </summary>
        private static ModuleBlock NewBlock(bool isSingleUnit)
        {
            return new ModuleBlock("DS1647", new ModulePosition(1, isSingleUnit, 3));
        }

        /// <summary>
        /// Each block becomes "offset: bytes", with the offset as at least two uppercase hex digits
        /// and the bytes as BitConverter's dash-separated pairs. A block at 0x10 holding 0xEF and
        /// 0x3F gives "10: EF-3F". A null array throws here, so results that may be null are
        /// asserted on directly.
        /// </summary>
        private static string Hex(RapidProMemoryBlock[] blocks)
        {
            return string.Join(" ", blocks.Select(block => block.Location.Offset.ToString("X2") + ": " + BitConverter.ToString(block.Data)));
        }

        /// <summary>
        /// RapidProMemoryBlock keeps the given array itself, so a test can still change bytes after
        /// building the block.
        /// </summary>
        private static RapidProMemoryBlock[] Block(uint offset, params byte[] data)
        {
            return new[] { new RapidProMemoryBlock(new RapidProMemoryBlockLocation(offset), data) };
        }

        /// <summary>
        /// Starting point for tests that need the channel, configuration and monitoring nodes to
        /// exist; the block is not a single unit.
        /// </summary>
        private ModuleBlock InitializedBlock()
        {
            ModuleBlock block = NewBlock(false);
            this.plugin.InitConfigElement(block);
            return block;
        }

        [Fact]
        public void HostFindsThePluginByItsAttributeAndItNeedsHostVersion22()
        {
            // Assert.Single fails on zero matches as well as on two, so exactly one type in the
            // assembly may carry the plug-in attribute. That type must also be creatable without
            // constructor arguments.
            Type type = Assert.Single(typeof(DS1647Plugin).Assembly.GetTypes(),
                item => item.GetCustomAttributes(typeof(HWSystemPluginAttribute), false).Length > 0);
            Assert.Equal("2.2", ((IHWModulePlugin)Activator.CreateInstance(type)).RequiredVersion);
        }

        [Fact]
        public void InitConfigElementBuildsChannelsPortsParametersAndVersionsOnce()
        {
            ModuleBlock block = NewBlock(false);
            // This Channel 3 configuration already holds an exec mode of "Extern", standing for
            // data loaded before initialization; later checks require that value to survive
            // instead of the default "InCircuit".
            IConsistentNode loaded = new ConsistentNode("Channel 3", "");
            IConsistentNode loadedConfiguration = new ConsistentNode("Configuration", "");
            block.ConfigData.Add(loaded);
            loaded.Add(loadedConfiguration);
            loadedConfiguration.Add(new ConsistentValue("OutputDriverStateExecMode", "", "Extern", false, false, null));

            this.plugin.InitConfigElement(block);
            // A second call must add no duplicate channels, ports or values: the sorted name list
            // and the count of two configuration values below would both fail if it did.
            this.plugin.InitConfigElement(block);

            IConsistentNode data = block.ConfigData;
            // Names are sorted ordinally, so only the set of top-level nodes is checked and not
            // the order the plug-in adds them in.
            Assert.Equal(new[] { "Channel 1", "Channel 2", "Channel 3", "Channel 4", "Channel 5", "Channel 6", "Channel 7",
                "Channel 8", "Pin 9", "System Monitoring" }, data.Nodes.Select(node => node.Name).OrderBy(name => name, StringComparer.Ordinal));
            Assert.Equal("Digital output channel 5", data.GetNode("Channel 5").Description);
            Assert.Equal("Front connector pin of channel 5", data.GetNode("Channel 5\\Pin 5").Description);
            Assert.Equal("Rear signal of channel 5", data.GetNode("Channel 5\\Digital Out 5").Description);
            Assert.Equal("DO5", data.GetValue("Channel 5\\Digital Out 5\\HWT").Value);
            // Child order within a channel is checked as is: front pin, rear signal, then
            // configuration.
            Assert.Equal(new[] { "Pin 5", "Digital Out 5", "Configuration" }, data.GetNode("Channel 5").Nodes.Select(node => node.Name));
            IConsistentSignalInversionAccess inversion = Assert.IsAssignableFrom<IConsistentSignalInversionAccess>(
                Assert.Single(data.GetNode("Channel 5\\Digital Out 5").Values, value => value.Name == "Inversion"));
            Assert.Equal(false, inversion.Value);
            // Slot 3 comes from the block's position, and pin number 5 matches the channel.
            Assert.Equal(3u, inversion.Slot);
            Assert.Equal(5u, inversion.SlotPinNumber);
            Assert.Equal("Front connector pin of the module", data.GetNode("Pin 9").Description);

            IConsistentValue exec = data.GetValue("Channel 5\\Configuration\\OutputDriverStateExecMode");
            // For both modes the default is also the first item of the mode's range.
            Assert.Equal("InCircuit", exec.Value);
            Assert.Equal(new[] { "InCircuit", "Pre.Off", "Extern" }, ((ItemRange<string>)exec.Range).List);
            IConsistentValue idle = data.GetValue("Channel 5\\Configuration\\OutputDriverStateIdleMode");
            Assert.Equal("Pre.Off", idle.Value);
            Assert.Equal(new[] { "Pre.Off", "Off", "Extern" }, ((ItemRange<string>)idle.Range).List);
            Assert.Equal(2, data.GetNode("Channel 5\\Configuration").Values.Count());

            IConsistentValue loadedExec = Assert.Single(data.GetNode("Channel 3\\Configuration").Values, value => value.Name == "OutputDriverStateExecMode");
            // The loaded value must now be an ICoreValue and must still hold "Extern".
            Assert.IsAssignableFrom<ICoreValue>(loadedExec);
            Assert.Equal("Extern", loadedExec.Value);

            IConsistentValue temperature = Assert.Single(data.GetNode("System Monitoring").Values);
            Assert.Equal("Module Temperature", temperature.Name);
            Assert.True(temperature.IsReadOnly);
            // Initialization appends four version values to Properties after Variant, in this
            // order.
            Assert.Equal(new[] { "Variant", "Module Version", "Channel Version", "Channel Port Version", "Module Port Version" },
                block.Properties.Values.Select(value => value.Name));
            Assert.Equal(1, block.Properties.GetValue("Channel Port Version").Value);
        }

        [Fact]
        public void InitConfigElementGivesRearSignalsTheSingleUnitTexts()
        {
            ModuleBlock block = NewBlock(true);

            this.plugin.InitConfigElement(block);

            // On a single unit the rear signal node takes the single unit name and text, and no
            // node under the plain name is made. The front pin keeps its usual text.
            IConsistentNode rear = block.ConfigData.GetNode("Channel 2\\Single Unit Digital Out 2");
            Assert.Equal("Rear signal of channel 2 on a single unit", rear.Description);
            Assert.Equal("DO2", rear.GetValue("HWT").Value);
            Assert.Null(block.ConfigData.GetNode("Channel 2\\Digital Out 2"));
            Assert.Equal(2u, ((IConsistentSignalInversionAccess)rear.GetValue("Inversion")).SlotPinNumber);
            Assert.Equal("Front connector pin of channel 2", block.ConfigData.GetNode("Channel 2\\Pin 2").Description);

            // A single unit text for a channel's name leaves its ports and parameters in the one channel node.
            string folder = Directory.CreateTempSubdirectory().FullName;
            // Every invariant text of the plug-in's resources is copied into a resource file, plus
            // one single unit channel name. The file is then read back through a file-based
            // resource manager, so the data manager sees the extra text.
            using (ResourceWriter writer = new ResourceWriter(Path.Combine(folder, "Texts.resources")))
            {
                foreach (DictionaryEntry entry in DS1647ResX.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true))
                {
                    writer.AddResource((string)entry.Key, (string)entry.Value);
                }
                writer.AddResource("ChannelSU_Name_2_Idle", "Single Unit Channel 2");
            }
            PluginDataManager manager = new PluginDataManager("DS1647", ResourceManager.CreateFileBasedResourceManager("Texts", folder, null));
            block = NewBlock(true);
            manager.UpdatePluginTextValues(block, true);
            manager.AttachParameters(block.ConfigData, "Configuration", "Configuration", 1);
            Assert.Equal(9, block.ConfigData.Nodes.Count());
            Assert.NotNull(block.ConfigData.GetNode("Channel 2\\Pin 2"));
            Assert.NotNull(block.ConfigData.GetNode("Channel 2\\Configuration"));
        }

        [Fact]
        public void InitConfigElementWithoutVariantTouchesNothing()
        {
            ModuleBlock block = NewBlock(false);
            // Without a Variant value, InitConfigElement must leave the configuration empty and
            // add no version values to Properties.
            block.Properties.Remove(block.Properties.GetValue("Variant"));

            this.plugin.InitConfigElement(block);

            Assert.Empty(block.ConfigData.Nodes);
            Assert.Empty(block.Properties.Values);
        }

        [Fact]
        public void ConvertConfigParametersToModuleMemPacksTheWritableModes()
        {
            ModuleBlock block = this.InitializedBlock();
            block.ConfigData.GetValue("Channel 3\\Configuration\\OutputDriverStateExecMode").Value = "Extern";
            block.ConfigData.GetValue("Channel 8\\Configuration\\OutputDriverStateExecMode").Value = "Pre.Off";
            block.ConfigData.GetValue("Channel 2\\Configuration\\OutputDriverStateIdleMode").Value = "Extern";

            // Three modes changed from their defaults are packed into two blocks, at 0x10 and
            // 0x12; the 0x20 block that reading covers is not written.
            Assert.Equal("10: EF-3F 12: 08-00", Hex(this.plugin.ConvertConfigParametersToModuleMem(block.ConfigData)));
        }

        [Fact]
        public void GetConfigParameterMemoryGivesZeroFilledReadableBlocks()
        {
            // The readable blocks come back zero-filled, ready for the host to read into, and a
            // null block gives null.
            Assert.Equal("10: 00-00 12: 00-00 20: 00-00", Hex(this.plugin.GetConfigParameterMemory(this.InitializedBlock())));
            Assert.Null(this.plugin.GetConfigParameterMemory(null));
        }

        [Fact]
        public void ConvertModuleMemToConfigParametersDecodesEachChannelsBits()
        {
            ModuleBlock block = this.InitializedBlock();
            // The expected lists below give, for channels 1 through 8 in order, the modes that
            // these bytes at 0x10 and 0x12 must decode into.
            RapidProMemoryBlock[] memory = Block(0x10, 0xE7, 0x3F).Concat(Block(0x12, 0x0C, 0x80)).ToArray();

            this.plugin.ConvertModuleMemToConfigParameters(memory, block.ConfigData);

            Func<int, string, object> mode = (channel, name) => block.ConfigData.GetValue("Channel " + channel + "\\Configuration\\" + name).Value;
            Assert.Equal(new object[] { "InCircuit", "Pre.Off", "Extern", "InCircuit", "InCircuit", "InCircuit", "InCircuit", "Pre.Off" },
                Enumerable.Range(1, 8).Select(channel => mode(channel, "OutputDriverStateExecMode")));
            Assert.Equal(new object[] { "Pre.Off", "Extern", "Pre.Off", "Pre.Off", "Pre.Off", "Pre.Off", "Pre.Off", "Extern" },
                Enumerable.Range(1, 8).Select(channel => mode(channel, "OutputDriverStateIdleMode")));
        }

        [Fact]
        public void MeasurementReadsTheModuleTemperature()
        {
            ModuleBlock block = this.InitializedBlock();
            ModulePosition position = block.ModulePosition;
            RapidProMemoryBlock[] memory = this.plugin.GetMeasurementDataMemory(null, "System Monitoring", position);
            Assert.Equal("20: 00-00", Hex(memory));
            // Module temperature is read for the module alone, so asking with a channel gives
            // null.
            Assert.Null(this.plugin.GetMeasurementDataMemory(new Channel(), "System Monitoring", position));
            IConsistentValue temperature = block.ConfigData.GetValue("System Monitoring\\Module Temperature");

            // Bytes are written into the returned buffer as the host's read would fill it; the
            // second pair, 0xF0 0xFF, must give a negative temperature.
            memory[0].Data[0] = 0x90;
            memory[0].Data[1] = 0x01;
            this.plugin.ConvertMeasurementDataToWorkingData(memory, (IWorkingNode)block.ConfigData, "System Monitoring");
            Assert.Equal(25.0, temperature.Value);

            this.plugin.ConvertMeasurementDataToWorkingData(Block(0x20, 0xF0, 0xFF), (IWorkingNode)block.ConfigData, "System Monitoring");
            Assert.Equal(-1.0, temperature.Value);

            // SetDefaultValues puts the read-only temperature back to 0.0.
            this.plugin.SetDefaultValues(block.ConfigData, position);
            Assert.Equal(0.0, temperature.Value);
        }

        [Fact]
        public void MountingParametersComeFromMemoryOrDefaultAndPackBack()
        {
            ModuleBlock block = NewBlock(false);
            // Without memory, InitMountingParameters creates the limit at its default of 85.0 and
            // marks the mounting parameters as version 1. Packing them gives one block at 0x30.
            this.plugin.InitMountingParameters(null, block.Properties);
            IConsistentValue limit = block.Properties.GetValue("Mounting Parameters\\Temperature Limit");
            Assert.Equal(85.0, limit.Value);
            Assert.Equal(1, block.Properties.GetValue("Mounting Parameters Version").Value);
            Assert.Equal("30: 50-05", Hex(this.plugin.ConvertMountingParametersToModuleMem(block.Properties)));

            RapidProMemoryBlock[] memory = this.plugin.GetMountingParameterMemory(block.Properties);
            Assert.Equal("30: 00-00", Hex(memory));
            memory[0].Data[0] = 0x40;
            memory[0].Data[1] = 0x06;
            this.plugin.InitMountingParameters(memory, block.Properties);
            // A second call with read bytes updates the existing limit value in place rather than
            // adding a new one.
            Assert.Same(limit, block.Properties.GetValue("Mounting Parameters\\Temperature Limit"));
            Assert.Equal(100.0, limit.Value);

            // For variant 2 no mounting memory is asked for, which gives an empty array; with no
            // variant at all the result is null.
            block.Properties.GetValue("Variant").Value = 2u;
            Assert.Empty(this.plugin.GetMountingParameterMemory(block.Properties));
            block.Properties.Remove(block.Properties.GetValue("Variant"));
            Assert.Null(this.plugin.GetMountingParameterMemory(block.Properties));
        }

        [Fact]
        public void UnreadableDescriptionIsShownOnceAndGivesNoParameters()
        {
            // A description file that cannot be parsed is written next to the test binaries.
            // Through MessageHandler.Show, each failure must become one line such as
            // "ErrorCritical Plugin 213.1 code 1: Malformed": severity, module name, main and sub
            // module numbers, code, then the identifier as the parameter.
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Malformed.xml"), "<plugin");
            TextWriter standardError = Console.Error;
            StringWriter shown = new StringWriter();
            Console.SetError(shown);
            try
            {
                foreach (string identifier in new[] { "Missing", "Malformed" })
                {
                    PluginDataManager manager = new PluginDataManager(identifier, DS1647ResX.ResourceManager);
                    Assert.Empty(manager.GenerateParameters("System Monitoring", 1).Values);
                }
            }
            finally
            {
                // Restoring standard error in finally keeps a failing assertion from leaving later
                // tests writing into this buffer.
                Console.SetError(standardError);
            }
            Assert.Equal(new[] { "ErrorCritical Plugin 213.1 code 1: Missing", "ErrorCritical Plugin 213.1 code 1: Malformed" },
                shown.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void ActionButtonFiresTheRootsCustomActionAndResets()
        {
            ModuleBlock block = this.InitializedBlock();
            IConsistentNode node = block.ConfigData.GetNode("Channel 1");
            HWSystemEnableDataModelEvents fired = null;
            ((ConsistentNode)block.ConfigData).CustomAction += (sender, e) => fired = (HWSystemEnableDataModelEvents)e;
            // One overload sends the event type and processor state to the root as
            // HWSystemEnableDataModelEvents. The other calls the given handler with the button
            // value as sender.
            ActionButton.Insert(node, "Reset", "ResetEvent", ProcessorState.Running);
            object pressed = null;
            ActionButton.Insert(node, "Press", (sender, e) => pressed = sender);

            IConsistentValue reset = node.GetValue("Reset");
            reset.Value = true;
            node.GetValue("Press").Value = true;

            Assert.Equal("ResetEvent", fired.EventType);
            Assert.Equal(ProcessorState.Running, fired.RequiredProcessorState);
            // After firing, the Reset button reads false again, so it can be pressed anew.
            Assert.Equal(false, reset.Value);
            Assert.Same(node.GetValue("Press"), pressed);
        }

        /// <summary>
        /// A channel with no members, used only to give GetMeasurementDataMemory a non-null
        /// channel.
        /// </summary>
        private class Channel : IHWChannel
        {
        }
    }
}
