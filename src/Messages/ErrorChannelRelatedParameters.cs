using torneTec.Common.MessageHandler;

namespace torneTec.HostCoreServer.HWSystem.Plugin.Messages
{
    /// <summary>
    /// Message for warning that the parameters are incorrect.
    /// </summary>
    public class ErrorChannelRelatedParameters : BaseMessage
    {
        /// <summary>
        /// Specialized BaseMessage.
        /// </summary>
        /// <param name="parameter1">Given parameter number 1.</param>
        /// <param name="parameter2">Given parameter number 2.</param>
        /// <param name="channelName">Specifies the channel name e.g. ADC_1.</param>
        /// <param name="moduleName">Specifies the module name, e.g. DS1506</param>
        /// <param name="constraint">Specifies the violated constraint for the parameters.</param>
        public ErrorChannelRelatedParameters(string parameter1, string parameter2, string channelName, string moduleName, string constraint)
            : base(Severity.ErrorCritical)
        {
            ModuleName = "Plugin";
            MainModuleNumber = 213;
            SubModuleNumber = 1;
            // Code 4 separates this message from its siblings under module 213, sub-module 1,
            // which use codes 1 and 3.
            MessageCode = 4;
            // This message uses MessageWindow, while its sibling messages use All.
            DialogFormat = DialogFormat.MessageWindow;
            // Parameters are added in constructor order, with the channel name before the module
            // name.
            base.AddParameter(parameter1);
            base.AddParameter(parameter2);
            base.AddParameter(channelName);
            base.AddParameter(moduleName);
            base.AddParameter(constraint);
        }
    }
}
