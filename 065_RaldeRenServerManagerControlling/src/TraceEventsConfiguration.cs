namespace RaldeRen.ServerManager.Controlling;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics.Communication;

/// <summary>
/// Provides information about trace event configuration data, e.g. debug trace applications.
/// </summary>
public class TraceEventsConfiguration
{
    /// <summary>
    /// The task, not the result, is cached, so concurrent requests for one application share a
    /// single remote creation; a faulted or cancelled task is dropped, so later calls retry.
    /// </summary>
    private readonly ConcurrentDictionary<string, Task<ApplicationEventConfiguration>>
        applicationEventConfigurations = new();

    private readonly ProxyManager<IDebugTraceConfiguration> traceConfigurationProxy;

    private TraceEventsConfiguration(ProxyManager<IDebugTraceConfiguration> traceConfigurationProxy)
    {
        this.traceConfigurationProxy = traceConfigurationProxy;
    }

    /// <summary>
    /// Gets the configurations of debug trace applications.
    /// </summary>
    public string[] Applications { get; private set; }

    /// <summary>
    /// Event to be raised when an application was added to or removed from the debug trace system.
    /// </summary>
    public event EventHandler<ApplicationEventConfigurationEventArgs> ApplicationChanged;

    /// <summary>
    /// Gets an <see cref="ApplicationEventConfiguration"/> instance for the specified application identifier.
    /// </summary>
    /// <param name="application">Application identifier the trace configuration is requested for.</param>
    /// <param name="cancellation">A token used for cooperative cancellation.</param>
    public Task<ApplicationEventConfiguration> GetApplicationEventConfigurationAsync(string application,
        CancellationToken cancellation = default)
    {
        // A null application returns a null Task rather than a completed one, so awaiting the
        // result directly throws.
        var task = application == null
            ? null
            : this.applicationEventConfigurations.GetOrAdd(application, async s =>
            {
                // The token of the first caller is captured in the cached task; cancelling it
                // cancels creation for every caller sharing that task.
                var config = await ApplicationEventConfiguration
                    .CreateAsync(this.traceConfigurationProxy, s, cancellation).ConfigureAwait(false);
                this.OnApplicationChanged(
                    new ApplicationEventConfigurationEventArgs(EventConfigurationAction.Added, config));
                return config;
            });
        task?.ContinueWith(
            t => ((ICollection<KeyValuePair<string, Task<ApplicationEventConfiguration>>>)this.applicationEventConfigurations).Remove(
                new KeyValuePair<string, Task<ApplicationEventConfiguration>>(application, t)),
            CancellationToken.None,
            TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously,
            TaskScheduler.Default);
        return task;
    }


    /// <summary>
    /// Fire-and-forget: handlers run on the thread pool, and their exceptions are swallowed so they
    /// never reach the creation path.
    /// </summary>
    private async void OnApplicationChanged(ApplicationEventConfigurationEventArgs e)
    {
        if (this.ApplicationChanged == null)
        {
            return;
        }

        try
        {
            await Task.Run(() => this.ApplicationChanged?.Invoke(this, e));
        }

        catch
        {
            // ignore
        }
    }

    /// <summary>
    /// Applications is read once here; it is not refreshed by this class afterwards.
    /// </summary>
    internal static async Task<TraceEventsConfiguration> CreateAsync(
        ProxyManager<IDebugTraceConfiguration> traceConfigurationProxy, CancellationToken cancellation)
    {
        var trace = new TraceEventsConfiguration(traceConfigurationProxy)
        {
            Applications = await traceConfigurationProxy
                .InvokeAsync(itf => itf.GetTraceApplications(), cancellation).ConfigureAwait(false)
        };
        return trace;
    }
}

/// <summary>
/// Provides event information for an application trace event configuration.
/// </summary>
/// <seealso cref="RaldeRen.ServerManager.Controlling.EventConfigurationEventArgs" />
public class ApplicationEventConfigurationEventArgs : EventConfigurationEventArgs
{
    internal ApplicationEventConfigurationEventArgs(EventConfigurationAction action,
        ApplicationEventConfiguration application)
        : base(action)
    {
        Application = application;
    }

    /// <summary>
    /// Gets the application event configuration.
    /// </summary>
    public ApplicationEventConfiguration Application { get; }
}
