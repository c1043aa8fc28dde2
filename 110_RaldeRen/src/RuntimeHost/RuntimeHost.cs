/*
 * Hosts one server runtime as a process. The constructor reads the command-line parameters and
 * creates a local channel client. InitAsync connects that client, has the derived class create a
 * ServerAdapter and enter the project, binds the adapter's interface stubs to the channel and
 * reports status to the runtime server manager. RunAsync calls InitAsync, InternalRunAsync and
 * Exit in that order, disposes, and ends the process with the code held in result. The run loop
 * pings once a second until the shared cancellation source is cancelled by Shutdown, which is
 * called on channel disconnect, adapter shutdown or disposal, and unhandled exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime;
using System.Diagnostics;
using RaldeRen.RuntimeManagement;
using System.Threading.Tasks;
using System.Threading;
using RaldeRen.Server;
using RaldeRen.NetCommands;
using RaldeRen.NetCommands.Extensions;
using RaldeRen.CFInteroperability;
using System.IO;

namespace RaldeRen.RuntimeHost
{
    /// <summary>
    /// Derived classes implement the hooks below; every hook after OnCreateServerAdapter runs with
    /// ServerAdapter already set and the channel connected.
    /// </summary>
    public abstract class RuntimeHost : IDisposable
    {
        private readonly IDebugProjectHelper debugHelper;

        /// <summary>
        /// Exit code passed to Environment.Exit: it stays 0 on a normal run, takes the HResult of
        /// an exception caught in RunAsync or in the unhandled-exception handler (-1 if that object
        /// is not an Exception), and becomes 1 if Dispose throws.
        /// </summary>
        private int result = 0;

        /// <summary>
        /// Called once in InitAsync, after OnInitAsync; the returned adapter is stored in
        /// ServerAdapter and used by all later hooks.
        /// </summary>
        protected abstract ServerAdapter OnCreateServerAdapter();

        /// <summary>
        /// An exception thrown here is reported to the runtime server manager by InitAsync and then
        /// rethrown, so RunAsync skips the run loop.
        /// </summary>
        protected abstract Task OnEnterProjectAsync(RemServerProjectInfo remServerProjectInfo);

        /// <summary>
        /// Awaited before the ping loop only when ProcessParameters.Autostart is set; it receives
        /// the token that Shutdown cancels.
        /// </summary>
        protected abstract Task ProjectAutostart(ClientInfo clientInfo, CancellationToken cancelRunning);

        /// <summary>
        /// Returning false ends the ping loop, after which RunAsync proceeds to Exit.
        /// </summary>
        protected abstract Task<bool> OnPingServerAsync();

        /// <summary>
        /// Queried twice in InitAsync: after a failed enter-project, to report the fault, and after
        /// the stubs are initialized, to choose the initial status.
        /// </summary>
        protected abstract Task<RemServerRuntimeStatus> OnGetRuntimeStatusAsync();

        protected ServerAdapter ServerAdapter { get; private set; }

        protected AsyncChannelClient ChannelClient { get; private set; }

        /// <summary>
        /// Set once in the constructor, initialized over the channel in InitAsync, and the target
        /// of every project status report.
        /// </summary>
        protected RuntimeServerManagerProxy RuntimeServerManager { get; }

        /// <remarks>only to establish internal visibility for other attributes</remarks>
        // omitting this produces the warning: "The type 'RaldeRen.RuntimeHost.RuntimeHost' is less accessible than the property 'RaldeRen.RuntimeHost.RuntimeHost.ChannelManagerClient'"
        public ChannelClient ChannelManagerClient
        {
            get { return ChannelClient; }
        }

        protected RuntimeProcessParameters ProcessParameters { get; }

        /// <summary>
        /// Id of this runtime's channel client, used as the key for all manager calls; Guid.Empty
        /// once Exit or Dispose has cleared ChannelClient, or while ClientInfo is missing.
        /// </summary>
        internal Guid RuntimeGuid 
        {
            get
            {
                if (ChannelClient != null && ChannelClient.ClientInfo != null)
                    return ChannelClient.ClientInfo.Id;
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Filled from the adapter in InitAsync, where each stub is bound to the channel; Exit
        /// calls Exit on each stub and then clears the list.
        /// </summary>
        protected readonly List<INetCommandClient> runtimeStubs = new List<INetCommandClient>();
        /// <summary>
        /// Shared stop signal: Shutdown cancels it, which interrupts the Task.Delay in the ping
        /// loop; it is also handed to ProjectAutostart.
        /// </summary>
        private readonly CancellationTokenSource cancelRunning = new CancellationTokenSource();

        internal RuntimeHost(string[] args)
        {
            // With a debugger attached and a first argument starting with --debug, args[1] is
            // taken as the debug project and the parameters are built from an empty list;
            // otherwise the parameters come from args and the helper is null.
            debugHelper = DebugProjectHelper.Create(args, out RuntimeProcessParameters processParams);
            ProcessParameters = processParams;

            // The guid is required because it becomes the channel client's id and therefore
            // RuntimeGuid.
            if (String.IsNullOrEmpty(ProcessParameters.Guid))
                throw new ArgumentException("Argument guid musst be set", "/guid");

            ChannelClient = new LocalChannelClient(ParseHelper.GuidParse(ProcessParameters.Guid), CommunicationSettings.Default, ProcessParameters.ProjectKey);
            RuntimeServerManager = new RuntimeServerManagerProxy();

            // Marks the project as errored with zero clients and cancels the run loop; failures in
            // those calls are ignored so that the exception's HResult is still stored.
            AppDomain.CurrentDomain.UnhandledException += (_, e) =>
            {
                var exception = e.ExceptionObject as Exception;

                Console.WriteLine($"Unhandled Exception: {exception}");
                try
                {
                    SetProjectStatus(0, RemServerRuntimeStatus.ServerRuntimeStatusError);
                    Shutdown();
                }
                catch
                {
                }
                result = exception?.HResult ?? -1;
            };
        }

        internal async Task InitAsync()
        {
            // The channel must be connected first, because debug registration, tracing and the
            // manager proxy all use it.
            await ChannelClient.ConnectAsync().ConfigureAwait(false);
            // Without a debug helper the null-conditional call yields null, and the coalesce
            // awaits a completed task instead.
            await (debugHelper?.SetDebugProjectAsync(ChannelClient) ?? Task.CompletedTask).ConfigureAwait(false);
            DebugTrace.Initialize(ProcessParameters.ProjectKey, ChannelClient);

            await RuntimeServerManager.InitializeAsync(ChannelClient, CancellationToken.None).ConfigureAwait(false);

            // Derived setup runs before the adapter exists, so anything it fetches is already set
            // when OnCreateServerAdapter runs.
            await OnInitAsync();

            ServerAdapter = OnCreateServerAdapter();
            
            // The manager must already list a project under this runtime's id; otherwise
            // initialization fails with the id and the expected project key in the message.
            var serverProjectInfo = RuntimeServerManager.GetServerProjectInfo(RuntimeGuid);
            if (serverProjectInfo == null)
                throw new ArgumentException($"No project is started with '{RuntimeGuid}' expected: {ProcessParameters.ProjectKey} ");

            // is there an enter-project-problem (because the server adapter has not enough rights) 
            // then we can't start up our runtime and send the faulted status back
            try
            {
                await OnEnterProjectAsync(serverProjectInfo).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // A cancelled enter is reported as ErrorUserAborted. Any other exception is traced
                // and reported with whatever status the adapter now gives. Both cases rethrow.
                RuntimeServerManager.SetProjectStatus(RuntimeGuid, new RemServerProjectStatus { Clients = 0, Status = RemServerRuntimeStatus.ServerRuntimeStatusErrorUserAborted });
                throw;
            }
            catch (Exception exc)
            {
                DebugTrace.Write(RuntimeTraceGroupNames.RuntimeAdapter, exc);
                var status = await OnGetRuntimeStatusAsync().ConfigureAwait(false);
                RuntimeServerManager.SetProjectStatus(RuntimeGuid, new RemServerProjectStatus { Clients = 0, Status = status });
                throw;
            }
            
            // Stubs are collected only after the project was entered, and each is bound to the
            // channel before any status is published.
            runtimeStubs.AddRange(ServerAdapter.GetInterfaceStubs());
            foreach (var runtimeStub in runtimeStubs)
            {
                runtimeStub.Initialize(ChannelClient);
            }

            var serverProjectStatus = await OnGetRuntimeStatusAsync().ConfigureAwait(false);
            // If the adapter's status counts as a loading error, that status is reported;
            // otherwise the project is reported as stopped with zero clients until the adapter
            // raises RuntimeStatusChanged.
            SetProjectStatus(0, serverProjectStatus.ErrorLoading() ? serverProjectStatus : RemServerRuntimeStatus.ServerRuntimeStatusStopped);
            RuntimeServerManager.SetRuntimeHandling(RuntimeGuid, ServerAdapter.Handling);

            // Handlers are attached last; a channel disconnect or an adapter shutdown or dispose
            // calls Shutdown, and Exit detaches them again.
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
            // remove client from adapter stubs
            ServerAdapter.ChannelClientLeft(e.Client.Id);
        }

        /// <summary>
        /// runs server to call with /c argument
        /// </summary>
        public async Task RunAsync()
        {
            // Any exception from init, run or exit is printed and its HResult becomes the exit
            // code; Dispose runs in every case.
            try
            {
                await InitAsync().ConfigureAwait(false);
                await InternalRunAsync().ConfigureAwait(false);
                Exit();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                result = e.HResult;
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

            // Environment.Exit terminates the process, so control never comes back to the caller
            // of RunAsync.
            Environment.Exit(result);
        }

        internal async Task InternalRunAsync()
        {
            if (ProcessParameters.Autostart)
            {
                await ProjectAutostart(ChannelClient.ClientInfo, cancelRunning.Token).ConfigureAwait(false);
            }

            // loop as long the project is alive, rundown the channel-connection after end-project-config dialog (or other intrusions)
            while (!cancelRunning.IsCancellationRequested)
            {
                try
                {
                    // Waits one second between pings. Cancellation by Shutdown surfaces here as an
                    // exception and ends the loop, as does a failed ping.
                    await Task.Delay(1000, cancelRunning.Token); // would throw System.Threading.Tasks.TaskCanceledException on cancelRunning
                    if (!await OnPingServerAsync().ConfigureAwait(false))
                        return;
                    // else remains active
                }
                catch (TaskCanceledException)
                {
                    return;
                }
                catch (OperationCanceledException)
                {
                    return;
                }

            }
        }

        /// <summary>
        /// disposes the object
        /// </summary>
        internal void Exit()
        {
            // Teardown order: channel handlers come off first, so that the disconnect below does
            // not call Shutdown. Then the stubs and the manager are exited and the project is
            // reported unregistered, with errors ignored so teardown continues. Finally the
            // adapter handlers are removed before Dispose, so any Disposed event it raises no
            // longer reaches Shutdown.
            ChannelClient.ClientDisconnected -= new EventHandler<ClientDisconnectedEventArgs>(ChannelClient_ClientDisconnected);
            ChannelClient.Disconnected -= new EventHandler<Communication.TransportChannels.TransportConnectionStateChangedEventArgs>(channelClient_Disconnected);
            try
            {
                foreach (var runtimeStub in runtimeStubs)
                {
                    runtimeStub.Exit();
                }
                // RuntimeGuid still resolves to the real id here because ChannelClient is cleared
                // only at the end of Exit.
                RuntimeServerManager.SetProjectStatus(RuntimeGuid, new RemServerProjectStatus { Status = RemServerRuntimeStatus.ServerRuntimeStatusUnregistered, Clients = 0 });
                RuntimeServerManager.Exit();
            }
            catch
            {
            }
            runtimeStubs.Clear();
            ServerAdapter.Disposed -= new EventHandler<EventArgs>(runtimeAdapter_Shutdown);
            ServerAdapter.ShutdownCompleted -= new EventHandler<EventArgs>(runtimeAdapter_Shutdown);
            ServerAdapter.RuntimeStatusChanged -= new EventHandler<RuntimeStatusEventArgs>(runtimeAdapter_RuntimeStatusChanged);
            ServerAdapter.Dispose();

            DebugTrace.Exit();

            ChannelClient.Disconnect();
            // Clearing ChannelClient makes the later Dispose skip the channel and makes
            // RuntimeGuid return Guid.Empty.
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
            // Does nothing when the manager reference is null.
            RuntimeServerManager?.SetProjectStatus(RuntimeGuid, new RemServerProjectStatus { Status = status, Clients = clientCount });
        }

        /// <summary>
        /// Each resource is released only if still present and is then nulled, so after Exit this
        /// only disposes an adapter that is not yet marked disposed.
        /// </summary>
        public void Dispose()
        {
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

        /// <summary>
        /// Only signals the stop; the actual teardown happens in RunAsync once the ping loop
        /// returns. Exceptions from Cancel are ignored.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                cancelRunning.Cancel();
            }
            catch
            { }
        }
    }

    /// <summary>
    /// Used only when the process runs under a debugger with --debug. It registers the named
    /// project as a debug project before InitAsync looks the project up.
    /// </summary>
    class DebugProjectHelper : IDebugProjectHelper
    {
        private readonly string debugProject;

        public static IDebugProjectHelper Create(string[] args, out RuntimeProcessParameters processParameters)
        {
            // Example: args {"--debug", "Plant"} with a debugger attached give a helper for
            // project Plant and empty parameters; the same args without a debugger are parsed as
            // ordinary parameters.
            if (Debugger.IsAttached && args.FirstOrDefault()?.StartsWith("--debug") == true)
            {
                var debugProjectHelper = new DebugProjectHelper(args[1]);
                processParameters = new RuntimeProcessParameters(Array.Empty<string>());
                return debugProjectHelper;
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
            // The debugger is checked again at call time, so registration is skipped if it was
            // detached in between.
            if (Debugger.IsAttached && debugProject != null)
            {
                var registrationResult = await channelClient.SaveInvokeOnConnectionAsync<IProjectRegistration, RegisterProjectSuccess>(pr =>
                {
                    // Gets the project configuration for this runtime version and registers it as
                    // a debug project with autostart off, copying the name, version and shutdown
                    // mode.
                    var configuration = pr.GetProjectConfiguration(debugProject, VVersionInfo.RuntimeVersion);
                    var remProjectRegistration = new RemProjectRegistration
                    {
                        ProjectName = configuration.ProjectName,
                        RuntimeVersion = configuration.RuntimeVersion,
                        LoadAs = RemLoadServerRuntime.DebugProject,
                        AutostartEnabled = false,
                        ShutdownMode = configuration.ShutdownMode
                    };
                    return Task.FromResult(pr.RegisterProject(remProjectRegistration));
                });

                // A new registration and an existing one both count as success; any other result
                // aborts InitAsync.
                if (registrationResult != RegisterProjectSuccess.Succeeded && registrationResult != RegisterProjectSuccess.AlreadyRegistered)
                {
                    throw new InvalidOperationException($"Debug project '{debugProject}' is not registered.");
                }
            }
        }
    }
}
