/*
 * Loads the members of one recipe from the project database into an editable table and applies
 * inserts, deletes and edits back to those member rows. GetItemsForView has the nested
 * ItemDefinitionHelper build the schema and list the recipe's members whose ChildID is DBNull or
 * 0. It then adds plug-in columns, accepts changes and ends initialisation. SetItemsFromView moves
 * plug-in flags into options, then removes, adds and modifies members from the row sets collected
 * by EditorTableHelper, and accepts the changes. New members also receive a text row tied to the
 * recipe's group.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.Development;
using MelveLor.PDB.Access.Systems.Recipe.Helper.RecipeElement;
using MelveLor.PDB.Collections;

#nullable enable

namespace MelveLor.PDB.Access.Systems.Recipe.Helper.RecipeElement
{
    internal class RecipeElementHelper : ItemsHelper<RecipeSystemHelper>
    {
        private readonly RecipeSystemHelper recipeSystemHelper;
        private readonly ItemDefinitionHelper definitionHelper;

        public RecipeElementHelper(RecipeSystemHelper systemHelper) : base(systemHelper)
        {
            recipeSystemHelper = systemHelper;
            definitionHelper = new ItemDefinitionHelper(recipeSystemHelper);
        }

        /// <summary>
        /// AcceptChanges leaves freshly loaded rows without an Added state, so only later edits
        /// count as changes; EndInit closes the BeginInit opened in GetEditorTable.
        /// </summary>
        internal override EditorTable? GetItemsForView(Node viewNode)
        {
            var editorTable = definitionHelper.GetDefinitions(viewNode);

            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();

                return editorTable;
            }

            return null;
        }

        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            // Runs before the row sets are built, so anything it writes into the table is already
            // in place when the definitions read it.
            recipeSystemHelper.RecipeSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            var editorTableHelper = new EditorTableHelper(editorTable, RecipeElementConsts.Columns.VarRecipe);
            definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
            // Commits the table: added and modified rows become Unchanged and deleted rows are
            // dropped, so the table again mirrors the stored members.
            editorTable.AcceptChanges();
        }

        private class ItemDefinitionHelper :
            Access.Systems.ItemDefinitionHelper<RecipeSystemHelper, Row<TrcpRecipeMemberColumns>>
        {
            private readonly RecipeSystemHelper recipeSystemHelper;
            private readonly TrcpRecipe? trcpRecipeAll;
            private readonly TrcpRecipeMember? trcpRecipeMemberAll;
            private readonly TidxGroups? tidxGroupsAll;
            private readonly TidxTexts? tidxTextsAll;

            /// <summary>
            /// Resolves a view node to its recipe row, whose child rows hold both the members and
            /// the group.
            /// </summary>
            private readonly DefinitionViewNodeHelper<Row<TrcpRecipeColumns>> definitionViewNodeHelper =
                new DefinitionViewNodeHelper<Row<TrcpRecipeColumns>>();

            /// <summary>
            /// Links editor rows to member rows: NewDataRow and SetDefinition record the link, and
            /// GetDefinition resolves it for deleted and modified rows.
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TrcpRecipeMemberColumns>> definitionDataRowInfoHelper =
                new DefinitionDataRowInfoHelper<Row<TrcpRecipeMemberColumns>>();

            public ItemDefinitionHelper(RecipeSystemHelper systemHelper) : base(systemHelper)
            {
                recipeSystemHelper = systemHelper;
                trcpRecipeAll = recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables
                    .GetTable<TrcpRecipe>();
                trcpRecipeMemberAll = recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables
                    .GetTable<TrcpRecipeMember>();
                tidxGroupsAll = recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables
                    .GetTable<TidxGroups>();
                tidxTextsAll = recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables
                    .GetTable<TidxTexts>();
            }

            internal override EditorTable GetDefinitions(Node viewNode)
            {
                var editorTable = GetEditorTable(viewNode);

                // Without the member table, the returned table has no member rows but still gets
                // the plug-in columns.
                if (editorTable != default && trcpRecipeMemberAll != default)
                {
                    // Searches ChildRows for the recipe-to-member relationship; with no match,
                    // FirstOrDefault yields a default pair whose Value is null, which the next
                    // check catches.
                    var childRows = definitionViewNodeHelper.GetDefinition(viewNode).ChildRows
                        .FirstOrDefault(kvp => kvp.Key is TrcpRecipe.RelationshipTrcpRecipeTrcpRecipeMember);

                    if (childRows.Value != null)
                    {
                        foreach (var row in childRows.Value.ToList())
                        {
                            if (row is Row<TrcpRecipeMemberColumns> recipeElement)
                            {
                                // Only top-level members are listed: ChildID DBNull or 0 passes,
                                // while for example ChildID 5 is skipped. DBNull is tested first
                                // because the int cast would throw on it.
                                if (recipeElement[TrcpRecipeMemberColumns.ChildID] == DBNull.Value ||
                                    (int)recipeElement[TrcpRecipeMemberColumns.ChildID]! == 0)
                                {
                                    CreateNewDataRow(viewNode, editorTable, row as Row<TrcpRecipeMemberColumns>);
                                }
                            }
                        }
                    }
                }

                recipeSystemHelper.RecipeSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode,
                    editorTable,
                    true);
                recipeSystemHelper.RecipeSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);

                return editorTable;
            }

            /// <summary>
            /// Each inserted row gets a fresh member row, which WriteInModelDefinition then fills
            /// from the same row info.
            /// </summary>
            internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (var dataRowInfo in editorTableHelper.AddedRows)
                {
                    WriteInModelDefinition(viewNode, CreateNewRecipeElement(viewNode, dataRowInfo), dataRowInfo);
                }
            }

            /// <summary>
            /// Resolves every deleted row to its member row first, then deletes them as one list.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                var recipeElementsToDelete = new List<Row<TrcpRecipeMemberColumns>>();

                foreach (var dataRowInfo in editorTableHelper.DeletedRows)
                {
                    recipeElementsToDelete.Add(definitionDataRowInfoHelper.GetDefinition(dataRowInfo!));
                }

                DeleteRecipeItem(recipeElementsToDelete);
            }

            internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (var dataRowInfo in editorTableHelper.ModifiedRows)
                {
                    // Modified rows map back to their existing member rows through the stored
                    // link, and all their fields are rewritten.
                    WriteInModelDefinition(viewNode, definitionDataRowInfoHelper.GetDefinition(dataRowInfo),
                        dataRowInfo);
                }
            }

            /// <summary>
            /// Returns the table still in BeginInit state; GetItemsForView calls EndInit. Editing
            /// allows insert, delete, modify and copy to clipboard, and new rows come through an
            /// add-row service keyed on VarRecipe.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                var editorTable = new EditorTable();
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.PropertyObjectTypeName =
                    "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeMemberDataRowObject";
                editorTable.Functions = EditFunctions.Insert | EditFunctions.Delete | EditFunctions.Modify |
                                        EditFunctions.ToClipboard;
                editorTable.Symbol = NodeTypes.RecipeRecipe.ToString();
                editorTable.Caption = recipeSystemHelper.ResTexts.GetText("RecipeMembers.Caption");
                editorTable.CaptionItems = recipeSystemHelper.ResTexts.GetText("RecipeMembers.Caption");
                editorTable.CreateAddRowService(recipeSystemHelper.ResTexts.GetText("RecipeMember.New"),
                    RecipeElementConsts.Columns.VarRecipe);

                // The helper's required columns come first. WriteInModelDefinition reads each
                // member column's DefaultValue as a fallback, so every column added here must stay
                // present.
                definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);
                editorTable.Columns.Add(RecipeElementConsts.Columns.VarRecipe, string.Empty, true);
                editorTable.Columns.Add(RecipeElementConsts.Columns.DefaultValue, string.Empty, false);
                editorTable.Columns.Add(RecipeElementConsts.Columns.ChildID, 0, false);
                editorTable.Columns.Add(RecipeElementConsts.Columns.SortIndex, 0, false);
                editorTable.Columns.Add(RecipeElementConsts.Columns.Comment, string.Empty, false);
                editorTable.Columns.Add("PlugInOptions", 0);
                // Typed int with no default, unlike the other columns; on save the project engine
                // recomputes the value rather than copying it.
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));
                // Adds the text columns that SetTextInfosToDataRow fills on load and
                // SetTextInfosToDefinition reads back on save.
                Global.CreateEditortableTextColumns(recipeSystemHelper.RecipeSystem.ProjectEngine, editorTable);

                return editorTable;
            }

            /// <summary>
            /// ChildID and ParamNames are hidden. VarRecipe is a system tag search field whose
            /// invalid inputs and selection dialog filter both depend on the node's system type,
            /// its node type and the entry's clipboard name.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                var configuration = new ConfigurationDictionary(recipeSystemHelper.ResTexts);
                configuration.AddInvisibleConfigurationEntry("ChildID");
                configuration.AddInvisibleConfigurationEntry("ParamNames", "RecipeMember.Column.ParamNames");

                var configurationEntry = configuration.AddVisibleConfigurationEntry(
                    RecipeElementConsts.Columns.VarRecipe,
                    FieldType.ItemSearchSystemTag,
                    "RecipeMember.Column.VarRecipe");
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(
                    InvalidInputs.InvalidInputFileType.Project,
                    viewNode.SystemType,
                    viewNode.NodeType,
                    true,
                    configurationEntry.ClipboardName);
                configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(
                    recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectInfo.ProjectType,
                    ItemSelectionDialogFilter.ProviderType.UseLocalAndShared,
                    viewNode.SystemType,
                    viewNode.NodeType,
                    true,
                    configurationEntry.ClipboardName);

                configuration.AddVisibleConfigurationEntry(RecipeElementConsts.Columns.DefaultValue,
                    FieldType.String100, "RecipeMember.Column.DefaultValue");
                configuration.AddVisibleConfigurationEntry(RecipeElementConsts.Columns.SortIndex,
                    FieldType.LongInt, "RecipeMember.Column.SortIndex");
                configuration.AddVisibleConfigurationEntry(RecipeElementConsts.Columns.Comment,
                    FieldType.String100, "RecipeMember.Column.Comment");

                return configuration;
            }

            /// <summary>
            /// Members already in the Deleted state get no row; the data row is filled before it is
            /// added, so it joins the table complete.
            /// </summary>
            internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable,
                Row<TrcpRecipeMemberColumns>? recipeElement)
            {
                if (recipeElement!.State != RowState.Deleted)
                {
                    var dataRow = definitionDataRowInfoHelper.NewDataRow(editorTable, recipeElement);
                    WriteInDataRow(viewNode, recipeElement, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }

            /// <summary>
            /// Copies each member field into its matching column, then the text info taken from the
            /// member's parent rows; does nothing if either argument is null.
            /// </summary>
            internal override void WriteInDataRow(Node viewNode, Row<TrcpRecipeMemberColumns> recipeElement,
                DataRow dataRow)
            {
                if (recipeElement != null && dataRow != null)
                {
                    dataRow[RecipeElementConsts.Columns.VarRecipe] =
                        recipeElement[TrcpRecipeMemberColumns.VarRecipe];
                    dataRow[RecipeElementConsts.Columns.DefaultValue] =
                        recipeElement[TrcpRecipeMemberColumns.DefaultValue];
                    dataRow[RecipeElementConsts.Columns.ChildID] = recipeElement[TrcpRecipeMemberColumns.ChildID];
                    dataRow[RecipeElementConsts.Columns.SortIndex] = recipeElement[TrcpRecipeMemberColumns.SortIndex];
                    dataRow[RecipeElementConsts.Columns.Comment] = recipeElement[TrcpRecipeMemberColumns.Comment];
                    dataRow["PlugInOptions"] = recipeElement[TrcpRecipeMemberColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] =
                        recipeElement[TrcpRecipeMemberColumns.PlugInSourceProjectID];
                    Global.SetTextInfosToDataRow(recipeSystemHelper.RecipeSystem.ProjectEngine,
                        Global.GetText(recipeElement.ParentRows),
                        dataRow);
                }
            }

            internal override void WriteInModelDefinition(Node viewNode, Row<TrcpRecipeMemberColumns> recipeElement,
                DataRowInfo dataRowInfo)
            {
                // Looked up before any change so that the name check below can rename the linked
                // text row.
                var textRow = Global.GetText(recipeElement.ParentRows);

                // Both sides are cast to string, so != compares contents. When the name changes,
                // for example from A to B, the linked text row's Name also becomes B; without a
                // text row only the member changes.
                if ((string)recipeElement[TrcpRecipeMemberColumns.VarRecipe] !=
                    (string)dataRowInfo.GetValue(RecipeElementConsts.Columns.VarRecipe, string.Empty))
                {
                    recipeElement[TrcpRecipeMemberColumns.VarRecipe] =
                        dataRowInfo.GetValue(RecipeElementConsts.Columns.VarRecipe, string.Empty);

                    if (textRow != null)
                    {
                        textRow[TidxTextsColumns.Name] =
                            recipeElement[TrcpRecipeMemberColumns.VarRecipe];
                    }
                }

                // VarRecipe is written again unconditionally, this time with the column default as
                // fallback; the remaining fields follow the same pattern.
                recipeElement[TrcpRecipeMemberColumns.VarRecipe] = dataRowInfo.GetValue(
                    RecipeElementConsts.Columns.VarRecipe,
                    dataRowInfo.DataRow.Table.Columns[RecipeElementConsts.Columns.VarRecipe]!.DefaultValue);
                recipeElement[TrcpRecipeMemberColumns.DefaultValue] = dataRowInfo.GetValue(
                    RecipeElementConsts.Columns.DefaultValue,
                    dataRowInfo.DataRow.Table.Columns[RecipeElementConsts.Columns.DefaultValue]!.DefaultValue);
                recipeElement[TrcpRecipeMemberColumns.ChildID] = dataRowInfo.GetValue(
                    RecipeElementConsts.Columns.ChildID,
                    dataRowInfo.DataRow.Table.Columns[RecipeElementConsts.Columns.ChildID]!.DefaultValue);
                recipeElement[TrcpRecipeMemberColumns.SortIndex] = dataRowInfo.GetValue(
                    RecipeElementConsts.Columns.SortIndex,
                    dataRowInfo.DataRow.Table.Columns[RecipeElementConsts.Columns.SortIndex]!.DefaultValue);
                recipeElement[TrcpRecipeMemberColumns.Comment] = dataRowInfo.GetValue(
                    RecipeElementConsts.Columns.Comment,
                    dataRowInfo.DataRow.Table.Columns[RecipeElementConsts.Columns.Comment]!.DefaultValue);
                recipeElement[TrcpRecipeMemberColumns.PlugInOptions] =
                    dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                // Not copied from the row: the project engine derives the source project ID from
                // the row info.
                recipeElement[TrcpRecipeMemberColumns.PlugInSourceProjectID] =
                    recipeSystemHelper.RecipeSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
                // Text infos go back to the text row found at the start, which can be null, as the
                // check above allows.
                Global.SetTextInfosToDefinition(recipeSystemHelper.RecipeSystem.ProjectEngine, dataRowInfo, textRow);
            }

            /// <summary>
            /// Creates the member, adds it to the table and links it to the recipe; the row info's
            /// Name becomes the VarRecipe and, for a new text row, that row's Name. The link
            /// recorded at the end is what later modifications use to find this member.
            /// </summary>
            private Row<TrcpRecipeMemberColumns>? CreateNewRecipeElement(Node viewNode, DataRowInfo dataRowInfo)
            {
                var newRecipeElement = trcpRecipeMemberAll!.NewRow();
                newRecipeElement[TrcpRecipeMemberColumns.PlugInOptions] = 0;
                newRecipeElement[TrcpRecipeMemberColumns.VarRecipe] = dataRowInfo.Name;
                trcpRecipeMemberAll.AddRow(newRecipeElement, false);
                var recipe = definitionViewNodeHelper.GetDefinition(viewNode);
                recipe.Table!.SetRelationShipToFirstMatch(recipe, newRecipeElement);

                // A text row is created only when linking left the member without a text parent.
                var textRow = newRecipeElement.ParentRows.FirstOrDefault(r => r is Row<TidxTextsColumns>);

                if (textRow == null)
                {
                    var newRecipeElementText = tidxTextsAll!.NewRow();
                    Global.SetTextDefaultValues(newRecipeElementText);
                    newRecipeElementText[TidxTextsColumns.Name] = dataRowInfo.Name;
                    tidxTextsAll.AddRow(newRecipeElementText, false);
                    newRecipeElementText.Table!.SetRelationShipToFirstMatch(newRecipeElementText, newRecipeElement);
                    // Requires the recipe to have a group relationship with at least one row,
                    // otherwise this line throws; the first such row becomes the parent of the new
                    // text row.
                    var recipeParent = recipe.ChildRows
                        .FirstOrDefault(kvp => kvp.Key is TrcpRecipe.RelationshipTrcpRecipeTidxGroupsColumns).Value.First();
                    tidxGroupsAll!.SetRelationShipToFirstMatch((Row<TidxGroupsColumns>)recipeParent,
                        newRecipeElementText);
                }

                definitionDataRowInfoHelper.SetDefinition(dataRowInfo, newRecipeElement);

                return newRecipeElement;
            }

            /// <summary>
            /// Callers continue after the deletions finish and observe their exceptions;
            /// deletions run one after another in list order.
            /// </summary>
            private void DeleteRecipeItem(List<Row<TrcpRecipeMemberColumns>> recipeElementsToDelete)
            {
                // GetAwaiter().GetResult() blocks until each deletion ends and rethrows its
                // exception unwrapped, so a failure stops the loop and later members stay
                // undeleted.
                foreach (var recipeElementToDelete in recipeElementsToDelete)
                {
                    trcpRecipeMemberAll!.DeleteRowAsync(recipeElementToDelete).GetAwaiter().GetResult();
                }
            }
        }
    }
}
