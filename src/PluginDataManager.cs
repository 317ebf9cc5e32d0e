using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Xml.Linq;
using torneTec.Common.MessageHandler;
using torneTec.HostCoreServer.HWSystem;
using torneTec.HostCoreServer.HWSystem.Plugin.Messages;
using torneTec.HostCoreServer.SystemConfiguration;

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
    /// <summary>
    /// Builds a plug-in's parameters from its parameter description, &lt;identifier&gt;.xml beside the plug-in,
    /// and its configuration nodes from its texts, whose keys are &lt;Element&gt;[SU]_&lt;PluginStringLabel&gt;_&lt;n&gt;_&lt;sense&gt;.
    /// </summary>
    public class PluginDataManager
    {
        private const string ChannelElement = "Channel";
        private const string RearSignalElement = "SigRear";
        private const string SingleUnit = "SU";

        private readonly ResourceManager resourceManager;
        private readonly List<XElement> structures = new List<XElement>();
        private readonly Type modifierClass;

        /// <summary>
        /// Reads the parameter description; a missing or malformed one is reported and leaves no parameters.
        /// </summary>
        /// <param name="identifier">Identifier of the plug-in, e.g. DS1647.</param>
        /// <param name="resourceManager">The plug-in's texts.</param>
        public PluginDataManager(string identifier, ResourceManager resourceManager)
        {
            this.resourceManager = resourceManager;
            // The description must sit in the folder of the assembly that holds this class and be
            // named after the identifier exactly, e.g. DS1647 gives DS1647.xml.
            string path = Path.Combine(Path.GetDirectoryName(typeof(PluginDataManager).Assembly.Location), identifier + ".xml");
            try
            {
                XElement plugin = XDocument.Load(path).Root;
                // The class is resolved before any structure is taken, so an unknown class leaves
                // no structures, and no parameter ever reaches CreateDelegate without a class.
                // Passing true makes an unknown or missing name throw into the catch instead of
                // giving null.
                this.modifierClass = Type.GetType((string)plugin.Attribute("class"), true);
                this.structures.AddRange(plugin.Elements("structure"));
            }
            catch (SystemException)
            {
                // Parse errors, a missing file and an unknown class all derive from
                // SystemException. After any of them no structure is found, and every attach call
                // leaves its node as it is.
                MessageHandler.Show(new CorruptXmlFileFound(identifier));
            }
        }

        /// <summary>
        /// Records the versions of the module, channel and port nodes in the module properties.
        /// </summary>
        /// <param name="moduleBlock">The module block.</param>
        /// <param name="table">The plug-in's migrate table.</param>
        public static void UpdateConfigMigrateVersion(IModuleBlock moduleBlock, PluginMigrateTable table)
        {
            // Each value is created on the first call and overwritten after that, so calling again
            // only refreshes the versions.
            SetValue(moduleBlock.Properties, "Module Version", table.Module.Version);
            SetValue(moduleBlock.Properties, "Channel Version", table.Channel.Version);
            SetValue(moduleBlock.Properties, "Channel Port Version", table.ChannelPort.Version);
            SetValue(moduleBlock.Properties, "Module Port Version", table.ModulePort.Version);
        }

        /// <summary>
        /// Creates a node named after the structure holding the structure's parameters.
        /// </summary>
        /// <param name="structure">Name of the structure.</param>
        /// <param name="variant">Module variant.</param>
        /// <returns>The new node.</returns>
        public IConsistentNode GenerateParameters(string structure, uint variant)
        {
            // The node is always new, so every parameter keeps its default. An unknown structure
            // or variant gives an empty node.
            IConsistentNode node = new ConsistentNode(structure, "");
            this.AttachParameters(node, structure, variant);
            return node;
        }

        /// <summary>
        /// Gets the zero-filled memory blocks of the structure's parameters.
        /// </summary>
        /// <param name="structure">Name of the structure.</param>
        /// <param name="accessibility">Which parameters count.</param>
        /// <param name="variant">Module variant.</param>
        /// <returns>The memory blocks.</returns>
        public RapidProMemoryBlock[] GenerateMemoryMap(string structure, ParameterAccessibility accessibility, uint variant)
        {
            return PluginAssistance.CumulateMemory(this.GenerateParameters(structure, variant), false, accessibility);
        }

        /// <summary>
        /// Adds the structure's parameters to the node with their defaults; a plain value of the same name
        /// is replaced by a parameter holding its value, a parameter already there stays.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="structure">Name of the structure.</param>
        /// <param name="variant">Module variant.</param>
        public void AttachParameters(IConsistentNode node, string structure, uint variant)
        {
            XElement definition = this.FindStructure(structure, variant);
            if (definition == null)
            {
                return;
            }
            foreach (XElement parameter in definition.Elements("parameter"))
            {
                // A name attribute that is missing gives a null name.
                IConsistentValue existing = node.GetValue((string)parameter.Attribute("name"));
                // A parameter that is already there keeps its value, so attaching again never
                // resets what has been set.
                if (existing is ICoreValue)
                {
                    continue;
                }
                IConsistentValue value = this.CreateCoreValue(parameter);
                // The plain value is removed only after the parameter has taken its value, so the
                // name is held once and its value survives the change of type.
                if (existing != null)
                {
                    ((ICoreValue)value).ForceValue(existing.Value);
                    node.Remove(existing);
                }
                node.Add(value);
            }
        }

        /// <summary>
        /// Adds the structure's parameters where its owner says: block\nodeName for the module,
        /// block\channel\nodeName for each channel.
        /// </summary>
        /// <param name="block">The module's configuration data.</param>
        /// <param name="nodeName">Name of the node holding the parameters.</param>
        /// <param name="structure">Name of the structure.</param>
        /// <param name="variant">Module variant.</param>
        public void AttachParameters(IConsistentNode block, string nodeName, string structure, uint variant)
        {
            XElement definition = this.FindStructure(structure, variant);
            if (definition == null)
            {
                return;
            }
            // The owner attribute must name a ParameterOwner member, case included. A missing or
            // unknown owner throws here, after the structure has been found.
            if ((ParameterOwner)Enum.Parse(typeof(ParameterOwner), (string)definition.Attribute("owner")) == ParameterOwner.Module)
            {
                this.AttachParameters(EnsureNode(block, nodeName), structure, variant);
                return;
            }
            // Channels are counted from 1 up to the first number without a Channel_Name_<n>_Idle
            // text. A gap in the numbers ends the loop early, and a module without channel texts
            // gets no channel parameters.
            for (int number = 1; this.ChannelName(number) != null; number++)
            {
                this.AttachParameters(EnsureNode(EnsureNode(block, this.ChannelName(number)), nodeName), structure, variant);
            }
        }

        /// <summary>
        /// Gets the child node of the parent, created when missing.
        /// </summary>
        /// <param name="parent">The parent node.</param>
        /// <param name="nodeName">Name of the child node.</param>
        /// <param name="structure">Name of the structure that the node holds.</param>
        /// <param name="variant">Module variant.</param>
        /// <returns>The child node.</returns>
        public IConsistentNode EnsureSetupStructure(IConsistentNode parent, string nodeName, string structure, uint variant)
        {
            return EnsureNode(parent, nodeName);
        }

        /// <summary>
        /// Gets the child node of the parent, created when missing, and records its version in the parent.
        /// </summary>
        /// <param name="parent">The parent node.</param>
        /// <param name="nodeName">Name of the child node.</param>
        /// <param name="structure">Name of the structure that the node holds.</param>
        /// <param name="variant">Module variant.</param>
        /// <param name="migrateInfo">Version of the node.</param>
        /// <returns>The child node.</returns>
        public IConsistentNode EnsureVersionSetupStructure(IConsistentNode parent, string nodeName, string structure,
            uint variant, NodeMigrateInfo migrateInfo)
        {
            // The version goes into the parent, under the node name plus " Version". For example,
            // the node name Mounting Parameters gives Mounting Parameters Version.
            SetValue(parent, nodeName + " Version", migrateInfo.Version);
            return this.EnsureSetupStructure(parent, nodeName, structure, variant);
        }

        /// <summary>
        /// Creates or updates the channel and port nodes with their names, descriptions and hardware texts.
        /// On a single unit the single unit texts stand in for the plain ones where they exist, but for the channel names.
        /// </summary>
        /// <param name="moduleBlock">The module block.</param>
        /// <param name="isSingleUnit">Whether the module is a single unit.</param>
        public void UpdatePluginTextValues(IModuleBlock moduleBlock, bool isSingleUnit)
        {
            foreach (string[] key in this.TextKeys())
            {
                // Every key makes sure its element node exists, Name keys included. Only Desc and
                // HWT keys also write text.
                IConsistentNode node = this.EnsureElementNode(moduleBlock.ConfigData, key, isSingleUnit);
                string text = this.GetText(key, isSingleUnit);
                // A label that is not a PluginStringLabel member throws here. Any other member
                // only creates the node.
                switch ((PluginStringLabel)Enum.Parse(typeof(PluginStringLabel), key[1]))
                {
                    case PluginStringLabel.Desc:
                        node.Description = text;
                        break;
                    case PluginStringLabel.HWT:
                        SetValue(node, "HWT", text);
                        break;
                }
            }
        }

        /// <summary>
        /// Gives each digital rear signal one inversion access.
        /// </summary>
        /// <param name="moduleBlock">The module block.</param>
        /// <param name="variant">Module variant.</param>
        public void UpdateInversionAccess(IModuleBlock moduleBlock, uint variant)
        {
            foreach (string[] key in this.TextKeys())
            {
                PluginSignalSense sense;
                // Only the Name key of a signal is taken, so each signal gets one access rather
                // than one per label. A sense that does not parse is skipped, just as Analog is.
                if (key[0] != RearSignalElement || key[1] != PluginStringLabel.Name.ToString()
                    || !Enum.TryParse(key[3], out sense) || sense == PluginSignalSense.Analog)
                {
                    continue;
                }
                IConsistentNode node = this.EnsureElementNode(moduleBlock.ConfigData, key, moduleBlock.ModulePosition.IsSingleUnit);
                IConsistentValue inversion = new ConsistentSignalInversionAccess(moduleBlock.ModulePosition.Slot, uint.Parse(key[2]));
                // This check lets a repeated update run without adding a second access.
                if (!node.Contains(inversion))
                {
                    node.Add(inversion);
                }
            }
        }

        private static IConsistentNode EnsureNode(IConsistentNode parent, string name)
        {
            IConsistentNode node = parent.GetNode(name);
            if (node == null)
            {
                node = new ConsistentNode(name, "");
                parent.Add(node);
            }
            return node;
        }

        /// <summary>
        /// A new value is created writable and without a range. An existing value keeps its type
        /// and is set through its own setter.
        /// </summary>
        private static void SetValue(IConsistentNode node, string name, object value)
        {
            IConsistentValue existing = node.GetValue(name);
            if (existing == null)
            {
                node.Add(new ConsistentValue(name, "", value, false, false, null));
            }
            else
            {
                existing.Value = value;
            }
        }

        private XElement FindStructure(string structure, uint variant)
        {
            // The variants attribute lists decimal numbers separated by ';'. For example, "1;3"
            // matches variant 3 but not 13. The first matching structure wins. A structure with a
            // matching name and no variants attribute throws.
            return this.structures.FirstOrDefault(item => (string)item.Attribute("name") == structure
                && ((string)item.Attribute("variants")).Split(';').Contains(variant.ToString(CultureInfo.InvariantCulture)));
        }

        private IConsistentValue CreateCoreValue(XElement parameter)
        {
            // The type attribute must name a ConsistentCoreValueType member. Only the two below
            // are built, and any other type throws.
            ConsistentCoreValueType type = (ConsistentCoreValueType)Enum.Parse(typeof(ConsistentCoreValueType), (string)parameter.Attribute("type"));
            string defaultValue = (string)parameter.Attribute("default");
            switch (type)
            {
                case ConsistentCoreValueType.CoreValueStringToByte:
                    // The items are separated by ';', so "Off;On" gives two items. The default
                    // stays a string.
                    return this.CreateCoreValue(parameter, type, defaultValue,
                        new ItemRange<string>(((string)parameter.Attribute("items")).Split(';')));
                case ConsistentCoreValueType.CoreValueDoubleToByte:
                    // The default is parsed with the invariant culture, so it must be written as
                    // "0.5", never "0,5".
                    return this.CreateCoreValue(parameter, type, double.Parse(defaultValue, CultureInfo.InvariantCulture), null);
                default:
                    throw new NotSupportedException(type + " is not supported.");
            }
        }

        private IConsistentValue CreateCoreValue<UserType>(XElement parameter, ConsistentCoreValueType type, UserType defaultValue, IRange range)
        {
            // Only an access attribute of exactly "Readable" gives true. The location is
            // hexadecimal, e.g. "1A0" is 416. The cellBatch is decimal. The pack and tidy
            // attributes must name static methods of the modifier class that match the delegate,
            // or CreateDelegate throws out of the attach call.
            return new ConsistentCoreValue<UserType, byte[]>(
                (string)parameter.Attribute("name"),
                (string)parameter.Attribute("description"),
                defaultValue,
                (string)parameter.Attribute("access") == ParameterAccessibility.Readable.ToString(),
                range,
                new RapidProMemoryBlockLocation(Convert.ToUInt32((string)parameter.Attribute("location"), 16)),
                uint.Parse((string)parameter.Attribute("cellBatch"), CultureInfo.InvariantCulture),
                type,
                (ModifyMethod<UserType, byte[]>)Delegate.CreateDelegate(
                    typeof(ModifyMethod<UserType, byte[]>), this.modifierClass, (string)parameter.Attribute("pack")),
                (ModifyMethod<byte[], UserType>)Delegate.CreateDelegate(
                    typeof(ModifyMethod<byte[], UserType>), this.modifierClass, (string)parameter.Attribute("tidy")));
        }

        private string ChannelName(int number)
        {
            // For example, number 2 reads Channel_Name_2_Idle. A null result ends the channel
            // count.
            return this.resourceManager.GetString(ChannelElement + "_Name_" + number + "_Idle");
        }

        // The plain text keys, split into element, label, number and sense, in the order of their numbers.
        private IEnumerable<string[]> TextKeys()
        {
            // Every key needs at least three parts with an integer third part, or the sort throws.
            // Dropping elements that end in SU also drops an element whose own name ends so. Equal
            // numbers are ordered by element name, ordinally, so Channel comes before SigRear.
            return this.resourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true).Cast<DictionaryEntry>()
                .Select(entry => ((string)entry.Key).Split('_'))
                .Where(key => !key[0].EndsWith(SingleUnit, StringComparison.Ordinal))
                .OrderBy(key => int.Parse(key[2], CultureInfo.InvariantCulture))
                .ThenBy(key => key[0], StringComparer.Ordinal);
        }

        private string GetText(string[] key, bool isSingleUnit)
        {
            // The SU text key adds SU to the element and keeps the rest. For example,
            // SigRear_Desc_3_X is looked up as SigRearSU_Desc_3_X. A missing SU text falls back to
            // the plain one, and a missing plain text gives null.
            string singleUnitText = isSingleUnit ? this.resourceManager.GetString(key[0] + SingleUnit + "_" + string.Join("_", key.Skip(1))) : null;
            return singleUnitText ?? this.resourceManager.GetString(string.Join("_", key));
        }

        // A channel or module port node stands under the configuration data, any other element under its channel.
        // A channel keeps its plain name, under which its ports and parameters are found.
        private IConsistentNode EnsureElementNode(IConsistentNode configData, string[] key, bool isSingleUnit)
        {
            // The prefix compare is ordinal, so only elements starting with "Mod" in that case are
            // kept at the top.
            IConsistentNode parent = key[0] == ChannelElement || key[0].StartsWith("Mod", StringComparison.Ordinal)
                ? configData : EnsureNode(configData, this.ChannelName(int.Parse(key[2], CultureInfo.InvariantCulture)));
            // Desc and HWT texts land on the node named by the Name text of the same element,
            // number and sense. For example, SigRear_HWT_3_X goes to the node named by
            // SigRear_Name_3_X.
            string[] nameKey = { key[0], PluginStringLabel.Name.ToString(), key[2], key[3] };
            return EnsureNode(parent, this.GetText(nameKey, isSingleUnit && key[0] != ChannelElement));
        }
    }
}
