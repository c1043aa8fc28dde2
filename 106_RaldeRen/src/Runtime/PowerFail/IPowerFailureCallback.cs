using System.Threading.Tasks;

namespace RaldeRen.Runtime.PowerFail
{
    /// <summary>
    /// Both cause parameters have a zero member: StoreCachedDataCause.Shutdown and
    /// ShutDownRequestCause.PowerDown.
    /// </summary>
    public interface IPowerFailureCallback
    {
        string ModuleName { get; }

        /// <summary>
        /// Called when the program must store the cached data
        /// </summary>
        /// <param name="cause">The reason of why the power failure occurred</param>
        Task OnStoreCachedDataAsync(StoreCachedDataCause cause);

        /// <summary>
        /// Called when the data are secured and the process control must be stopped.
        /// </summary>
        Task OnQuickPowerDownAsync();

        /// <summary>
        /// This callback is called when the command "LeaveSafeState" is issued from the external
        /// driver.
        /// </summary>
        Task OnLeaveSafeStateAsync();

        /// <summary>
        /// Returns a Task despite lacking the Async suffix, so await it like the other callbacks.
        /// </summary>
        Task OnShutdownRequest(ShutDownRequestCause cause);
    }
}
