namespace RaldeRen.ProcessManagement
{
    /// <summary>
    /// The status of the process.
    /// </summary>
    public enum ProcessStatus
    {
        /// <summary>
        /// Default value
        /// </summary>
        Unknown,
        /// <summary>
        /// Process is running.
        /// </summary>
        Running,
        /// <summary>
        /// Process is started.
        /// </summary>
        Started,
        /// <summary>
        /// Process has killed.
        /// </summary>
        Terminated,
        /// <summary>
        /// Process is loged off.
        /// </summary>
        UserLoggedOff,
        /// <summary>
        /// Process exited normal.
        /// </summary>
        Exited,
        /// <summary>
        /// Process is errors.
        /// </summary>
        ErrorStarting,
        /// <summary>
        /// Process is restarted.
        /// </summary>
        Restarted,
        /// <summary>
        /// Process start is requested and waits to be carried out.
        /// </summary>
        Waiting,

        // Names the Server Manager's process managers use.
        Starting = Started,
        Stopped = Exited,
        Restarting = Restarted,
        Killed = Terminated,
        Created = 9,
        Forced,
        Paused,
        Frozen,
        Failed,
        Shutdown,
        InProgress,
        ProjectHostRunning,
        NoUIShutdownActive,
    }

    /// <summary>
    /// Extension methods for the <see cref="ProcessStatus"/> enum
    /// </summary>
    public static class ProcessStatusExtensions
    {
        /// <summary>
        /// Generates a <seealso cref="ProcessStatus"/>
        /// </summary>
        public static ProcessStatus ToProcessStatus(this int exitCode)
        {
            switch (exitCode)
            {
                // Every code not listed here counts as a normal exit. CheckStatusAsync restarts
                // after Exited and restarts after UserLoggedOff only when both of its restart
                // conditions hold.
                case ProcessExitCode.STATUS_DLL_INIT_FAILED_LOGOFF: // Terminate user --> request by OS/user
                case ProcessExitCode.UserSessionLogOff:
                case ProcessExitCode.DBG_TERMINATE_PROCESS: // CTRL-Event --> terminate caused from user
                    return ProcessStatus.UserLoggedOff;
                default:
                    return ProcessStatus.Exited;
            }
        }
    }
}
