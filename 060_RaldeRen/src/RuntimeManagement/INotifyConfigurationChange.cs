/*
 * Exposes one event carrying RemConfigurationChangedEventArgs for configuration changes.
 */
using System;

namespace RaldeRen.RuntimeManagement;

public interface INotifyConfigurationChange
{
    event EventHandler<RemConfigurationChangedEventArgs> ConfigurationChanged;
}
