using System;
using System.Collections.Concurrent;
using System.Reflection;

using MelveLor.Development.Services;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB
{
    /// <summary>
    /// One process-wide instance is handed out through GetObject, possibly across AppDomains.
    /// Opened projects are cached per ProjectInfo, with separate caches for normal and merger
    /// projects.
    /// </summary>
    public class Provider : MarshalByRefObject, IProvider
    {
        #region Fields (3)

        private static Provider provider;

        /// <summary>
        /// The map of the merger projects, at the most only one entry at each time.
        /// </summary>
        private readonly ConcurrentDictionary<ProjectInfo, Lazy<ProviderProject>> mergerProjects = new ConcurrentDictionary<ProjectInfo, Lazy<ProviderProject>>();

        /// <summary>
        /// The map of the ralderen projects.
        /// </summary>
        private readonly ConcurrentDictionary<ProjectInfo, Lazy<ProviderProject>> projects = new ConcurrentDictionary<ProjectInfo, Lazy<ProviderProject>>();

        #endregion Fields

        #region Constructors (1)

        private Provider()
        {
        }

        #endregion Constructors

        #region Methods (6)

        // Public Methods (4) 

        /// <summary>
        /// This method is called by the RaldeRen.NET VWDeveloper, Runner or PlugIns. It searches
        /// for the object and creates a new instance when this object is not found.
        /// </summary>
        /// <returns>Returns the (new) instance of the Provider object.</returns>
        public static Provider GetObject()
        {
            // If the object is not already instantiated, create it.
            // Otherwise, return a reference to the existing object.
            if (provider == null)
            {
                provider = new Provider();
            }

            return provider;
        }

        /// <summary>
        /// Returning null gives the remoted instance an unlimited lease, so remote references to it
        /// stay valid.
        /// </summary>
        public override object InitializeLifetimeService() {
            return null;
        }

        /// <summary>
        /// The function OpenMergerProject that is called by the RaldeRen.NET VWCopy. It copies data from the loaded project to the distination project
        /// </summary>
        /// <param name="strVwnFileFullName">Name of the merger project</param>
        /// <returns>Returns a new instance of the <see cref="ICommunicator" />.</returns>
        public ICommunicator OpenMergerProject(string strVwnFileFullName) {
            ProjectInfo projectInfo = new ProjectInfo(strVwnFileFullName);
            return TryOpenProject(projectInfo, isMergerProject: true);
        }

        /// <summary>
        /// This method is called by the RaldeRen.NET VWDeveloper service to open a project that will be passed to the instance of the
        /// RaldeRen.NET VWDeveloper service IDEBaseServices.ProjectTree.SelectProject method as an IProjetInfo object.
        /// This method also called by the plug-ins to obtain a Communicator with the given PlugInNet project.
        /// </summary>
        /// <param name="projectInfo">This is the info for the project to be opened.</param>
        /// <returns>Returns a new instance of the <see cref="ICommunicator" />.</returns>
        public ICommunicator OpenProject(IProjectInfo projectInfo) {
            return TryOpenProject(projectInfo);
        }

        /// <summary>
        /// This method is called by the RaldeRen.NET VWRunner service when a MelveLor project is opened.
        /// The drawing plug-in also uses this method when opening a project.
        /// </summary>
        /// <param name="strVwnFileFullName">The full name of the project file to be opened.</param>
        /// <returns>Returns a new instance of the <see cref="ICommunicator" />.</returns>
        /// <seealso cref="ICommunicator" />
        public ICommunicator OpenProject(string strVwnFileFullName) {
            ProjectInfo projectInfo = new ProjectInfo(strVwnFileFullName);
            return TryOpenProject(projectInfo);
        }

        // Private Methods (2) 

        private void proj_Disposed(object sender, EventArgs e) {
            ProviderProject proj = sender as ProviderProject;
            if (proj != null) {
                proj.Disposed -= proj_Disposed;

                Lazy<ProviderProject> trash;
                this.projects.TryRemove((ProjectInfo)proj.ProjectInfo, out trash);
                this.mergerProjects.TryRemove((ProjectInfo)proj.ProjectInfo, out trash);
            }
        }

        /// <summary>
        /// Opens the project and stores it in the cache.
        /// </summary>
        /// <param name="projectInfo">The project info with project name, project path and the project's main file name.</param>
        /// <param name="isMergerProject">A value indicating whether the project is opened as merger project.</param>
        /// <returns></returns>
        private ICommunicator TryOpenProject(IProjectInfo projectInfo, bool isMergerProject = false) {
            // Re-reads the project file even when a ProjectInfo was passed in, so the cache key
            // always reflects the file's current content.
            ProjectInfo info = new ProjectInfo(projectInfo);
            // An incomplete info would make GetHashCode throw on a null name or version, so it
            // must be rejected before the dictionary lookup.
            if (!info.IsComplete) {
                return null;
            }

            ProviderProject proj;
            if (isMergerProject) {
                // Lazy ensures that, when several threads race on the same key, only the instance
                // stored in the dictionary is opened, and at most once.
                Lazy<ProviderProject> pair = mergerProjects.GetOrAdd(info, i => new Lazy<ProviderProject>(() => OpenToModify(i, true)));
                proj = pair.Value;
            } else {
                Lazy<ProviderProject> pair = projects.GetOrAdd(info, i => new Lazy<ProviderProject>(() => OpenToModify(i, false)));
                proj = pair.Value;
            }

            // A failed open leaves the null-valued Lazy in the cache, so later opens of the same
            // project also return null without retrying.
            if (proj == null) {
                return null;
            }

            // Each caller gets its own communicator onto the shared cached project.
            return proj.NewCommunicator();
        }

        /// <summary>
        /// Opens the project and stores it in the global cache.
        /// </summary>
        /// <param name="info">The project info containing at least the project name.</param>
        /// <param name="isMergerPrj">A value indicating whether the project is opened as merger project.</param>
        /// <returns></returns>
        /// <remarks>This method does not check whether the project is already in the cache so the cache must be updated by the caller</remarks>
        private ProviderProject OpenToModify(ProjectInfo info, bool isMergerPrj) {
            ProviderProject proj;
            try {
                // Any exception is logged, shown to the user and turned into a null result;
                // callers never see it.
                proj = new ProviderProject(info, isMergerPrj);
            } catch(Exception ex) {
                RaldeRenProjectOpenException outer = new RaldeRenProjectOpenException(info.ProjectPath, info.ProjectName, info.Version, ex);
                ErrLog.Log(MethodInfo.GetCurrentMethod(), "Can not open project!", outer, ErrorType.Severe);
                RaldeRenInfoHelper.ShowGlobalMessageBox(outer);
                return null;
            }

            // Subscribed only after successful construction, so the cache entry is removed when
            // the project is disposed.
            proj.Disposed += proj_Disposed;

            return proj;
        }

        #endregion Methods
    }
}
