/*
 * Maps the logging system's category tree onto view nodes in the shared system tree and onto
 * editor tables. CategoryHelper answers the view's calls: it finds the category behind a view node
 * and hands the work to the nested GroupDefinitionHelper, which changes the category collections,
 * the localized texts and the view nodes together. Saving a group table applies deleted rows
 * first, then modified rows, then added rows, and then accepts the table's changes. Renames
 * snapshot the localizable names and hierarchical keys of a whole subtree before the name changes,
 * so language keys and text-system nodes can be moved from the old keys to the new ones
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.PDB.TORTABEX;
using MelveLor.Development.Selection.Dialogs.Language;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Logging.Helper.Category
{
    using Category = RaldeRen.ProjectFileModel.Category;

    /// <summary>
    /// Tree and table entry point for logging categories. Each method resolves the Category behind
    /// a view node and picks the collection it belongs to: a category's own Categories, or the root
    /// Categories of the logging system when the node is not a category. The collection changes
    /// themselves run in GroupDefinitionHelper.
    /// </summary>
    class CategoryHelper : GroupsHelper<LoggingSystemHelper>
    {
		/// <summary>
		/// Static, so one counter serves every instance. It makes view node keys unique across all
		/// category helpers: the first key is "Category0", the next "Category1", and so on. The
		/// counter is never reset or decremented.
		/// </summary>
		private static int keyIndexForViewNode = 0;

        #region Private members

        /// <summary>
        /// The same helper object that is passed to the base class. Kept here for typed access to
        /// the logging system, its database connection and the resource texts.
        /// </summary>
        private LoggingSystemHelper loggingSystemHelper;
        /// <summary>
        /// Created once per CategoryHelper and reused for every tree and table operation below.
        /// </summary>
        private GroupDefinitionHelper groupDefinitionHelper;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the definition helper from the same logging system helper, so both work on the
        /// same logging system and language system.
        /// </summary>
        internal CategoryHelper(LoggingSystemHelper loggingSystemHelper)
            : base(loggingSystemHelper)
        {
            this.loggingSystemHelper = loggingSystemHelper;
            groupDefinitionHelper = new GroupDefinitionHelper(this.loggingSystemHelper);
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Builds the view nodes for the whole category tree under viewNodeParent, starting at the
        /// logging system's root categories.
        /// </summary>
        internal override void Initialize(Node viewNodeParent)
        {
            InitializeGroups(viewNodeParent, loggingSystemHelper.NewPdbLoggingystem.Categories);
        }

        /// <summary>
        /// If viewNodeParent resolves to a Category, the new category becomes its child; otherwise
        /// it goes into the root collection. AddDefinition gets an empty Category, so it picks a
        /// default name and, because withEvent is false, raises no after-added event.
        /// </summary>
        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            Category pdbParent = GlobalFunctions.GetHierarchicalItemFromViewNode(loggingSystemHelper.LoggingSystem.DBConnect, viewNodeParent) as Category;

            CategoryCollection definitionParent = pdbParent != null ? pdbParent.Categories : loggingSystemHelper.NewPdbLoggingystem.Categories;
            return groupDefinitionHelper.AddDefinition(viewNodeParent, definitionParent, new Category(), false);
        }

        /// <summary>
        /// Works from the node being deleted, not from its parent. The node is expected to resolve
        /// to a Category with a Parent. When that Parent is not a Category (for example the logging
        /// system itself), the root collection is the one to remove from. No deleted event is
        /// raised here.
        /// </summary>
        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            Category pdbParent = GlobalFunctions.GetHierarchicalItemFromViewNode(loggingSystemHelper.LoggingSystem.DBConnect, viewNodeDelete) as Category;
            CategoryCollection definitionParent = pdbParent.Parent.GetType() != typeof(Category) ? loggingSystemHelper.NewPdbLoggingystem.Categories : (pdbParent.Parent as Category).Categories;
            return groupDefinitionHelper.RemoveDefinition(viewNodeDelete, definitionParent, false);
        }

        /// <summary>
        /// Builds a one-row table that describes the single category behind viewNode. The table is
        /// read-only when that category is a system category.
        /// </summary>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            EditorTable editorTable = null;
            Category definition = GlobalFunctions.GetHierarchicalItemFromViewNode(loggingSystemHelper.LoggingSystem.DBConnect, viewNode) as Category;
            editorTable = groupDefinitionHelper.GetDefinition(viewNode, definition);
            // AcceptChanges marks the filled row Unchanged, so only edits the user makes later
            // show up as modified. EndInit closes the BeginInit opened in GetEditorTable.
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }
            return editorTable;
        }

        /// <summary>
        /// Applies a one-row parameter table. It acts only when exactly one row was modified; no
        /// change, or more than one, does nothing.
        /// </summary>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            if (editorTableHelper != null && editorTableHelper.ModifiedRows.Count == 1)
            {
                Category myself = GlobalFunctions.GetHierarchicalItemFromViewNode(loggingSystemHelper.LoggingSystem.DBConnect, viewNode) as Category;
                CategoryCollection pdbParent = myself.Parent.GetType() != typeof(Category) ? loggingSystemHelper.NewPdbLoggingystem.Categories : (myself.Parent as Category).Categories;
                // ModifyDefinition finds nodes by name among the children of the node it is given,
                // so the parent node is looked up from viewNode.ParentKey. A fresh, empty
                // dictionary is passed, so no sibling parked under a dummy name is carried over
                // from another call.
                this.groupDefinitionHelper.ModifyDefinition(loggingSystemHelper.LoggingSystem.SystemRoot.FlatNodes[viewNode.ParentKey], pdbParent, editorTableHelper.ModifiedRows[0], new Dictionary<string, Category>());
                editorTable.AcceptChanges();
            }
        }

        /// <summary>
        /// Lists the direct child categories of the category at viewNode, or the root categories
        /// when viewNode is not a category. Returns null when no table could be built.
        /// </summary>
        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            EditorTable editorTable = null;
            Category definition = GlobalFunctions.GetHierarchicalItemFromViewNode(loggingSystemHelper.LoggingSystem.DBConnect, viewNode) as Category;

            CategoryCollection definitionParent = definition != null ? definition.Categories : loggingSystemHelper.NewPdbLoggingystem.Categories;
            editorTable = groupDefinitionHelper.GetDefinitions(viewNode, definitionParent);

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
        /// Applies a group table edited in the view to the child collection of viewNode's category,
        /// or to the root collection.
        /// </summary>
        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");

            Category definition = GlobalFunctions.GetHierarchicalItemFromViewNode(loggingSystemHelper.LoggingSystem.DBConnect, viewNode) as Category;

            CategoryCollection definitionParent = definition != null ? definition.Categories : loggingSystemHelper.NewPdbLoggingystem.Categories;
            if (definitionParent != null)
            {
                // The order is needed. Deletions free names first, and the modified rows run before
                // the additions, so an added row can take a name that a rename freed.
                // AcceptChanges then clears the row states so the same edits are not applied again
                // on the next save.
                groupDefinitionHelper.RemoveDefinitions(viewNode, definitionParent, editorTableHelper);
                groupDefinitionHelper.ModifyDefinitions(viewNode, definitionParent, editorTableHelper);
                groupDefinitionHelper.AddDefinitions(viewNode, definitionParent, editorTableHelper);
                editorTable.AcceptChanges();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Depth-first walk. Each category's view node is created before its children, so the
        /// children can hang below it. A null or empty collection ends that branch. withEvent is
        /// false, so no added events fire during initialization.
        /// </summary>
        private void InitializeGroups(Node viewNodeParent, CategoryCollection categories)
        {
            if (categories == null || categories.Count == 0)
                return;

            foreach (Category category in categories)
            {
                Node viewNodeNode = groupDefinitionHelper.AddViewNode(viewNodeParent, category, false);
                InitializeGroups(viewNodeNode, category.Categories);
            }
        }

        #endregion

        #region Class GroupDefintionHelper

        /// <summary>
        /// Does the actual work for categories on collections, view nodes, editor table rows and
        /// localized texts. The generic base fixes the helper, item and collection types.
        /// </summary>
        internal class GroupDefinitionHelper : GroupDefinitionHelper<LoggingSystemHelper, Category, CategoryCollection>
        {
            #region Class CategoryInfo

            /// <summary>
            /// Snapshot of a category's hierarchical key and localizable name, taken before a
            /// rename changes both.
            /// </summary>
            class CategoryInfo
            {
                internal CategoryInfo(string hierarchicalItemKey, string localizableName)
                {
                    this.HierarchicalItemKey = hierarchicalItemKey;
                    this.LocalizableName = localizableName;
                }
                internal string HierarchicalItemKey { get; private set; }
                internal string LocalizableName { get; private set; }
            }

            #endregion

            #region Class CategoryRemoveTextHelper

            /// <summary>
            /// Collects the localizable names of a category subtree (its categories and their
            /// events) so their texts can be removed from every language in one pass.
            /// </summary>
            class CategoryRemoveTextHelper
            {
                internal List<string> CategoryLocalizableNames = new List<string>();
                internal List<string> EventItemLocalizableTexts = new List<string>();
                internal List<string> EventItemLocalizableNames = new List<string>();
            }

            #endregion

            #region Class CategoryRenameTextHelper

            /// <summary>
            /// Holds old names keyed by the category or event object itself. The keys stay valid
            /// after the rename, so each object's new name can be matched to its old one.
            /// </summary>
            class CategoryRenameTextHelper
            {
                internal Dictionary<Category, CategoryInfo> OldCategoryLocalizableNames = new Dictionary<Category, CategoryInfo>();
                internal Dictionary<EventItem, string> OldEventItemLocalizableTexts = new Dictionary<EventItem, string>();
                internal Dictionary<EventItem, string> OldEventItemLocalizableNames = new Dictionary<EventItem, string>();
            }

            #endregion

            #region Private member

            private LoggingSystemHelper loggingSystemHelper;

			/// <summary>
			/// A fresh Category whose property values serve as the column defaults in
			/// GetEditorTable and as the fallback values in WriteInObject.
			/// </summary>
			private Category categoryDefaultValues = new Category();

            #endregion

            #region Constructor

            internal GroupDefinitionHelper(LoggingSystemHelper loggingSystemHelper): base(loggingSystemHelper) 
            {
                this.loggingSystemHelper = loggingSystemHelper;
            }

            #endregion

            #region Internal methods

            /// <summary>
            /// Get the definitions for a group
            /// </summary>
            /// <param name="viewNode"></param>
            /// <param name="definitionParent"></param>
            /// <returns></returns>
            internal override EditorTable GetDefinitions(Node viewNode, CategoryCollection definitionParent)
            {
                // Adds one row per child category. When the collection belongs to a category
                // rather than to the logging system, and that category is a system category, the
                // whole table is made read-only.
                EditorTable editorTable = this.GetEditorTable(viewNode);
                if (definitionParent != null && editorTable != null)
                {
                    foreach (Category category in definitionParent)
                    {
                        this.CreateNewDataRow(editorTable, category);
                    }
                    // The LoggingSystem check comes first because casting the logging system to
                    // Category would yield null for IsSystemCategory.
                    if(!(definitionParent.Parent is LoggingSystem) && loggingSystemHelper.IsSystemCategory(definitionParent.Parent as Category))
                    {
                        editorTable.Functions = EditFunctions.None;
                    }
                }

                return editorTable;
            }

            /// <summary>
            /// Get the given definition
            /// </summary>
            /// <param name="viewNode"></param>
            /// <param name="definition"></param>
            /// <returns></returns>
            internal override EditorTable GetDefinition(Node viewNode, Category definition)
            {
                // The read-only switch is set before the row is added, so the definition row is
                // always created, also for a system category.
                EditorTable editorTable = this.GetEditorTable(viewNode);
                if (editorTable != null)
                {
                    if (loggingSystemHelper.IsSystemCategory(definition))
                    {
                        editorTable.Functions = EditFunctions.None;
                    }

                    this.CreateNewDataRow(editorTable, definition);
                }

                return editorTable;
            }

            /// <summary>
            /// Add the definitions to the given parent
            /// </summary>
            /// <param name="viewNodeParent"></param>
            /// <param name="definitionParent"></param>
            /// <param name="editorTableHelper"></param>
            internal override void AddDefinitions(Node viewNodeParent, CategoryCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                // Each added row becomes a new category named from the row. AddDefinition runs
                // with withEvent true, so it skips seeding the developer-language text from the
                // name. Instead, that text is set from the row's "LanguageText" column, or "" when
                // the column has no value.
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    Category category = new Category() {Name = dataRowInfo.Name};

                    AddDefinition(viewNodeParent, definitionParent, category, true);

                    // WriteInObject runs after AddDefinition, so the category already has a
                    // Parent. That lets the per-language texts from the row be written as well.
                    this.WriteInObject(category, dataRowInfo, null);
                    if (category.Parent != null)
                    {
                        GlobalFunctions.SetLocalizedText(loggingSystemHelper.DeveloperLanguage, category.LocalizableName, (string)dataRowInfo.GetValue("LanguageText", ""), true);
                    }
                }
            }

            /// <summary>
            /// Add the given definition to its parent
            /// </summary>
            /// <param name="viewNodeParent"></param>
            /// <param name="definitionParent"></param>
            /// <param name="definition"></param>
            /// <param name="withEvent"></param>
            /// <returns></returns>
            internal override Node AddDefinition(Node viewNodeParent, CategoryCollection definitionParent, Category definition, bool withEvent)
            {
                // Returns null and changes nothing when there is no parent collection.
                if (definitionParent != null)
                {
                    // An empty name gets a default built from the "Category.New" resource text and
                    // the names already in the collection, so new categories don't collide with
                    // their siblings.
                    if (string.IsNullOrEmpty(definition.Name))
                    {
                        definition.Name = GetObjectDefaultName(definitionParent, loggingSystemHelper.ResTexts.GetText("Category.New"));
                    }
                    definitionParent.Add(definition);

                    // Only for adds without an event (new nodes from the tree) is the
                    // developer-language text seeded with the category name. The table path in
                    // AddDefinitions sets that text from the row afterwards.
                    if (!withEvent)
                    {
                        if (definition.Parent != null)
                        {
                            GlobalFunctions.SetLocalizedText(loggingSystemHelper.DeveloperLanguage, definition.LocalizableName, definition.Name, true);
                        }
                    }

                    // For a root category, definitionParent.Parent is the logging system, so the
                    // cast gives null as the parent category.
                    loggingSystemHelper.AddCategoryTextNode(definitionParent.Parent as Category, definition, true);

                    return this.AddViewNode(viewNodeParent, definition, withEvent);
                }

                return null;
            }

            /// <summary>
            /// Remove the definitions of the given parent
            /// </summary>
            /// <param name="viewNodeParent"></param>
            /// <param name="definitionParent"></param>
            /// <param name="editorTableHelper"></param>
            internal override void RemoveDefinitions(Node viewNodeParent, CategoryCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                // Each deleted row is matched to its view node by name under viewNodeParent. A
                // missing node gives null, which RemoveDefinition treats as a no-op.
                foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                {
                    Node viewNodeToDelete = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfo.Name, true);
                    RemoveDefinition(viewNodeToDelete, definitionParent, true);
                }
            }

            /// <summary>
            /// Remove the given definition
            /// </summary>
            /// <param name="viewNodeDelete"></param>
            /// <param name="definitionParent"></param>
            /// <param name="withEvent"></param>
            internal override bool RemoveDefinition(Node viewNodeDelete, CategoryCollection definitionParent, bool withEvent)
            {
                // Returns false, changing nothing, when the node or the collection is null or no
                // category in the collection carries the node's text. Otherwise it returns true
                // after the removal.
                if (viewNodeDelete != null && definitionParent != null)
                {
                    Category definition = definitionParent.GetNamedElement(viewNodeDelete.Text) as Category;
                    if (definition != null)
                    {
                        // Gathers the category, event text and event name keys of the whole
                        // subtree, nested categories included. Their texts are then removed from
                        // every language, so no orphaned entries remain.
                        CategoryRemoveTextHelper categoryRemoveTextHelper = GetCategoryEventItemLocalizableNames(definition);
                        GlobalFunctions.RemoveLocalizedTexts(loggingSystemHelper.NewPdbLanguageSystem.Languages, categoryRemoveTextHelper.CategoryLocalizableNames);
                        GlobalFunctions.RemoveLocalizedTexts(loggingSystemHelper.NewPdbLanguageSystem.Languages, categoryRemoveTextHelper.EventItemLocalizableTexts);
                        GlobalFunctions.RemoveLocalizedTexts(loggingSystemHelper.NewPdbLanguageSystem.Languages, categoryRemoveTextHelper.EventItemLocalizableNames);

                        loggingSystemHelper.RemoveCategoryTextNode(definition);

                        definitionParent.Remove(definition);

                        // The before-deleted event fires only when withEvent is set, and while the
                        // view node is still part of SystemRoot. The node is removed from the tree
                        // last.
                        if (withEvent)
                        {
                            loggingSystemHelper.LoggingSystem.OnBeforeNodeDeleted(new NodeEventArgs(viewNodeDelete.SystemType, viewNodeDelete.Key));
                        }

                        loggingSystemHelper.LoggingSystem.SystemRoot.RemoveSubNode(viewNodeDelete);

                        return true;
                    }
                }


                return false;
            }

            /// <summary>
            /// Modify the definitions of a group
            /// </summary>
            /// <param name="viewNodeParent"></param>
            /// <param name="definitionParent"></param>
            /// <param name="editorTableHelper"></param>
            internal override void ModifyDefinitions(Node viewNodeParent, CategoryCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                // Shared by all modified rows of one save, so a sibling parked under a dummy name
                // by one row can be found again by a later row. Example: rows A→B and B→A. Row one
                // parks B under a dummy name, stored as "B", and renames A to B. Row two finds "B"
                // in the dictionary, takes the parked category instead of the former A, and
                // renames it to A.
                Dictionary<string, Category> dummyNameDefintions = new Dictionary<string, Category>();

                foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    this.ModifyDefinition(viewNodeParent, definitionParent, dataRowInfoModified, dummyNameDefintions);
                }
            }

            /// <summary>
            /// Modify the given definition
            /// </summary>
            /// <param name="viewNodeParent"></param>
            /// <param name="definitionParent"></param>
            /// <param name="dataRowInfoModified"></param>
            /// <param name="dummyNameDefintions"></param>
            internal override void ModifyDefinition(Node viewNodeParent, CategoryCollection definitionParent, DataRowInfoModified dataRowInfoModified, Dictionary<string, Category> dummyNameDefintions)
            {
                // Rows whose old name has no view node under viewNodeParent are skipped entirely,
                // including their other column values.
                Node viewNodeToModify = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.OldName, true);
                if (viewNodeToModify == null)
                {
                    return;
                }
                Node sameNameViewNode = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.Name, true);

                Category definitionToModify = null;
                Category sameNameDefinition = null;


                // The lookup is by the old name, before any rename. A category that already
                // carries the target name is the one that might have to be parked.
                definitionToModify = definitionParent.GetNamedElement(dataRowInfoModified.OldName) as Category;
                sameNameDefinition = definitionParent.GetNamedElement(dataRowInfoModified.Name) as Category;

                // When the name is unchanged, only the other columns are written back.
                if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                {
                    // If the old name points to a sibling parked under a dummy name earlier,
                    // that sibling is the one to rename, not the category now carrying the old
                    // name.
                    if (dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                    {
                        definitionToModify = dummyNameDefintions[dataRowInfoModified.OldName];
                        viewNodeToModify = GlobalFunctions.FindViewNodeByName(viewNodeParent, definitionToModify.Name, true);
                        dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                    }
                    // When another category already holds the target name, it is renamed to a
                    // dummy name first. The dictionary records it under its real name, so a later
                    // row can give it its final name.
                    if (sameNameDefinition != null)
                    {
                        dummyNameDefintions.Add(sameNameDefinition.Name, sameNameDefinition);
                        RenameCategory(sameNameDefinition, sameNameViewNode, sameNameDefinition.Name, GlobalFunctions.CreateNewDummyName());
                    }
                    // Renames the category and its view node. This updates the language keys, the
                    // text system and the hierarchical keys of the whole subtree.
                    RenameCategory(definitionToModify, viewNodeToModify, dataRowInfoModified.OldName, dataRowInfoModified.Name);
                }

                // After a rename, the category's name already equals the row's name, so
                // WriteInObject leaves the name alone and writes only the other columns and texts.
                this.WriteInObject(definitionToModify, dataRowInfoModified, null);
            }

            /// <summary>
            /// Build necessary information for the data table to the view, to display the groups in the UI
            /// </summary>
            /// <returns></returns>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                // Starts the table in BeginInit. Callers end it with EndInit after filling the
                // rows and accepting the changes.
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();

                editorTable.Configuration = GetConfiguration(viewNode);
                // The table starts fully editable. GetDefinitions and GetDefinition later set
                // Functions to None for system categories.
                editorTable.Functions = EditFunctions.AllowAddRows | EditFunctions.AllowAddColumns | EditFunctions.AllowEditing | EditFunctions.AllowDeletion;
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.CategoryNode";
                editorTable.Symbol = "LoggingCategory";
                editorTable.Caption = loggingSystemHelper.ResTexts.GetText("Categories.Caption");
                editorTable.CaptionItems = loggingSystemHelper.ResTexts.GetText("Category.Caption");
                editorTable.CreateAddRowService(loggingSystemHelper.ResTexts.GetText("Category.New"), "Name");

                // An auto-increment key identifies the rows, because Name can be edited and so
                // cannot serve as the key.
                editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };

                editorTable.Columns.Add<string>("Name", categoryDefaultValues.Name, true);
                editorTable.Columns.Add<bool>("Enabled", categoryDefaultValues.Enabled);
                editorTable.Columns.Add<string>("Comment", categoryDefaultValues.Comment);

                loggingSystemHelper.LoggingSystem.DBConnect.LocalizedTextsHelper.SetConfigurationEntries(editorTable, editorTable.Configuration, null);

                // The DefaultValue would put the same list object into every new row. The
                // TableNewRow handler gives each new row its own empty list instead.
                editorTable.Columns.Add("ParamNames", typeof(List<TextAttachedParameterBase>)).DefaultValue = new List<TextAttachedParameterBase>();
                editorTable.TableNewRow += (sender, e) => { e.Row["ParamNames"] = new List<TextAttachedParameterBase>(); };

                return editorTable;
            }

            /// <summary>
            /// Get the configuration for the data table
            /// </summary>
            /// <returns></returns>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                // UniqueDataRow and ParamNames are added as invisible entries. Name, Comment and
                // Enabled are visible.
                ConfigurationDictionary configuration = new ConfigurationDictionary(loggingSystemHelper.ResTexts);
                configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                ConfigurationEntry configurationEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.Text, "Category.Parameter.Name");
                configurationEntry.FrozenColumnIndex = 1;
                // The inputs Name must reject depend on the node's system type and node type.
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.TORTABEX, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName, -1);

                configuration.AddInvisibleConfigurationEntry("ParamNames", "Category.Parameter.TextParameters");
                configuration.AddVisibleConfigurationEntry("Comment", FieldType.Text, "Category.Parameter.Comment");
                configuration.AddVisibleConfigurationEntry("Enabled", FieldType.Boolean, "Category.Parameter.Enabled");

                // Extends the configuration through the logging system helper with category system
                // names.
                loggingSystemHelper.AddCategorySystemNamesToConfiguration(configuration);

                return configuration;
            }

            /// <summary>
            /// Add a view node for the ui tree
            /// </summary>
            /// <param name="viewNodeParent"></param>
            /// <param name="definition"></param>
            /// <param name="withEvent"></param>
            internal override Node AddViewNode(Node viewNodeParent, Category definition, bool withEvent)
            {
                // The node is added to the shared SystemRoot. The after-added event fires only
                // with withEvent, so initialization and tree-driven adds stay silent.
                Node viewNode = CreateNewViewNode(viewNodeParent, definition);

                loggingSystemHelper.LoggingSystem.SystemRoot.AddSubNode(viewNode);

                if (withEvent)
                {
                    loggingSystemHelper.LoggingSystem.OnAfterNodeAdded(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
                }

                return viewNode;
            }

            /// <summary>
            /// Create a new view node for the ui-tree
            /// </summary>
            /// <param name="viewNodeParent"></param>
            /// <param name="definition"></param>
            /// <returns></returns>
            internal override Node CreateNewViewNode(Node viewNodeParent, Category definition)
            {
				// The key comes from the static counter, with a post-increment. If the counter is
				// 5, this node gets key "Category5" and the next node gets "Category6".
				Node viewNode = new Node(loggingSystemHelper.LoggingSystem.SystemType, NodeTypes.Group, definition.Name, "Category" + keyIndexForViewNode++, viewNodeParent.Key);

                bool isSystemCategory = false;
                // A category counts as a system category only under a system-category parent node.
                // Elsewhere the same definition is treated as an ordinary category.
                if (loggingSystemHelper.CheckIsSystemCategoryNode(viewNodeParent))
                {
                    isSystemCategory = loggingSystemHelper.IsSystemCategory(definition);
                }
                if (!isSystemCategory)
                {
                    viewNode.Symbol = "LoggingCategory";
                    viewNode.SymbolSelected = "LoggingCategory";
                }
                else
                {
                    viewNode.Symbol = "LoggingCategorySystem";
                    viewNode.SymbolSelected = "LoggingCategorySystem";
                    // The name of each system category is recorded with the logging system helper.
                    loggingSystemHelper.MemorySystemCategory(definition.Name);
                }
                // System categories are locked in the tree unless QuadatoFlag is set.
                viewNode.Functions = loggingSystemHelper.LoggingSystem.DBConnect.QuadatoFlag || !isSystemCategory ? EditFunctions.AllowDeletion | EditFunctions.AllowEditing | EditFunctions.AllowRenaming | EditFunctions.AllowReordering : EditFunctions.None;
                // System categories get an order number from the logging system helper; every
                // other category gets the fixed value 1000.
                viewNode.OrderNum = isSystemCategory ? loggingSystemHelper.GetSystemCategoryOrderNumber(definition) : 1000;

                // The node carries the category name, its hierarchical key and the system flag.
                // RenameCategory later overwrites Name and HierarchicalItemKey.
                viewNode.DBParameters.Add("Name", new DBParameter(definition.Name));
                viewNode.DBParameters.Add("HierarchicalItemKey", new DBParameter(definition.GetHierarchicalItemKey()));
                viewNode.DBParameters.Add("IsSystemCategory", new DBParameter(isSystemCategory));
                viewNode.ApplyChanges();

                return viewNode;
            }

            /// <summary>
            /// Create a new data row to display definitions in the ui
            /// </summary>
            /// <param name="editorTable"></param>
            /// <param name="definition"></param>
            internal override void CreateNewDataRow(EditorTable editorTable, Category definition)
            {
                // The row is filled before it is added, so it joins the table already holding its
                // values.
                DataRow dataRow = editorTable.NewRow();
                WriteInDataRow(definition, dataRow);
                editorTable.Rows.Add(dataRow);
            }

            /// <summary>
            /// Write in the data row from the given object
            /// </summary>
            /// <param name="definition"></param>
            /// <param name="dataRow"></param>
            internal override void WriteInDataRow(Category definition, DataRow dataRow)
            {
                // A null definition or row is skipped quietly. The text columns are filled for
                // each text language from the category's localizable name.
                if (definition != null && dataRow != null)
                {
                    dataRow["Name"] = definition.Name;
                    dataRow["Enabled"] = definition.Enabled;
                    dataRow["Comment"] = definition.Comment;
                    dataRow["ParamNames"] = AttachedParameterHelper.GetTextAttachedParameters(definition.AttachedParameters);
                    GlobalFunctions.SetDataRowTexts(dataRow, loggingSystemHelper.LoggingSystem.DBConnect.TextsLanguages, loggingSystemHelper.LoggingSystem.DBConnect.LocalizedTextsHelper, loggingSystemHelper.LoggingSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName);
                }
            }

            /// <summary>
            /// Write in the object from the datarow
            /// </summary>
            /// <param name="definition"></param>
            /// <param name="dataRowInfo"></param>
            /// <param name="dummyName"></param>
            internal override void WriteInObject(Category definition, DataRowInfo dataRowInfo, object dummyName)
            {
                // With a dummy name, the name from the dummy wins. Otherwise the name is taken
                // from the row only when the category has no name yet or its name differs from the
                // row's name.
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    if (dummyName != null)
                    {
                        definition.Name = (string)dummyName;
                    }
                    else if (string.IsNullOrEmpty(definition.Name) || definition.Name != dataRowInfo.Name)
                    {
                        definition.Name = (string)dataRowInfo.GetValue("Name", "");
                    }
                    // Missing values fall back to the default Category's values. The language
                    // texts are written only when the category already sits in a collection
                    // (Parent set).
                    definition.Enabled = (bool)dataRowInfo.GetValue("Enabled", categoryDefaultValues.Enabled);
                    definition.Comment = (string)dataRowInfo.GetValue("Comment", categoryDefaultValues.Comment);
                    if (definition.Parent != null)
                    {
                        GlobalFunctions.SetDefinitionTexts(loggingSystemHelper.LoggingSystem.DBConnect.TextsLanguages, loggingSystemHelper.LoggingSystem.DBConnect.LocalizedTextsHelper, loggingSystemHelper.LoggingSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName, dataRowInfo.DataRow);
                    }
                    // A row without a usable ParamNames list passes null to the attached parameter
                    // helper.
                    AttachedParameterHelper.SetTextAttachedParameters(dataRowInfo.GetValue("ParamNames", null) as List<TextAttachedParameterBase>, definition.AttachedParameters);
                }
            }

            /// <summary>
            /// Get the default created name for a group
            /// </summary>
            /// <param name="definitionParent"></param>
            /// <param name="defaultPrefix"></param>
            /// <returns></returns>
            internal override string GetObjectDefaultName(CategoryCollection definitionParent, string defaultPrefix)
            {
                return GlobalFunctions.GetObjectDefaultName(definitionParent, defaultPrefix);
            }

            #endregion

            #region Private methods
            /// <summary>
            /// The old hierarchical key and the subtree's old localizable names have to be read
            /// before Name changes, because after the change the same calls return the new values.
            /// Only then are the language keys, the text system and the hierarchical keys of the
            /// view node subtree moved from old to new.
            /// </summary>
            private void RenameCategory(Category category, Node viewNode, string oldName, string newName)
            {
                string oldHierarchicalItemKey = category.GetHierarchicalItemKey();
                CategoryRenameTextHelper categoryRenameTextHelper = GetCategoryOldEventItemDefintionLocalizableNames(category);

                category.Name = newName;
                string newHierarchicalItemKey = category.GetHierarchicalItemKey();
                SetCategoryNewEventItemtDefinitionLocalizableNames(category, categoryRenameTextHelper);

                GlobalFunctions.ChangeHiarchicalKeys(viewNode, oldHierarchicalItemKey, newHierarchicalItemKey);

                // The node's stored parameters and text are kept in step with the category. The
                // updated event fires after ApplyChanges.
                viewNode.DBParameters["Name"].Value = newName;
                viewNode.DBParameters["HierarchicalItemKey"].Value = category.GetHierarchicalItemKey();
                viewNode.Text = newName;
                viewNode.ApplyChanges();
                loggingSystemHelper.LoggingSystem.OnAfterNodeUpdated(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
            }

            /// <summary>
            /// Returns a fresh collector filled for the given category subtree.
            /// </summary>
            private CategoryRemoveTextHelper GetCategoryEventItemLocalizableNames(Category definition)
            {
                CategoryRemoveTextHelper categoryRemoveTextHelper = new CategoryRemoveTextHelper();
                FillCategoryEventItemLocalizableNames(definition, categoryRemoveTextHelper);
                return categoryRemoveTextHelper;
            }

            /// <summary>
            /// Recursive. For each category it adds its localizable name and the text and name keys
            /// of each of its events, then descends into its child categories. A null definition
            /// adds nothing.
            /// </summary>
            private void FillCategoryEventItemLocalizableNames(Category definition, CategoryRemoveTextHelper categoryRemoveTextHelper)
            {
                if (definition != null)
                {
                    categoryRemoveTextHelper.CategoryLocalizableNames.Add(definition.LocalizableName);
                    foreach (EventItem eventItem in definition.Events)
                    {
                        categoryRemoveTextHelper.EventItemLocalizableTexts.Add(eventItem.LocalizableText);
                        categoryRemoveTextHelper.EventItemLocalizableNames.Add(eventItem.LocalizableName);
                    }
                    foreach (Category category in definition.Categories)
                    {
                        FillCategoryEventItemLocalizableNames(category, categoryRemoveTextHelper);
                    }
                }
            }

            /// <summary>
            /// Returns a fresh snapshot of the subtree's old names, taken before the rename.
            /// </summary>
            private CategoryRenameTextHelper GetCategoryOldEventItemDefintionLocalizableNames(Category definition)
            {
                CategoryRenameTextHelper categoryRenameTextHelper = new CategoryRenameTextHelper();
                FillCategoryOldEventItemDefintionLocalizableNames(categoryRenameTextHelper, definition);
                return categoryRenameTextHelper;
            }

            /// <summary>
            /// Recursive, the same walk as the remove collector, but keyed by object. Adding the
            /// same category or event twice would throw, since Dictionary.Add rejects a duplicate
            /// key.
            /// </summary>
            private void FillCategoryOldEventItemDefintionLocalizableNames(CategoryRenameTextHelper categoryRenameTextHelper, Category definition)
            {
                if (definition != null)
                {
                    categoryRenameTextHelper.OldCategoryLocalizableNames.Add(definition, new CategoryInfo(definition.GetHierarchicalItemKey(), definition.LocalizableName));
                    foreach (EventItem eventItem in definition.Events)
                    {
                        categoryRenameTextHelper.OldEventItemLocalizableTexts.Add(eventItem, eventItem.LocalizableText);
                        categoryRenameTextHelper.OldEventItemLocalizableNames.Add(eventItem, eventItem.LocalizableName);
                    }
                    foreach (Category category in definition.Categories)
                    {
                        FillCategoryOldEventItemDefintionLocalizableNames(categoryRenameTextHelper, category);
                    }
                }
            }

            /// <summary>
            /// Walks the renamed subtree again. Each category or event found in the snapshot has
            /// its language key moved from the old name to the new one. Objects missing from the
            /// snapshot are left alone.
            /// </summary>
            private void SetCategoryNewEventItemtDefinitionLocalizableNames(Category definition, CategoryRenameTextHelper categoryRenameTextHelper)
            {
                if (definition != null && categoryRenameTextHelper != null)
                {
                    if (categoryRenameTextHelper.OldCategoryLocalizableNames.ContainsKey(definition))
                    {
                        GlobalFunctions.RenameLanguageKeys(loggingSystemHelper.NewPdbLanguageSystem.Languages, categoryRenameTextHelper.OldCategoryLocalizableNames[definition].LocalizableName, definition.LocalizableName);
                        // Also moves the category's node in the text system from the old
                        // hierarchical key to the new one. The category name serves as both the
                        // item name and the node text.
                        RenameCategoryInTextSystem(categoryRenameTextHelper.OldCategoryLocalizableNames[definition].HierarchicalItemKey, definition.GetHierarchicalItemKey(), definition.Name, definition.Name);
                    }
                    foreach (EventItem eventItem in definition.Events)
                    {
                        if(categoryRenameTextHelper.OldEventItemLocalizableTexts.ContainsKey(eventItem))
                        {
                            GlobalFunctions.RenameLanguageKeys(loggingSystemHelper.NewPdbLanguageSystem.Languages, categoryRenameTextHelper.OldEventItemLocalizableTexts[eventItem], eventItem.LocalizableText);
                        }
                        if (categoryRenameTextHelper.OldEventItemLocalizableNames.ContainsKey(eventItem))
                        {
                            GlobalFunctions.RenameLanguageKeys(loggingSystemHelper.NewPdbLanguageSystem.Languages, categoryRenameTextHelper.OldEventItemLocalizableNames[eventItem], eventItem.LocalizableName);
                        }
                    }
                    foreach (Category category in definition.Categories)
                    {
                        SetCategoryNewEventItemtDefinitionLocalizableNames(category, categoryRenameTextHelper);
                    }
                }
            }

            /// <summary>
            /// Passes the rename to the text group helper of the language system, so its view node
            /// follows the category's new key and name.
            /// </summary>
            private void RenameCategoryInTextSystem(string oldHierarchicalItemKey, string newHierarchicalItemKey, string newItemName, string newViewNodeText)
            {
                loggingSystemHelper.LoggingSystem.DBConnect.GetLanguageSystemHelper().TextGroupHelper.groupDefinitionHelper.RenameSystemViewNode(oldHierarchicalItemKey, newHierarchicalItemKey, newItemName, newViewNodeText);
            }

            #endregion

        }

        #endregion
    }
}
