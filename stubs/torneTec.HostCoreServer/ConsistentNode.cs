// Stand-in for the torneTec HostCoreServer: the one tree class, both configuration and working data.
using System;
using System.Collections.Generic;

namespace torneTec.HostCoreServer
{
    /// <summary>
    /// A node of the data model holding values and child nodes.
    /// </summary>
    public class ConsistentNode : IConsistentNode, IWorkingNode
    {
        private readonly List<IConsistentNode> nodes = new List<IConsistentNode>();
        private readonly List<IConsistentValue> values = new List<IConsistentValue>();

        /// <summary>
        /// Creates a node.
        /// </summary>
        /// <param name="name">Name of the node.</param>
        /// <param name="description">Description of the node.</param>
        public ConsistentNode(string name, string description)
        {
            this.Name = name;
            this.Description = description;
        }

        /// <summary>
        /// Raised by FireCustomAction.
        /// </summary>
        public event EventHandler<EventArgs> CustomAction;

        /// <summary>
        /// Gets the name of the node.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets or sets the description of the node.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets the parent node, or null at the root.
        /// </summary>
        public IConsistentNode Parent { get; private set; }

        /// <summary>
        /// Gets the child nodes.
        /// </summary>
        public IEnumerable<IConsistentNode> Nodes
        {
            get { return this.nodes.ToArray(); }
        }

        /// <summary>
        /// Gets the values of this node.
        /// </summary>
        public IEnumerable<IConsistentValue> Values
        {
            get { return this.values.ToArray(); }
        }

        /// <summary>
        /// Gets the node at a path of node names separated by '\', or null.
        /// </summary>
        /// <param name="path">Path below this node.</param>
        /// <returns>The node found, or null.</returns>
        public IConsistentNode GetNode(string path)
        {
            IConsistentNode node = this;
            foreach (string name in path.Split('\\'))
            {
                node = node == null ? null : ((ConsistentNode)node).nodes.Find(child => child.Name == name);
            }
            return node;
        }

        /// <summary>
        /// Gets the value at a path of node names and a value name separated by '\', or null.
        /// </summary>
        /// <param name="path">Path below this node.</param>
        /// <returns>The value found, or null.</returns>
        public IConsistentValue GetValue(string path)
        {
            int split = path.LastIndexOf('\\');
            ConsistentNode node = (ConsistentNode)(split < 0 ? this : this.GetNode(path.Substring(0, split)));
            return node == null ? null : node.values.Find(value => value.Name == path.Substring(split + 1));
        }

        /// <summary>
        /// Tells whether this node holds a value of the same name.
        /// </summary>
        /// <param name="value">The value looked for.</param>
        /// <returns>True when a value of that name is here.</returns>
        public bool Contains(IConsistentValue value)
        {
            return this.values.Exists(item => item.Name == value.Name);
        }

        /// <summary>
        /// Adds a value to this node.
        /// </summary>
        /// <param name="value">The value to add.</param>
        public void Add(IConsistentValue value)
        {
            ((ConsistentValue)value).Parent = this;
            this.values.Add(value);
        }

        /// <summary>
        /// Adds a child node to this node.
        /// </summary>
        /// <param name="node">The node to add.</param>
        public void Add(IConsistentNode node)
        {
            ((ConsistentNode)node).Parent = this;
            this.nodes.Add(node);
        }

        /// <summary>
        /// Removes a value from this node.
        /// </summary>
        /// <param name="value">The value to remove.</param>
        public void Remove(IConsistentValue value)
        {
            this.values.Remove(value);
        }

        /// <summary>
        /// Gets a child node by its name.
        /// </summary>
        /// <param name="name">Name of the child node.</param>
        /// <param name="node">The node found, or null.</param>
        /// <returns>True when the node was found.</returns>
        public bool TryGetNode(string name, out IWorkingNode node)
        {
            node = this.GetNode(name) as IWorkingNode;
            return node != null;
        }

        /// <summary>
        /// Raises the CustomAction event.
        /// </summary>
        /// <param name="e">The action's arguments.</param>
        public void FireCustomAction(EventArgs e)
        {
            this.CustomAction?.Invoke(this, e);
        }
    }
}
