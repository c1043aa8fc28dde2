/*
 * Hosts one registered project's runtime process: it builds a process manager through the subclass
 * factory, starts or shuts it down, and reports status to the ServerProjectManager. A start first
 * creates the manager, then waits on a task completion source that ChangeStatus completes when the
 * next status report arrives, so that report decides the start result. The process manager and
 * runtime id are shared state read under processManagerLock. The exit callback clears the manager,
 * which makes IsLoadedOrRunning false and lets a later start build a new one. Subclasses supply
 * the factory, the attach logic, the handling mode and the assembly directory update.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.ProcessManagement;
using RaldeRen.Xaml;

namespace RaldeRen.RuntimeManagement
{
    internal abstract class ProjectHostBase<TPM> : IProjectHost, IServerProjectRuntime
        where TPM : IProcessManager2
    {
        private readonly ConcurrentDictionary<int, TaskCompletionSource<RemServerRuntimeStatus>> startTaskCompletionSources
            = new();

        private readonly object processManagerLock = new();
        /// <summary>
        /// Start call that is still waiting for its first status report; ChangeStatus completes it
        /// and a newer start cancels it.
        /// </summary>
        private TaskCompletionSource<RemServerRuntimeStatus> NewestStartTaskCompletionSource;
        /// <summary>
        /// Set from the factory result or SetRuntimeInstanceGuid, cleared by DetachInstance; null
        /// means no runtime id.
        /// </summary>
        private Guid? runtimeInstanceGuid;

        private TPM processManager;
        /// <summary>
        /// Per-instance override of the configured handling; null falls back to the configuration.
        /// </summary>
        private RemServerManagerRuntimeHandling? runtimeHandling;

        protected ProjectHostBase(ServerProjectManager projectManager,
             RegisteredProjectSettings serverProjectConfig)
        {
            // Reloads the settings from the project file; a bad format or a missing file is caught
            // so that construction still succeeds.
            try
            {
                serverProjectConfig.RefreshFromProjectFileInfo();
            }
            catch (System.IO.InvalidDataException)
            {
                this.Status = RemServerRuntimeStatus.ProjectServerFileFormatUnexpected;
            }
            catch (System.NullReferenceException)
            {
                this.Status = RemServerRuntimeStatus.ProjectFileMissing;
            }

            this.ServerProjectManager = projectManager;
            Status = RemServerRuntimeStatus.Unloaded;
            this.Configuration = serverProjectConfig;
        }

        #region IProjectHost

        /// <summary>
        /// Resets the host to unloaded: no clients, no runtime id and no handling override.
        /// </summary>
        public virtual bool DetachInstance(Guid clientId)
        {
            this.runtimeHandling = null;
            Status = RemServerRuntimeStatus.Unloaded;
            ConnectedClients = 0;
            this.runtimeInstanceGuid = null;
            return true;
        }

        public virtual void ChangeStatus(RemServerProjectStatus status)
        {
            this.ConnectedClients = status.Clients;
            this.Status = status.Status;
            // TrySetResult does not throw if the waiter was already completed or cancelled;
            // clearing the field afterwards means later reports reach no start waiter.
            this.NewestStartTaskCompletionSource?.TrySetResult(status.Status);
            this.NewestStartTaskCompletionSource = null;
        }

        public void SetRuntimeHandling(RemServerManagerRuntimeHandling runtimeHandling)
        {
            this.runtimeHandling = runtimeHandling;
        }

        #endregion IProjectHost

        #region IServerProjectConfiguration

        public string VersionString => this.GetVersionString();

        protected virtual string GetVersionString()
        {
            // Builds major and two-digit minor, e.g. "3.7.1" gives 3 and 7, so "307", and "12.10"
            // gives "1210"; a non-numeric part makes Convert.ToInt32 throw.
            var tmpsplit = this.RuntimeVersion.Split('.');
            if (tmpsplit.Length < 2)
            {
                return "700";
            }

            var firstvalue = Convert.ToInt32(tmpsplit[0]);
            var secondvalue = Convert.ToInt32(tmpsplit[1]);

            return $"{firstvalue}{secondvalue:D2}";
        }

        public string ProjectKey => RegisteredProjectSettings.CreateKey(this.ProjectName, this.RuntimeVersion);

        protected ServerProjectManager ServerProjectManager { get; }

        protected TPM ProcessManager
        {
            get
            {
                lock (this.processManagerLock)
                {
                    return this.processManager;
                }
            }
        }

        public bool HasRuntimeId
        {
            get
            {
                lock (this.processManagerLock)
                {
                    return this.runtimeInstanceGuid != null;
                }
            }
        }

        public Guid RuntimeId
        {
            get
            {
                lock (this.processManagerLock)
                {
                    // Guid.Empty stands for no runtime id; HasRuntimeId tells it apart.
                    return this.runtimeInstanceGuid ?? Guid.Empty;
                }
            }
        }

        public RemServerRuntimeStatus Status { get; protected set; }

        public int ConnectedClients { get; protected set; }

        public DateTime StartTime { get; private set; }

        public string AbsolutProjectDirectory => ProjectDir;

        public ProjectFileModel.ProjectFileType ProjectFileType => Configuration.FileType;

        public ProjectShutdownMode ShutdownMode => Configuration.ShutdownMode;

        public bool AutostartEnabled => Configuration.AutostartEnabled;

        public RemServerManagerRuntimeHandling RuntimeHandling => this.GetRuntimeHandling();

        protected virtual RemServerManagerRuntimeHandling GetRuntimeHandling()
        {
            // An override from SetRuntimeHandling wins until DetachInstance clears it.
            return this.runtimeHandling ?? this.Configuration.RuntimeHandling;
        }

        public RegisteredProjectSettings Configuration { get; }

        public virtual string ProjectType => this.Configuration.ProjectType.ToString();

        [Obsolete("This Property is only used in Debug Scenarios. The other options will be removed")]
        public RemLoadServerRuntime LoadAs => this.Configuration.LoadAs;

        public bool IsLoadedOrRunning => this.OnGetIsLoadedOrRunning();

        protected virtual bool OnGetIsLoadedOrRunning()
        {
            // Without a process manager the host counts as not loaded, whatever Status says.
            if (this.ProcessManager == null)
            {
                return false;
            }

            return ServerRuntimeStatusExtensions.LoadSucceeded(this.Status);
        }

        public virtual string ProjectName => this.Configuration.ProjectName;

        public string RuntimeVersion => this.Configuration.RuntimeVersion;

        #endregion IServerProjectConfiguration

        #region IGetProcessStatus

        public RemClientInformation? InitialClient { get; protected set; }

        public string ProjectDir => this.Configuration.ProjectDirectory;

        public string InitialClientInfo
        {
            get
            {
                var initialClient = this.InitialClient;
                if (initialClient != null)
                {
                    // Gives "machine/project(version)" of the client that started the runtime, or
                    // an empty string when none was recorded.
                    return $"{initialClient.Value.MachineName}/{initialClient.Value.ProjectName}({initialClient.Value.Version})";
                }

                return string.Empty;
            }
        }

        #endregion IGetProcessStatus

        #region IServerProjectRuntime

        /// <summary>
        /// Stores the new manager, hooks its exit callback and status event, and adopts the runtime
        /// id if the factory returned one; every call hooks a fresh manager.
        /// </summary>
        protected async Task<TPM> InitializeProcessManagerAsync(string projectKey,
            bool projectStartOnUserSession = false, bool executingAutostart = false)
        {
            var ret = await this.CreateNewProcessManagerAsync(projectKey, projectStartOnUserSession, executingAutostart,
                this.ServerProjectManager.Settings)
                .ConfigureAwait(false);

            this.processManager = ret.Item1;
            this.OnUpdateAssemblyDirectory(ret.Item1);
            this.processManager.ProcessHasExit = this.RuntimeHost_ProcessHasExit;
            this.processManager.StatusChanged += this.ProcessManager_StatusChanged;
            if (ret.Item2.HasValue)
            {
                this.SetRuntimeInstanceGuid(ret.Item2.Value);
            }
            return ret.Item1;
        }

        /// <summary>
        /// Returns the new manager and, optionally, a runtime instance id known at creation.
        /// </summary>
        protected abstract Task<Tuple<TPM, Guid?>> CreateNewProcessManagerAsync(string projectKey,
            bool projectStartOnUserSession, bool executingAutostart,
            ServerManagerSettings settings);

        protected void SetRuntimeInstanceGuid(Guid guid)
        {
            lock (this.processManagerLock)
            {
                this.runtimeInstanceGuid = guid;
            }
        }

        public abstract ProjectHostHandling Handling { get; }

        public abstract bool AttachInstance(Guid runtimeId);

        public abstract Task<RemConfigEntry[]> GetRuntimeEntriesAsync(string[] keys);

        /// <summary>
        /// The process manager is cleared before the status change so IsLoadedOrRunning turns
        /// false; the change is told to the clients, for whom it is the end of the host.
        /// </summary>
        private void RuntimeHost_ProcessHasExit(int processId)
        {
            lock (this.processManagerLock)
            {
                this.processManager = default;
            }

            this.ServerProjectManager.ChangeServerProjectStatus(this, new RemServerProjectStatus
            {
                Clients = 0,
                Status = RemServerRuntimeStatus.ProjectHasExit,
            });
        }

        /// <summary>
        /// The manager is read once under the lock so that a concurrent exit callback cannot clear
        /// it halfway through this method.
        /// </summary>
        public async Task ShutdownRuntimeServerAsync(bool force)
        {
            TPM tmpProcessManager;
            lock (this.processManagerLock)
            {
                tmpProcessManager = this.processManager;
            }

            if (tmpProcessManager is null)
            {
                throw new InvalidOperationException($"{nameof(ShutdownRuntimeServerAsync)} was called when the runtime was not loaded / attached.");
            }

            // The runtime is given the configured shutdown time to exit; after it, the process is
            // ended.
            var timeout = await this.ServerProjectManager.GetConfigurationValueAsync(config => config.ShutdownProjectServerTimeout)
                .ConfigureAwait(false);
            // A forced shutdown gets only 1 ms before the process is ended.
            var processStatusTask = tmpProcessManager.ShutdownAsync(force ? TimeSpan.FromMilliseconds(1) : timeout);
            // Set after the shutdown request is issued and before its result is awaited.
            this.Status = RemServerRuntimeStatus.ShutdownInitialized;

            // Every result but an exit of the process, not just a timeout, is reported as
            // ShutdownTimeout.
            var remServerRuntimeStatus = await processStatusTask.ConfigureAwait(false) switch
            {
                ProcessStatus.Exited => RemServerRuntimeStatus.ShutdownSucessful,
                _ => RemServerRuntimeStatus.ShutdownTimeout,
            };
            // Also completes any start still waiting for a status.
            this.ChangeStatus(new RemServerProjectStatus
            {
                Clients = 0,
                Status = remServerRuntimeStatus
            });
        }

        public async Task<RemServerRuntimeStatus> StartRuntimeServerAsync(RemClientInformation client,
            bool projectStartOnUserSession, bool executingAutostart)
        {
            TPM tmpProcessManager;
            lock (this.processManagerLock)
            {
                tmpProcessManager = this.processManager;
            }

            // A running or starting manager makes this call return InProgress instead of starting
            // a second process.
            if (tmpProcessManager is not null)
            {
                return RemServerRuntimeStatus.InProgress;
            }

            this.InitialClient = client;
            // Local time, recorded before the manager exists.
            this.StartTime = DateTime.Now;
            var result = await this.InitializeProcessManagerAsync(
                this.ProjectKey, projectStartOnUserSession, executingAutostart);

            var remServerRuntimeStatus = await this.OnStartProcessManagerAsync()
                .ConfigureAwait(false);

            return remServerRuntimeStatus;
        }

        protected virtual async Task<RemServerRuntimeStatus> OnStartProcessManagerAsync()
        {
            try
            {
                // A start still waiting is cancelled, so its await throws and that call returns
                // ErrorDoesNotExist through the catch below.
                this.NewestStartTaskCompletionSource?.SetCanceled();
                var startTaskCompletionSource = new TaskCompletionSource<RemServerRuntimeStatus>();
                this.NewestStartTaskCompletionSource = startTaskCompletionSource;
                var timeout = await this.ServerProjectManager.GetConfigurationValueAsync(config => config.StartProjectServerTimeout)
                    .ConfigureAwait(false);
                // The token cancels the start after the configured start timeout.
                var processStatus = await this.ProcessManager.StartAsync(new CancellationTokenSource(timeout).Token)
                    .ConfigureAwait(false);
                // Any state but Running is reported to everyone as Timeout; ChangeStatus also
                // completes the waiter just created.
                if (processStatus != ProcessStatus.Running)
                {
                    this.ChangeStatus(new RemServerProjectStatus() { Clients = 0, Status = RemServerRuntimeStatus.Timeout });
                    return RemServerRuntimeStatus.Timeout;
                }

                // Has no timeout of its own: it waits for ChangeStatus or for a newer start to
                // cancel it.
                RemServerRuntimeStatus tmpProcessStatus = await startTaskCompletionSource.Task
                    .ConfigureAwait(false);
                return tmpProcessStatus;
            }
            catch (Exception)
            {
                return RemServerRuntimeStatus.ErrorDoesNotExist;
            }
        }

        public async Task<RemServerProjectStatus> EnterSafeStateAsync(PowerFailStatus powerFailStatus)
        {
            // Null is returned when the manager is absent, is not a runtime server process
            // manager, or has no power fail sender.
            var powerFailSender = (this.processManager as IRuntimeServerProcessManager)?.PowerFailSender;
            if (powerFailSender == null)
            {
                return null;
            }

            await powerFailSender.FireEventAsync(powerFailStatus).ConfigureAwait(false);
            return new RemServerProjectStatus { Status = RemServerRuntimeStatus.SafeStateEntered };
        }

        private void ProcessManager_StatusChanged(object sender, StatusChangedEventArgs e)
        {
            // Any process manager status change is passed on as a change of this whole host.
            this.ServerProjectManager.FireServerProjectChanged(this);
        }

        #endregion IServerProjectRuntime

        /// <summary>
        /// Lazily yields the manager's environment directories first, then the runtime version and
        /// project directory entries.
        /// </summary>
        protected IEnumerable<RemSpecialFolderValue> GetSpecialFolderValues()
        {
            foreach (var dir in this.ServerProjectManager.GetEnvironmentDirectories())
            {
                yield return dir;
            }

            yield return new RemSpecialFolderValue
            {
                SpecialFolder = Runtime.Shared.DirectoryUtil.SpecialFolder.RuntimeVersion,
                Value = this.RuntimeVersion
            };

            yield return new RemSpecialFolderValue
            {
                SpecialFolder = Runtime.Shared.DirectoryUtil.SpecialFolder.ProjectDir,
                Value = this.AbsolutProjectDirectory
            };
        }


        /// <summary>
        /// async void, so exceptions from the shutdown, such as not being loaded, are traced here
        /// and not passed to the caller.
        /// </summary>
        public async void ReleaseAppDomain()
        {
            try
            {
                await this.ShutdownRuntimeServerAsync(force: false)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ServerProjectManager.TraceSource.Write(ex);
            }
        }

        /// <summary>
        /// Clears the autostart flag on the current manager; with no manager it does nothing.
        /// </summary>
        public void Exit()
        {
            var pm = this.processManager;
            if (pm != null)
            {
                pm.IsFromAutoStart = false;
            }
        }

        protected abstract void OnUpdateAssemblyDirectory(TPM processManager);
    }
}
