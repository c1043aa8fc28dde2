/*
 * Links the project's multiplexer collection (NewPdbVariableSystem.Multiplexers) to nodes in the
 * system tree and to editor tables. The outer class is the entry point. Initialize adds one node
 * per multiplexer, and the Get methods build tables through the nested GroupDefinitionHelper,
 * ending initialization that GetEditorTable started. The Set methods pass edited rows back through
 * the same helper, which updates the model objects, the tree nodes and the node events together. A
 * rename to a name another multiplexer already holds, as in a swap, temporarily moves that other
 * multiplexer to a dummy name kept in a dictionary shared across one batch of modified rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using MelveLor.Development;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Multiplexer
{
    using Multiplexer = RaldeRen.ProjectFileModel.Multiplexer;

    /// <summary>
    /// Helper class for Multiplexer.
    /// </summary>
    class MultiplexerHelper : GroupsHelper<DataAccessSystemHelper>
    {
        #region Local Variables

        /// <summary>
        /// Shared by every instance and only ever incremented, so each new node key in the process
        /// is unique, e.g. Multiplexer0, then Multiplexer1.
        /// </summary>
        private static int keyIndexForViewNode = 0;
        DataAccessSystemHelper dataAccessSystemHelper;
        GroupDefinitionHelper groupDefinitionHelper;
        #endregion

        #region constructor / destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiplexerHelper"/> class.
        /// </summary>
        internal MultiplexerHelper(DataAccessSystemHelper dataAccessSystemHelper)
            : base(dataAccessSystemHelper)
        {
            this.dataAccessSystemHelper = dataAccessSystemHelper;

            this.groupDefinitionHelper = new GroupDefinitionHelper(dataAccessSystemHelper);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Initialize view (only first call for each project).
        /// </summary>
        /// <param name="viewNodeParent"></param>
        internal override void Initialize(Node viewNodeParent)
        {
            // Passes withEvent false, so the initial tree fill raises no node-added events.
            foreach (Multiplexer definition in this.dataAccessSystemHelper.NewPdbVariableSystem.Multiplexers)
            {
                this.groupDefinitionHelper.AddViewNode(viewNodeParent, definition, false);
            }
        }


        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            // Adds a blank Multiplexer, which AddDefinition gives a default name before it is
            // added to the collection and the tree.
            return this.groupDefinitionHelper.AddDefinition(viewNodeParent, dataAccessSystemHelper.NewPdbVariableSystem.Multiplexers, new Multiplexer(), false);
        }


        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            // Returns false when the node is null or no multiplexer carries the node's text as its
            // name.
            return this.groupDefinitionHelper.RemoveDefinition(viewNodeDelete, dataAccessSystemHelper.NewPdbVariableSystem.Multiplexers, false);
        }

        /// <summary>
        /// Gets the parameter for view.
        /// </summary>
        /// <param name="viewNode">The view node.</param>
        /// <returns></returns>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            // The cast yields null when the node's hierarchical item is not a multiplexer.
            // WriteInDataRow then skips the null definition, so the table gets one row holding
            // only the column defaults.
            Multiplexer definition = GlobalFunctions.GetHierarchicalItemFromViewNode(this.dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as Multiplexer;
            EditorTable editorTable = this.groupDefinitionHelper.GetDefinition(viewNode, definition);

            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                // Accepting the freshly filled rows makes them the baseline against which
                // EditorTableHelper later detects added, modified and deleted rows.
                editorTable.AcceptChanges();
                // Pairs with the BeginInit call in GetEditorTable, so the table stays in
                // initialization mode until every row is in.
                editorTable.EndInit();
            }

            return editorTable;
        }


        /// <summary>
        /// Sets the parameter from view.
        /// </summary>
        /// <param name="viewNode">The view node.</param>
        /// <param name="editorTable">The editor table. </param>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            EditorTableHelper etHelper = new EditorTableHelper(editorTable, MultiplexerConsts.Columns.Name);

            // A single-item view can carry at most one edit, so any other count of modified rows
            // writes nothing back.
            if (etHelper != null && etHelper.ModifiedRows.Count == 1)
            {
                // The parent node is passed because ModifyDefinition searches for nodes by name
                // among a parent's children. The new dictionary holds any dummy-named multiplexer
                // for this one edit only.
                this.groupDefinitionHelper.ModifyDefinition(dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes[viewNode.ParentKey], dataAccessSystemHelper.NewPdbVariableSystem.Multiplexers, etHelper.ModifiedRows[0], new Dictionary<string, Multiplexer>());
                editorTable.AcceptChanges();
            }
        }


        /// <summary>
        /// Gets the groups for view.
        /// </summary>
        /// <param name="viewNode">The view node.</param>
        /// <returns></returns>
        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            // Builds one row per multiplexer, in collection order, for the group view.
            EditorTable editorTable = this.groupDefinitionHelper.GetDefinitions(viewNode, dataAccessSystemHelper.NewPdbVariableSystem.Multiplexers);

            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }

            return editorTable;
        }


        /// <summary>
        /// Sets the groups from view.
        /// </summary>
        /// <param name="viewNode">The view node.</param>
        /// <param name="editorTable">The editor table.</param>
        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            EditorTableHelper etHelper = new EditorTableHelper(editorTable, MultiplexerConsts.Columns.Name);
            // Deletions run first so names they free can be reused by added or renamed rows;
            // modifications run next and may swap names; additions run last so an added row can
            // take a name that a rename freed.
            this.groupDefinitionHelper.RemoveDefinitions(viewNode, dataAccessSystemHelper.NewPdbVariableSystem.Multiplexers, etHelper);
            this.groupDefinitionHelper.ModifyDefinitions(viewNode, dataAccessSystemHelper.NewPdbVariableSystem.Multiplexers, etHelper);
            this.groupDefinitionHelper.AddDefinitions(viewNode, dataAccessSystemHelper.NewPdbVariableSystem.Multiplexers, etHelper);
            editorTable.AcceptChanges();
        }


        #endregion


        #region intern class definition helper

        /// <summary>
        /// GroupDefinitionHelper
        /// </summary>
        internal class GroupDefinitionHelper : GroupDefinitionHelper<DataAccessSystemHelper, Multiplexer, MultiplexerCollection>
        {
            /// <summary>
            /// A freshly constructed Multiplexer whose property values serve as column defaults and
            /// as fallbacks when a row lacks a value.
            /// </summary>
            Multiplexer multiplexerDefaultValues = new Multiplexer();
            DataAccessSystemHelper dataAccessSystemHelper;
            /// <summary>
            /// Initializes a new instance of the <see cref="GroupDefinitionHelper"/> class.
            /// </summary>
            /// <param name="dataAccessSystemHelper">The data helper.</param>
            internal GroupDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper)
                : base(dataAccessSystemHelper)
            {
                this.dataAccessSystemHelper = dataAccessSystemHelper;
            }


            /// <summary>
            /// Gets the definitions.
            /// </summary>
            /// <param name="viewNode">The view node.</param>
            /// <param name="definitionParent">The definition collection.</param>
            /// <returns></returns>
            internal override EditorTable GetDefinitions(Node viewNode, MultiplexerCollection definitionParent)
            {
                // A null table means no rows are built and null is returned to the caller.
                EditorTable editorTable = this.GetEditorTable(viewNode);

                if (editorTable != null)
                {
                    foreach (Multiplexer definition in definitionParent)
                    {
                        this.CreateNewDataRow(editorTable, definition);
                    }
                }

                return editorTable;
            }


            /// <summary>
            /// Gets the definition.
            /// </summary>
            /// <param name="viewNode">The view node.</param>
            /// <param name="definition">The definition(multiplexer).</param>
            /// <returns></returns>
            internal override EditorTable GetDefinition(Node viewNode, Multiplexer definition)
            {
                EditorTable editorTable = this.GetEditorTable(viewNode);

                if (editorTable != null)
                {
                    CreateNewDataRow(editorTable, definition);
                }

                return editorTable;
            }


            /// <summary>
            /// Adds the definitions (Multiplexers).
            /// </summary>
            /// <param name="viewNodeParent">The view node parent.</param>
            /// <param name="definitionParent">The definition collection.</param>
            /// <param name="editorTableHelper">The editor table helper.</param>
            internal override void AddDefinitions(Node viewNodeParent, MultiplexerCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                // Each added row fills a new Multiplexer before it enters the collection. The null
                // dummy name lets the row's own Name column decide the name.
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    Multiplexer definition = new Multiplexer();
                    this.WriteInObject(definition, dataRowInfo, null);
                    // Passes withEvent true, so listeners get a node-added event for each row
                    // added by the user.
                    this.AddDefinition(viewNodeParent, definitionParent, definition, true);
                }
            }


            /// <summary>
            /// Adds the definition.
            /// </summary>
            /// <param name="viewNodeParent">The view node parent.</param>
            /// <param name="definitionParent">The definition collection.</param>
            /// <param name="definition">The definition.</param>
            /// <param name="withEvent">if set to <c>true</c> [with event].</param>
            /// <returns></returns>
            internal override MelveLor.PDB.Node AddDefinition(MelveLor.PDB.Node viewNodeParent, MultiplexerCollection definitionParent, Multiplexer definition, bool withEvent)
            {
                if (definitionParent != null)
                {
                    // A row with no name gets a generated default name built from the localized
                    // prefix, so no nameless multiplexer enters the collection.
                    if (string.IsNullOrEmpty(definition.Name))
                    {
                        definition.Name = this.GetObjectDefaultName(definitionParent, this.dataAccessSystemHelper.ResTexts.GetText("Multiplexer.New"));
                    }

                    // The model object is added before its node, so the node's hierarchical item
                    // key is read from an object already held in the collection.
                    definitionParent.Add(definition);
                    return this.AddViewNode(viewNodeParent, definition, withEvent);
                }

                // A null collection adds nothing, and the caller receives no node.
                return null;
            }


            /// <summary>
            /// Removes the definitions.
            /// </summary>
            /// <param name="viewNodeParent">The view node parent.</param>
            /// <param name="definitionParent">The definition collection.</param>
            /// <param name="editorTableHelper">The editor table helper.</param>
            internal override void RemoveDefinitions(Node viewNodeParent, MultiplexerCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                {
                    // The deleted row's name locates the tree node, and RemoveDefinition then
                    // matches the multiplexer by that node's text.
                    this.RemoveDefinition(GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfo.Name, true), definitionParent, true);
                }
            }


            /// <summary>
            /// Removes the definition.
            /// </summary>
            /// <param name="viewNodeDelete">The view node delete.</param>
            /// <param name="definitionParent">The definition collection.</param>
            /// <param name="withEvent">if set to <c>true</c> [with event].</param>
            /// <returns></returns>
            internal override bool RemoveDefinition(Node viewNodeDelete, MultiplexerCollection definitionParent, bool withEvent)
            {
                if (viewNodeDelete != null && definitionParent != null)
                {
                    // The multiplexer is found by the node's text, so node text and multiplexer
                    // name must agree for the removal to happen.
                    Multiplexer multiplexer = definitionParent.GetNamedElement(viewNodeDelete.Text) as Multiplexer;

                    if (multiplexer != null)
                    {
                        definitionParent.Remove(multiplexer);

                        if (withEvent)
                        {
                            // The before-deleted event fires while the node is still in the tree,
                            // so listeners can still resolve its key.
                            this.dataAccessSystemHelper.DataAccessSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.PDBVariableSystem, viewNodeDelete.Key));
                        }

                        this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.RemoveSubNode(viewNodeDelete);

                        return true;
                    }
                }

                // Returns false for a null node, a null collection or a name with no matching
                // multiplexer, and then nothing is removed.
                return false;
            }


            /// <summary>
            /// Modifies the definitions.
            /// </summary>
            /// <param name="viewNodeParent">The view node parent.</param>
            /// <param name="definitionParent">The definition collection.</param>
            /// <param name="editorTableHelper">The editor table helper.</param>
            internal override void ModifyDefinitions(Node viewNodeParent, MultiplexerCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                // One dictionary spans the whole batch, so a multiplexer parked under a dummy name
                // by one row can be picked up by a later row that renames it.
                Dictionary<string, Multiplexer> dummyNameDefintions = new Dictionary<string, Multiplexer>();

                foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    this.ModifyDefinition(viewNodeParent, definitionParent, dataRowInfoModified, dummyNameDefintions);
                }
            }


            /// <summary>
            /// Modifies the definition.
            /// </summary>
            /// <param name="viewNodeParent">The view node parent.</param>
            /// <param name="definitionParent">The definition collection.</param>
            /// <param name="dataRowInfoModified">The data row info modified.</param>
            /// <param name="dummyNameDefintions">The dummy name defintions.</param>
            internal override void ModifyDefinition(Node viewNodeParent, MultiplexerCollection definitionParent, DataRowInfoModified dataRowInfoModified, Dictionary<string, Multiplexer> dummyNameDefintions)
            {
                // A row whose old name no longer matches any node is skipped.
                Node viewNodeEditOld = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.OldName, true);

                if (viewNodeEditOld == null)
                {
                    return;
                }

                Node viewNodeEditNew = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.Name, true);

                // The edit stops here whenever GlobalFunctions.IsNameExisting reports true for the
                // new and old nodes and the row.
                if (GlobalFunctions.IsNameExisting(viewNodeEditNew, viewNodeEditOld, dataRowInfoModified))
                {
                    return;
                }

                Multiplexer multiplexerEdit = null;
                Multiplexer multiplexerExistsWithNewName = null;

                if (viewNodeEditOld != null)
                {
                    multiplexerEdit = definitionParent.GetNamedElement(dataRowInfoModified.OldName) as Multiplexer;
                }

                if (viewNodeEditNew != null)
                {
                    multiplexerExistsWithNewName = definitionParent.GetNamedElement(dataRowInfoModified.Name) as Multiplexer;
                }

                // Name swaps matter only when the row changes the name; edits that keep the name
                // fall straight through to the final write.
                if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                {
                    // In a swap of A and B, the first row (A to B) has parked B under a dummy
                    // name. The second row (B to A) finds B in the dictionary by its old name B
                    // and edits the parked object and its node instead of the one now named B.
                    if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                    {
                        // Restore "dummy name" definiton entry.
                        multiplexerEdit = dummyNameDefintions[dataRowInfoModified.OldName];
                        viewNodeEditOld = GlobalFunctions.FindViewNodeByName(viewNodeParent, multiplexerEdit.Name, true);
                        dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                    }
                    // For the row A to B while B still exists, B is recorded under its own name
                    // and renamed to a fresh dummy name first, so A can take the name B. With a
                    // dummy name, WriteInObject sets only the name from it and still copies the
                    // row's other columns.
                    if (multiplexerExistsWithNewName != null)
                    {
                        // Some multiplexers are interchanged.
                        // For example: A -> B, B -> A
                        dummyNameDefintions.Add(multiplexerExistsWithNewName.Name, multiplexerExistsWithNewName);
                        ModifyDefinition(multiplexerExistsWithNewName, viewNodeEditNew, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                    }
                }

                // Writes the row into the edited multiplexer under its new name, or the row's
                // other values when the name is unchanged, and refreshes its node.
                this.ModifyDefinition(multiplexerEdit, viewNodeEditOld, dataRowInfoModified, null);
            }


            /// <summary>
            /// Gets the editor table.
            /// </summary>
            /// <param name="viewNode">The view node.</param>
            /// <returns></returns>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();

                // BeginInit is not matched here; the outer Get methods call EndInit after the rows
                // are added.
                editorTable.BeginInit();

                editorTable.Configuration = this.GetConfiguration(viewNode);

                // Only a single multiplexer node gets the property-page type; other nodes, such as
                // the parent folder, leave it unset.
                if (viewNode.NodeType == NodeTypes.DefinitionMultiplexer)
                {
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.MultiplexerNode";
                }

                // Add, Delete and DataFill allow the row edits that SetGroupsFromView reads back
                // as additions, deletions and modifications.
                editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.DataFill | EditFunctions.HideEmptyColumns;
                editorTable.Symbol = "ItemMultiplexer";
                editorTable.Caption = this.dataAccessSystemHelper.ResTexts.GetText("Multiplexer.Caption");
                editorTable.CaptionItems = this.dataAccessSystemHelper.ResTexts.GetText("Multiplexer.Caption");

                // New rows from the add-row service get the localized Multiplexer.New text in the
                // Name column.
                editorTable.CreateAddRowService(this.dataAccessSystemHelper.ResTexts.GetText("Multiplexer.New"), MultiplexerConsts.Columns.Name);

                // An auto-increment key identifies rows independently of Name, so renaming a row
                // does not change its identity.
                editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };
                // ID is filled from the name's hash code by WriteInDataRow, so it defaults to 0
                // only for rows not built from a multiplexer.
                editorTable.Columns.Add<int>(MultiplexerConsts.Columns.ID, 0, false);
                editorTable.Columns.Add(MultiplexerConsts.Columns.Name, this.multiplexerDefaultValues.Name, true);
                editorTable.Columns.Add(MultiplexerConsts.Columns.SwitchVariable, this.multiplexerDefaultValues.SwitchVariableFullName, false);
                editorTable.Columns.Add(MultiplexerConsts.Columns.DefaultValue, this.multiplexerDefaultValues.DefaultStateName, false);
                // The States column holds a whole StateCollection per row, and WriteInObject later
                // reads that collection's tracked changes.
                editorTable.Columns.Add(MultiplexerConsts.Columns.States, new StateCollection(-1), false);
                editorTable.Columns.Add(MultiplexerConsts.Columns.Comment, this.multiplexerDefaultValues.Comment, false);

                return editorTable;
            }


            /// <summary>
            /// Gets the configuration.
            /// </summary>
            /// <param name="viewNode">The view node.</param>
            /// <returns></returns>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configuration = new ConfigurationDictionary(this.dataAccessSystemHelper.ResTexts);

                // UniqueDataRow, ID, DefaultValue and States are configured as hidden, so the grid
                // shows only the entries added as visible below.
                configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                configuration.AddInvisibleConfigurationEntry(MultiplexerConsts.Columns.ID);
                configuration.AddInvisibleConfigurationEntry(MultiplexerConsts.Columns.DefaultValue, "Multiplexer.Parameter.DefaultValue");
                configuration.AddInvisibleConfigurationEntry(MultiplexerConsts.Columns.States, "Multiplexer.Parameter.DefaultValue");

                ConfigurationEntry configurationEntry;

                configurationEntry = configuration.AddVisibleConfigurationEntry(MultiplexerConsts.Columns.Name, FieldType.NetName, "Multiplexer.Parameter.Name");
                // Freezes the Name column at index 1, so it stays in view while the other columns
                // scroll.
                configurationEntry.FrozenColumnIndex = 1;
                // Name input is checked against the net-name rules of the PDB variable system for
                // multiplexer definitions.
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.NetNameOfSystem, SystemTypes.PDBVariableSystem, NodeTypes.DefinitionMultiplexer, false, configurationEntry.ClipboardName, -1);

                configurationEntry = configuration.AddVisibleConfigurationEntry(MultiplexerConsts.Columns.SwitchVariable, FieldType.VarLongNameName, "Multiplexer.Parameter.Switch");
                // The switch column gets an item-selection filter for data providers of the
                // current project type, but the next line hides it from the grid.
                configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this.dataAccessSystemHelper.DataAccessSystem.DBConnect.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataProvider, SystemTypes.PDBVariableSystem, NodeTypes.DefinitionMultiplexer, false, configurationEntry.ClipboardName);
                configurationEntry.Visible = false;
                configurationEntry = configuration.AddVisibleConfigurationEntry(MultiplexerConsts.Columns.Comment, FieldType.NetName, "Multiplexer.Parameter.Comment");

                return configuration;
            }


            internal override Node AddViewNode(Node viewNodeParent, Multiplexer definition, bool withEvent)
            {
                // The node is built from the definition's current name, so the definition should
                // be named before this call.
                Node viewNode = CreateNewViewNode(viewNodeParent, definition);
                dataAccessSystemHelper.DataAccessSystem.SystemRoot.AddSubNode(viewNode);

                // Node-added events fire only on request: the initial fill passes false, while
                // added rows pass true.
                if (withEvent)
                {
                    dataAccessSystemHelper.DataAccessSystem.OnAfterNodeAdded(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
                }

                return viewNode;
            }

            internal override Node CreateNewViewNode(Node viewNodeParent, Multiplexer definition)
            {
                SystemTypes systemType = dataAccessSystemHelper.DataAccessSystem.SystemType;
                NodeTypes nodeType = NodeTypes.DefinitionMultiplexer;
                string text = definition.Name;
                // The static counter is read and incremented in one step, so two nodes never share
                // a key even when multiplexers share a name.
                string key = $"Multiplexer{keyIndexForViewNode++.ToString()}";
                string parentKey = viewNodeParent.Key;

                Node node = new Node(systemType, nodeType, text, key, parentKey)
                {
                    Symbol = "ItemMultiplexer",
                    SymbolSelected = "ItemMultiplexer",
                    Functions = EditFunctions.Delete | EditFunctions.HideEmptyColumns,
                    DBParameters =
                    {
                        { MultiplexerConsts.Columns.Name, new DBParameter(definition.Name) },
                        { "HierarchicalItemKey", new DBParameter(definition.GetHierarchicalItemKey()) }
                    }
                };

                // Applies the property values set on the new node before it is returned.
                node.ApplyChanges();

                return node;
            }

            internal override void CreateNewDataRow(EditorTable editorTable, Multiplexer definition)
            {
                DataRow datarow = editorTable.NewRow();
                this.WriteInDataRow(definition, datarow);
                editorTable.Rows.Add(datarow);
            }

            internal override void WriteInDataRow(Multiplexer definition, DataRow dataRow)
            {
                // A null definition or row leaves the row with its column defaults.
                if (definition != null && dataRow != null)
                {
                    // The ID is the hash code of the name, so two rows with equal names get equal
                    // IDs in one process.
                    dataRow[MultiplexerConsts.Columns.ID] = definition.Name.GetHashCode();
                    dataRow[MultiplexerConsts.Columns.Name] = definition.Name;
                    dataRow[MultiplexerConsts.Columns.SwitchVariable] = definition.SwitchVariableFullName;
                    dataRow[MultiplexerConsts.Columns.Comment] = definition.Comment;

                    // Only the state names are carried over, each added with 0 and an empty third
                    // argument, into a fresh collection per row.
                    StateCollection stateCollection = new StateCollection(-1);

                    foreach (MultiplexerState state in definition.States)
                    {
                        stateCollection.Add(0, state.Name, "");
                    }
                    dataRow[MultiplexerConsts.Columns.States] = stateCollection;
                }
            }


            internal override void WriteInObject(Multiplexer definition, DataRowInfo dataRowInfo, object dummyName)
            {
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    // A dummy name from a swap rename takes priority over the row's Name column.
                    if (dummyName != null)
                    {
                        definition.Name = (string)dummyName;
                    }
                    else if (definition.Name != (string)dataRowInfo.GetValue(MultiplexerConsts.Columns.Name, this.multiplexerDefaultValues.Name))
                    {
                        definition.Name = (string)dataRowInfo.GetValue(MultiplexerConsts.Columns.Name, "");
                    }

                    // Switch variable and comment always take the row's values, falling back to
                    // the defaults when the row lacks them.
                    definition.SwitchVariableFullName = (string)dataRowInfo.GetValue(MultiplexerConsts.Columns.SwitchVariable, this.multiplexerDefaultValues.SwitchVariableFullName);
                    definition.Comment = (string)dataRowInfo.GetValue(MultiplexerConsts.Columns.Comment, this.multiplexerDefaultValues.Comment);

                    StateCollection states = (StateCollection)dataRowInfo.GetValue(MultiplexerConsts.Columns.States, this.multiplexerDefaultValues.States);

                    // Only the Library-type changes of the row's state collection are applied, and
                    // a null result means no state edits.
                    DataTable changes = states.GetChanges(StateCollection.StateType.Library);
                    if (changes != null)
                    {
                        foreach (DataRow dataRow in changes.Rows)
                        {
                            switch (dataRow.RowState)
                            {
                                case DataRowState.Deleted:
                                    // A deleted row only holds its old value under the Original
                                    // version, which names the state to remove.
                                    string deletedVal = (string)dataRow["Value", DataRowVersion.Original];
                                    definition.States.RemoveNamedElement(deletedVal);

                                    foreach (MultiplexerItem item in definition.Items)
                                    {
                                        if (item.States.Contains(deletedVal))
                                        {
                                            // Items that reference the removed state lose that
                                            // reference too, so no item points to a missing state.
                                            item.States.RemoveNamedElement(deletedVal);
                                        }
                                    }
                                    break;

                                case DataRowState.Added:
                                    // The added state takes both its name and its numeric value
                                    // from the Value column, so that text must convert to an int
                                    // or Convert.ToInt32 throws.
                                    definition.States.Add(new MultiplexerState()
                                    {
                                        Name = (string)dataRow["Value"],
                                        Value = Convert.ToInt32(dataRow["Value"])
                                    });

                                    // The editor-side entry with the same value is removed and
                                    // added again through states.Add(0, value, "").
                                    State stateToDelete = states[dataRow.GetValueTyped<string>("Value", string.Empty)];
                                    if (stateToDelete != null)
                                    {
                                        states.Remove(stateToDelete);
                                        states.Add(0, Convert.ToString(dataRow["Value"]), "");
                                    }
                                    break;

                                case DataRowState.Modified:
                                    // The Original version gives the old state name used to find
                                    // the model state; the current version gives the new name.
                                    string strOldNameDefVal = (string)dataRow["Value", DataRowVersion.Original];
                                    string strNewNameDefVal = (string)dataRow["Value"];

                                    // A default state that pointed to the renamed state follows
                                    // the rename.
                                    if (!string.IsNullOrEmpty(definition.DefaultStateName) && definition.DefaultStateName == strOldNameDefVal)
                                    {
                                        definition.DefaultStateName = strNewNameDefVal;
                                    }

                                    // Value is set before Name because both lines look the state
                                    // up by its old name; renaming first would make the second
                                    // lookup miss.
                                    definition.States[strOldNameDefVal].Value = Convert.ToInt32(strNewNameDefVal);
                                    definition.States[strOldNameDefVal].Name = strNewNameDefVal;

                                    // Item references to the old state name are switched to the
                                    // new name, keeping items linked to the renamed state.
                                    foreach (MultiplexerItem item in definition.Items)
                                    {
                                        if (item.States.Contains(strOldNameDefVal))
                                        {
                                            item.States[strOldNameDefVal].StateName = strNewNameDefVal;
                                        }
                                    }
                                    break;
                            }
                        }

                        // Clears the deleted states from the editor collection once all changes
                        // are applied.
                        states.ClearDeletedStates();
                    }

                    // Keeps the default consistent with the states: with no states left, e.g.
                    // after deleting the last one, the default becomes null.
                    if (definition.States.Count == 0 && !string.IsNullOrEmpty(definition.DefaultStateName))
                    {
                        definition.DefaultStateName = null;
                    }
                    else if (definition.States.Count > 0 && string.IsNullOrEmpty(definition.DefaultStateName))
                    {
                        // With states present but no default, the first state becomes the default.
                        definition.DefaultStateName = definition.States[0].Name;
                    }
                }
            }


            /// <summary>
            /// Gets the name of the definition default.
            /// </summary>
            /// <param name="definitionParent">The definition collection.</param>
            /// <param name="defaultPrefix">The default prefix.</param>
            /// <returns></returns>
            internal override string GetObjectDefaultName(MultiplexerCollection definitionParent, string defaultPrefix)
            {
                // Delegates to GlobalFunctions, which picks the name from the collection and the
                // localized prefix.
                return GlobalFunctions.GetObjectDefaultName(definitionParent, defaultPrefix);
            }


            #region Helper

            /// <summary>
            /// Modifies the definition.
            /// </summary>
            /// <param name="newPdbMultiplexer">The new PDB multiplexer.</param>
            /// <param name="viewNodeEdit">The view node edit.</param>
            /// <param name="dataRowInfoModified">The data row info modified.</param>
            private void ModifyDefinition(Multiplexer newPdbMultiplexer, Node viewNodeEdit, DataRowInfoModified dataRowInfoModified, object dummyName)
            {
                // Writes the row into the given multiplexer; a non-null dummy name replaces the
                // row's name.
                this.WriteInObject(newPdbMultiplexer, dataRowInfoModified, dummyName);

                // Node text, Name parameter and hierarchical key are refreshed from the written
                // object, so later lookups by name or key find the renamed multiplexer.
                viewNodeEdit.Text = newPdbMultiplexer.Name;
                viewNodeEdit.DBParameters[MultiplexerConsts.Columns.Name] = new DBParameter(newPdbMultiplexer.Name);
                viewNodeEdit.DBParameters["HierarchicalItemKey"] = new DBParameter(newPdbMultiplexer.GetHierarchicalItemKey());
                viewNodeEdit.ApplyChanges();

                // An update event is raised for every modification, whether the name is a dummy or
                // the final one.
                this.dataAccessSystemHelper.DataAccessSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.PDBVariableSystem, viewNodeEdit.Key));
            }
            #endregion

        }
        #endregion
    }
}
