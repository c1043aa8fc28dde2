/*
 * Connects the project's recipe collection (NewPdbRecipeSystem.Recipes) to the editor's tree view
 * and table editors. RecipeHelper passes each view request to one nested GroupDefinitionHelper:
 * loading the tree, creating or removing a recipe, reading or writing one recipe's parameter
 * table, and applying a whole overview table. The nested helper builds EditorTable columns and
 * rows from Recipe objects and writes edited rows back into them. It also creates, renames and
 * removes tree nodes under SystemRoot and keeps localized texts, the text system and recipe class
 * references in step with recipe names. A rename that would clash with an existing name parks the
 * other recipe under a temporary dummy name, using a dictionary shared across one batch of
 * modified rows. View node keys come from a static counter shared by every instance.
 */
using System.Collections.Generic;
using System.Data;

namespace RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.Recipe
{
    using RaldeRen.ProjectFileModel.Internals;
    using MelveLor.Development.Selection.Dialogs.Language;
    using MelveLor.PDB;
    using MelveLor.PDB.Collections;

    /// <summary>
    /// Adapter between the generic groups view and recipe definitions: every override below picks
    /// the recipe collection and delegates to the nested GroupDefinitionHelper, adding only table
    /// finishing steps such as AcceptChanges and EndInit.
    /// </summary>
    internal class RecipeHelper : GroupsHelper<RecipeSystemHelper>
    {
        #region PRIVATE FIELDS

        /// <summary>
        /// Suffix for view node keys, read and then incremented in CreateNewViewNode, so keys run
        /// Recipe0, Recipe1, Recipe2 and so on. Being static, it is shared by all instances and
        /// never reset, so a key is not reused after its node is deleted.
        /// </summary>
        private static int keyIndexForViewNode = 0;

        /// <summary>
        /// Kept alongside the base class copy because every override reads NewPdbRecipeSystem and
        /// RecipeSystem from it.
        /// </summary>
        private RecipeSystemHelper recipeSystemHelper;

        /// <summary>
        /// One helper per RecipeHelper, created in the constructor and holding the recipe-specific
        /// table and tree logic.
        /// </summary>
        private GroupDefinitionHelper groupDefinitionHelper;

        #endregion

        #region INTERNAL CONSTRUCTORS

        internal RecipeHelper(RecipeSystemHelper recipeSystemHelper)
            : base(recipeSystemHelper)
        {
            this.recipeSystemHelper = recipeSystemHelper;
            // Built after the field assignment above and handed the same system helper, so both
            // layers work on the same recipe system.
            this.groupDefinitionHelper = new GroupDefinitionHelper(this.recipeSystemHelper);
        }

        #endregion

        #region INTERNAL METHODS

        /// <summary>
        /// Creates one tree node per existing recipe, in collection order. It calls AddViewNode
        /// directly, not AddDefinition, so no recipe is added, no text node or localized text is
        /// touched and, with withEvent false, no node-added event is raised.
        /// </summary>
        internal override void Initialize(Node viewNodeParent)
        {
            foreach (RaldeRen.ProjectFileModel.Recipe pdbRecipe in this.recipeSystemHelper.NewPdbRecipeSystem.Recipes)
            {
                this.groupDefinitionHelper.AddViewNode(viewNodeParent, pdbRecipe, false);
            }
        }

        /// <summary>
        /// Adds a blank Recipe. Its empty name makes AddDefinition assign a default name built from
        /// the "Recipe.New" resource text. withEvent is false, so AddViewNode raises no
        /// OnAfterNodeAdded for the new node.
        /// </summary>
        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            return this.groupDefinitionHelper.AddDefinition(viewNodeParent, this.recipeSystemHelper.NewPdbRecipeSystem.Recipes, new RaldeRen.ProjectFileModel.Recipe(), false);
        }

