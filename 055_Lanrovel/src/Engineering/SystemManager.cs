namespace Lanrovel.Engineering
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Adapter;
    using Microsoft.Practices.Unity;

    /// <summary>
    /// The system container of the engineering tools: it registers the classes marked with
    /// <see cref="ComponentAttribute"/> under the <see cref="ServiceAttribute"/> interfaces they implement,
    /// hands out the services, fills their <c>[Dependency]</c> properties and their tracing.
    /// </summary>
    public static class SystemManager
    {
        private static readonly object SyncRoot = new object();
        private static readonly Dictionary<Type, Type> Components = new Dictionary<Type, Type>();
        private static readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();
        private static ITraceAdapter traceAdapter = new DefaultTraceAdapter();
        private static DirectoryInfo temporaryDirectory;

        /// <summary>
        /// Gets a value indicating whether <see cref="Initialize"/> has registered the components.
        /// </summary>
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Gets or sets the trace adapter that hands out the tracing of each sender.
        /// </summary>
        public static ITraceAdapter TraceAdapter
        {
            get { return traceAdapter; }
            set { traceAdapter = value ?? new DefaultTraceAdapter(); }
        }

        /// <summary>
        /// Gets or sets the folder for temporary files (created on first use);
        /// by default "Lanrovel" in the user's temporary folder.
        /// </summary>
        public static DirectoryInfo TemporaryDirectory
        {
            get
            {
                var directory = temporaryDirectory ?? new DirectoryInfo(Path.Combine(Path.GetTempPath(), "Lanrovel"));
                if (!directory.Exists)
                {
                    directory.Create();
                }

                return directory;
            }

            set
            {
                temporaryDirectory = value;
            }
        }

        /// <summary>
        /// Registers the components of the given assemblies.
        /// </summary>
        /// <param name="assemblies">The assemblies holding components.</param>
        public static void Initialize(params Assembly[] assemblies)
        {
            lock (SyncRoot)
            {
                foreach (var type in assemblies.SelectMany(a => a.GetTypes()))
                {
                    if (type.IsAbstract || type.GetCustomAttribute<ComponentAttribute>() == null)
                    {
                        continue;
                    }

                    foreach (var service in type.GetInterfaces().Where(i => i.GetCustomAttribute<ServiceAttribute>() != null))
                    {
                        Components[service] = type;
                        Instances.Remove(service);
                    }
                }

                IsInitialized = true;
            }
        }

        /// <summary>
        /// Gets the service registered for <typeparamref name="T"/>, or null if none is.
        /// </summary>
        /// <typeparam name="T">The service interface.</typeparam>
        /// <returns>The service.</returns>
        public static T GetService<T>()
        {
            return (T)GetService(typeof(T));
        }

        /// <summary>
        /// Gets the service registered for <paramref name="serviceType"/>, or null if none is.
        /// A static component is created once; a transient one on every call. A new component is
        /// started (<see cref="IComponent.StartUp"/>) before it is handed out.
        /// </summary>
        /// <param name="serviceType">The service interface.</param>
        /// <returns>The service.</returns>
        public static object GetService(Type serviceType)
        {
            Type componentType;
            lock (SyncRoot)
            {
                object instance;
                if (Instances.TryGetValue(serviceType, out instance))
                {
                    return instance;
                }

                if (!Components.TryGetValue(serviceType, out componentType))
                {
                    return null;
                }
            }

            var component = Activator.CreateInstance(componentType, true);
            var lifetime = componentType.GetCustomAttribute<ComponentAttribute>().Lifetime;
            if (lifetime == LifetimeType.Static)
            {
                lock (SyncRoot)
                {
                    object existing;
                    if (Instances.TryGetValue(serviceType, out existing))
                    {
                        return existing;
                    }

                    foreach (var service in Components.Where(c => c.Value == componentType).Select(c => c.Key))
                    {
                        Instances[service] = component;
                    }
                }
            }

            InjectServices(component);
            var startable = component as IComponent;
            if (startable != null)
            {
                startable.StartUp();
            }

            return component;
        }

        /// <summary>
        /// Fills each writable property marked with <see cref="DependencyAttribute"/> whose type is a
        /// registered service.
        /// </summary>
        /// <param name="target">The object to fill.</param>
        public static void InjectServices(object target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            var properties = target.GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(p => p.CanWrite && p.GetIndexParameters().Length == 0
                    && p.IsDefined(typeof(DependencyAttribute), true));
            foreach (var property in properties)
            {
                bool registered;
                lock (SyncRoot)
                {
                    registered = Components.ContainsKey(property.PropertyType) || Instances.ContainsKey(property.PropertyType);
                }

                if (registered)
                {
                    property.SetValue(target, GetService(property.PropertyType));
                }
            }
        }

        /// <summary>
        /// Gets the tracing for <paramref name="sender"/>.
        /// </summary>
        /// <param name="sender">The object that traces.</param>
        /// <returns>The tracing.</returns>
        public static ITracing GetTracing(object sender)
        {
            return traceAdapter.GetTracing(sender);
        }

        /// <summary>
        /// Gets the tracing for <paramref name="senderType"/>.
        /// </summary>
        /// <param name="senderType">The type that traces.</param>
        /// <returns>The tracing.</returns>
        public static ITracing GetTracing(Type senderType)
        {
            return traceAdapter.GetTracing(senderType);
        }
    }
}
