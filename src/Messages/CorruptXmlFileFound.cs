using System;
using torneTec.Common.MessageHandler;

namespace torneTec.HostCoreServer.HWSystem.Plugin.Messages
{
    /// <summary>
    /// This message occurs when corrupt xml file is found.
    /// </summary>
    public class CorruptXmlFileFound : BaseMessage
    {
        /// <summary>
        /// Specialized BaseMessage.
        /// </summary>
        /// <param name="DSNumber">Hardware index number(not the slot number).</param>
        public CorruptXmlFileFound(Object DSNumber)
            : base(Severity.ErrorCritical)
        {
            ModuleName = "Plugin";
            // Module 213, sub-module 1 is shared by every plugin message shown here; only
            // MessageCode 1 sets this message apart.
            MainModuleNumber = 213;
            SubModuleNumber = 1;
            MessageCode = 1;
            DialogFormat = DialogFormat.All;
            base.AddParameter(DSNumber);
        }
    }
}
