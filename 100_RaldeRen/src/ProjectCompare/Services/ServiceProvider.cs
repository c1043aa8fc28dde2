using System;
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.ProjectCompare.Services;

/// <summary>
/// Static service provider. For non-view-model services and services that need to be available everywhere.
/// </summary>
static class ServiceProvider
{
    /// <summary>
    /// Services are keyed by the simple type name, so two interfaces with the same name in
    /// different namespaces share one slot.
    /// </summary>
    private static readonly Dictionary<string, IService> services = [];

    /// <summary>
    /// Returns service given its interface type.
    /// </summary>
    /// <typeparam name="T">the type to get the service for, typically interface type.</typeparam>
    /// <returns>the service, or <see langword="null"/> if not registered</returns>
    public static T GetService<T>()
        where T : IService
    {
        services.TryGetValue(typeof(T).Name, out IService? service);
        // An unregistered type leaves service null, and the cast then returns null for reference
        // types instead of throwing.
        return (T)service!;
    }

    /// <summary>
    /// Registers a service for a given interface type.
    /// </summary>
    /// <typeparam name="T">the type to register the service for, typically interface type.</typeparam>
    /// <param name="service">The service.</param>
    /// <exception cref="System.ArgumentNullException">if the service argument is <see langword="null"/></exception>
    /// <exception cref="System.ArgumentException">if a service for this type is already registered.</exception>
    public static void RegisterService<T>(IService service)
    {
        if (service == null) throw new System.ArgumentNullException(nameof(service));
        var serviceName = typeof(T).Name;
        if (services.ContainsKey(serviceName))
        {
            throw new System.ArgumentException($"Service of type '{serviceName}' already registered!");
        }
        services.Add(serviceName, service);
    }

    /// <summary>
    /// Dispose all services.
    /// </summary>
    public static void Dispose()
    {
        // A snapshot is iterated because entries are removed from the dictionary inside the loop.
        foreach (var entry in services.ToList())
        {
            (entry.Value as IDisposable)?.Dispose();
            // Each entry is removed after disposal, so a later lookup returns null rather than a
            // disposed service.
            services.Remove(entry.Key);
        }
    }
}
