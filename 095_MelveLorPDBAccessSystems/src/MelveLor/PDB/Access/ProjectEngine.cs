/*
 * Opens a project's database file, builds the systems that make up the project and passes on the
 * system collection's add, remove and clear events as this engine's own events. It also keeps
 * lazily built caches, each rebuilt only when it is null or a dirty flag is set: the plug-in
 * source project table and its editor table, two language lists, and a language enumeration.
 * LanguageChanged sets the language flags, and adding a plug-in source project marks the editor
 * table stale. Save stamps the modification time and then blocks until the file is saved. Dispose
 * detaches the event handlers and releases the database and the cached editor table.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using RaldeRen.DataAccessLayerMdb.ProjectFileMdb;
using RaldeRen.Development.PDB;
using RaldeRen.Global.Helper;
using MelveLor.Development.Services;
using MelveLor.PDB.Access.Systems;
using MelveLor.PDB.Access.Systems.Alarm;
using MelveLor.PDB.Access.Systems.DataAccess;
using MelveLor.PDB.Access.Systems.Language;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Access
{
    public class ProjectEngine : IDatabaseConnection, IDisposable
    {
        public HybridDictionary Parameters = new HybridDictionary();
        private string mProjectFile;
        private SystemDictionary mSystems = new SystemDictionary();
        private IProjectInfo mProjectInfo;
        private ProjectFileMdb projectFileMdb;
        /// <summary>
        /// Null until QuadatoFlag is first read; after that the stored value is reused.
        /// </summary>
        private bool? quadatoFlag;
        internal ProjectFileMdb ProjectFileMdb => projectFileMdb;

        /// <summary>
        /// Starts true so that the first read of FreeParametersLanguages builds the list.
        /// </summary>
        private bool FreeParametersLanguagesHasChanged { get; set; } = true;

        /// <summary>
        /// Starts true so that the first read of TextsLanguages builds the list.
        /// </summary>
        private bool TextsLanguagesHasChanged { get; set; } = true;

        internal bool QuadatoFlag
        {
            get
            {
                if (!quadatoFlag.HasValue)
                    quadatoFlag = MelveLor.Development.Services.Settings.GlobalSettings.GetValue("Development/LanguageSystem", "SystemTextsEditable", false, true);

                return quadatoFlag.Value;
            }
        }

        /// <summary>
        /// Does nothing when editorTable is null. Otherwise it copies the cached plug-in source
        /// project rows into it through PlugInHelper.
        /// </summary>
        internal void AddPlugInSourceProjectsToEditorTable(EditorTable editorTable)
        {
            if (editorTable != null)
            {
                var tmpEditorTable = GetPlugInSourceProjectsEditorTable();
                if (tmpEditorTable != null)
                {
                    PlugInHelper.AddPlugInSourceProjectsToEditorTable(tmpEditorTable, editorTable);
                    tmpEditorTable.Dispose();
                }
            }
        }


        /// <summary>
        /// Rebuilds only when no table exists yet or a new source project was added since the last
        /// build. Each row keeps the source row in ModelDefinition, next to copies of ID, ProjectID
        /// and ProjectName. AcceptChanges marks the filled rows as unchanged, so only later edits
        /// count as changes.
        /// </summary>
        private EditorTable GetPlugInSourceProjectsEditorTable()
        {
            if (EditorTableSourceProjects == null || EditorTableSourceProjectsHasChanged)
            {
                EditorTableSourceProjects = new EditorTable();
                EditorTableSourceProjects.Configuration = new ConfigurationDictionary(ResTextsPlugIns);

                var helper = new DefinitionDataRowInfoHelper<Row<TcfgPlugInSourceProjectsColumns>>();
                helper.AddRequiredColumnsToEditorTable(EditorTableSourceProjects);

                EditorTableSourceProjects.Columns.Add("ID", typeof(int));
                EditorTableSourceProjects.Columns.Add("ProjectID", typeof(int));
                EditorTableSourceProjects.Columns.Add("ProjectName", typeof(string));

                foreach (var row in TPlugInSourceProjects.Rows)
                {
                    var datarow = EditorTableSourceProjects.NewRow();
                    datarow["ModelDefinition"] = row;
                    datarow["ID"] = row[TcfgPlugInSourceProjectsColumns.ID];
                    datarow["ProjectID"] = row[TcfgPlugInSourceProjectsColumns.ProjectID];
                    datarow["ProjectName"] = row[TcfgPlugInSourceProjectsColumns.ProjectName];

                    EditorTableSourceProjects.Rows.Add(datarow);
                }
                EditorTableSourceProjects.AcceptChanges();
                EditorTableSourceProjectsHasChanged = false;
            }
            return EditorTableSourceProjects;
        }

        /// <summary>
        /// Returns DBNull when the row's PlugInSourceProjectName is DBNull, null or empty.
        /// Otherwise it returns the ProjectID for that name, creating a new entry if the name is
        /// not yet known.
        /// </summary>
        internal object GetPlugInSourceProjectsProjectID(DataRowInfo dataRowInfo)
        {
            var projectName = dataRowInfo.GetValue("PlugInSourceProjectName", DBNull.Value);

            if (projectName == DBNull.Value)
            {
                return DBNull.Value;
            }
            if (projectName == null)
            {
                return DBNull.Value;
            }

            if (string.IsNullOrEmpty(projectName.ToString()))
            {
                return DBNull.Value;
            }

            return SetPlugInSourceProjectsProjectName((string)projectName);
        }

        private EditorTable EditorTableSourceProjects;
        private bool EditorTableSourceProjectsHasChanged;
        private ResourceHelper resTextsPlugIns;

        private ResourceHelper ResTextsPlugIns
        {
            get
            {
                if (resTextsPlugIns == null)
                {
                    resTextsPlugIns = new ResourceHelper("Resources.PlugIn", ProjectInfo.LCID);
                }

                return resTextsPlugIns;
            }
        }

        private TcfgPlugInSourceProjects tcfgPlugInSourceProjects;

        /// <summary>
        /// Taken from the loaded project file on first use and then reused.
        /// </summary>
        private TcfgPlugInSourceProjects TPlugInSourceProjects
        {
            get
            {
                if (tcfgPlugInSourceProjects == null)
                {
                    tcfgPlugInSourceProjects = ProjectFileMdb.TableContainer.Tables.GetTable<TcfgPlugInSourceProjects>();
                }

                return tcfgPlugInSourceProjects;
            }
        }

        /// <summary>
        /// Names are compared with the invariant culture and case ignored, so "pumps" matches an
        /// existing "Pumps" and returns that row's ID. With no match, a row with a fresh ID is
        /// added and the editor table is flagged for rebuild.
        /// </summary>
        private object SetPlugInSourceProjectsProjectName(string projectName)
        {
            var allExistingPlugInSourceProjectNames = TPlugInSourceProjects.Rows.FirstOrDefault(x => x[TcfgPlugInSourceProjectsColumns.ProjectName] != DBNull.Value && string.Equals((string)x[TcfgPlugInSourceProjectsColumns.ProjectName], projectName, StringComparison.InvariantCultureIgnoreCase));

            if (allExistingPlugInSourceProjectNames != null)
            {
                return (int)allExistingPlugInSourceProjectNames[TcfgPlugInSourceProjectsColumns.ProjectID];
            }

            var dataRow = TPlugInSourceProjects.NewRow();
            dataRow[TcfgPlugInSourceProjectsColumns.ProjectID] = CreatePlugInSourceProjectsNewProjectID();
            dataRow[TcfgPlugInSourceProjectsColumns.ProjectName] = projectName;
            TPlugInSourceProjects.AddRow(dataRow, false);

            EditorTableSourceProjectsHasChanged = true;

            return dataRow[TcfgPlugInSourceProjectsColumns.ProjectID];
        }
        /// <summary>
        /// The search starts at the ProjectID of the last row, in table order, whose ID is above
        /// -1, or at 1 if there is none. From there it counts up to the first ID no row uses. With
        /// IDs 3, 7 in that order it checks 7, finds it taken and returns 8; an empty table gives
        /// 1. It returns -1 when no ID below 100000000 is free.
        /// </summary>
        private int CreatePlugInSourceProjectsNewProjectID()
        {
            var lastProject = TPlugInSourceProjects.Rows.LastOrDefault(y => (int) y[TcfgPlugInSourceProjectsColumns.ProjectID] > -1);
            var maxProjectID = 1;
            if (lastProject != null)
            {
                maxProjectID = (int)lastProject[TcfgPlugInSourceProjectsColumns.ProjectID];
            }

            for (var i = maxProjectID; i < 100000000; i++)
            {
                if (TPlugInSourceProjects.Rows.FirstOrDefault(x => (int) x[TcfgPlugInSourceProjectsColumns.ProjectID] == i) == null)
                {
                    return i;
                }
            }

            return -1;
        }
        /// <summary>
        /// Adds the key or replaces its entry with a new DBParameter; an existing DBParameter
        /// object is never changed in place.
        /// </summary>
        internal void SetNodeDBParameters(DBParameterDictionary dBParameters, string key, object value)
        {
            if (!dBParameters.Contains(key))
            {
                dBParameters.Add(key, new DBParameter(value));
                return;
            }
            dBParameters[key] = new DBParameter(value);
        }
        public ProjectEngine(IProjectInfo projectInfo)
        {
            mProjectInfo = projectInfo;
            // For example, ProjectPath "C:\P" and ProjectName "Plant" give "C:\P\Plant.vw7".
            mProjectFile = projectInfo.ProjectPath + "\\" + projectInfo.ProjectName + ".vw7";
            projectFileMdb = new ProjectFileMdb(mProjectFile);
            projectFileMdb.Load();

            plugInHelper = new PlugInHelper(projectInfo);
            CreateSystems();
            // Attached only after CreateSystems, so the systems added during construction raise no
            // SystemAdded from this engine.
            AttachToSystemDictionaryEvents();
        }
        public void Dispose()
        {
            // Detached before the dictionary is cleared, so clearing it here reaches no subscriber
            // of this engine's events.
            DetachFromSystemDictionaryEvents();

            mSystems?.Clear();
            if(Parameters != null)
                Parameters.Clear();

            mSystems = null;
            Parameters = null;

            mProjectFile = null;
            mProjectInfo = null;
            projectFileMdb?.Dispose();
            projectFileMdb = null;
            EditorTableSourceProjects?.Dispose();
            EditorTableSourceProjects = null;
        }
        public SystemDictionary Systems => mSystems;

        public event SystemChangedEventHandler SystemAdded;
        public event SystemChangedEventHandler SystemRemove;

        private void AttachToSystemDictionaryEvents()
        {
            if (mSystems != null)
            {
                mSystems.SystemAdded += _systems_SystemAdded;
                mSystems.SystemRemove += _systems_SystemRemove;
                mSystems.ClearAllSystems += _systems_ClearAllSystems;
            }
        }
        private void DetachFromSystemDictionaryEvents()
        {
            if (mSystems != null)
            {
                mSystems.SystemAdded -= _systems_SystemAdded;
                mSystems.SystemRemove -= _systems_SystemRemove;
                mSystems.ClearAllSystems -= _systems_ClearAllSystems;
            }
        }
        private void _systems_SystemAdded(object sender, object key)
        {
            if (SystemAdded != null)
            {
                // The dictionary's key is the system type, so it is cast back to SystemTypes for
                // the event arguments.
                SystemAdded(this, new SystemChangedEventArgs((SystemTypes)key));
            }
        }
        private void _systems_SystemRemove(object sender, object key)
        {
            if (SystemRemove != null)
            {
                SystemRemove(this, new SystemChangedEventArgs((SystemTypes)key));
            }
        }
        /// <summary>
        /// Raises SystemRemove once for each key still in the dictionary when the clear event
        /// arrives.
        /// </summary>
        private void _systems_ClearAllSystems(object sender, EventArgs e)
        {
            foreach (SystemTypes key in mSystems.Keys)
            {
                if (SystemRemove != null)
                {
                    SystemRemove(this, new SystemChangedEventArgs(key));
                }
            }
        }

        public IProjectInfo ProjectInfo => mProjectInfo;


        /// <summary>
        /// Returns only after the save has completed, so a failure of the save reaches the caller; the
        /// timestamp is written into the "Global" settings before saving so it is part of the saved
        /// file.
        /// </summary>
        public void Save()
        {
            var timeStamp = DateTime.Now.ToRaldeRenInvariantString();
            var globalSettings = new TcfgSystemHelper(projectFileMdb.TableContainer.Tables.GetTable<TcfgSystem>(), "Global");
            globalSettings.SetValue("DateLastModified", timeStamp);
            var mdb = projectFileMdb;
            // Task.Run runs the async save on the thread pool, and GetResult blocks until it ends.
            // A failure is rethrown as its own exception, not wrapped. The local copy fixes the
            // instance the lambda saves.
            Task.Run(() => mdb.SaveAsync()).GetAwaiter().GetResult();
        }
        private PlugInHelper plugInHelper;
        internal PlugInHelper PlugInHelper => plugInHelper;

        /// <summary>
        /// ProjectSystem is added and initialized first, because its server components row decides
        /// which optional systems exist. Plug-in projects get only the project, language and data
        /// access systems. Otherwise each true flag adds one system: Alarm true with Logbook,
        /// Recipe, Trend and UserManager false gives four systems.
        /// </summary>
        public void CreateSystems()
        {
            ProjectSystem projectSystem = new ProjectSystem(this);
            mSystems.Add(SystemTypes.ProjectSystem, projectSystem);
            projectSystem.InitializeGroups();
            mSystems.Add(SystemTypes.LanguageSystem, new LanguageSystem(this));
            mSystems.Add(SystemTypes.DataAccess, new DataAccessSystem(this));
            if (mProjectInfo.ProjectType != ProjectTypes.Plugin)
            {
                DataRow dr = projectSystem.ProjectSystemHelper.ServerComponentsHelper.GetParameterForView(null).Rows[0];
                if ((bool)dr["Alarm"])
                {
                    mSystems.Add(SystemTypes.AlarmSystem, new AlarmSystem(this));
                }

                if ((bool)dr["Logbook"])
                {
                    mSystems.Add(SystemTypes.LoggingSystem, new LoggingSystem(this));
                }

                if ((bool)dr["Recipe"])
                {
                    mSystems.Add(SystemTypes.RecipeSystem, new RecipeSystem(this));
                }

                if ((bool)dr["Trend"])
                {
                    mSystems.Add(SystemTypes.TrendSystem, new TrendSystem(this));
                }

                if ((bool)dr["UserManager"])
                {
                    mSystems.Add(SystemTypes.SecuritySystem, new SecuritySystem(this));
                }
            }
        }

        /// <summary>
        /// Needs the project system to be present; it is always added first by CreateSystems.
        /// </summary>
        internal string DevelopmentLCID => ((ProjectSystem)mSystems[SystemTypes.ProjectSystem]).ProjectSystemHelper.DevelopmentLCID;

        /// <summary>
        /// Passing false also clears both flags, so the language lists are not rebuilt. The
        /// enumeration is dropped either way.
        /// </summary>
        internal void LanguageChanged(bool changed)
        {
            FreeParametersLanguagesHasChanged = changed;
            TextsLanguagesHasChanged = changed;
            languagesEnumeration = null;
        }
        private List<Tuple<string, int>> freeParametersLanguages;
        /// <summary>
        /// Builds one ("L" + LCID, LCID) pair per row of the languages table, such as ("L1031",
        /// 1031). It gives an empty list when the table is missing.
        /// </summary>
        internal List<Tuple<string, int>> FreeParametersLanguages
        {
            get
            {
                if (FreeParametersLanguagesHasChanged)
                {
                    FreeParametersLanguagesHasChanged = false;

                    freeParametersLanguages = new List<Tuple<string, int>>();
                    var languagesTable = projectFileMdb.TableContainer.Tables.GetTable<TcfgLanguages>();
                    if (languagesTable != null)
                    {
                        foreach (var row in languagesTable.Rows)
                        {
                            var id = (int)row[TcfgLanguagesColumns.LCID];

                            freeParametersLanguages.Add(new Tuple<string, int>("L" + id, id));
                        }
                    }
                }
                return freeParametersLanguages;
            }
        }
        private List<Tuple<string, int>> textsLanguages;
        /// <summary>
        /// Built the same way as FreeParametersLanguages but cached apart, with its own flag.
        /// </summary>
        internal List<Tuple<string, int>> TextsLanguages
        {
            get
            {
                if (TextsLanguagesHasChanged)
                {
                    TextsLanguagesHasChanged = false;

                    textsLanguages = new List<Tuple<string, int>>();
                    var languagesTable = projectFileMdb.TableContainer.Tables.GetTable<TcfgLanguages>();
                    if (languagesTable != null)
                    {
                        foreach (var row in languagesTable.Rows)
                        {
                            var id = (int)row[TcfgLanguagesColumns.LCID];
                            
                            textsLanguages.Add(new Tuple<string, int>("L" + id, id));
                        }
                    }
                }
                return textsLanguages;
            }
        }
        private EnumerationValueCollection languagesEnumeration;
        /// <summary>
        /// Copies the value and display pairs of the "Languages" configuration on the project
        /// system's GlobalConfiguration parameter page. An empty result is cached too, until
        /// LanguageChanged drops it.
        /// </summary>
        internal EnumerationValueCollection GetLanguageEnumeration()
        {
            if (languagesEnumeration == null)
            {
                languagesEnumeration = new EnumerationValueCollection();

                var projectSystem = Systems[SystemTypes.ProjectSystem];
                if (TextsLanguages != null && projectSystem != null)
                {
                    using (var page = projectSystem.GetDataPage("GlobalConfiguration", EditorTableTypes.Parameter))
                    {
                        if (page.Parameter?.Configuration?["Languages"]?.EnumerationValues != null)
                        {
                            foreach (EnumerationValue item in page.Parameter.Configuration["Languages"].EnumerationValues)
                            {
                                languagesEnumeration.Add(new EnumerationValue(item.Value, item.DisplayValue));
                            }
                        }
                    }
                }
            }

            return languagesEnumeration;
        }

        internal string GetTextMaxlengthInvalidInputs()
        {
            // Uses the project system's AllowedCharsCount as the length limit passed to the
            // invalid input lookup.
            return InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Language, SystemTypes.LanguageSystem, NodeTypes.TextParameter, true, "Text", ((ProjectSystem)Systems[SystemTypes.ProjectSystem]).ProjectSystemHelper.AllowedCharsCount);
        }
        /// <summary>
        /// Both name limits are fixed at 255 and shared by all instances.
        /// </summary>
        internal static int VariableNameMaxLength { get; } = 255;
        internal static int VariableItemIDMaxLength { get; } = 255;
    }
}
