// Stand-in for the torneTec HostCoreServer: the data model interfaces that the plug-in reads and writes.
using System;
using System.Collections.Generic;

namespace torneTec.HostCoreServer
{
    /// <summary>
    /// The range of values that a value may take.
    /// </summary>
    public interface IRange
    {
    }

    /// <summary>
    /// A value of the configuration data model.
    /// </summary>
    public interface IConsistentValue
    {
        /// <summary>
        /// Raised when the value is set.
        /// </summary>
        event EventHandler<ActionEventArgs> ActionEvent;

        /// <summary>
        /// Gets the name of the value.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the description of the value.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// Gets the range of the value, or null.
        /// </summary>
        IRange Range { get; }

        /// <summary>
        /// Gets whether the value may only be read.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Gets the node holding the value.
        /// </summary>
        IConsistentNode Parent { get; }
    }

    /// <summary>
    /// A node of the configuration data model.
    /// </summary>
    public interface IConsistentNode
    {
        /// <summary>
        /// Gets the name of the node.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets or sets the description of the node.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets the parent node, or null at the root.
        /// </summary>
        IConsistentNode Parent { get; }

        /// <summary>
        /// Gets the child nodes.
        /// </summary>
        IEnumerable<IConsistentNode> Nodes { get; }

        /// <summary>
        /// Gets the values of this node.
        /// </summary>
        IEnumerable<IConsistentValue> Values { get; }

        /// <summary>
        /// Gets the node at a path of node names separated by '\', or null.
        /// </summary>
        /// <param name="path">Path below this node.</param>
        /// <returns>The node found, or null.</returns>
        IConsistentNode GetNode(string path);

        /// <summary>
        /// Gets the value at a path of node names and a value name separated by '\', or null.
        /// </summary>
        /// <param name="path">Path below this node.</param>
        /// <returns>The value found, or null.</returns>
        IConsistentValue GetValue(string path);

        /// <summary>
        /// Tells whether this node holds a value of the same name.
        /// </summary>
        /// <param name="value">The value looked for.</param>
        /// <returns>True when a value of that name is here.</returns>
        bool Contains(IConsistentValue value);

        /// <summary>
        /// Adds a value to this node.
        /// </summary>
        /// <param name="value">The value to add.</param>
        void Add(IConsistentValue value);

        /// <summary>
        /// Adds a child node to this node.
        /// </summary>
        /// <param name="node">The node to add.</param>
        void Add(IConsistentNode node);

        /// <summary>
        /// Removes a value from this node.
        /// </summary>
        /// <param name="value">The value to remove.</param>
        void Remove(IConsistentValue value);
    }

    /// <summary>
    /// A node of the working data model.
    /// </summary>
    public interface IWorkingNode
    {
        /// <summary>
        /// Gets a child node by its name.
        /// </summary>
        /// <param name="name">Name of the child node.</param>
        /// <param name="node">The node found, or null.</param>
        /// <returns>True when the node was found.</returns>
        bool TryGetNode(string name, out IWorkingNode node);

        /// <summary>
        /// Raises a custom action on this node.
        /// </summary>
        /// <param name="e">The action's arguments.</param>
        void FireCustomAction(EventArgs e);
    }

    /// <summary>
    /// A value of the working data model.
    /// </summary>
    public interface IWorkingValue
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// Gets the root node of the tree holding the value.
        /// </summary>
        IWorkingNode Root { get; }
    }

    /// <summary>
    /// Arguments of a value's action event.
    /// </summary>
    public class ActionEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A range given by its items.
    /// </summary>
    /// <typeparam name="T">Type of the items.</typeparam>
    public class ItemRange<T> : IRange
    {
        /// <summary>
        /// Creates the range from its items.
        /// </summary>
        /// <param name="items">The items.</param>
        public ItemRange(IEnumerable<T> items)
        {
            this.List = new List<T>(items);
        }

        /// <summary>
        /// Gets the items.
        /// </summary>
        public IList<T> List { get; private set; }
    }
}
