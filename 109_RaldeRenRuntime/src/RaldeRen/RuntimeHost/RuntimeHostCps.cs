/*
 * A concrete host that runs the project through a ServerAdapter and fills a HostConfiguration
 * along the way. Environment directories are set during OnInitAsync. Instance configuration
 * entries, the instance id and the power-fail flag are set during project entry. Autostart, ping
 * and status queries go straight to the adapter. InvokeUsingProxy connects a service proxy on the
 * host's channel, makes one call and exits the proxy. Any failure, or a proxy that is not a
 * network command client, yields default(T), which leaves the matching configuration arrays null.
 * The extension class lets callers adjust the configuration and look up comparers for each item
 * type.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommands.Builder;
using RaldeRen.Runtime;
using RaldeRen.RuntimeManagement;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.RuntimeHost
{
    public class RuntimeHostCps : RuntimeHost, IRuntimeHost
    {
        private readonly HostConfiguration hostConfiguration = new HostConfiguration();
        internal RuntimeHostCps(string[] args) : base(args)
        {
        }

        public static RuntimeHostCps Create(string[] args)
        {
            return new RuntimeHostCps(args);
        }

        protected override ServerAdapter OnCreateServerAdapter()
        {
            return new ServerAdapter(this);
        }

        protected override async Task OnInitAsync()
        {
            var entries = await InvokeUsingProxy<ServerManagerConfigurationProxy, RemSpecialFolderValue[]>(
                new ServerManagerConfigurationProxy(),
                server => Task.FromResult(server.GetEnvironmentDirectories()));
            hostConfiguration.EnvironmentDirectories = entries;
        }

        protected override async Task OnEnterProjectAsync(RemServerProjectInfo remServerProjectInfo)
        {
            var entries = await InvokeUsingProxy<IProjectServerConfiguration, RemConfigEntry[]>(
                ProxyBuilder.CreateProxy<IProjectServerConfiguration>(),
                server => server.GetProjectEntriesAsync(RuntimeGuid.ToString(), remServerProjectInfo.ProjectName));
            hostConfiguration.InstanceConfigs = entries;

            hostConfiguration.InstanceId = RuntimeGuid;

            hostConfiguration.PowerFailEnabled = ProcessParameters.PowerfailEnabled;

            // Add Runtime specific commands
            var serverDiagnose = new RaldeRen.RuntimeManagement.Diagnostics.ServerProjectDiagnosticsStub(ServerAdapter);

            runtimeStubs.Add(serverDiagnose);
            // Both diagnostic stubs are added before the adapter enters the project. The base host
            // initializes them on the channel after entry returns.
            runtimeStubs.Add(StubBuilder.CreateStub<IServerProjectDiagnosticsAsync>(ServerAdapter, RuntimeGuid.ToString()));

            await ServerAdapter.EnterProject(remServerProjectInfo.ProjectName, remServerProjectInfo.Directory).ConfigureAwait(false);
        }

        protected override Task ProjectAutostart(ClientInfo clientInfo, CancellationToken cancelRunning)
        {
            // The cancellation token is not passed on. The project is started with the
            // ShutdownOnClientDisconnect mode.
            return ServerAdapter.DiagnosticStartAsync(clientInfo, ProjectShutdownMode.ShutdownOnClientDisconnect);
        }

        protected override Task<bool> OnPingServerAsync()
        {
            return ServerAdapter.PingServerAsync();
        }

        protected override Task<RemServerRuntimeStatus> OnGetRuntimeStatusAsync()
        {
            return ServerAdapter.GetRuntimeStatusAsync();
        }

        private async Task<T> InvokeUsingProxy<TItf, T>(TItf serviceItf, Func<TItf, Task<T>> callerFunc)
        {
            try
            {
                if (!(serviceItf is INetCommandServiceClient serviceClient))
                    return await Task.FromResult(default(T));

                // connect with Admin/Svr
                var cancellationTokenSource = new CancellationTokenSource(Timeout.InfiniteTimeSpan);
                await serviceClient.InitializeAsync(this.ChannelClient, cancellationTokenSource.Token).ConfigureAwait(false);

                var result = await callerFunc(serviceItf);
                // Exit is skipped when the call throws, because control goes straight to the catch
                // block.
                serviceClient.Exit();
                return result;
            }
            catch
            {
                // if not found
                return default(T);
            }
        }

        public IHostConfiguration HostConfiguration => hostConfiguration;
    }

    public static class RuntimeHostCpsExtensions
    {
        public static RuntimeHost Configure(this RuntimeHostCps host, Action<IHostConfiguration> func= null)
        {
            // If no action is given, the host is returned unchanged.
            func?.Invoke(host.HostConfiguration);
            return host;
        }

        public static IComparer<T> GetComparer<T>(this IRuntimeHost host)
        {

            // Example: for T of double, a comparer registered in this host's configuration is used
            // first. If there is none, or the host is not a RuntimeHostCps, the static default
            // table is tried. Null is returned when neither table holds an IComparer<double> for
            // that type.
            if (host is RuntimeHostCps rhost)
                if (rhost.HostConfiguration is HostConfiguration hc)
                    if (hc.HistoricalDataComparer.TryGetValue(typeof(T), out var comp))
                        if (comp is IComparer<T> c)
                            return c;
            if (HostConfiguration.DefaultHistoricalDataComparer.TryGetValue(typeof(T), out var comp1))
                if (comp1 is IComparer<T> c)
                    return c;
            return null;
        }
    }

}
