/*
 * Lets a recipe's members be edited as rows of a table and saves the edits back into the recipe's
 * item list. RecipeItemHelper finds the recipe behind a view node and delegates to the nested
 * ItemDefinitionHelper. On load it builds a table with one row per item, ordered by SortIndex, and
 * accepts it as unchanged. On save an EditorTableHelper splits the rows into deleted, modified and
 * added sets, which are applied in that order. Items are looked up by name in the item list, so
 * renames go through a dummy-name scheme that moves an item aside when its target name is taken,
 * and each rename also moves the item's language keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.PDB.TORTABEX.Systems.Recipe;
using System.Data;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.Development.Selection.Dialogs.Language;

using VarItemDefinition = RaldeRen.ProjectFileModel.RecipeItem;
using VarItemDefinitionParent = RaldeRen.ProjectFileModel.Recipe;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.RecipeItem
{
    internal class RecipeItemHelper : ItemsHelper<RecipeSystemHelper>
    {
        private RecipeSystemHelper recipeSystemHelper;

        /// <summary>
        /// Does the per-item work; it is created once here and reused for every load and save.
        /// </summary>
        private ItemDefinitionHelper itemDefinitionHelper;

        internal RecipeItemHelper(RecipeSystemHelper recipeSystemHelper)
        : base(recipeSystemHelper)
        {
            this.recipeSystemHelper = recipeSystemHelper;
            this.itemDefinitionHelper = new ItemDefinitionHelper(this.recipeSystemHelper);
        }

        internal override EditorTable GetItemsForView(Node viewNode)
        {
            // The lookup result is cast with as, so a node that does not resolve to a Recipe gives
            // null, and GetDefinitions then returns the configured table with no rows.
            VarItemDefinitionParent newPdbRecipe = GlobalFunctions.GetHierarchicalItemFromViewNode(this.recipeSystemHelper.RecipeSystem.DBConnect, viewNode) as VarItemDefinitionParent;
            EditorTable editorTable = this.itemDefinitionHelper.GetDefinitions(viewNode, newPdbRecipe);

            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                // Änderungen verwerfen
                editorTable.AcceptChanges();
                // EndInit closes the BeginInit opened in GetEditorTable, after the rows were
                // loaded and accepted as Unchanged.
                editorTable.EndInit();
            }

            return editorTable;
        }

        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            VarItemDefinitionParent newPdbRecipe = GlobalFunctions.GetHierarchicalItemFromViewNode(this.recipeSystemHelper.RecipeSystem.DBConnect, viewNode) as VarItemDefinitionParent;
            // The helper is built on the name column; its row infos expose Name, and modified ones
            // also OldName, which the steps below use to find items.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, RecipeItemConsts.Columns.Name);
            // Removals and renames run before additions so a name deleted or renamed and re-added
            // in the same edit is first freed in the item list; otherwise the Contains check in
            // AddDefinitions would skip the new row.
            this.itemDefinitionHelper.RemoveDefinitions(viewNode, newPdbRecipe, editorTableHelper);
            // A fresh dictionary per save collects items pushed aside to dummy names, so a later
            // rename in the same batch can pick them up again, as in a swap of two names.
            this.itemDefinitionHelper.ModifyDefinitions(viewNode, newPdbRecipe, editorTableHelper, new Dictionary<string, VarItemDefinition>());
            this.itemDefinitionHelper.AddDefinitions(viewNode, newPdbRecipe, editorTableHelper);

            // alle Änderungen akzeptieren 
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Maps between RecipeItem objects and rows: WriteInDataRow goes from model to row,
        /// WriteInObject from row to model, and ModifyDefinition handles name changes.
        /// </summary>
        internal class ItemDefinitionHelper : RaldeRen.PDB.TORTABEX.ItemDefinitionHelper<RecipeSystemHelper, VarItemDefinition, VarItemDefinitionParent>
        {
            private RecipeSystemHelper recipeSystemHelper;

            /// <summary>
            /// Fresh RecipeItem used only for default values: column defaults in GetEditorTable and
            /// fallbacks in WriteInObject.
            /// </summary>
            private VarItemDefinition recipeItemDefaultValues = new VarItemDefinition();

            internal ItemDefinitionHelper(RecipeSystemHelper recipeSystemHelper)
            : base(recipeSystemHelper)
            {
                this.recipeSystemHelper = recipeSystemHelper;
            }

            internal override EditorTable GetDefinitions(Node viewNode, VarItemDefinitionParent definitionParent)
            {
                EditorTable definitionTable = this.GetEditorTable(viewNode);

                if (definitionTable != null && definitionParent != null)
                {
                    // OrderBy is stable, so items with equal SortIndex keep their list order; for
                    // SortIndex values 3, 1, 1 the rows come out as 1, 1, 3.
                    foreach (VarItemDefinition definition in definitionParent.Items.OrderBy(x => x.SortIndex))
                    {
                        this.CreateNewDataRow(definitionTable, definition);
                    }
                }
                return definitionTable;
            }

            internal override void AddDefinitions(Node viewNodeParent, VarItemDefinitionParent definitionParent, EditorTableHelper editorTableHelper)
            {
                if (definitionParent != null)
                {
                    //Hinzufügen
                    foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                    {
                        // An added row whose name already exists in the list is skipped, so two
                        // new rows with the same name yield one item, built from the first row.
                        if (!definitionParent.Items.Contains(dataRowInfo.Name))
                        {
                            // neue Klasse bilden und Daten aus der Zeile reinkopieren
                            VarItemDefinition definition = new VarItemDefinition();
                            // Name falls back to an empty string when the cell gives no value.
                            definition.Name = (String)dataRowInfo.GetValue(RecipeItemConsts.Columns.Name, "");

                            //muss eher ganz am Anfang gemacht werden
                            definitionParent.Items.Add(definition);
                            // Because Name was just taken from the row, WriteInObject normally
                            // sees no rename and moves no language keys; only when the name is
                            // empty does it apply dataRowInfo.Name and move keys.
                            this.WriteInObject(definition, dataRowInfo);
                        }
                    }
                }
            }

            internal override void RemoveDefinitions(Node viewNodeParent, VarItemDefinitionParent definitionParent, EditorTableHelper editorTableHelper)
            {
                // Deleted rows are matched by name; a deleted row whose name is not in the list is
                // ignored.
                if (editorTableHelper.DeletedRows.Count > 0 && definitionParent != null)
                {
                    VarItemDefinition definition = null;
                    foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                    {
                        //Aus der List auch entfernen
                        if (definitionParent.Items.Contains(dataRowInfo.Name))
                        {
                            definition = definitionParent.Items[dataRowInfo.Name];
                            definitionParent.Items.Remove(definition);
                        }
                    }
                }
            }

            /// <summary>
            /// The same dictionary is passed for every modified row of one save, so an item
            /// displaced by one row can be picked up again by a later row.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNodeParent, VarItemDefinitionParent definitionParent, EditorTableHelper editorTableHelper, Dictionary<string, VarItemDefinition> dummyNameDefintions)
            {
                if (editorTableHelper.ModifiedRows.Count > 0 && definitionParent != null)
                {
                    foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                    {
                        // Dictionary mit DummyNamen muss angegeben werden, um Namenskonflikte beim Umbenennen zu verhindern
                        this.ModifyDefinition(definitionParent, dataRowInfoModified, dummyNameDefintions);
                    }
                }
            }

            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                // This BeginInit is closed by EndInit in RecipeItemHelper.GetItemsForView, after
                // the rows have been loaded.
                editorTable.BeginInit();
                editorTable.Configuration = this.GetConfiguration(viewNode);
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeMemberDataRowObject";
                editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Edit | EditFunctions.Cut;
                editorTable.Symbol = "RecipeRecipe"; // Layout für Datensätze
                editorTable.Caption = this.recipeSystemHelper.ResTexts.GetText("RecipeMembers.Caption");
                editorTable.CaptionItems = this.recipeSystemHelper.ResTexts.GetText("RecipeMembers.Caption");
                editorTable.CreateAddRowService(this.recipeSystemHelper.ResTexts.GetText("RecipeMember.New"), RecipeItemConsts.Columns.Name);

                // Key
                editorTable.PrimaryKey = new DataColumn[]
                {
                    editorTable.Columns.AddAutoIncrement("UniqueDataRow")
                };

                // The primary key is the auto-increment UniqueDataRow column rather than the name,
                // so rows stay distinct while names are duplicated or changed during editing.
                editorTable.Columns.Add<string>(RecipeItemConsts.Columns.Name, null, true);
                editorTable.Columns.Add(RecipeItemConsts.Columns.Comment, this.recipeItemDefaultValues.Comment);
                editorTable.Columns.Add(RecipeItemConsts.Columns.Enabled, this.recipeItemDefaultValues.Enabled);
                // DefaultValue defaults to an empty string rather than to a value from the default
                // RecipeItem.
                editorTable.Columns.Add(RecipeItemConsts.Columns.DefaultValue, "");
                editorTable.Columns.Add(RecipeItemConsts.Columns.SortIndex, this.recipeItemDefaultValues.SortIndex);
                // Runs after Configuration is set and the base columns exist, passing both to the
                // localized-text helper.
                this.recipeSystemHelper.RecipeSystem.DBConnect.LocalizedTextsHelper.SetConfigurationEntries(editorTable, editorTable.Configuration);
                editorTable.Columns.Add(RecipeItemConsts.Columns.ParamNames, typeof(List<TextAttachedParameterBase>)).DefaultValue = new List<TextAttachedParameterBase>();
                // A column DefaultValue hands the same list instance to every new row, so this
                // handler gives each new row its own list; otherwise editing one row's parameters
                // would change every row that kept the default.
                editorTable.TableNewRow += (sender, e) => { e.Row[RecipeItemConsts.Columns.ParamNames] = new List<TextAttachedParameterBase>(); };
                return editorTable;
            }

            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(this.recipeSystemHelper.ResTexts);
                // The key column and the parameter list column are hidden; the latter still gets a
                // caption key.
                configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");
                configurationDictionary.AddInvisibleConfigurationEntry(RecipeItemConsts.Columns.ParamNames, "RecipeMember.Column.TextParameters");

                ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(RecipeItemConsts.Columns.Name, FieldType.TagName, "RecipeMember.Column.VarRecipe");
                // The name column is frozen and validated as a datapoint reference; its selection
                // dialog filter depends on the project type and on the node's system and node
                // type.
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.DatapointReference, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(this.recipeSystemHelper.RecipeSystem.DBConnect.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.Node, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);

                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(RecipeItemConsts.Columns.Comment, FieldType.LanguageText, "RecipeMember.Column.Comment");
                configurationDictionary.AddVisibleConfigurationEntry(RecipeItemConsts.Columns.Enabled, FieldType.Boolean, "RecipeMember.Column.Enabled");
                configurationDictionary.AddVisibleConfigurationEntry(RecipeItemConsts.Columns.DefaultValue, FieldType.LanguageText, "RecipeMember.Column.DefaultValue");
                // SortIndex is edited as an unsigned integer and sets the row order on the next
                // load.
                configurationDictionary.AddVisibleConfigurationEntry(RecipeItemConsts.Columns.SortIndex, FieldType.UnsignedInteger, "RecipeMember.Column.SortIndex");

                return configurationDictionary;
            }

            internal override void CreateNewDataRow(EditorTable editorTable, VarItemDefinition definition)
            {
                // The row is filled before it is added, so it enters the table complete.
                DataRow dataRow = editorTable.NewRow();
                this.WriteInDataRow(definition, dataRow);
                editorTable.Rows.Add(dataRow);
            }

            internal override void WriteInDataRow(VarItemDefinition definition, DataRow dataRow)
            {
                if (definition != null && dataRow != null)
                {
                    //Ziele sind die EditorTabellen
                    dataRow[RecipeItemConsts.Columns.Name] = definition.Name;
                    dataRow[RecipeItemConsts.Columns.Comment] = definition.Comment;
                    dataRow[RecipeItemConsts.Columns.Enabled] = definition.Enabled;
                    // A null DefaultValue yields a null cell through ?.; WriteInObject reads it
                    // back with an empty-string fallback.
                    dataRow[RecipeItemConsts.Columns.DefaultValue] = definition.DefaultValue?.ToString();
                    dataRow[RecipeItemConsts.Columns.SortIndex] = definition.SortIndex;
                    // Fills the row's per-language text cells from the entries stored under the
                    // item's LocalizableName.
                    GlobalFunctions.SetDataRowTexts(
                        dataRow,
                        this.recipeSystemHelper.RecipeSystem.DBConnect.TextsLanguages,
                        this.recipeSystemHelper.RecipeSystem.DBConnect.LocalizedTextsHelper,
                        this.recipeSystemHelper.RecipeSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem,
                        definition.LocalizableName);

                    // Variablenparameter in die Editortabelle kopieren
                    dataRow[RecipeItemConsts.Columns.ParamNames] = AttachedParameterHelper.GetTextAttachedParameters(definition.AttachedParameters);
                }
            }

            internal override void WriteInObject(VarItemDefinition definition, DataRowInfo dataRowInfo, object dummyName = null)
            {
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    // Stays null unless the item is renamed; a non-null value means language keys
                    // must move from the old LocalizableName to the new one.
                    string oldLocalizableName = null;

                    // Three cases: a dummy name forces a rename to it; otherwise the row name is
                    // applied when the item has no name or a different one; otherwise the name is
                    // left alone. Example: item "A" written from a row named "B" is renamed to
                    // "B".
                    if (dummyName != null)
                    {
                        // Wird hier verwendet, um Namenskonflickte beim Umbenennen zu verhindern
                        oldLocalizableName = definition.LocalizableName;
                        definition.Name = (string)dummyName;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(definition.Name) || definition.Name != dataRowInfo.Name)
                        {
                            oldLocalizableName = definition.LocalizableName;
                            definition.Name = dataRowInfo.Name;
                        }
                    }

                    // Unlike the name, these fields are overwritten from the row on every call,
                    // with defaults from the fresh RecipeItem when a cell gives no value.
                    definition.Comment = (string)dataRowInfo.GetValue(RecipeItemConsts.Columns.Comment, this.recipeItemDefaultValues.Comment);
                    definition.Enabled = (Boolean)dataRowInfo.GetValue(RecipeItemConsts.Columns.Enabled, this.recipeItemDefaultValues.Enabled);
                    definition.DefaultValue = (String)dataRowInfo.GetValue(RecipeItemConsts.Columns.DefaultValue, "");
                    definition.SortIndex = (int)dataRowInfo.GetValue(RecipeItemConsts.Columns.SortIndex, this.recipeItemDefaultValues.SortIndex);

                    // Besonderheit: LocalizableName muss vorhanden sein.
                    if (oldLocalizableName != null)
                    {
                        // Keys are moved before SetDefinitionTexts runs, so the row's texts are
                        // then written under the item's current LocalizableName.
                        GlobalFunctions.RenameLanguageKeys(this.recipeSystemHelper.NewPdbLanguageSystem.Languages, oldLocalizableName, definition.LocalizableName);
                    }

                    GlobalFunctions.SetDefinitionTexts(
                        this.recipeSystemHelper.RecipeSystem.DBConnect.TextsLanguages,
                        this.recipeSystemHelper.RecipeSystem.DBConnect.LocalizedTextsHelper,
                        this.recipeSystemHelper.RecipeSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem,
                        definition.LocalizableName,
                        dataRowInfo.DataRow);

                    // The row's parameter list is copied back; a cell that is not a List of
                    // TextAttachedParameterBase arrives as null through as.
                    AttachedParameterHelper.SetTextAttachedParameters(dataRowInfo.GetValue(RecipeItemConsts.Columns.ParamNames, null) as List<TextAttachedParameterBase>, definition.AttachedParameters);
                }
            }

            private void ModifyDefinition(VarItemDefinitionParent newPdbRecipe, DataRowInfoModified dataRowInfoModified, Dictionary<String, VarItemDefinition> dummyNameDefintions)
            {
                // sucht Definition im PdbRecipe anhand des OldName. wird sie nicht gefunden, macht die Methode nix.
                if (newPdbRecipe.Items.Contains(dataRowInfoModified.OldName))
                {
                    // definition starts as whatever currently holds OldName; during a batch of
                    // renames that may be another item than the row means, which the dictionary
                    // check below corrects.
                    VarItemDefinition definition = newPdbRecipe.Items[dataRowInfoModified.OldName];
                    // Swap example, rows A to B then B to A: row one finds item A, sees B taken,
                    // records item B under "B", renames it to a dummy, then renames item A to B.
                    // Row two's OldName B is in the dictionary, so it takes the parked item B
                    // instead of item A and renames it from the dummy to A.
                    VarItemDefinition dummyNameDefinition = null;

                    // Wenn der Name durch einen Edit  geändert wird, muss die definition aus der ItemDefinitionList ausgetragen / eingetragen werden
                    if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                    {
                        // If the item that held OldName was pushed aside by an earlier row of this
                        // save, that displaced item is the one this row edits; it is removed from
                        // the dictionary so it is taken only once.
                        if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                        {
                            definition = dummyNameDefintions[dataRowInfoModified.OldName];
                            dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                        }
                        // The target name is taken: its current holder is recorded under its real
                        // name and renamed to a generated dummy name, freeing the name for
                        // definition.
                        if (newPdbRecipe.Items.Contains(dataRowInfoModified.Name))
                        {
                            // Falls das Ziel der Umbenennung schon ein Element hat, muss dieser Name freigemacht werden, indem hier das vorhandene Element umbenannt wird.
                            dummyNameDefinition = newPdbRecipe.Items[dataRowInfoModified.Name];
                            dummyNameDefintions.Add(dummyNameDefinition.Name, dummyNameDefinition);
                            this.WriteInObject(dummyNameDefinition,
                                               dataRowInfoModified,
                                               GlobalFunctions.CreateNewDummyName());
                        }
                    }

                    // Forderung: die alle Elemente müssen schon ihren richtigen Namen haben!
                    this.WriteInObject(definition, dataRowInfoModified);
                }
            }
        }
    }
}
