using System;
using System.Threading.Tasks;

using RaldeRen.RuntimeManagement;

namespace RaldeRen.ProcessManagement
{
    /// <summary>
    /// Common settings at the different runtime server type processes
    /// </summary>
    public interface IRuntimeServerProcessManager : IProcessManager2
    {
        PowerFailSender PowerFailSender { get; }
        RuntimeProcessParameters Parameters { get; set; }
        bool AttachToDebugProcess();
        /// <summary>
        /// Takes a Guid that identifies which power-fail setup to initialize.
        /// </summary>
        Task InitializePowerFailAsync(Guid guid);
    }

    public interface ISingleProcessManager : IProcessManager2
    {
        /// <summary>
        /// Write-only: callers can set the assembly name but cannot read it back through this
        /// interface.
        /// </summary>
        string AssemblyName { set;}
        /// <summary>
        /// Tries to attach to a process if there is one running
        /// </summary>
        /// <returns>
        /// True, if a process has been found and got attached to.
        /// </returns>
        Task<bool> AttachIfRunningAsync(Guid runtimeInstanceGuid);

        /// <summary>
        /// Completes with the status of the single managed process.
        /// </summary>
        Task<ProcessStatus> GetStatusAsync();
    }
}
