/*
 * Standard runtime host: it creates a ServerAdapter bound to this host and maps each base-class
 * hook onto a synchronous adapter call wrapped in a completed task. During init it fetches the
 * environment directories through a temporary configuration proxy on the connected channel. It
 * also lets callers post a named event through the adapter's stub by reflection.
 */
using System;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;
using RaldeRen.NetCommands;
using RaldeRen.Runtime;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.RuntimeHost
{
    /// <summary>
    /// Host for RaldeRen Server runtime in standard runtime
    /// </summary>
    public class RuntimeHostStd : RuntimeHost, IRuntimeHost
    {
        #region types & constants

        private const int _EnterProjectTimeout = 20000;

        #endregion types & constants

        #region construction & destruction

        public static RuntimeHost Create(string[] args)
        {
            return new RuntimeHostStd(args);
        }

        internal RuntimeHostStd(string[] args)
            : base(args)
        { }

        #endregion construction & destruction


        #region RuntimeHost
        protected override ServerAdapter OnCreateServerAdapter()
        {
            return new ServerAdapter(this);
        }

        /// <summary>
        /// Runs before the adapter is created; if the proxy call fails, EnvironmentDirectories
        /// stays null because InvokeUsingProxy returns default.
        /// </summary>
        protected override async Task OnInitAsync()
        {
            EnvironmentDirectories = await InvokeUsingProxy(new ServerManagerConfigurationProxy(), server => Task.FromResult(server.GetEnvironmentDirectories()));
        }

        #endregion RuntimeHost

        public RemSpecialFolderValue[] EnvironmentDirectories { get; private set; }

        /// <summary>
        /// Binds the proxy to the host's channel, runs the call and then exits the proxy. If the
        /// proxy is not an INetCommandServiceClient, or any step throws, default(T) is returned
        /// instead of an exception.
        /// </summary>
        private async Task<T> InvokeUsingProxy<TItf, T>(TItf serviceItf, Func<TItf, Task<T>> callerFunc)
        {
            try
            {
                if (!(serviceItf is INetCommandServiceClient serviceClient))
                    return await Task.FromResult(default(T));

                var cancellationTokenSource = new CancellationTokenSource(Timeout.InfiniteTimeSpan);
                await serviceClient.InitializeAsync(ChannelClient, cancellationTokenSource.Token).ConfigureAwait(false);
                var result = await callerFunc(serviceItf);
                serviceClient.Exit();
                return result;
            }
            catch
            { }
            return default(T);
        }

        public bool PostServerAdapterNetCommandEvent(string eventName, Guid clientId, EventArgs args)
        {
            // Looks up a non-public instance method named PostNetCommandEvent on the stub's
            // runtime type. The result is false if the stub or the method is missing, or if the
            // call returns anything but a bool.
            var invoker = ServerAdapter.ServerAdapterStub?.GetType().GetMethod("PostNetCommandEvent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var invokeResult = invoker?.Invoke(ServerAdapter.ServerAdapterStub, new object[] { eventName, clientId, args });

            if (invokeResult is bool b)
                return b;
            return false;
        }

        protected override Task OnEnterProjectAsync(RemServerProjectInfo remServerProjectInfo)
        {
            // EnterProject is called synchronously, so its exceptions are thrown before any task
            // exists and still reach the catch blocks in InitAsync.
            ServerAdapter.EnterProject(remServerProjectInfo.ProjectName, remServerProjectInfo.Directory, _EnterProjectTimeout);
            return Task.CompletedTask;
        }

        protected override Task ProjectAutostart(ClientInfo clientInfo, CancellationToken cancelRunning)
        {
            // Autostart runs a diagnostic start that shuts down after the last client goes
            // offline; the cancellation token is not passed on to it.
            var diagnosticStartTask = ServerAdapter.DiagnosticStartAsync(clientInfo, ProjectShutdownMode.ShutDownAfterLastClientOffline);

            return diagnosticStartTask;
        }

        protected override Task<bool> OnPingServerAsync()
        {
            return Task.FromResult(ServerAdapter.PingServer());
        }

        protected override Task<RemServerRuntimeStatus> OnGetRuntimeStatusAsync()
        {
            return Task.FromResult(ServerAdapter.RuntimeStatus);
        }
    }
}
