/*
 * Moves the logging server settings between a TcfgSystem table of the project file and a one-row
 * EditorTable for a property editor. GetParameterForView has the nested definition helper build
 * the table, with 21 typed columns and a ConfigurationDictionary of labels, lookups and
 * visibility, then add one row and fill it from stored values. It then sets the parent node,
 * accepts changes and ends the init begun in GetEditorTable. SetParameterFromView sends the first
 * row back through the same helper and accepts changes. All reads and writes go through one
 * TcfgSystemHelper made with the section name log_Server.
 */
using System.Data;
using System.IO;
using RaldeRen.DataAccessLayerMdb;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Logging.Helper.Configuration
{
    internal class LoggingConfigurationHelper : ParameterHelper<LoggingSystemHelper>
    {
        /// <summary>
        /// Typed reference to the system helper, kept to hand to the nested definition helper; the
        /// same object also goes to the base constructor.
        /// </summary>
        private readonly LoggingSystemHelper loggingSystemHelper;

        /// <summary>
        /// Resolves to the private nested class below, not to Systems.ParameterDefinitionHelper,
        /// because the nested name hides the outer one inside this class.
        /// </summary>
        private readonly ParameterDefinitionHelper definitionHelper;
     
        public LoggingConfigurationHelper(LoggingSystemHelper systemHelper) : base(systemHelper)
        {
            loggingSystemHelper = systemHelper;
            // Created once per instance, so the TcfgSystem table lookup in the nested constructor
            // runs once and both view directions share its TcfgSystemHelper.
            definitionHelper = new ParameterDefinitionHelper(loggingSystemHelper);
        }

        internal override EditorTable GetParameterForView(Node viewNode)
        {
            // The table comes back with BeginInit already called and its single row filled from
            // stored values; a null result is passed straight on to the caller.
            EditorTable editorTable = definitionHelper.GetDefinition(viewNode);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                // Committing here marks the freshly added and filled row as unchanged, so only
                // later edits in the view count as changes; EndInit then closes the BeginInit made
                // in GetEditorTable.
                editorTable.AcceptChanges();
                editorTable.EndInit();
                return editorTable;
            }

            return null;
        }

        /// <summary>
        /// Needs a table with at least one row, since only Rows[0] is written back; an empty table
        /// makes the row indexer throw.
        /// </summary>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            definitionHelper.SetDefinition(viewNode, editorTable);
            // Accepting after the write makes the just-stored values the new baseline, so the row
            // no longer counts as modified.
            editorTable.AcceptChanges();
        }
  
        /// <summary>
        /// Builds the editor table for the logging settings and copies its single row to and from
        /// the TcfgSystem table, using each column name as the stored key.
        /// </summary>
        private class ParameterDefinitionHelper : Systems.ParameterDefinitionHelper<LoggingSystemHelper>
        {
            /// <summary>
            /// Passed once to the TcfgSystemHelper that serves every GetValue and SetValue call in
            /// this class.
            /// </summary>
            private const string SectionName = "log_Server";

            private readonly LoggingSystemHelper loggingSystemHelper;
            private readonly TcfgSystem           tcfgSystem;
            private readonly TcfgSystemHelper     tcfgSystemHelper;

            public ParameterDefinitionHelper(LoggingSystemHelper systemHelper) : base(systemHelper)
            {
                loggingSystemHelper = systemHelper;
                // Walks from the logging system through its project engine and project file to the
                // table container; a null anywhere on that chain throws here, at construction.
                tcfgSystem = loggingSystemHelper.LoggingSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TcfgSystem>();
                tcfgSystemHelper = new TcfgSystemHelper(tcfgSystem, SectionName);
            }

            internal override EditorTable GetDefinition(Node viewNode)
            {
                // Gets the empty, still initialising table with all columns and its configuration
                // set, then adds exactly one row and fills it, so SetDefinition can rely on
                // Rows[0].
                EditorTable editorTable = GetEditorTable(viewNode);
                DataRow dataRow = editorTable.NewRow();

                editorTable.Rows.Add(dataRow);
                
                WriteInDataRow(dataRow);

                return editorTable;
            }

            internal override void SetDefinition(Node viewNode, EditorTable editorTable)
            {
                // viewNode is not used; only the first row is read and any further rows are
                // ignored.
                WriteInObject(editorTable.Rows[0]);
            }

            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();

                // BeginInit is not matched in this method; GetParameterForView calls EndInit after
                // the row is filled and accepted, so any other caller of GetDefinition must end
                // the init itself.
                editorTable.BeginInit();
                // The configuration names columns by string, so its entry names must match the
                // column names added below.
                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.LoggingSystemConfigurationNode";
                editorTable.Symbol = "LoggingConfiguration";
                editorTable.Caption = loggingSystemHelper.ResTexts.GetText("ConfigurationNode.Caption");

                // Column names double as the stored keys in WriteInDataRow and WriteInObject and
                // as entry names in GetConfiguration; renaming one in only some places makes
                // Columns[name] return null there, which throws on DefaultValue, or makes the row
                // indexer throw ArgumentException.
                editorTable.Columns.Add<bool>("SaveUsers",                 false,           false);
                editorTable.Columns.Add<bool>("DontLogInitialValues",      false,           false);
                editorTable.Columns.Add<bool>("DontLogProcessValues",      false,           false);
                editorTable.Columns.Add<int>("MaxSizeKb",                  0,               false);
                editorTable.Columns.Add<int>("MaxFiles",                   0,               false);
                // FastSave, DataSystem and PageEvent hold integers that GetConfiguration maps to
                // texts through lookup values 0 to 1, 0 to 1 and 0 to 5.
                editorTable.Columns.Add<int>("FastSave",                   0,               false);
                editorTable.Columns.Add<string>("ParamNames",              string.Empty,    false);
                editorTable.Columns.Add<int>("DataSystem",                 0,               false);
                editorTable.Columns.Add<string>("DataServer",              "(local)",       false);
                editorTable.Columns.Add<string>("DataServerUsername",      string.Empty,    false);
                editorTable.Columns.Add<string>("SystemUserText",          string.Empty,    false);
                editorTable.Columns.Add<string>("FileName",                string.Empty,    false);
                editorTable.Columns.Add<string>("LogPath",                 "<ProjectDir>",  false);
                editorTable.Columns.Add<bool>("UseMachineName",            false,           false);
                editorTable.Columns.Add<string>("Trigger",                 string.Empty,    false);
                editorTable.Columns.Add<string>("DataServerPassword",      string.Empty,    false);
                editorTable.Columns.Add<int>("PageEvent",                  0,               false);
                editorTable.Columns.Add<bool>("FlushFileBuffers",          false,           false);
                editorTable.Columns.Add<bool>("PlugInExternal",            false,           false);
                editorTable.Columns.Add<bool>("PlugInShared",              false,           false);
                editorTable.Columns.Add<bool>("PlugInSystem",              false,           false);

                return editorTable;
            }

            /// <summary>
            /// Describes how the editor shows each column: visible lookup entries with
            /// resource-text choices for FastSave, DataSystem and PageEvent, an item-selection
            /// entry for Trigger that ends up hidden, and invisible entries for the other fourteen;
            /// the three PlugIn columns get no entry.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configuration = new ConfigurationDictionary(loggingSystemHelper.ResTexts);
                ConfigurationEntry configurationEntry = configuration.AddVisibleConfigurationEntry("FastSave", FieldType.TableViewLookup,
                                                                                                   "ConfigurationNode.Parameter.FileMode");

                // Adds values 0 and 1; the text key ends in the index, e.g. i = 1 gives
                // ConfigurationNode.Parameter.FileMode.EnumValue.1.
                for (int i = 0; i <= 1; i++)
                {
                    configurationEntry.EnumerationValues.Add(new EnumerationValue(i, loggingSystemHelper.ResTexts.GetText($"ConfigurationNode.Parameter.FileMode.EnumValue.{i.ToString()}")));
                }

                configurationEntry = configuration.AddVisibleConfigurationEntry("DataSystem", FieldType.TableViewLookup,
                                                                                "ConfigurationNode.Parameter.FileFormat");

                for (int i = 0; i <= 1; i++)
                {
                    configurationEntry.EnumerationValues.Add(new EnumerationValue(i, loggingSystemHelper.ResTexts.GetText($"ConfigurationNode.Parameter.FileFormat.EnumValue.{i.ToString()}")));
                }

                configurationEntry = configuration.AddVisibleConfigurationEntry("PageEvent", FieldType.TableViewLookup,
                                                                                "ConfigurationNode.Parameter.FileChangeEvent");

                // Six values, 0 through 5, each labelled from the FileChangeEvent text key with
                // the index appended; a stored PageEvent outside this range has no matching entry
                // in this list.
                for (int i = 0; i <= 5; i++)
                {
                    configurationEntry.EnumerationValues.Add(new EnumerationValue(i, loggingSystemHelper.ResTexts.GetText($"ConfigurationNode.Parameter.FileChangeEvent.EnumValue.{i.ToString()}")));
                }

                configuration.AddInvisibleConfigurationEntry("LogPath",        "ConfigurationNode.Parameter.LogPath");
                configuration.AddInvisibleConfigurationEntry("FileName",       "ConfigurationNode.Parameter.FileName");
                configuration.AddInvisibleConfigurationEntry("MaxFiles",       "ConfigurationNode.Parameter.MaxFilesCount");
                configuration.AddInvisibleConfigurationEntry("MaxSizeKb",      "ConfigurationNode.Parameter.MaxFilesSize");

                
                configurationEntry = configuration.AddVisibleConfigurationEntry("Trigger", FieldType.ItemSelection,
                                                                                "ConfigurationNode.Parameter.TriggerVariable");

                // The filter is built from the project type, the Configuration provider,
                // SystemTypes.Variables, the view node's type, false and the entry's own
                // ClipboardName, so the entry must exist before the filter can be set.
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(loggingSystemHelper.LoggingSystem.ProjectEngine.ProjectInfo.ProjectType,
                                                                                                               MelveLor.Development.ItemSelectionDialogFilter.ProviderType.Configuration,
                                                                                                               SystemTypes.Variables,
                                                                                                               viewNode.NodeType,
                                                                                                               false,
                                                                                                               configurationEntry.ClipboardName);

                // Trigger is created as a visible item-selection entry and only hidden after its
                // filter has been attached.
                configurationEntry.Visible = false;

                configuration.AddInvisibleConfigurationEntry("ParamNames",                      "ConfigurationNode.Parameter.FileNameParameters");
               
                configuration.AddInvisibleConfigurationEntry("DataServer",                      "ConfigurationNode.Parameter.DataServer");
                configuration.AddInvisibleConfigurationEntry("DataServerUsername",              "ConfigurationNode.Parameter.DataServerUsername");
                configuration.AddInvisibleConfigurationEntry("DataServerPassword",              "ConfigurationNode.Parameter.DataServerPassword");
                
                configuration.AddInvisibleConfigurationEntry("SystemUserText",                  "ConfigurationNode.Parameter.SystemUserText");
                configuration.AddInvisibleConfigurationEntry("SaveUsers",                       "ConfigurationNode.Parameter.SaveUsers");
                configuration.AddInvisibleConfigurationEntry("DontLogInitialValues",            "ConfigurationNode.Parameter.DontLogInitialValues");
                configuration.AddInvisibleConfigurationEntry("DontLogProcessValues",            "ConfigurationNode.Parameter.DontLogProcessValues");
                configuration.AddInvisibleConfigurationEntry("UseMachineName",                  "ConfigurationNode.Parameter.FilePath.IncludeVWEComputernameInDatabaseName");
                configuration.AddInvisibleConfigurationEntry("FlushFileBuffers",                "ConfigurationNode.Parameter.BypassWindowsCashe");

                return configuration;
            }

            /// <summary>
            /// Fills each of the 21 columns from the stored value under the same name, passing that
            /// column's DefaultValue along with the key; the row converts each returned object to
            /// its column type on assignment and throws ArgumentException if it cannot.
            /// </summary>
            internal override void WriteInDataRow(DataRow dataRow)
            {
                dataRow["SaveUsers"]            = tcfgSystemHelper.GetValue("SaveUsers",              dataRow.Table.Columns["SaveUsers"].DefaultValue);
                dataRow["DontLogInitialValues"] = tcfgSystemHelper.GetValue("DontLogInitialValues",   dataRow.Table.Columns["DontLogInitialValues"].DefaultValue);
                dataRow["DontLogProcessValues"] = tcfgSystemHelper.GetValue("DontLogProcessValues",   dataRow.Table.Columns["DontLogProcessValues"].DefaultValue);
                dataRow["MaxSizeKb"]            = tcfgSystemHelper.GetValue("MaxSizeKb",              dataRow.Table.Columns["MaxSizeKb"].DefaultValue);
                dataRow["MaxFiles"]             = tcfgSystemHelper.GetValue("MaxFiles",               dataRow.Table.Columns["MaxFiles"].DefaultValue);
                dataRow["FastSave"]             = tcfgSystemHelper.GetValue("FastSave",               dataRow.Table.Columns["FastSave"].DefaultValue);
                dataRow["ParamNames"]           = tcfgSystemHelper.GetValue("ParamNames",             dataRow.Table.Columns["ParamNames"].DefaultValue);
                dataRow["DataSystem"]           = tcfgSystemHelper.GetValue("DataSystem",             dataRow.Table.Columns["DataSystem"].DefaultValue);
                dataRow["DataServer"]           = tcfgSystemHelper.GetValue("DataServer",             dataRow.Table.Columns["DataServer"].DefaultValue);
                dataRow["DataServerUsername"]   = tcfgSystemHelper.GetValue("DataServerUsername",     dataRow.Table.Columns["DataServerUsername"].DefaultValue);
                dataRow["SystemUserText"]       = tcfgSystemHelper.GetValue("SystemUserText",         dataRow.Table.Columns["SystemUserText"].DefaultValue);
                dataRow["FileName"]             = tcfgSystemHelper.GetValue("FileName",               dataRow.Table.Columns["FileName"].DefaultValue);
                dataRow["LogPath"]              = tcfgSystemHelper.GetValue("LogPath",                dataRow.Table.Columns["LogPath"].DefaultValue);
                dataRow["UseMachineName"]       = tcfgSystemHelper.GetValue("UseMachineName",         dataRow.Table.Columns["UseMachineName"].DefaultValue);
                dataRow["Trigger"]              = tcfgSystemHelper.GetValue("Trigger",                dataRow.Table.Columns["Trigger"].DefaultValue);
                dataRow["DataServerPassword"]   = tcfgSystemHelper.GetValue("DataServerPassword",     dataRow.Table.Columns["DataServerPassword"].DefaultValue);
                dataRow["PageEvent"]            = tcfgSystemHelper.GetValue("PageEvent",              dataRow.Table.Columns["PageEvent"].DefaultValue);
                dataRow["FlushFileBuffers"]     = tcfgSystemHelper.GetValue("FlushFileBuffers",       dataRow.Table.Columns["FlushFileBuffers"].DefaultValue);
                dataRow["PlugInExternal"]       = tcfgSystemHelper.GetValue("PlugInExternal",         dataRow.Table.Columns["PlugInExternal"].DefaultValue);
                dataRow["PlugInShared"]         = tcfgSystemHelper.GetValue("PlugInShared",           dataRow.Table.Columns["PlugInShared"].DefaultValue);
                dataRow["PlugInSystem"]         = tcfgSystemHelper.GetValue("PlugInSystem",           dataRow.Table.Columns["PlugInSystem"].DefaultValue);
            }

            /// <summary>
            /// Writes all 21 cells back under the same keys, so a setting added to one of these two
            /// methods needs the matching line in the other and a column in GetEditorTable.
            /// </summary>
            internal override void WriteInObject(DataRow dataRow)
            {
                tcfgSystemHelper.SetValue("SaveUsers",            dataRow["SaveUsers"]);
                tcfgSystemHelper.SetValue("DontLogInitialValues", dataRow["DontLogInitialValues"]);
                tcfgSystemHelper.SetValue("DontLogProcessValues", dataRow["DontLogProcessValues"]);
                tcfgSystemHelper.SetValue("MaxSizeKb",            dataRow["MaxSizeKb"]);
                tcfgSystemHelper.SetValue("MaxFiles",             dataRow["MaxFiles"]);
                tcfgSystemHelper.SetValue("FastSave",             dataRow["FastSave"]);
                tcfgSystemHelper.SetValue("ParamNames",           dataRow["ParamNames"]);
                tcfgSystemHelper.SetValue("DataSystem",           dataRow["DataSystem"]);
                tcfgSystemHelper.SetValue("DataServer",           dataRow["DataServer"]);
                tcfgSystemHelper.SetValue("DataServerUsername",   dataRow["DataServerUsername"]);
                tcfgSystemHelper.SetValue("SystemUserText",       dataRow["SystemUserText"]);
                tcfgSystemHelper.SetValue("FileName",             dataRow["FileName"]);
                tcfgSystemHelper.SetValue("LogPath",              dataRow["LogPath"]);
                tcfgSystemHelper.SetValue("UseMachineName",       dataRow["UseMachineName"]);
                tcfgSystemHelper.SetValue("Trigger",              dataRow["Trigger"]);
                tcfgSystemHelper.SetValue("DataServerPassword",   dataRow["DataServerPassword"]);
                tcfgSystemHelper.SetValue("PageEvent",            dataRow["PageEvent"]);
                tcfgSystemHelper.SetValue("FlushFileBuffers",     dataRow["FlushFileBuffers"]);
                tcfgSystemHelper.SetValue("PlugInExternal",       dataRow["PlugInExternal"]);
                tcfgSystemHelper.SetValue("PlugInShared",         dataRow["PlugInShared"]);
                tcfgSystemHelper.SetValue("PlugInSystem",         dataRow["PlugInSystem"]);
            }
        }

        
    }
}
