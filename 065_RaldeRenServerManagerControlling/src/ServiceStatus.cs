namespace RaldeRen.ServerManager.Controlling;

using RaldeRen.ProcessManagement;

/// <summary>
/// Status information class used by <see cref="ServicesManager" />.
/// </summary>
public class ServiceStatus
{
    /// <summary>
    /// Name of the service.
    /// </summary>
    public string ServiceName { get; set; }

    /// <summary>
    /// Whether autostart is enabled for the service.
    /// </summary>
    public bool AutostartEnabled { get; set; }

    /// <summary>
    /// Whether autostart is forced for the service.
    /// </summary>
    public bool AutostartForced { get; set; }

    /// <summary>
    /// Current <see cref="ProcessStatus" /> of the monitored process.
    /// </summary>
    public ProcessStatus Status { get; set; }
}
