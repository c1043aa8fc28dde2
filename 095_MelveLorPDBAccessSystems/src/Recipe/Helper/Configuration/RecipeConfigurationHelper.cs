/*
 * Presents the recipe server configuration as a one-row editor table and writes edits back.
 * GetParameterForView has the nested ParameterDefinitionHelper build the schema, with hidden
 * FileMode and MaxConcurrentOrders entries and plug-in flag columns. That helper then fills the
 * single row from the configuration store under the recipe_server section, after which the table
 * is marked unchanged and its initialisation ended. SetParameterFromView writes the first row back
 * through the same TcfgSystemHelper and accepts the changes. BeginInit is called in GetEditorTable
 * and EndInit here, so the two stay paired across these calls.
 */
using System.Data;
using RaldeRen.DataAccessLayerMdb;
using MelveLor.PDB.Access.Systems.Recipe.Helper.Configuration;
using MelveLor.PDB.Collections;

#nullable enable

namespace MelveLor.PDB.Access.Systems.Recipe.Helper.Configuration
{
    internal class RecipeConfigurationHelper : ParameterHelper<RecipeSystemHelper>
    {
        private readonly RecipeSystemHelper recipeSystemHelper;
        private readonly ParameterDefinitionHelper definitionHelper;

        public RecipeConfigurationHelper(RecipeSystemHelper systemHelper) : base(systemHelper)
        {
            recipeSystemHelper = systemHelper;
            definitionHelper = new ParameterDefinitionHelper(recipeSystemHelper);
        }

        /// <summary>
        /// AcceptChanges gives the single loaded row the Unchanged state, so later edits show as
        /// modifications; EndInit closes the BeginInit opened in GetEditorTable.
        /// </summary>
        internal override EditorTable? GetParameterForView(Node viewNode)
        {
            var editorTable = definitionHelper.GetDefinition(viewNode);

            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();

                return editorTable;
            }

            return null;
        }

