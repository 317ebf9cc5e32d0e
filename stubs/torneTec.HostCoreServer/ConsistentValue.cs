// Stand-in for the torneTec HostCoreServer: a value of the data model, both configuration and working value.
using System;

namespace torneTec.HostCoreServer
{
    /// <summary>
    /// A value of the data model; setting it raises its action event.
    /// </summary>
    public class ConsistentValue : IConsistentValue, IWorkingValue
    {
        private object value;

        /// <summary>
        /// Creates a value.
        /// </summary>
        /// <param name="name">Name of the value.</param>
        /// <param name="description">Description of the value.</param>
        /// <param name="value">Initial value.</param>
        /// <param name="isReadOnly">Whether the value may only be read.</param>
        /// <param name="isHidden">Whether the value is hidden; the stand-in shows every value.</param>
        /// <param name="range">Range of the value, or null.</param>
        public ConsistentValue(string name, string description, object value, bool isReadOnly, bool isHidden, IRange range)
        {
            this.Name = name;
            this.Description = description;
            this.value = value;
            this.IsReadOnly = isReadOnly;
            this.Range = range;
        }

        /// <summary>
        /// Raised when the value is set.
        /// </summary>
        public event EventHandler<ActionEventArgs> ActionEvent;

        /// <summary>
        /// Gets the name of the value.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the description of the value.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the range of the value, or null.
        /// </summary>
        public IRange Range { get; private set; }

        /// <summary>
        /// Gets whether the value may only be read.
        /// </summary>
        public bool IsReadOnly { get; private set; }

        /// <summary>
        /// Gets the node holding the value.
        /// </summary>
        public IConsistentNode Parent { get; internal set; }

        /// <summary>
        /// Gets or sets the value; a read-only value refuses to be set.
        /// </summary>
        public object Value
        {
            get
            {
                return this.value;
            }
            set
            {
                if (this.IsReadOnly)
                {
                    throw new InvalidOperationException(this.Name + " is read-only.");
                }
                this.value = value;
                this.ActionEvent?.Invoke(this, new ActionEventArgs());
            }
        }

        /// <summary>
        /// Gets the root node of the tree holding the value.
        /// </summary>
        public IWorkingNode Root
        {
            get
            {
                IConsistentNode node = this.Parent;
                while (node != null && node.Parent != null)
                {
                    node = node.Parent;
                }
                return node as IWorkingNode;
            }
        }

        /// <summary>
        /// Sets the value without the read-only check and without raising the action event.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        protected void SetValue(object newValue)
        {
            this.value = newValue;
        }

        /// <summary>
        /// Sets the name of the value.
        /// </summary>
        /// <param name="name">The new name.</param>
        protected void SetName(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Sets the read-only flag of the value.
        /// </summary>
        /// <param name="flag">The new flag.</param>
        protected void SetReadOnly(bool flag)
        {
            this.IsReadOnly = flag;
        }
    }
}
