/*
 * Exposes one application's trace settings as a thread-safe, read-only map from module name to
 * module configuration, backed by a remote trace-configuration proxy. CreateAsync fetches the
 * application's configuration through the proxy, builds the map from its trace groups, and then
 * subscribes to the proxy's change event. Each change notification for this application either
 * adds a module entry or updates the existing entry in place, and then raises ModuleChanged.
 * Enabling or disabling goes through the proxy first, and the local flag follows only once that
 * call has returned.
 */
using System.Collections;
using System.Collections.Concurrent;
using RaldeRen.Diagnostics.Communication;

namespace RaldeRen.ServerManager.Controlling;

public class ApplicationEventConfiguration : IReadOnlyDictionary<string, ModuleEventConfiguration>
{
    private readonly ConcurrentDictionary<string, ModuleEventConfiguration> dictionary;

    internal ProxyManager<IDebugTraceConfiguration> TraceConfiguration { get; }
    /// <summary>
    /// Returns null when the proxy has no configuration under appConfigName. Subscription happens
    /// only after construction, and its call uses CancellationToken.None, so cancelling the lookup
    /// token cannot stop it once the instance exists.
    /// </summary>
    internal static async Task<ApplicationEventConfiguration> CreateAsync(ProxyManager<IDebugTraceConfiguration> traceConfiguration, string appConfigName, CancellationToken cancellation)
    {
        TraceApplicationConfiguration? appConfig = await traceConfiguration.InvokeAsync(itf => itf.GetApplicationConfiguration(appConfigName), cancellation).ConfigureAwait(false);
        if(appConfig is null) { return null; }
        ApplicationEventConfiguration result = new ApplicationEventConfiguration(traceConfiguration, appConfig);

        await traceConfiguration.InvokeAsync(itf => itf.DebugTraceConfigurationChanged += result.TraceConfiguration_DebugTraceConfigurationChanged, CancellationToken.None).ConfigureAwait(false);

        return result;
    }
    private ApplicationEventConfiguration(ProxyManager<IDebugTraceConfiguration> traceConfiguration, TraceApplicationConfiguration appConfig)
    {
        // Each trace group becomes one entry keyed by its module name, holding a back-reference to
        // this instance; the ConcurrentDictionary constructor throws ArgumentException if two
        // groups share a module name.
        TraceConfiguration = traceConfiguration;

        // ReSharper disable once PossibleMultipleEnumeration
        dictionary = new ConcurrentDictionary<string, ModuleEventConfiguration>(appConfig.TraceGroups.Select(tmg => new KeyValuePair<string, ModuleEventConfiguration>(tmg.ModuleName, new ModuleEventConfiguration(this, tmg))));
        ApplicationName = appConfig.ApplicationId;
        Enabled = appConfig.Enabled;
    }

    private void TraceConfiguration_DebugTraceConfigurationChanged(object? sender, DebugTraceConfigurationChangedEventArgs e)
    {
        // The proxy raises this event for every application, so notifications for other
        // application ids are dropped here.
        if(e.ApplicationId != ApplicationName) { return; }

        // Stays Changed unless AddOrUpdate runs its add factory; e.g. a change for an unknown
        // module "X" yields Added with a new entry, while a change for an existing module yields
        // Changed.
        EventConfigurationAction eventConfigurationAction = EventConfigurationAction.Changed;
        ModuleEventConfiguration module =
            dictionary.AddOrUpdate(e.ConfigurationChanges.TraceGroup.ModuleName,
                                   _ =>
                                   {
                                       eventConfigurationAction = EventConfigurationAction.Added;
                                       return new ModuleEventConfiguration(this, e.ConfigurationChanges.TraceGroup);
                                   },
                                   (_, moduleEventConfiguration) =>
                                   {
                                       // The existing object is updated and returned, so
                                       // references callers already hold stay current.
                                       moduleEventConfiguration.DebugTraceConfigurationChanged(e.ConfigurationChanges.TraceGroup);
                                       return moduleEventConfiguration;
                                   });

        ModuleChanged?.Invoke(this, new ModuleEventConfigurationEventArgs(eventConfigurationAction, module));
    }

    public event EventHandler<ModuleEventConfigurationEventArgs>? ModuleChanged;


    public bool Enabled { get; private set; }

    public string ApplicationName { get; }

    public IEnumerator<KeyValuePair<string, ModuleEventConfiguration>> GetEnumerator() => dictionary.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public int Count => dictionary.Count;

    public bool ContainsKey(string key) => dictionary.ContainsKey(key);

    public bool TryGetValue(string key, out ModuleEventConfiguration value) => dictionary.TryGetValue(key, out value);

    public async Task ModifyEnabledAsync(bool enabled, CancellationToken cancellation = default)
    {
        // XOR is true only when the requested state differs from the current one, so a repeated
        // request makes no remote call. If the proxy call throws, Enabled keeps its old value.
        if(Enabled ^ enabled)
        {
            await TraceConfiguration.InvokeAsync(itf => itf.EnableTrace(ApplicationName, enabled), cancellation).ConfigureAwait(false);

            Enabled = enabled;
        }
    }

    public ModuleEventConfiguration this[string key] => dictionary[key];

    public IEnumerable<string> Keys => dictionary.Keys;

    public IEnumerable<ModuleEventConfiguration> Values => dictionary.Values;
}
