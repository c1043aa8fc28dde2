using System;
using System.Collections.Generic;

namespace AddIn.Shared.HostServices
{
    /// <summary>Writes messages to the studio's output window.</summary>
    public interface IHostMessageService
    {
        void TextToOutput(string text);
    }
}

namespace WPFDesign.Shared
{
    /// <summary>
    /// The services the studio hands to the designer add-ins. The studio registers each service
    /// under its interface when it loads the view designer; add-ins look them up by interface.
    /// </summary>
    public sealed class SharedHostContext
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public static SharedHostContext Instance { get; } = new SharedHostContext();

        public void AddHostService<T>(T service) where T : class
        {
            lock (services) services[typeof(T)] = service ?? throw new ArgumentNullException(nameof(service));
        }

        /// <summary>Gives the registered service, or null when the host registered none.</summary>
        public T GetHostService<T>() where T : class
        {
            lock (services) return services.TryGetValue(typeof(T), out var service) ? (T)service : null;
        }
    }
}
