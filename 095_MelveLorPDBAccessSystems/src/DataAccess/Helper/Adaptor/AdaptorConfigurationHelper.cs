using System.Collections.Generic;
using System.Linq;
using RaldeRen;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Adaptor
{
    /// <summary>
    /// This class implements helper methods for the item adaptor configuration.
    /// </summary>
    internal class AdaptorConfigurationHelper : ParameterHelper<DataAccessSystemHelper>
    {

        #region Fields (2)

        private readonly DataAccessSystemHelper dataAccessSystemHelper;
        private readonly ParameterDefinitionHelper definitionHelper;

        #endregion Fields (2)

        #region Constructors (1)

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public AdaptorConfigurationHelper(DataAccessSystemHelper systemHelper)
            : base(systemHelper)
        {
            // Kept separately from the base so the nested definition helper shares the same system
            // helper instance.
            dataAccessSystemHelper = systemHelper;
            definitionHelper = new ParameterDefinitionHelper(systemHelper);
        }

        #endregion Constructors (1)

        #region Methods (2)

        // Internal Methods (2) 

        internal override EditorTable GetParameterForView(Node viewNode)
        {
            return definitionHelper.GetDefinition(viewNode);
        }

        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            definitionHelper.SetDefinition(viewNode, editorTable);
        }

        #endregion Methods (2)


        /////// <summary>
        /////// This class handles all configuration parameters of the item adaptor configuration.
        /////// </summary>
        private class ParameterDefinitionHelper : MelveLor.PDB.Access.Systems.ParameterDefinitionHelper<DataAccessSystemHelper>
        {
            private const string SectionName = "ItemMapping";
            private readonly DataAccessSystemHelper dataAccessSystemHelper;
            private readonly TpdbMappingGroups tpdbMappingGroups;
            private readonly TpdbMappingStates tpdbMappingStates;
            private readonly TcfgSystem tcfgSystem;
            private readonly TcfgSystemHelper tcfgSystemHelper;

            public ParameterDefinitionHelper(DataAccessSystemHelper systemHelper)
                : base(systemHelper)
            {
                dataAccessSystemHelper = systemHelper;
                // All three tables come from the same project file, so the editor and the stored
                // configuration stay in step.
                tpdbMappingGroups = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbMappingGroups>();
                tpdbMappingStates = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbMappingStates>();
                tcfgSystem = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TcfgSystem>();
                // Every value read or written here lives under the ItemMapping section, keyed by
                // adaptor alias.
                tcfgSystemHelper = new TcfgSystemHelper(tcfgSystem, SectionName);
            }

            /// <summary>
            /// Gets a row from the configuration parameter with the default values
            /// </summary>
            /// <param name="viewNode">Node</param>
            /// <returns></returns>
            internal override EditorTable GetDefinition(Node viewNode)
            {
                // The table is built with its columns first; exactly one row is then added,
                // because SetDefinition reads only Rows[0].
                EditorTable dt = GetEditorTable(viewNode);

                // Create a new row
                System.Data.DataRow newRow = dt.NewRow();

                // Add the row
                dt.Rows.Add(newRow);

                // Called after the row is added, so the row is filled once it belongs to the
                // table.
                WriteInDataRow(newRow);

                // Update plugIn flags
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(viewNode, newRow);

                return dt;
            }

            /////// <summary>
            /////// Sets the configuration parameter
            /////// </summary>
            /////// <param name="editorTable">Editor table with the data</param>
            internal override void SetDefinition(Node viewNode, EditorTable editorTable)
            {
                // Only the first row is used; a table without rows throws here before any value is
                // written.
                WriteInObject(editorTable.Rows[0]);

                // Write plugIn options and flags
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(viewNode, editorTable.Rows[0]);
            }

            /// <summary>
            /// Creates the editor table to configure the item adaptors.
            /// </summary>
            /// <returns>EditorTable</returns>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable dt = new EditorTable();
                dt.BeginInit();
                // Configuration is set between BeginInit and the columns; EndInit is not called in
                // this method.
                dt.Configuration = GetConfiguration(viewNode);
                dt.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ItemAdaptorConfigurationNode";
                dt.Symbol = "ItemAdapterConfiguration";
                dt.Caption = dataAccessSystemHelper.ResTexts.GetText("ItemAdaptorConfiguration.Caption");
                dt.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("ItemAdaptorConfiguration.Caption");

                // make a column for the item adaptors and their states
                dt.Columns.Add(AdaptorConfigurationConsts.DataTableColumns.ItemAdaptorStateEntries, typeof(ConfigStateEntry[]));

                // Add plugIn configuration flags
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, dt, false);

                return dt;
            }

            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                return new ConfigurationDictionary(dataAccessSystemHelper.ResTexts);
            }

            /// <summary>
            /// Gets the content standard configuration parameter
            /// </summary>
            internal override void WriteInDataRow(System.Data.DataRow dataRow)
            {
                List<ConfigStateEntry> cfgEntries = new List<ConfigStateEntry>();

                // Get states for all registered item adaptors
                foreach (Row<TpdbMappingGroupsColumns> rowAdaptor in tpdbMappingGroups.Rows)
                {
                    // The item adaptor active state
                    string activeState = (string)tcfgSystemHelper.GetValue((string)rowAdaptor[TpdbMappingGroupsColumns.Name], "Default");

                    // Get the mapping states
                    IEnumerable<Row<TpdbMappingStatesColumns>> rows = tpdbMappingStates.Rows.Where(x => (int)x[TpdbMappingStatesColumns.ParentID] == (int)rowAdaptor[TpdbMappingGroupsColumns.ID]);


                    // Build the state list
                    List<string> lst = new List<string>();
                    // "Default" always heads the list, so each adaptor has at least one state even
                    // with no mapping rows. For example, an adaptor with states A and B offers
                    // Default, A, B.
                    lst.Add("Default");

                    foreach (Row<TpdbMappingStatesColumns> row in rows)
                    {
                        // States keep the order of the mapping table rows whose groupID matches
                        // the adaptor ID.
                        lst.Add((string)row[TpdbMappingStatesColumns.Switch]);
                    }

                    // The adaptor alias is both the display name and the key later used by
                    // SetValue, so aliases must be unique.
                    cfgEntries.Add(new ConfigStateEntry((string)rowAdaptor[TpdbMappingGroupsColumns.Name], lst.ToArray(), activeState));
                }

                // Write the states in the column
                dataRow[AdaptorConfigurationConsts.DataTableColumns.ItemAdaptorStateEntries] = cfgEntries.ToArray();

                // Get plugIn options
                tcfgSystemHelper.GetPlugInOptionValues(dataRow);
            }

            /// <summary>
            /// Sets the standard configuration parameter from the given EditorTable
            /// </summary>
            internal override void WriteInObject(System.Data.DataRow dataRow)
            {
                // Write the states
                if (dataRow[AdaptorConfigurationConsts.DataTableColumns.ItemAdaptorStateEntries] is ConfigStateEntry[] cfgEntries)
                {
                    foreach (ConfigStateEntry cfgEntry in cfgEntries)
                    {
                        // Writes the active state under the adaptor alias; entries with the same
                        // name overwrite each other, so the last one wins.
                        tcfgSystemHelper.SetValue(cfgEntry.Name, cfgEntry.ActiveState);
                    }
                }

                // Write plugIn options
                tcfgSystemHelper.SetPlugInOptionValues(dataRow);
            }
        }
    }
}
