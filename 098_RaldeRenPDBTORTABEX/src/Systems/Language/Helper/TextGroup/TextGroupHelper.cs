/*
 * Mirrors a tree of text groups, held in the language system's TextGroups collection, as view
 * nodes under the system root, and lets editor tables read and change those groups. The outer
 * class works out which collection a view node refers to and hands the work to the nested helper.
 * A node that maps to no TextGroup uses the top-level collection; otherwise it uses the group's
 * own child collection or its parent's collection. The nested helper builds one-column editor
 * tables and turns added, deleted and modified rows into model changes. It keeps view nodes,
 * hierarchical item keys and every language's localized texts in step with each change. View node
 * keys take their numeric suffix from one static counter shared by all instances.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Language.Helper.TextGroup
{
    #region Using directives
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using RaldeRen.ProjectFileModel.Internals;
    using MelveLor.PDB;
    using MelveLor.PDB.Collections;
    #endregion Using directives

    internal class TextGroupHelper : GroupsHelper<LanguageSystemHelper>
    {

        #region Fields

        /// <summary>
        /// Suffix for view node keys, appended to Symbols.TextGroup and incremented by both node
        /// factories of the nested helper; being static, it keeps counting across all helper
        /// instances rather than restarting per instance.
        /// </summary>
        private static int keyIndexForViewNode = 0;

        private LanguageSystemHelper languageSystemHelper;

        /// <summary>
        /// Does the actual model and view work; the outer overrides only choose the right
        /// collection and node before calling it.
        /// </summary>
        internal GroupDefinitionHelper groupDefinitionHelper;

        #endregion
        #region Constructors
        internal TextGroupHelper(LanguageSystemHelper languageSystemHelper) : base(languageSystemHelper)
        {
            this.languageSystemHelper = languageSystemHelper;
            // Built from the same language system helper, so both classes read and change one
            // model and one SystemRoot.
            this.groupDefinitionHelper = new GroupDefinitionHelper(this.languageSystemHelper);
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Builds view nodes for the whole existing model tree, starting from the top-level
        /// collection; nodes are added without raising node-added events.
        /// </summary>
        internal override void Initialize(Node viewNodeParent)
        {
            this.InitializeGroups(viewNodeParent, this.languageSystemHelper.NewPdbLanguageSystem.TextGroups);
        }

        /// <summary>
        /// A parent node that maps to a TextGroup gets the new group as a child; any other parent,
        /// such as the system node itself, adds to the top-level collection. The new group has no
        /// name, so AddDefinition gives it a default one built from the "TextGroup.New" resource
        /// text.
        /// </summary>
        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            ProjectFileModel.TextGroup textGroup = GlobalFunctions.GetHierarchicalItemFromViewNode(this.languageSystemHelper.LanguageSystem.DBConnect, viewNodeParent) as ProjectFileModel.TextGroup;
            ProjectFileModel.TextGroupCollection textGroupCollection = textGroup == null ? this.languageSystemHelper.NewPdbLanguageSystem.TextGroups : textGroup.TextGroups;
            return this.groupDefinitionHelper.AddDefinition(viewNodeParent, textGroupCollection, new ProjectFileModel.TextGroup(), false);
        }

        /// <summary>
        /// Removal needs the collection that holds the group, which is the parent group's
        /// TextGroups when the parent is a TextGroup and the top-level collection otherwise; the
        /// node must map to a TextGroup, because its Parent is read straight away.
        /// </summary>
        internal override bool RemoveViewNode(Node viewNode)
        {
            ProjectFileModel.TextGroup textGroupDelete = GlobalFunctions.GetHierarchicalItemFromViewNode(this.languageSystemHelper.LanguageSystem.DBConnect, viewNode) as ProjectFileModel.TextGroup;
            ProjectFileModel.TextGroupCollection textGroupCollection = textGroupDelete.Parent.GetType() == typeof(ProjectFileModel.TextGroup) ? ((ProjectFileModel.TextGroup)textGroupDelete.Parent).TextGroups : this.languageSystemHelper.NewPdbLanguageSystem.TextGroups;
            return this.groupDefinitionHelper.RemoveDefinition(viewNode, textGroupCollection, false);
        }

        /// <summary>
        /// Produces a one-row table describing the node itself rather than its children.
        /// </summary>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            SystemTypes systemType = (SystemTypes)GlobalFunctions.GetDBParameterFromViewNode(viewNode, DBPNames.SystemType);
            EditorTable editorTableText = null;
            // Only RaldeRen nodes are backed by model groups; for other system types a throwaway
            // TextGroup named after the node text is shown and is never added to any collection.
            if (systemType == SystemTypes.RaldeRen)
            {
                ProjectFileModel.TextGroup textGroup = GlobalFunctions.GetHierarchicalItemFromViewNode(this.languageSystemHelper.LanguageSystem.DBConnect, viewNode) as ProjectFileModel.TextGroup;
                editorTableText = this.groupDefinitionHelper.GetDefinition(viewNode, textGroup);
            }
            else
            { 
                ProjectFileModel.TextGroup textGroup = new ProjectFileModel.TextGroup();
                // Get name from viewNode text
                textGroup.Name = viewNode.Text;
                editorTableText = this.groupDefinitionHelper.GetDefinition(viewNode, textGroup);
            }
            // AcceptChanges marks the filled row as unchanged, so later edits show up as modified
            // rows, and EndInit closes the BeginInit opened in GetEditorTable.
            if (editorTableText != null)
            {
                editorTableText.ParentNode = viewNode;
                editorTableText.AcceptChanges();
                editorTableText.EndInit();
            }
            return editorTableText;
        }

        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            // The table's Name column is handed to the helper as the column that identifies rows.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, DataColumns.Name);
            // Acts only when exactly one row was modified; a table with no change, or with more
            // than one changed row, is left as it is.
            if (editorTableHelper != null && editorTableHelper.ModifiedRows.Count == 1)
            {
                ProjectFileModel.TextGroup textGroup = GlobalFunctions.GetHierarchicalItemFromViewNode(this.languageSystemHelper.LanguageSystem.DBConnect, viewNode) as ProjectFileModel.TextGroup;
                ProjectFileModel.TextGroupCollection textGroupCollection = textGroup.Parent.GetType() == typeof(ProjectFileModel.TextGroup) ? ((ProjectFileModel.TextGroup)textGroup.Parent).TextGroups : this.languageSystemHelper.NewPdbLanguageSystem.TextGroups;
                // ModifyDefinition searches by name below the node it is given, so the renamed
                // node's parent is looked up in FlatNodes and passed instead of the node itself; a
                // fresh dictionary is used because this is a single rename, not a batch.
                this.groupDefinitionHelper.ModifyDefinition(this.languageSystemHelper.LanguageSystem.SystemRoot.FlatNodes[viewNode.ParentKey], textGroupCollection, editorTableHelper.ModifiedRows[0], new Dictionary<string, ProjectFileModel.TextGroup>());
                editorTable.AcceptChanges();
            }
        }

        /// <summary>
        /// Produces one row per child group of the node, for the list view of that node.
        /// </summary>
        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            SystemTypes systemType = (SystemTypes)GlobalFunctions.GetDBParameterFromViewNode(viewNode, DBPNames.SystemType);
            EditorTable editorTableDef = null;
            if (systemType == SystemTypes.RaldeRen)
            {
                ProjectFileModel.TextGroup textGroup = GlobalFunctions.GetHierarchicalItemFromViewNode(this.languageSystemHelper.LanguageSystem.DBConnect, viewNode) as ProjectFileModel.TextGroup;
                ProjectFileModel.TextGroupCollection textGroupCollection = textGroup == null ? this.languageSystemHelper.NewPdbLanguageSystem.TextGroups : textGroup.TextGroups;
                editorTableDef = this.groupDefinitionHelper.GetDefinitions(viewNode, textGroupCollection);
            }
            else
            { 
                ProjectFileModel.TextGroup textGroup = new ProjectFileModel.TextGroup();
                // Get name from viewNode text
                textGroup.Name = viewNode.Text;
                // The throwaway group's child collection is only a placeholder here: for
                // non-RaldeRen nodes GetDefinitions ignores it and builds the rows from the view
                // node's children.
                editorTableDef = this.groupDefinitionHelper.GetDefinitions(viewNode, textGroup.TextGroups);
            }
            if (editorTableDef != null)
            {
                editorTableDef.ParentNode = viewNode;
                editorTableDef.AcceptChanges();
                editorTableDef.EndInit();
                return editorTableDef;
            }
            return null;
        }

        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, DataColumns.Name);
            ProjectFileModel.TextGroup textGroup = GlobalFunctions.GetHierarchicalItemFromViewNode(this.languageSystemHelper.LanguageSystem.DBConnect, viewNode) as ProjectFileModel.TextGroup;
            // As in CreateNewViewNode, a node that maps to no TextGroup works on the top-level
            // collection.
            ProjectFileModel.TextGroupCollection textGroupCollection = textGroup == null ? this.languageSystemHelper.NewPdbLanguageSystem.TextGroups : textGroup.TextGroups;
            if (textGroupCollection != null)
            { 
                // Deletions run first, then renames, then additions. Removing first frees names,
                // so added or renamed rows can reuse them, and additions run last, so they can also
                // reuse a name a rename freed.
                this.groupDefinitionHelper.RemoveDefinitions(viewNode, textGroupCollection, editorTableHelper);
                this.groupDefinitionHelper.ModifyDefinitions(viewNode, textGroupCollection, editorTableHelper);
                this.groupDefinitionHelper.AddDefinitions(viewNode, textGroupCollection, editorTableHelper);
                // Accepting the changes afterwards stops the same added, deleted or modified rows
                // from being applied again on the next save.
                editorTable.AcceptChanges();
            }
        }

        /// <summary>
        /// Depth-first walk: each group's node is created before its children's, so every child has
        /// its parent node to attach to; a null or empty collection ends that branch.
        /// </summary>
        private void InitializeGroups(Node viewNodeParent, ProjectFileModel.TextGroupCollection textGroups)
        {
            if (textGroups == null || textGroups.Count == 0)
            {
                return;
            }
            foreach (ProjectFileModel.TextGroup textGroup in textGroups)
            {
                Node viewNode = this.groupDefinitionHelper.AddViewNode(viewNodeParent, textGroup, false);
                this.InitializeGroups(viewNode, textGroup.TextGroups);
            }
        }

        #endregion //Internal methods

        #region Internal classes
        /// <summary>
        /// Carries out every model and view change for text groups: editor tables, view nodes,
        /// default names, renames with clash handling, and cleanup of localized texts.
        /// </summary>
        internal class GroupDefinitionHelper : RaldeRen.PDB.TORTABEX.GroupDefinitionHelper<LanguageSystemHelper, ProjectFileModel.TextGroup, ProjectFileModel.TextGroupCollection>
        {
            private LanguageSystemHelper languageSystemHelper;

            private RaldeRen.ProjectFileModel.TextGroup textGroupDefaultValues = new RaldeRen.ProjectFileModel.TextGroup();
 
            #region Constructors
            internal GroupDefinitionHelper(LanguageSystemHelper languageSystemHelper) : base(languageSystemHelper)
            {
                this.languageSystemHelper = languageSystemHelper;
            }
            #endregion // Constructors
            
            #region Internal methods
                      
            /// <summary>
            /// For RaldeRen nodes each group in the collection becomes one row, in collection
            /// order, and a null collection leaves the table empty; for other system types the rows
            /// come from the view node's children, each named after the child's text.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode, ProjectFileModel.TextGroupCollection definition)
            {
                EditorTable editorTableDef = this.GetEditorTable(viewNode);
                SystemTypes systemType = (SystemTypes)GlobalFunctions.GetDBParameterFromViewNode(viewNode, DBPNames.SystemType);
                if (systemType == SystemTypes.RaldeRen)
                {
                    if (definition != null && editorTableDef != null)
                    {
                        foreach (ProjectFileModel.TextGroup definitionChild in definition)
                        {
                            this.CreateNewDataRow(editorTableDef, definitionChild);
                        }
                    }
                }
                else 
                {
                    foreach (Node childNode in viewNode.Children)
                    {
                        ProjectFileModel.TextGroup textGroup = new ProjectFileModel.TextGroup();
                        // Get name from childNode text
                        textGroup.Name = childNode.Text;
                        this.CreateNewDataRow(editorTableDef, textGroup);
                    }
                }
                return editorTableDef;
            }

            /// <summary>
            /// Same table layout as GetDefinitions, but holding only the single row for the given
            /// group.
            /// </summary>
            internal override EditorTable GetDefinition(Node viewNode, ProjectFileModel.TextGroup definition)
            {
                EditorTable editorTableDef = this.GetEditorTable(viewNode);
                if (editorTableDef != null)
                {
                    this.CreateNewDataRow(editorTableDef, definition);
                }
                return editorTableDef;
            }

            /// <summary>
            /// Each added row becomes a new TextGroup named from the row; a row with an empty name
            /// falls back to the default name in AddDefinition, and node-added events are raised
            /// for each group.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, ProjectFileModel.TextGroupCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    ProjectFileModel.TextGroup definition = new ProjectFileModel.TextGroup();
                    this.WriteInObject(definition, dataRowInfo);
                    this.AddDefinition(viewNodeParent, definitionParent, definition, true);
                }
            }

            /// <summary>
            /// With a null collection nothing is added and null is returned. Otherwise the group
            /// goes into the model before its view node is built, and the node takes its key and
            /// full name from the group.
            /// </summary>
            internal override Node AddDefinition(Node viewNodeParent, ProjectFileModel.TextGroupCollection definitionParent, ProjectFileModel.TextGroup definition, bool withEvent)
            {
                if (definitionParent != null)
                {
                    if (String.IsNullOrEmpty(definition.Name))
                        definition.Name = this.GetObjectDefaultName(definitionParent, this.languageSystemHelper.ResTexts.GetText("TextGroup.New"));
                    definitionParent.Add(definition);
                    return this.AddViewNode(viewNodeParent, definition, withEvent);
                }
                return null;
            }

            /// <summary>
            /// Each deleted row is matched to a node by its name below the given node; when no node
            /// is found, RemoveDefinition gets null, returns false and the row is skipped.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeDelete, ProjectFileModel.TextGroupCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                {
                    this.RemoveDefinition(GlobalFunctions.FindViewNodeByName(viewNodeDelete, dataRowInfo.Name, true), definitionParent, true);
                }
            }

            /// <summary>
            /// The group is found by the node's text in the given collection. Its texts and its
            /// descendants' texts are gathered before it is removed, and those localized texts are
            /// dropped from every language. The group then leaves the model. The optional
            /// before-deleted event fires while the node is still in the tree, so listeners can
            /// still reach it, and then the node is removed. False means nothing changed, because
            /// the node or collection was null or no group had that name.
            /// </summary>
            internal override bool RemoveDefinition(Node viewNodeDelete, ProjectFileModel.TextGroupCollection definitionParent, bool withEvent)
            {
                if (viewNodeDelete != null && definitionParent != null)
                {
                    ProjectFileModel.TextGroup textGroupDelete = definitionParent.GetNamedElement(viewNodeDelete.Text) as ProjectFileModel.TextGroup;
                    if (textGroupDelete != null)
                    {
                        List<string> localizedTextNames = this.GetTextGroupTextLocalizableNames(textGroupDelete);
                        GlobalFunctions.RemoveLocalizedTexts(this.languageSystemHelper.NewPdbLanguageSystem.Languages, localizedTextNames);
                        definitionParent.Remove(textGroupDelete);
                        if (withEvent)
                        {
                            this.languageSystemHelper.LanguageSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.RaldeRen, viewNodeDelete.Key));
                        }
                        this.languageSystemHelper.LanguageSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// One dictionary is shared by all modified rows of the batch, so a group parked under
            /// a dummy name by one row can be picked up by a later row that renames from that name.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNodeParent, ProjectFileModel.TextGroupCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                Dictionary<string, ProjectFileModel.TextGroup> dummyNameDefintions = new Dictionary<string, ProjectFileModel.TextGroup>();
                foreach (DataRowInfoModified dataRowInfo in editorTableHelper.ModifiedRows)
                {
                    this.ModifyDefinition(viewNodeParent, definitionParent, dataRowInfo, dummyNameDefintions);
                }
            }

            /// <summary>
            /// Swap example with rows A→B and B→A, provided IsNameExisting lets both through. Row
            /// one parks group B under a dummy name, records it under "B" and renames A to B. Row
            /// two finds "B" in the dictionary, so it takes the parked group and its dummy-named
            /// node and renames them to A. The two groups end up swapped.
            /// </summary>
            internal override void ModifyDefinition(Node viewNodeParent, ProjectFileModel.TextGroupCollection definitionParent, DataRowInfoModified dataRowInfoModified, Dictionary<string, ProjectFileModel.TextGroup> dummyNameDefintions)
            {
                // A row whose name did not change needs no work.
                if (dataRowInfoModified.OldName != dataRowInfoModified.Name)
                {
                    Node viewNodeModify = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.OldName, true);
                    // No node with the old name below the parent means there is nothing to rename.
                    if (viewNodeModify == null)
                    {
                        return;
                    }
                    Node viewNodeExists = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.Name, true);
                    // When IsNameExisting returns true for the target name, the row is skipped and
                    // nothing is renamed.
                    if (GlobalFunctions.IsNameExisting(viewNodeExists, viewNodeModify, dataRowInfoModified))
                    {
                        return;
                    }
                    ProjectFileModel.TextGroup pdbTextGroupChanged = null;
                    ProjectFileModel.TextGroup pdbTextGroupExisting = null;
                    pdbTextGroupChanged = definitionParent.GetNamedElement(dataRowInfoModified.OldName) as ProjectFileModel.TextGroup;
                    pdbTextGroupExisting = definitionParent.GetNamedElement(dataRowInfoModified.Name) as ProjectFileModel.TextGroup;
                    // A dictionary hit means an earlier row in this batch moved the group with
                    // OldName to a dummy name, so that group and its node, found by its current
                    // dummy name, are the ones to rename; the entry is removed so it cannot be
                    // used twice.
                    if (dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                    {
                        pdbTextGroupChanged = dummyNameDefintions[dataRowInfoModified.OldName];
                        viewNodeModify = GlobalFunctions.FindViewNodeByName(viewNodeParent, pdbTextGroupChanged.Name, true);
                        dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                    }
                    // A sibling already holding the target name is moved to a new dummy name
                    // first, so the rename cannot create a duplicate; it is recorded under its old
                    // name for any later row that renames from that name.
                    if (pdbTextGroupExisting != null)
                    {
                        dummyNameDefintions.Add(pdbTextGroupExisting.Name, pdbTextGroupExisting);
                        this.RenameTextGroup(pdbTextGroupExisting, viewNodeExists, pdbTextGroupExisting.Name, GlobalFunctions.CreateNewDummyName());
                    }
                    this.RenameTextGroup(pdbTextGroupChanged, viewNodeModify, dataRowInfoModified.OldName, dataRowInfoModified.Name);
                }  
            }

            /// <summary>
            /// Opens the table with BeginInit and leaves it open; callers must call EndInit after
            /// filling it, as GetParameterForView and GetGroupsForView do.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();

                editorTable.Configuration = this.GetConfiguration(viewNode);
                // Editing, deleting, dragging and adding rows are all allowed only when the node
                // allows adding child nodes; otherwise the functions are set to 0 and the table
                // cannot be edited.
                if ((viewNode.Functions & EditFunctions.AllowNodeAdd) == EditFunctions.AllowNodeAdd)
                {
                    editorTable.Functions = EditFunctions.AllowEdit | EditFunctions.AllowDelete | EditFunctions.AllowDragDrop | EditFunctions.AllowNodeAdd;
                }
                else
                { 
                    editorTable.Functions = 0;
                }
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.TextGroupNode";
                editorTable.Symbol = viewNode.Symbol;
                editorTable.Caption = this.languageSystemHelper.ResTexts.GetText("TextGroups.Caption");
                editorTable.CaptionItems = this.languageSystemHelper.ResTexts.GetText("TextGroup.Caption");
                editorTable.CreateAddRowService(this.languageSystemHelper.ResTexts.GetText("TextGroup.New"), DataColumns.Name);

                // The auto-increment UniqueDataRow column is the primary key, so rows stay
                // distinct even when two of them hold the same Name.
                editorTable.PrimaryKey = new System.Data.DataColumn[] { editorTable.Columns.AddAutoIncrement(DataColumns.UniqueDataRow) };
                editorTable.Columns.Add<string>(DataColumns.Name, string.Empty, true);

                return editorTable;
            }

            /// <summary>
            /// Shows the Name column frozen at index 1, with the invalid inputs that apply to
            /// development group names of the RaldeRen system, and adds UniqueDataRow as an
            /// invisible column.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(this.languageSystemHelper.ResTexts);

                ConfigurationEntry configurationEntryName = configurationDictionary.AddVisibleConfigurationEntry(DataColumns.Name, FieldType.Text, "Text.Column.Name");
                configurationEntryName.FrozenColumnIndex = 1;
                configurationEntryName.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Development,
                                                                                      SystemTypes.RaldeRen,
                                                                                      NodeTypes.Group,
                                                                                      false,
                                                                                      configurationEntryName.ClipboardName);


                configurationDictionary.AddInvisibleConfigurationEntry(DataColumns.UniqueDataRow);
                return configurationDictionary;
            }

            /// <summary>
            /// The node is attached under SystemRoot before any event fires, so listeners find it
            /// in the tree; the added event is raised only when withEvent is set, which
            /// AddDefinitions sets and Initialize and the outer CreateNewViewNode do not.
            /// </summary>
            internal override Node AddViewNode(Node viewNodeParent, ProjectFileModel.TextGroup definition, bool withEvent)
            {
                Node viewNodeChild = this.CreateNewViewNode(viewNodeParent, definition);
                this.languageSystemHelper.LanguageSystem.SystemRoot.AddSubNode(viewNodeChild);

                if (withEvent)
                {
                    this.languageSystemHelper.LanguageSystem.OnAfterNodeAdded(new NodeEventArgs(viewNodeChild.SystemType, viewNodeChild.Key));
                }
                return viewNodeChild;
            }

            /// <summary>
            /// Passes the group's full name along, so the display name, order, symbols and edit
            /// functions of the node all depend on where the group sits in the hierarchy.
            /// </summary>
            internal override Node CreateNewViewNode(Node viewNodeParent, ProjectFileModel.TextGroup definition)
            {
                return this.CreateNewViewNode(SystemTypes.RaldeRen, NodeTypes.Group, viewNodeParent.Key, definition.GetHierarchicalItemKey(), definition.Name, definition.GetFullName());
            }

            internal override void CreateNewDataRow(EditorTable editorTable, ProjectFileModel.TextGroup definition)
            {
                System.Data.DataRow dataRow = editorTable.NewRow();
                this.WriteInDataRow(definition, dataRow);
                editorTable.Rows.Add(dataRow);
            }

            /// <summary>
            /// Only the Name column is written; a null group or row leaves everything untouched.
            /// </summary>
            internal override void WriteInDataRow(ProjectFileModel.TextGroup definition, System.Data.DataRow dataRow)
            {
                if (definition != null && dataRow != null)
                {
                    dataRow[DataColumns.Name] = definition.Name;
                }
            }

            /// <summary>
            /// A dummy name, when given, wins over the row and ends the method. Otherwise Name is
            /// taken from the row's "Name" value, with string.Empty as the fallback, and it is
            /// assigned only when it differs from the current name.
            /// </summary>
            internal override void WriteInObject(ProjectFileModel.TextGroup definition, DataRowInfo dataRowInfo, object dummyName = null)
            {
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    if (dummyName != null)
                    {
                        definition.Name = dummyName as string;
                        return;
                    }
                    if (definition.Name != (dataRowInfo.GetValue("Name", string.Empty) as string))
                        definition.Name = dataRowInfo.GetValue("Name", string.Empty) as string;
                }
            }

            internal override string GetObjectDefaultName(ProjectFileModel.TextGroupCollection definitionParent, string defaultPrefix)
            {
                return GlobalFunctions.GetObjectDefaultName(definitionParent, defaultPrefix);
            }

            /// <summary>
            /// True when some direct child of SystemRoot holds the given hierarchical item key.
            /// </summary>
            internal bool IsNodeInLangaugeSystem(string hierarchicalItemKeySystem)
            {
                return this.GetNodeInLanguageSystem(hierarchicalItemKeySystem) != null;
            }

            /// <summary>
            /// Takes the matching node straight out of SystemRoot.Children without raising a delete
            /// event; a key with no match changes nothing.
            /// </summary>
            internal void RemoveNodeInLanguageSystem(string hierarchicalItemKeySystem)
            {
                Node viewNode = this.GetNodeInLanguageSystem(hierarchicalItemKeySystem);
                if (viewNode != null)
                {
                    this.languageSystemHelper.LanguageSystem.SystemRoot.Children.Remove(viewNode);
                }
            }

            /// <summary>
            /// Only the direct children of SystemRoot are checked, not deeper nodes; a null or
            /// empty key, or a missing root, gives null.
            /// </summary>
            private Node GetNodeInLanguageSystem(string hierarchicalItemKeySystem)
            {
                if (!String.IsNullOrEmpty(hierarchicalItemKeySystem))
                {
                    if (this.languageSystemHelper?.LanguageSystem?.SystemRoot != null)
                    {
                        foreach (Node childNode in this.languageSystemHelper.LanguageSystem.SystemRoot.Children)
                        {
                            // The parameter is checked for existence and for DBNull before the
                            // cast, so nodes without a usable key are passed over instead of
                            // failing the comparison.
                            if (childNode.DBParameters.Contains(DBPNames.HierarchicalItemKey)
                                && childNode.DBParameters[DBPNames.HierarchicalItemKey].Value != DBNull.Value
                                && (string)childNode.DBParameters[DBPNames.HierarchicalItemKey].Value == hierarchicalItemKeySystem)
                            {
                                return childNode;
                            }
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// The display text starts as the name and the symbols start as LanguageTextGroup;
            /// TranslateGroupNameFromDBToExplorer may replace them for the main groups and their
            /// subtrees. The Name parameter always keeps the untranslated name. The key is
            /// Symbols.TextGroup followed by the counter, so with the counter at 5 the suffix is
            /// "5" and the counter moves to 6.
            /// </summary>
            internal Node CreateNewViewNode(SystemTypes systemType, NodeTypes nodeType, string viewNodeParentKey, string hierarchicalItemKey, string name, string itemFullName = null)
            {
                string language = name;
                int orderNum = 0;
                string symbol = Symbols.LanguageTextGroup;
                string symbolSelected = Symbols.LanguageTextGroup;
                this.TranslateGroupNameFromDBToExplorer(itemFullName, ref language, out orderNum, ref symbol, ref symbolSelected);
                // The node itself takes the language system's SystemType, while the systemType
                // argument is stored only in the node's parameters.
                Node newViewNode = new Node(this.languageSystemHelper.LanguageSystem.SystemType, NodeTypes.Group, language, Symbols.TextGroup + (TextGroupHelper.keyIndexForViewNode++), viewNodeParentKey)
                {
                    Symbol = symbol,
                    SymbolSelected = symbolSelected,
                    OrderNum = orderNum,
                    Functions = this.GetEditFunctions(itemFullName),
                    DBParameters =
                    {
                        {DBPNames.SystemType, new DBParameter(systemType)},
                        {DBPNames.NodeType, new DBParameter(nodeType)},
                        {DBPNames.Name, new DBParameter(name)},
                        {DBPNames.HierarchicalItemKey, new DBParameter(hierarchicalItemKey)}
                    }
                };
                newViewNode.ApplyChanges();
                return newViewNode;
            }

            /// <summary>
            /// Unlike CreateNewViewNode, the caller supplies the display text, order number, edit
            /// functions and symbols, and nothing is translated; the key still takes the next
            /// counter value.
            /// </summary>
            internal Node CreateSystemNewViewNode(SystemTypes systemType, NodeTypes nodeType, string viewNodeParentKey, string hierarchicalItemKey, string name, string textGroupText, EditFunctions editFunction, int textGroupOrderNumber, string symbolName, string symbolSelectedName)
            {
                Node newViewNode = new Node(this.languageSystemHelper.LanguageSystem.SystemType, NodeTypes.Group, textGroupText, Symbols.TextGroup + (TextGroupHelper.keyIndexForViewNode++), viewNodeParentKey)
                {
                    Symbol = symbolName,
                    SymbolSelected = symbolSelectedName,
                    OrderNum = textGroupOrderNumber,
                    Functions = editFunction,
                    DBParameters =
                    {
                        {DBPNames.SystemType, new DBParameter(systemType)},
                        {DBPNames.NodeType, new DBParameter(nodeType)},
                        {DBPNames.Name, new DBParameter(name)},
                        {DBPNames.HierarchicalItemKey, new DBParameter(hierarchicalItemKey)}
                    }
                };
                newViewNode.ApplyChanges();
                return newViewNode;
            }

            /// <summary>
            /// Finds the node by its old hierarchical key, updates its key, Name parameter and
            /// display text, and raises the updated event; only this node's own parameters change,
            /// and descendants' keys are left as they are.
            /// </summary>
            internal void RenameSystemViewNode(string oldHierarchicalItemKey, string newHierarchicalItemKey, string newName, string newTextGroupText)
            {
               Node viewNode = GlobalFunctions.FindViewNodeByHierarchicalItemKey(this.languageSystemHelper.LanguageSystem.SystemRoot, oldHierarchicalItemKey);
                if (viewNode != null)
                {
                    viewNode.DBParameters[DBPNames.HierarchicalItemKey].Value = newHierarchicalItemKey;
                    viewNode.DBParameters[DBPNames.Name].Value = newName;
                    viewNode.Text = newTextGroupText;
                    this.languageSystemHelper.LanguageSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.RaldeRen, viewNode.Key));
                }
            }

            /// <summary>
            /// The before-deleted event fires while the node is still attached; no model group is
            /// touched, and an unknown key does nothing.
            /// </summary>
            internal void RemoveSystemViewNode(string hierarchicalItemKey)
            {
                Node viewNode = GlobalFunctions.FindViewNodeByHierarchicalItemKey(this.languageSystemHelper.LanguageSystem.SystemRoot, hierarchicalItemKey);
                if (viewNode != null)
                {
                    this.languageSystemHelper.LanguageSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.RaldeRen, viewNode.Key));
                    this.languageSystemHelper.LanguageSystem.SystemRoot.RemoveSubNode(viewNode);
                }
            }

            /// <summary>
            /// Collects the LocalizableText of every text in the groups FlattenHierarchy yields for
            /// this group, and removes those keys from each language's LocalizedTexts; the list is
            /// rebuilt for every language.
            /// </summary>
            private void RemoveTextGroupDefinitions(ProjectFileModel.TextGroup newPdbTextGroupDelete)
            {
                IEnumerable<ProjectFileModel.TextGroup> localizatinTexts = newPdbTextGroupDelete.FlattenHierarchy(textGroup => textGroup.TextGroups);
                foreach (ProjectFileModel.Language language in this.languageSystemHelper.NewPdbLanguageSystem.Languages)
                {
                    List<string> textGroupTexts = new List<string>();
                    foreach (ProjectFileModel.TextGroup textGroup in localizatinTexts)
                    {
                        IEnumerable<string> localizableTexts = textGroup.Texts.Select(txtDef => txtDef.LocalizableText);
                        textGroupTexts.AddRange(localizableTexts);
                    }
                    language.LocalizedTexts.RemoveByKeys(textGroupTexts);
                }
            }

            /// <summary>
            /// Each text's LocalizableText is captured, keyed by its TextDefinition, before the
            /// name changes, and compared with the value read afterwards so language keys can be
            /// renamed from old to new. The old and new hierarchical keys are likewise read on
            /// either side of the rename, so the keys stored in this node and the nodes below it
            /// can be replaced.
            /// </summary>
            private void RenameTextGroup(ProjectFileModel.TextGroup textGroup, Node viewNode, string oldName, string newName)
            {
                Dictionary<ProjectFileModel.TextDefinition, string> oldTextDefinitionLocalizableNames = this.GetTextGroupOldTextDefintionLocalizableNames(textGroup);
                string oldHierarchicalKey = textGroup.GetHierarchicalItemKey();
                textGroup.Name = newName;
                this.SetTextGroupNewTextDefinitionLocalizableNames(textGroup, oldTextDefinitionLocalizableNames);
                string newHierarchicalKey = textGroup.GetHierarchicalItemKey();
                GlobalFunctions.ChangeHiarchicalKeys(viewNode, oldHierarchicalKey, newHierarchicalKey);
                viewNode.DBParameters[DBPNames.Name].Value = newName;
                viewNode.DBParameters[DBPNames.HierarchicalItemKey].Value = textGroup.GetHierarchicalItemKey();
                viewNode.Text = newName;
                viewNode.ApplyChanges();
                this.languageSystemHelper.LanguageSystem.OnAfterNodeUpdated(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
            }

            /// <summary>
            /// A null full name gives no functions. Groups below Application get the full set, and
            /// so does every group when the connection's QuadatoFlag is set; the first check wins,
            /// so with the flag set Application itself also gets the full set. Application alone
            /// gets only AllowNodeAdd. Components, Dialogs and their subtrees get none unless the
            /// flag is set.
            /// </summary>
            private EditFunctions GetEditFunctions(string groupFullName)
            {
                EditFunctions editFunctions = EditFunctions.None;
                if (groupFullName != null)
                {
                    // The "." in the prefix check keeps a name such as Application followed by
                    // other letters from counting as a child of Application.
                    if (groupFullName.StartsWith(DBGroupNames.Application + ".") || this.languageSystemHelper.LanguageSystem.DBConnect.QuadatoFlag)
                    {
                        editFunctions = EditFunctions.AllowEdit | EditFunctions.AllowDelete | EditFunctions.AllowDragDrop | EditFunctions.AllowNodeAdd;
                    }
                    else if (groupFullName == DBGroupNames.Application)
                    {
                        editFunctions = EditFunctions.AllowNodeAdd;
                    }
                }
                return editFunctions;
            }

            /// <summary>
            /// The three main groups get order 0, 100 and 200 and a display name from the
            /// "MainGroup." resource text for their full name. Any other group keeps its name and
            /// order 0. The symbols become LanguageApplication for the Application subtree and
            /// LanguageComponents for the Components and Dialogs subtrees; all other groups keep
            /// what the caller passed. Example: Components plus ".X" keeps its own name and order 0
            /// but gets the components symbols.
            /// </summary>
            private void TranslateGroupNameFromDBToExplorer(string FullName, ref string GroupName, out int orderNum, ref string symbol, ref string symbolSelected)
            {
                orderNum = 0;
                if (FullName == DBGroupNames.Application || FullName == DBGroupNames.Dialogs || FullName == DBGroupNames.Components)
                {
                    switch (FullName) 
                    {
                        case DBGroupNames.Application:
                            orderNum = 0;
                            break;
                        case DBGroupNames.Components:
                            orderNum = 100;
                            break;
                        case DBGroupNames.Dialogs:
                            orderNum = 200;
                            break;
                    }
                    GroupName = this.languageSystemHelper.ResTexts.GetText("MainGroup." + FullName);
                }
                if (FullName == DBGroupNames.Application || FullName.StartsWith(DBGroupNames.Application + "."))
                {
                    symbol = Symbols.LanguageApplication;
                    symbolSelected = Symbols.LanguageApplication;
                }
                else if (FullName == DBGroupNames.Components || FullName.StartsWith(DBGroupNames.Components + "." ) || FullName == DBGroupNames.Dialogs || FullName.StartsWith(DBGroupNames.Dialogs + "." )) 
                {
                    symbol = Symbols.LanguageComponents;
                    symbolSelected = Symbols.LanguageComponents;
                }
            }

            /// <summary>
            /// Collects the LocalizableText of the group's own texts first, then those of each
            /// child group in turn, depth-first.
            /// </summary>
            private List<string> GetTextGroupTextLocalizableNames(ProjectFileModel.TextGroup definition)
            {
                List<string> localizableNames = new List<string>();
                this.FillTextGroupTextLocalizableNames(definition, localizableNames);
                return localizableNames;
            }

            private void FillTextGroupTextLocalizableNames(ProjectFileModel.TextGroup definition, List<string> localizableNames)
            {
                if (definition != null)
                {
                    foreach (ProjectFileModel.TextDefinition textDefinition in definition.Texts)
                    {
                        localizableNames.Add(textDefinition.LocalizableText);
                    }

                    foreach (ProjectFileModel.TextGroup textGroupChild in definition.TextGroups)
                    { 
                        this.FillTextGroupTextLocalizableNames(textGroupChild, localizableNames);

                    }
                }
            }

            /// <summary>
            /// Snapshot taken before a rename: each TextDefinition object of the group and its
            /// descendants, mapped to the LocalizableText it had at that moment.
            /// </summary>
            private Dictionary<ProjectFileModel.TextDefinition, string> GetTextGroupOldTextDefintionLocalizableNames(ProjectFileModel.TextGroup definition)
            {
                Dictionary<ProjectFileModel.TextDefinition, string> oldTextDefinitionLocalizableNames = new Dictionary<ProjectFileModel.TextDefinition, string>();
                this.FillTextGroupOldTextDefintionLocalizableNames(oldTextDefinitionLocalizableNames, definition);
                return oldTextDefinitionLocalizableNames;
            }

            private void FillTextGroupOldTextDefintionLocalizableNames(Dictionary<ProjectFileModel.TextDefinition, string> oldTextDefinitionLocalizableNames, ProjectFileModel.TextGroup definition)
            { 
                if (definition != null)
                {
                    foreach (ProjectFileModel.TextDefinition textDefinition in definition.Texts)
                    {
                        oldTextDefinitionLocalizableNames.Add(textDefinition, textDefinition.LocalizableText);
                    }

                    foreach (ProjectFileModel.TextGroup textGroupChild in definition.TextGroups)
                    {
                        this.FillTextGroupOldTextDefintionLocalizableNames(oldTextDefinitionLocalizableNames, textGroupChild);
                    }
                }
            }

            /// <summary>
            /// Walks the same tree as the snapshot and renames each text's key in every language
            /// from its recorded old value to its current LocalizableText; texts missing from the
            /// snapshot are skipped.
            /// </summary>
            private void SetTextGroupNewTextDefinitionLocalizableNames(ProjectFileModel.TextGroup definition, Dictionary<ProjectFileModel.TextDefinition, string> oldTextDefinitionLocalizableNames)
            {
                if (definition != null && oldTextDefinitionLocalizableNames != null)
                {
                    foreach (ProjectFileModel.TextDefinition textDefinition in definition.Texts)
                    {
                        if (oldTextDefinitionLocalizableNames.ContainsKey(textDefinition))
                        {   
                            GlobalFunctions.RenameLanguageKeys(this.languageSystemHelper.NewPdbLanguageSystem.Languages, oldTextDefinitionLocalizableNames[textDefinition], textDefinition.LocalizableText);
                        }
                    }

                    foreach (ProjectFileModel.TextGroup textGroupChild in definition.TextGroups)
                    {
                        this.SetTextGroupNewTextDefinitionLocalizableNames(textGroupChild, oldTextDefinitionLocalizableNames);
                    }
                }
            }

            #endregion
        }
        #endregion Internal classes
    }

     
}
