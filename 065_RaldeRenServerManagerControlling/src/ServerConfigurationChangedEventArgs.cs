namespace RaldeRen.ServerManager.Controlling;

using System;

/// <summary>
/// Contains event parameters for <see cref="ServicesManager.ConfigurationChanged" />
/// </summary>
public class ServerConfigurationChangedEventArgs : EventArgs
{
    /// <summary>
    /// Service name associated with the event.
    /// </summary>
    public string ServiceName { get; set; }

    /// <summary>
    /// Gets the timestamp when the declared configuration was changed.
    /// </summary>
    /// <value>The timestamp.</value>
    public DateTime Timestamp { get; set; }

    /// <summary>
    /// Gets the configuration of a declared service in json format.
    /// </summary>
    public string Json { get; set; }
}
