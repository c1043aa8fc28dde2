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
    /// Does the runtime's part for the LLM module's (023) seat test: a project with the internal variables the module
    /// publishes to, the FAST UI composition root (028's Aggregator), the runtime's language and variable servers started
    /// on it, and the module started after them through the same lifecycle (create, initialize, activate, exit) on the same
    /// object registry. (The FAST UI modules' end-to-end test starts them in the runtime host 108 instead.)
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

        public IObjectService Objects { get; } = new ObjectRegistry();

        public ProjectFile Project { get; } = new ProjectFile();

        /// <summary>Starts the servers.</summary>
        public static async Task<RuntimeModuleHost> StartAsync(params (string name, VariableDataType type)[] variables)
        {
            // The composition root of the FAST UI services the modules resolve (a runtime process builds it once; its
            // callback service opens and closes the native callback interface once).
            FAST.UI.Mappings.Aggregator.CreateHostBuilder();
            var host = new RuntimeModuleHost();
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

        public async ValueTask DisposeAsync()
        {
            await variableServer.ExitAsync();
        }
    }
}
