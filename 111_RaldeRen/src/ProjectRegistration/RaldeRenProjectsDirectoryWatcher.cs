/*
 * Keeps project registrations in step with *.vw7 project files on disk, using one watcher per
 * existing directory of each search directory. InitializeProjectSearchDirectoriesObservation
 * builds and starts the watchers. Their Deleted and Changed events go to OnChanged, which
 * unregisters the project whose folder held a deleted file, or re-reads a changed file into the
 * registration service on a thread-pool task. Disposal walks the watcher array that initialization
 * fills, so initialization must run first.
 */
using System.IO;
using RaldeRen.ProjectFileModel;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ProjectRegistration;
internal class RaldeRenProjectsDirectoryWatcher : DisposableBase
{
    private readonly ProjectRegistrationService projectRegistrationService;

    /// <summary>
    /// Each watcher remembers the search directory it was made for, so a change event can pass that
    /// origin on when the file is registered.
    /// </summary>
    private sealed class ProjectDirectoriesFileSystemWatcher : FileSystemWatcher
    {
        public ProjectsSearchDirectory ProjectsSearchDirectory { get; }

        internal ProjectDirectoriesFileSystemWatcher(ProjectsSearchDirectory psd, string directoryFullName) : base(directoryFullName, "*.vw7")
        {
            this.ProjectsSearchDirectory = psd;

            // Because LastAccess is in the filter, a Changed event can come from reading a project
            // file as well as from writing it.
            NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.LastAccess;
            IncludeSubdirectories = true;
        }
    }

    public RaldeRenProjectsDirectoryWatcher(ProjectRegistrationService projectRegistration)
    {
        this.projectRegistrationService = projectRegistration;
    }

    private FileSystemWatcher[] theWatchers;

    private IEnumerable<FileSystemWatcher> CreateFileSystemWatcher(ProjectsSearchDirectoryCollection projectsSearchDirectories)
    {
        foreach (var projectsSearchDirectory in projectsSearchDirectories)
        {
            foreach (var directory in projectsSearchDirectory.AbsoluteDirectories)
            {
                // A directory that is missing at this point gets no watcher, even if it is created
                // later.
                if (!Directory.Exists(directory))
                {
                    continue;
                }

                var newWatcher = new ProjectDirectoriesFileSystemWatcher(projectsSearchDirectory, directory);
                newWatcher.Deleted += this.OnChanged;
                newWatcher.Changed += this.OnChanged;
                // Events start only once this is set, after both handlers are attached.
                newWatcher.EnableRaisingEvents = true;
                yield return newWatcher;
            }
        }
    }

    internal void InitializeProjectSearchDirectoriesObservation(ProjectsSearchDirectoryCollection projectsSearchDirectories)
    {
        // ToArray drives the lazy iterator. Without it, no watcher would be created or started.
        this.theWatchers = this.CreateFileSystemWatcher(projectsSearchDirectories).ToArray();
    }

    private async void OnChanged(object sender, FileSystemEventArgs e)
    {
        try
        {
            if (e.ChangeType.HasFlag(WatcherChangeTypes.Deleted))
            {
                var changedProjectFile = new FileInfo(e.FullPath);
                // A delete is matched by folder: the registration whose ProjectDirectory equals
                // the removed file's directory is the one unregistered.
                var registration = this.projectRegistrationService.RegisteredProjects.Values.SingleOrDefault(reg => reg.ProjectDirectory == changedProjectFile.DirectoryName);
                if (registration != null)
                {
                    await Task.Run(() => this.projectRegistrationService.UnregisterProject(registration.ProjectName, registration.RuntimeVersion));
                }
            }
            else if (e.ChangeType.HasFlag(WatcherChangeTypes.Changed))
            {
                var changedProjectFile = new FileInfo(e.FullPath);
                // The changed file is read into a registration tagged with the sending watcher's
                // search directory. The cast gives null if the sender is some other watcher.
                await Task.Run(() => this.projectRegistrationService.GetOrAddProjectRegistrationFromFile(ProjectFileExtensions.GetProjectFileInfo(changedProjectFile), (sender as ProjectDirectoriesFileSystemWatcher)?.ProjectsSearchDirectory));
            }
        }
        catch (Exception ex)
        {
            // The file may still be locked or unreadable (a later change event reads it again), or
            // two registrations share the directory; either is traced, not passed on.
            ServerProjectManager.TraceSource.Write(ex);
        }
    }

    /// <summary>
    /// Handlers are detached before each watcher is disposed, so no late event reaches this object.
    /// </summary>
    protected override void OnDisposeManaged()
    {
        foreach (var w in this.theWatchers)
        {
            w.Deleted -= this.OnChanged;
            w.Changed -= this.OnChanged;
            w.Dispose();
        }

        base.OnDisposeManaged();
    }
}
