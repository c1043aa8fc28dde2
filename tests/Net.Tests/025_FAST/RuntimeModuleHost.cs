using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RuntimeManagement;

namespace Net.Tests.FASTUIRuntimeModules
{
    /// <summary>
    /// Does the runtime's part for the FAST UI runtime modules (020-026): a project with the internal variables the
    /// module publishes to, the FAST UI composition root (028's Aggregator), the runtime's language, variable (and alarm)
    /// servers started on it, and the modules started after them through the same lifecycle (create, initialize,
    /// activate, exit) on the same object registry.
    /// </summary>
    internal sealed class RuntimeModuleHost : IAsyncDisposable
    {
        /// <summary>
        /// The host's object registry (the runtime's own one needs a running host); the runtime's module tests use it too.
        /// </summary>
        internal sealed class ObjectRegistry : IObjectService
        {
            private readonly ConcurrentDictionary<(Type, string), object> objects = new ConcurrentDictionary<(Type, string), object>();

            public T GetObject<T>(string name = null) => objects.TryGetValue((typeof(T), name ?? string.Empty), out var o) ? (T)o : default;

            public void RegisterObject<T>(T pUnk, string name = null) => objects[(typeof(T), name ?? string.Empty)] = pUnk;

            public T GetOrRegisterObject<T>(Func<T> objectFactory, string name = null) => (T)objects.GetOrAdd((typeof(T), name ?? string.Empty), _ => objectFactory());

            public void UnregisterObject<T>(string name = null) => objects.TryRemove((typeof(T), name ?? string.Empty), out _);
        }

        private readonly VariableServer variableServer = new VariableServer();
        private RaldeRen.Runtime.AlarmServer.AlarmServer alarmServer;

        public IObjectService Objects { get; } = new ObjectRegistry();

        public ProjectFile Project { get; } = new ProjectFile();

        public static Task<RuntimeModuleHost> StartAsync(params (string name, VariableDataType type)[] variables)
            => StartAsync(null, variables);

        /// <summary>Starts the servers; with an alarm system the runtime's alarm server too.</summary>
        public static async Task<RuntimeModuleHost> StartAsync(AlarmSystem alarmSystem, params (string name, VariableDataType type)[] variables)
        {
            // The composition root of the FAST UI services the modules resolve (a runtime process builds it once; its
            // callback service opens and closes the native callback interface once).
            FAST.UI.Mappings.Aggregator.CreateHostBuilder();
            var host = new RuntimeModuleHost();
            if (alarmSystem != null)
            {
                host.Project.Systems.Add(new ProjectSystem());
                host.Project.Systems.Add(new LoggingSystem());
                host.Project.Systems.Add(alarmSystem);
                host.alarmServer = new RaldeRen.Runtime.AlarmServer.AlarmServer();
            }
            var variableSystem = new VariableSystem();
            host.Project.Systems.Add(variableSystem);
            host.Project.Systems.Add(new LanguageSystem());
            variableSystem.VariableGroups.Add(new VariableGroup { Name = "Default", ActivationMode = VariableGroupActivationMode.Always });
            var channel = new Channel { Name = "Internal", ChannelType = ChannelType.Intern };
            variableSystem.Channels.Add(channel);
            foreach (var (name, type) in variables)
                channel.Variables.Add(name, new Variable { DataType = type, GroupName = "Default" });

            var languageServer = new RaldeRen.Runtime.LanguageServer.LanguageServer();
            await languageServer.CreateAsync(host.Objects, null, host.Project, CancellationToken.None);
            await host.variableServer.CreateAsync(host.Objects, null, host.Project, CancellationToken.None);
            await languageServer.InitializeAsync(CancellationToken.None);
            await host.variableServer.InitializeAsync(CancellationToken.None);
            await host.variableServer.ActivateAsync(CancellationToken.None);
            if (host.alarmServer != null)
            {
                await host.alarmServer.CreateAsync(host.Objects, null, host.Project, CancellationToken.None);
                await host.alarmServer.InitializeAsync(CancellationToken.None);
                await host.alarmServer.ActivateAsync(CancellationToken.None);
            }
            return host;
        }

        /// <summary>Creates, initializes and activates a module as the runtime does; returns the status of each step.</summary>
        public async Task<StatusInfo[]> StartModuleAsync(IServerModule module)
            => new[]
            {
                await module.CreateAsync(Objects, null, Project, CancellationToken.None),
                await module.InitializeAsync(CancellationToken.None),
                await module.ActivateAsync(CancellationToken.None),
            };

        /// <summary>Waits until the variable holds a value that satisfies the condition, or 10 s have passed.</summary>
        public async Task<object> WaitForValueAsync(string name, Func<object, bool> condition)
        {
            var server = Objects.GetObject<IVariableServer>();
            var reader = new RemClientInformation { ClientId = Guid.NewGuid() };
            object value = null;
            for (var end = DateTime.UtcNow.AddSeconds(10); DateTime.UtcNow < end; await Task.Delay(100))
            {
                value = (await server.ReadAsync(reader, new[] { name }, false, true)).VariableValues.Single().Value;
                if (condition(value))
                    break;
            }
            return value;
        }

        public async ValueTask DisposeAsync()
        {
            if (alarmServer != null)
                await alarmServer.ExitAsync();
            await variableServer.ExitAsync();
        }
    }
}
