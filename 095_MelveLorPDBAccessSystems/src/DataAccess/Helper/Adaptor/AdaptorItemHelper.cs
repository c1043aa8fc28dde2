/*
 * Connects an editable grid of adaptor output items to the project tables for mapping outs,
 * mapping items and mapping states. On load, GetItemsForView has the nested definition helper
 * build a table with fixed columns plus one column per state of the adaptor, fill one row per out
 * from a prebuilt out-to-state-to-item map, then accept changes so the loaded values become the
 * baseline. On save, SetItemsFromView reads the grid's added, modified and deleted rows, updates a
 * shared unique-name cache, deletes outs, creates new outs and items, updates existing ones and
 * accepts the grid's changes. The unique-name cache lives across calls until ClearCacheData
 * empties it, and GetConfiguration reseeds it only when it is empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Adaptor
{
    partial class AdaptorItemHelper : ItemsHelper<DataAccessSystemHelper>
    {
        private readonly DataAccessSystemHelper dataAccessSystemHelper;
        /// <summary>
        /// One definition helper per item helper, so its unique-name cache is shared by every view
        /// this instance loads and saves until ClearCacheData is called.
        /// </summary>
        private readonly ItemDefinitionHelper definitionHelper;

        public AdaptorItemHelper(DataAccessSystemHelper systemHelper) : base(systemHelper)
        {
            this.dataAccessSystemHelper = systemHelper;
            this.definitionHelper = new ItemDefinitionHelper(systemHelper);
        }

        /// <summary>
        /// Returns the grid for one adaptor view node, or null when the definition helper yields
        /// none. GetEditorTable leaves BeginInit open while the table is built, and the EndInit
        /// below closes it only after rows are in and changes are accepted.
        /// </summary>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            var result = definitionHelper.TryToGetDefinitions(viewNode);
            if (result != null)
            {
                result.ParentNode = viewNode;
                // Marks the loaded rows as unchanged, so the next save sees only the user's edits
                // as added, modified or deleted rows, and Refresh can read the loaded values as
                // the Original version.
                result.AcceptChanges();
                result.EndInit();
                return result;
            }

            return null;
        }

        /// <summary>
        /// The grid must have a column for each current state of the adaptor, because each state
        /// column is looked up by name and its DefaultValue read while writing back.
        /// </summary>
        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            this.definitionHelper.TryToSetDefinitions(viewNode, editorTable);
        }

        /// <summary>
        /// Empties the unique-name cache; the next GetConfiguration call reseeds it from the outs
        /// table.
        /// </summary>
        internal void ClearCacheData()
        {
            this.definitionHelper.ClearCacheData();
        }

        partial class ItemDefinitionHelper : ItemDefinitionHelper<DataAccessSystemHelper, Row<TpdbMappingOutsColumns>>
        {
            private readonly DataAccessSystemHelper dataAccessSystemHelper;

            /// <summary>
            /// Tables are looked up once here. TryToGetDefinitions skips loading rows when the
            /// items table is null.
            /// </summary>
            private readonly TpdbMappingItems tpdbMappingItems;
            private readonly TpdbMappingOuts tpdbMappingOuts;
            private readonly TpdbMappingStates tpdbMappingStates;

            private readonly string definitionDefaultPrefix;

            /// <summary>
            /// Called through the outer ClearCacheData; it drops both name sets so that Init can
            /// reseed them.
            /// </summary>
            internal void ClearCacheData()
            {
                this.adapterItemUniqueNamesHelper.Clear();
            }

            /// <summary>
            /// Resolves a view node to its adaptor row in the groups table. The adaptor's ID is the
            /// ParentID that its states and new grid rows carry.
            /// </summary>
            private readonly DefinitionViewNodeHelper<Row<TpdbMappingGroupsColumns>> definitionViewNodeHelper =
                new DefinitionViewNodeHelper<Row<TpdbMappingGroupsColumns>>();

            /// <summary>
            /// Links grid rows to out rows: NewDataRow creates a grid row for an out, SetDefinition
            /// records the link for a new out, and GetDefinition recovers the out when the row is
            /// modified or deleted.
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TpdbMappingOutsColumns>> definitionDataRowInfoHelper =
                new DefinitionDataRowInfoHelper<Row<TpdbMappingOutsColumns>>();

            /// <summary>
            /// Names already used for OutItem and DefaultItem, handed to the grid's configuration
            /// for uniqueness checks; it outlives single load and save calls.
            /// </summary>
            private MyUniqueNamesHelper adapterItemUniqueNamesHelper = new MyUniqueNamesHelper();

            public ItemDefinitionHelper(DataAccessSystemHelper systemHelper) : base(systemHelper)
            {
                this.dataAccessSystemHelper = systemHelper;

                this.tpdbMappingItems = this.dataAccessSystemHelper.DataAccessSystem
                    .ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbMappingItems>();

                this.tpdbMappingOuts = this.dataAccessSystemHelper.DataAccessSystem
                    .ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbMappingOuts>();

                this.tpdbMappingStates = this.dataAccessSystemHelper.DataAccessSystem
                    .ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbMappingStates>();

                this.definitionDefaultPrefix = this.dataAccessSystemHelper.ResTexts.GetText("ItemAdaptor.New");
            }

            /// <summary>
            /// Builds the grid and adds one row per out that the adaptor lists under its
            /// relationship to the outs table, skipping outs marked deleted. The item map is built
            /// once, so each row's state cells come from dictionary lookups rather than a scan of
            /// the items table per cell.
            /// </summary>
            internal EditorTable TryToGetDefinitions(Node viewNode)
            {
                var result = this.GetEditorTable(viewNode);

                if (result != null && this.tpdbMappingItems != null)
                {
                    var outItemToMappingItems = this.GetOutItemToMappingItems();
                    // Picks the adaptor's child rows under the groups-to-outs relationship. When
                    // no such entry exists, the default pair has a null Value and no rows are
                    // added.
                    var adapterOuts = definitionViewNodeHelper.GetDefinition(viewNode).ChildRows.FirstOrDefault(kvp =>
                        kvp.Key is TpdbMappingGroups.RelationshipTpdbMappingGroupsTpdbMappingOuts);

                    if (adapterOuts.Value != null)
                    {
                        foreach (var mappingOut in adapterOuts.Value.ToList())
                        {
                            this.CreateNewDataRow(viewNode, result, mappingOut as Row<TpdbMappingOutsColumns>, outItemToMappingItems);
                        }
                    }
                }

                // Plug-in flags and source projects are added whether or not any out rows were
                // loaded.
                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(
                    viewNode,
                    result,
                    true);
                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(result);

                return result;
            }


            /// <summary>
            /// Order matters here. Plug-in flags are taken from the grid first, and the item map
            /// and state list are snapshots taken before any change. The name cache is refreshed
            /// while original values are still readable, deletes run before adds and modifies, and
            /// AcceptChanges comes last so the grid's next edits are measured from this saved
            /// state.
            /// </summary>
            internal void TryToSetDefinitions(Node viewNode, EditorTable editorTable)
            {
                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(
                    viewNode,
                    editorTable);

                var editorTableHelper = new EditorTableHelper(editorTable, "OutItem");
                // The map is not updated during this call, so items created while saving are not
                // in it.
                var outItemToMappingItems = this.GetOutItemToMappingItems();
                var adaptorStates = this.GetAdaptorStates(definitionViewNodeHelper.GetDefinition(viewNode));

                // Runs before AcceptChanges, since Refresh reads DataRowVersion.Original values
                // that accepting the changes would overwrite.
                this.adapterItemUniqueNamesHelper.Refresh(
                    editorTableHelper.AddedRows,
                    editorTableHelper.ModifiedRows,
                    editorTableHelper.DeletedRows);

                this.RemoveDefinitions(editorTableHelper);
                this.AddDefinitions(viewNode, editorTableHelper, outItemToMappingItems, adaptorStates);
                this.ModifyDefinitions(editorTableHelper, outItemToMappingItems, adaptorStates);

                editorTable.AcceptChanges();
            }

            /// <summary>
            /// Creates an out row for each added grid row and links it to the adaptor and to the
            /// grid row. It then fills the out and creates its state items.
            /// </summary>
            private void AddDefinitions(
                Node viewNode,
                EditorTableHelper editorTableHelper,
                Dictionary<int, Dictionary<int, Row<TpdbMappingItemsColumns>>> mappingItems,
                List<Row<TpdbMappingStatesColumns>> states)
            {
                foreach (var dataRowInfo in editorTableHelper.AddedRows)
                {
                    var mappingOut = this.CreateNewOutItem(viewNode, dataRowInfo);
                    this.WriteInModelDefinition(mappingOut, dataRowInfo, mappingItems, states);
                }
            }

            /// <summary>
            /// Updates the outs behind modified grid rows; rows with no linked out are skipped.
            /// </summary>
            private void ModifyDefinitions(
                EditorTableHelper editorTableHelper,
                Dictionary<int, Dictionary<int, Row<TpdbMappingItemsColumns>>> mappingItems,
                List<Row<TpdbMappingStatesColumns>> states)
            {
                foreach (var dataRowInfo in editorTableHelper.ModifiedRows)
                {
                    var mappingOut = this.definitionDataRowInfoHelper.GetDefinition(dataRowInfo);
                    if (mappingOut != null)
                    {
                        this.WriteInModelDefinition(mappingOut, dataRowInfo, mappingItems, states);
                    }
                }
            }

            /// <summary>
            /// Collects all outs first and deletes them afterwards, so every lookup through the
            /// row-info helper happens before any out is removed.
            /// </summary>
            private void RemoveDefinitions(EditorTableHelper editorTableHelper)
            {
                var mappingOutsToDelete = new List<Row<TpdbMappingOutsColumns>>();
                foreach (var dataRowInfo in editorTableHelper.DeletedRows)
                {
                    mappingOutsToDelete.Add(definitionDataRowInfoHelper.GetDefinition(dataRowInfo));
                }

                this.DeleteMappingOuts(mappingOutsToDelete);
            }

            /// <summary>
            /// Copies a grid row into the out and its items, passing each grid column's
            /// DefaultValue as the fallback to GetValue. When the map has the out's ID, items that
            /// exist for a state are updated in place and missing ones are created; otherwise an
            /// item is created for every state. Example: out 7 has items for states 3 and 4, and
            /// the states are 3, 4 and 5, so items 3 and 4 take their state cells and a new item is
            /// made for 5.
            /// </summary>
            private void WriteInModelDefinition(
                Row<TpdbMappingOutsColumns> mappingOut,
                DataRowInfo dataRowInfo,
                Dictionary<int, Dictionary<int, Row<TpdbMappingItemsColumns>>> mappingItems,
                List<Row<TpdbMappingStatesColumns>> states)
            {
                mappingOut[TpdbMappingOutsColumns.DefaultItem] = dataRowInfo.GetValue(
                    "DefaultItem",
                    dataRowInfo.DataRow.Table.Columns["DefaultItem"].DefaultValue);

                mappingOut[TpdbMappingOutsColumns.OutItem] = dataRowInfo.GetValue(
                    "OutItem",
                    dataRowInfo.DataRow.Table.Columns["OutItem"].DefaultValue);

                mappingOut[TpdbMappingOutsColumns.Enabled] = dataRowInfo.GetValue(
                    "Enabled",
                    dataRowInfo.DataRow.Table.Columns["Enabled"].DefaultValue);

                mappingOut[TpdbMappingOutsColumns.DataTypeDefaultItem] = dataRowInfo.GetValue(
                    "DataTypeDefaultItem",
                    dataRowInfo.DataRow.Table.Columns["DataTypeDefaultItem"].DefaultValue);

                if (mappingItems.ContainsKey((int)mappingOut[TpdbMappingOutsColumns.ID]))
                {
                    var currentMappingOutItems = mappingItems[(int)mappingOut[TpdbMappingOutsColumns.ID]];
                    foreach (var state in states)
                    {
                        var stateColumnName = this.GetStateColumnName((string)state[TpdbMappingStatesColumns.Switch]);
                        if (currentMappingOutItems.ContainsKey((int)state[TpdbMappingStatesColumns.ID]))
                        {
                            currentMappingOutItems[(int)state[TpdbMappingStatesColumns.ID]][TpdbMappingItemsColumns.Item] = dataRowInfo.GetValue(
                                stateColumnName,
                                dataRowInfo.DataRow.Table.Columns[stateColumnName].DefaultValue);
                        }
                        else
                        {
                            this.CreateNewMappingItem(dataRowInfo, mappingOut, state);
                        }
                    }
                }
                else
                {
                    foreach (var state in states)
                    {
                        this.CreateNewMappingItem(dataRowInfo, mappingOut, state);
                    }
                }

                // The cast requires the PlugInOptions cell or its default to hold a boxed int,
                // which the column's default of 0 provides.
                mappingOut[TpdbMappingOutsColumns.PlugInOptions] = (int)dataRowInfo.GetValue(
                    "PlugInOptions",
                    dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);

                // The source project ID is computed by the project engine from the grid row rather
                // than copied from a single cell.
                mappingOut[TpdbMappingOutsColumns.PlugInSourceProjectID] = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
            }

            /// <summary>
            /// Creates one item for an out and a state, with DataType 0 and the text from the
            /// state's column. The row is added to the items table and then linked to the out and
            /// to the state through SetRelationShipToFirstMatch on each side's table.
            /// </summary>
            private void CreateNewMappingItem(
                DataRowInfo dataRowInfo,
                Row<TpdbMappingOutsColumns> mappingOut,
                Row<TpdbMappingStatesColumns> state)
            {
                var mappingItem = this.tpdbMappingItems.NewRow();
                mappingItem[TpdbMappingItemsColumns.DataType] = 0;

                var stateColumnName = this.GetStateColumnName((string)state[TpdbMappingStatesColumns.Switch]);
                mappingItem[TpdbMappingItemsColumns.Item] = dataRowInfo.GetValue(
                    stateColumnName,
                    dataRowInfo.DataRow.Table.Columns[stateColumnName].DefaultValue);

                this.tpdbMappingItems.AddRow(mappingItem, addedByReader: false);

                mappingOut.Table.SetRelationShipToFirstMatch(mappingOut, mappingItem);
                state.Table.SetRelationShipToFirstMatch(state, mappingItem);
            }

            /// <summary>
            /// Builds an empty grid whose columns follow the adaptor's current states. BeginInit is
            /// left open, and GetItemsForView closes it with EndInit after rows are loaded.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                var result = new EditorTable();
                result.BeginInit();
                result.Configuration = this.GetConfiguration(viewNode);
                result.Functions = EditFunctions.Insert | EditFunctions.Update | EditFunctions.Delete | EditFunctions.Copy;
                result.Symbol = "ItemAdapter";
                result.Caption = dataAccessSystemHelper.ResTexts.GetText("ItemAdaptorElement.Caption");
                result.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("ItemAdaptorElement.Caption");

                result.CreateAddRowService(dataAccessSystemHelper.ResTexts.GetText("ItemAdaptorElement.New"), "OutItem");

                definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(result);

                // This column is hidden. Grid rows that don't set it take the string default,
                // which WriteInModelDefinition then stores in the out.
                result.Columns.Add("DataTypeDefaultItem", defaultValue: "2");

                // A unique column rejects a second row with the same value at the table level,
                // separate from the UniqueNamesHelper checks set up in GetConfiguration.
                result.Columns.Add("DefaultItem", typeof(string)).Unique = true;
                result.Columns.Add("OutItem", typeof(string)).Unique = true;
                result.Columns.Add("Enabled", typeof(bool)).DefaultValue = true;

                var adaptor = definitionViewNodeHelper.GetDefinition(viewNode);
                // Adds one text column per state, named from its Switch value, with empty text as
                // the default. Example: states with Switch values On and Off add the columns
                // TpdbMappingItems.On and TpdbMappingItems.Off. Two states of one adaptor with the
                // same Switch value would give the same name, and adding a duplicate column name
                // throws.
                foreach (var state in this.GetAdaptorStates(adaptor))
                {
                    var stateColumnName = this.GetStateColumnName((string)state[TpdbMappingStatesColumns.Switch]);
                    result.Columns.Add(new DataColumn(stateColumnName, typeof(string)) { DefaultValue = "" });
                }

                result.Columns.Add("PlugInOptions", defaultValue: 0);
                result.Columns.Add("PlugInSourceProjectID", typeof(int));

                // New grid rows default their ParentID to the adaptor's ID.
                result.Columns.Add("ParentID", defaultValue: (int)adaptor[TpdbMappingGroupsColumns.ID]);

                return result;
            }

            /// <summary>
            /// Describes how the grid shows each column. ParentID and DataTypeDefaultItem are
            /// hidden, OutItem and DefaultItem are frozen and name-checked, Enabled is a checkbox,
            /// and one symbol entry per state follows in the same order as the state columns of
            /// GetEditorTable.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                var result = new ConfigurationDictionary(dataAccessSystemHelper.ResTexts);
                result.AddInvisibleConfigurationEntry("ParentID");
                result.AddInvisibleConfigurationEntry("DataTypeDefaultItem");

                var configEntry = result.AddVisibleConfigurationEntry(
                    "OutItem",
                    FieldType.Text,
                    "ItemAdaptorElement.Column.OutItem");
                configEntry.FrozenColumnIndex = 1;
                configEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(
                    InvalidInputs.InvalidInputFileType.MaxNumericNameInvalidInputs,
                    viewNode.SystemType,
                    viewNode.NodeType,
                    true,
                    configEntry.ClipboardName);
                // Hands the grid the shared name set so duplicate OutItem names can be flagged
                // while editing; Refresh keeps the set in step after each save.
                configEntry.UniqueNamesHelper = this.adapterItemUniqueNamesHelper.Item;

                configEntry = result.AddVisibleConfigurationEntry(
                    "DefaultItem",
                    FieldType.Symbol,
                    "ItemAdaptorElement.Column.DefaultItem");
                configEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(
                    InvalidInputs.InvalidInputFileType.MaxNumericNameInvalidInputs,
                    viewNode.SystemType,
                    viewNode.NodeType,
                    true,
                    configEntry.ClipboardName);
                configEntry.FrozenColumnIndex = 2;
                configEntry.UniqueNamesHelper = this.adapterItemUniqueNamesHelper.DefaultItem;
                // Seeds both name sets from the outs table only when both are empty, that is on
                // first use or after ClearCacheData; otherwise the sets keep what Refresh has
                // tracked.
                this.adapterItemUniqueNamesHelper.Init(this.tpdbMappingOuts);

                result.AddVisibleConfigurationEntry(
                    "Enabled",
                    FieldType.CheckBox,
                    "ItemAdaptorElement.Column.Enabled");

                var adaptor = definitionViewNodeHelper.GetDefinition(viewNode);
                foreach (var state in this.GetAdaptorStates(adaptor))
                {
                    configEntry = new ConfigurationEntry();
                    // The key must match the column name GetEditorTable gives this state, which is
                    // why both use GetStateColumnName.
                    configEntry.Key = GetStateColumnName((string)state[TpdbMappingStatesColumns.Switch]);
                    configEntry.Visible = true;
                    configEntry.Caption = (string)state[TpdbMappingStatesColumns.Switch];
                    // Each state gets its own clipboard name, such as Switch.On for a state whose
                    // Switch is On, while the invalid-input rules use the common state-item
                    // clipboard name.
                    configEntry.ClipboardName = "Switch." + (string)state[TpdbMappingStatesColumns.Switch];
                    configEntry.FieldType = FieldType.Symbol;
                    configEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(
                        InvalidInputs.InvalidInputFileType.MaxNumericNameInvalidInputs,
                        viewNode.SystemType,
                        viewNode.NodeType,
                        true,
                        PDBNamesHelper.Instance.DataAccessSystem.AdaptorElement.StateItem.ClipboardName);
                    result.Add(configEntry);
                }

                return result;
            }

            /// <summary>
            /// Base-class path for adding one row: it skips outs marked deleted and fills the row
            /// through the WriteInDataRow overload that takes no prebuilt item map.
            /// </summary>
            internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable, Row<TpdbMappingOutsColumns> mappingOut)
            {
                if (mappingOut.State != RowState.Deleted)
                {
                    var dataRow = definitionDataRowInfoHelper.NewDataRow(editorTable, mappingOut);
                    this.WriteInDataRow(viewNode, mappingOut, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }

            /// <summary>
            /// Does the same copy as the private overload, but finds each state's item by scanning
            /// the items table for a row with matching StateID and OutID. It therefore needs no
            /// snapshot map, at the cost of one pass over the items table per state. A missing item
            /// is created and linked, and an existing one gets the state column's text.
            /// </summary>
            internal override void WriteInModelDefinition(Node viewNode, Row<TpdbMappingOutsColumns> mappingOut, DataRowInfo dataRowInfo)
            {
                mappingOut[TpdbMappingOutsColumns.DefaultItem] = dataRowInfo.GetValue(
                    "DefaultItem",
                    dataRowInfo.DataRow.Table.Columns["DefaultItem"].DefaultValue);

                mappingOut[TpdbMappingOutsColumns.OutItem] = dataRowInfo.GetValue(
                    "OutItem",
                    dataRowInfo.DataRow.Table.Columns["OutItem"].DefaultValue);

                mappingOut[TpdbMappingOutsColumns.Enabled] = dataRowInfo.GetValue(
                    "Enabled",
                    dataRowInfo.DataRow.Table.Columns["Enabled"].DefaultValue);

                mappingOut[TpdbMappingOutsColumns.DataTypeDefaultItem] = dataRowInfo.GetValue(
                    "DataTypeDefaultItem",
                    dataRowInfo.DataRow.Table.Columns["DataTypeDefaultItem"].DefaultValue);

                var adaptor = definitionViewNodeHelper.GetDefinition(viewNode);
                foreach (var state in this.GetAdaptorStates(adaptor))
                {
                    var stateColumnName = this.GetStateColumnName((string)state[TpdbMappingStatesColumns.Switch]);

                    var mappingItem =
                        this.tpdbMappingItems.Rows.FirstOrDefault(
                            x => (int)x[TpdbMappingItemsColumns.StateID] == (int)state[TpdbMappingStatesColumns.ID]
                                 && (int)x[TpdbMappingItemsColumns.OutID] == (int)mappingOut[TpdbMappingOutsColumns.ID]);

                    if (mappingItem == null)
                    {
                        var newMappingItem = this.tpdbMappingItems.NewRow();
                        newMappingItem[TpdbMappingItemsColumns.DataType] = 0;

                        newMappingItem[TpdbMappingItemsColumns.Item] = dataRowInfo.GetValue(
                            stateColumnName,
                            dataRowInfo.DataRow.Table.Columns[stateColumnName].DefaultValue);

                        tpdbMappingItems.AddRow(newMappingItem, addedByReader: false);
                        mappingOut.Table.SetRelationShipToFirstMatch(mappingOut, newMappingItem);
                        state.Table.SetRelationShipToFirstMatch(state, newMappingItem);
                    }
                    else
                    {
                        mappingItem[TpdbMappingItemsColumns.Item] = dataRowInfo.GetValue(
                            stateColumnName,
                            dataRowInfo.DataRow.Table.Columns[stateColumnName].DefaultValue);
                    }
                }

                mappingOut[TpdbMappingOutsColumns.PlugInOptions] = (int)dataRowInfo.GetValue(
                    "PlugInOptions",
                    dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);

                mappingOut[TpdbMappingOutsColumns.PlugInSourceProjectID] = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
            }

            /// <summary>
            /// Load-path overload used by TryToGetDefinitions; it passes the prebuilt item map on
            /// to WriteInDataRow.
            /// </summary>
            private void CreateNewDataRow(
                Node viewNode,
                EditorTable editorTable,
                Row<TpdbMappingOutsColumns> mappingOut,
                Dictionary<int, Dictionary<int, Row<TpdbMappingItemsColumns>>> mappingItems)
            {
                if (mappingOut.State != RowState.Deleted)
                {
                    var dataRow = definitionDataRowInfoHelper.NewDataRow(editorTable, mappingOut);
                    this.WriteInDataRow(viewNode, mappingOut, dataRow, mappingItems);
                    editorTable.Rows.Add(dataRow);
                }
            }

            /// <summary>
            /// Fills a grid row from an out and does nothing when either is null. A state cell gets
            /// the item's text when the map holds an item for that out and state, otherwise empty
            /// text. Example: out 7 has only an item for state 3, so with states 3 and 4 the cell
            /// for 3 shows that item's text and the cell for 4 is empty.
            /// </summary>
            private void WriteInDataRow(
                Node viewNode,
                Row<TpdbMappingOutsColumns> mappingOut,
                DataRow dataRow,
                Dictionary<int, Dictionary<int, Row<TpdbMappingItemsColumns>>> mappingItems)
            {
                if (mappingOut != null && dataRow != null)
                {
                    // ParentID must hold an int here, as the unboxing cast requires.
                    dataRow["ParentID"] = (int)mappingOut[TpdbMappingOutsColumns.ParentID];
                    dataRow["DefaultItem"] = mappingOut[TpdbMappingOutsColumns.DefaultItem];
                    dataRow["OutItem"] = mappingOut[TpdbMappingOutsColumns.OutItem];
                    dataRow["Enabled"] = mappingOut[TpdbMappingOutsColumns.Enabled];
                    dataRow["DataTypeDefaultItem"] = mappingOut[TpdbMappingOutsColumns.DataTypeDefaultItem];

                    var adaptor = definitionViewNodeHelper.GetDefinition(viewNode);
                    foreach (var state in this.GetAdaptorStates(adaptor))
                    {
                        var stateColumnName = this.GetStateColumnName((string)state[TpdbMappingStatesColumns.Switch]);

                        if (mappingItems.ContainsKey((int)mappingOut[TpdbMappingOutsColumns.ID]))
                        {
                            var mappingItem = mappingItems[(int)mappingOut[TpdbMappingOutsColumns.ID]];

                            if (mappingItem.ContainsKey((int)state[TpdbMappingStatesColumns.ID]))
                            {
                                dataRow[stateColumnName] = mappingItem[(int)state[TpdbMappingStatesColumns.ID]][TpdbMappingItemsColumns.Item];
                            }
                            else
                            {
                                dataRow[stateColumnName] = string.Empty;
                            }
                        }
                        else
                        {
                            dataRow[stateColumnName] = string.Empty;
                        }
                    }

                    dataRow["PlugInOptions"] = mappingOut[TpdbMappingOutsColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = mappingOut[TpdbMappingOutsColumns.PlugInSourceProjectID];
                }
            }

            /// <summary>
            /// Builds a map from out ID to state ID to item for every non-deleted out and item in
            /// the tables, not only those of one adaptor. Outs go in first, so each live out has an
            /// entry even with no items, and items whose out is deleted or absent are dropped.
            /// Example: live out 5 and items (out 5, state 2) and (out 9, state 2), with no out 9,
            /// give {5: {2: item}}.
            /// </summary>
            private Dictionary<int, Dictionary<int, Row<TpdbMappingItemsColumns>>> GetOutItemToMappingItems()
            {
                var result = new Dictionary<int, Dictionary<int, Row<TpdbMappingItemsColumns>>>();
                
                foreach (var mappingOut in this.tpdbMappingOuts.Rows)
                {
                    if (mappingOut.State != RowState.Deleted)
                    {
                        result.Add((int)mappingOut[TpdbMappingOutsColumns.ID], new Dictionary<int, Row<TpdbMappingItemsColumns>>());
                    }
                }

                foreach (var mappingItem in this.tpdbMappingItems.Rows)
                {
                    if (mappingItem.State != RowState.Deleted)
                    {
                        var keyMappingOut = (int)mappingItem[TpdbMappingItemsColumns.OutID];
                        if (result.ContainsKey(keyMappingOut))
                        {
                            // Dictionary.Add throws if two live items share both OutID and
                            // StateID, so each out may have at most one live item per state.
                            result[keyMappingOut].Add((int)mappingItem[TpdbMappingItemsColumns.StateID], mappingItem);
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Adds a new out with PlugInOptions 0 and the grid row's Name as OutItem, links it
            /// under the adaptor and records it against the grid row. WriteInModelDefinition then
            /// overwrites OutItem and PlugInOptions from the grid cells.
            /// </summary>
            private Row<TpdbMappingOutsColumns> CreateNewOutItem(
                Node viewNode,
                DataRowInfo dataRowInfo)
            {
                var mappingOut = this.tpdbMappingOuts.NewRow();
                mappingOut[TpdbMappingOutsColumns.PlugInOptions] = 0;
                mappingOut[TpdbMappingOutsColumns.OutItem] = dataRowInfo.Name;

                this.tpdbMappingOuts.AddRow(mappingOut, addedByReader: false);

                var adaptor = this.definitionViewNodeHelper.GetDefinition(viewNode);
                
                adaptor.Table.SetRelationShipToFirstMatch(adaptor, mappingOut);

                // Records the link so that a later save that finds this grid row modified or
                // deleted can reach the out through GetDefinition.
                definitionDataRowInfoHelper.SetDefinition(dataRowInfo, mappingOut);
                return mappingOut;
            }

            /// <summary>
            /// Returns once every delete has finished, before AddDefinitions and ModifyDefinitions
            /// run, and exceptions reach TryToSetDefinitions.
            /// </summary>
            private void DeleteMappingOuts(List<Row<TpdbMappingOutsColumns>> mappingOutsToDelete)
            {
                foreach (var mappingOut in mappingOutsToDelete)
                {
                    // GetResult rethrows the task's own exception rather than an
                    // AggregateException, and each delete completes before the next one starts.
                    this.tpdbMappingOuts.DeleteRowAsync(mappingOut).GetAwaiter().GetResult();
                }
            }

            /// <summary>
            /// Returns the states of one adaptor, matched by ParentID and excluding deleted rows,
            /// in table row order. This order sets both the state columns and their configuration
            /// entries.
            /// </summary>
            private List<Row<TpdbMappingStatesColumns>> GetAdaptorStates(Row<TpdbMappingGroupsColumns> adaptor)
            {
                return this.tpdbMappingStates.Rows
                    .Where(x => (int)x[TpdbMappingStatesColumns.ParentID] == (int)adaptor[TpdbMappingGroupsColumns.ID])
                    .Where(y => y.State != RowState.Deleted).ToList();
            }

            /// <summary>
            /// Example: a state whose Switch is Off gets the column name TpdbMappingItems.Off.
            /// </summary>
            private string GetStateColumnName(string stateName)
            {
                return "TpdbMappingItems." + stateName;
            }

            /// <summary>
            /// Holds two name sets, one per unique column, kept in step with the outs table: Init
            /// seeds them once, Refresh applies each save's edits and Clear empties them.
            /// </summary>
            class MyUniqueNamesHelper
            {
                internal UniqueNamesHelper Item = new UniqueNamesHelper(
                    "OutItem",
                    PDBNamesHelper.Instance.DataAccessSystem.AdaptorElement.Name.ClipboardName);

                internal UniqueNamesHelper DefaultItem = new UniqueNamesHelper(
                    "DefaultItem",
                    PDBNamesHelper.Instance.DataAccessSystem.AdaptorElement.DefaultItem.ClipboardName);

                internal void Init(TpdbMappingOuts tpdbMappingOuts)
                {
                    if (this.Item.Names.Count == 0 && this.DefaultItem.Names.Count == 0)
                    {
                        foreach (var mappingOut in tpdbMappingOuts.Rows)
                        {
                            this.Item.TryToAdd((string)mappingOut[TpdbMappingOutsColumns.OutItem]);
                            this.DefaultItem.TryToAdd((string)mappingOut[TpdbMappingOutsColumns.DefaultItem]);
                        }
                    }
                }

                /// <summary>
                /// Applies one save's edits to the name sets: deletes first, then renames, then
                /// additions. Deleting a row and adding a new one with the same name in one save
                /// leaves that name registered, because the remove runs first.
                /// </summary>
                internal void Refresh(
                    List<DataRowInfo> addedRows,
                    List<DataRowInfoModified> dataRowInfoModifieds,
                    List<DataRowInfo> deletedRows)
                {
                    foreach (var dataRowInfo in deletedRows)
                    {
                        // Deleted rows are read through DataRowVersion.Original, since a deleted
                        // DataRow's current values cannot be read.
                        this.Item.TryToRemove((string)dataRowInfo.DataRow[Item.ColumnName, DataRowVersion.Original]);
                        this.DefaultItem.TryToRemove((string)dataRowInfo.DataRow[DefaultItem.ColumnName, DataRowVersion.Original]);
                    }

                    foreach (var dataRowInfo in dataRowInfoModifieds)
                    {
                        // Only a changed value moves the name: renaming OutItem A to B removes A
                        // and adds B, while an unchanged name stays put. GetValue is given empty
                        // text as its fallback.
                        if ((string)dataRowInfo.DataRow[Item.ColumnName, DataRowVersion.Original] != (string)dataRowInfo.GetValue(Item.ColumnName, ""))
                        {
                            this.Item.TryToRemove((string)dataRowInfo.DataRow[Item.ColumnName, DataRowVersion.Original]);
                            this.Item.TryToAdd((string)dataRowInfo.GetValue(Item.ColumnName, ""));
                        }

                        if ((string)dataRowInfo.DataRow[DefaultItem.ColumnName, DataRowVersion.Original] != (string)dataRowInfo.GetValue(DefaultItem.ColumnName, ""))
                        {
                            this.DefaultItem.TryToRemove((string)dataRowInfo.DataRow[DefaultItem.ColumnName, DataRowVersion.Original]);
                            this.DefaultItem.TryToAdd((string)dataRowInfo.GetValue(DefaultItem.ColumnName, ""));
                        }
                    }

                    foreach (var dataRowInfo in addedRows)
                    {
                        // Added rows have no original version, so their current cells are read.
                        this.Item.TryToAdd((string)dataRowInfo.DataRow[Item.ColumnName]);
                        this.DefaultItem.TryToAdd((string)dataRowInfo.DataRow[DefaultItem.ColumnName]);
                    }
                }

                internal void Clear()
                {
                    this.Item.Clear();
                    this.DefaultItem.Clear();
                }
            }
        }
    }
}
