/*
 * Client-side view of one registered project, backed by a snapshot of the server's registration
 * data. Read-only properties derive their values from that snapshot. Each setter sends a change
 * for this project's name and version through ServerManagerControl and copies the new value into
 * the snapshot only when the server reports success. Update, called when fresh data arrives,
 * replaces the whole snapshot and raises Changed; the setters do not raise it. Runtime control
 * objects come from a factory supplied by the owner.
 */
using System.ComponentModel;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ServerManager.Controlling
{
    public sealed class ProjectRegistration
    {
        private readonly ServerManagerControl serverManagerControl;
        private readonly Func<string, string, Task<RuntimeControl>> runtimeControlFactory;

        private RemRegisteredProjectConfiguration remProjectRegistration;

        /// <summary>
        /// Builds the collection key; for example, "Project1" and "7.2" give "Project1(V7.2)".
        /// ProjectCollectionBase looks up entries in this same format.
        /// </summary>
        public static string GetKey(string projectName, string runtimeVersion) => projectName + "(V" + runtimeVersion + ")";

        public event EventHandler? Changed;

        public string ProjectName => this.remProjectRegistration.ProjectName;
        
        public string ProjectKey => GetKey(this.remProjectRegistration.ProjectName, this.remProjectRegistration.RuntimeVersion);
        
        /// <summary>
        /// Case-sensitive parse; any text that does not name a ProjectType member, including null,
        /// yields ProjectType.Unknown.
        /// </summary>
        public ProjectType ProjectType => System.Enum.TryParse(this.remProjectRegistration.ProjectType, out ProjectType result) ? result : ProjectType.Unknown;
        
        public string RuntimeVersion => this.remProjectRegistration.RuntimeVersion;

        public string ProjectDirectory => this.remProjectRegistration.ProjectDirectory;

        public string LocationName => this.remProjectRegistration.LocationName;
        
        public bool AutostartEnabled => this.remProjectRegistration.AutostartEnabled;

        public int HttpPort => this.remProjectRegistration.HttpPort;

        public ProjectShutdownMode ShutdownMode => this.remProjectRegistration.ShutdownMode.ToProjectShutdownMode();

        /// <summary>
        /// Unlike ProjectType, this parse ignores case, and unmatched text falls back to
        /// UIType.None.
        /// </summary>
        public UIType UserInterfaceType => Enum.TryParse(this.remProjectRegistration.UserInterfaceType, true, out UIType result) ? result : UIType.None;

        /// <summary>
        /// Plain cast of the raw value, so a number with no matching member passes through
        /// unchanged.
        /// </summary>
        public ProjectHostHandling HostHandling => (ProjectHostHandling)this.remProjectRegistration.HostHandling;
        
        public bool RunSingleAsClientServer => this.remProjectRegistration.RunSingleAsClientServer;

        public string ExecutablePath => this.remProjectRegistration.ExecutablePath;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsDebugProject => this.remProjectRegistration.LoadAs == RemLoadServerRuntime.DebugProject;

        /// <summary>
        /// Marks the registration to load as a debug project; ResetDebugProjectAsync switches it
        /// back to the runtime host.
        /// </summary>
        internal async Task SetAsDebugProjectAsync()
        {
            var newValue = RemLoadServerRuntime.DebugProject;
            // If the server refuses, no exception is raised here and LoadAs keeps its old value.
            var result = await ChangeProjectRegistrationAsync(reg => reg.LoadAs = newValue).ConfigureAwait(false);
            if(result.IsSucceeded())
            {
                this.remProjectRegistration.LoadAs = newValue;
            }
        }

        internal async Task ResetDebugProjectAsync()
        {
            var newValue = RemLoadServerRuntime.RuntimeHost;
            var result = await ChangeProjectRegistrationAsync(reg => reg.LoadAs = newValue).ConfigureAwait(false);
            if(result.IsSucceeded())
            {
                this.remProjectRegistration.LoadAs = newValue;
            }
        }

        internal ProjectRegistration(ServerManagerControl ctrl, RemRegisteredProjectConfiguration remProjectRegistration,
            Func<string, string, Task<RuntimeControl>> runtimeControlFactory)
        {
            this.serverManagerControl = ctrl;
            this.remProjectRegistration = remProjectRegistration;
            this.runtimeControlFactory = runtimeControlFactory;
        }

        [Obsolete("Use ServerManagerControl.RegisterProjectAsync to change the project directory.", error: true)]
        public Task SetProjectDirectoryAsync(string projectDirectory) => throw new NotSupportedException("Use ServerManagerControl.RegisterProjectAsync to change the project directory");

        /// <summary>
        /// As in the other setters, the awaited result decides whether the local snapshot changes;
        /// a failed result is not reported to the caller.
        /// </summary>
        public async Task SetAutostartEnabledAsync(bool enabled)
        {
            var result = await ChangeProjectRegistrationAsync(reg => reg.AutostartEnabled = enabled).ConfigureAwait(false);
            if(result.IsSucceeded())
            {
                this.remProjectRegistration.AutostartEnabled = enabled;
            }
        }

        public async Task SetShutdownModeAsync(ProjectShutdownMode shutdownMode)
        {
            // Converted once so that the same value is both sent and stored locally.
            var newValue = shutdownMode.ToRemProjectShutdownMode();
            var result = await ChangeProjectRegistrationAsync(reg => reg.ShutdownMode = newValue).ConfigureAwait(false);
            if(result.IsSucceeded())
            {
                this.remProjectRegistration.ShutdownMode = newValue;
            }
        }
                
        public async Task SetRunSingleAsClientServerAsync(bool value)
        {
            var result = await ChangeProjectRegistrationAsync(reg => reg.RunSingleAsClientServer = value).ConfigureAwait(false);
            if(result.IsSucceeded())
            {
                this.remProjectRegistration.RunSingleAsClientServer = value;
            }
        }
        
        public async Task SetExecutablePathAsync(string executablePath)
        {
           var result = await ChangeProjectRegistrationAsync(reg => reg.ExecutablePath = executablePath).ConfigureAwait(false);
           if(result.IsSucceeded())
           {
              this.remProjectRegistration.ExecutablePath = executablePath;
           }
        }

        /// <summary>
        /// Each call invokes the factory again with the current name and version.
        /// </summary>
        public Task<RuntimeControl> GetRuntimeControlAsync() => this.runtimeControlFactory.Invoke(ProjectName, RuntimeVersion);

        internal bool Update(RemRegisteredProjectConfiguration remRegisteredProjectConfiguration)
        {
            // Replaces the snapshot reference as a whole, so every property reads the new data
            // afterwards.
            this.remProjectRegistration = remRegisteredProjectConfiguration;

            this.Changed?.Invoke(this, EventArgs.Empty);

            // Always true, so the collection's update-only path raises ElementChanged for every
            // known project it receives.
            return true;
        }

        private Task<RegisterProjectSuccess> ChangeProjectRegistrationAsync(Action<MutableProjectRegistration> changeAction)
        {
            // The name and version of the current snapshot identify the project on the server.
            return this.serverManagerControl.ChangeProjectRegistrationAsync(this.remProjectRegistration.ProjectName,
                this.remProjectRegistration.RuntimeVersion, changeAction);
        }
    }
}
