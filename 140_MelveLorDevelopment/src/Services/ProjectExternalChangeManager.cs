using System;
using System.Collections.Generic;
using System.IO;

namespace MelveLor.Development.Services
{
    /// <summary>
    /// Watches the folders of the open projects for changes made outside the studio (another
    /// program writing a project's files). A project is registered with the files that are not to
    /// be reported (its project file, its language files); the first of them gives the folder
    /// watched. The studio's own saves pause the watch (StopProjectWatch/StartProjectWatch).
    /// </summary>
    public static class ProjectExternalChangeManager
    {
        private class ProjectWatch
        {
            internal FileSystemWatcher Watcher;
            internal HashSet<string> ExceptFiles;
        }

        private static readonly Dictionary<string, ProjectWatch> projects = new Dictionary<string, ProjectWatch>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Raised with the project name and the full path of a file that changed outside.
        /// </summary>
        public static event Action<string, string> ProjectChangedExternally;

        public static void AddProject(string projectName, List<string> exceptFiles)
        {
            lock (projects)
            {
                RemoveProject(projectName);
                var watch = new ProjectWatch { ExceptFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase) };
                foreach (string file in exceptFiles)
                {
                    watch.ExceptFiles.Add(Path.GetFullPath(file.Replace('\\', Path.DirectorySeparatorChar)));
                }
                string folder = exceptFiles.Count > 0 ? Path.GetDirectoryName(Path.GetFullPath(exceptFiles[0].Replace('\\', Path.DirectorySeparatorChar))) : null;
                if (folder != null && Directory.Exists(folder))
                {
                    watch.Watcher = new FileSystemWatcher(folder) { IncludeSubdirectories = true };
                    FileSystemEventHandler handler = (s, e) => OnChanged(projectName, watch, e.FullPath);
                    watch.Watcher.Changed += handler;
                    watch.Watcher.Created += handler;
                    watch.Watcher.Deleted += handler;
                    watch.Watcher.Renamed += (s, e) => OnChanged(projectName, watch, e.FullPath);
                    watch.Watcher.EnableRaisingEvents = true;
                }
                projects[projectName] = watch;
            }
        }

        public static void RemoveProject(string projectName)
        {
            lock (projects)
            {
                ProjectWatch watch;
                if (projectName != null && projects.TryGetValue(projectName, out watch))
                {
                    watch.Watcher?.Dispose();
                    projects.Remove(projectName);
                }
            }
        }

        public static void StopProjectWatch(string projectName)
        {
            SetWatching(projectName, false);
        }

        public static void StartProjectWatch(string projectName)
        {
            SetWatching(projectName, true);
        }

        private static void SetWatching(string projectName, bool on)
        {
            lock (projects)
            {
                ProjectWatch watch;
                if (projectName != null && projects.TryGetValue(projectName, out watch) && watch.Watcher != null)
                {
                    watch.Watcher.EnableRaisingEvents = on;
                }
            }
        }

        private static void OnChanged(string projectName, ProjectWatch watch, string fullPath)
        {
            if (!watch.ExceptFiles.Contains(fullPath))
            {
                ProjectChangedExternally?.Invoke(projectName, fullPath);
            }
        }
    }
}
