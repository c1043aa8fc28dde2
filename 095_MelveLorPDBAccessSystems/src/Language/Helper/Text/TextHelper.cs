/*
 * Loads the texts of one text group into an editor table and writes the edited table back into the
 * project's TidxTexts rows. TextHelper is the entry point, and it hands all the work to the nested
 * ItemDefinitionHelper. That helper builds the columns and configuration, adds one row per
 * non-deleted text linked to the group, and keeps a link from each editor row to its model row. On
 * save, the table's rows are processed in three passes: deleted rows remove their texts, added
 * rows create texts and link them to the group, and modified rows are copied back. The language
 * columns come from the project engine's TextsLanguages list in both directions, so loading and
 * saving see the same column set.
 */
namespace MelveLor.PDB.Access.Systems.Language.Helper.Text
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using RaldeRen.DataAccessLayerMdb;
    using RaldeRen.DataAccessLayerMdb.Data;
    using MelveLor.PDB.Access.Systems.Language.Helper.Text;
    using MelveLor.PDB.Access.Systems.Language.Helper.TextGroup;

    /// <summary>
    /// Creates one ItemDefinitionHelper in its constructor and uses it for every load and save, so
    /// all view nodes this instance serves share that helper and the TidxTexts table it caches.
    /// </summary>
    internal class TextHelper : ItemsHelper<LanguageSystemHelper>
    {
        private readonly LanguageSystemHelper languageSystemHelper;
        private readonly ItemDefinitionHelper definitionHelper;

        internal TextHelper(LanguageSystemHelper systemHelper)
            : base(systemHelper)
        {
            this.languageSystemHelper = systemHelper;
            this.definitionHelper = new ItemDefinitionHelper(this.languageSystemHelper);
        }

        /// <summary>
        /// Returns null only when the definition helper returns no table, and ParentNode ties the
        /// returned table to the text group it was built for.
        /// </summary>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            EditorTable editorTable = this.definitionHelper.GetDefinitions(viewNode);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;

                // Marks the rows just copied from the model as unchanged, so the table starts with
                // no pending edits. EndInit closes the BeginInit opened in
                // ItemDefinitionHelper.GetEditorTable.
                editorTable.AcceptChanges();
                editorTable.EndInit();

                return editorTable;
            }

            return null;
        }

        /// <summary>
        /// Applies the edits in a fixed order: deletions first, then additions, then changes to
        /// rows that already had a text.
        /// </summary>
        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            // Runs before the row sets are read, so any change it makes to the table is part of
            // what is written back.
            this.languageSystemHelper.LanguageSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);

            // One helper, built over the Name column, feeds all three passes below from the same
            // edited table.
            var editorTableHelper = new EditorTableHelper(editorTable, TextConsts.Columns.Name);
            this.definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);

            // Clears the pending row states once the model has been updated.
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Maps between editor rows and model rows. definitionViewNodeHelper resolves the
        /// TidxGroups row behind a view node, and definitionDataRowInfoHelper creates editor rows
        /// from TidxTexts rows and later returns the TidxTexts row behind an editor row.
        /// </summary>
        private class ItemDefinitionHelper : ItemDefinitionHelper<LanguageSystemHelper, Row<TidxTextsColumns>>
        {
            private readonly LanguageSystemHelper languageSystemHelper;
            private readonly TidxGroups tidxGroupsAll;
            private readonly TidxTexts tidxTextsAll;

            private readonly DefinitionViewNodeHelper<Row<TidxGroupsColumns>> definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TidxGroupsColumns>>();
            private readonly DefinitionDataRowInfoHelper<Row<TidxTextsColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TidxTextsColumns>>();

            public ItemDefinitionHelper(LanguageSystemHelper systemHelper)
                : base(systemHelper)
            {
                this.languageSystemHelper = systemHelper;
                this.tidxGroupsAll = this.languageSystemHelper.LanguageSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxGroups>();
                // The whole TidxTexts table is fetched once per helper; CreateNewText adds rows to
                // it and DeleteTexts removes rows from it.
                this.tidxTextsAll = this.languageSystemHelper.LanguageSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxTexts>();
            }

            internal override EditorTable GetDefinitions(Node viewNode)
            {
                var editorTable = this.GetEditorTable(viewNode);
                if (editorTable != null)
                {
                    // Takes the text group row behind the view node and looks for its children
                    // under the groups-to-texts relationship.
                    var childRowMapping = ((Row)this.definitionViewNodeHelper.GetDefinition(viewNode)).ChildRows.FirstOrDefault(kvp => kvp.Key is TidxGroups.RelationshipTidxGroupsTidxTexts);
                    // FirstOrDefault on a dictionary yields a pair with a null Value when there is
                    // no such relationship, so a group without texts gives a table with columns
                    // but no rows.
                    if (childRowMapping.Value != null)
                    {
                        // ToList iterates over a copy of the child rows.
                        foreach (var dataDefinition in childRowMapping.Value.ToList())
                        {
                            this.CreateNewDataRow(viewNode, editorTable, dataDefinition as Row<TidxTextsColumns>);
                        }
                    }
                }

                // Plug-in flags and plug-in source project data are added only after all text rows
                // are in the table.
                this.languageSystemHelper.LanguageSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, true);
                this.languageSystemHelper.LanguageSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);

                return editorTable;
            }

            internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                // Each added row first gets a new TidxTexts row, which CreateNewText links to the
                // group and to the editor row. Every field is then copied in from the cells.
                foreach (var text in editorTableHelper.AddedRows)
                {
                    this.WriteInModelDefinition(viewNode, this.CreateNewText(viewNode, text), text);
                }
            }

            internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                // Resolves every deleted editor row to its text before any deletion starts.
                var textsToDelete = new List<Row<TidxTextsColumns>>();
                foreach (var text in editorTableHelper.DeletedRows)
                {
                    textsToDelete.Add(this.definitionDataRowInfoHelper.GetDefinition(text));
                }

                this.DeleteTexts(textsToDelete);
            }

            internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (var text in editorTableHelper.ModifiedRows)
                {
                    // GetDefinition returns the text that was attached to this editor row when the
                    // row was loaded or created.
                    this.WriteInModelDefinition(viewNode, this.definitionDataRowInfoHelper.GetDefinition(text), text);
                }
            }

            internal override EditorTable GetEditorTable(Node viewNode)
            {
                // BeginInit is closed by EndInit in TextHelper.GetItemsForView, after the rows
                // have been added.
                var editorTable = new EditorTable();
                editorTable.BeginInit();

                editorTable.Configuration = this.GetConfiguration(viewNode);
                // Texts are read-only by default. They become fully editable only for a group
                // inside an Application or ApplicationServer text group chain, or when QuadatoFlag
                // is set.
                editorTable.Functions = EditFunctions.None;
                if (this.languageSystemHelper.IsUserLanguageTextGroup(viewNode) || this.languageSystemHelper.LanguageSystem.ProjectEngine.QuadatoFlag)
                {
                    editorTable.Functions = EditFunctions.All;
                }

                editorTable.Symbol = "LanguageText";
                editorTable.Caption = this.languageSystemHelper.ResTexts.GetText("Texts.Caption");
                editorTable.CaptionItems = this.languageSystemHelper.ResTexts.GetText("Text.Caption");
                // New rows are named with a localized prefix from the Text resource key. For shell
                // plug-in projects under ApplicationServer, GetNewNamePrefix selects
                // Text.ApplicationServer.New instead of Text.New.
                editorTable.CreateAddRowService(this.languageSystemHelper.GetNewNamePrefix(viewNode, "Text"), TextConsts.Columns.Name);
                editorTable.UseNameForDefaultTextOnNewRow = false;

                // The mapping columns are added before the visible ones.
                this.definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);
                editorTable.Columns.Add(TextConsts.Columns.Name, string.Empty, true);
                editorTable.Columns.Add(TextConsts.Columns.Description, string.Empty, false);
                // PlugInOptions defaults to 0, which WriteInModelDefinition uses as the fallback
                // for an empty cell.
                editorTable.Columns.Add("PlugInOptions", 0, false);
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));
                editorTable.Columns.Add(TextConsts.Columns.ParamNames, typeof(string), string.Empty);

                // Adds one string column per language, named by Item1. GetConfiguration,
                // WriteInDataRow and WriteInModelDefinition look up the same names, so all of them
                // depend on TextsLanguages listing the same languages.
                foreach (var languageTuple in this.languageSystemHelper.LanguageSystem.ProjectEngine.TextsLanguages)
                {
                    editorTable.Columns.Add(languageTuple.Item1, typeof(string));
                }

                return editorTable;
            }

            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                var configDictionary = new ConfigurationDictionary(this.languageSystemHelper.ResTexts);

                var configurationEntry = configDictionary.AddVisibleConfigurationEntry(TextConsts.Columns.Name, FieldType.SingleLineEdit, "Text.Column.Name");
                // Name stays visible while scrolling, and it is locked whenever the view node
                // allows no editing.
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.Locked = viewNode.Functions == EditFunctions.None;
                // The invalid-input set depends on the node's system and node type; the same call
                // is used for Description.
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Mdb, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);

                configurationEntry = configDictionary.AddVisibleConfigurationEntry(TextConsts.Columns.Description, FieldType.SingleLineEdit, "Text.Column.Description");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Mdb, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);

                // ParamNames is kept in the table and saved, but it is not shown.
                configDictionary.AddInvisibleConfigurationEntry(TextConsts.Columns.ParamNames, "Text.Column.ParamNames");

                foreach (var tsmpLanguageTuple in this.languageSystemHelper.LanguageSystem.ProjectEngine.TextsLanguages)
                {
                    configurationEntry = configDictionary.AddLanguageConfigurationEntry(tsmpLanguageTuple.Item1);
                    // Each language column gets the project's text maximum-length check.
                    configurationEntry.InvalidInputs = this.languageSystemHelper.LanguageSystem.ProjectEngine.GetTextMaxlengthInvalidInputs();
                }

                return configDictionary;
            }

            internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable, Row<TidxTextsColumns> text)
            {
                // Texts already marked deleted in the model are skipped, so they never appear as
                // rows.
                if (text.State != RowState.Deleted)
                {
                    // NewDataRow receives the text row. ModifyDefinitions and RemoveDefinitions
                    // later get it back from the editor row through the same helper.
                    var dataRow = this.definitionDataRowInfoHelper.NewDataRow(editorTable, text);
                    this.WriteInDataRow(viewNode, text, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }

            internal override void WriteInDataRow(Node viewNode, Row<TidxTextsColumns> text, DataRow dataRow)
            {
                // Does nothing if either row is null.
                if (text != null && dataRow != null)
                {
                    dataRow[TextConsts.Columns.Name] = text[TidxTextsColumns.Name];
                    dataRow[TextConsts.Columns.Description] = text[TidxTextsColumns.Description];
                    dataRow["PlugInOptions"] = text[TidxTextsColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = text[TidxTextsColumns.PlugInSourceProjectID];
                    dataRow[TextConsts.Columns.ParamNames] = text[TidxTextsColumns.ParamNames];

                    foreach (var languageTuple in this.languageSystemHelper.LanguageSystem.ProjectEngine.TextsLanguages)
                    {
                        // Copies each language cell by name from the model row into the column of
                        // the same name.
                        dataRow[languageTuple.Item1] = text[languageTuple.Item1];
                    }
                }
            }

            internal override void WriteInModelDefinition(Node viewNode, Row<TidxTextsColumns> text, DataRowInfo dataRowInfo)
            {
                // Each cell uses the column's default as the fallback value, except Name, whose
                // fallback is an empty string.
                text[TidxTextsColumns.Name] = dataRowInfo.GetValue(TextConsts.Columns.Name, string.Empty);
                text[TidxTextsColumns.Description] = dataRowInfo.GetValue(TextConsts.Columns.Description, dataRowInfo.DataRow.Table.Columns[TextConsts.Columns.Description].DefaultValue);
                // The cast needs an int value, and the column default is the int 0, so the
                // fallback gives 0.
                text[TidxTextsColumns.PlugInOptions] = (int)dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                // The project engine works out the source project ID from the row, not from a
                // plain cell copy.
                text[TidxTextsColumns.PlugInSourceProjectID] = this.languageSystemHelper.LanguageSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
                text[TidxTextsColumns.ParamNames] = dataRowInfo.GetValue(TextConsts.Columns.ParamNames, dataRowInfo.DataRow.Table.Columns[TextConsts.Columns.ParamNames].DefaultValue);

                foreach (var languageTuple in this.languageSystemHelper.LanguageSystem.ProjectEngine.TextsLanguages)
                {
                    text[languageTuple.Item1] = dataRowInfo.GetValue(languageTuple.Item1, dataRowInfo.DataRow.Table.Columns[languageTuple.Item1].DefaultValue);
                }
            }

            private Row<TidxTextsColumns> CreateNewText(Node viewNode, DataRowInfo dataRowInfo)
            {
                // PlugInOptions starts at 0 and Name comes from the row info, so the row has these
                // values when it is added. AddDefinitions then overwrites both from the cells.
                var text = this.tidxTextsAll.NewRow();
                text[TidxTextsColumns.PlugInOptions] = 0;
                text[TidxTextsColumns.Name] = dataRowInfo.Name;
                this.tidxTextsAll.AddRow(text, false);

                Row<TidxGroupsColumns> textGroup = this.definitionViewNodeHelper.GetDefinition(viewNode);
                // Links the new text to the view node's group row through the first relationship
                // that matches TidxTexts rows.
                textGroup.Table.SetRelationShipToFirstMatch<TidxTextsColumns>(textGroup, text);

                // Stores the new text as the editor row's definition, so a later modify or delete
                // of that row reaches this text.
                this.definitionDataRowInfoHelper.SetDefinition(dataRowInfo, text);

                return text;
            }

            private Row<TidxTextsColumns> GetText(Node viewNode)
            {
                if (viewNode != null && viewNode.DBParameters != null && viewNode.DBParameters.Contains("ModelDefinition"))
                {
                    var text = viewNode.DBParameters["ModelDefinition"].Value as Row<TidxTextsColumns>;
                    if (text != null)
                    {
                        return text;
                    }
                }

                return null;
            }

            /// <summary>
            /// Each deletion is waited for, so SetItemsFromView goes on to additions only after all
            /// deletions are done.
            /// </summary>
            private void DeleteTexts(List<Row<TidxTextsColumns>> textsToDelete)
            {
                foreach (var text in textsToDelete)
                {
                    // GetResult rethrows the exception of a failed deletion, which stops the loop
                    // before the remaining texts are deleted.
                    this.tidxTextsAll.DeleteRowAsync(text).GetAwaiter().GetResult();
                }
            }
        }
    }
}
