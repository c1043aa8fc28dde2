using System;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;

namespace RaldeRen.SystemLogging
{
    /// <summary>
    /// Service zur Protokollierung von Events über RaldeRen System-Logging
    /// </summary>
    public interface ISystemLoggingServer
    {
        /// <summary>
        /// Logs one event without blocking, tagged with machine and user; the parameter values go
        /// with the event.
        /// </summary>
        Task LogAsync(String logMachineName, String logUserName, EventItem eventItem, RemParameterValue[] parameterValues);
    }
}