        /// <summary>
        /// Removes the recipe named by the node's text. withEvent is false, so no
        /// OnBeforeNodeDeleted is raised. Returns false when no recipe of that name exists.
        /// </summary>
        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            return this.groupDefinitionHelper.RemoveDefinition(viewNodeDelete, this.recipeSystemHelper.NewPdbRecipeSystem.Recipes, false);
        }

        /// <summary>
        /// Finds the recipe behind the node through its hierarchical item and builds a table
        /// holding one row for it. If the lookup yields no Recipe, WriteInDataRow writes nothing
        /// and the row keeps the column defaults.
        /// </summary>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            RaldeRen.ProjectFileModel.Recipe recipe = GlobalFunctions.GetHierarchicalItemFromViewNode(this.recipeSystemHelper.RecipeSystem.DBConnect, viewNode) as RaldeRen.ProjectFileModel.Recipe;
            EditorTable editorTable = this.groupDefinitionHelper.GetDefinition(viewNode, recipe);

            if (editorTable != null)
            {
                // AcceptChanges marks the freshly loaded row as unchanged, so only edits made
                // after this point show up as modified. EndInit then closes the BeginInit opened
                // in GetEditorTable.
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }

            return editorTable;
        }

        /// <summary>
        /// Applies a single-recipe property page. Nothing happens unless exactly one row was
        /// modified. ModifyDefinition searches the children of a parent node by name, so the parent
        /// node is fetched from FlatNodes by viewNode.ParentKey. A fresh dictionary is passed, so
        /// dummy names never carry over between calls.
        /// </summary>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            // The helper is built over the Name column, the same column GetEditorTable declares
            // and the view nodes carry as text.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            if (editorTableHelper != null && editorTableHelper.ModifiedRows.Count == 1)
            {
                this.groupDefinitionHelper.ModifyDefinition(
                    this.recipeSystemHelper.RecipeSystem.SystemRoot.FlatNodes[viewNode.ParentKey],
                    this.recipeSystemHelper.NewPdbRecipeSystem.Recipes,
                    editorTableHelper.ModifiedRows[0],
                    new Dictionary<string, RaldeRen.ProjectFileModel.Recipe>());
                // Resets all row states to unchanged after the write, so the applied edit is not
                // reported as modified again.
                editorTable.AcceptChanges();
            }
        }

        /// <summary>
        /// Builds the overview table with one row per recipe, in collection order, and finishes it
        /// the same way GetParameterForView does.
        /// </summary>
        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            EditorTable editorTable = this.groupDefinitionHelper.GetDefinitions(viewNode, this.recipeSystemHelper.NewPdbRecipeSystem.Recipes);

            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }

            return editorTable;
        }

        /// <summary>
        /// Applies a whole overview table. Deletes run first, then modifications, then adds. A name
        /// freed by a deleted or renamed row can then be taken by an added or renamed row in the
        /// same batch.
        /// Changing this order can make an add or rename collide with a recipe that is about to be
        /// removed.
        /// </summary>
        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");

            // Each deleted, modified or added row is matched to tree nodes by name under viewNode,
            // the overview's own node.
            this.groupDefinitionHelper.RemoveDefinitions(viewNode, this.recipeSystemHelper.NewPdbRecipeSystem.Recipes, editorTableHelper);
            this.groupDefinitionHelper.ModifyDefinitions(viewNode, this.recipeSystemHelper.NewPdbRecipeSystem.Recipes, editorTableHelper);
            this.groupDefinitionHelper.AddDefinitions(viewNode, this.recipeSystemHelper.NewPdbRecipeSystem.Recipes, editorTableHelper);
            // Row states are reset only after all three passes have run against the same
            // EditorTableHelper snapshot.
            editorTable.AcceptChanges();
        }

        #endregion

        #region Internal Class GroupDefinitionHelper
        /// <summary>
        /// Recipe-specific implementation of the generic definition helper. It maps Recipe objects
        /// to EditorTable rows and tree nodes and back, and keeps names, localized texts and
        /// text-system entries consistent across add, remove and rename.
        /// </summary>
        internal class GroupDefinitionHelper : GroupDefinitionHelper<RecipeSystemHelper, RaldeRen.ProjectFileModel.Recipe, RaldeRen.ProjectFileModel.RecipeCollection>
        {
            #region PRIVATE FIELDS

            /// <summary>
            /// Same system helper the outer class holds; every method here reaches the recipe
            /// system, resource texts and language system through it.
            /// </summary>
            private RecipeSystemHelper reciepSystemHelper;

            /// <summary>
            /// A Recipe that is never added to the collection. Its property values serve as the
            /// column defaults in GetEditorTable and as fallbacks in WriteInObject. GetEditorTable
            /// may give it a new RecipeFileStorageHandlerConfiguration, and later calls then reuse
            /// that object.
            /// </summary>
            private RaldeRen.ProjectFileModel.Recipe recipeTypeDefaultValues = new RaldeRen.ProjectFileModel.Recipe();

            #endregion

            #region INTERNAL CONSTRUCTORS

            internal GroupDefinitionHelper(RecipeSystemHelper reciepSystemHelper)
                : base(reciepSystemHelper)
            {
                this.reciepSystemHelper = reciepSystemHelper;
            }

            #endregion

            #region INTERNAL METHODS

            /// <summary>
            /// Returns a new table filled with one row per recipe in the collection. The table is
            /// still in BeginInit state; callers finish it.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode, RaldeRen.ProjectFileModel.RecipeCollection definitionParent)
            {
                EditorTable editorTable = this.GetEditorTable(viewNode);

                if (editorTable != null)
                {
                    foreach (RaldeRen.ProjectFileModel.Recipe pdbRecipe in definitionParent)
                    {
                        this.CreateNewDataRow(editorTable, pdbRecipe);
                    }
                }

                return editorTable;
            }

            /// <summary>
            /// Same as GetDefinitions but with one row for one recipe; a null recipe still produces
            /// a row, holding only column defaults.
            /// </summary>
            internal override EditorTable GetDefinition(Node viewNode, RaldeRen.ProjectFileModel.Recipe definition)
            {
                EditorTable editorTable = this.GetEditorTable(viewNode);

                if (editorTable != null)
                {
                    this.CreateNewDataRow(editorTable, definition);
                }

                return editorTable;
            }

            /// <summary>
            /// For each added row, a new Recipe is filled from the row and then added with
            /// withEvent true, so a node-added event is raised. The rename bookkeeping in
            /// WriteInObject runs only when the recipe's Parent is already set at that point.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, RaldeRen.ProjectFileModel.RecipeCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    RaldeRen.ProjectFileModel.Recipe pdbRecipe = new RaldeRen.ProjectFileModel.Recipe();
                    this.WriteInObject(pdbRecipe, dataRowInfo, null);
                    this.AddDefinition(viewNodeParent, definitionParent, pdbRecipe, true);
                }
            }

            /// <summary>
            /// Returns null and adds nothing when the collection is null. Otherwise a missing name
            /// is replaced by a default one, the recipe is added, a text node is created and a tree
            /// node is returned.
            /// </summary>
            internal override Node AddDefinition(Node viewNodeParent, RaldeRen.ProjectFileModel.RecipeCollection definitionParent, RaldeRen.ProjectFileModel.Recipe definition, bool withEvent)
            {
                if (definitionParent != null)
                {
                    // Null and empty names are treated alike; the default name is derived by
                    // GlobalFunctions from the existing collection and the localized "Recipe.New"
                    // prefix.
                    if (string.IsNullOrEmpty(definition.Name))
                    {
                        definition.Name = this.GetObjectDefaultName(definitionParent, reciepSystemHelper.ResTexts.GetText("Recipe.New"));
                    }

                    // The recipe joins the collection before the localized text, the text node and
                    // the view node are created from it.
                    definitionParent.Add(definition);

                    // This function can be called from 3 different places:
                    if (!withEvent && definition.Parent != null)
                    {
                        // 2 If an introduced item is copied, an event is raised, but only the corresponding viewnode is created and need to be added to the fixed texts.
                        GlobalFunctions.SetLocalizedText(
                            this.reciepSystemHelper.DeveloperLanguage,
                            definition.LocalizableName,
                            definition.Name,
                            true);
                    }
                    
                    // 1, 3 If the recipe is created by the user via the context menu or its properties.
                    reciepSystemHelper.AddRecipeTextNode(definition, true);
                    // withEvent is passed through, so OnAfterNodeAdded is raised only for callers
                    // that asked for it.
                    return this.AddViewNode(viewNodeParent, definition, withEvent);
                }

                // Reached only when definitionParent is null.
                return null;
            }

            /// <summary>
            /// Each deleted row is resolved to its tree node by name. When no node matches,
            /// RemoveDefinition receives null, returns false and the row is skipped without error.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeParent, RaldeRen.ProjectFileModel.RecipeCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                {
                    this.RemoveDefinition(GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfo.Name, true), definitionParent, true);
                }
            }

            /// <summary>
            /// The recipe is found by the node's text, which ModifyDefinition keeps equal to the
            /// recipe name. Its text node and localized texts are removed before it leaves the
            /// collection, while its item list is still reachable for
            /// GetRecipeItemLocalizableNames.
            /// </summary>
            internal override bool RemoveDefinition(Node viewNodeDelete, RaldeRen.ProjectFileModel.RecipeCollection definitionParent, bool withEvent)
            {
                if (viewNodeDelete != null && definitionParent != null)
                {
                    // A node whose text no longer matches any recipe name makes the lookup fail,
                    // and the method returns false without touching the tree.
                    RaldeRen.ProjectFileModel.Recipe pdbRecipeDelete = definitionParent.GetNamedElement(viewNodeDelete.Text) as RaldeRen.ProjectFileModel.Recipe;
                    if (pdbRecipeDelete != null)
                    {
                        reciepSystemHelper.RemoveRecipeTextNode(pdbRecipeDelete);
                        GlobalFunctions.RemoveLocalizedTexts(reciepSystemHelper.NewPdbLanguageSystem.Languages, this.GetRecipeItemLocalizableNames(pdbRecipeDelete));
                        definitionParent.Remove(pdbRecipeDelete);

                        if (withEvent)
                        {
                            // Raised before RemoveSubNode, so the node is still in SystemRoot when
                            // the event fires.
                            this.reciepSystemHelper.RecipeSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.RECIPE, viewNodeDelete.Key));
                        }

                        this.reciepSystemHelper.RecipeSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
                        return true;
                    }
                }

                // False when the node or collection is null or no recipe carries the node's text
                // as its name.
                return false;
            }

            /// <summary>
            /// One dictionary serves the whole batch. A recipe parked under a dummy name by one row
            /// can then be found by a later row whose OldName is that recipe's former name.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNodeParent, RaldeRen.ProjectFileModel.RecipeCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                Dictionary<string, RaldeRen.ProjectFileModel.Recipe> dummyNameDefintions = new Dictionary<string, RaldeRen.ProjectFileModel.Recipe>();
                foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    this.ModifyDefinition(viewNodeParent, definitionParent, dataRowInfoModified, dummyNameDefintions);
                }
            }

            /// <summary>
            /// Example swap of recipes A and B, when IsNameExisting lets both rows through. Row
            /// A→B: B exists, so B is stored under key "B" and renamed to a dummy name, then A is
            /// renamed to B. Row B→A: "B" is in the dictionary, so the parked recipe and its
            /// dummy-named node become the target, the entry is removed, and that recipe is renamed
            /// to A.
            /// </summary>
            internal override void ModifyDefinition(Node viewNodeParent, RaldeRen.ProjectFileModel.RecipeCollection definitionParent, DataRowInfoModified dataRowInfoModified, Dictionary<string, RaldeRen.ProjectFileModel.Recipe> dummyNameDefintions)
            {
                // A row whose old name no longer has a tree node is ignored.
                Node viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.OldName, true);
                if (viewNodeEdit == null)
                {
                    return;
                }

                Node viewNodeNewName = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.Name, true);
                // Stops when GlobalFunctions reports the requested name as taken by a node other
                // than the one being edited.
                if (GlobalFunctions.IsNameExisting(viewNodeNewName, viewNodeEdit, dataRowInfoModified))
                {
                    return;
                }

                RaldeRen.ProjectFileModel.Recipe pdbRecipeOriginal = null;
                if (viewNodeEdit != null)
                {
                    pdbRecipeOriginal = definitionParent.GetNamedElement(dataRowInfoModified.OldName) as RaldeRen.ProjectFileModel.Recipe;
                }

                RaldeRen.ProjectFileModel.Recipe pdbRecipeExistingNewName = null;
                if (viewNodeNewName != null)
                {
                    pdbRecipeExistingNewName = definitionParent.GetNamedElement(dataRowInfoModified.Name) as RaldeRen.ProjectFileModel.Recipe;
                }

                // Only real renames can collide; a row that keeps its name goes straight to the
                // final write.
                if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                {
                    // The old name may belong to a recipe already parked under a dummy name
                    // earlier in this batch. That recipe is then the real target, and its node is
                    // found by its current dummy name, not by OldName.
                    if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                    {
                        pdbRecipeOriginal = dummyNameDefintions[dataRowInfoModified.OldName];
                        viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, pdbRecipeOriginal.Name, true);
                        dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                    }
                    if (pdbRecipeExistingNewName != null)
                    {
                        // A dummy name must be applied to the item, whose name is in use.
                        dummyNameDefintions.Add(pdbRecipeExistingNewName.Name, pdbRecipeExistingNewName);
                        // The dictionary key is the name held before parking, since Add runs
                        // before the rename. The displaced recipe is written through WriteInObject
                        // with the dummy name and this row's values; its own row sets its final
                        // values when it is processed later in the batch.
                        this.ModifyDefinition(pdbRecipeExistingNewName, viewNodeNewName, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                    }
                }

                // Now that there is no name conflict, it can be modified.
                this.ModifyDefinition(pdbRecipeOriginal, viewNodeEdit, dataRowInfoModified, null);
            }

            #endregion

            #region PROTECTED METHODS

            /// <summary>
            /// Builds an empty table whose column defaults come from a fresh Recipe, so a row
            /// created in the editor starts with the same values a new recipe has. BeginInit is
            /// opened here and closed by the caller's EndInit once rows are loaded.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();
                editorTable.Configuration = this.GetConfiguration(viewNode);
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeNode";
                // The table allows new, edit, copy and delete, while the tree nodes from
                // CreateNewViewNode offer only copy and delete.
                editorTable.Functions = EditFunctions.NEW | EditFunctions.EDIT | EditFunctions.COPY | EditFunctions.DELETE;
                editorTable.Symbol = "RecipeRecipe";
                editorTable.Caption = reciepSystemHelper.ResTexts.GetText("Recipes.Caption");
                editorTable.CaptionItems = reciepSystemHelper.ResTexts.GetText("Recipe.Caption");
                // New rows from the editor are seeded on the Name column with the same
                // "Recipe.New" text that AddDefinition uses as its default-name prefix.
                editorTable.CreateAddRowService(reciepSystemHelper.ResTexts.GetText("Recipe.New"), "Name");
                // Rows are keyed by an auto-increment column rather than by Name, so a row keeps
                // its key while its name is edited.
                editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };
                editorTable.Columns.Add<string>("Name", string.Empty, true);
                editorTable.Columns.Add<string>("Comment", this.recipeTypeDefaultValues.Comment);
                editorTable.Columns.Add<bool>("Enabled", this.recipeTypeDefaultValues.Enabled);
                editorTable.Columns.Add<string>("VarRecipeNamePLC", this.recipeTypeDefaultValues.NameInPlcVariableFullName);
                editorTable.Columns.Add<string>("VarRecipeNameBuffer", this.recipeTypeDefaultValues.NameInBufferVariableFullName);

                // After the localized-text entries, a hidden ParamNames column holding a list is
                // added. Its column default is a single list instance, so the TableNewRow handler
                // gives every new row a list of its own.
                reciepSystemHelper.RecipeSystem.DBConnect.LocalizedTextsHelper.SetConfigurationEntries(editorTable, editorTable.Configuration, null);
                ((DataTable)editorTable).Columns.Add("ParamNames", typeof(List<TextAttachedParameterBase>)).DefaultValue = new List<TextAttachedParameterBase>();
                ((DataTable)editorTable).TableNewRow += (sender, e) => { e.Row["ParamNames"] = new List<TextAttachedParameterBase>(); };

                // When the default recipe has no file storage configuration of this type, a new
                // one is assigned to it, so every later table reads its file defaults from that
                // same object.
                RaldeRen.ProjectFileModel.RecipeFileStorageHandlerConfiguration recipeFileStorageHandlerConfiguration = this.recipeTypeDefaultValues.StorageHandlerConfiguration as RaldeRen.ProjectFileModel.RecipeFileStorageHandlerConfiguration;
                if (recipeFileStorageHandlerConfiguration == null)
                {
                    this.recipeTypeDefaultValues.StorageHandlerConfiguration = recipeFileStorageHandlerConfiguration = new RaldeRen.ProjectFileModel.RecipeFileStorageHandlerConfiguration();
                }

                // File-related defaults come from the storage configuration, not from the recipe
                // itself.
                editorTable.Columns.Add<string>("FileExtension", recipeFileStorageHandlerConfiguration.Extension);
                editorTable.Columns.Add<string>("FilePath", recipeFileStorageHandlerConfiguration.Directory);
                editorTable.Columns.Add<bool>("CryptEngine", recipeFileStorageHandlerConfiguration.Encrypt);
                editorTable.Columns.Add<bool>("SaveSubRecipes", this.recipeTypeDefaultValues.IncludeSubRecipesInFile);
                editorTable.Columns.Add<bool>("SaveChanges", this.recipeTypeDefaultValues.SaveRecipeValueChanges);
                editorTable.Columns.Add<string>("InitialRecipeName", this.recipeTypeDefaultValues.InitialRecipeName);
                editorTable.Columns.Add<string>("InitialRecipeDescription", this.recipeTypeDefaultValues.InitialRecipeDescription);
                editorTable.Columns.Add<bool>("SaveChangedValuesDirect", this.recipeTypeDefaultValues.SaveRecipeValuesOnChange);
                editorTable.Columns.Add<bool>("GetProcessValuesOnChange", this.recipeTypeDefaultValues.GetValuesFromProcessOnChange);
                editorTable.Columns.Add<bool>("WriteChangedValuesDirect", this.recipeTypeDefaultValues.SetRecipeValuesToProcessOnChange);
                editorTable.Columns.Add<bool>("LoadLastRecipeFileOnStartup", this.recipeTypeDefaultValues.LoadOnStartup);
                editorTable.Columns.Add<string>("VarRecipeName", this.recipeTypeDefaultValues.NameOnTriggerVariableFullName);
                editorTable.Columns.Add<string>("VarDescription", this.recipeTypeDefaultValues.DescriptionOnTriggerVariableFullName);
                editorTable.Columns.Add<string>("VarLoad", this.recipeTypeDefaultValues.LoadVariableFullName);
                editorTable.Columns.Add<string>("VarRead", this.recipeTypeDefaultValues.GetVariableFullName);
                editorTable.Columns.Add<string>("VarSave", this.recipeTypeDefaultValues.SaveVariableFullName);
                editorTable.Columns.Add<string>("VarWrite", this.recipeTypeDefaultValues.SetVariableFullName);
                editorTable.Columns.Add<string>("VarSend", this.recipeTypeDefaultValues.SendVariableFullName);
                return editorTable;
            }

            /// <summary>
            /// Describes how each column is shown. The third argument of each entry is a resource
            /// key resolved through ResTexts. Process-variable filters and invalid-input rules are
            /// built from the node's system and node types.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(this.reciepSystemHelper.ResTexts);

                // Hidden entries.
                configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");
                configurationDictionary.AddInvisibleConfigurationEntry("ParamNames", "Recipe.Parameter.TextParameters");

                // General ---------------------------------------------------
                ConfigurationEntry configurationEntry;
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Name", FieldType.TEXTFIELD, "Recipe.Parameter.Name");
                // Freezes the Name column for horizontal scrolling.
                configurationEntry.FrozenColumnIndex = 1;
                // Characters rejected in recipe names are chosen for the item file type and this
                // node's system and node types.
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.ITEM, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configurationDictionary.AddVisibleConfigurationEntry("Comment", FieldType.TEXTFIELD, "Recipe.Parameter.Comment");
                configurationDictionary.AddVisibleConfigurationEntry("Enabled", FieldType.CHECKBOX, "Recipe.Parameter.Enabled");
                // Each variable column gets its own item browser filter for the project type and
                // node, built with that entry's clipboard name.
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarRecipeNamePLC", FieldType.PROCESSVARIABLESELECTIONDIALOG, "Recipe.Parameter.VarRecipeNamePLC");
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(reciepSystemHelper.RecipeSystem.DBConnect.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.ITEMBROWSER, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarRecipeNameBuffer", FieldType.PROCESSVARIABLESELECTIONDIALOG, "Recipe.Parameter.VarRecipeNameBuffer");
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(reciepSystemHelper.RecipeSystem.DBConnect.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.ITEMBROWSER, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);

                // File Handling ---------------------------------------------
                configurationDictionary.AddVisibleConfigurationEntry("FileExtension", FieldType.TEXTFIELD, "Recipe.Parameter.FileExtension");
                configurationDictionary.AddVisibleConfigurationEntry("FilePath", FieldType.TEXTFIELD, "Recipe.Parameter.FilePath");
                configurationDictionary.AddVisibleConfigurationEntry("CryptEngine", FieldType.CHECKBOX, "Recipe.Parameter.CryptEngine");
                configurationDictionary.AddVisibleConfigurationEntry("SaveChanges", FieldType.CHECKBOX, "Recipe.Parameter.SaveChanges");
                configurationDictionary.AddVisibleConfigurationEntry("SaveSubRecipes", FieldType.CHECKBOX, "Recipe.Parameter.SaveSubRecipes");

                // Inital Setup ----------------------------------------------
                configurationDictionary.AddVisibleConfigurationEntry("InitialRecipeName", FieldType.TEXTFIELD, "Recipe.Parameter.InitialRecipeName");
                configurationDictionary.AddVisibleConfigurationEntry("InitialRecipeDescription", FieldType.TEXTFIELD, "Recipe.Parameter.InitialRecipeDescription");

                // Options ----------------------------------------------
                configurationDictionary.AddInvisibleConfigurationEntry("Options");
                // The four option checkboxes are registered as visible entries and then hidden one
                // by one; the order of the registrations and the numbering of the resource keys
                // differ.
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("WriteChangedValuesDirect", FieldType.CHECKBOX, "Recipe.Parameter.Options.0");
                configurationEntry.Visible = false;
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("SaveChangedValuesDirect", FieldType.CHECKBOX, "Recipe.Parameter.Options.1");
                configurationEntry.Visible = false;
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("GetProcessValuesOnChange", FieldType.CHECKBOX, "Recipe.Parameter.Options.4");
                configurationEntry.Visible = false;
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("LoadLastRecipeFileOnStartup", FieldType.CHECKBOX, "Recipe.Parameter.Options.3");
                configurationEntry.Visible = false;

                // Optional variables ----------------------------------------
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarRecipeName", FieldType.TRIGGER, "Recipe.Parameter.VarRecipeName");
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(reciepSystemHelper.RecipeSystem.DBConnect.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.ITEMBROWSER, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarDescription", FieldType.PROCESSVARIABLESELECTIONDIALOG, "Recipe.Parameter.VarDescription");
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(reciepSystemHelper.RecipeSystem.DBConnect.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.ITEMBROWSER, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarLoad", FieldType.TRIGGER, "Recipe.Parameter.VarLoad");
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(reciepSystemHelper.RecipeSystem.DBConnect.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.ITEMBROWSER, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarRead", FieldType.TRIGGER, "Recipe.Parameter.VarRead");
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(reciepSystemHelper.RecipeSystem.DBConnect.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.ITEMBROWSER, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarSave", FieldType.TRIGGER, "Recipe.Parameter.VarSave");
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(reciepSystemHelper.RecipeSystem.DBConnect.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.ITEMBROWSER, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarWrite", FieldType.TRIGGER, "Recipe.Parameter.VarWrite");
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(reciepSystemHelper.RecipeSystem.DBConnect.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.ITEMBROWSER, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarSend", FieldType.TRIGGER, "Recipe.Parameter.VarSend");
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(reciepSystemHelper.RecipeSystem.DBConnect.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.ITEMBROWSER, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                // The dictionary is assigned to the table's Configuration before any column is
                // added.
                return configurationDictionary;
            }

            /// <summary>
            /// Creates the node, attaches it to SystemRoot and raises OnAfterNodeAdded with the
            /// node's own system type only when withEvent is true.
            /// </summary>
            internal override Node AddViewNode(Node viewNodeParent, RaldeRen.ProjectFileModel.Recipe definition, bool withEvent)
            {
                Node viewNodeNew = this.CreateNewViewNode(viewNodeParent, definition);
                this.reciepSystemHelper.RecipeSystem.SystemRoot.AddSubNode(viewNodeNew);
                if (withEvent)
                {
                    this.reciepSystemHelper.RecipeSystem.OnAfterNodeAdded(new NodeEventArgs(viewNodeNew.SystemType, viewNodeNew.Key));
                }

                return viewNodeNew;
            }

            /// <summary>
            /// Builds the tree node for a recipe: text and the Name parameter are the recipe name,
            /// the parent key links it under viewNodeParent, which must be non-null. The key takes
            /// the next counter value; the first call gives "Recipe0".
            /// </summary>
            internal override Node CreateNewViewNode(Node viewNodeParent, RaldeRen.ProjectFileModel.Recipe definition)
            {
                Node viewNodeDummyParent = new Node(
                    this.reciepSystemHelper.RecipeSystem.SystemType,
                    NodeTypes.RecipeDefinition,
                    definition.Name,
                    "Recipe" + (RecipeHelper.keyIndexForViewNode++).ToString(),
                    viewNodeParent.Key)
                {
                    Symbol = "RecipeSystem closed",
                    SymbolSelected = "RecipeSystem open",
                    Functions = EditFunctions.COPY | EditFunctions.DELETE,
                    DBParameters =
                    {
                        { "Name", new DBParameter(definition.Name) },
                        { "HierarchicalItemKey", new DBParameter(definition.GetHierarchicalItemKey()) },
                    },
                };
                
                // ApplyChanges is called once the properties and DB parameters are set, before the
                // node is returned.
                viewNodeDummyParent.ApplyChanges();

                return viewNodeDummyParent;
            }

            /// <summary>
            /// The row is filled before Rows.Add, so the table records it already holding the
            /// recipe's values.
            /// </summary>
            internal override void CreateNewDataRow(EditorTable editorTable, RaldeRen.ProjectFileModel.Recipe definition)
            {
                DataRow dataRow = editorTable.NewRow();
                this.WriteInDataRow(definition, dataRow);
                editorTable.Rows.Add(dataRow);
            }

            /// <summary>
            /// Copies a recipe into a row and does nothing when either is null. Reading can also
            /// change the model: a recipe without a RecipeFileStorageHandlerConfiguration receives
            /// a new one before its values are written to the row.
            /// </summary>
            internal override void WriteInDataRow(RaldeRen.ProjectFileModel.Recipe definition, DataRow dataRow)
            {
                if (definition != null && dataRow != null)
                {
                    dataRow["Name"] = definition.Name;
                    dataRow["Comment"] = definition.Comment;
                    dataRow["Enabled"] = definition.Enabled;
                    dataRow["VarRecipeNamePLC"] = definition.NameInPlcVariableFullName;
                    dataRow["VarRecipeNameBuffer"] = definition.NameInBufferVariableFullName;
                    // Fills the row's localized-text columns for the recipe's LocalizableName from
                    // the project languages.
                    GlobalFunctions.SetDataRowTexts(
                        dataRow,
                        this.reciepSystemHelper.RecipeSystem.DBConnect.TextsLanguages,
                        this.reciepSystemHelper.RecipeSystem.DBConnect.LocalizedTextsHelper,
                        this.reciepSystemHelper.RecipeSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem,
                        definition.LocalizableName);
                    RaldeRen.ProjectFileModel.RecipeFileStorageHandlerConfiguration recipeFileStorageHandlerConfiguration =
                        definition.StorageHandlerConfiguration as RaldeRen.ProjectFileModel.RecipeFileStorageHandlerConfiguration;

                    if (recipeFileStorageHandlerConfiguration == null)
                    {
                        recipeFileStorageHandlerConfiguration = new RaldeRen.ProjectFileModel.RecipeFileStorageHandlerConfiguration();

                        // A static file configuration is carried over field by field (directory,
                        // extension, default filename, maximum file count); Encrypt keeps the new
                        // configuration's own value.
                        if (definition.StorageHandlerConfiguration is RaldeRen.ProjectFileModel.StaticFileStorageHandlerConfiguration staticFileStorageHandlerConfiguration)
                        {
                            recipeFileStorageHandlerConfiguration.Directory = staticFileStorageHandlerConfiguration.Directory;
                            recipeFileStorageHandlerConfiguration.Extension = staticFileStorageHandlerConfiguration.Extension;
                            recipeFileStorageHandlerConfiguration.DefaultFilename = staticFileStorageHandlerConfiguration.DefaultFilename;
                            recipeFileStorageHandlerConfiguration.MaximumFileCount = staticFileStorageHandlerConfiguration.MaximumFileCount;
                        }

                        // The recipe keeps the new configuration, so the next read and
                        // WriteInObject find the expected type.
                        definition.StorageHandlerConfiguration = recipeFileStorageHandlerConfiguration;
                    }

                    dataRow["FileExtension"] = recipeFileStorageHandlerConfiguration.Extension;
                    dataRow["FilePath"] = recipeFileStorageHandlerConfiguration.Directory;
                    dataRow["CryptEngine"] = recipeFileStorageHandlerConfiguration.Encrypt;
                    dataRow["SaveChanges"] = definition.SaveRecipeValueChanges;
                    dataRow["SaveSubRecipes"] = definition.IncludeSubRecipesInFile;
                    dataRow["InitialRecipeName"] = definition.InitialRecipeName;
                    dataRow["InitialRecipeDescription"] = definition.InitialRecipeDescription;
                    dataRow["WriteChangedValuesDirect"] = definition.SetRecipeValuesToProcessOnChange;
                    dataRow["SaveChangedValuesDirect"] = definition.SaveRecipeValuesOnChange;
                    dataRow["GetProcessValuesOnChange"] = definition.GetValuesFromProcessOnChange;
                    dataRow["LoadLastRecipeFileOnStartup"] = definition.LoadOnStartup;
                    dataRow["VarRecipeName"] = definition.NameOnTriggerVariableFullName;
                    dataRow["VarDescription"] = definition.DescriptionOnTriggerVariableFullName;
                    dataRow["VarLoad"] = definition.LoadVariableFullName;
                    dataRow["VarSave"] = definition.SaveVariableFullName;
                    dataRow["VarRead"] = definition.GetVariableFullName;
                    dataRow["VarWrite"] = definition.SetVariableFullName;
                    dataRow["VarSend"] = definition.SendVariableFullName;
                    // The attached parameters are converted into the list type the ParamNames
                    // column holds.
                    dataRow["ParamNames"] = AttachedParameterHelper.GetTextAttachedParameters(definition.AttachedParameters);
                }
            }

            /// <summary>
            /// Writes a row into a recipe. The name changes in two cases: a dummyName is given, or
            /// the row's name differs from the recipe's. In both cases the old keys and item
            /// localizable names are captured first, while the recipe still has its old name, so
            /// they can be renamed after all values are written.
            /// </summary>
            internal override void WriteInObject(RaldeRen.ProjectFileModel.Recipe definition, DataRowInfo dataRowInfo, object dummyName)
            {
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    string newName = null;
                    string oldName = null;
                    string itemKey = null;
                    string oldLocalizableName = null;
                    Dictionary<RaldeRen.ProjectFileModel.RecipeItem, string> oldVariableLocalizableNames = null;
                    if (dummyName != null)
                    {
                        // Dummy branch: the row's Name is ignored, and the recipe takes the dummy
                        // name instead.
                        itemKey = definition.GetHierarchicalItemKey();
                        oldLocalizableName = definition.LocalizableName;
                        oldVariableLocalizableNames = this.GetRecipeOldItemLocalizableNames(definition);
                        newName = definition.Name;
                        oldName = (string)dummyName;
                        definition.Name = (string)dummyName;
                    }
                    else if (definition.Name != (string)dataRowInfo.GetValue("Name", this.recipeTypeDefaultValues.Name))
                    {
                        // Despite the names, newName holds the name before this write and oldName
                        // the name being written; ChangeRecipeClassReferences receives them in
                        // that order.
                        newName = definition.Name;
                        oldName = dataRowInfo.Name;
                        itemKey = definition.GetHierarchicalItemKey();
                        oldLocalizableName = definition.LocalizableName;
                        oldVariableLocalizableNames = this.GetRecipeOldItemLocalizableNames(definition);
                        definition.Name = (string)dataRowInfo.GetValue("Name", string.Empty);
                    }

                    // Each remaining property is taken from the row; the second argument to
                    // GetValue is the matching fresh-recipe value.
                    definition.Comment = (string)dataRowInfo.GetValue("Comment", this.recipeTypeDefaultValues.Comment);
                    definition.Enabled = (bool)dataRowInfo.GetValue("Enabled", this.recipeTypeDefaultValues.Enabled);
                    definition.NameInPlcVariableFullName = (string)dataRowInfo.GetValue("VarRecipeNamePLC", this.recipeTypeDefaultValues.NameInPlcVariableFullName);
                    definition.NameInBufferVariableFullName = (string)dataRowInfo.GetValue("VarRecipeNameBuffer", this.recipeTypeDefaultValues.NameInBufferVariableFullName);

                    RaldeRen.ProjectFileModel.RecipeFileStorageHandlerConfiguration recipeFileStorageHandlerConfiguration =
                        definition.StorageHandlerConfiguration as RaldeRen.ProjectFileModel.RecipeFileStorageHandlerConfiguration;
                    // A recipe without a file storage configuration of this type gets a new one,
                    // so the file fields below always have a target.
                    if (recipeFileStorageHandlerConfiguration == null)
                    {
                        definition.StorageHandlerConfiguration = recipeFileStorageHandlerConfiguration = new RaldeRen.ProjectFileModel.RecipeFileStorageHandlerConfiguration();
                    }

                    // Unlike the other fields, the file settings fall back to the configuration's
                    // current values, not to defaults.
                    recipeFileStorageHandlerConfiguration.Extension = (string)dataRowInfo.GetValue("FileExtension", recipeFileStorageHandlerConfiguration.Extension);
                    recipeFileStorageHandlerConfiguration.Directory = (string)dataRowInfo.GetValue("FilePath", recipeFileStorageHandlerConfiguration.Directory);
                    recipeFileStorageHandlerConfiguration.Encrypt = (bool)dataRowInfo.GetValue("CryptEngine", recipeFileStorageHandlerConfiguration.Encrypt);
                    definition.SaveRecipeValueChanges = (bool)dataRowInfo.GetValue("SaveChanges", this.recipeTypeDefaultValues.SaveRecipeValueChanges);
                    definition.IncludeSubRecipesInFile = (bool)dataRowInfo.GetValue("SaveSubRecipes", this.recipeTypeDefaultValues.IncludeSubRecipesInFile);
                    definition.InitialRecipeName = (string)dataRowInfo.GetValue("InitialRecipeName", this.recipeTypeDefaultValues.InitialRecipeName);
                    definition.InitialRecipeDescription = (string)dataRowInfo.GetValue("InitialRecipeDescription", this.recipeTypeDefaultValues.InitialRecipeDescription);
                    definition.SetRecipeValuesToProcessOnChange = (bool)dataRowInfo.GetValue("WriteChangedValuesDirect", this.recipeTypeDefaultValues.SetRecipeValuesToProcessOnChange);
                    definition.SaveRecipeValuesOnChange = (bool)dataRowInfo.GetValue("SaveChangedValuesDirect", this.recipeTypeDefaultValues.SaveRecipeValuesOnChange);
                    definition.GetValuesFromProcessOnChange = (bool)dataRowInfo.GetValue("GetProcessValuesOnChange", this.recipeTypeDefaultValues.GetValuesFromProcessOnChange);
                    definition.LoadOnStartup = (bool)dataRowInfo.GetValue("LoadLastRecipeFileOnStartup", this.recipeTypeDefaultValues.LoadOnStartup);
                    definition.NameOnTriggerVariableFullName = (string)dataRowInfo.GetValue("VarRecipeName", this.recipeTypeDefaultValues.NameOnTriggerVariableFullName);
                    definition.DescriptionOnTriggerVariableFullName = (string)dataRowInfo.GetValue("VarDescription", this.recipeTypeDefaultValues.DescriptionOnTriggerVariableFullName);
                    definition.LoadVariableFullName = (string)dataRowInfo.GetValue("VarLoad", this.recipeTypeDefaultValues.LoadVariableFullName);
                    definition.SaveVariableFullName = (string)dataRowInfo.GetValue("VarSave", this.recipeTypeDefaultValues.SaveVariableFullName);
                    definition.GetVariableFullName = (string)dataRowInfo.GetValue("VarRead", this.recipeTypeDefaultValues.GetVariableFullName);
                    definition.SetVariableFullName = (string)dataRowInfo.GetValue("VarWrite", this.recipeTypeDefaultValues.SetVariableFullName);
                    definition.SendVariableFullName = (string)dataRowInfo.GetValue("VarSend", this.recipeTypeDefaultValues.SendVariableFullName);

                    // Rename bookkeeping runs only when a name change was captured above and the
                    // recipe has a Parent; otherwise the language keys are left as they are.
                    if (definition.Parent != null && oldLocalizableName != null)
                    {
                        // A rename event has occurred.
                        GlobalFunctions.RenameLanguageKeys(this.reciepSystemHelper.NewPdbLanguageSystem.Languages, oldLocalizableName, definition.LocalizableName);
                        this.SetRecipeNewItemLocalizableNames(definition, oldVariableLocalizableNames);
                        // The new name is passed both as the item name and as the view node text.
                        this.RenameRecipeInTextSystem(itemKey, definition.GetHierarchicalItemKey(), definition.Name, definition.Name);
                    }

                    // Texts are written after any key rename, so they land under the recipe's
                    // current LocalizableName.
                    GlobalFunctions.SetDefinitionTexts(
                        this.reciepSystemHelper.RecipeSystem.DBConnect.TextsLanguages,
                        this.reciepSystemHelper.RecipeSystem.DBConnect.LocalizedTextsHelper,
                        this.reciepSystemHelper.RecipeSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem,
                        definition.LocalizableName,
                        dataRowInfo.DataRow);
                    // A row without a ParamNames list passes null on to SetTextAttachedParameters.
                    AttachedParameterHelper.SetTextAttachedParameters(dataRowInfo.GetValue("ParamNames", null) as List<TextAttachedParameterBase>, definition.AttachedParameters);

                    // Called on every write; when the name is unchanged both arguments are null.
                    this.reciepSystemHelper.RecipeSystem.ChangeRecipeClassReferences(newName, oldName);
                }
            }

            /// <summary>
            /// Default names come from the shared GlobalFunctions rule applied to this collection.
            /// </summary>
            internal override string GetObjectDefaultName(RaldeRen.ProjectFileModel.RecipeCollection definitionParent, string defaultPrefix)
            {
                return GlobalFunctions.GetObjectDefaultName(definitionParent, defaultPrefix);
            }

            #endregion

            #region PRIVATE METHODS

            /// <summary>
            /// Maps each recipe item object to its localizable name, taken before a rename so
            /// SetRecipeNewItemLocalizableNames can move the language keys afterwards. A null
            /// recipe gives an empty map.
            /// </summary>
            private Dictionary<RaldeRen.ProjectFileModel.RecipeItem, string> GetRecipeOldItemLocalizableNames(RaldeRen.ProjectFileModel.Recipe definition)
            {
                Dictionary<RaldeRen.ProjectFileModel.RecipeItem, string> oldVariableLocalizableNames = new Dictionary<RaldeRen.ProjectFileModel.RecipeItem, string>();
                if (definition != null)
                {
                    foreach (RaldeRen.ProjectFileModel.RecipeItem recipeItem in definition.Items)
                    {
                        oldVariableLocalizableNames.Add(recipeItem, recipeItem.LocalizableName);
                    }
                }

                return oldVariableLocalizableNames;
            }

            /// <summary>
            /// For each item still present, renames its language keys from the captured name to its
            /// current LocalizableName; items missing from the map are skipped.
            /// </summary>
            private void SetRecipeNewItemLocalizableNames(RaldeRen.ProjectFileModel.Recipe definition, Dictionary<RaldeRen.ProjectFileModel.RecipeItem, string> oldVariableLocalizableNames)
            {
                if (definition != null && oldVariableLocalizableNames != null)
                {
                    foreach (RaldeRen.ProjectFileModel.RecipeItem recipeItem in definition.Items)
                    {
                        if (oldVariableLocalizableNames.ContainsKey(recipeItem))
                        {
                            GlobalFunctions.RenameLanguageKeys(this.reciepSystemHelper.NewPdbLanguageSystem.Languages, oldVariableLocalizableNames[recipeItem], recipeItem.LocalizableName);
                        }
                    }
                }
            }

            /// <summary>
            /// Passes the old and new hierarchical keys to the language system's text group helper,
            /// which renames the matching text-system node.
            /// </summary>
            private void RenameRecipeInTextSystem(string oldHierarchicalItemKey, string newHierarchicalItemKey, string newItemName, string newViewNodeText)
            {
                // Also rename the corresponding item in the text system.
                reciepSystemHelper.RecipeSystem.DBConnect.GetLanguageSystemHelper().TextGroupHelper.groupDefinitionHelper.RenameSystemViewNode(oldHierarchicalItemKey, newHierarchicalItemKey, newItemName, newViewNodeText);
            }

            /// <summary>
            /// The recipe's own localizable name comes first, followed by one entry per item;
            /// RemoveDefinition removes texts for all of them.
            /// </summary>
            private List<string> GetRecipeItemLocalizableNames(RaldeRen.ProjectFileModel.Recipe definition)
            {
                List<string> localizableNames = new List<string>();
                if (definition != null)
                {
                    localizableNames.Add(definition.LocalizableName);
                    foreach (RaldeRen.ProjectFileModel.RecipeItem rivisionItem in definition.Items)
                    {
                        localizableNames.Add(rivisionItem.LocalizableName);
                    }
                }

                return localizableNames;
            }

            /// <summary>
            /// Final step of a rename or edit: writes the row, then syncs the node's text and DB
            /// parameters to the recipe. The node text must follow the name, because
            /// RemoveDefinition and FindViewNodeByName locate recipes by it. Both the recipe and
            /// the node are dereferenced without checks.
            /// </summary>
            private void ModifyDefinition(RaldeRen.ProjectFileModel.Recipe newPdbRecipe, Node viewNodeEdit, DataRowInfoModified dataRowInfoModified, object dummyName)
            {
                this.WriteInObject(newPdbRecipe, dataRowInfoModified, dummyName);

                viewNodeEdit.Text = newPdbRecipe.Name;
                viewNodeEdit.DBParameters["Name"] = new DBParameter(newPdbRecipe.Name);
                viewNodeEdit.DBParameters["HierarchicalItemKey"] = new DBParameter(newPdbRecipe.GetHierarchicalItemKey());
                viewNodeEdit.ApplyChanges();

                // The updated event is raised with SystemTypes.RECIPE, while AddViewNode uses the
                // node's own system type.
                this.reciepSystemHelper.RecipeSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.RECIPE, viewNodeEdit.Key));
            }

            #endregion
        }

        #endregion
    }
}
