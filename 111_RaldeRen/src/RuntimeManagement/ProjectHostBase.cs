using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.PInvoke;
using RaldeRen.ProcessManagement;
using RaldeRen.Shared;
using RaldeRen.Xaml;

namespace RaldeRen.RuntimeManagement
{
    /// <summary>
    /// Hosts one registered project. It owns the process manager for the runtime, the current
    /// status and client count, and the pending start result.
    /// </summary>
    internal abstract class ProjectHostBase<TPM> : IProjectHost, IServerProjectRuntime
        where TPM : IProcessManager2
    {
        private readonly ConcurrentDictionary<int, TaskCompletionSource<RemServerRuntimeStatus>> startTaskCompletionSources
            = new();

        private readonly object processManagerLock = new();
        private TaskCompletionSource<RemServerRuntimeStatus> NewestStartTaskCompletionSource;
        private Guid? runtimeInstanceGuid;

        private TPM processManager;
        private RemServerManagerRuntimeHandling? runtimeHandling;

        protected ProjectHostBase(ServerProjectManager projectManager,
             RegisteredProjectSettings serverProjectConfig)
        {
            try
            {
                // A failure here only records a status, but line 65 then overwrites it with None,
                // so the status set in these handlers does not survive construction.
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
            Status = RemServerRuntimeStatus.None;
            this.Configuration = serverProjectConfig;
        }

        #region IProjectHost

        /// <summary>
        /// Clears every link to the attached runtime and always reports success, whatever clientId
        /// is passed.
        /// </summary>
        public virtual bool DetachInstance(Guid clientId)
        {
            this.runtimeHandling = null;
            Status = RemServerRuntimeStatus.None;
            ConnectedClients = 0;
            this.runtimeInstanceGuid = null;
            return true;
        }

        /// <summary>
        /// Completes a pending start wait with the reported status. The source is cleared
        /// afterwards, so only the first status after a start resolves it.
        /// </summary>
        public virtual void ChangeStatus(RemServerProjectStatus status)
        {
            this.ConnectedClients = status.Clients;
            this.Status = status.Status;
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
            // Turns "major.minor..." into major followed by a two-digit minor, e.g. "7.3.1" gives
            // "703". Input with no dot gives "700", and a non-numeric part throws FormatException.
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
                    return this.runtimeInstanceGuid ?? Guid.Empty;
                }
            }
        }

        public RemServerRuntimeStatus Status { get; protected set; }

        public int ConnectedClients { get; protected set; }

        public string AbsolutProjectDirectory => ProjectDir;

        public ProjectFileModel.ProjectFileType ProjectFileType => Configuration.FileType;

        public ProjectShutdownMode ShutdownMode => Configuration.ShutdownMode;

        public bool AutostartEnabled => Configuration.AutostartEnabled;

        public RemServerManagerRuntimeHandling RuntimeHandling => this.GetRuntimeHandling();

        protected virtual RemServerManagerRuntimeHandling GetRuntimeHandling()
        {
            // An override set through SetRuntimeHandling wins over the registered configuration
            // until DetachInstance clears it.
            return this.runtimeHandling ?? this.Configuration.RuntimeHandling;
        }

        public RegisteredProjectSettings Configuration { get; }

        public virtual string ProjectType => this.Configuration.ProjectType.ToString();

        [Obsolete("This Property is only used in Debug Scenarios. The other options will be removed")]
        public RemLoadServerRuntime LoadAs => this.Configuration.LoadAs;

        public bool IsLoadedOrRunning => this.OnGetIsLoadedOrRunning();

        /// <summary>
        /// Loaded or running needs both a live process manager and a status that counts as a
        /// successful load.
        /// </summary>
        protected virtual bool OnGetIsLoadedOrRunning()
        {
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
                    // Formats as "machine/project(version)"; it is empty while no initial client
                    // is recorded.
                    return $"{initialClient.Value.MachineName}/{initialClient.Value.ProjectName}({initialClient.Value.Version})";
                }

