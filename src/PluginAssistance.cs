using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using torneTec.HostCoreServer.HWSystem;

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Moves plug-in parameters between the data model and RapidPro memory.
    /// </summary>
    public static class PluginAssistance
    {
        /// <summary>
        /// Gets the module variant from the module properties.
        /// </summary>
        /// <param name="properties">The module properties.</param>
        /// <returns>The variant, or 0 when it is missing or not a number.</returns>
        public static uint ExtractVariantNo(IConsistentNode properties)
        {
            // Null properties and a missing Variant both give 0, so a stored variant of 0 looks
            // the same as no variant.
            IConsistentValue variant = properties == null ? null : properties.GetValue("Variant");
            uint number;
            // Example: "12" gives 12, while "1.5", "-1" or a non-number give 0.
            if (variant == null || !uint.TryParse(Convert.ToString(variant.Value, CultureInfo.InvariantCulture), out number))
            {
                return 0;
            }
            return number;
        }

        /// <summary>
        /// Gets one memory block for each location of the core values in the node's tree.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="pack">Whether the blocks get the packed values; else they are zero-filled.</param>
        /// <param name="accessibility">Readable takes every core value, ReadWritable only those not read-only.</param>
        /// <returns>The memory blocks.</returns>
        public static RapidProMemoryBlock[] CumulateMemory(IConsistentNode node, bool pack, ParameterAccessibility accessibility)
        {
            List<RapidProMemoryBlock> blocks = new List<RapidProMemoryBlock>();
            foreach (ICoreMemoryAllocation value in CoreValues(node))
            {
                // Blocks are unique by offset. The first value met at an offset decides the block
                // and its length.
                if ((accessibility == ParameterAccessibility.ReadWritable && value.IsReadOnly)
                    || blocks.Exists(block => block.Location.Offset == value.Location.Offset))
                {
                    continue;
                }
                // Zero-filled unless packed. ref lets a pack modifier replace the array, as
                // PackActualTemperature does.
                byte[] data = new byte[value.CellBatch];
                if (pack)
                {
                    Modify(value, true, ref data);
                }
                blocks.Add(new RapidProMemoryBlock(value.Location, data));
            }
            return blocks.ToArray();
        }

        /// <summary>
        /// Sets each core value of the node's tree whose location has a memory block from that block.
        /// </summary>
        /// <param name="memory">The memory blocks read, or null.</param>
        /// <param name="node">The node.</param>
        public static void UpdateSetupParameters(RapidProMemoryBlock[] memory, IConsistentNode node)
        {
            if (memory == null)
            {
                return;
            }
            foreach (ICoreMemoryAllocation value in CoreValues(node))
            {
                // Matching is by offset only, so every value sharing an offset is tidied from the
                // same block.
                RapidProMemoryBlock block = memory.FirstOrDefault(item => item.Location.Offset == value.Location.Offset);
                if (block != null)
                {
                    byte[] data = block.Data;
                    Modify(value, false, ref data);
                }
            }
        }

        /// <summary>
        /// Sets each core value of the working node's tree whose location has a memory block from that block.
        /// </summary>
        /// <param name="memory">The memory blocks read, or null.</param>
        /// <param name="workingNode">The working node.</param>
        public static void UpdateMonitoringParameters(RapidProMemoryBlock[] memory, IWorkingNode workingNode)
        {
            UpdateSetupParameters(memory, workingNode as IConsistentNode);
        }

        /// <summary>
        /// Forces each core value of the source node onto the value at the same path in the target.
        /// </summary>
        /// <param name="source">The generated node, whose name is the first part of each path.</param>
        /// <param name="target">The node to update; values missing there are skipped.</param>
        public static void SynchronizeCoreValues(IConsistentNode source, IConsistentNode target)
        {
            // Only direct core values of source are synchronized, not its child nodes.
            foreach (IConsistentValue value in source.Values)
            {
                // Example: source "System Monitoring" with value "X" targets "System
                // Monitoring\X".
                ICoreValue targetValue = target.GetValue(source.Name + "\\" + value.Name) as ICoreValue;
                if (value is ICoreValue && targetValue != null)
                {
                    targetValue.ForceValue(value.Value);
                }
            }
        }

        private static IEnumerable<ICoreMemoryAllocation> CoreValues(IConsistentNode node)
        {
            // Own values come before child nodes, depth-first. The sequence is lazy, so the offset
            // check in CumulateMemory sees the blocks added so far.
            return node.Values.OfType<ICoreMemoryAllocation>().Where(value => value.Location != null)
                .Concat(node.Nodes.SelectMany(CoreValues));
        }

        private static void Modify(ICoreMemoryAllocation value, bool pack, ref byte[] data)
        {
            // Other value types are ignored: a packed block stays zero-filled and a tidied value
            // stays unchanged.
            switch (((ICoreParameterInformation)value).ValueType)
            {
                case ConsistentCoreValueType.CoreValueStringToByte:
                    Modify<string>(value, pack, ref data);
                    break;
                case ConsistentCoreValueType.CoreValueDoubleToByte:
                    Modify<double>(value, pack, ref data);
                    break;
            }
        }

        private static void Modify<UserType>(ICoreMemoryAllocation value, bool pack, ref byte[] data)
        {
            IConsistentCoreValue<UserType, byte[]> coreValue = (IConsistentCoreValue<UserType, byte[]>)value;
            if (pack)
            {
                coreValue.PackModifier((UserType)coreValue.Value, ref data, coreValue);
                return;
            }
            // A modifier that leaves output untouched forces default(UserType).
            UserType userValue = default(UserType);
            coreValue.TidyModifier(data, ref userValue, coreValue);
            ((ICoreValue)coreValue).ForceValue(userValue);
        }
    }
}
