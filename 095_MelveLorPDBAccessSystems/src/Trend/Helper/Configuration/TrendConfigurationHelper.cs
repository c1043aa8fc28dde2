/*
 * Exposes the trend server configuration as a one-row editor table and writes edits back to the
 * project's tcfg system table under the "trend_server" section. GetParameterForView gets its table
 * from the nested definition helper. GetEditorTable builds the schema (the FlushFileBuffers column
 * plus plug-in flag columns) inside BeginInit, and GetDefinition adds a single row and fills it
 * from the stored section. The outer method then accepts changes and ends init.
 * SetParameterFromView works the other way, saving row 0 and then accepting changes. Both
 * directions also sync plug-in flags and plug-in option values in that row.
 */
using System.Diagnostics.CodeAnalysis;

namespace MelveLor.PDB.Access.Systems.Trend.Helper.Configuration
{
    [SuppressMessage("ReSharper", "ConvertClosureToMethodGroup")]
    internal class TrendConfigurationHelper : ParameterHelper<TrendSystemHelper>
    {
        private readonly TrendSystemHelper trendSystemHelper;
        private readonly ParameterDefinitionHelper definitionHelper;

        public TrendConfigurationHelper(TrendSystemHelper systemHelper) : base(systemHelper)
        {
            trendSystemHelper = systemHelper;
            // The nested helper fetches the tcfg system table in its constructor, so the project
            // file's tables must already be loaded when this helper is built.
            definitionHelper = new ParameterDefinitionHelper(trendSystemHelper);
        }

        internal override EditorTable GetParameterForView(Node viewNode)
        {
            EditorTable edtConfiguration = definitionHelper.GetDefinition(viewNode);
            if (edtConfiguration != null)
            {
                edtConfiguration.ParentNode = viewNode;
                // Marking the freshly loaded row as unchanged makes later edits the only pending
                // changes; EndInit then closes the BeginInit opened in GetEditorTable.
                edtConfiguration.AcceptChanges();
                edtConfiguration.EndInit();
                return edtConfiguration;
            }
            return null;
        }

        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            definitionHelper.SetDefinition(viewNode, editorTable);
            // Once the row is saved, its current values become the new baseline for change
            // tracking.
            editorTable.AcceptChanges();
        }

        #region ParameterDefinitionHelper

        private class ParameterDefinitionHelper : ParameterDefinitionHelper<TrendSystemHelper>
        {
            /// <summary>
            /// Every value this helper reads or writes is kept under this section key.
            /// </summary>
            private const string SectionName = "trend_server";
            private readonly TrendSystemHelper trendSystemHelper;
            private readonly RaldeRen.DataAccessLayerMdb.TcfgSystem tcfgSystem;
            private readonly TcfgSystemHelper tcfgSystemHelper;

            #region Constructor

            public ParameterDefinitionHelper(TrendSystemHelper systemHelper) : base(systemHelper)
            {
                trendSystemHelper = systemHelper;
                tcfgSystem = trendSystemHelper.TrendSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<RaldeRen.DataAccessLayerMdb.TcfgSystem>();
                tcfgSystemHelper = new TcfgSystemHelper(tcfgSystem, SectionName);
            }

            #endregion

            #region Constructor, Definitions, Common-Wrappers

            internal override EditorTable GetDefinition(Node viewNode)
            {
                EditorTable edtConfiguration = GetEditorTable(viewNode);
                // Exactly one row is added, and it is the row that SetDefinition later saves.
                var dataRow = edtConfiguration.NewRow();
                edtConfiguration.Rows.Add(dataRow);
                WriteInDataRow(dataRow);
                trendSystemHelper.TrendSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(viewNode, dataRow);
                return edtConfiguration;
            }

            internal override void SetDefinition(Node viewNode, EditorTable editorTable)
            {
                // Only Rows[0] is saved, and a table without rows would throw here.
                WriteInObject(editorTable.Rows[0]);
                trendSystemHelper.TrendSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(viewNode, editorTable.Rows[0]);
            }

            #endregion

            #region Properties-Wrappers

            internal override EditorTable GetEditorTable(Node viewNode)
            {
                var dataTable = new EditorTable();
                // Not closed here; GetParameterForView calls EndInit after the row is filled and
                // accepted.
                dataTable.BeginInit();
                dataTable.Configuration = GetConfiguration(viewNode);
                dataTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.TrendConfigurationNode";
                dataTable.Symbol = "TrendConfiguration";
                dataTable.Caption = trendSystemHelper.ResTexts.GetText("ConfigurationNode.Caption");
                dataTable.Columns.Add(TrendConfigurationConsts.Columns.FlushFileBuffers, false);
                trendSystemHelper.TrendSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, dataTable, false);
                return dataTable;
            }

            internal override Collections.ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                Collections.ConfigurationDictionary dictConfiguration = new Collections.ConfigurationDictionary(trendSystemHelper.ResTexts);
                // Keyed by the same constant as the editor column, so the entry and the column
                // describe one parameter.
                dictConfiguration.AddInvisibleConfigurationEntry(TrendConfigurationConsts.Columns.FlushFileBuffers, "ConfigurationNode.Parameter.MaxFilesSize");
                return dictConfiguration;
            }

            #endregion

            #region GetObjectWrappers-Read-SetObjectWrapper-Write

            internal override void WriteInDataRow(System.Data.DataRow dataRow)
            {
                // The column's DefaultValue, as set up by GetEditorTable, is passed to GetValue
                // together with the key.
                dataRow[TrendConfigurationConsts.Columns.FlushFileBuffers] = tcfgSystemHelper.GetValue(TrendConfigurationConsts.Columns.FlushFileBuffers, dataRow.Table.Columns[TrendConfigurationConsts.Columns.FlushFileBuffers].DefaultValue);
                tcfgSystemHelper.GetPlugInOptionValues(dataRow);
            }

            internal override void WriteInObject(System.Data.DataRow dataRow)
            {
                // The row value is passed to the section unconverted, mirroring the read in
                // WriteInDataRow.
                tcfgSystemHelper.SetValue(TrendConfigurationConsts.Columns.FlushFileBuffers, dataRow[TrendConfigurationConsts.Columns.FlushFileBuffers]);
                tcfgSystemHelper.SetPlugInOptionValues(dataRow);
            }

            #endregion
        }

        #endregion
    }
}