                return string.Empty;
            }
        }

        #endregion IGetProcessStatus

        #region IServerProjectRuntime

        /// <summary>
        /// Stores the new process manager and, when the factory returns one, the runtime instance
        /// id.
        /// </summary>
        protected async Task<TPM> InitializeProcessManagerAsync(string projectKey,
            bool projectStartOnUserSession, bool executingAutostart)
        {
            var ret = await this.CreateNewProcessManagerAsync(projectKey, projectStartOnUserSession, executingAutostart,
                this.ServerProjectManager.Configuration.ServerManager)
                .ConfigureAwait(false);

            this.processManager = ret.Item1;
            if (ret.Item2.HasValue)
            {
                this.SetRuntimeInstanceGuid(ret.Item2.Value);
            }
            return ret.Item1;
        }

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
        /// The exit status is looked up by the initial client's instance id, falling back to the
        /// runtime's own id. A synthetic initial client is reported only when those ids differ, and
        /// the process manager is cleared before the status change so IsLoadedOrRunning turns
        /// false.
        /// </summary>
        private async void RuntimeHost_ProcessHasExit(int processId)
        {
            RemClientInformation? tmpInitialClientInfo = null;

            var tmpStatus = await this.ProcessManager.StatusHistory.GetLastStatusExitInfoOfAsync(
                                      this.InitialClient?.InstanceId ?? this.ProcessManager.RuntimeInstanceId);
            if (tmpStatus != null && this.InitialClient?.InstanceId != this.ProcessManager.RuntimeInstanceId)
            {
                tmpInitialClientInfo = new RemClientInformation
                {
                    InstanceId = this.ProcessManager.RuntimeInstanceId,
                    MachineName = tmpStatus.InitialClientInfo
                };
            }

            lock (this.processManagerLock)
            {
                this.processManager = default;
            }

            this.ChangeStatus(new RemServerProjectStatus
            {
                Clients = 0,
                Status = RemServerRuntimeStatus.ProjectHasExit,
                InitialClient = tmpInitialClientInfo,
                ExitCode = tmpStatus?.ExitCode ?? ExitCode.Unknown,
                ExitDetails = tmpStatus?.ExitDetails ?? ExitDetails.Unknown,
            });
        }

        public async Task ShutdownRuntimeServerAsync(bool force)
        {
            // Kept alive for the whole shutdown and released when the method returns.
            using var token = new Threading.SemaphoreGlobalDispose();
            TPM tmpProcessManager;
            lock (this.processManagerLock)
            {
                tmpProcessManager = this.processManager;
            }

            if (tmpProcessManager is null)
            {
                throw new RaldeRen.Exceptions.InvalidTaskOperationException($"{nameof(ShutdownRuntimeServerAsync)} was called when the runtime was not loaded / attached.");
            }

            // Uses the largest shutdown timeout over all project settings, or the configuration
            // default when there are none.
            var timeout = this.ServerProjectManager.Configuration.ProjectSettings.Select(cfg => cfg.ShutdownProjectServerTimeout)
                .DefaultIfEmpty(new ServerManagerConfiguration().ShutdownProjectServerTimeout).Max();
            var processStatusTask = tmpProcessManager.CloseAndWaitForResponseAsync(machineName: Settings.Settings.MachineName, force,
                this.ProjectName, Options.RuntimeServerCallOptions.Default with { Timeout = timeout });
            // Set only after the close request has been issued, and replaced by the final status
            // once the response arrives.
            this.Status = RemServerRuntimeStatus.ShutdownInitialized;

            // Every result that is not Success, not just Timeout, is reported as ShutdownTimeout.
            var remServerRuntimeStatus = (await processStatusTask.ConfigureAwait(false)).Status switch
            {
                PmResultCode.Success => RemServerRuntimeStatus.ShutdownSucessful,
                PmResultCode.Timeout => RemServerRuntimeStatus.ShutdownTimeout,
                _ => RemServerRuntimeStatus.ShutdownTimeout,
            };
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

            // A start while a process manager already exists does nothing and reports InProgress.
            if (tmpProcessManager is not null)
            {
                return RemServerRuntimeStatus.InProgress;
            }

            this.InitialClient = client;
            var result = await this.InitializeProcessManagerAsync(
                this.ProjectKey, projectStartOnUserSession, executingAutostart);

            var remServerRuntimeStatus = await this.OnStartProcessManagerAsync()
                .ConfigureAwait(false);

            return remServerRuntimeStatus;
        }

        protected virtual async Task<RemServerRuntimeStatus> OnStartProcessManagerAsync()
        {
            SystemCall.SetForegroundWindow(ExitHandler.HandleValueOfWindow);

            try
            {
                // A start that is still waiting is cancelled, so its awaiter sees cancellation
                // instead of hanging.
                this.NewestStartTaskCompletionSource?.SetCanceled();
                var startTaskCompletionSource = new TaskCompletionSource<RemServerRuntimeStatus>();
                this.NewestStartTaskCompletionSource = startTaskCompletionSource;
                var timeout = this.ServerProjectManager.Configuration.ProjectSettings.Select(cfg => cfg.StartProjectServerTimeout)
                    .DefaultIfEmpty(new ServerManagerConfiguration().StartProjectServerTimeout).Max();
                // The wait is set up before Start so the ProcessStarted notification cannot be
                // missed.
                var processStatusTask = this.ProcessManager.WaitForStatusAsync(ProcessManagement.Status.ProcessStarted, timeout);
                this.ProcessManager.Start();
                var processStatus = await processStatusTask
                    .ConfigureAwait(false);
                if (processStatus.Status != PmResultCode.Success)
                {
                    this.ChangeStatus(new RemServerProjectStatus() { Clients = 0, Status = RemServerRuntimeStatus.Timeout });
                    return RemServerRuntimeStatus.Timeout;
                }

                // After the process has started, the call waits until ChangeStatus delivers the
                // runtime's first reported status.
                RemServerRuntimeStatus tmpProcessStatus = await startTaskCompletionSource.Task
                    .ConfigureAwait(false);
                return tmpProcessStatus;
            }
            catch (Exception)
            {
                return RemServerRuntimeStatus.ProjectWasNotFound;
            }
        }

        public async Task<RemServerProjectStatus> EnterSafeStateAsync(PowerFailStatus powerFailStatus)
        {
            // Returns null when there is no runtime, or when the runtime process manager has no
            // power-fail sender.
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
            this.ServerProjectManager.FireServerProjectChanged(this);
        }

        #endregion IServerProjectRuntime

        protected IEnumerable<RemSpecialFolderValue> GetSpecialFolderValues()
        {
            foreach (var dir in this.ServerProjectManager.GetEnvironmentDirectories())
            {
                yield return dir;
            }

            yield return new RemSpecialFolderValue
            {
                SpecialFolder = Runtime.Shared.DirectoryUtil.SpecialFolder.VersionPath,
                Value = this.RuntimeVersion
            };

            yield return new RemSpecialFolderValue
            {
                SpecialFolder = Runtime.Shared.DirectoryUtil.SpecialFolder.ProjectFilePath,
                Value = this.AbsolutProjectDirectory
            };
        }


        /// <summary>
        /// async void, so exceptions from the shutdown, such as not being loaded, are not observed
        /// by the caller.
        /// </summary>
        public async void ReleaseAppDomain()
        {
            await this.ShutdownRuntimeServerAsync(force: false)
                .ConfigureAwait(false);
        }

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
