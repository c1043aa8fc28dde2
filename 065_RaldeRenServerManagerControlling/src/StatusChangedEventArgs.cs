namespace RaldeRen.ServerManager.Controlling;

using System;
using RaldeRen.ProcessManagement;

/// <summary>
/// Contains event parameters for <see cref="ServicesManager.StatusChanged" />
/// </summary>
public class StatusChangedEventArgs : EventArgs
{
    /// <summary>
    /// Service name associated with the event.
    /// </summary>
    public string ServiceName { get; set; }

    /// <summary>
    /// Gets the timestamp when the status was changed.
    /// </summary>
    /// <value>The timestamp.</value>
    public DateTime Timestamp { get; set; }

    /// <summary>
    /// Gets whether autostart is enabled for the service.
    /// </summary>
    public bool AutostartEnabled { get; set; }

    /// <summary>
    /// Gets the new status of the associated <see cref="ServiceName" />
    /// </summary>
    public ProcessStatus CurrentStatus { get; set; }
}
