/*
 * Plain data types for the state of a service program and for the event arguments sent when a
 * service's status or configuration changes. Every property carries an Order attribute numbered
 * from 1 in declaration order, and none of the types holds logic.
 */
using System;
using RaldeRen.NetCommands;
using RaldeRen.ProcessManagement;

namespace RaldeRen.ServicesManagement
{
    /// <summary>
    /// State of one service program the Server Manager starts and watches.
    /// </summary>
    public class RemServiceStatus
    {
        [Order(1)]
        public string ServiceName { get; set; }

        [Order(2)]
        public bool AutostartEnabled { get; set; }

        [Order(3)]
        public bool AutostartForced { get; set; }

        [Order(4)]
        public ProcessStatus Status { get; set; }
    }

    /// <summary>
    /// Reports the new status of one service and its autostart flag. Unlike RemServiceStatus, it
    /// adds a Timestamp and has no AutostartForced.
    /// </summary>
    public class RemStatusChangedEventArgs : EventArgs
    {
        [Order(1)]
        public string ServiceName { get; set; }

        [Order(2)]
        public DateTime Timestamp { get; set; }

        [Order(3)]
        public bool AutostartEnabled { get; set; }

        [Order(4)]
        public ProcessStatus CurrentStatus { get; set; }
    }

    /// <summary>
    /// Sends the changed configuration as a single JSON string, not as typed settings.
    /// </summary>
    public class RemServerConfigurationChangedEventArgs : EventArgs
    {
        [Order(1)]
        public string ServiceName { get; set; }

        [Order(2)]
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// The service's new configuration as JSON.
        /// </summary>
        [Order(3)]
        public string Json { get; set; }
    }
}
