using torneTec.HostCoreServer;

namespace torneTec.HostCoreServer.HWSystem.Plugin
{
	/// <summary>
    /// Almost identical to RangeUpdateEventHandler of Structure Representation but allows plugin provider to use plugin representations.
    /// </summary>
    /// <param name="parameter">The current IConsistentValue that has a changed range.</param>
	/// <param name="workingParameter">The current IWorkingValue that has a changed range.</param>
    /// <param name="newRange">New Range of the current parameter.</param>
    /// <param name="dependencies">Dependencies of the current parameter.</param>
    public delegate void RangeUpdateMethod(IConsistentValue parameter, IWorkingValue workingParameter, IRange newRange, object[] dependencies);
}
