/*
 * Loads the DS1647 plug-in by reflection, builds a module block and lets the plug-in fill its
 * mounting properties, configuration and defaults, then applies command-line edits. Write and Read
 * move parameter blocks through a dictionary keyed by memory offset. Configuration and mounting
 * blocks are written first, then read back into the configuration, so the printed values have
 * passed through that memory. Print then dumps the configuration and property trees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using torneTec.HostCoreServer;
using torneTec.HostCoreServer.HWSystem;
using torneTec.HostCoreServer.SystemConfiguration;

namespace DS1647.Example
{
    /// <summary>
    /// Does the host's part: loads the DS1647 plug-in, configures a module in slot 3 and moves its parameters
    /// through a simulated module memory.
    /// </summary>
    public static class Program
    {
        // The simulated module memory, offset to bytes; the temperature cell holds 0x0190 (25.0 °C).
        private static readonly Dictionary<uint, byte[]> moduleMemory = new Dictionary<uint, byte[]>
        {
            { 0x20, new byte[] { 0x90, 0x01 } }
        };

        /// <summary>
        /// Runs the example.
        /// </summary>
        /// <param name="args">--single-unit, and path=value edits of the configuration.</param>
        /// <returns>0, or 1 for an edit that the configuration refuses.</returns>
        public static int Main(string[] args)
        {
            // First throws if no loaded type carries the plug-in attribute; if several do, the
            // first one found is used.
            Type pluginType = Assembly.Load("torneTec.Hcs.HWSystem.Plugin.DS1647").GetTypes()
                .First(type => type.GetCustomAttribute<HWSystemPluginAttribute>() != null);
            IHWModulePlugin plugin = (IHWModulePlugin)Activator.CreateInstance(pluginType);
            Console.WriteLine("Plug-in: {0}, needs host version {1}",
                pluginType.GetCustomAttribute<HWSystemPluginAttribute>().Name, plugin.RequiredVersion);

            ModuleBlock block = new ModuleBlock("DS1647", new ModulePosition(1, args.Contains("--single-unit"), 3));
            plugin.InitMountingParameters(null, block.Properties);
            plugin.InitConfigElement(block);
            plugin.SetDefaultValues(block.ConfigData, block.ModulePosition);

            // Arguments without '=', such as --single-unit, are skipped. Split with a limit of 2
            // keeps later '=' in the value, so "a=b=c" sets path "a" to "b=c".
            foreach (string[] edit in args.Where(arg => arg.Contains('=')).Select(arg => arg.Split('=', 2)))
            {
                IConsistentValue value = block.ConfigData.GetValue(edit[0]);
                // The first refused edit ends the run with 1; earlier edits stay applied, but
                // nothing is written or printed.
                if (value == null || value.IsReadOnly)
                {
                    Console.Error.WriteLine("No value to set at {0}", edit[0]);
                    return 1;
                }
                value.Value = edit[1];
            }

            Console.WriteLine("Written to module memory:");
            // Mounting blocks are written after configuration blocks, so at a shared offset the
            // mounting bytes win.
            Write(plugin.ConvertConfigParametersToModuleMem(block.ConfigData));
            Write(plugin.ConvertMountingParametersToModuleMem(block.Properties));
            plugin.ConvertModuleMemToConfigParameters(Read(plugin.GetConfigParameterMemory(block)), block.ConfigData);
            // The cell preloaded at 0x20 is returned only if the plug-in asks for that offset; the
            // cast throws if ConfigData is not an IWorkingNode.
            plugin.ConvertMeasurementDataToWorkingData(
                Read(plugin.GetMeasurementDataMemory(null, "System Monitoring", block.ModulePosition)),
                (IWorkingNode)block.ConfigData, "System Monitoring");

            Print(block.ConfigData, "");
            Print(block.Properties, "");
            return 0;
        }

        private static void Write(RapidProMemoryBlock[] blocks)
        {
            foreach (RapidProMemoryBlock block in blocks)
            {
                moduleMemory[block.Location.Offset] = block.Data;
                // X2 pads the offset to at least two hex digits, so offset 0x20 prints as "0x20".
                Console.WriteLine("  0x{0:X2}: {1}", block.Location.Offset, BitConverter.ToString(block.Data).Replace('-', ' '));
            }
        }

        private static RapidProMemoryBlock[] Read(RapidProMemoryBlock[] blocks)
        {
            foreach (RapidProMemoryBlock block in blocks.Where(item => moduleMemory.ContainsKey(item.Location.Offset)))
            {
                // CopyTo throws if the stored bytes outnumber block.Data; fewer bytes leave the
                // block's remaining bytes unchanged.
                moduleMemory[block.Location.Offset].CopyTo(block.Data, 0);
            }
            return blocks;
        }

        private static void Print(IConsistentNode node, string indent)
        {
            Console.WriteLine("{0}{1}{2}", indent, node.Name, string.IsNullOrEmpty(node.Description) ? "" : " (" + node.Description + ")");
            foreach (IConsistentValue value in node.Values)
            {
                Console.WriteLine("{0}  {1} = {2}", indent, value.Name, value.Value);
            }
            foreach (IConsistentNode child in node.Nodes)
            {
                // Each level of nesting adds two spaces of indent.
                Print(child, indent + "  ");
            }
        }
    }
}
