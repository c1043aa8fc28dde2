/*
 * Maps the items of a VariableAdaptor (name, enabled flag, comment and one variable full name per
 * adaptor state) to and from an EditorTable grid. GetItemsForView builds the table through
 * ItemDefinitionHelper.GetEditorTable and GetConfiguration, then fills one row per item.
 * SetItemsFromView writes edits back in three passes, deletions first, then modifications, then
 * additions, and finally accepts the table's changes. A MyUniqueNamesHelper owned by the
 * definition helper tracks item names and default-item values across every adaptor in the system.
 * It is filled on the first configuration, kept in step with each delete, add and modify, and
 * emptied by ClearCacheData.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using RaldeRen.ProjectFileModel;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.Development;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Adaptor
{
    /// <summary>
    /// Column keys shared by the grid builder, the configuration and the row/object copy methods,
    /// so each key must stay identical in all of them.
    /// </summary>
    class AdaptorItemConsts
    {
        internal class Columns
        {
            internal const string ID = "ID";
            /// <summary>
            /// The item name column is keyed "OutItem", the same column name
            /// MyUniqueNamesHelper.Item watches.
            /// </summary>
            internal const string Name = "OutItem";
            /// <summary>
            /// The adaptor state named "Default" is shown in this fixed column rather than in a
            /// prefixed state column.
            /// </summary>
            internal const string DefaultItem = "DefaultItem";
            internal const string Enabled = "Enabled";
            internal const string DataTypeDefaultItem = "DataTypeDefaultItem";
            internal const string VariableAdaptor = "ItemAdaptor";
            internal const string Comment = "Comment";
            /// <summary>
            /// Embeds the adaptor name, so for adaptor "A" the comment column is
            /// "VariableAdaptorComment.A@Comment".
            /// </summary>
            internal static string GetCommentName(string adaptorName) { return "VariableAdaptorComment." + adaptorName + "@" + Comment; }
            /// <summary>
            /// For adaptor "A" this yields "VariableAdaptorState.A.", and state "On" then becomes
            /// the column "VariableAdaptorState.A.On"; readers recover the state as the text after
            /// the last dot.
            /// </summary>
            internal static string GetStateNamePrefix(string adaptorName) { return "VariableAdaptorState." + adaptorName + "."; }
        }
    }

    /// <summary>
    /// Connects the view layer to the adaptor item definitions; all table building and write-back
    /// is delegated to the nested ItemDefinitionHelper.
    /// </summary>
    class AdaptorItemHelper : ItemsHelper<DataAccessSystemHelper>
    {
        private DataAccessSystemHelper dataAccessSystemHelper;
        private AdaptorItemHelper.ItemDefinitionHelper itemDefinitionHelper;

        internal AdaptorItemHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
        {
            this.dataAccessSystemHelper = dataAccessSystemHelper;
            this.itemDefinitionHelper = new AdaptorItemHelper.ItemDefinitionHelper(this.dataAccessSystemHelper);
        }

        /// <summary>
        /// The view node is resolved to its VariableAdaptor, and item rows are only added when that
        /// resolution yields one.
        /// </summary>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            EditorTable editorTable = null;
            VariableAdaptor variableAdaptorParent = GlobalFunctions.GetHierarchicalItemFromViewNode(dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as VariableAdaptor;
            editorTable = this.itemDefinitionHelper.GetDefinitions(viewNode, variableAdaptorParent);
            if (editorTable != null) {
                editorTable.ParentNode = viewNode;
                // Accepting changes marks the freshly loaded rows as unchanged, so a later save
                // sees only the user's additions, edits and deletions; EndInit closes the
                // BeginInit opened in GetEditorTable.
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }
            return editorTable;
        }

        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            VariableAdaptor variableAdapterParent = GlobalFunctions.GetHierarchicalItemFromViewNode(dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as VariableAdaptor;
            // The helper sorts the table's rows into added, modified and deleted sets, identified
            // by the OutItem column.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, AdaptorItemConsts.Columns.Name);

            // Deletions run first so names freed by deleted rows are already gone from Items when
            // the Contains checks in the modify and add passes run.
            this.itemDefinitionHelper.RemoveDefinitions(viewNode, variableAdapterParent, editorTableHelper);
            // A fresh dictionary per save collects items that a rename pushed aside under a
            // temporary name during this pass.
            this.itemDefinitionHelper.ModifyDefinitions(viewNode, variableAdapterParent, editorTableHelper, new Dictionary<string, VariableAdaptorItem>());
            this.itemDefinitionHelper.AddDefinitions(viewNode, variableAdapterParent, editorTableHelper);
            // Resetting row states here keeps the next save from replaying the same edits.
            editorTable.AcceptChanges();
        }

        internal void ClearCacheData()
        { itemDefinitionHelper.ClearCacheData(); }

        /// <summary>
        /// Copies values between VariableAdaptorItem objects and grid rows and applies the three
        /// edit passes to the parent adaptor's Items collection.
        /// </summary>
        internal class ItemDefinitionHelper : RaldeRen.PDB.TORTABEX.ItemDefinitionHelper<DataAccessSystemHelper, VariableAdaptorItem, VariableAdaptor>
        {
            private DataAccessSystemHelper dataAccessSystemHelper;
            /// <summary>
            /// Never stored anywhere; it only supplies default values for new columns and the
            /// fallback for a missing Enabled value.
            /// </summary>
            private VariableAdaptorItem variableAdaptorItemDefaultValues = new VariableAdaptorItem();
            /// <summary>
            /// Its name sets persist across loads until ClearCacheData, so the configuration's
            /// uniqueness checks see names from every adaptor.
            /// </summary>
            private AdaptorItemHelper.MyUniqueNamesHelper adapterItemUniqueNamesHelper = new AdaptorItemHelper.MyUniqueNamesHelper();

            internal ItemDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper)
                : base(dataAccessSystemHelper)
            { this.dataAccessSystemHelper = dataAccessSystemHelper; }

            internal void ClearCacheData()
            { adapterItemUniqueNamesHelper.Clear(); }

            /// <summary>
            /// Builds the columns first, then adds one row per item in the collection's order.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode, VariableAdaptor definitionParent)
            {
                EditorTable editorTable = GetEditorTable(viewNode);

                if (editorTable != null && definitionParent != null)
                    foreach (VariableAdaptorItem definition in definitionParent.Items)
                        CreateNewDataRow(editorTable, definition);

                return editorTable;
            }

            /// <summary>
            /// Added rows whose name already exists in Items are skipped entirely, including the
            /// unique-name bookkeeping.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, VariableAdaptor definitionParent, EditorTableHelper editorTableHelper)
            {
                if (definitionParent != null)
                    foreach (DataRowInfo addedDataRowInfo in editorTableHelper.AddedRows)
                        if (!definitionParent.Items.Contains(addedDataRowInfo.Name))
                        {
                            adapterItemUniqueNamesHelper.RefreshAdded(addedDataRowInfo);
                            VariableAdaptorItem newPdbVariableAdaptorItem = new VariableAdaptorItem();
                            newPdbVariableAdaptorItem.Name = (string)addedDataRowInfo.GetValue(AdaptorItemConsts.Columns.Name, "");
                            // The item joins the collection before WriteInObject runs, because
                            // WriteInObject reads definition.Parent.Name to find the comment and
                            // state columns.
                            definitionParent.Items.Add(newPdbVariableAdaptorItem);
                            // With no dummy name and the name already equal to the row's, only
                            // Enabled, Comment and the states are copied.
                            WriteInObject(newPdbVariableAdaptorItem, addedDataRowInfo, null);
                        }
            }

            /// <summary>
            /// Deleted rows whose name is no longer in Items are ignored.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeParent, VariableAdaptor definitionParent, EditorTableHelper editorTableHelper)
            {
                if (editorTableHelper.DeletedRows.Count > 0 && definitionParent != null)
                {
                    VariableAdaptorItem deletedDefintion = null;
                    foreach (DataRowInfo deletedDataRowInfo in editorTableHelper.DeletedRows)
                        if (definitionParent.Items.Contains(deletedDataRowInfo.Name))
                        {
                            // Unique-name sets are updated before the item is taken out of the
                            // collection.
                            adapterItemUniqueNamesHelper.RefreshDeleted(deletedDataRowInfo);
                            deletedDefintion = definitionParent.Items[deletedDataRowInfo.Name];
                            definitionParent.Items.Remove(deletedDefintion);
                        }
                }
            }

            internal override void ModifyDefinitions(Node viewNodeParent, VariableAdaptor definitionParent, EditorTableHelper editorTableHelper, Dictionary<string, VariableAdaptorItem> dummyNameDefintions)
            {
                if (editorTableHelper.ModifiedRows.Count > 0 && definitionParent != null)
                {
                    List<string> listDeletedTextKeys = new List<string>();
                    foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                    {
                        // The unique-name sets are refreshed for every modified row, whether or
                        // not ModifyDefinition finds the item.
                        adapterItemUniqueNamesHelper.RefreshModified(dataRowInfoModified);
                        this.ModifyDefinition(definitionParent, dataRowInfoModified, listDeletedTextKeys, dummyNameDefintions);
                    }
                }
            }

            /// <summary>
            /// Columns added here must match the keys produced by GetConfiguration, or the entries
            /// there describe nothing.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                VariableAdaptor variableAdapterParent = GlobalFunctions.GetHierarchicalItemFromViewNode(dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as VariableAdaptor;
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Edit | EditFunctions.Duplicate;
                editorTable.Symbol = "ItemStructureElement";
                editorTable.Caption = dataAccessSystemHelper.ResTexts.GetText("ItemAdaptorElement.Caption");
                editorTable.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("ItemAdaptorElement.Caption");
                editorTable.CreateAddRowService(dataAccessSystemHelper.ResTexts.GetText("ItemAdaptorElement.New"), AdaptorItemConsts.Columns.Name);
                // Rows are keyed by an auto-increment column rather than by name, so a rename does
                // not change a row's key.
                editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };
                editorTable.Columns.Add(AdaptorItemConsts.Columns.Name, this.variableAdaptorItemDefaultValues.Name, true);
                editorTable.Columns.Add(AdaptorItemConsts.Columns.DataTypeDefaultItem, "", false);
                editorTable.Columns.Add(AdaptorItemConsts.Columns.Enabled, this.variableAdaptorItemDefaultValues.Enabled, false);
                // The hidden ItemAdaptor column defaults to the parent adaptor's name.
                editorTable.Columns.Add(AdaptorItemConsts.Columns.VariableAdaptor, variableAdapterParent.Name, false);
                editorTable.Columns.Add(AdaptorItemConsts.Columns.GetCommentName(variableAdapterParent.Name), this.variableAdaptorItemDefaultValues.Comment, false);

                String columName = AdaptorItemConsts.Columns.GetStateNamePrefix(variableAdapterParent.Name);
                // Adds one column per adaptor state: "Default" maps to the fixed DefaultItem
                // column, while any other state, e.g. "On" of adaptor "A", becomes
                // "VariableAdaptorState.A.On".
                foreach (VariableAdaptorState varAdapterState in variableAdapterParent.States)
                {
                    if (varAdapterState.Name == "Default")
                        editorTable.Columns.Add("DefaultItem", null as string, true);
                    else
                        editorTable.Columns.Add(columName + varAdapterState.Name, null as string, false);
                }
                return editorTable;
            }

            /// <summary>
            /// Describes visibility, caption, field type and uniqueness for the columns built in
            /// GetEditorTable, using the same key derivations.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                VariableAdaptor variableAdapterParent = GlobalFunctions.GetHierarchicalItemFromViewNode(dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as VariableAdaptor;
                ConfigurationDictionary editorConfiguration = new ConfigurationDictionary(dataAccessSystemHelper.ResTexts);

                // The row key, parent name and data type columns are kept in the table but hidden.
                editorConfiguration.AddInvisibleConfigurationEntry("UniqueDataRow");
                editorConfiguration.AddInvisibleConfigurationEntry(AdaptorItemConsts.Columns.VariableAdaptor);
                editorConfiguration.AddInvisibleConfigurationEntry(AdaptorItemConsts.Columns.DataTypeDefaultItem);

                ConfigurationEntry configurationEntry = editorConfiguration.AddVisibleConfigurationEntry(AdaptorItemConsts.Columns.Name, FieldType.String, "ItemAdaptorElement.Column.OutItem");
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDL, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName, -1);
                // Name edits in this column are checked against the shared item-name set.
                configurationEntry.UniqueNamesHelper = adapterItemUniqueNamesHelper.Item;

                editorConfiguration.AddVisibleConfigurationEntry(AdaptorItemConsts.Columns.GetCommentName(variableAdapterParent.Name), FieldType.String, "ItemAdaptorElement.Column.Comment");
                editorConfiguration.AddVisibleConfigurationEntry(AdaptorItemConsts.Columns.Enabled, FieldType.CheckBox, "ItemAdaptorElement.Column.Enabled");

                String columnName = AdaptorItemConsts.Columns.GetStateNamePrefix(variableAdapterParent.Name);
                foreach (VariableAdaptorState varAdapterState in variableAdapterParent.States)
                {
                    // A fresh entry per state; the Default branch replaces it with the entry
                    // returned by AddVisibleConfigurationEntry.
                    configurationEntry = new ConfigurationEntry();
                    if (varAdapterState.Name == "Default")
                    {
                        configurationEntry = editorConfiguration.AddVisibleConfigurationEntry("DefaultItem", FieldType.SelectionDialog, "ItemAdaptorElement.Column.DefaultItem");
                        configurationEntry.FrozenColumnIndex = 2;
                        configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(dataAccessSystemHelper.DataAccessSystem.DBConnect.ProjectInfo.ProjectType,
                                                                                                                                ItemSelectionDialogFilter.ProviderType.DataBase,
                                                                                                                                viewNode.SystemType, viewNode.NodeType, true, AdaptorItemConsts.Columns.Name);
                        // The DefaultItem column is checked against the shared default-item set.
                        configurationEntry.UniqueNamesHelper = adapterItemUniqueNamesHelper.DefaultItem;
                    }
                    else
                    {
                        // The key must equal the state column name built in GetEditorTable so the
                        // entry applies to that column.
                        configurationEntry.Key = columnName + varAdapterState.Name;
                        configurationEntry.Visible = true;
                        configurationEntry.Caption = varAdapterState.Name;
                        // State columns get clipboard names of the form "Switch." plus the state
                        // name, e.g. "Switch.On".
                        configurationEntry.ClipboardName = "Switch." + varAdapterState.Name;
                        configurationEntry.FieldType = FieldType.SelectionDialog;
                        configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(dataAccessSystemHelper.DataAccessSystem.DBConnect.ProjectInfo.ProjectType,
                                                                                                                                ItemSelectionDialogFilter.ProviderType.DataBase,
                                                                                                                                viewNode.SystemType, viewNode.NodeType, true, AdaptorItemConsts.Columns.Name);
                        editorConfiguration.Add(configurationEntry);
                    }
                }

                // Init fills the sets only while both are empty, so the first configuration after
                // construction or ClearCacheData loads all adaptors' items and later calls keep
                // the incrementally refreshed sets.
                adapterItemUniqueNamesHelper.Init(dataAccessSystemHelper.NewPdbVariableSystem.VariableAdaptors);
                return editorConfiguration;
            }

            internal override void CreateNewDataRow(EditorTable editorTable, VariableAdaptorItem definition)
            {
                DataRow dataRow = editorTable.NewRow();
                WriteInDataRow(definition, dataRow);
                editorTable.Rows.Add(dataRow);
            }

            /// <summary>
            /// Does nothing when either argument is null.
            /// </summary>
            internal override void WriteInDataRow(VariableAdaptorItem definition, DataRow dataRow)
            {
                if (definition != null && dataRow != null)
                {
                    dataRow[AdaptorItemConsts.Columns.Name] = definition.Name;
                    dataRow[AdaptorItemConsts.Columns.VariableAdaptor] = definition.Parent.Name;
                    dataRow[AdaptorItemConsts.Columns.Enabled] = definition.Enabled;
                    // The comment column is written only when the table has one for this item's
                    // parent adaptor.
                    if (dataRow.Table.Columns.Contains(AdaptorItemConsts.Columns.GetCommentName(definition.Parent.Name)))
                        dataRow[AdaptorItemConsts.Columns.GetCommentName(definition.Parent.Name)] = definition.Comment;
                    // Only this adaptor's state columns and the DefaultItem column are filled.
                    foreach (DataColumn dataColumn in dataRow.Table.Columns)
                        if (dataColumn.ColumnName.StartsWith(AdaptorItemConsts.Columns.GetStateNamePrefix(definition.Parent.Name)) || dataColumn.ColumnName == "DefaultItem")
                        {
                            String[] columNames = dataColumn.ColumnName.Split('.');
                            // "VariableAdaptorState.A.On" splits to
                            // ["VariableAdaptorState","A","On"], giving state "On"; the column
                            // "DefaultItem" gives state "Default".
                            String stateName = columNames[columNames.Length - 1] == "DefaultItem" ? "Default" : columNames[columNames.Length - 1];
                            // A state the item lacks leaves the cell at the column's null default.
                            if (definition.States.Contains(stateName))
                                dataRow[dataColumn.ColumnName] = definition.States[stateName].VariableFullName;
                        }
                }
            }

            /// <summary>
            /// A non-null dummyName overrides the row's name, which is how ModifyDefinition parks
            /// an item under a temporary name.
            /// </summary>
            internal override void WriteInObject(VariableAdaptorItem definition, DataRowInfo dataRowInfo, object dummyName)
            {
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    if (dummyName != null)
                        definition.Name = (string)dummyName;
                    else if (string.IsNullOrEmpty(definition.Name) || definition.Name != dataRowInfo.Name)
                        definition.Name = (string)dataRowInfo.GetValue(AdaptorItemConsts.Columns.Name, "");
                    // Missing values fall back to the default item's Enabled and to an empty
                    // comment.
                    definition.Enabled = (bool)dataRowInfo.GetValue(AdaptorItemConsts.Columns.Enabled, variableAdaptorItemDefaultValues.Enabled);
                    definition.Comment = (string)dataRowInfo.GetValue(AdaptorItemConsts.Columns.GetCommentName(definition.Parent.Name), "");
                    foreach (DataColumn dataColumn in dataRowInfo.DataRow.Table.Columns)
                        if (dataColumn.ColumnName.StartsWith(AdaptorItemConsts.Columns.GetStateNamePrefix(definition.Parent.Name)) || dataColumn.ColumnName == "DefaultItem")
                        {
                            // A missing state value reads as an empty string.
                            string value = (string)dataRowInfo.GetValue(dataColumn.ColumnName, "");
                            String[] columNames = dataColumn.ColumnName.Split('.');
                            String stateName = columNames[columNames.Length - 1] == "DefaultItem" ? "Default" : columNames[columNames.Length - 1];
                            // Existing states are updated; a missing one is created, so after the
                            // write the item has a state for every state column in the table.
                            if (definition.States.Contains(stateName))
                                definition.States[stateName].VariableFullName = value;
                            else
                            {
                                VariableAdaptorItemState variableAdapterState = new VariableAdaptorItemState();
                                variableAdapterState.StateName = stateName;
                                variableAdapterState.VariableFullName = value;
                                definition.States.Add(variableAdapterState);
                            }
                        }
                }
            }

            /// <summary>
            /// Applies one modified row; a row whose OldName is not in Items is ignored.
            /// </summary>
            private void ModifyDefinition(VariableAdaptor newPdbVariableAdaptor, DataRowInfoModified dataRowInfoModified, List<string> listRemoveTextKeys, Dictionary<string, VariableAdaptorItem> dummyNameDefintions)
            {
                if (newPdbVariableAdaptor.Items.Contains(dataRowInfoModified.OldName))
                {
                    VariableAdaptorItem modifiedVariableAdaptorItem = newPdbVariableAdaptor.Items[dataRowInfoModified.OldName];
                    VariableAdaptorItem existingDefinition = null;
                    // Rename handling: the target name may belong to another item, or the old name
                    // may belong to an item parked earlier in this pass.
                    if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                    {
                        // Example swap of X and Y: row one parks item Y under a dummy name and
                        // renames X to Y; row two (Y to X) finds "Y" in the dictionary and renames
                        // the parked item to X.
                        if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                        {
                            modifiedVariableAdaptorItem = dummyNameDefintions[dataRowInfoModified.OldName];
                            dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                        }
                        if (newPdbVariableAdaptor.Items.Contains(dataRowInfoModified.Name))
                        {
                            // The item already holding the new name is recorded under its real
                            // name before it is renamed.
                            existingDefinition = newPdbVariableAdaptor.Items[dataRowInfoModified.Name];
                            dummyNameDefintions.Add(existingDefinition.Name, existingDefinition);
                            // It receives a fresh dummy name so the modified item can take its
                            // name; this write also copies the current row's other values onto it.
                            WriteInObject(existingDefinition, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                        }
                    }
                    // The final write with no dummy name gives the item the row's new name and
                    // values.
                    WriteInObject(modifiedVariableAdaptorItem, dataRowInfoModified, null);
                }
            }
        }

        /// <summary>
        /// Keeps two name sets: item names from the OutItem column and default-item variable names
        /// from the DefaultItem column.
        /// </summary>
        private class MyUniqueNamesHelper
        {
            internal UniqueNamesHelper Item = new UniqueNamesHelper("OutItem", PDBNamesHelper.Instance.DataAccessSystem.AdaptorElement.Name.ClipboardName);
            internal UniqueNamesHelper DefaultItem = new UniqueNamesHelper("DefaultItem", PDBNamesHelper.Instance.DataAccessSystem.AdaptorElement.DefaultItem.ClipboardName);

            internal void Init(VariableAdaptorCollection variableAdaptors)
            {
                // Loads only when both sets are empty, so a cache already kept in step by the
                // Refresh methods is not rebuilt.
                if (this.Item.Names.Count == 0 && this.DefaultItem.Names.Count == 0)
                    foreach (VariableAdaptor variableAdapter in variableAdaptors)
                        foreach (VariableAdaptorItem variableItem in variableAdapter.Items)
                        {
                            this.Item.TryToAdd(variableItem.Name, null);
                            // Reads each item's "Default" state to seed the default-item set.
                            this.DefaultItem.TryToAdd(variableItem.States["Default"].VariableFullName, null);
                        }
            }

            internal void RefreshDeleted(DataRowInfo deletedDataRowInfo)
            {
                // Deleted rows expose only their Original version, so the removed names are read
                // from it.
                this.Item.TryToRemove((string)deletedDataRowInfo.DataRow[this.Item.ColumnName, DataRowVersion.Original]);
                this.DefaultItem.TryToRemove((string)deletedDataRowInfo.DataRow[this.DefaultItem.ColumnName, DataRowVersion.Original]);
            }

            internal void RefreshAdded(DataRowInfo addedDataRowInfo)
            {
                // Added rows are read in their current version.
                this.Item.TryToAdd((string)addedDataRowInfo.DataRow[Item.ColumnName], null);
                this.DefaultItem.TryToAdd((string)addedDataRowInfo.DataRow[this.DefaultItem.ColumnName], null);
            }

            internal void RefreshModified(DataRowInfoModified dataRowInfoModified)
            {
                // A value is swapped only when it changed: the original is removed and the new one
                // added.
                if ((string)dataRowInfoModified.DataRow[this.Item.ColumnName, DataRowVersion.Original] != (string)dataRowInfoModified.GetValue(this.Item.ColumnName, ""))
                {
                    this.Item.TryToRemove((string)dataRowInfoModified.DataRow[this.Item.ColumnName, DataRowVersion.Original]);
                    this.Item.TryToAdd((string)dataRowInfoModified.GetValue(this.Item.ColumnName, ""), null);
                }
                if ((string)dataRowInfoModified.DataRow[this.DefaultItem.ColumnName, DataRowVersion.Original] != (string)dataRowInfoModified.GetValue(this.DefaultItem.ColumnName, ""))
                {
                    this.DefaultItem.TryToRemove((string)dataRowInfoModified.DataRow[this.DefaultItem.ColumnName, DataRowVersion.Original]);
                    this.DefaultItem.TryToAdd((string)dataRowInfoModified.GetValue(this.DefaultItem.ColumnName, ""), null);
                }
            }

            /// <summary>
            /// Emptying both sets makes the next Init reload names from all adaptors.
            /// </summary>
            internal void Clear()
            {
                this.Item.Clear();
                this.DefaultItem.Clear();
            }
        }
    }
}
