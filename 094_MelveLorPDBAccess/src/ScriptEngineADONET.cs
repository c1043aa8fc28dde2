/*
 * Opens one OLE DB connection to a project database file and runs small scripts against it, each
 * line a command whose fields are separated by '|'. Command dispatches each line to a cmd* handler
 * and wraps the whole group in a transaction; a group started while another is running nests
 * inside it, so cmdDataPageScript can call Command again for every row. Handlers share state
 * through the Parameters variables and the current mDataRow, mDataTable and mDBParameters, which
 * GenerateParamString reads when it puts values into SQL text. The constructor opens the
 * connection, checks the stored version and builds the system objects, and Dispose releases them.
 * Other helpers cache the language column lists, read column size limits and load or write text
 * rows in batches.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

using System.Data;
using System.Data.OleDb;

using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using MelveLor.Development.Services;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using MelveLor;
using RaldeRen.Development.PDB;
using System.Globalization;
using RaldeRen.Global.Helper;



namespace MelveLor.PDB.Access
{
      /// <summary>
      /// Implements the database connection on top of OLE DB. All SQL runs on the single
      /// mOleDbConnection, and every script command is enlisted in the transaction that Command
      /// currently has open.
      /// </summary>
      public class ScriptEngineADONET : IDatabaseConnection, IDisposable
    {
        /// <summary>
        /// Upper limit on the length of language texts, enforced by CheckLanguageTextLength. It
        /// starts at 255 and is replaced whenever cmdReadConfigurationParameters or
        /// cmdWriteConfigurationParameters handles the Global/TextFieldMaxLength entry with a
        /// non-null value. GetTextMaxlengthInvalidInputs passes the current value on.
        /// </summary>
        internal int allowedCharsCount = 255;

        /// <summary>
        /// Result of CheckUniqueNames: the string column that has a unique constraint, plus the
        /// rows that got a temporary value, keyed by the name each row should end up with.
        /// cmdDataPageScript uses this to write the final names in a second update pass.
        /// </summary>
        private class UniqueNameInfo
        {
            private string columnName;
            /// <summary>
            /// Keyed by the intended final name. Dictionary.Add throws if two rows claim the same
            /// final name.
            /// </summary>
            private Dictionary<string, DataRow> uniqueRenameNames = new Dictionary<string, DataRow>();
            public UniqueNameInfo(string uniqueColumnName)
            {
                columnName = uniqueColumnName;
            }

            public Dictionary<string, DataRow> UniqueRenameNames
            {
                get { return uniqueRenameNames; }
            }

            public string ColumnName
            {
                get { return columnName; }
            }
        }

        /// <summary>
        /// Location of one substitution token found by SearchParamSign. Start is the index of the
        /// sign character, End is the exclusive index where the token stops, and Sign is '@', '$'
        /// or '#'.
        /// </summary>
        private class ParamEntry : IComparable
        {
            public char Sign;
            public int Start = -1;
            public int End = -1;

            public ParamEntry(int start, int end, char sign)
            {
                Start = start;
                End = end;
                Sign = sign;
            }

            /// <summary>
            /// Sorting orders tokens by their start position, so ReplaceParamSigns can work from
            /// left to right. Both starts are non-negative string indices, so the subtraction
            /// cannot overflow; for example, Start 4 against Start 10 returns -6. Comparing with
            /// any other type throws.
            /// </summary>
            public int CompareTo(object obj)
            {
                ParamEntry pe = obj as ParamEntry;
                if (pe != null)
                    return Start - pe.Start;
                else
                    throw new Exception("Coudn't compare objects of type \"" + GetType().Name + "\" with object of type \"" + obj.GetType().Name + "\"");
            }
        }

        public HybridDictionary Parameters = new HybridDictionary();

        /// <summary>
        /// The only connection this class uses. Every command must carry mTransaction while a group
        /// is open, because OLE DB rejects commands on a connection that has a pending local
        /// transaction unless they are enlisted in it.
        /// </summary>
        private OleDbConnection mOleDbConnection;
        private string mProjectFile;
        /// <summary>
        /// Row the running script works on. cmdDataPageScript and UpdateRows set it per row, and
        /// cmdUpdateParameterRow replaces it. '$' tokens, cmdSetRowValue, cmdReadRowValue,
        /// cmdCrossTable and the insert/update builders read it.
        /// </summary>
        private DataRow mDataRow;
        /// <summary>
        /// Table whose changes cmdDataPageScript is writing. cmdCrossTable and the "default" case
        /// of cmdSetRowValue read it, so those commands only work inside a data page script.
        /// </summary>
        private DataTable mDataTable;
        /// <summary>
        /// Node parameter set of the update in progress. cmdUpdateNode and cmdUpdateJoinedNode set
        /// it before they substitute the condition, so '#name' tokens resolve against it.
        /// </summary>
        private DBParameterDictionary mDBParameters;
        /// <summary>
        /// Innermost open transaction, equal to the last entry of alTransactions, or null when no
        /// group is running.
        /// </summary>
        private OleDbTransaction mTransaction;
        /// <summary>
        /// Stack of open transactions, outermost first. Command pushes a new level and
        /// PopTransaction removes it. While the stack is empty, a new group begins a root
        /// transaction on the connection.
        /// </summary>
        private ArrayList alTransactions = new ArrayList();


        /// <summary>
        /// Systems keyed by SystemTypes, filled by CreateSystems. The events of this dictionary are
        /// re-raised to callers of this class as SystemAdded and SystemRemove.
        /// </summary>
        private SystemDictionary mSystems = new SystemDictionary();
        private IProjectInfo mProjectInfo = null;
        /// <summary>
        /// Determined from the file in the constructor and passed on when the connection is opened.
        /// </summary>
        private bool mProjectFileIsReadOnly = true;

        private RaldeRen.Development.PDB.PlugInHelper plugInHelper;
        /// <summary>
        /// Cached contents of the plug-in source projects table, together with a flag that forces
        /// the next GetPlugInDataTableSourceProjects call to reload it.
        /// </summary>
        private EditorTable EditorTableSourceProjects;
        private bool EditorTableSourceProjectsHasChanged = false;

        /// <summary>
        /// Both flags start true, so the first read of FreeParametersLanguages or TextsLanguages
        /// loads the list from the database schema. LanguageChanged sets them again later.
        /// </summary>
        private bool FreeParametersLanguagesHasChanged { get; set; } = true;
        private bool TextsLanguagesHasChanged { get; set; } = true;
        private List<System.Tuple<string, int>> freeParametersLanguages;
        private List<System.Tuple<string, int>> textsLanguages;
        /// <summary>
        /// Cached by GetLanguageCollection and dropped by LanguageChanged.
        /// </summary>
        private EnumerationValueCollection languagesCollection;

        /// <summary>
        /// Initial value only; CreateSystems replaces it with "L" followed by the LCID stored in
        /// the project's global configuration.
        /// </summary>
        private string developmentLCID = "L1031";

        /// <summary>
        /// Hash codes of the two column names for which ReplaceParamSigns skips the language text
        /// length check. They are computed once, so each '$' token only needs its own hash.
        /// </summary>
        private int hashCodeParamNames = "ParamNames".GetHashCode();
        private int hashCodeTextParamNames = "TextParamNames".GetHashCode();

        //Konstruktor
        public ScriptEngineADONET(IProjectInfo projectInfo)
        {
            mProjectInfo = projectInfo;
            // The project file is ProjectPath, a backslash, ProjectName and ".vw7"; for example,
            // ProjectPath "Dir" and ProjectName "Plant" give "Dir\Plant.vw7".
            mProjectFile = projectInfo.ProjectPath + "\\" + projectInfo.ProjectName + ".vw7";
            mProjectFileIsReadOnly = ProjectFileHelper.IsProjectFileReadOnly(mProjectFile);
            plugInHelper = new RaldeRen.Development.PDB.PlugInHelper(projectInfo);
            //1. Verbindung zur MDB
            mOleDbConnection = new OleDbConnection();
            // A newly created OleDbConnection is Closed, so the connection is opened here on every
            // construction.
            if (mOleDbConnection.State == ConnectionState.Closed)
            {
                ProjectFileHelper.OpenOleDbConnection(mOleDbConnection, mProjectFile, mProjectFileIsReadOnly);
            }

            // The column size limits are read right after opening. mTransaction is still null at
            // this point, so the schema query runs outside any transaction.
            SetNameItemIdTextLength();

            //2. Zugriff auf die Version des Projektfile
            string projectVersion = null;
            // Reads the program version stored in TcfgSystem. A different value from
            // mProjectInfo.Version throws WrongVersionException and stops the construction.
            using (OleDbCommand cmd = new OleDbCommand("SELECT [Value] FROM TcfgSystem WHERE [Section] = 'Global' AND [Entry] = 'MelveLorVersion'", mOleDbConnection))
            {
                projectVersion = (string)cmd.ExecuteScalar();
            }

            if (projectVersion != mProjectInfo.Version)
                throw new WrongVersionException(mProjectInfo.Version, projectVersion);

            // Only development project infos are checked. A project whose DBVersion is newer than
            // DBVersion.Required is rejected; for example, Required 2.0 against file 2.1 throws,
            // while file 1.9 passes. A DBVersion string that Version cannot parse also throws
            // here.
            IDevelopmentProjectInfo devProjectInfo = projectInfo as IDevelopmentProjectInfo;
            if (devProjectInfo != null)
            {
                if (RaldeRen.PDB.DBVersion.Required < new Version(devProjectInfo.DBVersion))
                {
                    throw new Exception($"Das Projekt mit der DBVersion='{devProjectInfo.DBVersion}' ist mit einen neueren RaldeRen Version bearbeitet als die installierte RaldeRen Version='{RaldeRen.PDB.DBVersion.Required}'");
                }
            }

            // The systems are added before the dictionary events are attached, so building them
            // raises no SystemAdded event from this instance.
            CreateSystems();
            AttachToSystemDictionaryEvents();
        }

        public void Dispose()
        {
            // Detaches first, so that clearing mSystems below does not raise SystemRemove through
            // _systems_ClearAllSystems. Every step checks for null before use, so a second Dispose
            // call only passes through those checks.
            DetachFromSystemDictionaryEvents();

            if (mOleDbConnection != null)
                mOleDbConnection.Dispose();

            if (alTransactions != null)
                alTransactions.Clear();

            if (mSystems != null)
            {
                mSystems.Clear();
            }

            if (Parameters != null)
                Parameters.Clear();

            mOleDbConnection = null;
            alTransactions = null;
            mSystems = null;
            Parameters = null;
            mProjectFile = null;
            mDataRow = null;
            mTransaction = null;
            mProjectInfo = null;

            this.EditorTableSourceProjects?.Dispose();
            this.EditorTableSourceProjects = null;
        }

        #region Systems

        public SystemDictionary Systems
        {
            get { return mSystems; }
        }

        public event SystemChangedEventHandler SystemAdded;

        public event SystemChangedEventHandler SystemRemove;
        /// <summary>
        /// Forwards the dictionary's add, remove and clear notifications to the handlers below,
        /// which re-raise them with this object as sender.
        /// </summary>
        private void AttachToSystemDictionaryEvents()
        {
            if (mSystems != null)
            {
                mSystems.SystemAdded += new DictionaryChangedHandler(_systems_SystemAdded);
                mSystems.SystemRemove += new DictionaryChangedHandler(_systems_SystemRemove);
                mSystems.ClearAllSystems += new EventHandler(_systems_ClearAllSystems);
            }
        }

        private void DetachFromSystemDictionaryEvents()
        {
            if (mSystems != null)
            {
                // Removal works with new delegate instances because delegates compare equal when
                // they have the same target and method.
                mSystems.SystemAdded -= new DictionaryChangedHandler(_systems_SystemAdded);
                mSystems.SystemRemove -= new DictionaryChangedHandler(_systems_SystemRemove);
                mSystems.ClearAllSystems -= new EventHandler(_systems_ClearAllSystems);
            }
        }

        /// <summary>
        /// The key is the boxed SystemTypes under which the system was added; a key of any other
        /// type makes the cast throw.
        /// </summary>
        private void _systems_SystemAdded(object sender, object key)
        {
            if (SystemAdded != null)
            {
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
        /// A clear is reported as one SystemRemove event for each key that mSystems holds when the
        /// event is raised.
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

        #endregion

        #region IDatabaseConnection Member

        public IProjectInfo ProjectInfo
        {
            get { return mProjectInfo; }
        }

        /// <summary>
        /// Stores the current time as Global/DateLastModified in a transaction of its own, separate
        /// from the alTransactions stack. A failure is rolled back and not rethrown;
        /// InvalidOperationException is the only kind of exception that is not logged.
        /// </summary>
        public void Save()
        {
            OleDbTransaction tra = null;
            string Section = "Global";
            string Entry = "DateLastModified";
            string Value = DateTime.Now.ToRaldeRenInvariantString();
            try
            {
                // BeginTransaction opens a root transaction directly on the connection, not
                // through Command.
                tra = mOleDbConnection.BeginTransaction();
                ConfigAccessADONET ca = new ConfigAccessADONET(mOleDbConnection);
                ca.cfgWriteValue(Section, Entry, Value, tra);
                tra.Commit();
            }
            catch (Exception exc)
            {
                if (!(exc is InvalidOperationException))
                    ErrLog.Log(MethodBase.GetCurrentMethod(), $"An error occurred when writing Section='{Section}' Entry='{Entry}' Value='{Value}'", exc, ErrorType.Warning);
                if (tra != null)
                    tra.Rollback();
            }
            finally
            {
                if (tra != null)
                    tra.Dispose();
            }
        }

        #endregion

        internal RaldeRen.Development.PDB.PlugInHelper PlugInHelper { get { return plugInHelper; } }

        #region PlugIn

        internal EditorTable GetPlugInDataTableSourceProjects()
        {
            if (this.EditorTableSourceProjects == null ||
                this.EditorTableSourceProjectsHasChanged)
            {
                string selectString = $"SELECT * FROM {TablesDefinition.tnPlugInSourceProjects}";
                // cmdDataReader reuses a table already stored under this name.
                // SetPlugInDataTableSourceProjects calls Reset before this method, so in that path
                // the name is unbound and a fresh table is created.
                string[] pluginInfoCmd = new string[] {
                    $"DATAREADER | {selectString} | @DataSQLSourceProjects "
                };
                Command(pluginInfoCmd);
                this.EditorTableSourceProjects = GetParameterValue("@DataSQLSourceProjects") as EditorTable;

                this.EditorTableSourceProjectsHasChanged = false;
            }

            return this.EditorTableSourceProjects;
        }

        /// <summary>
        /// Gives every added or modified element row a PlugInSourceProjectID that matches its
        /// PlugInSourceProjectName. A known name copies the existing ProjectID, an unknown name
        /// gets a new project row with the first free ID, and a null or empty name sets the ID to
        /// DBNull. The table is written back, and the cache invalidated, only when a new project
        /// row was created.
        /// </summary>
        internal void SetPlugInDataTableSourceProjects(EditorTable elements)
        {
            this.Reset();
            var editorTablePluginInfos = this.GetPlugInDataTableSourceProjects();

            if (elements != null && editorTablePluginInfos != null)
            {
                using (DataView editorTablePluginInfosView = new DataView(editorTablePluginInfos))
                {
                    // Two views of the same table: one sorted by ProjectName for looking up names,
                    // one sorted by ProjectID for finding a free ID. DataView.Find searches the
                    // sort column. Views include added rows, so a second element that names the
                    // same new project finds the row added for the first one.
                    editorTablePluginInfosView.Sort = "ProjectName";
                    using (DataView editorTablePluginInfosViewID = new DataView(editorTablePluginInfos))
                    {
                        editorTablePluginInfosViewID.Sort = "ProjectID";

                        bool write = false;

                        foreach (DataRow dr in elements.Rows)
                        {
                            DataRowState rowState = dr.RowState;
                            // Unchanged and deleted element rows are skipped, and so are tables
                            // that have no PlugInSourceProjectName column.
                            if (rowState == DataRowState.Added || rowState == DataRowState.Modified)
                            {

                                if (dr.Table.Columns.Contains("PlugInSourceProjectName"))
                                {
                                    // A non-null name must be a string, otherwise the cast throws.
                                    if (dr["PlugInSourceProjectName"] != DBNull.Value && !string.IsNullOrEmpty((string)dr["PlugInSourceProjectName"]))
                                    {
                                        int idx = editorTablePluginInfosView.Find(dr["PlugInSourceProjectName"]);
                                        if (idx == -1)
                                        {
                                            DataRow newRow = editorTablePluginInfos.NewRow();
                                            newRow["ProjectName"] = (string)dr["PlugInSourceProjectName"];

                                            // The ID view is sorted by ProjectID, which is what
                                            // the Find probe in
                                            // PlugInSourceProjectsCreateNewProjectID requires.
                                            int newID = PlugInSourceProjectsCreateNewProjectID(editorTablePluginInfosViewID);
                                            newRow["ProjectID"] = newID;

                                            editorTablePluginInfos.Rows.Add(newRow);

                                            dr["PlugInSourceProjectID"] = newID;

                                            write = true;
                                        }
                                        else
                                        {
                                            dr["PlugInSourceProjectID"] = editorTablePluginInfosView[idx]["ProjectID"];
                                        }
                                    }
                                    else
                                    {
                                        // An empty name detaches the element from any source
                                        // project.
                                        dr["PlugInSourceProjectID"] = DBNull.Value;
                                    }
                                }
                            }
                        }

                        if (write)
                        {
                            this.WritePlugInDataTableSourceProjects(editorTablePluginInfos);
                            this.EditorTableSourceProjectsHasChanged = true;
                        }
                    }
                }
            }
        }

        private void WritePlugInDataTableSourceProjects(EditorTable editorTablePlugInInfos)
        {
            ScriptDataTable spdt = new ScriptDataTable();
            // INSERTROW fields: target table, schema variable, the variable that receives the new
            // identity, then ID as the excluded column, so the database supplies the ID. The
            // direct field names and values are left empty.
            spdt.ScriptAddNew = new string[] {
                $"INSERTROW | {TablesDefinition.tnPlugInSourceProjects}" +
                $" | @Schema | @ID | ID | | "
            };
            spdt.Table = editorTablePlugInInfos;
            this.SetParameterValue("@DataPage", spdt);

            Command(new string[] {
                $"READSCHEMA | Select * FROM {TablesDefinition.tnPlugInSourceProjects} WHERE ID = 0 | @Schema ",
                $"DATAPAGESCRIPT | @DataPage"
            });
        }

        /// <summary>
        /// Counts upward for a ProjectID that the view, sorted by ProjectID, does not contain. The
        /// count starts at 1 for an empty view and at the row count otherwise. Examples: IDs 1, 2,
        /// 3 give count 3; 3 is taken, so 4 is returned. IDs 1 and 5 give count 2, which is free
        /// and returned. The result is -1 for a null view or when no ID below 10000000 is free.
        /// </summary>
        private int PlugInSourceProjectsCreateNewProjectID(DataView dvEditorTablePluginInfos)
        {
            if (dvEditorTablePluginInfos != null)
            {
                //first ProjectID = 1
                for (int id = dvEditorTablePluginInfos.Count == 0 ? 1 : dvEditorTablePluginInfos.Count; id < 10000000; id++)
                {
                    if (dvEditorTablePluginInfos.Find(id) == -1)
                    {
                        return id;
                    }
                }
            }
            return -1;
        }

        #endregion PlugIn

        #region Language


        /// <summary>
        /// Reading TextsLanguages first reloads the list of language columns if LanguageChanged
        /// flagged it.
        /// </summary>
        internal LocalizedTextsSQL_Helper GetLocalizedTextsSQL_Helper()
        {
            return new LocalizedTextsSQL_Helper(this.TextsLanguages, this.DevelopmentLCID);
        }


        #endregion Language

        #region Helper

        /// <summary>
        /// Adds the eight systems every project has, then reads two configuration pages of the
        /// ProjectSettings system to decide which optional systems to add. ProjectSettings is added
        /// and its groups are initialised first, because the later lookups all read its data pages.
        /// </summary>
        public void CreateSystems()
        {
            // ---------------- Configuration ------------------
            var config = new ProjectSystem(this);
            mSystems.Add(SystemTypes.ProjectSettings, config);
            config.InitializeGroups();

            mSystems.Add(SystemTypes.Language, new LanguageSystem(this));
            mSystems.Add(SystemTypes.LanguageTextSelect, new LanguageTextSelectionSystem(this));
            mSystems.Add(SystemTypes.FontClassesSelection, new FontClassesSelectionSystem(this));
            mSystems.Add(SystemTypes.DateTimeSelect, new DateTimeSelectionSystem(this));
            mSystems.Add(SystemTypes.Design, new DesignSystem(this));
            mSystems.Add(SystemTypes.DataAccess, new DataAccessSystem(this));
            mSystems.Add(SystemTypes.DataAccessSelect, new DataAccessSelectionSystem(this));
            // For example, an LCID of 1033 in the first GlobalConfiguration row gives "L1033", the
            // same form as the language column names that IsLanguageColumn accepts. A page without
            // rows throws here.
            this.developmentLCID = "L" + ((DataTable)(mSystems[SystemTypes.ProjectSettings].GetDataPage(
                "GlobalConfiguration",
                EditorTableTypes.Parameter)).Parameter).Rows[0]["LCID"].ToString();

            // tarvis packages are differently
            if (mProjectInfo.ProjectType != ProjectTypes.TarvisPackage)
            {
                // Package projects (ProjectTypes.TarvisPackage) skip everything below and keep
                // only the fixed systems. For other types, both pages must have a first row.
                var sdp = config.GetDataPage(NodeTypes.ServerComponentsConfiguration.ToString(), EditorTableTypes.Parameter);
                var sdpGC = config.GetDataPage("GlobalConfiguration", EditorTableTypes.Parameter);
                DataRow dr = ((DataTable)sdp.Parameter).Rows[0];
                DataRow drGC = ((DataTable)sdpGC.Parameter).Rows[0];

                // Each optional feature is a boolean column named after a NodeTypes value in the
                // ServerComponentsConfiguration row. A DBNull value makes the cast throw.
                if ((bool)dr[NodeTypes.Alarm.ToString()])
                {
                    mSystems.Add(SystemTypes.Alarm, new AlarmSystem(this));
                    mSystems.Add(SystemTypes.AlarmClassesSelection, new AlarmClassesSelectionSystem(this));
                    mSystems.Add(SystemTypes.AlarmGroupsSelection, new AlarmGroupsSelectionSystem(this));
                }
                if ((bool)dr[NodeTypes.Logbook.ToString()])
                {
                    mSystems.Add(SystemTypes.Logging, new LoggingSystem(this));
                }

                if ((bool)dr[NodeTypes.Recipe.ToString()])
                {
                    mSystems.Add(SystemTypes.Recipe, new RecipeSystem(this));
                    mSystems.Add(SystemTypes.RecipeSelection, new RecipeSelectionSystem(this));
                }

                if ((bool)dr[NodeTypes.Trend.ToString()])
                {
                    mSystems.Add(SystemTypes.Trend, new TrendSystem(this));
                    mSystems.Add(SystemTypes.TrendSelection, new TrendSelectionSystem(this));
                }

                if ((bool)dr[NodeTypes.Supervision.ToString()])
                {
                    mSystems.Add(SystemTypes.Supervision, new SupervisionSystem(this));
                }

                if ((bool)dr[NodeTypes.UserManager.ToString()])
                {
                    mSystems.Add(SystemTypes.Security, new SecuritySystem(this));
                    mSystems.Add(SystemTypes.RightSelection, new RightSelectionSystem(this));
                }

                // The redundancy system is added only for server projects that have the Redundancy
                // flag set.
                if (mProjectInfo.ProjectType == ProjectTypes.Server
                    &&
                    (bool)dr[NodeTypes.Redundancy.ToString()]
                    )
                {
                    mSystems.Add(SystemTypes.Redundance, new RedundanceSystem(this));
                }
            }
        }

        internal string DevelopmentLCID
        {
            get
            {
                return this.developmentLCID;
            }
            set
            {
                this.developmentLCID = value;
            }
        }

        /// <summary>
        /// Drops all script variables and the current row, so that a following script group cannot
        /// see values from an earlier one.
        /// </summary>
        public void Reset()
        {
            this.Parameters.Clear();
            this.mDataRow = null;
        }

        #endregion

        #region Command

        public event ScriptFeedbackEventHandler ScriptFeedback;

        public bool Command(string[] cmd)
        {
            // Rollback in dieser Methode vermeiden, wenn Rollback in enger Schleife beim Plugin-Import, klockt die Performance ungeheuer!

            // open transaction for command group
            
            

            if (alTransactions.Count == 0)
            {
                // First level: a root transaction on the connection.
                mTransaction = mOleDbConnection.BeginTransaction();
            }
            else
            {
                // A nested level is started with Begin on the innermost open transaction, so
                // rolling back a per-row group leaves the work of the enclosing group in place.
                OleDbTransaction transaction = (OleDbTransaction)alTransactions[alTransactions.Count - 1];
                mTransaction = transaction.Begin();
            }
            // The new level is pushed and becomes mTransaction, which every handler attaches its
            // commands to.
            alTransactions.Add(mTransaction);

            // execute scripts
            try
            {
                for (int i = 0; i < cmd.Length; i++)
                {
                    // Fields keep their surrounding spaces; each handler trims what it needs. A
                    // '|' inside SQL text would split that SQL into separate fields.
                    string[] vcmd = cmd[i].Split('|');
                    if (vcmd.Length > 0)
                    {
                        // Command names match without regard to case or surrounding spaces; for
                        // example, " DataReader " dispatches to cmdDataReader.
                        string scmd = vcmd[0].ToLowerInvariant().Trim();
                        bool bRet = false;
                        if (scmd == "datareader")
                        {
                            bRet = cmdDataReader(vcmd);
                        }
                        else if (scmd == "insertrow")
                        {
                            bRet = this.cmdInsertRow(vcmd);
                        }
                        else if (scmd == "updaterow")
                        {
                            bRet = this.cmdUpdateRow(vcmd);
                        }
                        else if (scmd == "updatenode")
                        {
                            bRet = this.cmdUpdateNode(vcmd);
                        }
                        else if (scmd == "updateparameterrow")
                        {
                            bRet = this.cmdUpdateParameterRow(vcmd);
                        }
                        else if (scmd == "updatejoinednode")
                        {
                            bRet = this.cmdUpdateJoinedNode(vcmd);
                        }
                        else if (scmd == "deleterow")
                        {
                            bRet = this.cmdDeleteRow(vcmd);
                        }
                        else if (scmd == "readschema")
                        {
                            bRet = this.cmdReadSchema(vcmd);
                        }
                        else if (scmd == "readnodeparameters")
                        {
                            bRet = this.cmdReadNodeParameters(vcmd);
                        }
                        else if (scmd == "datapagescript")
                        {
                            bRet = this.cmdDataPageScript(vcmd);
                        }
                        else if (scmd == "templatename")
                        {
                            bRet = this.cmdTemplateName(vcmd);
                        }
                        else if (scmd == "sql")
                        {
                            bRet = this.cmdSQL(vcmd);
                        }
                        else if (scmd == "sqlscalar")
                        {
                            bRet = this.cmdSQLScalar(vcmd);
                        }
                        else if (scmd == "addlanguage")
                        {
                            bRet = this.cmdAddLanguage(vcmd);
                        }
                        else if (scmd == "renamelanguage")
                        {
                            bRet = this.cmdRenameLanguage(vcmd);
                        }
                        else if (scmd == "deletelanguage")
                        {
                            bRet = this.cmdDeleteLanguage(vcmd);
                        }
                        else if (scmd == "setrowvalue")
                        {
                            bRet = this.cmdSetRowValue(vcmd);
                        }
                        else if (scmd == "readrowvalue")
                        {
                            bRet = this.cmdReadRowValue(vcmd);
                        }
                        else if (scmd == "crosstable")
                        {
                            bRet = this.cmdCrossTable(vcmd);
                        }
                        else if (scmd == "feedback")
                        {
                            bRet = this.cmdFeedback(vcmd);
                        }
                        else if (scmd == "readnodeconfigurationparameters")
                        {
                            bRet = this.cmdReadNodeConfigurationParameters(vcmd);
                        }
                        else if (scmd == "readconfigurationparameters")
                        {
                            bRet = this.cmdReadConfigurationParameters(vcmd);
                        }
                        else if (scmd == "enumconfigurationparameters")
                        {
                            bRet = this.cmdEnumConfigurationParameters(vcmd);
                        }
                        else if (scmd == "enumopcconfigurationparameters")
                        {
                            bRet = this.cmdEnumOpcConfigurationParameters(vcmd);
                        }
                        else if (scmd == "writeopcconfiguration")
                        {
                            bRet = this.cmdWriteOpcConfiguration(vcmd);
                        }
                        else if (scmd == "deleteopcconfiguration")
                        {
                            bRet = this.cmdDeleteOpcConfiguration(vcmd);
                        }
                        else if (scmd == "writenodeconfigurationparameters")
                        {
                            bRet = this.cmdWriteNodeConfigurationParameters(vcmd);
                        }
                        else if (scmd == "writeconfigurationparameters")
                        {
                            bRet = this.cmdWriteConfigurationParameters(vcmd);
                        }
                        else if (scmd == "readconfigurationvalue")
                        {
                            bRet = this.cmdReadConfigurationValue(vcmd);
                        }
                        else if (scmd == "writeconfigurationvalue")
                        {
                            bRet = this.cmdWriteConfigurationValue(vcmd);
                        }
                        else if (scmd == "deleteconfigurationsection")
                        {
                            bRet = this.cmdDeleteConfigurationSection(vcmd);
                        }
                        else if (scmd == "deleteconfigurationentry")
                        {
                            bRet = this.cmdDeleteConfigurationEntry(vcmd);
                        }
                        else if (scmd == "renameconfigurationentry")
                        {
                            bRet = this.cmdRenameConfigurationEntry(vcmd);
                        }
                        else if (scmd == "if")
                        {
                            // cmdIF returns how many of the following commands to skip. After i +=
                            // jump, the loop's own increment moves past them; for example, at i =
                            // 3 with jump 2, the next command run is index 6. A negative count
                            // from the script fails the group.
                            int jump = this.cmdIF(vcmd);
                            if (jump >= 0)
                            {
                                bRet = true;
                                i += jump;
                            }
                            else
                            {
                                bRet = false;
                            }
                        }

                        // rollback transaction for command group if error
                        if (!bRet)
                        {
                            // Only the innermost level is rolled back. PopTransaction then makes
                            // the parent level current again.
                            mTransaction.Rollback();
                            PopTransaction();
                            return false;
                        }
                    }
                }
            }
            catch
            {
                // A thrown exception is handled the same way, but it propagates to the caller, so
                // an enclosing Command also rolls back.
                mTransaction.Rollback();
                PopTransaction();
                throw;
            }

            // commit transaction for command group
            mTransaction.Commit();
            // Committing a nested level only merges its work into the parent; the work becomes
            // durable when the root level commits.
            PopTransaction();
            return true;
        }

        /// <summary>
        /// Ends the current transaction level: the parent level, if any, becomes current again.
        /// </summary>
        private void PopTransaction()
        {
            // ArrayList.Remove uses Equals, which for these transaction objects matches the same
            // instance, so only the level that just ended is removed.
            alTransactions.Remove(mTransaction);
            if (alTransactions.Count > 0)
                mTransaction = (OleDbTransaction)alTransactions[alTransactions.Count - 1];
            else
                mTransaction = null;
        }

        /// <summary>
        /// FEEDBACK | text: substitutes tokens into the text and raises ScriptFeedback with the
        /// result. The command succeeds whether or not anyone subscribed.
        /// </summary>
        private bool cmdFeedback(string[] vcmd)
        {
            // convert parameter variables and get valid script
            string falsescript = vcmd[1].Trim();
            string script = this.GenerateParamString(falsescript);

            if (this.ScriptFeedback != null)
                ScriptFeedback(this, script);

            return true;
        }

        private bool cmdTemplateName(string[] vcmd)
        {
            try
            {
                DataTable dt = (DataTable)this.GetParameterValue(vcmd[1].Trim());
                string fieldName = vcmd[2].Trim();
                string name = vcmd[3].Trim();
                int index = 0;
                DataRow dr;
                object key = null;

                // With the sixth field TalaTypes (any case), an @Type variable and a Type column,
                // the key is the pair of name and type. A name that another type already uses
                // therefore still counts as free.
                if (vcmd.Length == 6 &&
                         string.Equals(vcmd[5].Trim(), "TalaTypes", StringComparison.OrdinalIgnoreCase) &&
                         this.Parameters.Contains("@Type") &&
                         dt.Columns.Contains("Type")
                    )
                {
                    key = this.GetParameterValue("@Type");
                    //TalaTypes ist die einizige Node in der Type und der Namen gepaart vorkommen kann
                    dt.PrimaryKey = new DataColumn[] { dt.Columns[fieldName], dt.Columns["Type"] };
                }
                else
                {
                    dt.PrimaryKey = new DataColumn[] { dt.Columns[fieldName] };
                }

                // Each probe looks the candidate up in the primary key index. The loop stops at
                // the first candidate that no row has.
                do
                {
                    index++;

                    if (key != null)
                    {
                        dr = dt.Rows.Find(new object[] { name + index.ToString(), key });
                    }
                    else
                    {
                        dr = dt.Rows.Find(new object[] { name + index.ToString() });
                    }

                } while (dr != null);

                this.SetParameterValue(vcmd[4].Trim(), name + index.ToString());
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        // insert, update, delete
        private bool cmdSQL(string[] vcmd)
        {
            // SQL | statement [| @idTarget or null-transact]: runs a non-query after token
            // substitution. With two fields, success means at least one row was affected. With
            // null-transact, any count succeeds. With any other third field, rows must be
            // affected, and then SELECT @@IDENTITY is read in the same transaction and stored
            // under that name. Exceptions are caught and give false.
            bool returnValue = false;
            OleDbCommand cmd = null;

            try
            {
                cmd = new OleDbCommand(this.GenerateParamString(vcmd[1]), mOleDbConnection);
                cmd.Transaction = mTransaction;
                int rows = cmd.ExecuteNonQuery();

                // A trailing '|' creates a third field, so "SQL | stmt | " also takes the identity
                // branch and stores the result under an empty name.
                if (vcmd.GetUpperBound(0) > 1)
                {
                    if (vcmd[2].Trim().ToLower() == "null-transact")
                    {
                        returnValue = true;
                    }
                    else if (rows > 0)
                    {
                        string id = vcmd[2].Trim();

                        // The identity query runs in the same transaction on the same connection,
                        // right after the insert.
                        using (OleDbCommand cmdTrans = new OleDbCommand("SELECT @@IDENTITY", mOleDbConnection))
                        {
                            cmdTrans.Transaction = mTransaction;
                            object valueID = cmdTrans.ExecuteScalar();
                            this.SetParameterValue(id, valueID);
                            
                        }

                        returnValue = true;
                    }
                }
                else
                {
                    returnValue = (rows > 0);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (cmd != null)
                {
                    // Detaches the transaction before disposing the command.
                    cmd.Transaction = null;
                    cmd.Dispose();
                }
                cmd = null;
            }

            return returnValue;
        }

        //------------------------ Configuration ------------------------
        private bool cmdReadNodeConfigurationParameters(string[] vcmd)
        {
            // READNODECONFIGURATIONPARAMETERS | section | @node: replaces the value of each
            // DBParameter of the node with the configuration entry that has the same key in the
            // section, passing the current value as the default argument. There is no try block,
            // so exceptions reach Command, which rolls back and rethrows.
            Node parameterNode = (Node)this.GetParameterValue(vcmd[2].Trim());
            ConfigAccessADONET cfg = new ConfigAccessADONET(mOleDbConnection);

            string Section = vcmd[1].Trim();
            foreach (string key in parameterNode.DBParameters.Keys)
            {
                parameterNode.DBParameters[key].Value = cfg.cfgReadValue(Section, key, parameterNode.DBParameters[key].Value, mTransaction);
            }

            return true;
        }

        private bool cmdEnumConfigurationParameters(string[] vcmd)
        {
            string Section = vcmd[1].Trim();
            string Parameter = vcmd[2].Trim();

            ConfigAccessADONET cfg = new ConfigAccessADONET(mOleDbConnection);
            Hashtable ht = cfg.EnumEntries(Section, mTransaction);

            this.SetParameterValue(Parameter, ht);

            return true;
        }

        private bool cmdEnumOpcConfigurationParameters(string[] vcmd)
        {
            string Section = vcmd[1].Trim();
            string Parameter = vcmd[2].Trim();

            ConfigAccessADONET cfg = new ConfigAccessADONET(mOleDbConnection);
            OpcConfigEntry[] configStrings = cfg.EnumOpcEntries(Section, mTransaction);

            this.SetParameterValue(Parameter, configStrings);

            return true;
        }


        private bool cmdWriteOpcConfiguration(string[] vcmd)
        {
            try
            {
                ConfigAccessADONET cfg = new ConfigAccessADONET(mOleDbConnection);

                string orgOPCServerName = (string)this.GetParameterValue(vcmd[1].Trim());
                string newOPCServerName = (string)this.GetParameterValue(vcmd[2].Trim());
                ConfigEntryDictionary entires = (ConfigEntryDictionary)this.GetParameterValue(vcmd[3].Trim());

                // ------------------- 1. Servername Ändern -------------------
                // Wenn der Name geändert wird, überprüfen ob der alte Name noch von anderen Devices verwendet wird.
                // Wenn nicht, die alten Parameter löschen.
                if (orgOPCServerName != newOPCServerName)
                {
                    // The scan stops at the first device that still uses the old name, because
                    // only whether the count is zero matters. A DBNull ProgID counts as "".
                    int serverNameCount = 0;
                    using (OleDbCommand OleCmd = new OleDbCommand(
                        $"SELECT {TablesDefinition.cnDevices_ProgID} " +
                        $"FROM {TablesDefinition.tnDevices}", mOleDbConnection))
                    {
                        OleCmd.Transaction = mTransaction;
                        using (OleDbDataReader OleReader = OleCmd.ExecuteReader())
                        {
                            while (OleReader.Read())
                            {
                                string ProgID = "";
                                if (OleReader[0] != null && OleReader[0] != DBNull.Value)
                                {
                                    ProgID = (string)OleReader[0];
                                }

                                if (ProgID == orgOPCServerName)
                                    ++serverNameCount;

                                if (serverNameCount > 0)
                                    break;
                            }
                        }
                        OleCmd.Transaction = null;
                    }

                    // After this step the new server's entries are cleared in every case, so keys
                    // missing from the dictionary do not survive the rewrite.
                    if (serverNameCount == 0)
                    {
                        cfg.DeleteOpcEntries(orgOPCServerName, mTransaction);
                    }
                }

                // ------------------- 2. Parameter des ausgew. Server löschen -------------------
                cfg.DeleteOpcEntries(newOPCServerName, mTransaction);

                // ------------------- 3. Neue Parameter des ausgew. Server schreiben -------------------
                foreach (KeyValuePair<string, object> entry in entires)
                {
                    // Each key is split at its last dot: the part before it extends the section,
                    // the rest becomes the entry name. For example, server "S" with key
                    // "Group.Rate" gives section "S.Group" and entry "Rate", while the key "Rate"
                    // gives section "S." and entry "Rate".
                    string section = newOPCServerName + ".";
                    string key = entry.Key;
                    int idx = entry.Key.LastIndexOf('.');
                    if (idx != -1)
                    {
                        section += entry.Key.Substring(0, idx);
                        key = entry.Key.Substring(idx + 1, entry.Key.Length - idx - 1);
                    }
                    cfg.cfgWriteValue(section, key, entry.Value, mTransaction);
                }
            }
            catch (Exception exc)
            {
                ErrLog.Log(MethodBase.GetCurrentMethod(), "", exc, ErrorType.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// DELETEOPCCONFIGURATION | name: the server name is taken literally from the script, not
        /// looked up in Parameters as in cmdWriteOpcConfiguration.
        /// </summary>
        private bool cmdDeleteOpcConfiguration(string[] vcmd)
        {
            try
            {
                string opcServerName = vcmd[1].Trim();
                ConfigAccessADONET cfg = new ConfigAccessADONET(mOleDbConnection);
                cfg.DeleteOpcEntries(opcServerName, mTransaction);
            }
            catch (Exception exc)
            {
                ErrLog.Log(MethodBase.GetCurrentMethod(), "", exc, ErrorType.Warning);
                return false;
            }

            return true;
        }

        private bool cmdReadConfigurationParameters(string[] vcmd)
        {
            // get settings structure 
            EditorTable et = (EditorTable)this.GetParameterValue(vcmd[2].Trim());

            // The table's columns define which entries are read; the section itself is not
            // enumerated.
            ConfigAccessADONET cfg = new ConfigAccessADONET(mOleDbConnection);

            string Section = vcmd[1].Trim();
            DataRow dr = et.NewRow();
            // fill data row with settings from ini file

            foreach (DataColumn dc in et.Columns)
            {
                string Entry = dc.ColumnName;

                dr[Entry] = cfg.cfgReadValue(Section, Entry, dc.DefaultValue, mTransaction);

                if (Section == "Global" && Entry == "TextFieldMaxLength")
                {
                    if (dr[Entry] != DBNull.Value)
                    {
                        // A stored value that is not numeric makes Convert throw, which reaches
                        // Command.
                        this.allowedCharsCount = Convert.ToInt32(dr[Entry]);
                    }
                }
            }


            et.Rows.Add(dr);

            return true;
        }

        private bool cmdWriteNodeConfigurationParameters(string[] vcmd)
        {
            Node parameterNode = (Node)this.GetParameterValue(vcmd[2].Trim());
            ConfigAccessADONET cfg = new ConfigAccessADONET(mOleDbConnection);

            string Section = vcmd[1].Trim();
            foreach (string key in parameterNode.DBParameters.Keys)
            {
                cfg.cfgWriteValue(Section, key, parameterNode.DBParameters[key].Value, mTransaction);
            }

            return true;
        }

        private bool cmdWriteConfigurationParameters(string[] vcmd)
        {
            DataTable dt = (DataTable)(EditorTable)this.GetParameterValue(vcmd[2].Trim());
            ConfigAccessADONET cfg = new ConfigAccessADONET(mOleDbConnection);

            string Section = vcmd[1].Trim();
            DataRow dr = dt.Rows[0];

            foreach (DataColumn dc in dt.Columns)
            {
                var Entry = dc.ColumnName;
                // Global/TextFieldTypeIsMemo is never written by this command, even if the table
                // has that column.
                if (Section == "Global" && Entry == "TextFieldTypeIsMemo")
                {
                    continue;
                }
                cfg.cfgWriteValue(Section, Entry, dr[Entry], mTransaction);
                if (Section == "Global" && Entry == "TextFieldMaxLength")
                {
                    if (dr[Entry] != DBNull.Value)
                    {
                        this.allowedCharsCount = Convert.ToInt32(dr[Entry]);
                    }
                }

            }

            return true;
        }


        //'cmd;readconfigurationvalue;Section;Entry;Wert;Datapage
        private bool cmdReadConfigurationValue(string[] vcmd)
        {
            // Section and entry are literal fields, the default is looked up as a variable, and
            // the result is stored under the fourth field.
            ConfigAccessADONET cfg = new ConfigAccessADONET(mOleDbConnection);

            // Parameter lesen
            string Section = vcmd[1].Trim();
            string Entry = vcmd[2].Trim();
            // An unknown variable gives null as the default.
            object defaultValue = this.GetParameterValue(vcmd[3].Trim());
            string datapage = vcmd[4].Trim();

            // Read Value
            object con = cfg.cfgReadValue(Section, Entry, defaultValue, mTransaction);

            this.SetParameterValue(datapage, con);

            return true;
        }

        private bool cmdWriteConfigurationValue(string[] vcmd)
        {
            ConfigAccessADONET cfg = new ConfigAccessADONET(mOleDbConnection);

            // Parameter lesen
            string Section = vcmd[1].Trim();
            string Entry = vcmd[2].Trim();
            object value = this.GetParameterValue(vcmd[3].Trim());

            // write Value
            cfg.cfgWriteValue(Section, Entry, value, mTransaction);

            return true;
        }

        /// <summary>
        /// DELETECONFIGURATIONSECTION | section: removes the whole section inside the current
        /// transaction.
        /// </summary>
        private bool cmdDeleteConfigurationSection(string[] vcmd)
        {
            ConfigAccessADONET cfg = new ConfigAccessADONET(mOleDbConnection);

            // Parameter lesen
            string Section = vcmd[1].Trim();

            cfg.DeleteSection(Section, mTransaction);

            return true;
        }

        /// <summary>
        /// DELETECONFIGURATIONENTRY | section | entry.
        /// </summary>
        private bool cmdDeleteConfigurationEntry(string[] vcmd)
        {
            ConfigAccessADONET cfg = new ConfigAccessADONET(mOleDbConnection);

            // Parameter lesen
            string Section = vcmd[1].Trim();
            string Entry = vcmd[2].Trim();

            cfg.DeleteEntry(Section, Entry, mTransaction);

            return true;
        }

        /// <summary>
        /// RENAMECONFIGURATIONENTRY | section | old entry | new entry.
        /// </summary>
        private bool cmdRenameConfigurationEntry(string[] vcmd)
        {
            ConfigAccessADONET cfg = new ConfigAccessADONET(mOleDbConnection);

            // Parameter lesen
            string Section = vcmd[1].Trim();
            string Entry = vcmd[2].Trim();
            string newEntry = vcmd[3].Trim();

            cfg.RenameEntry(Section, Entry, newEntry, mTransaction);

            return true;
        }

        //'cmd;sqlscalar;sql;variable
        private bool cmdSQLScalar(string[] vcmd)
        {
            // Stores the first column of the first result row under the variable; an empty result
            // stores null, as ExecuteScalar returns. Exceptions give false.
            bool retValue = false;
            OleDbCommand cmd = null;

            try
            {
                cmd = new OleDbCommand(this.GenerateParamString(vcmd[1]), mOleDbConnection);
                cmd.Transaction = mTransaction;
                object id = cmd.ExecuteScalar();
                string variable = vcmd[2].Trim();
                this.SetParameterValue(variable, id);
                retValue = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Transaction = null;
                    cmd.Dispose();
                }
                cmd = null;
            }

            return retValue;
        }

        //'cmd;datareader;sql;EditorTable;schematable 
        private bool cmdDataReader(string[] vcmd)
        {
            // DATAREADER | select | @table [| @schema]: fills the EditorTable stored under the
            // second field, creating and storing one if the name is unbound. Before filling, an
            // auto-increment UniqueDataRow column becomes the primary key. With exactly four
            // fields, the query runs again with KeyInfo and its schema table is stored. Any
            // exception gives false; for example, a reused table that already has a UniqueDataRow
            // column.
            OleDbCommand cmd = null;
            OleDbDataAdapter da = null;

            try
            {
                cmd = new OleDbCommand(this.GenerateParamString(vcmd[1]), mOleDbConnection);
                cmd.Transaction = mTransaction;

                // manuelle Schlüsselspalte für den Editor hinzufügen (mehrere gleiche ID Werte möglich!)
                DataColumn dc = new DataColumn("UniqueDataRow", System.Type.GetType("System.Int32"));
                // The editor needs a key of its own because the loaded rows may share ID values.
                dc.AutoIncrement = true;

                // synchronous data load
                EditorTable et = (EditorTable)this.GetParameterValue(vcmd[2].Trim());
                if (et == null)
                {
                    et = new EditorTable();
                    this.SetParameterValue(vcmd[2], et);
                }
                et.Columns.Add(dc);
                // Rows loaded by Fill get increasing UniqueDataRow values, so no rows collide on
                // the primary key.
                et.PrimaryKey = new DataColumn[] { dc };
                et.BeginInit();
                da = new OleDbDataAdapter(cmd);
                da.Fill(et);
                et.EndInit();

                // synchronous get schematable
                if (vcmd.GetUpperBound(0) == 3)
                {
                    // GetUpperBound(0) == 3 means exactly four fields; a fifth field skips the
                    // schema read.
                    string schema = vcmd[3].Trim();


                    // KeyInfo makes the schema table include key and base-column information.
                    using (OleDbDataReader sdr = cmd.ExecuteReader(CommandBehavior.KeyInfo))
                    {
                        DataTable dtschema = sdr.GetSchemaTable();
                        this.SetParameterValue(vcmd[3].Trim(), dtschema);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (da != null)
                    da.Dispose();
                da = null;
                if (cmd != null)
                {
                    cmd.Transaction = null;
                    cmd.Dispose();
                }
                cmd = null;
            }
        }

        //'cmd;readschema;sql;schematable
        private bool cmdReadSchema(string[] vcmd)
        {
            // READSCHEMA | select | @schema: stores only the column metadata of the query result,
            // one row per column. The insert and update builders turn the ColumnName of each
            // metadata row into a command parameter.
            try
            {
                OleDbCommand cmd = new OleDbCommand(this.GenerateParamString(vcmd[1]), mOleDbConnection);
                cmd.Transaction = mTransaction;

                // synchronous get schematable
                using (OleDbDataReader sdr = cmd.ExecuteReader(CommandBehavior.KeyInfo))
                {
                    // The schema table describes the columns in result order, and that order
                    // becomes the order of the '?' placeholders later.
                    DataTable dt = sdr.GetSchemaTable();
                    this.SetParameterValue(vcmd[2].Trim(), dt);
                }


                cmd.Transaction = null;
                cmd.Dispose();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        //'cmd;insertrow;table;schematable;id;exfield;fieldnames;fieldvalues
        private bool cmdInsertRow(string[] vcmd)
        {
            // INSERTROW | table | @schema | @idTarget | excluded | directNames | directValues:
            // builds the parameters from mDataRow, writes an INSERT that names the fields in
            // parameter order, requires exactly one affected row, and then stores SELECT
            // @@IDENTITY under the id field. Exceptions give false.
            OleDbCommand cmd = null;
            string sql = "";
            try
            {
                string table = vcmd[1].Trim();
                DataTable dt = (DataTable)this.GetParameterValue(vcmd[2].Trim());
                string id = vcmd[3].Trim();

                cmd = new OleDbCommand("", mOleDbConnection);
                cmd.Transaction = mTransaction;

                // cmd gets one parameter per remaining schema column, in schema order.
                this.BuildCommandParametersDataRow(ref cmd, ref mDataRow, ref dt, vcmd[4], vcmd[5], vcmd[6], table);

                // create insert statement
                sql = "INSERT INTO " + table + "(<FieldNames>) VALUES (<ParameterNames>)";
                // OLE DB binds '?' by position, so the field list and the placeholders must follow
                // cmd.Parameters in the same order. For example, parameters Name and Value produce
                // "INSERT INTO T( [Name], [Value]) VALUES (?,?)".
                string fields = null;
                string parameters = null;

                foreach (OleDbParameter param in cmd.Parameters)
                {
                    fields = fields + ", [" + param.ParameterName + "]";
                    parameters = parameters + ",?";
                }
                // Substring(1) drops the leading comma. If every column was excluded, fields is
                // still null, this line throws, and the catch returns false.
                fields = fields.Substring(1);
                parameters = parameters.Substring(1);
                sql = sql.Replace("<FieldNames>", fields);
                sql = sql.Replace("<ParameterNames>", parameters);
                cmd.CommandText = sql;

                // execute statement
                int rows = cmd.ExecuteNonQuery();

                // Any count other than one fails the group before the identity is read.
                if (rows != 1)
                    return false;

                // The identity read joins the same transaction, so it sees the row inserted above.
                using (OleDbCommand cmdTrans = new OleDbCommand("SELECT @@IDENTITY", mOleDbConnection))
                {
                    cmdTrans.Transaction = mTransaction;
                    object valueID = cmdTrans.ExecuteScalar();
                    this.SetParameterValue(id, valueID);

                }
                return true;
            }
            catch (Exception)
            {
                foreach (OleDbParameter param in cmd.Parameters)
                {
                }

                return false;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Transaction = null;
                    cmd.Dispose();
                }
                cmd = null;
            }
        }

        //'cmd;updaterow;table;sourcetable;excludefields;condition;command
        private bool cmdUpdateRow(string[] vcmd)
        {
            // UPDATEROW | table | @schema | excluded | directNames | directValues | condition: the
            // third field is used as the list of excluded columns. Every remaining schema column
            // is set from mDataRow, and exactly one row matching the substituted condition must
            // change; any other count returns false.
            OleDbCommand cmd = null;
            string sql = null;

            try
            {
                string table = vcmd[1].Trim();
                DataTable dt = (DataTable)this.GetParameterValue(vcmd[2].Trim());
                string id = vcmd[3].Trim();

                cmd = new OleDbCommand("", mOleDbConnection);
                cmd.Transaction = mTransaction;

                // The insert and update handlers share this builder, which reads values from
                // mDataRow.
                this.BuildCommandParametersDataRow(ref cmd, ref mDataRow, ref dt, vcmd[3], vcmd[4], vcmd[5], table);

                // create update statement
                string condition = this.GenerateParamString(vcmd[6]);
                // The SET list uses '?' placeholders, but the condition is inlined as text after
                // substitution. For example, parameters Name and Value give "UPDATE T SET  [Name]
                // = ? , [Value] = ?  WHERE  (ID=5)".
                sql = "UPDATE " + table + " SET <Parameters> WHERE  (<FindCondition>)";

                string parameters = null;
                foreach (OleDbParameter param in cmd.Parameters)
                {
                    parameters = parameters + ", [" + param.ParameterName + "] = ? ";
                }
                parameters = parameters.Substring(1);
                sql = sql.Replace("<Parameters>", parameters);
                sql = sql.Replace("<FindCondition>", condition);
                cmd.CommandText = sql;

                // execute statement
                int rows = cmd.ExecuteNonQuery();

                // Zero matches, or several, fail the group.
                if (rows != 1)
                    return false;


                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Transaction = null;
                    cmd.Dispose();
                }
                cmd = null;
            }
        }

        //'cmd;updateparameterrow;ParameterRow;table;schematable;excludefields;condition;exfield
        private bool cmdUpdateParameterRow(string[] vcmd)
        {
            // UPDATEPARAMETERROW | @paramTable | table | @schema | excluded | directNames |
            // directValues | condition: like UPDATEROW, but the row comes from the first row of an
            // EditorTable.
            OleDbCommand cmd = null;
            string sql = null;

            try
            {
                // This replaces mDataRow, so '$' tokens in this and every later command of the
                // script read the parameter row.
                this.mDataRow = ((EditorTable)this.GetParameterValue(vcmd[1].Trim())).Rows[0];
                string table = vcmd[2].Trim();
                DataTable dt = (DataTable)this.GetParameterValue(vcmd[3].Trim());

                cmd = new OleDbCommand("", mOleDbConnection);
                cmd.Transaction = mTransaction;
                this.BuildCommandParametersDataRow(ref cmd, ref mDataRow, ref dt, vcmd[4], vcmd[5], vcmd[6], table);

                // create update statement
                string condition = this.GenerateParamString(vcmd[7]);
                sql = "UPDATE " + table + " SET <Parameters> WHERE  (<FindCondition>)";
                string parameters = null;

                foreach (OleDbParameter param in cmd.Parameters)
                {
                    parameters = parameters + ", [" + param.ParameterName + "] = ? ";
                }
                parameters = parameters.Substring(1);
                sql = sql.Replace("<Parameters>", parameters);
                sql = sql.Replace("<FindCondition>", condition);
                cmd.CommandText = sql;

                // execute statement
                int rows = cmd.ExecuteNonQuery();


                if (rows != 1)
                    return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Transaction = null;
                    cmd.Dispose();
                }
                cmd = null;
            }
        }

        // 'cmd;deleterow;table;condition
        private bool cmdDeleteRow(string[] vcmd)
        {
            // DELETEROW | table | condition: has no try block, so exceptions reach Command. Only
            // exactly one deleted row counts as success.
            string table = vcmd[1].Trim();

            using (OleDbCommand cmd = new OleDbCommand("", mOleDbConnection))
            {
                cmd.Transaction = mTransaction;

                string condition = this.GenerateParamString(vcmd[2]);

                // "DELETE * FROM" is the Access dialect; the condition is inserted as substituted
                // text.
                string sdelete = "DELETE * FROM " + table + " WHERE  (<FindCondition>)";
                sdelete = sdelete.Replace("<FindCondition>", condition);
                cmd.CommandText = sdelete;

                int rows = cmd.ExecuteNonQuery();

                if (rows != 1)
                    return false;

                return true;
            }
        }


        // 'cmd;datapagescript;scriptdatatable
        private bool cmdDataPageScript(string[] vcmd)
        {
            // DATAPAGESCRIPT | @scriptDataTable: writes a table's pending changes by running its
            // per-row scripts, each as a nested group, in the order deletes, updates, inserts. A
            // row whose script fails gets its changes rejected, and the command still returns
            // true. A null Table returns false, and so does any exception.
            ScriptDataTable sdp = (ScriptDataTable)this.GetParameterValue(vcmd[1].Trim());

            // With no pending changes nothing runs and the result is true.
            if (sdp.Table == null)
                return false;

            try
            {
                // setze Status aller Rows im Table
                if (sdp.Table.GetChanges() != null)
                {
                    // Exposes the table to cmdCrossTable and cmdSetRowValue while the scripts run.
                    mDataTable = sdp.Table;

                    // Deleted rows stay in Rows until AcceptChanges, so this loop reaches them.
                    // After a failed delete script, RejectChanges restores the row.
                    foreach (DataRow dr in sdp.Table.Rows)
                    {
                        mDataRow = dr;

                        if (mDataRow.RowState == DataRowState.Deleted)
                        {
                            if (!Command(sdp.ScriptDelete))
                            {
                                mDataRow.RejectChanges();
                            }
                        }
                    }
                    // Two rows that swap unique names first receive temporary names. The first
                    // UpdateRows writes those, the intended names are then put back, and a second
                    // UpdateRows writes the final values, so no update ever hits the unique
                    // constraint midway. For example, rows renamed A→B and B→A are written as two
                    // random strings first, then as B and A.
                    var uniqueNameInfo = this.CheckUniqueNames(sdp);
                    this.UpdateRows(sdp);
                    // The second pass runs the update script again for every row that is still
                    // Modified, not only for the renamed ones.
                    if (uniqueNameInfo != null && uniqueNameInfo.ColumnName != null && uniqueNameInfo.UniqueRenameNames.Count > 0)
                    {
                        foreach (string s in uniqueNameInfo.UniqueRenameNames.Keys)
                        {
                            uniqueNameInfo.UniqueRenameNames[s][uniqueNameInfo.ColumnName] = s;
                        }
                        this.UpdateRows(sdp);
                    }

                    // An indexed loop is used because RejectChanges on an added row removes it
                    // from Rows. The i-- makes the loop visit the row that moved into that index.
                    for (int i = 0; i < sdp.Table.Rows.Count; i++)
                    {
                        mDataRow = sdp.Table.Rows[i];

                        if (mDataRow.RowState == DataRowState.Added)
                        {
                            if (!Command(sdp.ScriptAddNew))
                            {
                                mDataRow.RejectChanges();
                                i--;
                            }
                        }
                    }

                    // Marks every remaining row unchanged, including rows whose scripts failed and
                    // were rejected.
                    sdp.Table.AcceptChanges();
                    mDataTable = null;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null unless some row is Modified. It takes the first string column marked Unique
        /// and groups the modified rows by lowercase name. A row joins an existing group when
        /// either its current or its original name is already a key. Rows in groups of exactly two
        /// are recorded under their intended name and given a temporary value. The result may have
        /// an empty dictionary; the caller checks Count.
        /// </summary>
        private UniqueNameInfo CheckUniqueNames(ScriptDataTable scriptDP)
        {
            UniqueNameInfo result = null;
            bool hasChanged = false;
            foreach (DataRow dr in scriptDP.Table.Rows)
            {
                if (dr.RowState == DataRowState.Modified)
                {
                    hasChanged = true;
                    break;
                }
            }
            if (hasChanged)
            {
                string uniqueColumnName = null;
                // Only the first qualifying column is handled; other unique columns are ignored.
                foreach (DataColumn dc in scriptDP.Table.Columns)
                {
                    if (dc.Unique
                        &&
                        !string.IsNullOrEmpty(dc.ColumnName)
                        &&
                        dc.DataType == typeof(string)
                        )
                    {
                        uniqueColumnName = dc.ColumnName;
                        break;
                    }
                }

                if (uniqueColumnName != null)
                {
                    Dictionary<string, List<DataRow>> uniqueNames = new Dictionary<string, List<DataRow>>();
                    foreach (DataRow dr in scriptDP.Table.Rows)
                    {
                        if (dr.RowState == DataRowState.Modified)
                        {
                            // Names are compared in lowercase with the invariant culture, so Name
                            // and NAME land in the same group.
                            string key = dr[uniqueColumnName].ToString().ToLower(CultureInfo.InvariantCulture);
                            string originalKey = dr[uniqueColumnName, DataRowVersion.Original].ToString().ToLower(CultureInfo.InvariantCulture);
                            // For example, row 1 changes B→A and row 2 changes A→B. Row 1 creates
                            // group "a". Row 2's current name "b" is not a key, but its original
                            // "a" is, so both rows end up in group "a".
                            if (uniqueNames.ContainsKey(key)
                                ||
                                uniqueNames.ContainsKey(originalKey))
                            {
                                // Groß Kleinschreibung
                                if (uniqueNames.ContainsKey(key))
                                {
                                    uniqueNames[key].Add(dr);
                                }
                                else if (uniqueNames.ContainsKey(originalKey))
                                {
                                    uniqueNames[originalKey].Add(dr);
                                }
                            }
                            else
                            {
                                List<DataRow> dRows = new List<DataRow>();
                                dRows.Add(dr);
                                uniqueNames.Add(key, dRows);
                            }
                        }
                    }
                    if (uniqueNames.Count > 0)
                    {
                        result = new UniqueNameInfo(uniqueColumnName);
                        foreach (List<DataRow> dRows in uniqueNames.Values)
                        {
                            // Groups with one row or with three or more rows are left unchanged.
                            if (dRows.Count == 2)
                            {
                                foreach (DataRow ddRow in dRows)
                                {
                                    result.UniqueRenameNames.Add(ddRow[uniqueColumnName].ToString(), ddRow);
                                    // A GUID without its dashes is 32 hex characters, which cannot
                                    // match any name the user typed.
                                    ddRow[uniqueColumnName] = Guid.NewGuid().ToString().Replace("-", "");  // temporary unique value
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        private void UpdateRows(ScriptDataTable scriptDP)
        {
            foreach (DataRow dr in scriptDP.Table.Rows)
            {
                this.mDataRow = dr;

                if (mDataRow.RowState == DataRowState.Modified)
                {
                    if (!Command(scriptDP.ScriptUpdate))
                    {
                        mDataRow.RejectChanges();
                    }
                }
            }
        }

        // DataGridView Funktionalität bei der Eingabe der Variablen
        private bool cmdCrossTable(string[] vcmd)
        {
            // vcmd[1] auszuführender Script

            string splitName = vcmd[2].Trim();
            // CROSSTABLE | sql template | prefix: for each column of mDataTable whose name starts
            // with the prefix and whose value in mDataRow is neither DBNull nor blank, the
            // placeholders are filled and the SQL runs through cmdSQL. The first failure stops the
            // loop and returns false. Only valid inside cmdDataPageScript, where mDataTable is
            // set.
            int lenSplitType = splitName.Length;

            bool bResult = true;

            // ich durchlaufe alle Spalten der aktuellen DataRow der DataTable mDataTable
            foreach (DataColumn dc in mDataTable.Columns)
            {
                // der entsprechnde Inhalt für die jeweilige Spalte wird hier in der Variablen "Spaltenname" abgelegt
                string Spaltenname = dc.ColumnName;

                // The name comparison is case-sensitive and uses the current culture.
                if (this.mDataRow[Spaltenname] != DBNull.Value && Spaltenname.StartsWith(splitName))
                {
                    string nameFilter = "";
                    if (mDataRow[Spaltenname] != null)
                    {
                        nameFilter = mDataRow[Spaltenname].ToString();
                    }
                    if (nameFilter.Trim() != "")
                    {
                        string sqlScript = vcmd[1];
                        // <Field> becomes "$column", which substitution then replaces with the
                        // cell value. <ColumnName> becomes the name in quotes and <ColumnValue>
                        // the bare name.
                        sqlScript = sqlScript.Replace("<Field>", "$" + Spaltenname);

                        if (sqlScript.IndexOf("<ColumnName>") >= 0)
                            sqlScript = sqlScript.Replace("<ColumnName>", "'" + Spaltenname + "'");

                        if (sqlScript.IndexOf("<ColumnValue>") >= 0)
                            sqlScript = sqlScript.Replace("<ColumnValue>", Spaltenname);

                        // The two SplitFilter forms drop the prefix; for example, prefix "Grp" and
                        // column "Grp12" give '12' and 12.
                        if (sqlScript.IndexOf("<ColumnNameSplitFilter>") >= 0)
                            sqlScript = sqlScript.Replace("<ColumnNameSplitFilter>", "'" + Spaltenname.Substring(lenSplitType) + "'");

                        if (sqlScript.IndexOf("<ColumnValueSplitFilter>") >= 0)
                            sqlScript = sqlScript.Replace("<ColumnValueSplitFilter>", Spaltenname.Substring(lenSplitType));

                        // The text is substituted here, and cmdSQL substitutes it once more when
                        // it runs.
                        sqlScript = this.GenerateParamString(sqlScript);

                        //Insert SQL
                        string[] cmdScript = { "SQL", sqlScript };
                        // With only two fields, cmdSQL succeeds only if at least one row was
                        // affected.
                        if (!cmdSQL(cmdScript))
                        {
                            bResult = false;
                            break;
                        }
                    }
                }
            }

            return bResult;
        }

        private bool cmdSetRowValue(string[] vcmd)
        {
            try
            {
                object value = null;
                string column = vcmd[1].Trim();

                if (vcmd[2].Trim().ToLower() == "default")
                {
                    value = this.mDataTable.Columns[column].DefaultValue;
                }
                else
                {
                    value = this.GetParameterValue(vcmd[2].Trim());
                }

                this.mDataRow[column] = value;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool cmdReadRowValue(string[] vcmd)
        {
            try
            {
                object value = null;
                string column = vcmd[1].Trim();
                string rowversion = vcmd[3].Trim();

                if (rowversion == "O")
                    value = this.mDataRow[column, DataRowVersion.Original];
                else if (rowversion == "C")
                    value = this.mDataRow[column, DataRowVersion.Current];
                else if (rowversion == "D")
                    value = this.mDataRow[column, DataRowVersion.Default];
                else
                    return false;

                this.SetParameterValue(vcmd[2].Trim(), value);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// IF | left | op | right | count: compares the two substituted, trimmed texts as strings.
        /// The count is returned when the condition holds; with "=" on different texts, or
        /// "&lt;&gt;" on equal texts, the result is 0 and nothing is skipped. Any other operator
        /// returns the count regardless of the texts.
        /// </summary>
        private int cmdIF(string[] vcmd)
        {
            string arg1 = this.GenerateParamString(vcmd[1]);
            object arg2 = this.GenerateParamString(vcmd[3]);

            // For example, "IF | @Mode | = | 1 | 2" with @Mode holding 1 compares "1" with "1" and
            // skips the next two commands.
            bool erg = (arg1.ToString().Trim() == arg2.ToString().Trim());

            // A count field that is not an integer throws, so Command rolls back and rethrows.
            int falseJump = System.Convert.ToInt32(vcmd[4].Trim());

            // == binds more tightly than &, so the second test reads as: the operator is "<>" and
            // the texts are equal.
            if ((vcmd[2].Trim() == "=" && erg == false) || (vcmd[2].Trim() == "<>") & erg == true)
                falseJump = 0;

            return falseJump;
        }

        /// <summary>
        /// ADDLANGUAGE | column: adds the language column to three tables, using the type each
        /// table needs. The name is inserted into the DDL unquoted, and FillTableLanguages lists it
        /// only if it has the L-plus-number form.
        /// </summary>
        private bool cmdAddLanguage(string[] vcmd)
        {
            string newLanguage = vcmd[1].Trim();

            List<string> addLanguageQueries = new List<string>();
            addLanguageQueries.Add("ALTER TABLE TidxTexts ADD COLUMN " + newLanguage + " LONGTEXT WITH COMPRESSION; ");
            addLanguageQueries.Add("ALTER TABLE TidxFontClasses ADD COLUMN " + newLanguage + " INTEGER; ");
            addLanguageQueries.Add("ALTER TABLE TalaMessageOutput ADD COLUMN " + newLanguage + " OLEOBJECT; ");
            // Each ALTER must report 0 affected rows; any other count returns false, which rolls
            // back the group.
            foreach (string query in addLanguageQueries)
            {
                using (OleDbCommand cmd = this.OleDbConnection.CreateCommand())
                {
                    cmd.Connection = this.OleDbConnection;
                    cmd.Transaction = mTransaction;
                    cmd.CommandText = query;
                    if (cmd.ExecuteNonQuery() != 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// RENAMELANGUAGE | old | new: renames by copying. For each table it adds the new column
        /// with the same type, copies the values and drops the old column. A failure on any table
        /// returns false and fails the group.
        /// </summary>
        private bool cmdRenameLanguage(string[] vcmd)
        {
            string oldLanguage = vcmd[1].Trim();
            string newLanguage = vcmd[2].Trim();

            // Column types per table match those used by cmdAddLanguage.
            Dictionary<string, string> tableNameWithDataTypes = new Dictionary<string, string>()
            {
                { TablesDefinition.tnTexts, "LONGTEXT WITH COMPRESSION" },
                { TablesDefinition.tnFontclasses, "INTEGER" },
                { TablesDefinition.tnMessages, "OLEOBJECT" },
            };

            foreach (string tableName in tableNameWithDataTypes.Keys)
            {
                List<string> renameByExecuteScalarQueries = new List<string>();
                renameByExecuteScalarQueries.Add($"ALTER TABLE {tableName} ADD COLUMN {newLanguage} {tableNameWithDataTypes[tableName]}");
                renameByExecuteScalarQueries.Add($"UPDATE {tableName} SET {newLanguage} = {oldLanguage}");
                renameByExecuteScalarQueries.Add($"ALTER TABLE {tableName} DROP COLUMN {oldLanguage}");

                if (!this.RenameLanguageByExecuteScalar(renameByExecuteScalarQueries))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the three statements in order. The UPDATE at index 1 uses ExecuteScalar, so its
        /// affected row count is ignored; both ALTER statements must report 0. Exceptions give
        /// false.
        /// </summary>
        private bool RenameLanguageByExecuteScalar(List<string> renameByExecuteScalarQueries)
        {
            try
            {
                for (int i = 0; i < renameByExecuteScalarQueries.Count; i++)
                {
                    string query = renameByExecuteScalarQueries[i];
                    using (OleDbCommand cmdCmd = this.OleDbConnection.CreateCommand())
                    {
                        cmdCmd.Connection = this.OleDbConnection;
                        cmdCmd.Transaction = mTransaction;
                        cmdCmd.CommandText = query;

                        // The index test ties this method to the add, copy, drop order built by
                        // cmdRenameLanguage.
                        if (i == 1)
                        {
                            cmdCmd.ExecuteScalar();
                        }
                        else if (cmdCmd.ExecuteNonQuery() != 0)
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// DELETELANGUAGE | column: drops the language column from the three tables; each DROP must
        /// report 0 affected rows. There is no try block, so exceptions reach Command.
        /// </summary>
        private bool cmdDeleteLanguage(string[] vcmd)
        {
            string oldLanguage = vcmd[1].Trim();

            List<string> deleteLanguageQueries = new List<string>();
            deleteLanguageQueries.Add("ALTER TABLE TidxTexts DROP COLUMN " + oldLanguage + " ; ");
            deleteLanguageQueries.Add("ALTER TABLE TidxFontClasses DROP COLUMN " + oldLanguage + " ; ");
            deleteLanguageQueries.Add("ALTER TABLE TalaMessageOutput DROP COLUMN " + oldLanguage + " ; ");
            foreach (string query in deleteLanguageQueries)
            {
                using (OleDbCommand cmd = this.OleDbConnection.CreateCommand())
                {
                    cmd.Connection = this.OleDbConnection;
                    cmd.Transaction = mTransaction;
                    cmd.CommandText = query;
                    if (cmd.ExecuteNonQuery() != 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // 'cmd;updaterow;table;sourcetable;excludefields;condition;command
        private bool cmdUpdateNode(string[] vcmd)
        {
            // UPDATENODE | @params | table | @schema | excluded | directNames | directValues |
            // condition: like UPDATEROW, but the values come from a DBParameterDictionary, and
            // exactly one row must change.
            OleDbCommand cmd = null;
            string sql = "";

            try
            {
                // The dictionary is stored in mDBParameters before the condition is substituted,
                // so '#name' tokens in the condition read its values.
                this.mDBParameters = (DBParameterDictionary)this.GetParameterValue(vcmd[1].Trim());
                string table = vcmd[2].Trim();
                DataTable dt = (DataTable)this.GetParameterValue(vcmd[3].Trim());

                cmd = new OleDbCommand("", mOleDbConnection);
                cmd.Transaction = mTransaction;
                // The DBParameters builder takes every direct value through GetParameterValue.
                this.BuildCommandParametersDBParameters(ref cmd, ref mDBParameters, ref dt, vcmd[4], vcmd[5], vcmd[6]);

                // create update statement
                string condition = this.GenerateParamString(vcmd[7]);
                // The SET list follows parameter order for the positional '?' binding.
                sql = "UPDATE " + table + " SET <Parameters> WHERE  (<FindCondition>)";

                string parameters = null;
                foreach (OleDbParameter param in cmd.Parameters)
                {
                    parameters = parameters + ", [" + param.ParameterName + "] = ? ";
                }
                parameters = parameters.Substring(1);
                sql = sql.Replace("<Parameters>", parameters);
                sql = sql.Replace("<FindCondition>", condition);
                cmd.CommandText = sql;

                // execute statement
                int rows = cmd.ExecuteNonQuery();

                if (rows != 1)
                    return false;

                return true;
            }
            catch (Exception)
            {
                foreach (OleDbParameter param in cmd.Parameters)
                {
                }
                return false;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Transaction = null;
                    cmd.Dispose();
                }
                cmd = null;
            }
        }

        // 'cmd;updatejoinednode;table;sourcetable;excludefields;condition;command
        private bool cmdUpdateJoinedNode(string[] vcmd)
        {
            // UPDATEJOINEDNODE: same fields as UPDATENODE, but the second field is a join
            // expression placed in parentheses, e.g. "A INNER JOIN B ON A.ID = B.AID" becomes
            // "UPDATE (A INNER JOIN B ON A.ID = B.AID) SET ...".
            OleDbCommand cmd = null;
            string sql = "";
            try
            {
                this.mDBParameters = (DBParameterDictionary)this.GetParameterValue(vcmd[1].Trim());
                string joinTables = vcmd[2].Trim();
                DataTable dt = (DataTable)this.GetParameterValue(vcmd[3].Trim());

                cmd = new OleDbCommand("", mOleDbConnection);
                cmd.Transaction = mTransaction;
                this.BuildCommandParametersDBParameters(ref cmd, ref mDBParameters, ref dt, vcmd[4], vcmd[5], vcmd[6]);

                // create update statement
                string condition = this.GenerateParamString(vcmd[7]);
                // Parameter names are bracketed without a table prefix, so each name must identify
                // a single column within the join.
                sql = "UPDATE (" + joinTables + ") SET <Parameters> WHERE  (<FindCondition>)";

                string parameters = null;
                foreach (OleDbParameter param in cmd.Parameters)
                {
                    parameters = parameters + ", [" + param.ParameterName + "] = ? ";
                }
                parameters = parameters.Substring(1);
                sql = sql.Replace("<Parameters>", parameters);
                sql = sql.Replace("<FindCondition>", condition);
                cmd.CommandText = sql;

                // execute statement
                int rows = cmd.ExecuteNonQuery();

                if (rows != 1)
                    return false;

                return true;
            }
            catch (Exception)
            {
                foreach (OleDbParameter param in cmd.Parameters)
                {
                }
                return false;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Transaction = null;
                    cmd.Dispose();
                }
                cmd = null;
            }
        }

        // 'cmd;readnodeparameters;sql;parameters
        private bool cmdReadNodeParameters(string[] vcmd)
        {
            // READNODEPARAMETERS | select | @target: reads the first result row into a new
            // DBParameterDictionary, one entry per column, and stores it under the target. If the
            // query returns no row, GetValue throws and the command gives false.
            OleDbCommand cmd = null;

            try
            {
                string table = vcmd[2].Trim();

                cmd = new OleDbCommand("", mOleDbConnection);
                cmd.Transaction = mTransaction;

                string sql = this.GenerateParamString(vcmd[1].Trim());
                cmd.CommandText = sql;

                // Only the first row is read.
                OleDbDataReader dr = cmd.ExecuteReader();
                dr.Read();

                DBParameterDictionary dp = new DBParameterDictionary();
                for (int i = 0; i < dr.FieldCount; i++)
                {
                    string name = dr.GetName(i);
                    object value = dr.GetValue(i);
                    object defaultValue = null;
                    // Defaults by provider type name: "" for WVARCHAR, 0 for I4 and R8, false for
                    // BOOL, and null for LONGVARBINARY and any other type.
                    if (dr.GetDataTypeName(i) == "DBTYPE_WVARCHAR")
                    {
                        defaultValue = "";
                    }
                    else if (dr.GetDataTypeName(i) == "DBTYPE_I4" || dr.GetDataTypeName(i) == "DBTYPE_R8")
                    {
                        defaultValue = 0;
                    }
                    else if (dr.GetDataTypeName(i) == "DBTYPE_BOOL")
                    {
                        defaultValue = false;
                    }
                    else if (dr.GetDataTypeName(i) == "DBTYPE_LONGVARBINARY")
                    {
                        defaultValue = null;
                    }
                    dp.Add(name, new DBParameter(value, defaultValue));
                }
                dr.Close();

                // The same trimmed second field serves as the table variable above and as the
                // target name here.
                this.SetParameterValue(vcmd[2].Trim(), dp);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Transaction = null;
                    cmd.Dispose();
                }
                cmd = null;
            }
        }

        // nur zum Aufbau der Kommandofelder verwenden
        private void BuildCommandParametersDataRow(ref OleDbCommand cmd, ref DataRow dr, ref DataTable dtSchema, string ExcludedFieldNames, string DirectFieldNames, string DirectFieldValues, string tabelName)
        {
            // Kopie der benötigten Spalteninformationen erstellen
            foreach (DataRow drSchema in dtSchema.Rows)
            {
                // Builds cmd.Parameters in four stages: one parameter per schema row, initially
                // DBNull; values copied from same-named columns of dr; direct overrides; and
                // removal of excluded names. The order stays the schema order, which the
                // positional '?' placeholders in the INSERT and UPDATE text rely on.
                string ColumnName = (string)drSchema["ColumnName"];
                // cmd Parameter erzeugen
                cmd.Parameters.Add(new OleDbParameter(ColumnName, DBNull.Value));
            }


            // Columns of dr that have no schema parameter are ignored, and schema columns missing
            // from dr stay DBNull.
            foreach (DataColumn column in dr.Table.Columns)
            {
                if (cmd.Parameters.Contains(column.ColumnName))
                {
                    OleDbParameter ole = cmd.Parameters[column.ColumnName];

                    object value = dr[column.ColumnName];

                    // Schutz gegen Text> 255 Zeichen bzgl. LanguageIDs
                    if (value.GetType() == typeof(string))
                    {
                        // Only language columns of tidxtexts are checked. Text longer than
                        // allowedCharsCount throws InvalidOperationException, which the calling
                        // handler turns into false.
                        CheckLanguageTextLength(tabelName, column, value as string);
                    }

                    // Decimal values are passed to the provider as double.
                    if (column.DataType == typeof(Decimal) && value != DBNull.Value)
                    {
                        value = Convert.ToDouble(value);
                    }
                    ole.Value = value;
                    // A DBNull cell is replaced by the column's DefaultValue, which for a column
                    // without a default is itself DBNull.
                    if (ole.Value == DBNull.Value)
                    {
                        ole.Value = column.DefaultValue;
                    }
                    // es wird nur ein Date zurück gegeben (Datum ohne Zeit)
                    // deshalb muss hier von Hand die Conversion der Millisekunden und Sekunden durchgeführt werden
                    else if (ole.Value != null && ole.Value is DateTime)
                    {
                        // For example, 12:30:45.678 becomes 12:30:45; only the milliseconds are
                        // dropped.
                        DateTime dtDate = (DateTime)ole.Value;
                        ole.Value = new DateTime(dtDate.Year, dtDate.Month, dtDate.Day, dtDate.Hour, dtDate.Minute, dtDate.Second);
                    }
                }
            }


            // überschreibe OleDbParameter ========================================================
            if (DirectFieldNames.Trim() != "")
            {
                // Names and values are paired by position after splitting on commas. A value
                // starting with '@' is read from a variable and one starting with '$' from a
                // column of mDataRow; any other value leaves the parameter unchanged. An unknown
                // name, or a value list that is too short, throws inside the try, and that pair is
                // skipped.
                string[] vcmdDirectFieldNames = this.SplitParamStringToArray(DirectFieldNames);
                string[] vcmdDirectFieldValues = this.SplitParamStringToArray(DirectFieldValues);

                for (int a = 0; a <= vcmdDirectFieldNames.GetUpperBound(0); a++)
                {

                    try
                    {
                        OleDbParameter ole = cmd.Parameters[vcmdDirectFieldNames[a]];

                        if (vcmdDirectFieldValues[a].StartsWith("@"))
                        {
                            ole.Value = this.GetParameterValue(vcmdDirectFieldValues[a]);
                        }
                        else if (vcmdDirectFieldValues[a].StartsWith("$"))
                        {
                            ole.Value = mDataRow[vcmdDirectFieldValues[a].Substring(1)];
                        }
                    }
                    catch (Exception)
                    {
                    }

                }
            }

            // lösche OleDbParameter
            if (ExcludedFieldNames.Trim() != "")
            {
                // Excluded names are removed last, so an excluded column stays out of the SQL even
                // if a direct value was assigned to it.
                string[] vcmdExcludedFields = this.SplitParamStringToArray(ExcludedFieldNames);

                for (int a = 0; a <= vcmdExcludedFields.GetUpperBound(0); a++)
                {
                    try
                    {
                        // Looking up a name the collection lacks throws, and the empty catch skips
                        // that name.
                        OleDbParameter ole = cmd.Parameters[vcmdExcludedFields[a]];

                        if (ole != null)
                        {
                            cmd.Parameters.Remove(ole);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        // nur zum Aufbau der Kommandofelder verwenden
        private void BuildCommandParametersDBParameters(ref OleDbCommand cmd, ref DBParameterDictionary dbparameters, ref DataTable dtSchema, string ExcludedFieldNames, string DirectFieldNames, string DirectFieldValues)
        {
            // Kopie der benötigten Spalteninformationen erstellen
            foreach (DataRow drSchema in dtSchema.Rows)
            {
                // Same four stages as BuildCommandParametersDataRow, but the values come from a
                // DBParameterDictionary and no length check or Decimal and DateTime conversion is
                // applied.
                string ColumnName = (string)drSchema["ColumnName"];
                // cmd Parameter erzeugen
                cmd.Parameters.Add(new OleDbParameter(ColumnName, DBNull.Value));
            }


            // Dictionary keys without a matching schema column are ignored.
            foreach (string columnName in dbparameters.Keys)
            {
                if (cmd.Parameters.Contains(columnName))
                {
                    OleDbParameter ole = cmd.Parameters[columnName];

                    // A null Value falls back to DefaultValue; if both are null, the parameter
                    // stays DBNull.
                    if (dbparameters[columnName].Value != null)
                    {
                        ole.Value = dbparameters[columnName].Value;
                    }
                    else if (dbparameters[columnName].DefaultValue != null)
                    {
                        ole.Value = dbparameters[columnName].DefaultValue;
                    }
                }
            }

            // überschreibe OleDbParameter ========================================================
            if (DirectFieldNames.Trim() != "")
            {
                string[] vcmdDirectFieldNames = this.SplitParamStringToArray(DirectFieldNames);
                string[] vcmdDirectFieldValues = this.SplitParamStringToArray(DirectFieldValues);

                for (int a = 0; a <= vcmdDirectFieldNames.GetUpperBound(0); a++)
                {
                    try
                    {
                        OleDbParameter ole = cmd.Parameters[vcmdDirectFieldNames[a]];
                        // Unlike the DataRow builder, every direct value is looked up as a
                        // variable name, whatever its first character.
                        ole.Value = this.GetParameterValue(vcmdDirectFieldValues[a]);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // lösche OleDbParameter
            if (ExcludedFieldNames.Trim() != "")
            {
                // A missing name throws inside the try and is skipped.
                string[] vcmdExcludedFields = this.SplitParamStringToArray(ExcludedFieldNames);

                for (int a = 0; a <= vcmdExcludedFields.GetUpperBound(0); a++)
                {
                    try
                    {
                        OleDbParameter ole = cmd.Parameters[vcmdExcludedFields[a]];

                        if (ole != null)
                        {
                            cmd.Parameters.Remove(ole);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private string GenerateParamString(string s)
        {
            // This replacement runs first, so that the '#' characters inside the placeholder are
            // gone before the '#' search.
            s = s.Replace("<#ProjectName#>", mProjectFile);

            List<ParamEntry> replacePositions = new List<ParamEntry>();
            // The search order does not matter, because ReplaceParamSigns sorts the tokens by
            // position.
            SearchParamSign(ref replacePositions, '@', s);
            SearchParamSign(ref replacePositions, '$', s);
            SearchParamSign(ref replacePositions, '#', s);

            return ReplaceParamSigns(replacePositions, s);
        }

        private void SearchParamSign(ref List<ParamEntry> replacePositions, char paramSign, string paramString)
        {
            int startIndex = 0;
            int endIndex = 0;
            int dashIndex = 0;

            while ((startIndex = paramString.IndexOf(paramSign, startIndex)) >= 0)
            {
                // The end is the nearest space or apostrophe after the sign, whichever comes
                // first.
                endIndex = paramString.IndexOf(" ", startIndex);
                dashIndex = paramString.IndexOf("'", startIndex);
                if (dashIndex != -1)
                {
                    if (endIndex == -1 || dashIndex < endIndex)
                    {
                        endIndex = dashIndex;
                    }
                }
                if (endIndex == -1)
                    endIndex = paramString.Length;

                replacePositions.Add(new ParamEntry(startIndex, endIndex, paramSign));

                // Moving one position past the match means a doubled sign such as "@@" yields two
                // tokens at neighbouring positions.
                startIndex++;
            }
        }

        private string ReplaceParamSigns(List<ParamEntry> replacePositions, string paramString)
        {
            // Tokens are sorted by start, so each position is shifted only by replacements made to
            // its left.
            replacePositions.Sort();

            int diff = 0;
            foreach (ParamEntry param in replacePositions)
            {
                int po1 = param.Start + diff;
                int po2 = param.End + diff;

                object o = null;
                string paramName = null;
                switch (param.Sign)
                {
                    case '$':
                        // The column value comes from mDataRow. For a deleted row it comes from
                        // the Original version, because a deleted row has no Current version.
                        string dataColumnName = paramString.Substring(po1 + 1, po2 - (po1 + 1));
                        paramName = dataColumnName;
                        o = this.mDataRow.RowState == DataRowState.Deleted
                           ? this.mDataRow[dataColumnName, DataRowVersion.Original]
                           : this.mDataRow[dataColumnName];

                        // String values are passed through TerminateApostroph before they go into
                        // SQL text.
                        if (o.GetType() == typeof(string))
                        {
                            o = TerminateSQLChars.TerminateApostroph(o.ToString());

                            int o_hashCode = dataColumnName.GetHashCode();

                            // Columns named ParamNames or TextParamNames skip the length check.
                            // Every other string column from a '$' token must fit within
                            // allowedCharsCount, otherwise InvalidOperationException is thrown.
                            if (o_hashCode.Equals(hashCodeParamNames) ||
                                o_hashCode.Equals(hashCodeTextParamNames)
                            )
                            {
                                break;
                            }
                            this.CheckLanguageTextLength(o as string);
                        }
                        break;

                    case '#':
                        // '#' reads from mDBParameters, so it only works after UPDATENODE or
                        // UPDATEJOINEDNODE has set that dictionary.
                        paramName = paramString.Substring(po1 + 1, po2 - (po1 + 1));
                        o = this.mDBParameters[paramName].Value;
                        if (o.GetType() == typeof(string))
                        {
                            o = TerminateSQLChars.TerminateApostroph(o.ToString());
                        }
                        break;

                    case '@':
                        // An unbound '@' name gives null, on which GetType throws, so the command
                        // fails.
                        paramName = paramString.Substring(po1, po2 - po1);
                        o = this.GetParameterValue(paramName);
                        if (o.GetType() == typeof(string))
                        {
                            o = TerminateSQLChars.TerminateApostroph(o.ToString());
                        }
                        break;
                }

                int len1 = paramString.Length;

                // A null value leaves the token text in place.
                if (o != null)
                {
                    string objToString = o.ToString();
                    // DBNull prints as empty text, except for PlugInSourceProjectID (with or
                    // without its sign), which becomes the SQL keyword NULL so that the statement
                    // stays valid.
                    if (o == DBNull.Value && !string.IsNullOrEmpty(paramName))
                    {
                        if (string.Equals(paramName, "PlugInSourceProjectID", StringComparison.InvariantCultureIgnoreCase) || string.Equals(paramName.Remove(0, 1), "PlugInSourceProjectID", StringComparison.InvariantCultureIgnoreCase))
                        {
                            objToString = "NULL";
                        }
                    }
                    // The text is rebuilt around the token, using the shifted positions po1 and
                    // po2.
                    paramString = paramString.Substring(0, po1) + objToString + paramString.Substring(po2);
                }

                int len2 = paramString.Length;
                int len = len2 - len1;

                // The length change is added to diff, so the next token's shifted start remains
                // correct.
                diff += len;
            }

            return paramString;
        }

        /// <summary>
        /// Looks up the name exactly as given, without trimming. An unbound name returns null from
        /// the HybridDictionary. A stored string such as "$Name" is an indirection and returns
        /// mDataRow["Name"] instead.
        /// </summary>
        internal object GetParameterValue(string ParamName)
        {
            object value = this.Parameters[ParamName];

            if (value is string)
            {
                string paramName = (string)value;
                // The indirection is resolved at read time, so the same variable follows mDataRow
                // as cmdDataPageScript moves through the rows.
                if (paramName.StartsWith("$"))
                {
                    value = this.mDataRow[paramName.Substring(1)];
                }
            }

            return value;
        }

        internal void SetParameterValue(string ParamName, object Value)
        {
            if (ParamName != null)
                this.Parameters[ParamName.Trim()] = Value;
        }

        /// <summary>
        /// Splits on commas and trims each piece; for example, " A , B" gives "A" and "B". An empty
        /// string gives one empty element.
        /// </summary>
        private string[] SplitParamStringToArray(string s)
        {
            string[] sValue = s.Split(',');

            for (int i = 0; i < sValue.Length; i++)
            {
                sValue[i] = sValue[i].Trim();
            }

            return sValue;
        }

        #endregion

        #region Language

        /// <summary>
        /// Exposes the shared connection to helpers of this assembly; commands created on it while
        /// a group is open must carry mTransaction.
        /// </summary>
        internal OleDbConnection OleDbConnection
        {
            get
            {
                return this.mOleDbConnection;
            }
        }

        /// <summary>
        /// Marks both language lists for reload on their next read and drops the cached collection.
        /// Passing false keeps the lists that are already loaded.
        /// </summary>
        internal void LanguageChanged(bool changed)
        {
            this.FreeParametersLanguagesHasChanged = changed;
            this.TextsLanguagesHasChanged = changed;
            this.languagesCollection = null;
        }

        /// <summary>
        /// Language columns of tnMessages, rebuilt on first access after LanguageChanged.
        /// </summary>
        internal List<Tuple<string, int>> FreeParametersLanguages
        {
            get
            {
                if (this.FreeParametersLanguagesHasChanged)
                {
                    // The flag is cleared before the list is filled.
                    this.FreeParametersLanguagesHasChanged = false;
                    this.freeParametersLanguages = new List<Tuple<string, int>>();
                    this.FillTableLanguages(TablesDefinition.tnMessages, this.freeParametersLanguages);
                }
                return this.freeParametersLanguages;
            }
        }

        /// <summary>
        /// Language columns of tnTexts, loaded and cached in the same way.
        /// </summary>
        internal List<Tuple<string, int>> TextsLanguages
        {
            get
            {
                if (this.TextsLanguagesHasChanged)
                {
                    this.TextsLanguagesHasChanged = false;
                    this.textsLanguages = new List<Tuple<string, int>>();
                    this.FillTableLanguages(TablesDefinition.tnTexts, this.textsLanguages);
                }
                return this.textsLanguages;
            }
        }

        /// <summary>
        /// Looks the table up in the connection's Tables schema and, if it is found, opens a SELECT
        /// * reader only to read its column metadata. Every column in the L-plus-number form is
        /// added with its number; for example, "L1033" adds ("L1033", 1033). The loop stops after
        /// the first matching table name, which is compared case-sensitively.
        /// </summary>
        private void FillTableLanguages(string tableName, List<Tuple<string, int>> languages)
        {
            // GetSchema may return null only through the null-conditional; a null schema leaves
            // the list empty.
            using (DataTable shema = this.OleDbConnection?.GetSchema("Tables"))
            {
                if (shema != null)
                {
                    foreach (DataRow dr in shema.Rows)
                    {
                        if (dr.Table.Columns.Contains("TABLE_NAME") && dr["TABLE_NAME"].ToString() == tableName)
                        {
                            using (OleDbCommand cmd = new OleDbCommand($"Select * FROM [{tableName}]", this.OleDbConnection))
                            {
                                // Enlisting in mTransaction lets this run while a script group is
                                // open.
                                cmd.Transaction = mTransaction;
                                using (OleDbDataReader readerSchema = cmd.ExecuteReader())
                                {
                                    using (DataTable dtSchema = readerSchema?.GetSchemaTable())
                                    {
                                        if (dtSchema != null)
                                        {
                                            foreach (DataRow dRow in dtSchema.Rows)
                                            {
                                                if (dRow.Table.Columns.Contains("ColumnName"))
                                                {
                                                    string columnName = dRow["ColumnName"].ToString();
                                                    if (this.IsLanguageColumn(columnName))
                                                    {
                                                        // TrimStart removes every leading 'L' before the
                                                        // number is converted.
                                                        languages.Add(new Tuple<string, int>(columnName, Convert.ToInt32(columnName.TrimStart('L'))));
                                                    }
                                                }
                                            }
                                            // Both breaks leave the table loop once the schema has
                                            // been read.
                                            break;
                                        }
                                    }
                                    readerSchema?.Close();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Built once after each LanguageChanged, by copying every value and display pair of the
        /// Languages enumeration on the GlobalConfiguration page. If that page has no such
        /// configuration, an empty collection is cached.
        /// </summary>
        internal EnumerationValueCollection GetLanguageCollection()
        {
            if (this.languagesCollection == null)
            {
                this.languagesCollection = new EnumerationValueCollection();
                var projectSystem = this.Systems[SystemTypes.ProjectSettings];
                // Reading TextsLanguages here also reloads it if it was flagged; the list itself
                // is only tested for null.
                if (this.TextsLanguages != null && projectSystem != null)
                {
                    using (var sdp = projectSystem.GetDataPage("GlobalConfiguration", EditorTableTypes.Parameter))
                    {
                        if (sdp.Parameter?.Configuration != null &&
                            sdp.Parameter.Configuration["Languages"] != null &&
                            sdp.Parameter.Configuration["Languages"].EnumerationValues != null)
                        {
                            foreach (EnumerationValue ev in sdp.Parameter.Configuration["Languages"].EnumerationValues)
                            {
                                this.languagesCollection.Add(new EnumerationValue(ev.Value, ev.DisplayValue));
                            }
                        }
                    }
                }
            }
            return this.languagesCollection;
        }

        /// <summary>
        /// Checks only language columns of tidxtexts; the table name is compared without regard to
        /// case.
        /// </summary>
        private void CheckLanguageTextLength(string tableName, DataColumn dataColumn, string languageText)
        {
            if (tableName.ToLowerInvariant() == "tidxtexts")
            {
                if (this.IsLanguageColumn(dataColumn.ColumnName))
                {
                    this.CheckLanguageTextLength(languageText);
                }
            }
        }

        /// <summary>
        /// Null and empty texts always pass. For example, with a limit of 255, a 256-character text
        /// throws InvalidOperationException.
        /// </summary>
        private void CheckLanguageTextLength(string languageText)
        {
            if (!string.IsNullOrEmpty(languageText))
            {
                if (languageText.Length > this.allowedCharsCount)
                {
                    throw new InvalidOperationException($"LanguageText length exceeded. (MaxLength={this.allowedCharsCount})");
                }
            }
        }

        /// <summary>
        /// True for an uppercase "L" followed by text that int.TryParse accepts, such as "L1031".
        /// "L" alone and "Lang" give false.
        /// </summary>
        private bool IsLanguageColumn(string columnName)
        {
            int id = 0;
            if (!string.IsNullOrEmpty(columnName) && columnName.Length > 0 && columnName.StartsWith("L") && int.TryParse(columnName.Remove(0, 1), out id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Static, so every instance shares them, and the last instance constructed sets their
        /// values.
        /// </summary>
        internal static int VariableNameMaxLength { get; private set; }
        internal static int VariableItemIDMaxLength { get; private set; }

        /// <summary>
        /// Resets both limits to 255. Then, if a table whose name equals tnItems (ignoring case)
        /// exists, the ColumnSize of its name and item-access columns replaces them; for example, a
        /// name column of size 100 sets VariableNameMaxLength to 100.
        /// </summary>
        private void SetNameItemIdTextLength()
        {
            VariableNameMaxLength = 255;
            VariableItemIDMaxLength = 255;
            // Runs in the constructor before any transaction exists, so mTransaction is null here.
            using (DataTable schema = this.OleDbConnection?.GetSchema("Tables"))
            {
                if (schema != null)
                {
                    foreach (DataRow dr in schema.Rows)
                    {
                        if (dr.Table.Columns.Contains("TABLE_NAME") && string.Equals(dr["TABLE_NAME"].ToString(), TablesDefinition.tnItems, StringComparison.InvariantCultureIgnoreCase))
                        {
                            using (OleDbCommand cmd = new OleDbCommand($"Select * FROM {TablesDefinition.tnItems}", this.OleDbConnection))
                            {
                                cmd.Transaction = mTransaction;
                                using (OleDbDataReader readerSchema = cmd.ExecuteReader())
                                {
                                    using (DataTable dtSchema = readerSchema?.GetSchemaTable())
                                    {
                                        if (dtSchema != null)
                                        {
                                            foreach (DataRow dRow in dtSchema.Rows)
                                            {
                                                if (dRow.Table.Columns.Contains("ColumnName"))
                                                {
                                                    string columnName = dRow["ColumnName"].ToString();
                                                    if (columnName == TablesDefinition.cnItems_Name || columnName == TablesDefinition.cnItems_ItemAccess)
                                                    {
                                                        if (dRow.Table.Columns.Contains("ColumnSize") && dRow["ColumnSize"] != DBNull.Value)
                                                        {
                                                            switch (columnName)
                                                            {
                                                                case TablesDefinition.cnItems_Name:
                                                                    // The unboxing cast needs ColumnSize to be an int; a
                                                                    // DBNull size is skipped above and keeps 255.
                                                                    VariableNameMaxLength = (int)dRow["ColumnSize"];
                                                                    break;
                                                                case TablesDefinition.cnItems_ItemAccess:
                                                                    VariableItemIDMaxLength = (int)dRow["ColumnSize"];
                                                                    break;
                                                                default:
                                                                    break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    }
                                    readerSchema?.Close();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes the current text length limit, so the result follows the latest
        /// TextFieldMaxLength setting that was read or written.
        /// </summary>
        internal string GetTextMaxlengthInvalidInputs()
        {
            return InvalidInputs.GetInvalidInputs(
                InvalidInputs.InvalidInputFileType.DatabaseInvalidInputs,
                SystemTypes.Language,
                NodeTypes.Texts,
                true,
                "Text",
                this.allowedCharsCount
                );


        }

        /// <summary>
        /// Returns a one-row table whose single column holds, for each text ID in the node's
        /// ProviderSystemTexts parameter, a map from language number to text. The IDs are fetched
        /// with batched "ID=a OR ID=b ..." queries. A node without the parameter, or whose value is
        /// not a sequence of ints, yields an empty map.
        /// </summary>
        internal EditorTable GetProviderSystemTexts(Node node)
        {
            EditorTable et = new EditorTable();


            Dictionary<int, Dictionary<int, string>> tableValues = new Dictionary<int, Dictionary<int, string>>();
            et.Columns.Add(NodeTypes.ProviderSystemTexts.ToString(), typeof(Dictionary<int, Dictionary<int, string>>));
            // Batch boundary for the size of the OR list.
            int maxCount = 250;
            string sqlCommand = string.Empty;
            if (node.DBParameters.Contains(NodeTypes.ProviderSystemTexts.ToString()))
            {
                IEnumerable<int> values = node.DBParameters[NodeTypes.ProviderSystemTexts.ToString()].Value as IEnumerable<int>;
                if (values != null)
                {
                    int resultsCount = values.Count();
                    int i = 0;
                    foreach (int value in values)
                    {
                        if (sqlCommand == string.Empty)
                        {
                            sqlCommand = $"SELECT * FROM {TablesDefinition.tnTexts} WHERE {TablesDefinition.cnTexts_ID}={value.ToString()}";
                        }
                        else
                        {
                            sqlCommand += $" OR {TablesDefinition.cnTexts_ID}={value.ToString()}";
                        }
                        // A query runs when there is only one ID, at every index that is a
                        // non-zero multiple of 250, and at the last index. For example, 600 IDs
                        // run queries at i=250 (IDs 0 to 250, 251 in all), i=500 (250 IDs) and
                        // i=599 (99 IDs).
                        if (resultsCount == 1 || (i != 0 && i % maxCount == 0) || i == resultsCount - 1)
                        {
                            using (EditorTable tempTable = new EditorTable())
                            {
                                // The command is not enlisted in mTransaction, so OLE DB rejects
                                // it if a script group is open when this runs.
                                using (OleDbCommand cmd = new OleDbCommand(sqlCommand, this.mOleDbConnection))
                                {
                                    using (OleDbDataAdapter da = new OleDbDataAdapter(cmd))
                                    {
                                        da.Fill(tempTable);
                                        foreach (DataRow row in tempTable.Rows)
                                        {
                                            Dictionary<int, string> languageTranslations = new Dictionary<int, string>();
                                            // Add throws if the same ID is returned by two
                                            // batches.
                                            tableValues.Add((int)row[TablesDefinition.cnTexts_ID], languageTranslations);
                                            foreach (DataColumn column in tempTable.Columns)
                                            {
                                                //(find every lanugage translation)
                                                if (column.ColumnName.StartsWith("L"))
                                                {
                                                    // Every column whose name starts with "L" is read as
                                                    // a language; the rest of the name must convert to
                                                    // an int, otherwise Convert throws. DBNull texts are
                                                    // stored as "".
                                                    languageTranslations.Add(
                                                        Convert.ToInt32(column.ColumnName.TrimStart('L')),
                                                        row[column.ColumnName] == DBNull.Value ? "" : row[column.ColumnName].ToString()
                                                        );
                                                }
                                            }
                                        }
                                    }
                                }
                                // Clearing the text starts the next batch.
                                sqlCommand = string.Empty;
                            }
                        }
                        i++;
                    }
                }
            }

            DataRow dr = et.NewRow();
            dr[NodeTypes.ProviderSystemTexts.ToString()] = tableValues;
            et.Rows.Add(dr);
            // Accepting the row lets later edits to the map show up as a change of this row.
            et.AcceptChanges();
            return et;
        }


        /// <summary>
        /// Writes edited texts back to tnTexts. For each batch of IDs it reloads the stored rows
        /// and, for each row, builds an UPDATE that has one '?' per language whose new text
        /// differs. The UPDATE runs only if at least one text changed. Nothing happens unless the
        /// table has exactly one row with the ProviderSystemTexts column.
        /// </summary>
        internal void SetProviderSystemTexts(Node node, EditorTable editorTable)
        {
            if (editorTable != null)
            {
                if (editorTable.Rows.Count == 1)
                {
                    if (editorTable.Columns.Contains(NodeTypes.ProviderSystemTexts.ToString()))
                    {
                        Dictionary<int, Dictionary<int, string>> tableValues = editorTable.Rows[0][NodeTypes.ProviderSystemTexts.ToString()] as Dictionary<int, Dictionary<int, string>>;
                        // A value that is not the expected nested dictionary gives null, and
                        // nothing is written.
                        if (tableValues != null)
                        {
                            int maxCount = 250;
                            string sqlCommand = string.Empty;
                            int i = 0;
                            int tableRowCount = tableValues.Count();
                            foreach (int key in tableValues.Keys)
                            {
                                if (sqlCommand == string.Empty)
                                {
                                    sqlCommand = $"SELECT * FROM {TablesDefinition.tnTexts} WHERE {TablesDefinition.cnTexts_ID}={key.ToString()}";
                                }
                                else
                                {
                                    sqlCommand += $" OR {TablesDefinition.cnTexts_ID}={key.ToString()}";
                                }
                                // Uses the same batch boundaries as GetProviderSystemTexts: a
                                // single key, non-zero multiples of 250, and the last index.
                                if (tableRowCount == 1 || (i != 0 && i % maxCount == 0) || i == tableRowCount - 1)
                                {
                                    using (EditorTable tempTable = new EditorTable())
                                    {
                                        using (OleDbCommand cmd = new OleDbCommand(sqlCommand, this.mOleDbConnection))
                                        {
                                            using (OleDbDataAdapter da = new OleDbDataAdapter(cmd))
                                            {
                                                da.Fill(tempTable);
                                                foreach (DataRow tableRow in tempTable.Rows)
                                                {
                                                    // One update command per stored row; its parameters
                                                    // are added in the same order as the SET list grows.
                                                    using (OleDbCommand updateCommand = new OleDbCommand(string.Empty, this.mOleDbConnection))
                                                    {
                                                        if (tableValues.ContainsKey((int)tableRow[TablesDefinition.cnTexts_ID]))
                                                        {
                                                            foreach (int languageID in tableValues[(int)tableRow[TablesDefinition.cnTexts_ID]].Keys)
                                                            {
                                                                if (tempTable.Columns.Contains($"L{languageID.ToString()}"))
                                                                {
                                                                    // The stored value is compared through ToString, so
                                                                    // DBNull counts as "" and an empty new text is
                                                                    // treated as unchanged.
                                                                    if (tableValues[(int)tableRow[TablesDefinition.cnTexts_ID]][languageID] != tableRow[$"L{languageID.ToString()}"].ToString())
                                                                    {
                                                                        updateCommand.Parameters.Add(new OleDbParameter
                                                                        {
                                                                            ParameterName = $"L{languageID.ToString()}",
                                                                            Value = tableValues[(int)tableRow[TablesDefinition.cnTexts_ID]][languageID],
                                                                        });
                                                                        // The first changed language starts the SET clause
                                                                        // and each further one appends ", [Lnnnn] = ?",
                                                                        // keeping text and parameter order in step.
                                                                        if (string.IsNullOrEmpty(updateCommand.CommandText))
                                                                        {
                                                                            updateCommand.CommandText = $"UPDATE {TablesDefinition.tnTexts} SET [" + $"L{languageID.ToString()}" + "] = ?";
                                                                        }
                                                                        else
                                                                        {
                                                                            updateCommand.CommandText += $", [L{languageID.ToString()}]" + " = ?";
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                            // Rows with no changed language are skipped without
                                                            // any command being run.
                                                            if (!string.IsNullOrEmpty(updateCommand.CommandText))
                                                            {
                                                                // The ID is inserted into the text as an integer,
                                                                // while the texts themselves stay bound parameters.
                                                                updateCommand.CommandText += $" WHERE {TablesDefinition.cnTexts_ID} = {Convert.ToInt32(tableRow[TablesDefinition.cnTexts_ID]).ToString()}";
                                                                updateCommand.ExecuteNonQuery();
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // Clearing the text starts the next batch of IDs.
                                        sqlCommand = string.Empty; //start for new sql command
                                    }
                                }
                                i++;
                            }
                        }
                    }
                }
            }
        }
        #endregion Language
    }
}
