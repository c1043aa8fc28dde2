using System;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// Details for the <see cref="Watchdog.Trigger"/> event.
    /// </summary>
    public class WatchdogTriggerEventArgs : EventArgs
    {
        /// <summary>
        /// The new state of the server.
        /// </summary>
        public RemServerRuntimeStatus ServerState { get; set; }

        /// <summary>
        /// Passed with each trigger next to the server state.
        /// </summary>
        public int LiveCounter { get; set; }
    }
}
