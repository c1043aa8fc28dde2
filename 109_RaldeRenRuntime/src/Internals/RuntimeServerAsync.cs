/*
 * Provides the shared lifecycle of a runtime server module: a host calls CreateAsync,
 * InitializeAsync, ActivateAsync, DeactivateAsync and ExitAsync, and each one stores the result of
 * a protected hook in one status field and reports it with the server name. CreateAsync must run
 * first, since it supplies the object service, project file and system configuration that
 * InitializeAsync and the hooks read. InitializeAsync also creates the localization service and
 * runs OnCreatedAsync; a failure there marks the server fatally failed without calling
 * OnInitAsync. Subclasses supply creation, initialization and exit, and may override activation,
 * deactivation and naming.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.RuntimeFile;
using RaldeRen.Runtime.Shared;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime.Internals
{
    public abstract class RuntimeServerAsync<TSystem, TEnum> : IServerModule, IServerInfo
        where TSystem : SystemBase
        where TEnum : IConvertible
    {
        #region Constructor

        /// <summary>
        /// Name, description and version are fixed here, so the OnGet fallbacks run only when a
        /// null name or description is passed; version must not be null, since its text is taken
        /// here.
        /// </summary>
        protected RuntimeServerAsync(string serverName, string description, Version version, bool needsSystemConfig = true)
        {
            this.needsSystemConfig = needsSystemConfig;
            name = serverName;
            this.description = description;
            this.version = version.ToString();
            // TraceSource is static, so each new instance of the same closed generic type replaces
            // the one shared by all of them.
            TraceSource = new DebugTraceSource<TEnum>(name, DebugTraceLevel.Default);
        }

        /// <summary>
        /// Uses the enum member's name as the server name.
        /// </summary>
        protected internal RuntimeServerAsync(RemRaldeRenServers serverType, string description, Version version, bool needsSystemConfig = true)
            : this(serverType.ToString(), description, version, needsSystemConfig)
        { }

        #endregion Constructor




        #region Implementation IServerInfo

        public ILocalizationValuesService LocalizationValuesService => localizationValuesService;

        public IObjectService ObjectService { get; private set; }

        #region HostConfiguration

        public IHostConfiguration HostConfiguration { get; private set; }

        #endregion HostConfiguration

        /// <summary>
        /// Gets the <see cref="IRuntimeObjectFile"/> of the runtime environment.
        /// </summary>
        public IRuntimeObjectFile RuntimeObjects { get; private set; }

        public ProjectFile ProjectFile { get; private set; }

        #region System

        /// <summary>
        /// Gets the system object.
        /// </summary>
        public TSystem System { get; private set; }

        #endregion System

        #endregion Implementation IServerInfo

        #region Implementation IServerModule

        #region Properties

        #region Name

        /// <summary>
        /// Gets the name of the server
        /// </summary>
        public string Name => this.name ?? this.OnGetName();

        #endregion Name

        #region Description

        /// <summary>
        /// Gets a description of the server
        /// </summary>
        public string Description => this.description ?? this.OnGetDescription();

        #endregion Description

        #region Version

        /// <summary>
        /// Gets the version of the server.
        /// </summary>
        public string Version => this.version ?? this.OnGetVersion();

        #endregion Version


        public int StartOrder { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Creates this instance.
        /// </summary>
        public async Task<StatusInfo> CreateAsync(IObjectService objectService, IRuntimeObjectFile runtimeObjectFile, ProjectFile projectFile, CancellationToken cancellation)
        {
            // Only objectService is checked; projectFile is read right after to find the system
            // configuration.
            Guard.ThrowIfArgumentNull("objectService", objectService);

            RuntimeObjects = runtimeObjectFile;
            ProjectFile = projectFile;
            System = ProjectFile.GetSystemOrDefault<TSystem>();
            // A missing system is traced as an error but does not stop creation; System stays
            // null, and with needsSystemConfig false it passes without a trace.
            if (System == null && needsSystemConfig)
            {
                TraceSource.TraceEvent(global::System.Diagnostics.TraceEventType.Error, 0, "No configuration of system:" + typeof(TSystem).Name + ".");
            }
            ObjectService = objectService;
            HostConfiguration = objectService.GetObject<IHostConfiguration>();

            status = await OnCreateAsync(cancellation).ConfigureAwait(false);
            return new StatusInfo() { ServerName = Name, Status = status };
        }

        /// <summary>
        /// Hook run by InitializeAsync after the localization service exists; returning false marks
        /// the server ErrorFatal and skips OnInitAsync.
        /// </summary>
        protected virtual Task<bool> OnCreatedAsync()
            => Task.FromResult(true);
        public async Task<StatusInfo> InitializeAsync(CancellationToken cancellation)
        {
            // Needs ObjectService from CreateAsync; if creation fails, OnCreatedAsync is not
            // called and the status becomes ErrorFatal.
            bool init = global::FAST.UI.LEM.DynAlarms.LocalizationValuesService.TryCreate(ObjectService, out localizationValuesService);
            if(init)
                init = await OnCreatedAsync().ConfigureAwait(false);
            if (!init)
                status = RemServerRuntimeStatus.ErrorFatal;
            else
            {
                // Started is stored first so GetStatusAsync reports it while OnInitAsync runs; the
                // hook's result then replaces it.
                status = RemServerRuntimeStatus.Started;
                status = await OnInitAsync(cancellation).ConfigureAwait(false);
            }
            return new StatusInfo() { ServerName = Name, Status = status };
        }

        public async Task<StatusInfo> ActivateAsync(CancellationToken cancellation)
        {
            status = await OnActivateAsync(cancellation).ConfigureAwait(false);
            return new StatusInfo() { ServerName = Name, Status = status };
        }

        public async Task<StatusInfo> DeactivateAsync()
        {
            status = await OnDeactivateAsync().ConfigureAwait(false);
            return new StatusInfo() { ServerName = Name, Status = status };
        }

        public async Task<StatusInfo> ExitAsync()
        {
            // Same pattern: Stopping is visible until OnExitAsync returns the final status.
            status = RemServerRuntimeStatus.Stopping;
            status = await OnExitAsync().ConfigureAwait(false);
            return new StatusInfo(){ServerName = Name, Status = status};

        }

        /// <summary>
        /// Reports the last stored status without running any hook.
        /// </summary>
        public Task<StatusInfo> GetStatusAsync()
            => Task.FromResult(new StatusInfo() { ServerName = Name, Status = status });

        protected virtual string OnGetName()
            => GetType().Name;

        /// <summary>
        /// Returns the same field the Description property fell back from, so a null description
        /// stays null unless overridden.
        /// </summary>
        protected virtual string OnGetDescription()
            => description;

        protected virtual string OnGetVersion()
            => version;

        /// <summary>
        /// Throws OperationCanceledException if cancellation was already requested, otherwise
        /// delegates to the abstract overload; the token is not passed on.
        /// </summary>
        protected virtual Task<RemServerRuntimeStatus> OnCreateAsync(CancellationToken cancellation)
        {
            cancellation.ThrowIfCancellationRequested();
            return OnCreateAsync();
        }

        protected virtual Task<RemServerRuntimeStatus> OnInitAsync(CancellationToken cancellation)
        {
            cancellation.ThrowIfCancellationRequested();
            return OnInitAsync();
        }

        /// <summary>
        /// Default keeps the current status, so activation reports whatever InitializeAsync or
        /// SetRunningWithErrors left.
        /// </summary>
        protected virtual Task<RemServerRuntimeStatus> OnActivateAsync(CancellationToken cancellation)
        {
            cancellation.ThrowIfCancellationRequested();
            return Task.FromResult(status);
        }

        /// <summary>
        /// Called when server should deactivate.
        /// </summary>
        protected virtual Task<RemServerRuntimeStatus> OnDeactivateAsync()
            => Task.FromResult(status);

        protected abstract Task<RemServerRuntimeStatus> OnCreateAsync();
        protected abstract Task<RemServerRuntimeStatus> OnInitAsync();
        protected abstract Task<RemServerRuntimeStatus> OnExitAsync();

        #endregion Methods

        #endregion Implementation IServerModule

        #region Implementation Own

        #region Properties

        #region TraceSource

        /// <summary>
        /// Gets or sets the trace source.
        /// </summary>
        /// <value>
        /// The trace source.
        /// </value>
        public static DebugTraceSource<TEnum> TraceSource { get; private set; }

        #endregion TraceSource

        #endregion Properties

        #region Methods

        /// <summary>
        /// Only marks the status; the next lifecycle call overwrites it with its hook's result.
        /// </summary>
        protected void SetRunningWithErrors()
        {
            status = RemServerRuntimeStatus.RunningWithError;
        }

        #endregion Methods

        #endregion Implementation Own

        private readonly string name, description, version;
        private readonly bool needsSystemConfig;
        /// <summary>
        /// Written by every lifecycle method and read by GetStatusAsync; it holds the enum's zero
        /// value until CreateAsync runs.
        /// </summary>
        RemServerRuntimeStatus status;
        /// <summary>
        /// Filled by InitializeAsync and exposed through LocalizationValuesService; null before
        /// that.
        /// </summary>
        ILocalizationValuesService localizationValuesService;
    }
}
