/*
 * Hosts a server runtime process. It connects a local channel client and initializes the runtime
 * server manager proxy. It then lets a subclass create its ServerAdapter and enter the project,
 * and pings the server once a second until shutdown is requested. RunAsync runs InitAsync,
 * InternalRunAsync, Exit and Dispose in that order, then ends the process with the exit code held
 * in the result field. Shutdown only cancels a shared token, so a channel disconnect, an adapter
 * shutdown event or an unhandled exception all end the run loop the same way. When a debugger is
 * attached, a helper can first register a debug project.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.CFInteroperability;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;
using RaldeRen.NetCommands.Extensions;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.RuntimeManagement;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.RuntimeHost
{
    public abstract class RuntimeHost :IDisposable
    {
        /// <summary>
        /// Cancelled by Shutdown. The polling loop in InternalRunAsync and the autostart call both
        /// receive this token.
        /// </summary>
        private readonly CancellationTokenSource cancelRunning = new CancellationTokenSource();
        private readonly IDebugProjectHelper debugHelper;
        protected abstract ServerAdapter OnCreateServerAdapter();
        protected abstract Task OnEnterProjectAsync(RemServerProjectInfo remServerProjectInfo);
        protected abstract Task ProjectAutostart(ClientInfo clientInfo, CancellationToken cancelRunning);
        protected abstract Task<bool> OnPingServerAsync();
        protected abstract Task<RemServerRuntimeStatus> OnGetRuntimeStatusAsync();

        protected ServerAdapter ServerAdapter { get; private set; }
        protected AsyncChannelClient ChannelClient { get; private set; }
        protected RuntimeServerManagerProxy RuntimeServerManager { get; }
        public ChannelClient ChannelManagerClient=>ChannelClient;

        protected RuntimeProcessParameters ProcessParameters { get; }

        /// <summary>
        /// Falls back to Guid.Empty when ChannelClient or its ClientInfo is null, as happens after
        /// Exit or Dispose set ChannelClient to null.
        /// </summary>
        internal Guid RuntimeGuid => ChannelClient?.ClientInfo?.Id ?? Guid.Empty;
        /// <summary>
        /// Filled by the subclass during project entry and then from the adapter. The stubs are
        /// initialized on the channel, and Exit exits and clears them.
        /// </summary>
        protected readonly List<INetCommandClient> runtimeStubs = new List<INetCommandClient>();

        internal RuntimeHost(string[] args)
        {
            debugHelper = DebugProjectHelper.Create(args, out var parameters);
            ProcessParameters = parameters;
            // The GUID is required because it becomes the channel client's identity, and InitAsync
            // looks up the project under it.
            if (string.IsNullOrEmpty(ProcessParameters.Guid))
                throw new ArgumentException("Argument guid musst be set", "/guid");

            ChannelClient = new LocalChannelClient(ParseHelper.GuidParse(ProcessParameters.Guid), CommunicationSettings.Default, ProcessParameters.ProjectKey);
            RuntimeServerManager = new RuntimeServerManagerProxy();

            // On an unhandled exception, the status is reported as ErrorOnStarting and the run
            // loop is cancelled. Failures inside that step are swallowed, and the exception's
            // HResult, or -1, becomes the exit code.
            AppDomain.CurrentDomain.UnhandledException += (o, e) =>
            {
                var exception = e.ExceptionObject as Exception;
                Console.WriteLine($"Unhandled Exception: {exception}");
                try
                {
                    SetProjectStatus(0, RemServerRuntimeStatus.ErrorOnStarting);
                    Shutdown();
                }
                catch { }

                result = exception?.HResult ?? -1;
            };
        }

        internal async Task InitAsync()
        {
            await ChannelClient.ConnectAsync().ConfigureAwait(false);

            // Without a debug helper, this awaits an already completed task and does nothing.
            await (debugHelper?.SetDebugProjectAsync(ChannelClient) ?? Task.CompletedTask).ConfigureAwait(false);
            // Initialize internal DebugTrace to get diagnostic data between register and enter
            DebugTrace.Initialize(ProcessParameters.ProjectKey, ChannelClient);

            await RuntimeServerManager.InitializeAsync(ChannelClient, CancellationToken.None).ConfigureAwait(false);

            await OnInitAsync();

            // Created after OnInitAsync and before project entry, because OnEnterProjectAsync uses
            // ServerAdapter.
            ServerAdapter = OnCreateServerAdapter();

            var projectInfo = RuntimeServerManager.GetServerProjectInfo(RuntimeGuid);
            // The manager must already know a project started under this host's GUID, or start-up
            // fails here.
            if (projectInfo == null)
                throw new ArgumentException($"No project is started with '{RuntimeGuid}' expected: {ProcessParameters.ProjectKey} ");

            try
            {
                await OnEnterProjectAsync(projectInfo).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // A cancelled entry is reported as OnExit with no clients before rethrowing. Any
                // other failure is traced and reported with the status the subclass returns
                // afterwards.
                RuntimeServerManager.SetProjectStatus(RuntimeGuid, new RemServerProjectStatus{Clients = 0, Status = RemServerRuntimeStatus.OnExit});
                throw;
            }
            catch (Exception ex)
            {
                DebugTrace.Write(RuntimeTraceGroupNames.RuntimeAdapter, ex);
                var status = await OnGetRuntimeStatusAsync().ConfigureAwait(false);
                RuntimeServerManager.SetProjectStatus(RuntimeGuid, new RemServerProjectStatus{Clients = 0, Status = status});
                throw;
            }

            // Added after entry, so stubs the subclass added during OnEnterProjectAsync come first
            // and are initialized together with the adapter's stubs.
            runtimeStubs.AddRange(ServerAdapter.GetInterfaceStubs());

            foreach (var runtimeStub in runtimeStubs)
                runtimeStub.Initialize(ChannelClient);

            var runtimeStatus = await OnGetRuntimeStatusAsync().ConfigureAwait(false);
            // Example: if the subclass reports a status for which ErrorLoading is true, that
            // status is published. Otherwise Running is published. Either way the client count is
            // 0.
            SetProjectStatus(0, runtimeStatus.ErrorLoading()? runtimeStatus : RemServerRuntimeStatus.Running);
            RuntimeServerManager.SetRuntimeHandling(RuntimeGuid, ServerAdapter.Handling);

            // Handlers are attached only after entry has succeeded, so a disconnect or adapter
            // shutdown during initialization does not cancel the run loop. Exit removes them
            // again.
            ChannelClient.Disconnected += channelClient_Disconnected;
            ChannelClient.ClientDisconnected += ChannelClient_ClientDisconnected;

            ServerAdapter.Disposed += runtimeAdapter_Shutdown;
            ServerAdapter.ShutdownCompleted += runtimeAdapter_Shutdown;
            ServerAdapter.RuntimeStatusChanged += runtimeAdapter_RuntimeStatusChanged;
        }
     
        protected virtual Task OnInitAsync()
        {
            return Task.CompletedTask;
        }

        private void ChannelClient_ClientDisconnected(object sender, ClientDisconnectedEventArgs e)
        {
            ServerAdapter.ChannelClientLeft(e.Client.Id);
        }

        /// <summary>
        /// Exit code passed to Environment.Exit: 0 after a normal run, the HResult of a caught or
        /// unhandled exception, or 1 if Dispose throws.
        /// </summary>
        private int result;
        public async Task RunAsync()
        {
            try
            {
                await InitAsync().ConfigureAwait(false);
                await InternalRunAsync().ConfigureAwait(false);
                // Exit runs only when the run loop returns normally. If an exception is thrown,
                // Exit is skipped and only Dispose releases resources.
                Exit();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                result = ex.HResult;
            }
            finally
            {
                try
                {
                    Dispose();
                }
                catch
                {
                    result = 1;
                }
            }
            // The process always terminates here after Dispose, so RunAsync never returns to its
            // caller.
            Environment.Exit(result);
        }
        internal async Task InternalRunAsync()
        {
            if (ProcessParameters.Autostart)
            {
                // start project
                await ProjectAutostart(ChannelClient.ClientInfo, cancelRunning.Token).ConfigureAwait(false);
            }

            // monitor Engine and wait for Shutdown
            while (!cancelRunning.IsCancellationRequested)
            {
                try
                {
                    // Shutdown cancels the delay, which ends the loop without waiting the full
                    // second. A false ping result also ends the loop.
                    await Task.Delay(1000, cancelRunning.Token);
                    if (!await OnPingServerAsync().ConfigureAwait(false))
                        break;
                }
                catch (TaskCanceledException)
                {
                    break;
                }
                catch (OperationCanceledException)
                {
                    break;
                }
            }
        }

        internal void Exit()
        {
            ChannelClient.ClientDisconnected -= ChannelClient_ClientDisconnected;
            ChannelClient.Disconnected -= channelClient_Disconnected;
            try
            {
                foreach (var runtimeStub in runtimeStubs)
                    runtimeStub.Exit();

                RuntimeServerManager.SetProjectStatus(RuntimeGuid, new RemServerProjectStatus{Status = RemServerRuntimeStatus.Offline, Clients = 0});
                RuntimeServerManager.Exit();
            }
            catch
            {
                // ignored 
            }
            // Cleared after the try block, so the list is emptied even when a stub's Exit throws.
            runtimeStubs.Clear();

            ServerAdapter.Disposed -= runtimeAdapter_Shutdown;
            ServerAdapter.ShutdownCompleted -= runtimeAdapter_Shutdown;
            ServerAdapter.RuntimeStatusChanged -= runtimeAdapter_RuntimeStatusChanged;
            ServerAdapter.Dispose();

            DebugTrace.Exit();

            ChannelClient.Disconnect();
            // Setting the client to null makes the later Dispose skip a second disconnect, and
            // turns RuntimeGuid back to Guid.Empty.
            ChannelClient = null;
        }

        private void runtimeAdapter_RuntimeStatusChanged(object sender, RuntimeStatusEventArgs e)
        {
            SetProjectStatus(e.ClientCount, e.Status);
        }

        private void channelClient_Disconnected(object sender, Communication.TransportChannels.TransportConnectionStateChangedEventArgs e)
        {
            Shutdown();
        }
        private void runtimeAdapter_Shutdown(object sender, EventArgs e)
        {
            Shutdown();
        }

        internal void SetProjectStatus(int clientCount, RemServerRuntimeStatus status)
        {
            RuntimeServerManager?.SetProjectStatus(RuntimeGuid, new RemServerProjectStatus
            {
                Status = status,
                Clients = clientCount
            });
        }

        public void Dispose()
        {
            // Each resource is released only if it is still present, so calling Dispose after Exit
            // neither disconnects the channel twice nor disposes the adapter again.
            if (ChannelClient != null)
            {
                ChannelClient.Disconnect();
                ChannelClient = null;
            }

            if (ServerAdapter != null)
            {
                if (!ServerAdapter.IsDisposed)
                    ServerAdapter.Dispose();
                ServerAdapter = null;
            }
        }
        public void Shutdown()
        {
            try
            {
                // Exceptions from Cancel are swallowed, so the event handlers and the
                // unhandled-exception handler that call Shutdown do not throw.
                cancelRunning.Cancel();
            }
            catch { }
        }
    }

    /// <summary>
    /// Registers a project named on the command line as a debug project, before the host looks that
    /// project up.
    /// </summary>
    class DebugProjectHelper : IDebugProjectHelper
    {
        readonly string debugProject;
        public static IDebugProjectHelper Create(string[] args, out RuntimeProcessParameters processParameters)
        {
            // Example: with a debugger attached and the arguments "--debug" and a project name, a
            // helper is created for that project and the process parameters are built from an
            // empty array. In any other case, all arguments are parsed and no helper is returned.
            if (Debugger.IsAttached && args.FirstOrDefault()?.StartsWith("--debug") == true)
            {
                var helper = new DebugProjectHelper(args[1]);
                processParameters = new RuntimeProcessParameters(Array.Empty<string>());
                return helper;
            }

            processParameters = new RuntimeProcessParameters(args);
            return null;
        }
   
        public DebugProjectHelper(string debugProject)
        {
            this.debugProject = debugProject;
        }
        
        public async Task SetDebugProjectAsync(AsyncChannelClient channelClient)
        {
            if (Debugger.IsAttached && debugProject != null)
            {
                // Fetches the project's configuration for the runtime version constant, then
                // registers it again as a debug project with autostart disabled, keeping its name,
                // runtime version and shutdown mode.
                var result = await channelClient.SaveInvokeOnConnectionAsync<IProjectRegistration, RegisterProjectSuccess>(pr =>
                {
                    var config = pr.GetProjectConfiguration(this.debugProject, VVersionInfo.RuntimeVersion);
                    var pReg = new RemProjectRegistration
                    {
                        ProjectName = config.ProjectName,
                        RuntimeVersion = config.RuntimeVersion,
                        LoadAs = RemLoadServerRuntime.DebugProject,
                        AutostartEnabled = false,
                        ShutdownMode = config.ShutdownMode
                    };
                    return Task.FromResult(pr.RegisterProject(pReg));
                }).ConfigureAwait(false);

                // A new registration and a changed registration are both accepted. Any other
                // result stops start-up.
                if (result != RegisterProjectSuccess.Succeeded && result != RegisterProjectSuccess.RegistrationChanged)
                {
                    throw new InvalidOperationException($"Debug project '{this.debugProject}' is not registered.");
                }
            }
        }
    }
}
