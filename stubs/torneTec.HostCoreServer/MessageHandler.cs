// Stand-in for the torneTec HostCoreServer: its message handler, writing each message to standard error.
using System;
using System.Collections.Generic;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Severity of a message.
    /// </summary>
    public enum Severity
    {
        /// <summary>
        /// A critical error.
        /// </summary>
        ErrorCritical
    }

    /// <summary>
    /// Where a message is shown.
    /// </summary>
    public enum DialogFormat
    {
        /// <summary>
        /// Everywhere.
        /// </summary>
        All,

        /// <summary>
        /// In the message window.
        /// </summary>
        MessageWindow
    }

    /// <summary>
    /// A message with its parameters.
    /// </summary>
    public class BaseMessage
    {
        private readonly List<object> parameters = new List<object>();

        /// <summary>
        /// Creates the message.
        /// </summary>
        /// <param name="severity">Severity of the message.</param>
        public BaseMessage(Severity severity)
        {
            this.Severity = severity;
        }

        /// <summary>
        /// Gets the severity of the message.
        /// </summary>
        public Severity Severity { get; private set; }

        /// <summary>
        /// Gets or sets the name of the module sending the message.
        /// </summary>
        public string ModuleName { get; set; }

        /// <summary>
        /// Gets or sets the main module number.
        /// </summary>
        public int MainModuleNumber { get; set; }

        /// <summary>
        /// Gets or sets the sub module number.
        /// </summary>
        public int SubModuleNumber { get; set; }

        /// <summary>
        /// Gets or sets the message code.
        /// </summary>
        public int MessageCode { get; set; }

        /// <summary>
        /// Gets or sets where the message is shown.
        /// </summary>
        public DialogFormat DialogFormat { get; set; }

        /// <summary>
        /// Gets the parameters of the message.
        /// </summary>
        public IEnumerable<object> Parameters
        {
            get { return this.parameters; }
        }

        /// <summary>
        /// Adds a parameter to the message.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        protected void AddParameter(object parameter)
        {
            this.parameters.Add(parameter);
        }
    }

    /// <summary>
    /// Shows messages.
    /// </summary>
    public static class MessageHandler
    {
        /// <summary>
        /// Writes the message as one line to standard error.
        /// </summary>
        /// <param name="message">The message.</param>
        public static void Show(BaseMessage message)
        {
            Console.Error.WriteLine("{0} {1} {2}.{3} code {4}: {5}", message.Severity, message.ModuleName,
                message.MainModuleNumber, message.SubModuleNumber, message.MessageCode, string.Join(", ", message.Parameters));
        }
    }
}
