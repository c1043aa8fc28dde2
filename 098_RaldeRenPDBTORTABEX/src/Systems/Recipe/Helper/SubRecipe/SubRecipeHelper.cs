/*
 * Shows a recipe's sub-recipes as rows of an editor table and writes the user's table edits back
 * into that recipe's SubRecipes collection. SubRecipeHelper resolves the Recipe from the view node
 * and hands it to the nested ItemDefinitionHelper. Reading builds the table through GetEditorTable
 * and GetConfiguration and fills one row per sub-recipe through CreateNewDataRow and
 * WriteInDataRow. Writing runs RemoveDefinitions, ModifyDefinitions and AddDefinitions, and each
 * copies row values into the model through WriteInObject. EditorTableHelper is built with the
 * "Type" column, and the row names it reports are used directly as lookup keys in SubRecipes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RaldeRen.ProjectFileModel;

namespace RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.SubRecipe
{
    class SubRecipeHelper : ItemsHelper<RecipeSystemHelper>
    {
        /// <summary>
        /// Kept in addition to the base class so the recipe system, its DBConnect and the new
        /// recipe model can be reached here.
        /// </summary>
        private RecipeSystemHelper recipeSystemHelper;
        private ItemDefinitionHelper itemDefinitionHelper;

        internal SubRecipeHelper(RecipeSystemHelper recipeSystemHelper) : base(recipeSystemHelper)
        {
            this.recipeSystemHelper = recipeSystemHelper;
            // One definition helper is created per SubRecipeHelper and reused for both reading and
            // writing.
            this.itemDefinitionHelper = new ItemDefinitionHelper(this.recipeSystemHelper);
        }

        internal override MelveLor.PDB.EditorTable GetItemsForView(MelveLor.PDB.Node viewNode)
        {
            // Das Rezept aus dem JNode behandeln
            RaldeRen.ProjectFileModel.Recipe pdbRecipe = GlobalFunctions.GetHierarchicalItemFromViewNode(this.recipeSystemHelper.RecipeSystem.DBConnect, viewNode) as RaldeRen.ProjectFileModel.Recipe;
            // The as cast leaves pdbRecipe null when the view node does not resolve to a Recipe;
            // GetDefinitions then returns the configured table with no rows.
            MelveLor.PDB.EditorTable editorTable = this.itemDefinitionHelper.GetDefinitions(viewNode, pdbRecipe);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                // AcceptChanges marks the rows just loaded as unchanged, so later only the user's
                // own edits show up as added, modified or deleted rows.
                editorTable.AcceptChanges();
                // Closes the BeginInit opened in GetEditorTable.
                editorTable.EndInit();
            }
            return editorTable;
        }

        /// <summary>
        /// Writes the edits back in a fixed order: deletions, then renames and value changes, then
        /// additions, so a name deleted or renamed away and added again in the same edit does not
        /// fail the Contains check in AddDefinitions.
        /// </summary>
        internal override void SetItemsFromView(MelveLor.PDB.Node viewNode, MelveLor.PDB.EditorTable editorTable)
        {
            // Das Rezept aus dem JNode behandeln
            RaldeRen.ProjectFileModel.Recipe pdbRecipe = GlobalFunctions.GetHierarchicalItemFromViewNode(this.recipeSystemHelper.RecipeSystem.DBConnect, viewNode) as RaldeRen.ProjectFileModel.Recipe;
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Type");

            this.itemDefinitionHelper.RemoveDefinitions(viewNode, pdbRecipe, editorTableHelper);
            // A new dictionary for each save, shared by every modified row in that save, so a
            // sub-recipe parked under a temporary name by one rename can be claimed by a later
            // rename in the same pass.
            this.itemDefinitionHelper.ModifyDefinitions(viewNode, pdbRecipe, editorTableHelper, new Dictionary<string, RaldeRen.ProjectFileModel.SubRecipe>());
            this.itemDefinitionHelper.AddDefinitions(viewNode, pdbRecipe, editorTableHelper);

            // Marks the written edits as accepted so that a later save does not apply them again.
            editorTable.AcceptChanges();
        }


        internal class ItemDefinitionHelper : RaldeRen.PDB.TORTABEX.ItemDefinitionHelper<RecipeSystemHelper, RaldeRen.ProjectFileModel.SubRecipe, RaldeRen.ProjectFileModel.Recipe>
        {
            private RecipeSystemHelper recipeSystemHelper;
            /// <summary>
            /// A fresh SubRecipe whose values act as the column defaults in GetEditorTable and as
            /// fallbacks in WriteInObject.
            /// </summary>
            RaldeRen.ProjectFileModel.SubRecipe subRecipeDefaultValues = new RaldeRen.ProjectFileModel.SubRecipe();


            internal ItemDefinitionHelper(RecipeSystemHelper recipeSystemHelper) : base(recipeSystemHelper)
            {
                this.recipeSystemHelper = recipeSystemHelper;
            }

            internal override MelveLor.PDB.EditorTable GetDefinitions(MelveLor.PDB.Node viewNode, RaldeRen.ProjectFileModel.Recipe definitionParent)
            {
                MelveLor.PDB.EditorTable editorTable = this.GetEditorTable(viewNode);

                // With a null parent the table keeps its columns but gets no rows.
                if (editorTable != null && definitionParent != null)
                {
                    foreach (RaldeRen.ProjectFileModel.SubRecipe subRecipe in definitionParent.SubRecipes)
                    {
                        this.CreateNewDataRow(editorTable, subRecipe);
                    }
                }
                return editorTable;
            }

            internal override void AddDefinitions(MelveLor.PDB.Node viewNodeParent, RaldeRen.ProjectFileModel.Recipe definitionParent, EditorTableHelper editorTableHelper)
            {
                if (definitionParent != null)
                {
                    foreach (DataRowInfo addedRow in editorTableHelper.AddedRows)
                    {
                        // A row whose name already exists in SubRecipes is skipped, so no
                        // duplicate entry is created.
                        if (!definitionParent.SubRecipes.Contains(addedRow.Name))
                        {
                            RaldeRen.ProjectFileModel.SubRecipe subRecipe = new RaldeRen.ProjectFileModel.SubRecipe();
                            // RecipeName is set from the Type column before the object enters
                            // SubRecipes; WriteInObject then fills the other fields and sets
                            // RecipeName to the row name if the two differ.
                            subRecipe.RecipeName = (string)addedRow.GetValue("Type", "");
                            definitionParent.SubRecipes.Add(subRecipe);
                            this.WriteInObject(subRecipe, addedRow, null);
                        }
                    }
                }
            }

            internal override void RemoveDefinitions(MelveLor.PDB.Node viewNodeParent, RaldeRen.ProjectFileModel.Recipe definitionParent, EditorTableHelper editorTableHelper)
            {
                if (editorTableHelper.DeletedRows.Count > 0 && definitionParent != null)
                {
                    RaldeRen.ProjectFileModel.SubRecipe subRecipe = null;

                    foreach (DataRowInfo deletedRow in editorTableHelper.DeletedRows)
                    {
                        // Deleted rows whose name is not found in SubRecipes are ignored.
                        if (definitionParent.SubRecipes.Contains(deletedRow.Name))
                        {
                            subRecipe = definitionParent.SubRecipes[deletedRow.Name];
                            definitionParent.SubRecipes.Remove(subRecipe);
                        }
                    }
                }
            }

            internal override void ModifyDefinitions(MelveLor.PDB.Node viewNodeParent, RaldeRen.ProjectFileModel.Recipe definitionParent, EditorTableHelper editorTableHelper, Dictionary<string, RaldeRen.ProjectFileModel.SubRecipe> dummyNameDefintions)
            {
                if (editorTableHelper.ModifiedRows.Count > 0 && definitionParent != null)
                {
                    foreach (DataRowInfoModified modifiedRow in editorTableHelper.ModifiedRows)
                    {
                        this.ModifyDefinition(definitionParent, modifiedRow, dummyNameDefintions);
                    }
                }
            }

            internal override MelveLor.PDB.EditorTable GetEditorTable(MelveLor.PDB.Node viewNode)
            {
                MelveLor.PDB.EditorTable editorTable = new MelveLor.PDB.EditorTable();
                // Left open here; GetItemsForView closes it with EndInit after the rows are
                // loaded.
                editorTable.BeginInit();

                editorTable.Configuration = this.GetConfiguration(viewNode);
                editorTable.Functions = MelveLor.PDB.EditFunctions.All;
                editorTable.Symbol = "RecipeSubRecipe";
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.SubRecipeDataRowObject";
                editorTable.Caption = this.recipeSystemHelper.ResTexts.GetText("SubRecipes.Caption");
                editorTable.CaptionItems = this.recipeSystemHelper.ResTexts.GetText("SubRecipe.Caption");

                editorTable.CreateAddRowService("", "Type");

                // An auto-incremented integer key gives each row an identity that does not depend
                // on Type, so a row can be renamed without changing its key; GetConfiguration
                // hides this column.
                System.Data.DataColumn column = editorTable.Columns.Add("UniqueDataRow");
                column.DataType = typeof(int);
                column.AutoIncrement = true;
                editorTable.PrimaryKey = new System.Data.DataColumn[] { column };

                column = editorTable.Columns.Add("Type");
                column.DataType = typeof(string);
                // A unique Type column makes the table reject two rows that name the same recipe,
                // which matches the Contains checks on SubRecipes.
                column.Unique = true;

                column = editorTable.Columns.Add("VarRecipe");
                column.DataType = typeof(string);

                column = editorTable.Columns.Add("Comment");
                column.DataType = typeof(string);
                // Column defaults come from a new SubRecipe, so rows added in the grid start with
                // the same values as a new model object.
                column.DefaultValue = this.subRecipeDefaultValues.Comment;

                column = editorTable.Columns.Add("Enabled");
                column.DataType = typeof(bool);
                column.DefaultValue = this.subRecipeDefaultValues.Enabled;

                column = editorTable.Columns.Add("SortIndex");
                column.DataType = typeof(int);
                column.DefaultValue = this.subRecipeDefaultValues.SortIndex;

                return editorTable;
            }

            internal override MelveLor.PDB.Collections.ConfigurationDictionary GetConfiguration(MelveLor.PDB.Node viewNode)
            {
                MelveLor.PDB.Collections.ConfigurationDictionary configuration = new MelveLor.PDB.Collections.ConfigurationDictionary(this.recipeSystemHelper.ResTexts);
                configuration.AddInvisibleConfigurationEntry("UniqueDataRow");

                MelveLor.PDB.Collections.ConfigurationEntry configurationEntry = configuration.AddVisibleConfigurationEntry("Type", MelveLor.PDB.Collections.FieldType.Enumeration, "SubRecipe.Column.ChildID");
                configurationEntry.FrozenColumnIndex = 1;

                // Offers every recipe name except the one being viewed, compared
                // case-insensitively; a node titled "Mix" hides a recipe named "MIX".
                foreach (RaldeRen.ProjectFileModel.Recipe recipe in recipeSystemHelper.NewPdbRecipeSystem.Recipes)
                {
                    if (viewNode.Text.ToLowerInvariant() != recipe.Name.ToLowerInvariant())
                    {
                        configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue(recipe.Name, recipe.Name));
                    }
                }

                configurationEntry = configuration.AddVisibleConfigurationEntry("VarRecipe", MelveLor.PDB.Collections.FieldType.VarSignalNamePlcProject, "SubRecipe.Column.VarRecipe");
                configurationEntry.FrozenColumnIndex = 2;
                // Invalid-input rules and the selection dialog filter are both chosen from the
                // view node's system and node type.
                configurationEntry.InvalidInputs = MelveLor.PDB.InvalidInputs.GetInvalidInputs(MelveLor.PDB.InvalidInputs.InvalidInputFileType.ProjectPdbVar, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(recipeSystemHelper.RecipeSystem.DBConnect.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.Vwdb, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);

                configurationEntry = configuration.AddVisibleConfigurationEntry("Comment", MelveLor.PDB.Collections.FieldType.String, "RecipeMember.Column.Comment");
                configurationEntry = configuration.AddVisibleConfigurationEntry("Enabled", MelveLor.PDB.Collections.FieldType.Bool, "RecipeMember.Column.Enabled");
                configurationEntry = configuration.AddVisibleConfigurationEntry("SortIndex", MelveLor.PDB.Collections.FieldType.Integer, "RecipeMember.Column.SortIndex");

                return configuration;
            }

            internal override void CreateNewDataRow(MelveLor.PDB.EditorTable editorTable, RaldeRen.ProjectFileModel.SubRecipe definition)
            {
                // NewRow gives the row the table's schema, and the key column fills itself by
                // auto-increment when the row is added.
                System.Data.DataRow dataRow = editorTable.NewRow();
                this.WriteInDataRow(definition, dataRow);
                editorTable.Rows.Add(dataRow);
            }

            internal override void WriteInDataRow(RaldeRen.ProjectFileModel.SubRecipe definition, System.Data.DataRow dataRow)
            {
                if (definition != null && dataRow != null)
                {
                    // Type holds the referenced recipe's name, and VarRecipe holds the full name
                    // of the recipe file variable.
                    dataRow["Type"] = definition.RecipeName;

                    dataRow["VarRecipe"] = definition.RecipeFileNameVariableFullName;
                    dataRow["Comment"] = definition.Comment;
                    dataRow["Enabled"] = definition.Enabled;
                    dataRow["SortIndex"] = definition.SortIndex;
                }
            }

            internal override void WriteInObject(RaldeRen.ProjectFileModel.SubRecipe definition, DataRowInfo dataRowInfo, object dummyName)
            {
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    // A dummy name takes precedence and renames the object to a temporary name;
                    // without one, the object takes the row's current name.
                    if (dummyName != null)
                    {
                        definition.RecipeName = (string)dummyName;
                    }
                    else if (string.IsNullOrEmpty(definition.RecipeName) || definition.RecipeName != dataRowInfo.Name)
                    {
                        definition.RecipeName = dataRowInfo.Name;
                    }

                    // Each value falls back to the default SubRecipe's value, and the casts
                    // require the cells to hold string, bool and int values.
                    definition.RecipeFileNameVariableFullName = (string)dataRowInfo.GetValue("VarRecipe", this.subRecipeDefaultValues.RecipeFileNameVariableFullName);
                    definition.Comment = (string)dataRowInfo.GetValue("Comment", this.subRecipeDefaultValues.Comment);
                    definition.Enabled = (bool)dataRowInfo.GetValue("Enabled", this.subRecipeDefaultValues.Enabled);
                    definition.SortIndex = (int)dataRowInfo.GetValue("SortIndex", this.subRecipeDefaultValues.SortIndex);
                }
            }

            private void ModifyDefinition(RaldeRen.ProjectFileModel.Recipe newPdbRecipe, DataRowInfoModified dataRowInfoModified, Dictionary<string, RaldeRen.ProjectFileModel.SubRecipe> dummyNameDefintions)
            {
                // A modified row whose old name is not in SubRecipes changes nothing.
                if (newPdbRecipe.SubRecipes.Contains(dataRowInfoModified.OldName))
                {
                    RaldeRen.ProjectFileModel.SubRecipe subRecipe = newPdbRecipe.SubRecipes[dataRowInfoModified.OldName];
                    RaldeRen.ProjectFileModel.SubRecipe existingSubRecipe = null;
                    // The parking logic below runs only when the row was renamed.
                    if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                    {
                        // setze den echten Namen
                        if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                        {
                            subRecipe = dummyNameDefintions[dataRowInfoModified.OldName];
                            dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                        }
                        // When the target name is already taken, that sub-recipe is stored in the
                        // dictionary under its current name and given a temporary dummy name,
                        // which frees the name for this rename. Dictionary.Add throws if that name
                        // is already parked.
                        if (newPdbRecipe.SubRecipes.Contains(dataRowInfoModified.Name))
                        {
                            existingSubRecipe = newPdbRecipe.SubRecipes[dataRowInfoModified.Name];
                            dummyNameDefintions.Add(existingSubRecipe.RecipeName, existingSubRecipe);

                            this.WriteInObject(existingSubRecipe, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                        }
                    }
                    // With a null dummy name, subRecipe takes the row's new name and its values.
                    this.WriteInObject(subRecipe, dataRowInfoModified, null);
                }
            }
        }
    }
}
