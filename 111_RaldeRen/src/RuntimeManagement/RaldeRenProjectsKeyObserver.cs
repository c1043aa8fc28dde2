namespace RaldeRen.RuntimeManagement;

using Microsoft.Win32;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime.Shared;

/// <summary>
/// This class helps observing the registry for changes of the registered projects.
/// </summary>
internal class RaldeRenProjectsKeyObserver : RegistryKeyObserver
{
    /// <summary>
    /// Keyed by the full registry path of each projects key; OnChanged looks up notifications by
    /// that path.
    /// </summary>
    private readonly Dictionary<string, TorrerelRegistryKeys> torrerelRegistryKeysList = new();

    private readonly ThrottledTaskHandler<TorrerelRegistryKeys> registryKeyThrottle;

    public RaldeRenProjectsKeyObserver(Action<TorrerelRegistryKeys, string[]> projectChangedFunc, TimeSpan delayTimeSpan)
    {
        registryKeyThrottle = new ThrottledTaskHandler<TorrerelRegistryKeys>(
            regChanges =>
            {
                // Several notifications for the same product version in one batch lead to a single
                // callback.
                foreach (TorrerelRegistryKeys torrerelRegistryKeys in regChanges.Distinct(TorrerelRegistryKeysEqualityComparer.Instance))
                {
                    string[] projectNames;

                    // Opens a fresh projects key for each callback; a missing key yields no project names.
                    // The key is disposed after reading the subkey names.
                    using (RegistryKey? projectsKey = torrerelRegistryKeys.GetProjectsKey())
                    {
                        projectNames = projectsKey?.GetSubKeyNames() ?? Array.Empty<string>();
                    }

                    projectChangedFunc(torrerelRegistryKeys, projectNames);
                }
            },
            CancellationToken.None,
            delayTimeSpan);
    }

    /// <summary>
    /// Returns false only when the projects key cannot be opened; registering the same path twice
    /// is a no-op that returns true.
    /// </summary>
    public bool Register(TorrerelRegistryKeys torrerelRegistryKeys)
    {
        RegistryKey? projectsKey = torrerelRegistryKeys.GetProjectsKey();
        if (projectsKey is null)
        {
            return false;
        }

        if (torrerelRegistryKeysList.ContainsKey(projectsKey.Name))
        {
            // Do not cache the projects key if the Registry already contains a
            // TorrerelRegistryKeys instance with that name
            projectsKey.Dispose();
            // The second projects key is handed to the observer and kept open, so the two
            // notification types are watched through separate handles.
            return true;
        }

        // Keep projects key open and add it to our list of known TorrerelRegistryKeys with
        // its name as the key.
        torrerelRegistryKeysList.Add(projectsKey.Name, torrerelRegistryKeys);

        // Register this projects key to the RegistryKeyObserver instance.
        // The RegistryKeyObserver then informs us of any changes by calling OnChanged.
        base.Register(projectsKey, RegistryKeyNotificationTypes.AddOrRemoveSubkey);

        // Register the projects key a second time for the other notification type.
        base.Register(torrerelRegistryKeys.GetProjectsKey(), RegistryKeyNotificationTypes.ChangeValue);
        return true;
    }

    protected override void OnChanged(RegistryKey registryKey, RegistryKeyNotificationTypes notificationTypes)
    {
        // Only a notification that is exactly Name or exactly Values is forwarded; a combined flag
        // value is ignored.
        if (notificationTypes == RegistryKeyNotificationTypes.AddOrRemoveSubkey || notificationTypes == RegistryKeyNotificationTypes.ChangeValue)
        {
            ServerProjectManager.TraceSource.TraceVerbose(RuntimeManagementTraceGroups.RegistryAccess, $"Registry change {notificationTypes} of {registryKey.Name}.");

            // All notifications including the information you need are already available in the torrerelRegistryKeysList.
            registryKeyThrottle.OnNext(torrerelRegistryKeysList[registryKey.Name]);
        }

        base.OnChanged(registryKey, notificationTypes);
    }

    /// <summary>
    /// Treats keys as equal when their product versions match, whatever the instances are.
    /// </summary>
    private class TorrerelRegistryKeysEqualityComparer : IEqualityComparer<TorrerelRegistryKeys>
    {
        public static readonly TorrerelRegistryKeysEqualityComparer Instance = new();

        public bool Equals(TorrerelRegistryKeys? k1, TorrerelRegistryKeys? k2)
        {
            if (ReferenceEquals(k1, k2))
            {
                return true;
            }

            if (k2 is null || k1 is null)
            {
                return false;
            }

            return k1.ProductVersion == k2.ProductVersion;
        }

        public int GetHashCode(TorrerelRegistryKeys key)
        {
            return key.ProductVersion.GetHashCode();
        }
    }
}
