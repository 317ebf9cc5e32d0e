using torneTec.Common.MessageHandler;

namespace torneTec.HostCoreServer.HWSystem.Plugin.Messages
{
    /// <summary>
    /// Message for warning that the parameters are incorrect.
    /// </summary>
    public class ErrorModuleRelatedParameters : BaseMessage
    {
        /// <summary>
        /// Specialized BaseMessage.
        /// </summary>
        /// <param name="parameter1">Given parameter number 1.</param>
        /// <param name="parameter2">Given parameter number 2.</param>
        /// <param name="moduleName">Specifies the module name, e.g. DS1506</param>
        /// <param name="constraint">Specifies the violated constraint for the parameters.</param>
        public ErrorModuleRelatedParameters(string parameter1, string parameter2, string moduleName, string constraint)
            : base(Severity.ErrorCritical)
        {
            ModuleName = "Plugin";
            MainModuleNumber = 213;
            SubModuleNumber = 1;
            // Code 3 lies between the corrupt-file code 1 and the channel-related code 4 under
            // module 213, sub-module 1.
            MessageCode = 3;
            DialogFormat = DialogFormat.All;
            // The order matches the channel-related message without the channel name, so the
            // module name is third here rather than fourth.
            base.AddParameter(parameter1);
            base.AddParameter(parameter2);
            base.AddParameter(moduleName);
            base.AddParameter(constraint);
        }
    }
}
