/*
 * Reads two app settings about project file loading and chooses between the factory's synchronous
 * loader, run on the thread pool, and its native async loader. LoadSynchronous caches its first
 * result in a static field, so later changes to that setting are ignored for the rest of the
 * process. PreloadContent rereads its setting on every access.
 */
using System.Configuration;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using RaldeRen.ProjectFileModel;

namespace RaldeRen.Runtime
{
    public static class ProjectFileAsyncExtensions
    {
        /// <summary>
        /// Null until LoadSynchronous is first read; after that it holds the cached answer.
        /// </summary>
        private static bool? loadProjectSync;

        public static bool? PreloadContent
        {
            get
            {
                // A missing or unparsable value returns null, so callers can tell "not set" apart
                // from false. bool.TryParse ignores case.
                if (!bool.TryParse(ConfigurationManager.AppSettings["ProjectFile.PreloadContent"], out var preloadContent))
                {
                    return null;
                }
                else
                {
                    return preloadContent;
                }
            }
        }

        /// <summary>
        /// Gets the load synchronous (from the app setting 'ProjectFile.LoadSynchronous').
        /// </summary>
        /// <value>
        ///   <c>true</c> if asynchronous is disabled; otherwise, <c>false</c>.
        /// </value>
        public static bool LoadSynchronous
        {
            get
            {
                // A missing or invalid value such as "yes" fails TryParse and counts as false, and
                // that false is cached as well.
                var disableAsyncLoad = loadProjectSync ??
                       (bool.TryParse(ConfigurationManager.AppSettings["ProjectFile.LoadSynchronous"], out var val) && val);

                loadProjectSync = disableAsyncLoad;
                return disableAsyncLoad;
            }
        }

        /// <summary>
        /// Loads the project file asynchronously.
        /// </summary>
        /// <param name="pfFactory">The pf factory.</param>
        /// <param name="path">The path.</param>
        /// <param name="cancellation">The cancellation.</param>
        /// <returns>Project File.</returns>
        public static Task<ProjectFile> LoadAsync(this ProjectFileFactoryXaml pfFactory, string path, CancellationToken cancellation)
        {
            if (LoadSynchronous)
            {
                ProjectManager.TraceSource.TraceVerbose(ProjectManagerTraceGroups.LoadProjectFile, $"LoadProjectFile: '{path}' ");
                // The token is passed to Task.Run and to the loader. If it is cancelled before the
                // task starts, the loader is never called.
                return Task.Run(() => pfFactory.LoadProjectFile(path, cancellation), cancellation);
            }

            ProjectManager.TraceSource.TraceVerbose(ProjectManagerTraceGroups.LoadProjectFile, $"LoadProjectFileAsync: '{path}' ");
            return pfFactory.LoadProjectFileAsync(path, cancellation);
        }
    }
}
