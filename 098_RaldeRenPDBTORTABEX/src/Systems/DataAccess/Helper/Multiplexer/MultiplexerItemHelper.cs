/*
 * Builds and saves the editor grid of a multiplexer's items. GetItemsForView resolves the
 * multiplexer behind a view node. The nested ItemDefinitionHelper then builds a table whose
 * columns come from that multiplexer's states, fills rows from the items of every multiplexer, and
 * filters the view to this one. SetItemsFromView resolves the same multiplexer and applies the
 * grid's deleted, modified and added rows to its Items collection, in that order. The comment and
 * state column names embed the multiplexer name, and the same Columns helpers name the table
 * columns, their configuration entries and the cells read and written per item.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RaldeRen.PDB.TORTABEX;
using MelveLor.PDB;
using MelveLor.PDB.Collections;

namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Multiplexer
{
    internal class MultiplexerItemConsts
    {
        internal class Columns
        {
            internal const string ID = "ID";
            /// <summary>
            /// The item name column is keyed "Item"; both the add-row service and EditorTableHelper
            /// are given this key.
            /// </summary>
            internal const string Name = "Item";
            internal const string Multiplexer = "Multiplexer";
            internal const string Comment = "Comment";

            /// <summary>
            /// For a multiplexer named M1 this yields "MultiplexComment.M1@Comment", so each
            /// multiplexer's table has its own comment column name.
            /// </summary>
            static internal string GetCommentName(string multiplexerName)
            {
                return "MultiplexComment." + multiplexerName + "@Comment";
            }

            /// <summary>
            /// The trailing dot keeps the prefix "MultiplexState.M1." from matching columns of a
            /// multiplexer named M10; a state column is this prefix followed by the state name.
            /// </summary>
            static internal string GetStateNamePrefix(string multiplexerName)
            {
                return "MultiplexState." + multiplexerName + ".";
            }
        }
    }

    internal class MultiplexerItemHelper : ItemsHelper<DataAccessSystemHelper>
    {
        private DataAccessSystemHelper dataAccessSystemHelper;
        private ItemDefinitionHelper itemDefinitionHelper;

        internal MultiplexerItemHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
        {
            this.dataAccessSystemHelper = dataAccessSystemHelper;
            this.itemDefinitionHelper = new ItemDefinitionHelper(this.dataAccessSystemHelper);
        }

        #region abstract implementation

        /// <summary>
        /// Returns the items with configuration data which must be displayed 
        /// in the editor view of the node
        /// </summary>
        /// <param name="viewNode"></param>
        /// <returns>EditorTable</returns>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            RaldeRen.ProjectFileModel.Multiplexer multiplexer = GlobalFunctions.GetHierarchicalItemFromViewNode(dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as RaldeRen.ProjectFileModel.Multiplexer;

            EditorTable editorTable = itemDefinitionHelper.GetDefinitions(viewNode, multiplexer);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                // Clears the Added state of the rows just loaded from the model, so they start out
                // unchanged. EndInit then closes the BeginInit opened in GetEditorTable.
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }
            return editorTable;
        }

        /// <summary>
        /// Modifies all database items based on the data of the editorTable
        /// </summary>
        /// <param name="viewNode"></param>
        /// <param name="editorTable"></param>
        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            RaldeRen.ProjectFileModel.Multiplexer multiplexer = GlobalFunctions.GetHierarchicalItemFromViewNode(dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as RaldeRen.ProjectFileModel.Multiplexer;

            // Sorts the edited grid into added, modified and deleted rows, matched by the "Item"
            // column.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, MultiplexerItemConsts.Columns.Name);
            // Deletions and renames run before additions, so a row deleted or renamed and re-added
            // under the same name is not skipped by the Contains check in AddDefinitions.
            itemDefinitionHelper.RemoveDefinitions(viewNode, multiplexer, editorTableHelper);
            // A new dictionary for each save collects items parked under dummy names while renames
            // are resolved; ModifyDefinition takes entries back out as later rows claim them.
            itemDefinitionHelper.ModifyDefinitions(viewNode, multiplexer, editorTableHelper, new Dictionary<string, RaldeRen.ProjectFileModel.MultiplexerItem>());
            itemDefinitionHelper.AddDefinitions(viewNode, multiplexer, editorTableHelper);
            // Resets row states once the model is updated, so the next save sees only later edits.
            editorTable.AcceptChanges();
        }
        #endregion

        internal class ItemDefinitionHelper : RaldeRen.PDB.TORTABEX.ItemDefinitionHelper<DataAccessSystemHelper, RaldeRen.ProjectFileModel.MultiplexerItem, RaldeRen.ProjectFileModel.Multiplexer>
        {
            private DataAccessSystemHelper dataAccessSystemHelper;
            /// <summary>
            /// Only read, never changed here; it supplies the default values of the Name and
            /// comment columns.
            /// </summary>
            private RaldeRen.ProjectFileModel.MultiplexerItem multiplexerItemDefaultValues = new RaldeRen.ProjectFileModel.MultiplexerItem();

            internal ItemDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
            {
                this.dataAccessSystemHelper = dataAccessSystemHelper;
            }

            #region abstract implementation

            internal override EditorTable GetDefinitions(Node viewNode, RaldeRen.ProjectFileModel.Multiplexer definitionParent)
            {
                EditorTable editorTable = GetEditorTable(viewNode);

                if (editorTable != null && definitionParent != null)
                {
                    // Rows come from every multiplexer of the variable system, not only
                    // definitionParent. The row filter set in GetEditorTable hides the others.
                    // WriteInDataRow leaves their comment and state cells at the column defaults,
                    // because those columns carry only this multiplexer's name.
                    foreach (RaldeRen.ProjectFileModel.Multiplexer multiplexer in dataAccessSystemHelper.NewPdbVariableSystem.Multiplexers)
                    {
                        foreach (RaldeRen.ProjectFileModel.MultiplexerItem multiplexerItem in multiplexer.Items)
                        {
                            CreateNewDataRow(editorTable, multiplexerItem);
                        }
                    }
                }

                return editorTable;
            }

            internal override void AddDefinitions(Node viewNodeParent, RaldeRen.ProjectFileModel.Multiplexer definitionParent, EditorTableHelper editorTableHelper)
            {
                if (definitionParent != null)
                {
                    foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                    {
                        // A name already in Items is skipped without error, so two added rows with
                        // the same name create a single item, filled from the first row.
                        if (!definitionParent.Items.Contains(dataRowInfo.Name))
                        {
                            RaldeRen.ProjectFileModel.MultiplexerItem multiplexerItem = new RaldeRen.ProjectFileModel.MultiplexerItem();
                            multiplexerItem.Name = (string)dataRowInfo.GetValue(MultiplexerItemConsts.Columns.Name, "");
                            definitionParent.Items.Add(multiplexerItem);

                            // WriteInObject runs after Add and reads definition.Parent.Name to
                            // find this multiplexer's comment and state columns; with a null
                            // dummyName it keeps the name just set when that name matches the row.
                            WriteInObject(multiplexerItem, dataRowInfo, null);
                        }
                    }
                }
            }

            internal override void RemoveDefinitions(Node viewNodeParent, RaldeRen.ProjectFileModel.Multiplexer definitionParent, EditorTableHelper editorTableHelper)
            {
                if (editorTableHelper.DeletedRows.Count > 0 && definitionParent != null)
                {
                    RaldeRen.ProjectFileModel.MultiplexerItem multiplexerItem = null;
                    foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                    {
                        // Deleted rows whose name is not in Items are ignored.
                        if (definitionParent.Items.Contains(dataRowInfo.Name))
                        {
                            multiplexerItem = definitionParent.Items[dataRowInfo.Name];
                            definitionParent.Items.Remove(multiplexerItem);
                        }
                    }
                }
            }

            internal override void ModifyDefinitions(Node viewNodeParent, RaldeRen.ProjectFileModel.Multiplexer definitionParent, EditorTableHelper editorTableHelper, Dictionary<string, RaldeRen.ProjectFileModel.MultiplexerItem> dummyNameDefintions)
            {
                if (editorTableHelper.ModifiedRows.Count > 0 && definitionParent != null)
                {
                    List<string> listRemoveTextKeys = new List<string>();

                    // Rows are applied in the order EditorTableHelper lists them. This order
                    // decides which item gets parked under a dummy name when renames collide; see
                    // ModifyDefinition.
                    foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                    {
                        ModifyDefinition(definitionParent, dataRowInfoModified, listRemoveTextKeys, dummyNameDefintions);
                    }
                }
            }

            /// <summary>
            /// For a multiplexer M1 with states On and Off, the columns are UniqueDataRow, Item,
            /// Multiplexer, MultiplexComment.M1@Comment, MultiplexState.M1.On and
            /// MultiplexState.M1.Off.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                RaldeRen.ProjectFileModel.Multiplexer multiplexer = GlobalFunctions.GetHierarchicalItemFromViewNode(dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as RaldeRen.ProjectFileModel.Multiplexer;

                EditorTable editorTable = new EditorTable();
                // Paired with the EndInit in GetItemsForView, which runs after the rows are
                // loaded.
                editorTable.BeginInit();
                
                // Configuration
                editorTable.Configuration = GetConfiguration(viewNode);

                // Functions
                editorTable.Functions = EditFunctions.NewRows | EditFunctions.DeleteRows | EditFunctions.SortRows | EditFunctions.CopyToClipboard;

                // Symbol
                editorTable.Symbol = "ItemStructureElement";

                // Caption
                editorTable.Caption = dataAccessSystemHelper.ResTexts.GetText("MultiplexerElement.Caption");
                editorTable.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("MultiplexerElement.Caption");

                // create the service
                editorTable.CreateAddRowService(dataAccessSystemHelper.ResTexts.GetText("MultiplexerElement.New"), MultiplexerItemConsts.Columns.Name);

                // primary key
                editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };

                // create default columns
                editorTable.Columns.Add<string>(MultiplexerItemConsts.Columns.Name                                            , multiplexerItemDefaultValues.Name                                           , true);
                // Defaults to this multiplexer's name, so rows added in the grid carry it and pass
                // the row filter.
                editorTable.Columns.Add<string>(MultiplexerItemConsts.Columns.Multiplexer                                     , multiplexer.Name                                                            , false);
                editorTable.Columns.Add<string>(MultiplexerItemConsts.Columns.GetCommentName(multiplexer.Name)                , multiplexerItemDefaultValues.Comment                                        , false);

                // create additional columns depending on the defined MultiplexerStates
                string stateColumnName = MultiplexerItemConsts.Columns.GetStateNamePrefix(multiplexer.Name);
                foreach (RaldeRen.ProjectFileModel.MultiplexerState multiplexerState in multiplexer.States)
                {
                    // One column per state, in States order, with a null default; GetConfiguration
                    // adds an entry for each under the same key.
                    editorTable.Columns.Add<string>(stateColumnName + multiplexerState.Name                                   , null                                                                        , false);
                }

                // For M1 the filter is "Multiplexer = 'M1'"; rows of other multiplexers stay in
                // the table but are not shown through the default view.
                editorTable.DefaultView.RowFilter = "Multiplexer = '" + multiplexer.Name + "'";

                return editorTable;
            }

            /// <summary>
            /// Every key here must equal a column name built in GetEditorTable, so both methods
            /// derive their keys from the same Columns helpers and the same States list.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                RaldeRen.ProjectFileModel.Multiplexer multiplexer = GlobalFunctions.GetHierarchicalItemFromViewNode(dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as RaldeRen.ProjectFileModel.Multiplexer;

                ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(dataAccessSystemHelper.ResTexts);

                configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");
                configurationDictionary.AddInvisibleConfigurationEntry(MultiplexerItemConsts.Columns.Multiplexer);

                ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(MultiplexerItemConsts.Columns.Name, FieldType.CommandField, "ItemAdaptorElement.Column.OutItem");
                configurationEntry.FrozenColumnIndex = 1;  // Frozen  (fixed)
                configurationEntry.InvalidInputs = MelveLor.PDB.InvalidInputs.GetInvalidInputs(MelveLor.PDB.InvalidInputs.InvalidInputFileType.PDB, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName, -1);

                configurationDictionary.AddVisibleConfigurationEntry(MultiplexerItemConsts.Columns.GetCommentName(multiplexer.Name), FieldType.CommandField, "MultiplexerElement.Column.Comment");

                string stateColumnName = MultiplexerItemConsts.Columns.GetStateNamePrefix(multiplexer.Name);
                foreach (RaldeRen.ProjectFileModel.MultiplexerState multiplexerState in multiplexer.States)
                {
                    // Each state column gets an entry with three parts: the bare state name as
                    // caption, "Switch." plus the state name as clipboard name, and a selection
                    // filter for PDB variables. The cell text is what WriteInObject stores as that
                    // state's VariableFullName.
                    configurationEntry = new ConfigurationEntry();
                    configurationEntry.Key = stateColumnName + multiplexerState.Name;
                    configurationEntry.Visible = true;
                    configurationEntry.Caption = multiplexerState.Name;
                    configurationEntry.ClipboardName = "Switch." + multiplexerState.Name;
                    configurationEntry.FieldType = FieldType.DictCommandField;
                    configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(dataAccessSystemHelper.DataAccessSystem.DBConnect.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.VariablePdb, viewNode.SystemType, viewNode.NodeType, true, MultiplexerItemConsts.Columns.Name);
                    configurationDictionary.Add(configurationEntry);
                }

                return configurationDictionary;
            }

            internal override void CreateNewDataRow(EditorTable editorTable, RaldeRen.ProjectFileModel.MultiplexerItem definition)
            {
                DataRow dataRow = editorTable.NewRow();
                WriteInDataRow(definition, dataRow);

                editorTable.Rows.Add(dataRow);
            }

            internal override void WriteInDataRow(RaldeRen.ProjectFileModel.MultiplexerItem definition, DataRow dataRow)
            {
                if (definition != null && dataRow != null)
                {
                    dataRow[MultiplexerItemConsts.Columns.Name]           = definition.Name;
                    // definition.Parent must be set; its name fills the Multiplexer column that
                    // the row filter matches.
                    dataRow[MultiplexerItemConsts.Columns.Multiplexer]    = definition.Parent.Name;

                    // Multiplexer comment row may be disabled by TORTABEX-code
                    if(dataRow.Table.Columns.Contains(MultiplexerItemConsts.Columns.GetCommentName(definition.Parent.Name)))
                    {
                        dataRow[MultiplexerItemConsts.Columns.GetCommentName(definition.Parent.Name)] = definition.Comment;
                    }

                    // states
                    foreach (DataColumn dataColumn in dataRow.Table.Columns)
                    {
                        // Only columns carrying this item's own state prefix are filled; if the
                        // item has no matching state entry, the cell keeps its null default.
                        if(dataColumn.ColumnName.StartsWith(MultiplexerItemConsts.Columns.GetStateNamePrefix(definition.Parent.Name)))
                        {
                            // Column names are: 
                            // MultiplexState.myMultiplexer.myState
                            // The state name is the last name token
                            string[] stateNamePrefixElements = dataColumn.ColumnName.Split('.');
                            // state config exists
                            if(definition.States.Contains(stateNamePrefixElements[stateNamePrefixElements.Length -1]))
                            {
                                dataRow[dataColumn.ColumnName] = definition.States[stateNamePrefixElements[stateNamePrefixElements.Length - 1]].VariableFullName;
                            }
                        }

                    }
                }
            }

            /// <summary>
            /// Serves new items, renamed items, and colliding items that ModifyDefinition parks
            /// under a dummy name; in that last case dummyName replaces the name outright.
            /// </summary>
            internal override void WriteInObject(RaldeRen.ProjectFileModel.MultiplexerItem definition, DataRowInfo dataRowInfo, object dummyName)
            {
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    if (dummyName != null)
                    {
                        definition.Name = (string)dummyName;
                    }
                    else if (String.IsNullOrEmpty(definition.Name) || definition.Name != dataRowInfo.Name)
                    {
                        definition.Name = (string)dataRowInfo.GetValue(MultiplexerItemConsts.Columns.Name, "");
                    }

                    // Reads the comment column of the item's own multiplexer, with an empty string
                    // as the default.
                    definition.Comment = (string)dataRowInfo.GetValue(MultiplexerItemConsts.Columns.GetCommentName(definition.Parent.Name), "");
                    
                    // states
                    foreach (DataColumn dataColumn in dataRowInfo.DataRow.Table.Columns)
                    {
                        if (dataColumn.ColumnName.StartsWith(MultiplexerItemConsts.Columns.GetStateNamePrefix(definition.Parent.Name)))
                        {
                            string value = (string)dataRowInfo.GetValue(dataColumn.ColumnName, "");

                            // Column names are: 
                            // MultiplexState.myMultiplexer.myState
                            // The state name is the last name token
                            string[] stateNamePrefixElements = dataColumn.ColumnName.Split('.');
                            string stateName = stateNamePrefixElements[stateNamePrefixElements.Length - 1];

                            // Existing states are updated in place. A state column with no entry
                            // on the item gets a new MultiplexerItemState. After a save the item
                            // therefore holds an entry for every state column of the table, even
                            // where the cell was empty.
                            if (definition.States.Contains(stateName))
                            {
                                definition.States[stateName].VariableFullName = value;
                            }
                            else
                            {
                                RaldeRen.ProjectFileModel.MultiplexerItemState multiplexerState = new RaldeRen.ProjectFileModel.MultiplexerItemState();
                                multiplexerState.StateName = stateName;
                                multiplexerState.VariableFullName = value;
                                definition.States.Add(multiplexerState);
                            }
                        }
                    }
                }
            }

            #endregion

            /// <summary>
            /// Applies one modified row and ignores rows whose OldName is not in Items. Example
            /// with rows A→B and then B→A: row 1 finds B taken, parks item B under a dummy name
            /// with key B, and renames item A to B. Row 2 finds B (now the former A item) and sees
            /// key B in dummyNameDefintions. It takes the parked item instead, removes the key and
            /// renames that item to A.
            /// </summary>
            private void ModifyDefinition(RaldeRen.ProjectFileModel.Multiplexer newPdbMultiplexer, DataRowInfoModified dataRowInfoModified, List<string> listRemoveTextKeys, Dictionary<string, RaldeRen.ProjectFileModel.MultiplexerItem> dummyNameDefintions)
            {
                if (newPdbMultiplexer.Items.Contains(dataRowInfoModified.OldName))
                {
                    RaldeRen.ProjectFileModel.MultiplexerItem multiplexerItem = newPdbMultiplexer.Items[dataRowInfoModified.OldName];
                    RaldeRen.ProjectFileModel.MultiplexerItem multiplexerItemExistingDummy = null;

                    if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                    {
                        // The target name belongs to another item, so that item is moved aside
                        // first, and WriteInObject also copies this row's comment and state values
                        // onto it. Dictionary.Add throws ArgumentException if an item under the
                        // same name was parked earlier and not yet reclaimed.
                        if (newPdbMultiplexer.Items.Contains(dataRowInfoModified.Name))
                        {
                            // Item at dataRowInfoModified.Name must be renamed as a dummyname and after all other rename processes 
                            // it must be renamed to the name which is needed
                            multiplexerItemExistingDummy = newPdbMultiplexer.Items[dataRowInfoModified.Name];

                            // store the item that will be renamed later from its dummy name
                            dummyNameDefintions.Add(multiplexerItemExistingDummy.Name, multiplexerItemExistingDummy);
                            WriteInObject(multiplexerItemExistingDummy, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                        }
                        // OldName was parked by an earlier row. The item now found under OldName
                        // is a different one that took that name, and the parked original is the
                        // item this row describes.
                        if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                        {
                            // The item should have been renamed before but existed already.                             
                            multiplexerItem = dummyNameDefintions[(dataRowInfoModified.OldName)];
                            dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                        }
                    }
                    // Renames the chosen item to the row's name and writes its comment and states;
                    // when the name is unchanged, only the values are updated.
                    WriteInObject(multiplexerItem, dataRowInfoModified, null);
                }
            }
        }
    }
}
