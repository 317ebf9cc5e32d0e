// Stand-in for the torneTec HostCoreServer: how a data model action is dispatched.
using System;

namespace torneTec.HostCoreServer.DataModelActions
{
    /// <summary>
    /// How an action handler is called.
    /// </summary>
    public enum ActionTarget
    {
        /// <summary>
        /// Called on the caller's thread.
        /// </summary>
        Synchronous,

        /// <summary>
        /// Called apart from the caller; the stand-in calls it at once.
        /// </summary>
        Asynchronous
    }

    /// <summary>
    /// Marks an action handler with how it is called.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ActionAttribute : Attribute
    {
        /// <summary>
        /// Creates the attribute.
        /// </summary>
        /// <param name="target">How the handler is called.</param>
        public ActionAttribute(ActionTarget target)
        {
            this.Target = target;
        }

        /// <summary>
        /// Gets how the handler is called.
        /// </summary>
        public ActionTarget Target { get; private set; }
    }
}
