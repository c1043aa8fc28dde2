/*
 * Keeps one project's registration settings in memory and merges them from two sources:
 * registry-style registrations (ProjectRegistration or RemProjectRegistration) and the project
 * file read through ProjectFileInfo. Most setters go through CheckPropertyChanged, which assigns
 * first and then raises IsDirty when the value differs, unless the shared skipChanges flag marks a
 * silent load. Updates from either source first compare the runtime version, except for group
 * projects, and throw on a mismatch. The Update methods then either rethrow or trace the error and
 * return false. CheckToStoreGetCopy decides from SkipOnSave, NotRegistered and IsDirty whether a
 * snapshot should be stored, and ClearDirtyFlag resets the tracking afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using RaldeRen.CFInteroperability;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Shared;
using TorrerelRegistryKeys = RaldeRen.Runtime.Shared.TorrerelRegistryKeys;

namespace RaldeRen.RuntimeManagement
{
    public class RegisteredProjectSettings :
        IExtProjectRegistrationInfo, IDesigerInformation
    {
        public const int DefaultHttpPort = 50000;
        /// <summary>
        /// Explicit override of the file's client/server value; null means RunSingleAsClientServer
        /// falls back to runSingleAsClientServerFromFile.
        /// </summary>
        private bool? runSingleAsClientServer;
        private bool autostartEnabled;
        private string executablePath;
        private int httpPort;
        private RemLoadServerRuntime loadAs;
        private string projectDirectory;
        /// <summary>
        /// Value last read from the project file; only SetPropertiesFromProjectFileInfo writes it,
        /// and a change there marks the settings dirty directly.
        /// </summary>
        private bool runSingleAsClientServerFromFile;
        private ProjectShutdownMode shutdownMode;
        private string userInterfaceType;
        private string designerType;
        private ProjectFileType fileType;

        /// <summary>
        /// While true, CheckPropertyChanged and SetProjectType still assign but do not raise
        /// IsDirty; it is set only inside SetPropertiesFromProjectRegistration and cleared in its
        /// finally block.
        /// </summary>
        private bool skipChanges;

        public bool AutostartEnabled
        {
            get => autostartEnabled;
            set => CheckPropertyChanged(autostartEnabled, () => autostartEnabled = value);
        }

        public string DesignerType
        {
            get => designerType;
            private set => CheckPropertyChanged(designerType, () => designerType = value);
        }

        public string ExecutablePath
        {
            get => executablePath;
            // Any assignment, even of the same path, clears ProjectDirectoryChanged, so
            // UpdateExecutablePath will not search again until the directory changes once more.
            set
            {
                CheckPropertyChanged(executablePath, () =>
                {
                    this.ProjectDirectoryChanged = false;
                    return executablePath = value;
                });
            }
        }

        public ProjectFileType FileType
        {
            get => fileType;
            private set => CheckPropertyChanged(fileType, () => fileType = value);
        }

        /// <summary>
        /// False for a missing directory or name and for group projects; otherwise the file system
        /// is queried on every read.
        /// </summary>
        public bool HasProjectFile =>
            !(string.IsNullOrEmpty(this.ProjectDirectory) || string.IsNullOrEmpty(this.ProjectName) ||
              this.ProjectType == TorrerelRegistryKeys.ProjectType.Group)
            && ProjectFileInfo.GetFileInfo(this.ProjectDirectory, this.ProjectName).Exists;

        public ProjectHostHandling HostHandling => this.GetProjectHostHandling();

        /// <summary>
        /// Marked obsolete with the error flag, so any compiled use fails; reads return a fixed
        /// value and writes are discarded.
        /// </summary>
        [Obsolete("Unused", true)]
        public string HttpCertificateThumbprint
        {
            get => string.Empty;
            set { }
        }

        public int HttpPort
        {
            get => httpPort;
            set => CheckPropertyChanged(httpPort, () => httpPort = value);
        }

        /// <summary>
        /// Same handling as HttpCertificateThumbprint: reads give -1 and writes are discarded.
        /// </summary>
        [Obsolete("Unused", true)]
        public int HttpsPort
        {
            get => -1;
            set { }
        }

        public bool IsDirty { get; private set; }
        public bool IsSingleServerProject => false;

        public RemLoadServerRuntime LoadAs
        {
            get => loadAs;
            set => CheckPropertyChanged(loadAs, () => loadAs = value);
        }

        public string LocationName { get; set; }

        public bool NotRegistered { get; protected set; }

        /// <summary>
        /// Can only clear NotRegistered: false clears it, true leaves the current value, and null
        /// does nothing; nothing here sets it back to true.
        /// </summary>
        public void SetRegistrationFlag(bool? registered)
        {
            if (registered.HasValue)
            {
                this.NotRegistered = this.NotRegistered && registered.Value;
            }
        }

        public string ProjectDirectory
        {
            get => projectDirectory;
            set
            {
                CheckPropertyChanged(projectDirectory, () =>
                {
                    // Compared ordinally here, while CheckPropertyChanged compares strings
                    // ignoring case, so a change only in letter case sets ProjectDirectoryChanged
                    // without marking the settings dirty.
                    ProjectDirectoryChanged = projectDirectory != value;
                    projectDirectory = value;
                    return projectDirectory;
                });
            }
        }

        public bool ProjectDirectoryChanged { get; private set; }

        /// <summary>
        /// Probes the project directory, then bin\Release, then bin\Debug and returns the first
        /// existing file, or null if none exists; ProjectDirectory must be non-null because
        /// Path.Combine rejects null.
        /// </summary>
        private string FindExecutable(string executableName) =>
            new[]
            {
                Path.Combine(this.ProjectDirectory, executableName),
                Path.Combine(this.ProjectDirectory, "bin", "Release", executableName),
                Path.Combine(this.ProjectDirectory, "bin", "Debug", executableName)
            }.FirstOrDefault(File.Exists);

        public string ProjectName { get; }

        string IProjectRegistrationInfo.ProjectType => this.ProjectType?.ToString() ?? string.Empty;
        string IDesigerInformation.ProjectType => this.ProjectType?.ToString() ?? string.Empty;
        /// <summary>
        /// Null until a value parses; the explicit interface members above expose it as the enum
        /// name or an empty string.
        /// </summary>
        public TorrerelRegistryKeys.ProjectType? ProjectType { get; private set; }

        private void SetProjectType(string projectType)
        {
            // A string that does not parse as a ProjectType leaves the current value in place and
            // never marks the settings dirty.
            if (ParseHelper.EnumTryParse<TorrerelRegistryKeys.ProjectType>(projectType, out var projectTypeValue))
            {
                // Combined with the old flag so an earlier change is never lost; a different type
                // counts as a change only outside a silent load.
                this.IsDirty = this.IsDirty || (!skipChanges && this.ProjectType != projectTypeValue);
                ProjectType = projectTypeValue;
            }
        }

        public bool RunSingleAsClientServer
        {
            // An explicit override wins; otherwise the value read from the project file is
            // reported.
            get => runSingleAsClientServer ?? runSingleAsClientServerFromFile;
            set
            {
                // Setting the same value as the file drops the override instead of storing it.
                // Example: file false, override true; setting false marks dirty and clears the
                // override.
                if (value == runSingleAsClientServerFromFile)
                {
                    if (runSingleAsClientServer != null)
                    {
                        this.IsDirty = this.IsDirty || runSingleAsClientServer.Value != value;
                        runSingleAsClientServer = null;
                    }

                    return;
                }

                // Dirty only when an existing override flips. Example: file false, no override;
                // setting true stores the override without marking dirty. This setter ignores
                // skipChanges.
                if (runSingleAsClientServer != null)
                {
                    this.IsDirty = this.IsDirty || runSingleAsClientServer.Value != value;
                }

                runSingleAsClientServer = value;
            }
        }

        /// <summary>
        /// True when an explicit override is stored rather than the file value being reported.
        /// </summary>
        public bool RunSingleAsClientServerHasValue => runSingleAsClientServer != null;
        public RemServerManagerRuntimeHandling RuntimeHandling { get; private set; }
        public string RuntimeVersion { get; }

        public ProjectShutdownMode ShutdownMode
        {
            get => shutdownMode;
            set => CheckPropertyChanged(shutdownMode, () => shutdownMode = value);
        }

        public bool SkipOnSave { get; }

        public string UserInterfaceType
        {
            get => userInterfaceType;
            private set => CheckPropertyChanged(userInterfaceType, () => userInterfaceType = value);
        }

        public bool? IsValidProjectFile { get; private set; }

        string IDesigerInformation.UIType => UserInterfaceType;

        internal string ItemKey { get; }

        /// <summary>
        /// Returns true whenever a search ran, even if FindExecutable found nothing and
        /// ExecutablePath became null.
        /// </summary>
        public bool UpdateExecutablePath(string executableName)
        {
            if (string.IsNullOrEmpty(this.ExecutablePath))
            {
                this.ExecutablePath = FindExecutable(executableName);
                return true;
            }
            // After a directory change the old file name is searched for in the new directory;
            // e.g. old path C:\old\App.exe with directory D:\new probes D:\new\App.exe,
            // D:\new\bin\Release\App.exe and D:\new\bin\Debug\App.exe. A path ending in a
            // separator has no file name, so executableName is used instead.
            if (this.ProjectDirectoryChanged)
            {
                string fileName = Path.GetFileName(this.ExecutablePath);
                // Assigning ExecutablePath clears ProjectDirectoryChanged, so an immediate second
                // call returns false.
                this.ExecutablePath = FindExecutable(string.IsNullOrEmpty(fileName) ? executableName : fileName);
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Returns false with a null copy for SkipOnSave entries and for unregistered entries
        /// without changes; otherwise the entry counts as registered from now on and a snapshot is
        /// returned. IsDirty stays set until ClearDirtyFlag is called.
        /// </summary>
        public bool CheckToStoreGetCopy(out ProjectRegistration projectRegistration)
        {
            projectRegistration = null;
            if (this.SkipOnSave)
            {
                ServerProjectManager.TraceSource.TraceVerbose(RuntimeManagementTraceGroups.ProjectConfiguration, "Skip saving project, default configuration");
                return false;
            } 
            if (this.NotRegistered && !this.IsDirty)
            {
                ServerProjectManager.TraceSource.TraceVerbose(RuntimeManagementTraceGroups.ProjectConfiguration, "Skip saving project, no changes in project found by search path '" + this.LocationName + "'");
                return false;
            }
 
            // Passing false clears NotRegistered, so later calls no longer skip this entry when it
            // is clean.
            this.SetRegistrationFlag(false);
            projectRegistration = this.ToProjectRegistration();
            return true;
        }

        public void ClearDirtyFlag() => this.IsDirty = false;

        /// <summary>
        /// Only an explicit false suppresses dirty tracking; null (the default) and true both let
        /// each differing value mark the settings dirty.
        /// </summary>
        private void SetPropertiesFromProjectRegistration(ProjectRegistration registration, bool? isDirty = default)
        {
            try
            {
                if (isDirty.HasValue && !isDirty.Value)
                {
                    this.skipChanges = true;
                }

                // Null reference fields in the registration keep the current values, while
                // AutostartEnabled, LoadAs, ShutdownMode and HttpPort are always overwritten.
                if (registration.ProjectDirectory != null)
                {
                    this.ProjectDirectory = registration.ProjectDirectory;
                }

                this.AutostartEnabled = registration.AutostartEnabled;
                this.LoadAs = registration.LoadAs;
                if (registration.RunSingleAsClientServer.HasValue)
                {
                    this.RunSingleAsClientServer = registration.RunSingleAsClientServer.Value;
                }
                this.ShutdownMode = registration.ShutdownMode;
                // ExecutablePath is assigned after ProjectDirectory, and its setter clears
                // ProjectDirectoryChanged, so a registration carrying both leaves no pending
                // executable search.
                if (registration.ExecutablePath != null)
                {
                    this.ExecutablePath = registration.ExecutablePath;
                }
                this.HttpPort = registration.HttpPort;
                if (registration.DesignerType != null)
                {
                    this.DesignerType = registration.DesignerType;
                }
                SetProjectType(registration.ProjectType);
                // Both and Unknown are not stored, so an ambiguous file type from the registration
                // keeps the current one.
                if (registration.FileType != ProjectFileType.Both && registration.FileType != ProjectFileType.Unknown)
                {
                    this.FileType = registration.FileType;
                }
                if (registration.UIType != null)
                {
                    UserInterfaceType = registration.UIType;
                }
            }
            finally
            {
                // Reset even when an assignment throws, so later setters track changes again.
                skipChanges = false;
            }
        }

        /// <summary>
        /// Builds the key used in trace messages, e.g. "Demo" and "2.1" give "Demo(V2.1)"; null
        /// when either part is null or empty.
        /// </summary>
        internal static string CreateKey(string projectName, string projectVersion) => 
            string.IsNullOrEmpty(projectName) || string.IsNullOrEmpty(projectVersion)
                ? null 
                : $"{projectName}(V{projectVersion})";

        /// <summary>
        /// Creates an entry from a project file with the constructor defaults: not registered and
        /// not skipped on save.
        /// </summary>
        internal static RegisteredProjectSettings CreateNew(ProjectFileInfo fileInfo, ProjectsSearchDirectory searchDirectory) =>
            new RegisteredProjectSettings(fileInfo, searchDirectory);

        /// <summary>
        /// Resolves ProjectDirectory against path properties built from name and runtime version;
        /// if any of the three is null, the directory is returned unchanged, possibly null.
        /// </summary>
        internal string GetAbsoluteDirectory(ServerManagerSettings settings)
        {
            if (this.ProjectName != null && this.RuntimeVersion != null && this.ProjectDirectory != null)
            {
                var projectPathProperties = settings.CreateProjectPathProperties(this.ProjectName, this.RuntimeVersion);
                return DirectoryUtil.GetAbsolutePath(projectPathProperties, this.ProjectDirectory);
            }
            return this.ProjectDirectory;
        }

        internal bool UpdateFromProjectFileInfo(ProjectFileInfo givenFileInfo, ProjectsSearchDirectory searchDirectory, bool throwException = false)
        {
            try
            {
                Guard.ThrowIfArgumentNull(nameof(givenFileInfo), givenFileInfo);
                // Group projects skip the version check and always report a change, even when no
                // value differed.
                if (givenFileInfo.ProjectType == RegisteredProjectSettings.GroupProjectTypeName)
                {
                    this.SetPropertiesFromProjectFileInfo(givenFileInfo, searchDirectory?.Name);
                    return true;
                }

                // A version mismatch throws before any property is touched; like the name check in
                // SetPropertiesFromProjectFileInfo, it lands in the catch below.
                if (givenFileInfo.RaldeRenVersion != this.RuntimeVersion)
                {
                    var message =
                        $"Version of the ProjectFile '{ProjectName}' of directory '{this.ProjectDirectory}' has changed: {this.RuntimeVersion}!={givenFileInfo.RaldeRenVersion}(file)";
                    throw new InvalidDataException(message);
                }

                this.SetPropertiesFromProjectFileInfo(givenFileInfo, searchDirectory?.Name);
                // IsDirty is cumulative, so true may also reflect changes made before this call.
                return IsDirty;
            }
            catch (Exception ex)
            {
                // With throwException false, any failure, including a null argument, is traced and
                // reported as no change.
                if (throwException)
                {
                    throw;
                }
                ServerProjectManager.TraceSource.TraceError(RuntimeManagementTraceGroups.ProjectConfiguration, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs the assignment first, so the value is stored even when skipChanges is set; only the
        /// dirty decision is skipped. Strings compare ignoring case and two nulls count as equal,
        /// while a null on one side only is a change. Other types use CompareTo, e.g. an HttpPort
        /// of 50000 set to 50000 gives 0 and stays clean. CallerMemberName supplies the calling
        /// property's name for the trace line.
        /// </summary>
        private void CheckPropertyChanged<T>(T previousValue, Func<T> associateFunc,
            [CallerMemberName] string propertyName = null) where T : IComparable
        {
            var currentValue = associateFunc();
            if (skipChanges)
            {
                return;
            }
            if (typeof(T) == typeof(string))
            {
                var currentString = (string)(object)currentValue;
                var previousString = (string)(object)previousValue;
                if (currentString == null && previousString == null) { return; }
                if (currentString != null && previousString != null && currentString.Equals(previousString, StringComparison.OrdinalIgnoreCase)) { return; }
            }
            else if (currentValue?.CompareTo(previousValue) == 0)
            {
                return;
            }

            ServerProjectManager.TraceSource.TraceVerbose(RuntimeManagementTraceGroups.ProjectConfiguration,
                $"Property '{propertyName}' of {this.ItemKey} changed from '{previousValue}' to '{currentValue}'");
            this.IsDirty = true;
        }

        private void SetPropertiesFromProjectFileInfo(ProjectFileInfo givenFileInfo, string searchDirectoryName)
        {
            if (givenFileInfo == null)
            {
                return;
            }

            // Names compare case-sensitively; a mismatch throws before anything is changed.
            if (this.ProjectName != givenFileInfo.ProjectName)
            {
                throw new InvalidOperationException(
                    $"Cannot load project information ({ProjectName} != {givenFileInfo.ProjectName}({givenFileInfo.Directory})");
            }

            // Unlike a registration load, file values overwrite designer type, UI type, file type
            // and directory even when null, and skipChanges is never set on this path. A new entry
            // built from a file therefore starts dirty whenever the file supplies a non-null
            // designer type, UI type or directory.
            DesignerType = givenFileInfo.DesignerType;
            this.SetProjectType(givenFileInfo.ProjectType);
            // RuntimeHandling is not change-tracked and never marks the settings dirty.
            RuntimeHandling = givenFileInfo.RuntimeHandling;
            if (runSingleAsClientServerFromFile != givenFileInfo.RunSingleAsClientServer)
            {
                IsDirty = true;
                runSingleAsClientServerFromFile = givenFileInfo.RunSingleAsClientServer;
            }

            FileType = givenFileInfo.Type;
            UserInterfaceType = givenFileInfo.UIType;
            ProjectDirectory = givenFileInfo.Directory;
            // A null search directory name, as passed by RefreshFromProjectFileInfo, keeps the
            // existing LocationName.
            if (searchDirectoryName != null)
            {
                this.LocationName = searchDirectoryName;
            }
        }

        public void RefreshFromProjectFileInfo()
        {
            // Missing or group project files mark the file invalid without logging.
            if (!HasProjectFile)
            {
                IsValidProjectFile = false;
                return;
            }

            var fileInfo = ProjectFileInfo.GetFileInfo(ProjectDirectory, ProjectName);
            try
            {
                this.UpdateFromProjectFileInfo(fileInfo.GetProjectFileInfo(), null, throwException: true);
                IsValidProjectFile = true;
            }
            catch (Exception ex)
            {
                // Only the first evaluation logs; a later failure after a success or after a
                // missing file is not traced again.
                if (IsValidProjectFile == null)
                {
                    // Log error only once
                    ServerProjectManager.TraceSource.TraceError(RuntimeManagementTraceGroups.ProjectConfiguration, ex.Message);
                }
                IsValidProjectFile = false;
            }
        }

        /// <summary>
        /// Unlike the ProjectRegistration overload, this one ignores SkipOnSave and always rethrows
        /// after tracing.
        /// </summary>
        public  bool UpdateFromRegistration(RemProjectRegistration projectRegistration)
        {
            try
            {
                Guard.ThrowIfArgumentNull(nameof(projectRegistration), projectRegistration);
                if (projectRegistration.ProjectType == RegisteredProjectSettings.GroupProjectTypeName)
                {
                    this.SetPropertiesFromProjectRegistration(projectRegistration.ToProjectRegistration());
                    return IsDirty;
                }

                // A registration without a runtime version skips the check; group projects
                // returned above without it.
                if (projectRegistration.RuntimeVersion != null && projectRegistration.RuntimeVersion != this.RuntimeVersion)
                {
                    var message =
                        $"Version of the ProjectFile '{ProjectName}' of directory '{this.ProjectDirectory}' has changed: {this.RuntimeVersion}!={projectRegistration.RuntimeVersion}(registry)";
                    throw new InvalidDataException(message);
                }

                this.SetPropertiesFromProjectRegistration(projectRegistration.ToProjectRegistration());
                return IsDirty;
            }
            catch (Exception ex)
            {
                ServerProjectManager.TraceSource.TraceError(RuntimeManagementTraceGroups.ProjectConfiguration, ex.Message);
                throw;
            }
        }

        public bool UpdateFromRegistration(ProjectRegistration projectRegistration, bool throwException = false)
        {
            try
            {
                Guard.ThrowIfArgumentNull(nameof(projectRegistration), projectRegistration);
                // Entries marked SkipOnSave are never updated from a registration and report no
                // change.
                if (SkipOnSave)
                {
                    return false;
                }

                if (projectRegistration.ProjectType == RegisteredProjectSettings.GroupProjectTypeName)
                {
                    this.SetPropertiesFromProjectRegistration(projectRegistration);
                    return IsDirty;
                }

                if (projectRegistration.RuntimeVersion != null && projectRegistration.RuntimeVersion != this.RuntimeVersion)
                {
                    var message =
                        $"Version of the ProjectFile '{ProjectName}' of directory '{this.ProjectDirectory}' has changed: {this.RuntimeVersion}!={projectRegistration.RuntimeVersion}(registry)";
                    throw new InvalidDataException(message);
                }

                this.SetPropertiesFromProjectRegistration(projectRegistration);
                return IsDirty;
            }
            catch (Exception ex)
            {
                if (throwException)
                {
                    throw;
                }
                ServerProjectManager.TraceSource.TraceError(RuntimeManagementTraceGroups.ProjectConfiguration, ex.Message);
                return false;
            }
        }
        
        /// <summary>
        /// Enum names compared with == against project type strings from files and registrations,
        /// so the match is exact and case-sensitive.
        /// </summary>
        public static readonly string GroupProjectTypeName = TorrerelRegistryKeys.ProjectType.Group.ToString();
        public static readonly string ServerProjectTypeName = TorrerelRegistryKeys.ProjectType.Server.ToString();
        public static readonly string ClientProjectTypeName = TorrerelRegistryKeys.ProjectType.Client.ToString();

        /// <summary>
        /// Field defaults are written directly, bypassing change tracking, so the registration's
        /// values are compared against them; with the default isDirty false the load is silent and
        /// the entry starts clean. NotRegistered starts false.
        /// </summary>
        public RegisteredProjectSettings(ProjectRegistration registration, bool skipOnSave = false, bool isDirty = false)
        {
            this.ProjectName = registration.ProjectName;
            this.RuntimeVersion = registration.RuntimeVersion;
            this.ItemKey = CreateKey(this.ProjectName, this.RuntimeVersion);
            this.SkipOnSave = skipOnSave;
            this.NotRegistered = false;
            this.shutdownMode = ProjectShutdownMode.RunUntilStartedClientLeft;
            this.loadAs = RemLoadServerRuntime.RuntimeHost;
            SetPropertiesFromProjectRegistration(registration, isDirty);
        }

        /// <summary>
        /// Passes no isDirty, so every loaded value that differs from the initial state marks the
        /// new entry dirty.
        /// </summary>
        public RegisteredProjectSettings(RemProjectRegistration registration)
        {
            this.ProjectName = registration.ProjectName;
            this.RuntimeVersion = registration.RuntimeVersion;
            this.ItemKey = CreateKey(this.ProjectName, this.RuntimeVersion);
            this.SkipOnSave = false;
            this.NotRegistered = false;
            this.shutdownMode = ProjectShutdownMode.RunUntilStartedClientLeft;
            this.loadAs = RemLoadServerRuntime.RuntimeHost;
            this.SetPropertiesFromProjectRegistration(registration.ToProjectRegistration());
        }

        /// <summary>
        /// NotRegistered defaults to true, so CheckToStoreGetCopy skips the entry until it becomes
        /// dirty or is registered. ProjectName comes from the same file, so the name check in
        /// SetPropertiesFromProjectFileInfo passes.
        /// </summary>
        public RegisteredProjectSettings(ProjectFileInfo givenFileInfo, ProjectsSearchDirectory searchDirectory, bool notRegistered = true, bool skipOnSave = false)
        {
            this.ProjectName = givenFileInfo.ProjectName;
            this.RuntimeVersion = givenFileInfo.RaldeRenVersion;
            this.SkipOnSave = skipOnSave;
            this.ItemKey = CreateKey(this.ProjectName, this.RuntimeVersion);
            this.NotRegistered = notRegistered;
            this.shutdownMode = ProjectShutdownMode.RunUntilStartedClientLeft;
            this.loadAs = RemLoadServerRuntime.RuntimeHost;
            SetPropertiesFromProjectFileInfo(givenFileInfo, searchDirectory?.Name);
        }
    }
}
