/*
 * Opens a project's .vw7 file on construction and builds a SystemDictionary of subsystems that act
 * on it: Project, Language and DataAccess always, plus Alarm, Recipe, Security, Trend and Logging
 * when the project is not view-only and the matching server component is active. Changes to that
 * dictionary are relayed as this connection's own SystemAdded and SystemRemove events. Language
 * data is cached: TextsLanguages is rebuilt only when flagged, and the two localized helpers are
 * built lazily and dropped whenever the development LCID or the language set changes. The
 * constructor's order matters: serializer logging is attached before the load, systems are created
 * from the loaded file, then dictionary events are attached, and the project is registered with
 * the external change manager last. Dispose undoes the registrations and empties the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using RaldeRen;
using RaldeRen.Global;
using RaldeRen.Global.Helper;
using RaldeRen.PDB.TORTABEX.Systems.DataAccess;
using RaldeRen.PDB.TORTABEX.Systems.Language;
using RaldeRen.PDB.TORTABEX.Systems.Language.Helper;
using RaldeRen.PDB.TORTABEX.Systems.Project.Helper;
using RaldeRen.ProjectFileModel;
using RaldeRen.Xaml;
using MelveLor;
using MelveLor.Development;
using MelveLor.Development.Services;
using MelveLor.PDB;
using MelveLor.PDB.Collections;

namespace RaldeRen.PDB.TORTABEX
{
    /// <summary>
    /// Database connection for one project; each subsystem receives this instance in its
    /// constructor and reads project, settings and language state through it.
    /// </summary>
    public class DBConnectTORTABEX : IDatabaseConnection, IDisposable
    {
        #region attributes

        /// <summary>
        /// Set in the constructor and cleared to null on Dispose.
        /// </summary>
        private IProjectInfo projectInfo = null;
        private ProjectFile projectFile = null;
        /// <summary>
        /// Caches for the two settings-backed properties below; null means the value has not been
        /// read from SettingsFile yet.
        /// </summary>
        private bool? includeLoggingSystemData = null;
        private bool? includeVariableSystemData = null;

        /// <summary>
        /// LCID, Id
        /// </summary>
        private List<Tuple<string, int>> textsLanguages = null;
        /// <summary>
        /// Built on first access and reset to null by DevelopmentLCID and LanguageChanged, so the
        /// next access builds them from current data.
        /// </summary>
        private LocalizedTextsHelper localizedTextsHelper = null;
        private LocalizedNameHelper localizedNameHelper = null;

        /// <summary>
        /// Starts true so the first read of TextsLanguages builds the list.
        /// </summary>
        private bool TextsLanguagesHasChanged { get; set; } = true;

        /// <summary>
        /// Read once from the global settings when the instance is created and not refreshed
        /// afterward.
        /// </summary>
        internal bool QuadatoFlag { get; } = MelveLor.Development.Services.Settings.GlobalSettings.GetValue("Development/LanguageSystem", "SystemTextsEditable", false, true);

        #endregion attributes

        #region constructors
        public DBConnectTORTABEX(IProjectInfo projectInfo)
        {
            // Attached before the project file is loaded below, so an unhandled serializer
            // exception raised during that load is logged by the handlers in this class.
            this.AttachXamlSerializerEvents();

            this.projectInfo = projectInfo;
            this.SettingsFile = MelveLor.Development.Services.Settings.GetProjectSettings(projectInfo);


            // Collections are loaded eagerly rather than on first use.
            ProjectFileFactory factory = new ProjectFileFactoryXaml { LoadCollectionsLazy = false };
            // The path is built as ProjectPath\ProjectName.vw7 (with this system's separator). For
            // example, "C:\P" and "Plant" give "C:\P\Plant.vw7".
            this.projectFile = factory.LoadProjectFile(Path.Combine(projectInfo.ProjectPath, projectInfo.ProjectName + ".vw7"));

            // Needs projectInfo and projectFile already set; the systems read both while they are
            // created.
            this.CreateSystems();
            
            // Attached only after CreateSystems, so the initial additions do not raise this
            // connection's SystemAdded event.
            AttachToSystemDictionaryEvents();

            // Runs last because it reads the loaded project file, its content directory and the
            // language system.
            CreateProjectFilesWatcher();
        }

        ~DBConnectTORTABEX()
        {
            // Passing false does nothing in this class, because all cleanup in Dispose(bool) sits
            // inside the disposing branch.
            this.Dispose(false);
        }

        #endregion constructors
        #region IDisposable Implementation

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only explicit disposal (disposing true) unregisters the project, detaches events and
        /// empties the dictionary.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                MelveLor.Development.Services.ProjectExternalChangeManager.RemoveProject(this.projectFile.Name);
                this.DetachXamlSerializerEvents();
                // Detached before the Clear below, so clearing the dictionary raises no
                // SystemRemove events from this connection.
                DetachFromSystemDictionaryEvents();

                if (this.systems != null)
                {
                    this.systems.Clear();
                }
                // After disposal Systems returns null.
                this.systems = null;

                this.projectInfo = null;
            }
        }

        #endregion IDisposable Implementation

        /// <summary>
        /// ProjectInfo for acutal Project
        /// </summary>
        public IProjectInfo ProjectInfo
        {
            get
            {
                return this.projectInfo;
            }
        }

        /// <summary>
        /// Project-level settings obtained in the constructor; the settings properties below skip
        /// reading and writing when it is null.
        /// </summary>
        internal SettingsFile SettingsFile { get; private set; }

        internal bool IncludeLoggingSystemData
        {
            get
            {
                // Read once, with true as the default argument; later gets return the cached value
                // until the setter replaces it.
                if (this.SettingsFile != null && this.includeLoggingSystemData == null)
                {
                    this.includeLoggingSystemData = this.SettingsFile.GetValue("Development/ServerSystems/LoggingSystem/SystemData", "IncludeLoggingSystemData", true, true);
                }

                // Yields false when there is no settings file and the value was therefore never
                // read.
                return this.includeLoggingSystemData.GetValueOrDefault();
            }

            set
            {
                // Without a settings file the assignment is ignored and the cache is not updated
                // either.
                if (this.SettingsFile != null)
                {
                    this.SettingsFile.SetValue("Development/ServerSystems/LoggingSystem/SystemData", "IncludeLoggingSystemData", value);
                    this.includeLoggingSystemData = value;
                }
            }
        }

        /// <summary>
        /// Same caching and write-through rules as IncludeLoggingSystemData, under the
        /// VariableSystem settings path.
        /// </summary>
        internal bool IncludeVariableSystemData
        {
            get
            {
                if (this.SettingsFile != null && this.includeVariableSystemData == null)
                {
                    this.includeVariableSystemData = this.SettingsFile.GetValue("Development/ServerSystems/VariableSystem/SystemData", "IncludeVariableSystemData", true, true);
                }

                return this.includeVariableSystemData.GetValueOrDefault();
            }

            set
            {
                if (this.SettingsFile != null)
                {
                    this.SettingsFile.SetValue("Development/ServerSystems/VariableSystem/SystemData", "IncludeVariableSystemData", value);
                    this.includeVariableSystemData = value;
                }
            }
        }

        /// <summary>
        /// Save the connection data of actual Project
        /// </summary>
        public void Save()
        {
            // Watching for this project is switched off for the duration of the save and switched
            // back on afterwards.
            ProjectExternalChangeManager.StopProjectWatch(projectFile.Name);

            if (this.projectFile != null)
            {
                ProjectSystem projectsystem = this.projectFile.GetSystem<ProjectSystem>();
                if (projectsystem != null && projectsystem.GlobalConfig != null)
                {
                    // The last-modified stamp is set just before writing, so it is stored in the
                    // same save.
                    projectsystem.GlobalConfig.DateLastModified = DateTime.Now.ToRaldeRenInvariantString();
                }
                this.projectFile.Save();
            }
            ProjectExternalChangeManager.StartProjectWatch(projectFile.Name);
        }

        /// <summary>
        /// Gets Fires when System is added in the DB (for example when a management node was expanded).
        /// Maybe launched in the worker thread.
        /// </summary>
        public event SystemChangedEventHandler SystemAdded;

        /// <summary>
        /// Gets Fires when System is removed from the DB.
        /// Maybe launched in the worker thread.
        /// </summary>
        public event SystemChangedEventHandler SystemRemove;

        #region Systems
        /// <summary>
        /// Created when the field is initialized, so it exists before the constructor body calls
        /// CreateSystems.
        /// </summary>
        private SystemDictionary systems = new SystemDictionary();

        /// <summary>
        /// Gets the collection of all systems in the project
        /// </summary>
        public SystemDictionary Systems
        {
            get
            {
                return this.systems;
            }
        }


        internal ProjectFile ProjectFile
        {
            get
            {
                return this.projectFile;
            }
        }


        /// <summary>
        /// Gets a reference to the internal "ProjectSystemHelper"
        /// </summary>
        internal ProjectSystemHelper GetProjectSystemHelper()
        {
            // Returns null when the project system is not a ProjectSystem or has not finished
            // initializing.
            var system = this.Systems[SystemTypes.Project] as RaldeRen.PDB.TORTABEX.Systems.Project.ProjectSystem;
            if (system != null && system.IsInitialized)
            {
                return system.ProjectSystemHelper;
            }

            return null;
        }

        #endregion Systems


        #region internal methods
        /// <summary>
        /// Gets a reference to the internal "LanguageSystemHelper"
        /// </summary>
        internal LanguageSystemHelper GetLanguageSystemHelper()
        {
            // Returns null when the language system is not a LanguageSystem or has not finished
            // initializing; TextsLanguages then yields an empty list.
            var system = this.Systems[SystemTypes.Language] as RaldeRen.PDB.TORTABEX.Systems.Language.LanguageSystem;
            if (system != null && system.IsInitialized)
            {
                return system.LanguageSystemHelper;
            }

            return null;
        }

        /// <summary>
        /// Stored as "L" followed by the numeric LCID; CreateSystems overwrites this default with
        /// the value from the project's global configuration.
        /// </summary>
        private string developmentLCID = "L1031";
        internal string DevelopmentLCID
        {
            get
            {
                return developmentLCID;
            }
            set
            {
                // Helpers are dropped only on a real change, so assigning the same value keeps the
                // cached helpers.
                if (developmentLCID != value)
                {
                    developmentLCID = value;

                    this.localizedTextsHelper = null;
                    this.localizedNameHelper = null;
                }
            }
        }

        /// <summary>
        /// Helpers are always dropped; the language list is rebuilt on its next read only when
        /// changed is true.
        /// </summary>
        internal void LanguageChanged(bool changed)
        {
            this.TextsLanguagesHasChanged = changed;
            this.localizedTextsHelper = null;
            this.localizedNameHelper = null;
        }

        internal List<Tuple<string, int>> TextsLanguages
        {
            get
            {
                // The flag is cleared before the rebuild, so when the language helper is not
                // available the list stays empty until LanguageChanged(true) is called again.
                // Example: languages with Lcid 1031 and 1033 give ("L1031", 1031) and ("L1033",
                // 1033).
                if (this.TextsLanguagesHasChanged)
                {
                    this.TextsLanguagesHasChanged = false;
                    this.textsLanguages = new List<Tuple<string, int>>();

                    var helper = GetLanguageSystemHelper();
                    if (helper != null)
                    {
                        foreach (RaldeRen.ProjectFileModel.Language language in helper.NewPdbLanguageSystem.Languages)
                        {
                            this.textsLanguages.Add(new Tuple<string, int>("L" + language.Lcid.ToString(), language.Lcid));
                        }
                    }
                }
                return this.textsLanguages;
            }
        }

        internal LocalizedTextsHelper LocalizedTextsHelper
        {
            get
            {
                if (this.localizedTextsHelper == null)
                {
                    // Takes the language list and DevelopmentLCID as they are at this moment;
                    // later changes reach it only through the resets above.
                    this.localizedTextsHelper = new LocalizedTextsHelper(this.TextsLanguages, this.DevelopmentLCID);
                }
                return this.localizedTextsHelper;
            }
        }
        internal LocalizedNameHelper LocalizedNameHelper
        {
            get
            {
                if (this.localizedNameHelper == null)
                {
                    this.localizedNameHelper = new LocalizedNameHelper(this.TextsLanguages, this.DevelopmentLCID);
                }
                return this.localizedNameHelper;
            }
        }

        #endregion

        /// <summary>
        /// Builds every system for the project; the Project system must come first and have its
        /// groups initialized, because the server-component checks below read its helper's
        /// configuration.
        /// </summary>
        private void CreateSystems()
        {
            var project = new RaldeRen.PDB.TORTABEX.Systems.Project.ProjectSystem(this);
            this.systems.Add(SystemTypes.Project, project);
            project.InitializeGroups();

            this.systems.Add(SystemTypes.Language, new RaldeRen.PDB.TORTABEX.Systems.Language.LanguageSystem(this));
            this.systems.Add(SystemTypes.DataAccess, new RaldeRen.PDB.TORTABEX.Systems.DataAccess.DataAccessSystem(this));

            // View-only projects get just the Project, Language and DataAccess systems.
            if (this.projectInfo.ProjectType != ProjectTypes.ViewOnly)
            {
                // Each optional system is added only when its server component is listed and
                // marked Active; a listed but inactive component adds nothing.
                if (project.ProjectSystemHelper.NewPdbProjectSystem.ServerConfig.ServerComponents.Contains("AlarmServer") &&
                    project.ProjectSystemHelper.NewPdbProjectSystem.ServerConfig.ServerComponents["AlarmServer"].Active)
                {
                    this.systems.Add(SystemTypes.Alarm, new RaldeRen.PDB.TORTABEX.Systems.Alarm.AlarmSystem(this));
                }

                if (project.ProjectSystemHelper.NewPdbProjectSystem.ServerConfig.ServerComponents.Contains("RecipeServer") &&
                    project.ProjectSystemHelper.NewPdbProjectSystem.ServerConfig.ServerComponents["RecipeServer"].Active)
                {
                    this.systems.Add(SystemTypes.Recipe, new RaldeRen.PDB.TORTABEX.Systems.Recipe.RecipeSystem(this));
                }

                if (project.ProjectSystemHelper.NewPdbProjectSystem.ServerConfig.ServerComponents.Contains("UserManagerServer") &&
                    project.ProjectSystemHelper.NewPdbProjectSystem.ServerConfig.ServerComponents["UserManagerServer"].Active)
                {
                    this.systems.Add(SystemTypes.Security, new RaldeRen.PDB.TORTABEX.Systems.Security.SecuritySystem(this));
                }

                if (project.ProjectSystemHelper.NewPdbProjectSystem.ServerConfig.ServerComponents.Contains("TrendServer") &&
                    project.ProjectSystemHelper.NewPdbProjectSystem.ServerConfig.ServerComponents["TrendServer"].Active)
                {
                    this.systems.Add(SystemTypes.Trend, new RaldeRen.PDB.TORTABEX.Systems.Trend.TrendSystem(this));
                }

                if (project.ProjectSystemHelper.NewPdbProjectSystem.ServerConfig.ServerComponents.Contains("LoggingServer") &&
                    project.ProjectSystemHelper.NewPdbProjectSystem.ServerConfig.ServerComponents["LoggingServer"].Active)
                {
                    this.systems.Add(SystemTypes.Logging, new RaldeRen.PDB.TORTABEX.Systems.Logging.LoggingSystem(this));
                }
            }

            // Reads the LCID column of the first row of the GlobalConfiguration list page, which
            // must hold at least one row; a value of 1033 gives "L1033". The field is set
            // directly, so the setter's helper reset is bypassed, and both helpers are still null
            // at this point.
            this.developmentLCID = "L" + ((DataTable)systems[SystemTypes.Project].GetDataPage("GlobalConfiguration", EditorTableTypes.list).Parameter).Rows[0]["LCID"];
            // Language groups are initialized only after DevelopmentLCID has been taken from the
            // project configuration.
            this.systems[SystemTypes.Language].InitializeGroups();
        }

        #region Events

        private void AttachXamlSerializerEvents()
        {
            XamlSerializer.UnhandledDeserializeException += XamlSerializer_UnhandledDeserializeException;
            XamlSerializer.UnhandledSerializeException += XamlSerializer_UnhandledSerializeException;
        }

        private void DetachXamlSerializerEvents()
        {
            XamlSerializer.UnhandledDeserializeException -= XamlSerializer_UnhandledDeserializeException;
            XamlSerializer.UnhandledSerializeException -= XamlSerializer_UnhandledSerializeException;
        }

        private void XamlSerializer_UnhandledSerializeException(object sender, UnhandledSerializeExceptionEventArgs e)
        {
            // A null message is logged as an empty string.
            var msg = e.Exception.Message ?? "";
            MelveLor.Development.Services.ErrLog.Log(MethodInfo.GetCurrentMethod(), msg, MelveLor.Development.Services.ErrorType.Normal);
        }

        private void XamlSerializer_UnhandledDeserializeException(object sender, UnhandledDeserializeExceptionEventArgs e)
        {
            var msg = e.Exception.Message ?? "";
            MelveLor.Development.Services.ErrLog.Log(MethodInfo.GetCurrentMethod(), msg, MelveLor.Development.Services.ErrorType.Normal);
        }


        /// <summary>
        /// captures the event from the delegate SystemAdded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="key"></param>
        private void _systems_SystemAdded(object sender, object key)
        {
            // Re-raised with this connection as sender; the dictionary key must be a SystemTypes
            // value for the cast to succeed.
            if (this.SystemAdded != null)
            {
                this.SystemAdded(this, new SystemChangedEventArgs((SystemTypes)key));
            }
        }

        /// <summary>
        /// captures the event from the delegate SystemRemove
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="key"></param>
        private void _systems_SystemRemove(object sender, object key)
        {
            if (this.SystemRemove != null)
            {
                this.SystemRemove(this, new SystemChangedEventArgs((SystemTypes)key));
            }
        }

        /// <summary>
        /// captures the event from the delegate ClearAllSystems
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _systems_ClearAllSystems(object sender, EventArgs e)
        {
            // Raises one SystemRemove for each key the dictionary holds at the time this handler
            // runs.
            foreach (SystemTypes st in this.systems.Keys)
            {
                if (this.SystemRemove != null)
                {
                    this.SystemRemove(this, new SystemChangedEventArgs(st));
                }
            }
        }

        private void AttachToSystemDictionaryEvents()
        {
            if (this.systems != null)
            {
                this.systems.SystemAdded += new DictionaryChangedHandler(_systems_SystemAdded);
                this.systems.SystemRemove += new DictionaryChangedHandler(_systems_SystemRemove);
                this.systems.ClearAllSystems += new EventHandler(_systems_ClearAllSystems);
            }
        }

        private void DetachFromSystemDictionaryEvents()
        {
            if (this.systems != null)
            {
                // Removing new delegate instances works because delegates compare equal when
                // target and method match.
                this.systems.SystemAdded -= new DictionaryChangedHandler(_systems_SystemAdded);
                this.systems.SystemRemove -= new DictionaryChangedHandler(_systems_SystemRemove);
                this.systems.ClearAllSystems -= new EventHandler(_systems_ClearAllSystems);
            }
        }

        /// <summary>
        ///  Create the watcher for content files
        /// </summary>
        private void CreateProjectFilesWatcher()
        {
            try
            {
                // Paths the change manager ignores; the first entry is the project file itself.
                List<string> ExceptExtansionList = new List<string>();
                ExceptExtansionList.Add(Path.Combine(this.projectFile.FilePath));

                // Language files are excluded only when languages are stored explicitly and the
                // content directory exists.
                if (ProjectFile.GetSystem<ProjectSystem>().GlobalConfig.StoreLanguagesExplicit && Directory.Exists(ProjectFile.ContentDirectory))
                {
                    //Find all languageFiles to ignore
                    var lngSystem = ProjectFile.GetSystem<RaldeRen.ProjectFileModel.LanguageSystem>();
                    if (lngSystem != null)
                    {

                        foreach (RaldeRen.ProjectFileModel.Language lng in lngSystem.Languages)
                        {
                            // For project "Plant" and Lcid 1031 this gives "Plant.1031.lng" under
                            // the content directory.
                            string fileName = String.Format("{0}.{1}.lng", this.ProjectInfo.ProjectName, lng.Lcid);
                            ExceptExtansionList.Add(ProjectFile.ContentDirectory + "\\" + fileName);
                        }
                    }
                }

                MelveLor.Development.Services.ProjectExternalChangeManager.AddProject(this.projectFile.Name, ExceptExtansionList);
            }
            catch (Exception ex)
            {
                // A failure is logged and construction continues without the project being
                // registered for watching.
                ErrLog.Log(MethodInfo.GetCurrentMethod(), "Error on createing 'project files source controling' module.", ex, ErrorType.Normal);
            }
        }

        #endregion Events
    }
}
