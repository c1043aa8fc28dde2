/*
 * Connects a tree of view nodes and tabular editor grids to the recipe table of a project
 * database, and keeps each recipe row, its group-index row and its text-index row in step.
 * RecipeHelper receives the view's calls and hands them to the nested GroupDefinitionHelper, which
 * reads rows into an EditorTable for display and writes edited rows back. Data goes from the
 * recipe table through WriteInDataRow into grid rows. It returns through the added, deleted and
 * modified row lists of EditorTableHelper into WriteInObject. Each view node carries its recipe
 * row in a "ModelDefinition" parameter, and tree changes are reported through the recipe system's
 * node events.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.PDB.Collections;
using MelveLor.Development;
using MelveLor.Development.Helper;

namespace MelveLor.PDB.Access.Systems.Recipe.Helper.Recipe
{
    /// <summary>
    /// Adapts the recipe system to the GroupsHelper base by forwarding each tree and grid request
    /// to a GroupDefinitionHelper built for the same system helper.
    /// </summary>
    internal class RecipeHelper : GroupsHelper<RecipeSystemHelper>
    {
        #region Fields (2)

        /// <summary>
        /// Typed reference to the system helper, used to reach the recipe system, its project
        /// engine and the flat node index of the system root.
        /// </summary>
        private readonly RecipeSystemHelper recipeSystemHelper;
        /// <summary>
        /// Does the actual reading and writing of recipe rows; built once per RecipeHelper and
        /// shared by all of its methods.
        /// </summary>
        private readonly GroupDefinitionHelper definitionHelper;

        #endregion Fields 

        #region Constructors (1)

        /// <summary>
        /// The system helper is stored in the field before the nested helper is built, because the
        /// nested helper is constructed from that field and reads the project tables through it in
        /// its own constructor.
        /// </summary>
        public RecipeHelper(RecipeSystemHelper systemHelper)
            : base(systemHelper)
        {
            this.recipeSystemHelper = systemHelper;
            this.definitionHelper = new GroupDefinitionHelper(this.recipeSystemHelper);
        }

        #endregion Constructors 

        #region Methods (7)

        // Internal Methods (7) 

        internal override void Initialize(Node viewNodeParent)
        {
            // Builds one child view node per recipe row under the given parent, without raising
            // node-added events.
            this.definitionHelper.Initialize(viewNodeParent);
        }

        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            // Passing false suppresses the node-added event; the new recipe gets a generated,
            // unused default name.
            return this.definitionHelper.AddDefinition(viewNodeParent, false);
        }

        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            // Returns false when the node carries no recipe row; otherwise the row is deleted and
            // the node removed without the before-delete event.
            return this.definitionHelper.RemoveDefinition(viewNodeDelete, false);
        }

        /// <summary>
        /// Returns a one-row grid for the recipe behind viewNode, or null when the node has no
        /// recipe.
        /// </summary>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            EditorTable result = this.definitionHelper.GetDefinition(viewNode);
            if (result != null)
            {
                result.ParentNode = viewNode;
                // AcceptChanges marks the freshly filled row as unchanged, so a later
                // EditorTableHelper reports only the user's edits as modified; EndInit closes the
                // BeginInit done when GetEditorTable created the table.
                result.AcceptChanges();
                result.EndInit();
                return result;
            }
            return null;
        }

        /// <summary>
        /// Writes the single edited recipe back from a parameter grid. SetPlugInFlagsToOptions runs
        /// first, then only the first modified row is applied, so the grid must hold at least one
        /// modified row. The rows are classified with "Name" as the key column. AcceptChanges
        /// afterwards resets the row states so the same edits are not reported again on the next
        /// call.
        /// </summary>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            this.recipeSystemHelper.RecipeSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            // The recipe's parent node is taken from the system root's flat node index by
            // ParentKey; the nested ModifyDefinition then searches under that parent for the node
            // to refresh.
            this.definitionHelper.ModifyDefinition(
                this.recipeSystemHelper.RecipeSystem.SystemRoot.FlatNodes[viewNode.ParentKey],
                editorTableHelper.ModifiedRows[0]
            );
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Returns a grid with one row per recipe not in the Deleted state, for the group view
        /// under viewNode, or null if the nested helper returns null.
        /// </summary>
        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            EditorTable result = this.definitionHelper.GetDefinitions(viewNode);
            if (result != null)
            {
                result.ParentNode = viewNode;
                // Same baseline reset as in GetParameterForView, so the loaded rows are the
                // unchanged state that SetGroupsFromView later compares against.
                result.AcceptChanges();
                result.EndInit();
                return result;
            }
            return null;
        }

        /// <summary>
        /// Applies all grid edits for the group view in three passes. Deleted rows remove their
        /// recipes and nodes, added rows create new recipes and nodes, and modified rows update
        /// existing ones. Each pass raises node events. One EditorTableHelper is built so all three
        /// passes see the same classification of rows. AcceptChanges at the end makes the current
        /// table the new baseline.
        /// </summary>
        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            this.recipeSystemHelper.RecipeSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            this.definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
            editorTable.AcceptChanges();
        }

        #endregion Methods 

        #region Nested Classes (1)

        /// <summary>
        /// Reads and writes recipe rows for the view. Each recipe has three linked rows: the recipe
        /// row, a group-index row under the recipe group parent, and a text-index row named "Rec"
        /// plus the recipe name. Grid tables are built by GetEditorTable and GetConfiguration and
        /// filled by WriteInDataRow. Edits come back through WriteInObject.
        /// </summary>
        private class GroupDefinitionHelper : MelveLor.PDB.Access.Systems.GroupDefinitionHelper<
            RecipeSystemHelper,
            Row<TrcpRecipeColumns>
        >
        {
            #region Fields (8)

            /// <summary>
            /// Same system helper as the outer class, kept typed for access to resource texts, the
            /// recipe system and its project engine.
            /// </summary>
            private readonly RecipeSystemHelper recipeSystemHelper;
            /// <summary>
            /// Recipe table of the project database; each grid row and each view node corresponds
            /// to one row here.
            /// </summary>
            private readonly TrcpRecipe trcpRecipeAll;
            /// <summary>
            /// Resource text used as the base of generated recipe names and handed to the grid's
            /// add-row service.
            /// </summary>
            private readonly string definitionDefaultPrefix;
            /// <summary>
            /// Group-index table; CreateRecipe adds one row per new recipe here and links it under
            /// the recipe group parent.
            /// </summary>
            private readonly TidxGroups tidxGroupsAll;
            /// <summary>
            /// Text-index table; CreateRecipe adds one row per new recipe here.
            /// </summary>
            private readonly TidxTexts tidxTextsAll;

            /// <summary>
            /// ID of the group row that new recipe group rows are attached to; it stays -1 when the
            /// constructor finds no matching group row.
            /// </summary>
            private readonly int recipeTidxGroupParentID = -1;

            /// <summary>
            /// Maps between view nodes and the recipe rows stored on them, in both directions.
            /// </summary>
            private readonly DefinitionViewNodeHelper<Row<TrcpRecipeColumns>> definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TrcpRecipeColumns>>();
            /// <summary>
            /// Used for the required editor columns, for new editor rows and for linking an editor
            /// row to its recipe.
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TrcpRecipeColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TrcpRecipeColumns>>();

            #endregion Fields 

            #region Constructors (1)

            /// <summary>
            /// The three tables must be fetched before GetRecipeTextGroupParentID runs, because
            /// that method scans tidxGroupsAll.
            /// </summary>
            public GroupDefinitionHelper(RecipeSystemHelper systemHelper) : base(systemHelper)
            {
                this.recipeSystemHelper = systemHelper;
                this.trcpRecipeAll = recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TrcpRecipe>();
                this.tidxGroupsAll = recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxGroups>();
                this.tidxTextsAll = recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxTexts>();
                this.recipeTidxGroupParentID = this.GetRecipeTextGroupParentID();
                // The prefix is set last; GetEditorTable and AddDefinition read it later.
                definitionDefaultPrefix = recipeSystemHelper.ResTexts.GetText("Recipe.New");
            }

            #endregion Constructors 

            #region Methods (24)

            // Internal Methods (17) 

            internal override void Initialize(Node viewNode)
            {
                // One view node per row of the recipe table, created without node-added events.
                foreach(Row<TrcpRecipeColumns> recipe in this.trcpRecipeAll.Rows)
                {
                    AddViewNode(viewNode, recipe, false);
                }
            }

            internal override EditorTable GetDefinitions(Node viewNode)
            {
                // Starts from an empty grid schema; CreateNewDataRow skips rows in the Deleted
                // state, so the grid can hold fewer rows than the recipe table.
                EditorTable editorTable = this.GetEditorTable(viewNode);
                if (editorTable != null && this.trcpRecipeAll != null)
                {
                    foreach (Row<TrcpRecipeColumns> recipe in this.trcpRecipeAll.Rows)
                    {
                        this.CreateNewDataRow(editorTable, recipe);
                    }
                }
                // The plug-in flag and source-project steps run even when no recipe rows were
                // added.
                this.recipeSystemHelper.RecipeSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
                this.recipeSystemHelper.RecipeSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
                return editorTable;
            }

            /// <summary>
            /// Builds a one-row grid for the recipe stored on viewNode. When the node has no
            /// recipe, editorTable stays null, the plug-in helper calls still run, and null is
            /// returned.
            /// </summary>
            internal override EditorTable GetDefinition(Node viewNode)
            {
                EditorTable editorTable = null;
                Row<TrcpRecipeColumns> recipe = this.definitionViewNodeHelper.GetDefinition(viewNode);
                if (recipe != null)
                {
                    editorTable = this.GetEditorTable(viewNode);
                    this.CreateNewDataRow(editorTable, recipe);
                }
                this.recipeSystemHelper.RecipeSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
                this.recipeSystemHelper.RecipeSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
                return editorTable;
            }

            /// <summary>
            /// For each added grid row, creates the recipe with its group and text rows, copies the
            /// grid values into it, and adds a view node with the node-added event.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    Row<TrcpRecipeColumns> recipe = this.CreateRecipe(dataRowInfo.DataRow, dataRowInfo.Name);
                    this.WriteInObject(recipe, dataRowInfo, null);
                    this.AddViewNode(viewNodeParent, recipe, true);
                }
            }

            /// <summary>
            /// Creates a recipe with default values from the tree. A temporary grid supplies the
            /// column defaults, and a new row with a unique default name is added to it. The recipe
            /// is then created from that row. Example: with prefix "New" and existing names "new1"
            /// and "new2", the new recipe is called "New3".
            /// </summary>
            internal override Node AddDefinition(Node viewNodeParent, bool withEvent)
            {
                // The temporary grid is disposed when the block ends; the recipe row and the view
                // node outlive it.
                using (EditorTable editorTable = this.GetEditorTable(viewNodeParent))
                {
                    if (editorTable != null)
                    {
                        string recipeName = this.GetObjectDefaultName(viewNodeParent, this.definitionDefaultPrefix);
                        Row<TrcpRecipeColumns> recipe = this.CreateRecipe(this.definitionDataRowInfoHelper.AddNewDataRow(editorTable, "Name", recipeName), recipeName);
                        // The helper sees the single new row as the only added row, so
                        // AddedRows[0] is the row just created.
                        EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
                        // WriteInObject copies the grid defaults, such as the default FilePath,
                        // into the new recipe row.
                        WriteInObject(recipe, editorTableHelper.AddedRows[0], string.Empty);
                        return AddViewNode(viewNodeParent, recipe, withEvent);
                    }
                }
                return null;
            }

            /// <summary>
            /// Maps the deleted grid rows to their recipes and nodes under viewNodeParent, then
            /// deletes each recipe and node with events.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                Dictionary<Row<TrcpRecipeColumns>, Node> definitionNodeList = this.definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.DeletedRows);
                foreach (Row<TrcpRecipeColumns> item in definitionNodeList.Keys)
                {
                    this.RemoveRecipe(definitionNodeList[item], item, true);
                }
            }

            /// <summary>
            /// Returns false without any change when the node carries no recipe.
            /// </summary>
            internal override bool RemoveDefinition(Node viewNodeDelete, bool withEvent)
            {
                Row<TrcpRecipeColumns> recipeToDelete = this.definitionViewNodeHelper.GetDefinition(viewNodeDelete);
                return recipeToDelete != null ? this.RemoveRecipe(viewNodeDelete, recipeToDelete, withEvent) : false;
            }

            /// <summary>
            /// The node map is built once for all modified rows; ConvertAll only widens each
            /// DataRowInfoModified to DataRowInfo for the lookup. A modified row whose recipe has
            /// no node in the map still has its values written back, but no node is refreshed.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                Dictionary<Row<TrcpRecipeColumns>, Node> definitionNodeList = this.definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.ModifiedRows.ConvertAll<DataRowInfo>(x => x));
                foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    // The recipe is read from the grid row's ModelDefinition column. A null row
                    // info yields null through the null-conditional, and the private
                    // ModifyDefinition then does nothing.
                    Row<TrcpRecipeColumns> recipe = (Row<TrcpRecipeColumns>)dataRowInfoModified?.DataRow["ModelDefinition"];
                    ModifyDefinition(dataRowInfoModified, recipe, recipe != null && definitionNodeList.ContainsKey(recipe) ? definitionNodeList[recipe] : null);
                }
            }

            /// <summary>
            /// Single-row variant used by the outer SetParameterFromView: the node to refresh is
            /// found under viewNodeParent with FindViewNode instead of a prebuilt map.
            /// </summary>
            internal override void ModifyDefinition(Node viewNodeParent, DataRowInfoModified dataRowInfoModified)
            {
            Row<TrcpRecipeColumns> recipe = (Row<TrcpRecipeColumns>)dataRowInfoModified?.DataRow["ModelDefinition"];
            ModifyDefinition(dataRowInfoModified, recipe, this.definitionViewNodeHelper.FindViewNode(viewNodeParent, recipe));
            }

            /// <summary>
            /// Builds an empty grid schema for recipes and leaves the table in BeginInit state;
            /// GetParameterForView and GetGroupsForView end it with EndInit. The column defaults
            /// set here are what WriteInObject falls back to for missing values.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
            editorTable.BeginInit();
            editorTable.Configuration = GetConfiguration(viewNode);
            // The add-row service gets the same prefix as GetObjectDefaultName and the Name
            // column.
            editorTable.CreateAddRowService(definitionDefaultPrefix, "Name");
            editorTable.Functions = EditFunctions.Delete | EditFunctions.Add | EditFunctions.Properties | EditFunctions.Refresh;
            editorTable.Symbol = "RecipeRecipe";
            editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeNode";
            editorTable.Caption = this.recipeSystemHelper.ResTexts.GetText("Recipes.Caption");
            editorTable.CaptionItems = this.recipeSystemHelper.ResTexts.GetText("Recipe.Caption");
            // The required helper columns are added before the recipe columns.
            definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);
            editorTable.Columns.Add<string>("Name", string.Empty, true);
            // FilePath defaults to the recipe system's DefaultRecipePath, so new recipes start
            // with that path.
            editorTable.Columns.Add<string>("FilePath", SybeRen.PDB.AccessHelper.RecipeSystemHelper.DefaultRecipePath, false);
            editorTable.Columns.Add<string>("FileExtension", string.Empty, false);
            editorTable.Columns.Add<double>("StandardValue", 0, false);
            editorTable.Columns.Add<bool>("SaveSubRecipes", false, false);
            editorTable.Columns.Add<string>("Comment", string.Empty, false);
            editorTable.Columns.Add<bool>("Enabled", true, false);
            editorTable.Columns.Add<bool>("SaveChanges", false, false);
            editorTable.Columns.Add<bool>("CryptEngine", false, false);
            editorTable.Columns.Add<string>("VarWrite", string.Empty, false);
            editorTable.Columns.Add<string>("VarSetValue", string.Empty, false);
            editorTable.Columns.Add<string>("VarSave", string.Empty, false);
            editorTable.Columns.Add<string>("VarRecipeName", string.Empty, false);
            editorTable.Columns.Add<string>("VarRead", string.Empty, false);
            editorTable.Columns.Add<string>("VarLoad", string.Empty, false);
            editorTable.Columns.Add<string>("VarDescription", string.Empty, false);
            editorTable.Columns.Add<string>("VarSend", string.Empty, false);
            editorTable.Columns.Add<string>("VarNameProcess", string.Empty, false);
            editorTable.Columns.Add<string>("VarNameBuffer", string.Empty, false);
            editorTable.Columns.Add<string>("InitialRecipeName", string.Empty, false);
            editorTable.Columns.Add<string>("InitialRecipeDescription", string.Empty, false);
            // Options holds the packed option value. The four bool columns after it hold positions
            // 0 to 3, which WriteInDataRow splits out and WriteInObject combines again.
            editorTable.Columns.Add<int>("Options", 0, false);
            editorTable.Columns.Add<bool>("WriteChangedValuesDirect", false, false);
            editorTable.Columns.Add<bool>("SaveChangedValuesDirect", false, false);
            editorTable.Columns.Add<bool>("SaveChangedVariablesKernelValuesDirect", false, false);
            editorTable.Columns.Add<bool>("LoadLastRecipeFileOnStartup", false, false);
            editorTable.Columns.Add<int>("PlugInOptions", 0, false);
            editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));

            // Text columns for the linked text-index row are added last; SetTextInfosToDataRow
            // fills them and SetTextInfosToDefinition reads them back.
            Global.CreateEditortableTextColumns(this.recipeSystemHelper.RecipeSystem.ProjectEngine, editorTable);
            return editorTable;
        }

            /// <summary>
            /// Describes how each grid column is shown. Each entry has a field type and a resource
            /// text key, text fields get input validation, and the Var columns with a picker button
            /// get an item-selection filter.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
            ConfigurationDictionary info = new ConfigurationDictionary(this.recipeSystemHelper.ResTexts);
            ConfigurationEntry entry = null;
            info.AddInvisibleConfigurationEntry("ParamNames", "Recipe.Parameter.ParamNames");

            entry = info.AddVisibleConfigurationEntry("Name", FieldType.TextBox, "Recipe.Parameter.Name");
            // Name is the column pinned at frozen index 1.
            entry.FrozenColumnIndex = 1;
            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.RaldeRenDir, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName, -1);
            entry = info.AddVisibleConfigurationEntry("Comment", FieldType.TextBox, "Recipe.Parameter.Comment");
            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.RaldeRenDir, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName, -1);
            info.AddVisibleConfigurationEntry("CryptEngine", FieldType.CheckBox, "Recipe.Parameter.CryptEngine");
            info.AddVisibleConfigurationEntry("Enabled", FieldType.CheckBox, "Recipe.Parameter.Enabled");
            entry = info.AddVisibleConfigurationEntry("FileExtension", FieldType.TextBox, "Recipe.Parameter.FileExtension");
            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.RaldeRenDir, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName, -1);
            entry = info.AddVisibleConfigurationEntry("FilePath", FieldType.TextBox, "Recipe.Parameter.FilePath");
            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.RaldeRenDir, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName, -1);
            info.AddVisibleConfigurationEntry("SaveChanges", FieldType.CheckBox, "Recipe.Parameter.SaveChanges");
            info.AddVisibleConfigurationEntry("SaveSubRecipes", FieldType.CheckBox, "Recipe.Parameter.SaveSubRecipes");
            info.AddVisibleConfigurationEntry("StandardValue", FieldType.Real, "Recipe.Parameter.StandardValue");
            entry = info.AddVisibleConfigurationEntry("VarDescription", FieldType.TextBoxWithButton, "Recipe.Parameter.VarDescription");
            // All Var entries build their filter and validation from the same project type and
            // node type arguments. Only the field type and the text key differ between them.
            entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this.recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Internal, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName);
            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.RaldeRenDir, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName, -1);
            entry = info.AddVisibleConfigurationEntry("VarLoad", FieldType.TextBoxWithButtonAndInfo, "Recipe.Parameter.VarLoad");
            entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this.recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Internal, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName);
            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.RaldeRenDir, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName, -1);
            entry = info.AddVisibleConfigurationEntry("VarRead", FieldType.TextBoxWithButtonAndInfo, "Recipe.Parameter.VarRead");
            entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this.recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Internal, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName);
            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.RaldeRenDir, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName, -1);
            entry = info.AddVisibleConfigurationEntry("VarRecipeName", FieldType.TextBoxWithButton, "Recipe.Parameter.VarRecipeName");
            entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this.recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Internal, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName);
            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.RaldeRenDir, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName, -1);
            entry = info.AddVisibleConfigurationEntry("VarSave", FieldType.TextBoxWithButtonAndInfo, "Recipe.Parameter.VarSave");
            entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this.recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Internal, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName);
            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.RaldeRenDir, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName, -1);
            entry = info.AddVisibleConfigurationEntry("VarSetValue", FieldType.TextBoxWithButtonAndInfo, "Recipe.Parameter.VarSetValue");
            entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this.recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Internal, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName);
            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.RaldeRenDir, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName, -1);
            entry = info.AddVisibleConfigurationEntry("VarWrite", FieldType.TextBoxWithButtonAndInfo, "Recipe.Parameter.VarWrite");
            entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this.recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Internal, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName);
            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.RaldeRenDir, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName, -1);
            entry = info.AddVisibleConfigurationEntry("VarSend", FieldType.TextBoxWithButtonAndInfo, "Recipe.Parameter.VarSend");
            entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this.recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Internal, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName);
            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.RaldeRenDir, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName, -1);
            // VarNameProcess and VarNameBuffer use text keys whose names differ from their column
            // names.
            entry = info.AddVisibleConfigurationEntry("VarNameProcess", FieldType.TextBoxWithButtonAndInfo, "Recipe.Parameter.VarRecipeNamePLC");
            entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this.recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Internal, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName);
            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.RaldeRenDir, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName, -1);
            entry = info.AddVisibleConfigurationEntry("VarNameBuffer", FieldType.TextBoxWithButtonAndInfo, "Recipe.Parameter.VarRecipeNameBuffer");
            entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this.recipeSystemHelper.RecipeSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Internal, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName);
            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.RaldeRenDir, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName, -1);
            entry = info.AddVisibleConfigurationEntry("InitialRecipeName", FieldType.TextBox, "Recipe.Parameter.InitialRecipeName");
            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.RaldeRenDir, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName, -1);
            entry = info.AddVisibleConfigurationEntry("InitialRecipeDescription", FieldType.TextBox, "Recipe.Parameter.InitialRecipeDescription");
            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.RaldeRenDir, MelveLor.PDB.SystemTypes.Visu, viewNode.NodeType, false, entry.ClipboardName, -1);
            // Options itself is not shown. Its four positions get checkbox entries that are then
            // set invisible, so they exist in the configuration without being displayed.
            info.AddInvisibleConfigurationEntry("Options");
            entry = info.AddVisibleConfigurationEntry("WriteChangedValuesDirect", FieldType.CheckBox, "Recipe.Parameter.Options.0");
            entry.Visible = false;
            entry = info.AddVisibleConfigurationEntry("SaveChangedValuesDirect", FieldType.CheckBox, "Recipe.Parameter.Options.1");
            entry.Visible = false;
            entry = info.AddVisibleConfigurationEntry("SaveChangedVariablesKernelValuesDirect", FieldType.CheckBox, "Recipe.Parameter.Options.2");
            entry.Visible = false;
            entry = info.AddVisibleConfigurationEntry("LoadLastRecipeFileOnStartup", FieldType.CheckBox, "Recipe.Parameter.Options.3");
            entry.Visible = false;
            return info;
            }

            /// <summary>
            /// Creates the node for a recipe and adds it to the system root. When withEvent is set
            /// it reports the node through OnAfterNodeAdded, and the event is raised only after the
            /// node is in the tree.
            /// </summary>
            internal override Node AddViewNode(
                Node viewNodeParent,
                Row<TrcpRecipeColumns> recipe,
                bool withEvent)
            {
                Node viewNode = this.CreateNewViewNode(viewNodeParent, recipe);

                this.recipeSystemHelper.RecipeSystem.SystemRoot.AddSubNode(viewNode);
                if (withEvent)
                {
                    this.recipeSystemHelper.RecipeSystem.OnAfterNodeAdded(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
                }

                return viewNode;
            }

            internal override Node CreateNewViewNode(
                Node viewNodeParent,
                Row<TrcpRecipeColumns> recipe)
            {
                // The casts require ID and Name to be set. PlugInOptions alone may be null or
                // DBNull, and then counts as 0.
                int dfID = (int)recipe[TrcpRecipeColumns.ID];
                string name = (string)recipe[TrcpRecipeColumns.Name];
                int plugInFlags = recipe[TrcpRecipeColumns.PlugInOptions] == null || recipe[TrcpRecipeColumns.PlugInOptions] == DBNull.Value ? 0 : (int)recipe[TrcpRecipeColumns.PlugInOptions];
                var recipeSymbol = "RecipeRecipe";
                var recipeFunctions = EditFunctions.Delete | EditFunctions.Add | EditFunctions.Properties | EditFunctions.Refresh;

                // The node key is "Recipe" plus the row ID, so ID 12 gives "Recipe12". The symbol
                // and functions match those of the grid from GetEditorTable.
                Node viewNode = CreateRecipeNode(NodeTypes.TrcpRecipeRow, name, "Recipe" + dfID.ToString(),
                                                 viewNodeParent.Key, recipeSymbol, recipeFunctions);

                // The recipe row itself is stored on the node under the same ModelDefinition name
                // that ModifyDefinitions reads from grid rows.
                viewNode.DBParameters.Add("ModelDefinition", new DBParameter(recipe));

                // The name is stored separately; the private ModifyDefinition updates it together
                // with the node text when the recipe is renamed.
                viewNode.DBParameters.Add("Name", new DBParameter(name));
                recipeSystemHelper.RecipeSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(viewNode, plugInFlags);

                return viewNode;
            }

            internal override void CreateNewDataRow(
                EditorTable editorTable,
                Row<TrcpRecipeColumns> recipe)
            {
                // Recipes in the Deleted state get no grid row.
                if (recipe.State != RowState.Deleted)
                {
                    DataRow editorRow = this.definitionDataRowInfoHelper.NewDataRow(editorTable, recipe);
                    this.WriteInDataRow(recipe, editorRow);
                    editorTable.Rows.Add(editorRow);
                }
            }

            /// <summary>
            /// Copies each recipe column shown in the grid into dataRow, and does nothing if either
            /// argument is null. Options is split into four bool columns with GetBlobModeBit at
            /// positions 0 to 3, matching the SetBlobModeBit positions in WriteInObject.
            /// </summary>
            internal override void WriteInDataRow(
                Row<TrcpRecipeColumns> recipe,
                DataRow dataRow)
            {
                if (recipe != null && dataRow != null)
                {
                    dataRow["Name"] = recipe[TrcpRecipeColumns.Name];
                    dataRow["Comment"] = recipe[TrcpRecipeColumns.Comment];
                    dataRow["CryptEngine"] = recipe[TrcpRecipeColumns.CryptEngine];
                    dataRow["Enabled"] = recipe[TrcpRecipeColumns.Enabled];
                    dataRow["FileExtension"] = recipe[TrcpRecipeColumns.FileExtension];
                    dataRow["FilePath"] = recipe[TrcpRecipeColumns.FilePath];
                    dataRow["SaveChanges"] = recipe[TrcpRecipeColumns.SaveChanges];
                    dataRow["SaveSubRecipes"] = recipe[TrcpRecipeColumns.SaveSubRecipes];
                    dataRow["StandardValue"] = recipe[TrcpRecipeColumns.StandardValue];
                    dataRow["VarDescription"] = recipe[TrcpRecipeColumns.VarDescription];
                    dataRow["VarLoad"] = recipe[TrcpRecipeColumns.VarLoad];
                    dataRow["VarRead"] = recipe[TrcpRecipeColumns.VarRead];
                    dataRow["VarRecipeName"] = recipe[TrcpRecipeColumns.VarRecipeName];
                    dataRow["VarSave"] = recipe[TrcpRecipeColumns.VarSave];
                    dataRow["VarSetValue"] = recipe[TrcpRecipeColumns.VarSetValue];
                    dataRow["VarWrite"] = recipe[TrcpRecipeColumns.VarWrite];
                    dataRow["VarSend"] = recipe[TrcpRecipeColumns.VarSend];
                    dataRow["VarNameProcess"] = recipe[TrcpRecipeColumns.VarNameProcess];
                    dataRow["VarNameBuffer"] = recipe[TrcpRecipeColumns.VarNameBuffer];
                    dataRow["InitialRecipeName"] = recipe[TrcpRecipeColumns.InitialRecipeName];
                    dataRow["InitialRecipeDescription"] = recipe[TrcpRecipeColumns.InitialRecipeDescription];
                    dataRow["Options"] = recipe[TrcpRecipeColumns.Options];
                    // Options must hold an int here; the unboxing cast throws on null or DBNull.
                    int options = (int)recipe[TrcpRecipeColumns.Options];
                    dataRow["WriteChangedValuesDirect"] = BlobModeHelper.GetBlobModeBit(options, 0);
                    dataRow["SaveChangedValuesDirect"] = BlobModeHelper.GetBlobModeBit(options, 1);
                    dataRow["SaveChangedVariablesKernelValuesDirect"] = BlobModeHelper.GetBlobModeBit(options, 2);
                    dataRow["LoadLastRecipeFileOnStartup"] = BlobModeHelper.GetBlobModeBit(options, 3);
                    dataRow["PlugInOptions"] = recipe[TrcpRecipeColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = recipe[TrcpRecipeColumns.PlugInSourceProjectID];
                    // Text values come from the text-index row that Global.GetText finds among the
                    // recipe's parent rows.
                    Global.SetTextInfosToDataRow(this.recipeSystemHelper.RecipeSystem.ProjectEngine, Global.GetText(recipe.ParentRows), dataRow);
                }
            }

            /// <summary>
            /// Copies grid values back into the recipe row. On a rename, the linked text-index row
            /// becomes "Rec" plus the new name and the linked group row takes the new name too;
            /// renaming to "Mix" sets the text row to "RecMix". The recipe must already have a
            /// child row through the recipe-to-group relationship, as CreateRecipe creates; First
            /// throws otherwise.
            /// </summary>
            internal override void WriteInObject(
                Row<TrcpRecipeColumns> recipe,
                DataRowInfo dataRowInfo,
                object dummyName)
            {
                Row<TidxTextsColumns> biddTidxTextsDataRowInfo = Global.GetText(recipe.ParentRows);
                // Takes the first row of the child collection whose key is the recipe-to-group
                // relationship.
                Row<TidxGroupsColumns> tidxGroupsDataRowInfo = (Row<TidxGroupsColumns>)(object)recipe.ChildRows.FirstOrDefault(kvp => kvp.Key is TrcpRecipe.RelationshipTrcpRecipeTidxGroupsColumns).Value.First<Row>();

                // Names are compared before anything is overwritten, so the linked rows are
                // renamed only when the name actually changes.
                if ((string)recipe[TrcpRecipeColumns.Name] != (string)dataRowInfo.GetValue("Name", string.Empty))
                {
                    recipe[TrcpRecipeColumns.Name] = dataRowInfo.GetValue("Name", string.Empty);

                    if (biddTidxTextsDataRowInfo != null)
                    {
                        // The text row name always carries the "Rec" prefix, the same form
                        // CreateRecipe gives it.
                        biddTidxTextsDataRowInfo[TidxTextsColumns.Name] = "Rec" + recipe[TrcpRecipeColumns.Name]?.ToString();
                    }

                    if (tidxGroupsDataRowInfo != null)
                    {
                        tidxGroupsDataRowInfo[TidxGroupsColumns.Name] = recipe[TrcpRecipeColumns.Name];
                    }
                }

                recipe[TrcpRecipeColumns.Name] = dataRowInfo.GetValue("Name", string.Empty);
                // Each value passes the grid column's DefaultValue to GetValue as the fallback.
                recipe[TrcpRecipeColumns.Comment] = dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
                recipe[TrcpRecipeColumns.CryptEngine] = dataRowInfo.GetValue("CryptEngine", dataRowInfo.DataRow.Table.Columns["CryptEngine"].DefaultValue);
                recipe[TrcpRecipeColumns.Enabled] = dataRowInfo.GetValue("Enabled", dataRowInfo.DataRow.Table.Columns["Enabled"].DefaultValue);
                recipe[TrcpRecipeColumns.FileExtension] = dataRowInfo.GetValue("FileExtension", dataRowInfo.DataRow.Table.Columns["FileExtension"].DefaultValue);
                recipe[TrcpRecipeColumns.FilePath] = dataRowInfo.GetValue("FilePath", dataRowInfo.DataRow.Table.Columns["FilePath"].DefaultValue);
                recipe[TrcpRecipeColumns.SaveChanges] = dataRowInfo.GetValue("SaveChanges", dataRowInfo.DataRow.Table.Columns["SaveChanges"].DefaultValue);
                recipe[TrcpRecipeColumns.SaveSubRecipes] = dataRowInfo.GetValue("SaveSubRecipes", dataRowInfo.DataRow.Table.Columns["SaveSubRecipes"].DefaultValue);
                recipe[TrcpRecipeColumns.StandardValue] = dataRowInfo.GetValue("StandardValue", dataRowInfo.DataRow.Table.Columns["StandardValue"].DefaultValue);
                recipe[TrcpRecipeColumns.VarDescription] = dataRowInfo.GetValue("VarDescription", dataRowInfo.DataRow.Table.Columns["VarDescription"].DefaultValue);
                recipe[TrcpRecipeColumns.VarLoad] = dataRowInfo.GetValue("VarLoad", dataRowInfo.DataRow.Table.Columns["VarLoad"].DefaultValue);
                recipe[TrcpRecipeColumns.VarRead] = dataRowInfo.GetValue("VarRead", dataRowInfo.DataRow.Table.Columns["VarRead"].DefaultValue);
                recipe[TrcpRecipeColumns.VarRecipeName] = dataRowInfo.GetValue("VarRecipeName", dataRowInfo.DataRow.Table.Columns["VarRecipeName"].DefaultValue);
                recipe[TrcpRecipeColumns.VarSave] = dataRowInfo.GetValue("VarSave", dataRowInfo.DataRow.Table.Columns["VarSave"].DefaultValue);
                recipe[TrcpRecipeColumns.VarSetValue] = dataRowInfo.GetValue("VarSetValue", dataRowInfo.DataRow.Table.Columns["VarSetValue"].DefaultValue);
                recipe[TrcpRecipeColumns.VarWrite] = dataRowInfo.GetValue("VarWrite", dataRowInfo.DataRow.Table.Columns["VarWrite"].DefaultValue);
                recipe[TrcpRecipeColumns.VarSend] = dataRowInfo.GetValue("VarSend", dataRowInfo.DataRow.Table.Columns["VarSend"].DefaultValue);
                recipe[TrcpRecipeColumns.VarNameProcess] = dataRowInfo.GetValue("VarNameProcess", dataRowInfo.DataRow.Table.Columns["VarNameProcess"].DefaultValue);
                recipe[TrcpRecipeColumns.VarNameBuffer] = dataRowInfo.GetValue("VarNameBuffer", dataRowInfo.DataRow.Table.Columns["VarNameBuffer"].DefaultValue);
                recipe[TrcpRecipeColumns.InitialRecipeName] = dataRowInfo.GetValue("InitialRecipeName", dataRowInfo.DataRow.Table.Columns["InitialRecipeName"].DefaultValue);
                recipe[TrcpRecipeColumns.InitialRecipeDescription] = dataRowInfo.GetValue("InitialRecipeDescription", dataRowInfo.DataRow.Table.Columns["InitialRecipeDescription"].DefaultValue);
                // The packed Options value is read first. The four checkbox values are then set at
                // positions 0 to 3 on top of it, so the checkboxes decide those positions.
                int options = (int)dataRowInfo.GetValue("Options", dataRowInfo.DataRow.Table.Columns["Options"].DefaultValue);
                options = BlobModeHelper.SetBlobModeBit(options, 0,
                                                        (bool)dataRowInfo.GetValue("WriteChangedValuesDirect",
                                                                                   dataRowInfo.DataRow.Table.Columns[
                                                                                       "WriteChangedValuesDirect"]
                                                                                       .DefaultValue));
                options = BlobModeHelper.SetBlobModeBit(options, 1,
                                                        (bool)dataRowInfo.GetValue("SaveChangedValuesDirect",
                                                                                   dataRowInfo.DataRow.Table.Columns[
                                                                                       "SaveChangedValuesDirect"].
                                                                                       DefaultValue));
                options = BlobModeHelper.SetBlobModeBit(options, 2,
                                                        (bool)dataRowInfo.GetValue("SaveChangedVariablesKernelValuesDirect",
                                                                                   dataRowInfo.DataRow.Table.Columns[
                                                                                       "SaveChangedVariablesKernelValuesDirect"]
                                                                                       .DefaultValue));
                options = BlobModeHelper.SetBlobModeBit(options, 3,
                                                        (bool)dataRowInfo.GetValue("LoadLastRecipeFileOnStartup",
                                                                                   dataRowInfo.DataRow.Table.Columns[
                                                                                       "LoadLastRecipeFileOnStartup"]
                                                                                       .DefaultValue));
                recipe[TrcpRecipeColumns.Options] = options;
                recipe[TrcpRecipeColumns.PlugInOptions] = dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                // The source project ID is resolved by the project engine from the grid row, not
                // copied from a column.
                recipe[TrcpRecipeColumns.PlugInSourceProjectID] = this.recipeSystemHelper.RecipeSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
                // Text column values go to the text-index row found at the start of the method;
                // the call receives null when the recipe has no such row.
                Global.SetTextInfosToDefinition(this.recipeSystemHelper.RecipeSystem.ProjectEngine, dataRowInfo, biddTidxTextsDataRowInfo);
            }

            /// <summary>
            /// Appends a counter from 1 upward to the prefix and returns the first result whose
            /// lowercase form is not an existing recipe name. Both sides are lowercased, so the
            /// comparison ignores case. The set of existing names is read once before the loop.
            /// </summary>
            internal override string GetObjectDefaultName(Node viewNodeParent, string defaultPrefix)
            {
                List<string> existingRecipeNames = GetExistingRecipeNames();
                string result;
                int i = 1;
                do
                {
                    result = defaultPrefix + i++;
                } while (existingRecipeNames.Contains(result.ToLowerInvariant()));
                return result;
            }

            /// <summary>
            /// Writes the grid row into the recipe taken from the ModelDefinition column. If a node
            /// was found, it then refreshes the node text, the Name parameter and the plug-in flags
            /// and raises OnAfterNodeUpdated. A null recipe means nothing happens.
            /// </summary>
            private void ModifyDefinition(DataRowInfoModified dataRowInfoModified, Row<TrcpRecipeColumns> recipe, Node nodeUpdated)
            {
                if (recipe != null)
                {
                    this.WriteInObject((Row<TrcpRecipeColumns>)dataRowInfoModified.DataRow["ModelDefinition"], dataRowInfoModified, null);

                    if (nodeUpdated != null)
                    {
                        nodeUpdated.Text = (string)recipe[TrcpRecipeColumns.Name];
                        nodeUpdated.DBParameters["Name"].Value = (string)recipe[TrcpRecipeColumns.Name];
                        this.recipeSystemHelper.RecipeSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(nodeUpdated, dataRowInfoModified.DataRow);
                        this.recipeSystemHelper.RecipeSystem.OnAfterNodeUpdated(new NodeEventArgs(nodeUpdated.SystemType, nodeUpdated.Key));
                    }
                }
            }

            /// <summary>
            /// Creates the three linked rows for a new recipe. The recipe row starts with
            /// PlugInOptions 0 and the given name. A new group row with that name and Type -6 is
            /// related to the recipe and attached under the group whose ID is
            /// recipeTidxGroupParentID. A text row named "Rec" plus the name is related to the
            /// recipe and to the new group. The grid row is then linked to the recipe.
            /// </summary>
            private Row<TrcpRecipeColumns> CreateRecipe(DataRow dataRow, string name)
            {
                Row<TrcpRecipeColumns> recipe = this.trcpRecipeAll.NewRow();
                // The parent group is looked up by recipeTidxGroupParentID, which is -1 when the
                // constructor found no group with Type -6 and ParentID 0.
                Row<TidxGroupsColumns> biddTidxGroups = this.tidxGroupsAll.FindRowByPrimaryValue(this.recipeTidxGroupParentID);

                recipe[TrcpRecipeColumns.PlugInOptions] = 0;
                recipe[TrcpRecipeColumns.Name] = name;
                this.trcpRecipeAll.AddRow(recipe, false);

                Row<TidxGroupsColumns> biddTidxGroupsNew = this.tidxGroupsAll.NewRow();
                this.tidxGroupsAll.AddRow(biddTidxGroupsNew, false);

                biddTidxGroupsNew[TidxGroupsColumns.Name] = name;
                // Same Type value that GetRecipeTextGroupParentID searches for, there combined
                // with ParentID 0.
                biddTidxGroupsNew[TidxGroupsColumns.Type] = -6;

                // First the recipe is related to its new group row, then the new group is placed
                // under the recipe group parent.
                recipe.Table.SetRelationShipToFirstMatch(recipe, biddTidxGroupsNew);
                this.tidxGroupsAll.SetRelationShipToFirstMatch(biddTidxGroups, biddTidxGroupsNew);

                Row<TidxTextsColumns> biddTidxTexts = this.tidxTextsAll.NewRow();
                biddTidxTexts[TidxTextsColumns.Name] = "Rec" + name;
                this.tidxTextsAll.AddRow(biddTidxTexts, false);

                // The text row is related to the recipe and to the new group, so Global.GetText
                // and WriteInObject can find it later.
                biddTidxTexts.Table.SetRelationShipToFirstMatch(biddTidxTexts, recipe);
                this.tidxGroupsAll.SetRelationShipToFirstMatch(biddTidxGroupsNew, biddTidxTexts);

                // Links the grid row to the recipe, so later edits of that row can be traced back
                // to this recipe row.
                this.definitionDataRowInfoHelper.SetDefinition(dataRow, recipe);
                return recipe;
            }

            /// <summary>
            /// Creates a bare node of the recipe system's type; callers add its parameters and
            /// insert it into the tree.
            /// </summary>
            private Node CreateRecipeNode(NodeTypes nodeType, string name, string key, string parentKey, string symbol, EditFunctions functions)
            {
                Node viewNode = new Node(this.recipeSystemHelper.RecipeSystem.SystemType, nodeType, name, key, parentKey);
                viewNode.Symbol = symbol;
                viewNode.Functions = functions;

                return viewNode;
            }

            /// <summary>
            /// Lowercased names of all recipe rows, with no filter on row state, read from a list
            /// copy of the rows.
            /// </summary>
            private List<string> GetExistingRecipeNames()
            {
                List<string> result = new List<string>();
                foreach (Row<TrcpRecipeColumns> recipe in this.trcpRecipeAll.Rows.ToList())
                {
                    result.Add(((recipe[TrcpRecipeColumns.Name]).ToString()).ToLowerInvariant());
                }

                return result;
            }

            /// <summary>
            /// Deletes the recipe row first, then raises OnBeforeNodeDeleted when withEvent is set,
            /// then removes the node. While the event runs, the node is still in the tree but its
            /// recipe row is already deleted. Always returns true.
            /// </summary>
            private bool RemoveRecipe(Node viewNodeDelete, Row<TrcpRecipeColumns> recipeToDelete, bool withEvent)
            {
                this.DeleteRecipe(recipeToDelete);

                if (withEvent)
                {
                    this.recipeSystemHelper.RecipeSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.Recipe, viewNodeDelete.Key));
                }

                this.recipeSystemHelper.RecipeSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
                return true;
            }

            private void DeleteRecipe(Row<TrcpRecipeColumns> recipeToDelete)
            {
                // Waits synchronously for the asynchronous delete to finish before returning.
                this.trcpRecipeAll.DeleteRowAsync(recipeToDelete).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Finds the first group row with Type -6 and ParentID 0 and returns its ID, or -1 when
            /// there is none; the casts require both columns to hold ints.
            /// </summary>
            private int GetRecipeTextGroupParentID()
            {
                FastCollection<Row<TidxGroupsColumns>> tidxGroupRows = this.tidxGroupsAll.Rows;
                var tidxGroupRow = tidxGroupRows.FirstOrDefault(x => (int)x[TidxGroupsColumns.Type] == -6 && (int)x[TidxGroupsColumns.ParentID] == 0);
                if (tidxGroupRow != null)
                {
                    return(int)tidxGroupRow[TidxGroupsColumns.ID];
                }
                return -1;
            }

            #endregion Methods 
        }

        #endregion Nested Classes 
    }
}
