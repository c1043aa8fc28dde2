/*
 * Connects the project's language table to an editable grid of languages. GetItemsForView has the
 * nested ItemDefinitionHelper build an EditorTable schema, fill one row per language not marked
 * deleted, extend the LCID choice list and add plug-in data, then accepts changes so later edits
 * stand out against a clean baseline. SetItemsFromView pushes plug-in flags, wraps the edited
 * table in an EditorTableHelper keyed on LCID, and applies deletions, additions and modifications
 * to the model in that order. A DefinitionDataRowInfoHelper links each grid row to its model row,
 * so deletes and edits find their target.
 */
namespace MelveLor.PDB.Access.Systems.Language.Helper.Language
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using RaldeRen.DataAccessLayerMdb;
    using RaldeRen.DataAccessLayerMdb.Data;

    using MelveLor.PDB.Access.Systems.Language;
    using MelveLor.PDB.Collections;
    using MelveLor.PDB.Helper;

    internal class LanguageHelper : ItemsHelper<LanguageSystemHelper>
    {
        #region Fields

        /// <summary>
        /// Kept as the concrete system type so the ProjectEngine and its PlugInHelper can be
        /// reached without casting.
        /// </summary>
        private readonly LanguageSystemHelper languageSystemHelper;

        /// <summary>
        /// Created once in the constructor from the same system helper, and shared by both view
        /// methods, so loading and saving use the same row links.
        /// </summary>
        private readonly ItemDefinitionHelper definitionHelper;

        #endregion

        #region Constructors

        public LanguageHelper(LanguageSystemHelper systemHelper) : base(systemHelper)
        {
            this.languageSystemHelper = systemHelper;
            this.definitionHelper = new ItemDefinitionHelper(systemHelper);
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Returns null only when GetDefinitions yields null; otherwise the table comes back with
        /// its parent node set and its initialisation ended.
        /// </summary>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            EditorTable editorTable = this.definitionHelper.GetDefinitions(viewNode);

            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;

                // AcceptChanges marks every loaded row as unchanged, so the EditorTableHelper
                // later sees only the user's additions, deletions and edits; EndInit closes the
                // BeginInit opened in GetEditorTable.
                editorTable.AcceptChanges();
                editorTable.EndInit();

                return editorTable;
            }

            return null;
        }

        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            // Plug-in flags are written back before the EditorTableHelper is built from the
            // table's added, deleted and modified rows.
            this.languageSystemHelper.LanguageSystem.ProjectEngine.PlugInHelper.
                SetPlugInFlagsToOptions(viewNode, editorTable);

            // LCID is the key column because it is the only column the grid makes unique.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable,
                LanguageConsts.Columns.LCID);

            // Deleting first means that a language removed and re-added with the same LCID is not
            // present twice in the model table at the same moment.
            this.definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);

            // Resets row states after saving, so a second save does not apply the same additions,
            // deletions or edits again.
            editorTable.AcceptChanges();
        }

        #endregion

        #region Private Classes

        /// <summary>
        /// Performs the row-level mapping between model rows of the languages table and DataRows of
        /// the grid, in both directions.
        /// </summary>
        private class ItemDefinitionHelper :
            Access.Systems.ItemDefinitionHelper<LanguageSystemHelper, Row<TcfgLanguagesColumns>>
        {
            #region Fields

            private readonly LanguageSystemHelper languageSystemHelper;

            /// <summary>
            /// Looked up once at construction; when it is null, GetDefinitions loads no language
            /// rows but still adds the plug-in data.
            /// </summary>
            private readonly TcfgLanguages tcfgLanguagesAll;

            /// <summary>
            /// Keeps the link from each grid row to its model row: NewDataRow sets it while
            /// loading, SetDefinition sets it for new rows, and GetDefinition reads it for deletes
            /// and edits.
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TcfgLanguagesColumns>> definitionDataRowInfoHelper =
                new DefinitionDataRowInfoHelper<Row<TcfgLanguagesColumns>>();

            #endregion
            #region Constructors

            public ItemDefinitionHelper(LanguageSystemHelper systemHelper) : base(systemHelper)
            {
                this.languageSystemHelper = systemHelper;
                this.tcfgLanguagesAll = this.languageSystemHelper.LanguageSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables
                    .GetTable<TcfgLanguages>();
            }

            #endregion

            #region Internal Methods

            internal override EditorTable GetDefinitions(Node viewNode)
            {
                EditorTable editorTable= this.GetEditorTable(viewNode);
                if (editorTable != null && this.tcfgLanguagesAll != null)
                {
                    // Copies the rows into a list before the loop, so the loop works on a fixed
                    // snapshot of the table.
                    List<Row<TcfgLanguagesColumns>> modelDefinitions = this.tcfgLanguagesAll.Rows.ToList();
                    foreach (Row<TcfgLanguagesColumns> language in modelDefinitions)
                    {
                        this.CreateNewDataRow(viewNode, editorTable, language);
                    }

                    // Runs after the rows are loaded, so LCIDs missing from the locale list are found.
                    this.InsertCustomerLanguages(editorTable);



                    
                }
                // Runs whether or not the languages table was found, so the plug-in columns are
                // always filled in.
                this.languageSystemHelper.LanguageSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable
                    (viewNode, editorTable, true);

                this.languageSystemHelper.LanguageSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);


                return editorTable;
            }


            /// <summary>
            /// Each added grid row first gets a new model row that is registered in the table and
            /// linked, then has all of its fields copied over.
            /// </summary>
            internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    Row<TcfgLanguagesColumns> modelDefinition =
                        this.CreateNewLanguage(viewNode, dataRowInfo);

                    this.WriteInModelDefinition(viewNode, modelDefinition, dataRowInfo);
                }
            }

            /// <summary>
            /// Collects every target model row through the row links before deleting any of them.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                List<Row<TcfgLanguagesColumns>> languagesToDelete = new List<Row<TcfgLanguagesColumns>>();

                foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                {
                    languagesToDelete.Add(this.definitionDataRowInfoHelper.GetDefinition(dataRowInfo));
                }

                // DeleteLangauges waits for each delete, so the deletes are finished before the
                // adds and modifications start.
                this.DeleteLangauges(languagesToDelete);
            }

            /// <summary>
            /// Finds the model row linked to each edited grid row and overwrites all of its fields
            /// from that grid row.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    Row<TcfgLanguagesColumns> modelDefinition =
                        this.definitionDataRowInfoHelper.GetDefinition(dataRowInfoModified);

                    this.WriteInModelDefinition(viewNode, modelDefinition, dataRowInfoModified);
                }
            }

            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                // The matching EndInit is called in GetItemsForView, after the rows are loaded and
                // the changes are accepted.
                editorTable.BeginInit();

                editorTable.Configuration = this.GetConfiguration(viewNode);

                editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Modify | EditFunctions.Copy;

                editorTable.Symbol = "LanguageLanguage";

                editorTable.Caption = this.languageSystemHelper.ResTexts.GetText("Languages.Caption");
                editorTable.CaptionItems = this.languageSystemHelper.ResTexts.GetText("Languages.Caption");

                // New rows are keyed by their LCID value.
                editorTable.CreateAddRowService(string.Empty, LanguageConsts.Columns.LCID);

                // The columns that hold the row links are added before the data columns.
                this.definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);

                // Setting Unique makes the DataTable reject a second row with an LCID that is
                // already present, whether the row is loaded or added.
                editorTable.Columns.Add(LanguageConsts.Columns.LCID, typeof(int)).Unique = true;

                // The Font column is hidden by the configuration, so rows added in the grid keep
                // this default unless code sets the value.
                editorTable.Columns.Add(LanguageConsts.Columns.Font,
                    "Arial                           8   0   0   0   0   0   400 ", false);

                editorTable.Columns.Add(LanguageConsts.Columns.KBLayout, 67568647, false);

                // Defaults to 0, the same value CreateNewLanguage writes into new model rows.
                editorTable.Columns.Add("PlugInOptions", 0, false);

                // Has no default, so a new grid row leaves this column empty until a value is set.
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));

                return editorTable;
            }

            /// <summary>
            /// Marks Font as hidden and makes LCID and KBLayout visible choice lists, each filled
            /// from the shared locale and keyboard-layout enumerations; LCID gets FrozenColumnIndex
            /// 1.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configuration = new ConfigurationDictionary(this.languageSystemHelper.ResTexts);

                configuration.AddInvisibleConfigurationEntry(LanguageConsts.Columns.Font);

                ConfigurationEntry configurationEntry =
                    configuration.AddVisibleConfigurationEntry(LanguageConsts.Columns.LCID, FieldType.Enum,
                        "Language.Column.LCID");

                // The list is built for each configuration, and InsertCustomerLanguages may later
                // add entries to it for this table only.
                configurationEntry.EnumerationValues = MelveLor.PDB.Helper.LanguageHelper.GetLocalesEnumeration();
                configurationEntry.FrozenColumnIndex = 1;

                configurationEntry =
                    configuration.AddVisibleConfigurationEntry(LanguageConsts.Columns.KBLayout, FieldType.Enum, "Language.Column.KBLayout");

                configurationEntry.EnumerationValues = MelveLor.PDB.Helper.LanguageHelper.GetKeyboardLayoutEnumeration();

                return configuration;
            }

            internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable,
                Row<TcfgLanguagesColumns> language)
            {
                // Model rows whose deletion is still pending are left out, so a language deleted
                // earlier does not show up again.
                if (language.State != RowState.Deleted)
                {
                    DataRow dataRow = this.definitionDataRowInfoHelper.NewDataRow(editorTable, language);

                    this.WriteInDataRow(viewNode, language, dataRow);

                    editorTable.Rows.Add(dataRow);
                }
            }

            /// <summary>
            /// Copies the five stored values into the grid row, and does nothing if either row is
            /// null.
            /// </summary>
            internal override void WriteInDataRow(Node viewNode,
                Row<TcfgLanguagesColumns> modelDefinition, DataRow dataRow)
            {
                if (modelDefinition != null && dataRow != null)
                {
                    dataRow[LanguageConsts.Columns.LCID] = modelDefinition[TcfgLanguagesColumns.LCID];
                    dataRow[LanguageConsts.Columns.KBLayout] = modelDefinition[TcfgLanguagesColumns.KBLayout];
                    dataRow[LanguageConsts.Columns.Font] = modelDefinition[TcfgLanguagesColumns.Font];
                    dataRow["PlugInOptions"] =
                        modelDefinition[TcfgLanguagesColumns.PlugInOptions];

                    dataRow["PlugInSourceProjectID"] =
                        modelDefinition[TcfgLanguagesColumns.PlugInSourceProjectID];

                }
            }

            internal override void WriteInModelDefinition(Node viewNode,
                Row<TcfgLanguagesColumns> modelDefinition, DataRowInfo dataRowInfo)
            {
                // Each value is read with that column's DefaultValue passed as the fallback, so
                // for example an unset KBLayout is stored as the column default 67568647.
                modelDefinition[TcfgLanguagesColumns.LCID] =
                    dataRowInfo.GetValue(LanguageConsts.Columns.LCID,
                        dataRowInfo.DataRow.Table.Columns[LanguageConsts.Columns.LCID].DefaultValue);

                modelDefinition[TcfgLanguagesColumns.KBLayout] =
                    dataRowInfo.GetValue(LanguageConsts.Columns.KBLayout,
                        dataRowInfo.DataRow.Table.Columns[LanguageConsts.Columns.KBLayout].DefaultValue);

                modelDefinition[TcfgLanguagesColumns.Font] =
                    dataRowInfo.GetValue(LanguageConsts.Columns.Font,
                        dataRowInfo.DataRow.Table.Columns[LanguageConsts.Columns.Font].DefaultValue);

                modelDefinition[TcfgLanguagesColumns.PlugInOptions] =
                    (int)dataRowInfo.GetValue("PlugInOptions",
                    dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);

                modelDefinition[TcfgLanguagesColumns.PlugInSourceProjectID] =
                    this.languageSystemHelper.LanguageSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(
                        dataRowInfo);

                // Called once for each added or modified row that is written, not once per save.
                this.languageSystemHelper.LanguageSystem.ProjectEngine.LanguageChanged(true);
            }

            #endregion

            #region Private Methods

            /// <summary>
            /// Only PlugInOptions and LCID are set before the row is added to the table;
            /// AddDefinitions then fills the remaining fields through WriteInModelDefinition.
            /// </summary>
            private Row<TcfgLanguagesColumns> CreateNewLanguage(Node viewNode, DataRowInfo dataRowInfo)
            {
                Row<TcfgLanguagesColumns> modelDefinition = this.tcfgLanguagesAll.NewRow();

                modelDefinition[TcfgLanguagesColumns.PlugInOptions] = 0;
                modelDefinition[TcfgLanguagesColumns.LCID] =
                    dataRowInfo.GetValue(LanguageConsts.Columns.LCID,
                        dataRowInfo.DataRow.Table.Columns[LanguageConsts.Columns.LCID].DefaultValue);
                
                this.tcfgLanguagesAll.AddRow(modelDefinition, false);

                // Linking the grid row here lets later lookups through GetDefinition find this new
                // model row.
                this.definitionDataRowInfoHelper.SetDefinition(dataRowInfo, modelDefinition);

                return modelDefinition;
            }

            /// <summary>
            /// Deletes one row at a time and waits for each delete, so any exception from
            /// DeleteRowAsync reaches the caller.
            /// </summary>
            private void DeleteLangauges(List<Row<TcfgLanguagesColumns>> languagesToDelete)
            {
                foreach (Row<TcfgLanguagesColumns> language in languagesToDelete)
                {

                    // GetResult rethrows the task's own exception rather than an
                    // AggregateException, and a failure ends the loop, so later rows in the list
                    // are not deleted.
                    this.tcfgLanguagesAll.DeleteRowAsync(language).GetAwaiter().GetResult();
                }
            }

            /// <summary>
            /// Compares each row's LCID with every entry in the LCID choice list, so an LCID that
            /// the locale list lacks still has a matching choice. For example, a row with LCID 9999
            /// and no such entry in the list gets an entry whose value and text are both 9999.
            /// </summary>
            private void InsertCustomerLanguages(EditorTable editorTable)
            {
                if (editorTable.Configuration[LanguageConsts.Columns.LCID].EnumerationValues != null)
                {
                    foreach (DataRow languageRow in editorTable.Rows)
                    {
                        bool isExactlyTheEnumeration = false;

                        foreach (EnumerationValue enumerationValue in editorTable.Configuration[LanguageConsts.Columns.LCID].EnumerationValues)
                        {
                            // Both sides are unboxed as int, so the match compares numbers and not
                            // object references.
                            if ((int)languageRow[LanguageConsts.Columns.LCID] == (int)enumerationValue.Value)
                            {
                                isExactlyTheEnumeration = true;
                                break;
                            }
                        }

                        // Because LCID is unique in the table, each missing LCID is added only
                        // once.
                        if (!isExactlyTheEnumeration)
                        {
                            editorTable.Configuration[LanguageConsts.Columns.LCID].
                                EnumerationValues.
                                Add(new EnumerationValue(languageRow[LanguageConsts.Columns.LCID],
                                    languageRow[LanguageConsts.Columns.LCID]));
                        }
                    }
                }
            }
            #endregion
        }

        #endregion
    }
}
