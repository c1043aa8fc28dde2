/*
 * Event data for a process status change, carrying the previous and current status, an exit code
 * and a UTC timestamp.
 */
using System;

namespace RaldeRen.ProcessManagement
{
    public class StatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Leaves every property at its default, and the internal setters let only this assembly
        /// fill them in.
        /// </summary>
        public StatusChangedEventArgs() { }

        public StatusChangedEventArgs(ProcessStatus previousStatus, ProcessStatus currentStatus)
        {
            Code = ProcessExitCode.Default;
            Timestamp = Runtime.FastDateTime.UtcNow;
            PreviousStatus = previousStatus;
            CurrentStatus = currentStatus;
        }

        public int Code { get; internal set; }

        public DateTime Timestamp { get; internal set; }

        public ProcessStatus PreviousStatus { get; internal set; }

        public ProcessStatus CurrentStatus { get; internal set; }
    }
}