        /// <summary>
        /// Only Rows[0] is read, so the table must hold at least one row, as the one built by
        /// GetParameterForView does; AcceptChanges then clears the edits now that they are stored.
        /// </summary>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            definitionHelper.SetDefinition(viewNode, editorTable);
            editorTable.AcceptChanges();
        }

        private class ParameterDefinitionHelper :
            Access.Systems.ParameterDefinitionHelper<RecipeSystemHelper>
        {
            /// <summary>
            /// Section handed to TcfgSystemHelper; every setting this helper reads or writes goes
            /// through that section-bound helper.
            /// </summary>
            private const string
                SectionName =
                    "recipe_server";

            private readonly RecipeSystemHelper recipeSystemHelper;
            private readonly TcfgSystem? tcfgSystem;
            private readonly TcfgSystemHelper tcfgSystemHelper;

            public ParameterDefinitionHelper(RecipeSystemHelper systemHelper) : base(systemHelper)
            {
                recipeSystemHelper = systemHelper;
                tcfgSystem = recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables
                    .GetTable<TcfgSystem>();
                tcfgSystemHelper = new TcfgSystemHelper(tcfgSystem, SectionName);
            }

            /// <summary>
            /// Builds the schema, adds exactly one row, fills it from the configuration store, and
            /// only then lets the plug-in helper update the flag columns of that same row.
            /// </summary>
            internal override EditorTable GetDefinition(Node viewNode)
            {
                var editorTable = GetEditorTable(viewNode);
                var row = editorTable.NewRow();
                editorTable.Rows.Add(row);
                WriteInDataRow(row);
                recipeSystemHelper.RecipeSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(viewNode,
                    row);

                return editorTable;
            }

            internal override void SetDefinition(Node viewNode, EditorTable editorTable)
            {
                WriteInObject(editorTable.Rows[0]);
                recipeSystemHelper.RecipeSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(viewNode,
                    editorTable.Rows[0]);
            }

            /// <summary>
            /// Returns the table still in BeginInit state, so the caller must end it; plug-in flag
            /// columns are added after the two setting columns.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                var editorTable = new EditorTable();
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.PropertyObjectTypeName =
                    "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeSystemConfigurationNode";
                editorTable.Symbol = NodeTypes.RecipeConfiguration.ToString();
                editorTable.Caption = recipeSystemHelper.ResTexts.GetText("Configuration.Caption");

                editorTable.Columns.Add(RecipeConfigurationConsts.Columns.FileMode, 0);
                editorTable.Columns.Add(RecipeConfigurationConsts.Columns.MaxConcurrentOrders, 100);

                recipeSystemHelper.RecipeSystem.ProjectEngine.PlugInHelper
                    .AddPlugInFlagsToEditorTable(viewNode, editorTable, false);

                return editorTable;
            }

            /// <summary>
            /// Both settings are created through the visible-entry call and then end up with
            /// Visible false; FileMode is an enumeration and MaxConcurrentOrders a long integer.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                var configuration = new ConfigurationDictionary(recipeSystemHelper.ResTexts);

                var configurationEntry = configuration.AddVisibleConfigurationEntry(
                    RecipeConfigurationConsts.Columns.FileMode, FieldType.Enumeration,
                    "ConfigurationNode.Parameter.FileMode");

                // Adds the FileMode choices 0 and 1; for i = 1 the caption key is
                // ConfigurationNode.Parameter.FileMode.EnumValue.1, so a further mode needs both a
                // higher bound and a matching text entry.
                for (var i = 0; i < 2; i++)
                {
                    configurationEntry.EnumerationValues.Add(new EnumerationValue(i,
                        recipeSystemHelper.ResTexts.GetText(
                            "ConfigurationNode.Parameter.FileMode.EnumValue." + i)));
                }
                configurationEntry.Visible = false;

                configurationEntry = configuration.AddVisibleConfigurationEntry(
                    RecipeConfigurationConsts.Columns.MaxConcurrentOrders, FieldType.LongInt,
                    "ConfigurationNode.Parameter.MaxConcurrentOrders");
                configurationEntry.Visible = false;

                return configuration;
            }

            /// <summary>
            /// Each setting is looked up by its column name, with that column's DefaultValue passed
            /// as the fallback argument; the ?. passes null when the column is missing. Plug-in
            /// option values are then read into the same row.
            /// </summary>
            internal override void WriteInDataRow(DataRow dataRow)
            {
                dataRow[RecipeConfigurationConsts.Columns.FileMode] =
                    tcfgSystemHelper.GetValue(RecipeConfigurationConsts.Columns.FileMode,
                        dataRow.Table.Columns[RecipeConfigurationConsts.Columns.FileMode]?.DefaultValue);
                dataRow[RecipeConfigurationConsts.Columns.MaxConcurrentOrders] =
                    tcfgSystemHelper.GetValue(RecipeConfigurationConsts.Columns.MaxConcurrentOrders,
                        dataRow.Table.Columns[RecipeConfigurationConsts.Columns.MaxConcurrentOrders]?.DefaultValue);
                tcfgSystemHelper.GetPlugInOptionValues(dataRow);
            }

            /// <summary>
            /// Inverse of WriteInDataRow: stores both settings under the same keys, then the
            /// plug-in option values, all taken from the given row.
            /// </summary>
            internal override void WriteInObject(DataRow dataRow)
            {
                tcfgSystemHelper.SetValue(RecipeConfigurationConsts.Columns.FileMode,
                    dataRow[RecipeConfigurationConsts.Columns.FileMode]);
                tcfgSystemHelper.SetValue(RecipeConfigurationConsts.Columns.MaxConcurrentOrders,
                    dataRow[RecipeConfigurationConsts.Columns.MaxConcurrentOrders]);
                tcfgSystemHelper.SetPlugInOptionValues(dataRow);
            }
        }
    }
}
