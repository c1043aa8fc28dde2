/*
 * Keeps an in-memory, case-insensitive table of registered projects, keyed by project name and
 * runtime version. Initialize fills it from the configuration, then from the Windows registry or
 * an XAML registration file, then from project files found by scanning search directories.
 * Registering, unregistering, on-demand lookups and registry change notifications all add, update
 * or remove entries in that one dictionary, and raise ProjectConfigurationChanged and the
 * callbacks along the way. Save writes changes to the registry one key per dirty entry, or
 * rewrites the whole registration file when the registry is not used. Initialize starts registry
 * observation and directory watching, so observed changes arrive only after it has run.
 */
using RaldeRen.Diagnostics;
using RaldeRen.Extensions;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Shared;
using RaldeRen.Xaml;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;

namespace RaldeRen.RuntimeManagement;

public class ProjectRegistrationService
    : IProjectRegistration
    , IDisposable
{
    /// <summary>
    /// Gets added, changed and removed notifications in addition to the event. Every call goes
    /// through the null-conditional operator, so a null callbacks object only skips these
    /// notifications.
    /// </summary>
    private readonly IProjectRegistrationCallbacks callbacks;
    /// <summary>
    /// Built in the constructor with OnProjectChangedFromRegistry as handler and the configured
    /// delay. It watches nothing until CreateRegistryObserver registers each supported version key
    /// during Initialize.
    /// </summary>
    private readonly RaldeRenProjectsKeyObserver raldeRenProjectsKeyObserver;
    private readonly ServerManagerSettings settings;
    /// <summary>
    /// Null unless the configuration asks to watch search directories. Its observation starts only
    /// at the end of Initialize.
    /// </summary>
    private readonly RaldeRen.ProjectRegistration.RaldeRenProjectsDirectoryWatcher? projectsDirectoryObserver;
    /// <summary>
    /// Consulted only when a project directory lies under more than one search directory, to pick
    /// one of them by project file type and project type.
    /// </summary>
    private readonly ProjectTypeConfigurationCollection projectTypeConfigurations;
    /// <summary>
    /// Replaced by UpdateProjectsDefaultDirectories. TryFindProjectFileByName dereferences it with
    /// the null-forgiving operator, so lookups by name need it set.
    /// </summary>
    private ProjectsSearchDirectoryCollection? projectsSearchDirectories;
    /// <summary>
    /// Set by RemoveProjectRegistration and read and reset by the next SaveToFile. A removal
    /// therefore forces the file to be rewritten even when no remaining entry is dirty.
    /// </summary>
    private bool registrationRemoved;

    /// <summary>
    /// Keys compare with the invariant culture, ignoring case, so "Line1" and "LINE1" with the same
    /// version share one entry.
    /// </summary>
    public ConcurrentDictionary<string, RegisteredProjectSettings> RegisteredProjects { get; }
        = new ConcurrentDictionary<string, RegisteredProjectSettings>(StringComparer.InvariantCultureIgnoreCase);

    /// <summary>
    /// Only wires dependencies and creates the observers; nothing is loaded or observed until
    /// Initialize runs.
    /// </summary>
    public ProjectRegistrationService(ServerManagerSettings settings, ServerManagerConfiguration serverManagerConfig, IProjectRegistrationCallbacks callbacks)
    {
        this.settings = settings;
        this.raldeRenProjectsKeyObserver = new RaldeRenProjectsKeyObserver(
            this.OnProjectChangedFromRegistry,
            settings.RegistryObserverDelayTimeSpan);
        this.callbacks = callbacks;
        this.projectTypeConfigurations = serverManagerConfig.ProjectTypeConfigurations;
        this.projectsSearchDirectories = serverManagerConfig.ProjectsSearchDirectories;

        if (serverManagerConfig.WatchProjectsSearchDirectories)
        {
            this.projectsDirectoryObserver = new RaldeRen.ProjectRegistration.RaldeRenProjectsDirectoryWatcher(this);
        }
    }

    /// <summary>
    /// Invoked directly on the thread that made the change. In OnProjectChangedFromRegistry that is
    /// from inside ConcurrentDictionary update delegates.
    /// </summary>
    public event EventHandler<ProjectRegistrationChangedEventArgs>? ProjectConfigurationChanged;

    /// <summary>
    /// Picks the backend for loading, saving and observation; in file mode every registry path
    /// returns early.
    /// </summary>
    public bool UseWindowsRegistry => this.settings.UseWindowsRegistry;

    /// <summary>
    /// Stops registry observation and, if it was created, the directory watcher; dictionary
    /// contents are left as they are.
    /// </summary>
    public void Dispose()
    {
        if (this.raldeRenProjectsKeyObserver != null)
        {
            this.raldeRenProjectsKeyObserver.Dispose();
        }

        this.projectsDirectoryObserver?.Dispose();
    }

    /// <summary>
    /// An existing entry is returned as it is, without getProjectFileInfo or the search directory
    /// being applied. RegisterProject overlays the request values afterwards.
    /// </summary>
    public (RegisterProjectSuccess registered, RegisteredProjectSettings projectRegistration) GetOrAddProjectRegistrationFromFile(
        ProjectFileInfo getProjectFileInfo, ProjectsSearchDirectory? projectsSearchDirectory)
    {
        // The factory below runs only when the key is new. The result is AlreadyRegistered for a new
        // entry and RegistrationChanged for an existing one, so that RegisterProject tells the
        // callbacks of a change and not of a second project.
        var registered = RegisterProjectSuccess.RegistrationChanged;
        var projectRegistration = this.RegisteredProjects.GetOrAdd(
            getProjectFileInfo.CreateKey(),
            (key) =>
            {
                registered = RegisterProjectSuccess.AlreadyRegistered;
                return new RegisteredProjectSettings(getProjectFileInfo, projectsSearchDirectory, true, false);
            });

        return (registered, projectRegistration);
    }

    public RemRegisteredProjectConfiguration? GetProjectConfiguration(string projectName, string projectVersion)
    {
        // The match is ordinal and case-sensitive, unlike the dictionary keys, so a name differing
        // only in case yields null. SingleOrDefault throws InvalidOperationException if more than
        // one entry matches.
        var registration = this.RegisteredProjects.Values.SingleOrDefault(itm => itm.ProjectName == projectName && itm.RuntimeVersion == projectVersion);
        return registration?.ToRemRegisteredProjectConfiguration();
    }

    public RemRegisteredProjectConfiguration[] GetProjectConfigurations()
    {
        // Converts a snapshot of the values at call time; later changes are not reflected in the
        // returned array.
        return this.RegisteredProjects.Values.Select(item => item.ToRemRegisteredProjectConfiguration()).ToArray();
    }

    /// <summary>
    /// Sources are loaded in priority order and added with TryAdd, so the first source to supply a
    /// key wins. For example, a project present in both the configuration and the registry keeps
    /// its configuration entry. The search-directory scan then only fills in keys still missing.
    /// The final SaveToRegistry call writes every dirty entry and does nothing in file mode.
    /// </summary>
    public void Initialize(ServerManagerConfiguration configuration)
    {
        foreach (var projectRegistration in configuration.RegisteredProjects)
        {
            // skipOnSave true marks configuration-defined entries: SaveToFile ignores their dirty
            // flag when deciding whether to write, and FireProjectConfigurationChanged may report
            // them as unchanged.
            if (this.TryCreateProjectSettings(projectRegistration, skipOnSave: true, out var settings))
            {
                // A duplicate key is dropped without notice; no event or callback is raised during
                // this load.
                this.RegisteredProjects.TryAdd(settings!.ItemKey, settings);
            }
        }

        var registeredProjects = UseWindowsRegistry
            ? this.LoadProjectRegistrationFromRegistry()
            : this.LoadProjectRegistrationFromFile();

        foreach (var projectRegistration in registeredProjects)
        {
            if (this.TryCreateProjectSettings(projectRegistration, skipOnSave: false, out var settings))
            {
                this.RegisteredProjects.TryAdd(settings!.ItemKey, settings);
            }
        }

        // May replace a null configuration.ProjectsSearchDirectories with defaults, which the
        // null-forgiving use below relies on.
        this.InitialUpdateProjectsFromDefaultDirectories(configuration);
        this.SaveToRegistry();

        this.CreateRegistryObserver();
        this.projectsDirectoryObserver?.InitializeProjectSearchDirectoriesObservation(configuration.ProjectsSearchDirectories!);
    }

    /// <summary>
    /// A registration without a runtime version has to be resolved from its project file on disk.
    /// The file supplies the key data, then the registration values are laid over it. This fails
    /// only when the file is missing. With a version, the entry is built from the registration
    /// alone, and the project file is read only to fill a missing ProjectType. That branch always
    /// succeeds.
    /// </summary>
    private bool TryCreateProjectSettings(ProjectRegistration projectRegistration, bool skipOnSave, out RegisteredProjectSettings? settings)
    {
        if (projectRegistration.RuntimeVersion == null)
        {
            if (this.TryGetProjectFileInfo(projectRegistration, out var getProjectFileInfo))
            {
                settings = new RegisteredProjectSettings(
                    getProjectFileInfo.fileInfo, getProjectFileInfo.searchDirectory, false, skipOnSave);
                settings.UpdateFromRegistration(projectRegistration, false);
            }
            else
            {
                settings = null;
                return false;
            }
        }
        else
        {
            settings = new RegisteredProjectSettings(projectRegistration, skipOnSave, false);

            if (settings.ProjectType == null)
            {
                settings.RefreshFromProjectFileInfo();
            }
        }

        return true;
    }

    /// <summary>
    /// A missing file, an unreadable file or a parse failure all yield an empty sequence. Failures
    /// are only written to the console, so startup continues with other sources.
    /// </summary>
    public IEnumerable<ProjectRegistration> LoadProjectRegistrationFromFile()
    {
        try
        {
            var projectRegistrationFilePath = this.settings.GetProjectRegistrationFilePath();
            if (File.Exists(projectRegistrationFilePath))
            {
                return XamlObjectService
                    .Load<ProjectRegistrationCollection>(projectRegistrationFilePath);
            }
        }
        catch (Exception exception)
        {
            Console.WriteLine($"Failed loading project registration: {exception.Message}");
        }

        return Enumerable.Empty<ProjectRegistration>();
    }

    /// <summary>
    /// The iterator opens the root key when enumeration starts and disposes it when enumeration
    /// ends. Only subkeys named by a supported version are read. A missing projects key, or a
    /// project whose registration cannot be read, is skipped.
    /// </summary>
    [SupportedOSPlatform("Windows")]
    public IEnumerable<ProjectRegistration> LoadProjectRegistrationFromRegistry()
    {
        using (var projectVersionsKey = TorrerelRegistryKeys.OpenRaldeRenKey())
        {
            if (projectVersionsKey == null)
            {
                yield break;
            }

            var subKeys = projectVersionsKey.GetSubKeyNames();
            foreach (var projectVersions in subKeys
                .Where(projectVersion => DirectoryUtil.SupportedVersions.Contains(projectVersion)))
            {
                var registry = new TorrerelRegistryKeys(projectVersions);
                using var projectsKey = registry.GetProjectsKey();
                if (projectsKey == null)
                {
                    continue;
                }

                var subkeyNames = projectsKey.GetSubKeyNames();
                foreach (var projectName in subkeyNames)
                {
                    if (registry.TryGetProjectRegistration(projectName, out var projectRegistration))
                    {
                        yield return projectRegistration;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The Guard calls throw for a null registration or a blank project name. Without a project
    /// directory, the request is handled as a change keyed by name and version. With a directory,
    /// the project file must exist there. The entry is then found or created by the key read from
    /// that file, updated from the request, announced and saved.
    /// </summary>
    public RegisterProjectSuccess RegisterProject(RemProjectRegistration? registration)
    {
        Guard.ThrowIfArgumentNull(nameof(RemProjectRegistration), registration);
        Guard.ThrowIfStringIsNullOrWhitspace($"{nameof(RemProjectRegistration)}.{nameof(RemProjectRegistration.ProjectName)}", registration.ProjectName);

        if (string.IsNullOrEmpty(registration.ProjectDirectory))
        {
            return this.ChangeProjectRegistration(registration);
        }

        if (!this.TryGetProjectFileInfo(registration, out var getProjectFileInfo))
        {
            return RegisterProjectSuccess.ProjectDoesNotExist;
        }

        var x = this.GetOrAddProjectRegistrationFromFile(getProjectFileInfo.fileInfo, getProjectFileInfo.searchDirectory);
        var (registered, projectRegistration) = x;
        projectRegistration.UpdateFromRegistration(registration);

        // The returned value can be downgraded to Unchanged_PreferdValuesNotChanged, which is what
        // the caller receives.
        registered = this.FireProjectConfigurationChanged(projectRegistration, registered);
        this.Save(projectRegistration);

        return registered;
    }

    /// <summary>
    /// In registry mode only the given entry, or with null every dirty entry, is written. In file
    /// mode projectSettings is ignored, and SaveToFile decides whether to rewrite the whole file.
    /// That mode throws when CommonDataDirectory is null.
    /// </summary>
    public void Save(RegisteredProjectSettings? projectSettings = null)
    {
        if (this.settings.UseWindowsRegistry)
        {
            this.SaveToRegistry(projectSettings);
            return;
        }

        if (this.settings.CommonDataDirectory == null)
        {
            throw new ArgumentNullException("ServerManagerSettings and CommonDataDirectory must be defined.");
        }

        this.SaveToFile(this.settings.GetProjectRegistrationFilePath());
    }

    public UnregisterProjectSuccess UnregisterProject(string name, string version)
    {
        return this.RemoveProjectRegistration(name, version);
    }

    internal void DisableAutostartForAllMdbProjects(Version? runtimeVersion)
    {
        // Materialized with ToArray before flags are changed, so the filter is not re-evaluated
        // while projects are being modified.
        var projects = this.RegisteredProjects.Values
            .Where(pro => pro.AutostartEnabled && pro.FileType == ProjectFileType.Mdb)
            .ToArray();

        if (projects.Length > 0)
        {
            foreach (var project in projects)
            {
                project.AutostartEnabled = false;
                this.FireProjectConfigurationChanged(project, ProjectRegistrationChangeCause.Changed);
            }

            // A single Save with no argument covers all changed projects, and it happens only when
            // at least one project was switched off.
            this.Save();
        }
    }

    /// <summary>
    /// The event cause is taken from success before any downgrade below. Any value other than
    /// RegistrationChanged, including AlreadyRegistered for a new entry, leads to
    /// OnRegistrationAdded.
    /// </summary>
    internal RegisterProjectSuccess FireProjectConfigurationChanged(RegisteredProjectSettings projectRegistration, RegisterProjectSuccess success)
    {
        if (this.ProjectConfigurationChanged != null)
        {
            var eventArgs = new ProjectRegistrationChangedEventArgs()
            {
                Registration = projectRegistration.ToRemRegisteredProjectConfiguration(),
                Cause = success.ToProjectRegistrationChangeCause()
            };

            this.ProjectConfigurationChanged(this, eventArgs);
        }

        if (success == RegisterProjectSuccess.RegistrationChanged)
        {
            // An entry that is not dirty and is skipped on save reports
            // Unchanged_PreferdValuesNotChanged to the caller, yet OnRegistrationChanged is still
            // called for it.
            if (!projectRegistration.IsDirty && projectRegistration.SkipOnSave)
            {
                success = RegisterProjectSuccess.Unchanged_PreferdValuesNotChanged;
            }

            this.callbacks?.OnRegistrationChanged(projectRegistration);
        }
        else
        {
            this.callbacks?.OnRegistrationAdded(projectRegistration);
        }

        return success;
    }

    /// <summary>
    /// Raises only the event. Callers that also want the callbacks call them themselves, as
    /// UpdateProjectsDefaultDirectories and OnProjectChangedFromRegistry do.
    /// </summary>
    internal void FireProjectConfigurationChanged(IExtProjectRegistrationInfo registration, ProjectRegistrationChangeCause cause, string? projectType = null)
    {
        if (this.ProjectConfigurationChanged != null)
        {
            var eventArgs = new ProjectRegistrationChangedEventArgs()
            {
                Registration = registration.ToRemRegisteredProjectConfiguration(projectType),
                Cause = cause
            };

            this.ProjectConfigurationChanged(this, eventArgs);
        }
    }

    internal void UpdateProjectsDefaultDirectories(ProjectsSearchDirectoryCollection currentSearchDirectories, ProjectsSearchDirectoryCollection previousSearchDirectories)
    {
        this.projectsSearchDirectories = currentSearchDirectories;
        // Keeps a current directory unless a previous one has both the same name and the same
        // path. For example, previous {A:"C:\p"} and current {A:"C:\q", B:"D:\x"} scan both A
        // (path changed) and B (new). An unchanged A:"C:\p" would be skipped.
        var newSearchDirectories = currentSearchDirectories.Where(ps => previousSearchDirectories.All(px => px.Name != ps.Name || (px.Name == ps.Name && px.Path != ps.Path)));
        foreach (var sd in newSearchDirectories)
        {
            foreach (var pr in this.GetProjectsOfSearchDirectory(sd))
            {
                var reg = new RegisteredProjectSettings(pr, sd, true, false);
                // Projects already registered under the same key keep their entry and raise
                // nothing. Directories that were dropped from the collection do not remove any
                // entries.
                if (this.RegisteredProjects.TryAdd(pr.CreateKey(), reg))
                {
                    this.FireProjectConfigurationChanged(reg, ProjectRegistrationChangeCause.Added);
                    this.callbacks?.OnRegistrationAdded(reg);
                }
            }
        }

        // Called even when nothing was added; in file mode SaveToFile then returns early if
        // nothing is dirty.
        this.Save();
    }

    /// <summary>
    /// Looks only at files directly in searchDirectory that match the project file pattern. One
    /// match is returned as is. With several, the first whose simple name occurs, case-sensitively,
    /// in the directory name is chosen. For example, directory "PlantA_v2" holding "PlantA" and
    /// "Test" yields PlantA. No match, or an exception (which is traced), gives null.
    /// </summary>
    private static FileInfo? FindProjectFile(string searchDirectory)
    {
        try
        {
            var projectFileName = ProjectFileInfo.GetFileName("*");
            var dirInfo = new DirectoryInfo(searchDirectory);
            var projectFiles = dirInfo.EnumerateFiles(projectFileName).ToArray();
            if (projectFiles.Length == 1)
            {
                return projectFiles[0];
            }

            if (projectFiles.Length > 1)
            {
                return projectFiles
                    .Select(fileInfo => new { fileInfo, fileNameWithoutExtension = fileInfo.GetSimpleName() })
                    .Where(e => dirInfo.Name.Contains(e.fileNameWithoutExtension))
                    .Select(e => e.fileInfo)
                    .FirstOrDefault();
            }
        }
        catch (Exception ex)
        {
            ServerProjectManager.TraceSource.WriteLine(
                DebugTraceLevel.Warning,
                RuntimeManagementTraceGroups.ProjectConfiguration,
                $"FindProjectFile failed. SearchDirectory: {searchDirectory}, Exception: {ex}");
        }

        return null;
    }

    /// <summary>
    /// Lazy depth-first walk. It descends into a subdirectory only when that subdirectory holds no
    /// chosen project file, so directories nested below a project directory are not searched.
    /// </summary>
    private static IEnumerable<FileInfo> FindProjectFiles(IEnumerable<DirectoryInfo> subDirs)
    {
        foreach (var subDir in subDirs)
        {
            var fileInfo = FindProjectFile(subDir.FullName);
            if (fileInfo != null)
            {
                yield return fileInfo;
            }
            else
            {
                var foundFiles = FindProjectFiles(subDir.EnumerateDirectories().ToArray());
                foreach (var file in foundFiles)
                {
                    yield return file;
                }
            }
        }
    }

    private RegisterProjectSuccess ChangeProjectRegistration(RemProjectRegistration registration)
    {
        // Stays AlreadyRegistered when the add factory runs, which marks a new entry. The update
        // delegate overwrites it for an existing key.
        var registrationChanged = RegisterProjectSuccess.AlreadyRegistered;
        var projectKey = registration.CreateKey();
        if (projectKey == null)
        {
            return RegisterProjectSuccess.NeedVersionToRegister;
        }

        // The update delegate mutates the stored settings in place and returns the same instance,
        // so the dictionary value never changes identity.
        var projectRegistration = this.RegisteredProjects.AddOrUpdate(
            projectKey,
            (pkey) => new RegisteredProjectSettings(registration),
            (pk, settings) =>
            {
                registrationChanged = RegisterProjectSuccess.RegistrationChanged;
                if (string.IsNullOrEmpty(registration.ProjectDirectory))
                {
                    settings.UpdateFromRegistration(registration);
                }
                else
                {
                    // UpdateProjectRegistration returns true only when the directory or a
                    // non-empty executable path actually differed.
                    registrationChanged = UpdateProjectRegistration(registration, settings) ? RegisterProjectSuccess.RegistrationChanged : RegisterProjectSuccess.Unchanged_PreferdValuesNotChanged;
                }

                return settings;
            });

        // Reads the project file now. A freshly added entry whose file is not valid is taken out
        // again, while an existing entry stays registered even if its file has become invalid.
        projectRegistration.RefreshFromProjectFileInfo();
        if (projectRegistration.IsValidProjectFile == false && registrationChanged == RegisterProjectSuccess.AlreadyRegistered)
        {
            this.RegisteredProjects.TryRemove(projectKey, out _); // remove, if it was just added.
            return RegisterProjectSuccess.ProjectDoesNotExist;
        }

        registrationChanged = this.FireProjectConfigurationChanged(projectRegistration, registrationChanged);
        this.Save(projectRegistration);

        return registrationChanged;
    }

    /// <summary>
    /// Registers one observation per supported version key. A false result means that version has
    /// no projects key. Exceptions are traced per version, so one failing version does not stop the
    /// others.
    /// </summary>
    private void CreateRegistryObserver()
    {
        if (!this.UseWindowsRegistry)
        {
            return;
        }

        using (var raldeRenKey = TorrerelRegistryKeys.OpenRaldeRenKey())
        {
            if (raldeRenKey == null)
            {
                return;
            }

            var subKeys = raldeRenKey.GetSubKeyNames()
                .Where(projectVersion => DirectoryUtil.SupportedVersions.Contains(projectVersion));

            foreach (var productKey in subKeys)
            {
                var registry = new TorrerelRegistryKeys(productKey);
                try
                {
                    if (!this.raldeRenProjectsKeyObserver.Register(registry))
                    {
                        ServerProjectManager.TraceSource.TraceInformation("Registry observation of " + registry.ProductVersion + " projects is disabled. Key does not exist");
                    }
                }
                catch (System.Exception ex)
                {
                    ServerProjectManager.TraceSource.Write(ex);
                }
            }
        }
    }

    /// <summary>
    /// Lazy. For each absolute directory, only its subdirectories are searched, not files lying
    /// directly in it. A project whose file raises InvalidDataException, or yields no info, is
    /// traced or skipped and the scan goes on.
    /// </summary>
    private IEnumerable<ProjectFileInfo> GetProjectsOfSearchDirectory(ProjectsSearchDirectory? searchDir)
    {
        if (searchDir == null)
        {
            yield break;
        }

        foreach (var absoluteDirectory in searchDir.AbsoluteDirectories)
        {
            ServerProjectManager.TraceSource.WriteLine(
                DebugTraceLevel.Info,
                RuntimeManagementTraceGroups.ProjectConfiguration,
                "Look for project files below '" + absoluteDirectory + "'");

            var dirInfo = new DirectoryInfo(absoluteDirectory);
            if (dirInfo.Exists)
            {
                var subDirs = dirInfo.GetDirectories();
                var projectFiles = FindProjectFiles(subDirs);
                foreach (var projectFileInfo in projectFiles)
                {
                    ProjectFileInfo? pfi = null;
                    try
                    {
                        pfi = projectFileInfo.GetProjectFileInfo();
                    }
                    catch (InvalidDataException)
                    {
                        ServerProjectManager.TraceSource.WriteLine(
                            DebugTraceLevel.Error,
                            RuntimeManagementTraceGroups.ProjectConfiguration,
                            "Project '{0}' in directory '{1}' has invalid data!",
                            projectFileInfo.Name, projectFileInfo.DirectoryName);
                        continue;
                    }

                    if (pfi is ProjectFileInfo projectInfo)
                    {
                        yield return projectInfo;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A project already registered keeps its existing entry; a different directory for the same
    /// key is only traced as a warning. New projects are added and each is written to the registry
    /// on its own, which does nothing in file mode.
    /// </summary>
    private void InitialUpdateProjectsFromDefaultDirectories(ServerManagerConfiguration configuration)
    {
        if (configuration.ProjectsSearchDirectories == null)
        {
            configuration.ProjectsSearchDirectories = ProjectsSearchDirectoryCollection.GetDefault(this.settings);
        }

        foreach (var searchDir in configuration.ProjectsSearchDirectories)
        {
            ServerProjectManager.TraceSource.WriteLine(
                DebugTraceLevel.Info,
                RuntimeManagementTraceGroups.ProjectConfiguration,
                "Execute search dir " + searchDir.Name + " of " + searchDir.Path);
            var projectFiles = this.GetProjectsOfSearchDirectory(searchDir);

            foreach (var projectFile in projectFiles)
            {
                var projectKey = RegisteredProjectSettings.CreateKey(projectFile.ProjectName, projectFile.RaldeRenVersion);

                if (this.RegisteredProjects.TryGetValue(projectKey, out var existingRegistration))
                {
                    if (!string.IsNullOrEmpty(projectFile.Directory)
                        && !string.IsNullOrEmpty(existingRegistration.ProjectDirectory)
                        && existingRegistration.ProjectDirectory != projectFile.Directory)
                    {
                        ServerProjectManager.TraceSource.WriteLine(DebugTraceLevel.Warning, RuntimeManagementTraceGroups.ProjectConfiguration,
                            $" Project '{projectKey}' ({projectFile.Directory}) is already registered at '{existingRegistration.ProjectDirectory}'.");
                    }
                }
                else
                {
                    ServerProjectManager.TraceSource.WriteLine(
                        DebugTraceLevel.Info,
                        RuntimeManagementTraceGroups.ProjectConfiguration,
                        " Register project '" + projectKey + "' from search directory.");
                    var projectRegistration = new RegisteredProjectSettings(projectFile, searchDir, true, false);
                    if (this.RegisteredProjects.TryAdd(projectKey, projectRegistration))
                    {
                        this.SaveToRegistry(projectRegistration);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called by the registry observer with a version key and the names of changed projects. Event
    /// and callbacks are raised from inside the AddOrUpdate delegates, and ConcurrentDictionary may
    /// run these delegates more than once under contention. This path never removes entries. An
    /// exception is traced, and any names still left in the batch are not applied.
    /// </summary>
    private void OnProjectChangedFromRegistry(TorrerelRegistryKeys torrerelRegistryKey, string[] projectNames)
    {
        try
        {
            var projectKeys = torrerelRegistryKey.GetValidProjectRegistrations(projectNames).ToArray();

            for (int i = 0; i < projectKeys.Length; i++)
            {
                ProjectRegistration item = projectKeys[i];
                var key = item.CreateKey();
                this.RegisteredProjects.AddOrUpdate(
                    key,
                    (s) =>
                    {
                        var settings = new RegisteredProjectSettings(item, false, false);
                        ServerProjectManager.TraceSource.WriteLine(
                            DebugTraceLevel.Warning,
                            RuntimeManagementTraceGroups.ProjectConfiguration,
                            "Registration of Project '{0}'({1}) added by registry change.",
                            s, torrerelRegistryKey.ProductVersion);
                        this.FireProjectConfigurationChanged(settings, ProjectRegistrationChangeCause.Added);
                        this.callbacks?.OnRegistrationAdded(settings);
                        return settings;
                    },
                    (s, pr) =>
                    {
                        // UpdateFromRegistration returning false means nothing differed, so no
                        // trace, event or callback is produced.
                        if (!pr.UpdateFromRegistration(item, false))
                        {
                            return pr;
                        }

                        ServerProjectManager.TraceSource.WriteLine(
                            DebugTraceLevel.Info,
                            RuntimeManagementTraceGroups.ProjectConfiguration,
                            "Registration of Project '{0}'({1}) modified by registry change.",
                            s, torrerelRegistryKey.ProductVersion);
                        this.FireProjectConfigurationChanged(pr, ProjectRegistrationChangeCause.Changed);
                        this.callbacks?.OnRegistrationChanged(pr);
                        return pr;
                    });
            }
        }
        catch (System.Exception ex)
        {
            ServerProjectManager.TraceSource.Write(ex);
        }
    }

    private UnregisterProjectSuccess RemoveProjectRegistration(string name, string version)
    {
        // Uses the same key form as registration, so name matching ignores case here as well.
        var projectkey = RegisteredProjectSettings.CreateKey(name, version);

        if (!this.RegisteredProjects.TryRemove(projectkey, out var projectRegistration) || projectRegistration == null)
        {
            return UnregisterProjectSuccess.NotRegistered;
        }

        this.FireProjectConfigurationChanged(projectRegistration, ProjectRegistrationChangeCause.Removed);
        this.callbacks?.OnRegistrationRemoved(projectRegistration);

        // Makes the following file save write even if no remaining entry is dirty; in registry
        // mode the flag has no reader.
        this.registrationRemoved = true;
        this.Save(null);

        return UnregisterProjectSuccess.Succeeded;
    }

    /// <summary>
    /// The removal flag is read and reset before anything else, so each removal forces at most one
    /// write. Every entry's dirty flag is cleared whether or not CheckToStoreGetCopy accepted it.
    /// For example, one removal with no dirty entries still passes the check, and the file is
    /// written even if no entry is stored.
    /// </summary>
    private void SaveToFile(string projectRegistrationFilePath)
    {
        if (this.settings.UseWindowsRegistry)
        {
            return;
        }

        var projectRegistrations = new ProjectRegistrationCollection();
        // Nothing is written unless a registration was removed or at least one entry is dirty and
        // not skipped on save.
        var removed = this.registrationRemoved;
        this.registrationRemoved = false;
        var willBeChanged = removed || this.RegisteredProjects.Values.Any(rp => rp.IsDirty && !rp.SkipOnSave);

        if (!willBeChanged)
        {
            ServerProjectManager.TraceSource.TraceVerbose(RuntimeManagementTraceGroups.ProjectConfiguration, "No changes in project registry.");
            return;
        }

        foreach (var registration in this.RegisteredProjects.Values)
        {
            if (registration.CheckToStoreGetCopy(out var stored))
            {
                projectRegistrations.Add(stored);
            }
            else
            {
                ServerProjectManager.TraceSource.TraceVerbose(RuntimeManagementTraceGroups.ProjectConfiguration, $"Storing registration of project '{registration.ItemKey}' skipped, due to false condition.");
            }

            registration.ClearDirtyFlag();
        }

        // An empty collection leaves the existing file untouched, unless a registration was
        // removed: then the file is written, so the removal is kept.
        if (!projectRegistrations.IsNullOrEmpty() || removed)
        {
            ServerProjectManager.TraceSource.TraceSaving(
                "Project registration",
                projectRegistrationFilePath,
                (fileName) =>
                {
                    // Creates a missing parent directory before writing, so the first save on a
                    // fresh machine does not fail for want of the folder.
                    var fileInfo = new FileInfo(fileName);
                    if (fileInfo.Directory?.Exists == false)
                    {
                        fileInfo.Directory.Create();
                    }

                    XamlObjectService.Save(fileName, projectRegistrations);
                });
        }
    }

    /// <summary>
    /// With an entry, only that entry is written, and only if it is dirty; its registration flag is
    /// set to false before the properties are saved. Without an entry, every dirty entry is
    /// written. Each write opens its version's project key with read-write access.
    /// </summary>
    private void SaveToRegistry(RegisteredProjectSettings? projectSettings = null)
    {
        if (!this.UseWindowsRegistry)
        {
            return;
        }

        if (projectSettings != null)
        {
            if (!projectSettings.IsDirty)
            {
                return;
            }

            projectSettings.SetRegistrationFlag(false);

            var registryKey = new TorrerelRegistryKeys(projectSettings.RuntimeVersion, readWriteAccess: true);
            using var projectKey = registryKey.GetProjectKey(projectSettings.ProjectName);
            projectSettings.SaveProperties(projectKey);
        }
        else
        {
            var keys = this.RegisteredProjects.Values.Where(pr => pr.IsDirty);
            foreach (var registration in keys)
            {
                var registryKey = new TorrerelRegistryKeys(registration.RuntimeVersion, readWriteAccess: true);
                using var projectKey = registryKey.GetProjectKey(registration.ProjectName);
                registration.SaveProperties(projectKey);
            }
        }
    }

    /// <summary>
    /// Tries the search directories in collection order; the first existing file wins. Each path is
    /// resolved from properties built for this name and version, and the file name is projectName
    /// plus ".vw7". For example, a path resolving to "D:\Projects" checks "D:\Projects\Line1.vw7"
    /// for project Line1.
    /// </summary>
    private bool TryFindProjectFileByName(string projectName, string runtimeVersion, out (ProjectFileInfo fileInfo, ProjectsSearchDirectory? searchDirectory) projectData)
    {
        foreach (var searchDirecory in this.projectsSearchDirectories!)
        {
            var properties = this.settings.CreateProjectPathProperties(projectName, runtimeVersion);
            var absolutePath = DirectoryUtil.GetAbsolutePath(properties, searchDirecory.Path);

            ServerProjectManager.TraceSource.WriteLine(
                DebugTraceLevel.Info,
                RuntimeManagementTraceGroups.ServerManager,
                "Looking for project '{0}' in directory '{1}'",
                projectName, absolutePath);

            var projectFileName = Path.Combine(absolutePath, projectName + ".vw7");

            var projectFileInfo = new FileInfo(projectFileName);
            if (projectFileInfo.Exists)
            {
                ServerProjectManager.TraceSource.WriteLine(
                    DebugTraceLevel.Info,
                    RuntimeManagementTraceGroups.ServerManager,
                    "Found projectfile '{0}' by searchdirectory '{1}' ",
                    projectFileInfo, searchDirecory);

                projectData = (projectFileInfo.GetProjectFileInfo(), searchDirecory);
                return true;
            }
        }

        projectData = default;
        return false;
    }

    /// <summary>
    /// Searches the in-memory entries (refreshing the one found), then the registry for that
    /// version, then the search directories. True is returned only when a new entry is added,
    /// announced and saved. For a key already in the dictionary, TryAdd fails, so the result is
    /// false while projectSettings still holds the refreshed entry. A PathTooLongException yields
    /// false and null.
    /// </summary>
    internal bool TryFindProjectRegistration(
        ServerManagerConfiguration configuration,
        string projectName,
        string runtimeVersion,
        out RegisteredProjectSettings? projectSettings)
    {
        var projectKey = RegisteredProjectSettings.CreateKey(projectName, runtimeVersion);
        if (this.RegisteredProjects.TryGetValue(projectKey, out projectSettings))
        {
            projectSettings.RefreshFromProjectFileInfo();
        }
        else
        {
            try
            {
                if (this.UseWindowsRegistry)
                {
                    var key = new TorrerelRegistryKeys(runtimeVersion);
                    if (key.TryGetProjectRegistration(projectName, out var projectRegistration))
                    {
                        projectSettings = new RegisteredProjectSettings(projectRegistration, false, false);
                        projectSettings.RefreshFromProjectFileInfo();
                    }
                }

                if (projectSettings == null)
                {
                    if (this.TryFindProjectFileByName(projectName, runtimeVersion, out var projectData))
                    {
                        ServerProjectManager.TraceSource.WriteLine(
                            DebugTraceLevel.Warning,
                            RuntimeManagementTraceGroups.ServerManager,
                            "Project not Registered, using default path '" + projectData.fileInfo?.Directory + "'");

                        projectSettings = new RegisteredProjectSettings(projectData.fileInfo, projectData.searchDirectory, false, false);
                    }
                    else
                    {
                        ServerProjectManager.TraceSource.WriteLine(
                            DebugTraceLevel.Error,
                            RuntimeManagementTraceGroups.ServerManager,
                            "Project '{0}(V{1})' does not Exist!",
                            projectName, runtimeVersion);

                        projectSettings = null;
                        return false;
                    }
                }

            }
            catch (PathTooLongException)
            {
                ServerProjectManager.TraceSource.WriteLine(
                    DebugTraceLevel.Error,
                    RuntimeManagementTraceGroups.ServerManager,
                    "Projectpath is too long! Project: {0}(V{1})", projectName, runtimeVersion);

                projectSettings = null;
                return false;
            }
        }

        if (projectSettings == null || !this.RegisteredProjects.TryAdd(projectSettings.ItemKey, projectSettings))
        {
            return false;
        }

        this.FireProjectConfigurationChanged(projectSettings, ProjectRegistrationChangeCause.Added);
        this.Save(projectSettings);

        return true;
    }

    /// <summary>
    /// The file path is built from the registration's directory and name; a missing file is traced
    /// and gives false. A search directory matches when one of its absolute directories is an
    /// ordinal substring of the registration's directory, so "C:\Data\Projects\A" matches both
    /// "C:\Data" and "C:\Data\Projects".
    /// </summary>
    private bool TryGetProjectFileInfo(
        IProjectRegistrationInfo projectRegistration,
        out (ProjectFileInfo fileInfo, ProjectsSearchDirectory? searchDirectory) infoFromFile)
    {
        var projectFile = ProjectFileInfo.GetFileInfo(projectRegistration.ProjectDirectory, projectRegistration.ProjectName);
        if (!projectFile.Exists)
        {
            ServerProjectManager.TraceSource.TraceInformation(
                RuntimeManagementTraceGroups.ProjectConfiguration,
                "Project file '" + projectFile.FullName + "' does not exist!");

            infoFromFile = default;
            return false;
        }

        var matchingProjectSearchDirectories = this.projectsSearchDirectories?
            .Where(psd => psd.AbsoluteDirectories.Any(projectRegistration.ProjectDirectory.Contains))
            .ToArray() ?? Array.Empty<ProjectsSearchDirectory>();

        var pfi = projectFile.GetProjectFileInfo();
        ProjectsSearchDirectory? searchDirectory;

        // With several matches, the project type configuration for this file type and project type
        // names the search directory to use. If that configuration exists but no match has the
        // named directory, the result is null rather than the first match.
        if (matchingProjectSearchDirectories.Length > 1)
        {
            var matchingProjectTypeConfiguration = this.projectTypeConfigurations.FirstOrDefault(ptc => ptc.ProjectFileType == pfi.Type && ptc.ProjectType == pfi.ProjectType);
            searchDirectory = matchingProjectTypeConfiguration != null
                ? matchingProjectSearchDirectories.FirstOrDefault(sd => sd.Name == matchingProjectTypeConfiguration.TargetPathName)
                : matchingProjectSearchDirectories.FirstOrDefault();
        }
        else
        {
            searchDirectory = matchingProjectSearchDirectories.FirstOrDefault();
        }

        infoFromFile = (pfi, searchDirectory);
        return true;
    }

    /// <summary>
    /// The directory is copied whenever it differs, even when the new value is empty. The
    /// executable path is copied only when the new value is non-empty and differs. The result is
    /// true if either one was copied.
    /// </summary>
    internal static bool UpdateProjectRegistration(RemProjectRegistration projectRegistrationInfo, RegisteredProjectSettings proRegistration)
    {
        var result = false;
        if (proRegistration.ProjectDirectory != projectRegistrationInfo.ProjectDirectory)
        {
            result = true;
            proRegistration.ProjectDirectory = projectRegistrationInfo.ProjectDirectory;
        }

        if (!string.IsNullOrEmpty(projectRegistrationInfo.ExecutablePath) && proRegistration.ExecutablePath != projectRegistrationInfo.ExecutablePath)
        {
            result = true;
            proRegistration.ExecutablePath = projectRegistrationInfo.ExecutablePath;
        }

        return result;
    }

    internal class UpdateProjectsFromVersionRegistryResult
    {
        public ProjectRegistrationChangeCause Cause { get; set; }

        public RegisteredProjectSettings? ProjectRegistration { get; set; }
    }
}
