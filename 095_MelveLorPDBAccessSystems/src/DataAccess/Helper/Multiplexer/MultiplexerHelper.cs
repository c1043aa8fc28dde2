/*
 * Links the multiplexer rows of the project database tables TpdbMultiplex and TpdbMultiplexStates
 * to the tree of view nodes and to the EditorTable grids shown for them. MultiplexerHelper
 * implements the GroupsHelper overrides by passing each call to a nested GroupDefinitionHelper,
 * then finishing the returned tables. Reading goes from GetEditorTable to CreateNewDataRow and
 * WriteInDataRow for each row. Writing goes through EditorTableHelper, which sorts an edited table
 * into added, deleted and modified rows, then through WriteInObject and the adding, removal or
 * refresh of view nodes. View nodes carry their database row as a ModelDefinition parameter, and
 * the modify paths read the database row back from the editor row's ModelDefinition column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;

using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Multiplexer
{
	/// <summary>
	/// Used by the generic groups handling for multiplexers. It holds no data beyond its two
	/// helpers and only adds the finishing steps on the tables it gets back.
	/// </summary>
	internal class MultiplexerHelper : GroupsHelper<DataAccessSystemHelper>
	{
		#region Private members
        /// <summary>
        /// Kept alongside the base class reference to reach the DataAccessSystem, its ProjectEngine
        /// and its SystemRoot node map.
        /// </summary>
        private readonly DataAccessSystemHelper dataAccessSystemHelper;
        /// <summary>
        /// Created once per helper, and it looks up both multiplexer tables in its own constructor,
        /// so one instance serves every call.
        /// </summary>
        private readonly GroupDefinitionHelper definitionHelper;
		#endregion

		public MultiplexerHelper(DataAccessSystemHelper systemHelper) : base(systemHelper)
		{
            dataAccessSystemHelper = systemHelper;
            definitionHelper = new GroupDefinitionHelper(systemHelper);
		}

        #region Overriden methods from base class GroupsHelper
        /// <summary>
        /// Builds one child view node under viewNodeParent for each row of the multiplexer table,
        /// without raising node-added events.
        /// </summary>
        internal override void Initialize(Node viewNodeParent)
        {
            definitionHelper.Initialize(viewNodeParent);
        }
        /// <summary>
        /// Adds a multiplexer with a generated default name and returns its new view node, or null
        /// if no editor table can be built. No event is raised because withEvent is false.
        /// </summary>
        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            return definitionHelper.AddDefinition(viewNodeParent, false);
        }

        /// <summary>
        /// Deletes the database row behind the node and removes the node from the tree. It returns
        /// false when the node carries no multiplexer row.
        /// </summary>
        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            return definitionHelper.RemoveDefinition(viewNodeDelete, false);
        }

        /// <summary>
        /// Builds a one-row table for a single multiplexer node. ParentNode ties the table to the
        /// node, AcceptChanges marks the filled row as unchanged so that only later user edits
        /// count as changes, and EndInit closes the BeginInit opened in GetEditorTable. Returns
        /// null if the node has no row.
        /// </summary>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            EditorTable editorTable = definitionHelper.GetDefinition(viewNode);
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
        /// Writes back the edits of a one-row table from GetParameterForView. Plug-in flags are
        /// copied into the options first, then the first modified row is written through
        /// ModifyDefinition, so the table must hold at least one modified row. AcceptChanges
        /// afterwards resets the row states set by the edits.
        /// </summary>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            EditorTableHelper helper = new EditorTableHelper(editorTable, "Name");
            // ModifyDefinition looks for the node to refresh beneath a parent node, so the parent
            // is resolved by ParentKey from the root's flat node map.
            definitionHelper.ModifyDefinition(dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes[viewNode.ParentKey], helper.ModifiedRows[0]);
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Builds the grid of all multiplexers for the group node, one row for each database row
        /// not marked deleted, with the same finishing steps as GetParameterForView.
        /// </summary>
        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            EditorTable editorTable = definitionHelper.GetDefinitions(viewNode);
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
        /// Applies a whole grid edit in three passes: deleted rows are removed with their nodes,
        /// added rows get new database rows and nodes, and modified rows are written back with
        /// their nodes refreshed. Each pass can raise node events. AcceptChanges then resets the
        /// row states.
        /// </summary>
        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            EditorTableHelper helper = new EditorTableHelper(editorTable, "Name");
            definitionHelper.RemoveDefinitions(viewNode, helper);
            definitionHelper.AddDefinitions(viewNode, helper);
            definitionHelper.ModifyDefinitions(viewNode, helper);
            editorTable.AcceptChanges();
        }
        #endregion


        /// <summary>
        /// Does the row-level work for multiplexers. It converts between
        /// Row&lt;TpdbMultiplexColumns&gt; and editor rows, keeps the related TpdbMultiplexStates
        /// rows in step with the edited StateCollection, and creates, updates and removes view
        /// nodes.
        /// </summary>
        private class GroupDefinitionHelper : Systems.GroupDefinitionHelper<DataAccessSystemHelper, Row<TpdbMultiplexColumns>>
        {
            #region Private members
            private readonly DataAccessSystemHelper dataAccessSystemHelper;

            /// <summary>
            /// Finds the database row behind a view node and maps deleted or modified editor rows
            /// to their nodes.
            /// </summary>
            private readonly DefinitionViewNodeHelper<Row<TpdbMultiplexColumns>> definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TpdbMultiplexColumns>>();
            /// <summary>
            /// Creates editor rows and links them to their database rows.
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TpdbMultiplexColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TpdbMultiplexColumns>>();
            /// <summary>
            /// The multiplexer table and its child states table, looked up once. State rows belong
            /// to a multiplexer through ParentID.
            /// </summary>
            private readonly TpdbMultiplex tpdbMultiplex;
            private readonly TpdbMultiplexStates tpdbMultiplexStates;
            /// <summary>
            /// Resource text used as the prefix for generated names.
            /// </summary>
            private readonly string definitionDefaultPrefix;
            #endregion

            public GroupDefinitionHelper(DataAccessSystemHelper systemHelper) : base(systemHelper)
            {
                dataAccessSystemHelper = systemHelper;
                this.tpdbMultiplex = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbMultiplex>();
                this.tpdbMultiplexStates = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbMultiplexStates>();
                this.definitionDefaultPrefix = dataAccessSystemHelper.ResTexts.GetText("Multiplexer.New");
            }

            #region Overriden methods from base class GroupDefinitionHelper
            internal override void Initialize(Node viewNode)
            {
                foreach (Row<TpdbMultiplexColumns> multiplexer in this.tpdbMultiplex.Rows)
                {
                    AddViewNode(viewNode, multiplexer, false);
                }
            }

            /// <summary>
            /// An editor table is returned even when the multiplexer table is missing, and in that
            /// case it has no rows. ToList takes a snapshot of the rows before the loop.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode)
            {
                EditorTable editorTable = GetEditorTable(viewNode);
                if (editorTable != null && this.tpdbMultiplex != null)
                {
                    foreach (Row<TpdbMultiplexColumns> multiplexer in this.tpdbMultiplex.Rows.ToList())
                    {
                        CreateNewDataRow(editorTable, multiplexer);
                    }
                }
                // Plug-in flags and plug-in source projects are added only after the rows are
                // filled.
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
                return editorTable;
            }


            /// <summary>
            /// Builds the table for one node. It is null when the node has no multiplexer row;
            /// otherwise it holds just that row, unless the row is marked deleted.
            /// </summary>
            internal override EditorTable GetDefinition(Node viewNode)
            {
                EditorTable editorTable = null;
                Row<TpdbMultiplexColumns> multiplexerDataRow = definitionViewNodeHelper.GetDefinition(viewNode);
                if (multiplexerDataRow != null)
                {
                    editorTable = GetEditorTable(viewNode);
                    CreateNewDataRow(editorTable, multiplexerDataRow);
                }
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
                return editorTable;
            }

            /// <summary>
            /// For each added editor row, this creates and links a database row with that row's
            /// name, copies all fields and states into it, and adds its node with an added event.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dri in editorTableHelper.AddedRows)
                {
                    Row<TpdbMultiplexColumns> multiplexer = CreateNewMultiplexer(dri.DataRow, dri.Name);
                    WriteInObject(multiplexer, dri, null);
                    AddViewNode(viewNodeParent, multiplexer, true);
                }
            }

            /// <summary>
            /// Builds a temporary editor table only to produce a row for the new multiplexer. The
            /// default name is chosen, a row with that Name is added, and the new database row is
            /// filled from it so that the column defaults apply. The table is disposed when the
            /// using block ends, while the returned node keeps the database row.
            /// </summary>
            internal override Node AddDefinition(Node viewNodeParent, bool withEvent)
            {
                using (EditorTable editorTable = GetEditorTable(viewNodeParent))
                {
                    if (editorTable != null)
                    {
                        String defaultName = GetObjectDefaultName(viewNodeParent, this.definitionDefaultPrefix);
                        Row<TpdbMultiplexColumns> multiplexer = CreateNewMultiplexer(this.definitionDataRowInfoHelper.AddNewDataRow(editorTable, "Name", defaultName), defaultName);
                        EditorTableHelper helper = new EditorTableHelper(editorTable, "Name");
                        // AddedRows[0] is the row added just above, the only row in the newly
                        // built table.
                        WriteInObject(multiplexer, helper.AddedRows[0], String.Empty);
                        return AddViewNode(viewNodeParent, multiplexer, withEvent);
                    }
                }
                return null;
            }

            /// <summary>
            /// Deletes each multiplexer found in the map from deleted editor rows to nodes, raising
            /// the before-delete event for each.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                Dictionary<Row<TpdbMultiplexColumns>, Node> definitionToNodeList = this.definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.DeletedRows);
                foreach (Row<TpdbMultiplexColumns> multiplexer in definitionToNodeList.Keys)
                {
                    RemoveMultiplexer(definitionToNodeList[multiplexer], multiplexer, true);
                }
            }

            internal override bool RemoveDefinition(Node viewNodeDelete, bool withEvent)
            {
                Row<TpdbMultiplexColumns> multiplexer = this.definitionViewNodeHelper.GetDefinition(viewNodeDelete);
                // Short-circuits to false when the node has no multiplexer row, so nothing is
                // deleted.
                return multiplexer != null && RemoveMultiplexer(viewNodeDelete, multiplexer, withEvent);
            }

            internal override void ModifyDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                // The modified rows are upcast to DataRowInfo to build the row-to-node map. Each
                // row then has its database row read from its ModelDefinition column and written
                // back, and its node is passed only when the map holds one.
                Dictionary<Row<TpdbMultiplexColumns>, Node> modelDefinitionToNodeList = this.definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.ModifiedRows.ConvertAll<DataRowInfo>(x => x));
                foreach (DataRowInfoModified dri in editorTableHelper.ModifiedRows)
                {
                    // The null-conditional gives null for a null entry, and ModifyDefinition then
                    // does nothing.
                    Row<TpdbMultiplexColumns> multiplexer = (Row<TpdbMultiplexColumns>)dri?.DataRow["ModelDefinition"];
                    ModifyDefinition(dri, multiplexer, multiplexer != null && modelDefinitionToNodeList.ContainsKey(multiplexer) ? modelDefinitionToNodeList[multiplexer] : null);
                }
            }

            /// <summary>
            /// Single-row form: the node to refresh is searched for beneath viewNodeParent by its
            /// database row.
            /// </summary>
            internal override void ModifyDefinition(Node viewNodeParent, DataRowInfoModified dataRowInfoModified)
            {
                Row<TpdbMultiplexColumns> multiplexer = (Row<TpdbMultiplexColumns>)dataRowInfoModified?.DataRow["ModelDefinition"];
                ModifyDefinition(dataRowInfoModified, multiplexer, this.definitionViewNodeHelper.FindViewNode(viewNodeParent, multiplexer));
            }


            /// <summary>
            /// Builds an empty table with its configuration, add-row service, functions, captions
            /// and columns.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                // BeginInit is left open here, and callers close it with EndInit after filling the
                // rows.
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.CreateAddRowService(dataAccessSystemHelper.ResTexts.GetText("Multiplexer.New"), "Name");
                editorTable.Functions = EditFunctions.CreateAddMask | EditFunctions.CreateDeleteMask | EditFunctions.CreateDuplicateMask | EditFunctions.CreateUpdateMask;
                editorTable.Symbol = "ItemMultiplexer";
                // The property object type is set only when the node itself is a multiplexer, so
                // tables built for the group node get none.
                if (viewNode.NodeType == NodeTypes.Multiplexer)
                {
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.MultiplexerNode";
                }

                editorTable.Caption = dataAccessSystemHelper.ResTexts.GetText("Multiplexer.Caption");
                editorTable.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("Multiplexer.Caption");

                // Required columns are added before the multiplexer columns that WriteInDataRow
                // and WriteInObject fill.
                this.definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);

                editorTable.Columns.Add("Name", String.Empty, true);
                editorTable.Columns.Add("Switch", String.Empty, false);
                editorTable.Columns.Add("DefaultValue", String.Empty, false);
                editorTable.Columns.Add("Comment", String.Empty, false);
                // States holds a StateCollection object in each row rather than a scalar, and
                // WriteInObject compares it against the TpdbMultiplexStates rows.
                editorTable.Columns.Add("States", typeof(MelveLor.PDB.Collections.StateCollection));
                editorTable.Columns.Add("PlugInOptions", 0, false);
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));
                editorTable.Columns.Add("ID", 0, false);
                return editorTable;
            }

            /// <summary>
            /// Name is the only visible column and is frozen at index 1. Every other column is
            /// invisible, and Switch, Comment and Name get invalid-input rules for database group
            /// files.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(dataAccessSystemHelper.ResTexts);
                ConfigurationEntry configurationEntry = null;

                // ID gets neither resource text nor an input rule.
                configurationDictionary.AddInvisibleConfigurationEntry("ID");

                configurationEntry = configurationDictionary.AddInvisibleConfigurationEntry("Switch", "Multiplexer.Parameter.Switch");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(
                    InvalidInputs.InvalidInputFileType.DatabaseGroupFile,
                    viewNode.SystemType,
                    viewNode.NodeType,
                    false,
                    configurationEntry.ClipboardName,
                    -1);

                configurationDictionary.AddInvisibleConfigurationEntry("DefaultValue", "Multiplexer.Parameter.DefaultValue");

                configurationEntry = configurationDictionary.AddInvisibleConfigurationEntry("Comment", "Multiplexer.Parameter.Comment");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(
                    InvalidInputs.InvalidInputFileType.DatabaseGroupFile,
                    viewNode.SystemType,
                    viewNode.NodeType,
                    false,
                    configurationEntry.ClipboardName,
                    -1);

                configurationDictionary.AddInvisibleConfigurationEntry("States", "Multiplexer.Parameter.MultiplexStates");

                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Name", FieldType.Name, "Multiplexer.Parameter.Name");
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(
                    InvalidInputs.InvalidInputFileType.DatabaseGroupFile,
                    viewNode.SystemType,
                    viewNode.NodeType,
                    false,
                    configurationEntry.ClipboardName,
                    -1);

                return configurationDictionary;
            }


            /// <summary>
            /// The node is attached through SystemRoot.AddSubNode, and its place under
            /// viewNodeParent comes from the parent key set in CreateNewViewNode. The added event
            /// is raised only after insertion, so listeners can find the node by its key.
            /// </summary>
            internal override Node AddViewNode(Node viewNodeParent, Row<TpdbMultiplexColumns> multiplexer, bool withEvent)
            {
                Node viewNodeMultiplexer = CreateNewViewNode(viewNodeParent, multiplexer);
                dataAccessSystemHelper.DataAccessSystem.SystemRoot.AddSubNode(viewNodeMultiplexer);
                if (withEvent)
                {
                    dataAccessSystemHelper.DataAccessSystem.OnAfterNodeAdded(new NodeEventArgs(viewNodeMultiplexer.SystemType, viewNodeMultiplexer.Key));
                }
                return viewNodeMultiplexer;
            }

            /// <summary>
            /// The key is Multiplexer followed by the row ID, so ID 7 gives Multiplexer7, and the
            /// text is the name. Null or DBNull plug-in options count as 0. DBParameters hold the
            /// row itself under ModelDefinition, plus its ID and Name.
            /// </summary>
            internal override Node CreateNewViewNode(Node viewNodeParent, Row<TpdbMultiplexColumns> multiplexer)
            {
                int    id          = (int)   multiplexer[TpdbMultiplexColumns.ID];
                string name        = (string)multiplexer[TpdbMultiplexColumns.Name];
                int    plugInFlags = multiplexer[TpdbMultiplexColumns.PlugInOptions] == null || multiplexer[TpdbMultiplexColumns.PlugInOptions] == DBNull.Value ? 0 : (int)multiplexer[TpdbMultiplexColumns.PlugInOptions];

                Node viewNodeMultiplexer = new Node(dataAccessSystemHelper.DataAccessSystem.SystemType, NodeTypes.Multiplexer, name, "Multiplexer" + id.ToString(), viewNodeParent.Key);
                viewNodeMultiplexer.Symbol    = "ItemMultiplexer";
                // Node functions allow duplicate and update only, while the group table also
                // allows add and delete.
                viewNodeMultiplexer.Functions = EditFunctions.CreateDuplicateMask | EditFunctions.CreateUpdateMask;

                viewNodeMultiplexer.DBParameters.Add("ModelDefinition", new Collections.DBParameter(multiplexer));
                viewNodeMultiplexer.DBParameters.Add("ID", new Collections.DBParameter(id));
                viewNodeMultiplexer.DBParameters.Add("Name", new Collections.DBParameter(name));

                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(viewNodeMultiplexer, plugInFlags);

                return viewNodeMultiplexer;
            }

            /// <summary>
            /// Rows marked deleted in the database table are skipped, so they never appear in a
            /// grid.
            /// </summary>
            internal override void CreateNewDataRow(EditorTable editorTable, Row<TpdbMultiplexColumns> multiplexer)
            {
                if (multiplexer.State != RowState.Deleted)
                {
                    DataRow dataRow = this.definitionDataRowInfoHelper.NewDataRow(editorTable, multiplexer);
                    WriteInDataRow(multiplexer, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }

            /// <summary>
            /// Does nothing if either argument is null. States are rebuilt from the states table on
            /// each call. Every non-deleted state row whose ParentID equals the multiplexer ID is
            /// added with its ID and Value: multiplexer 4 with state rows 10 On and 11 Off gives a
            /// collection of those two.
            /// </summary>
            internal override void WriteInDataRow(Row<TpdbMultiplexColumns> multiplexer, DataRow dataRow)
            {
                if (multiplexer != null&& dataRow != null)
                {
                    dataRow["ID"]         = multiplexer[TpdbMultiplexColumns.ID];
                    dataRow["Name"]       = multiplexer[TpdbMultiplexColumns.Name];
                    dataRow["Switch"]     = multiplexer[TpdbMultiplexColumns.Switch];
                    dataRow["DefaultValue"] = multiplexer[TpdbMultiplexColumns.DefaultValue];
                    dataRow["Comment"]    = multiplexer[TpdbMultiplexColumns.Comment];
                    StateCollection stateCollection = new StateCollection((int)multiplexer[TpdbMultiplexColumns.ID]);
                    // The filter runs over the whole states table on each call.
                    foreach (Row<TpdbMultiplexStatesColumns> multiplexStateRow in this.tpdbMultiplexStates.Rows.Where(x => (int)x[TpdbMultiplexStatesColumns.ParentID] == (int)multiplexer[TpdbMultiplexColumns.ID]))
                    {
                        if (multiplexStateRow.State != RowState.Deleted)
                        {
                            stateCollection.Add((int)multiplexStateRow[TpdbMultiplexStatesColumns.ID], (string)multiplexStateRow[TpdbMultiplexStatesColumns.Value], String.Empty);
                        }
                    }
                    dataRow["States"] = stateCollection;
                    dataRow["PlugInOptions"] = multiplexer[TpdbMultiplexColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = multiplexer[TpdbMultiplexColumns.PlugInSourceProjectID];
                }
            }

            /// <summary>
            /// Copies editor values into the database row, falling back to each column's default
            /// value when GetValue finds none. It then brings the states in line: states reported
            /// as added get new rows under this multiplexer, deleted ones have the state row with
            /// the same Value deleted, and deleted entries are then dropped from the collection.
            /// </summary>
            internal override void WriteInObject(Row<TpdbMultiplexColumns> multiplexer, DataRowInfo dataRowInfo, object dummyName)
            {
                multiplexer[TpdbMultiplexColumns.Name]       = (string)dataRowInfo.GetValue("Name", String.Empty);
                multiplexer[TpdbMultiplexColumns.Switch] = dataRowInfo.GetValue("Switch", dataRowInfo.DataRow.Table.Columns["Switch"].DefaultValue);
                multiplexer[TpdbMultiplexColumns.DefaultValue] = dataRowInfo.GetValue("DefaultValue", dataRowInfo.DataRow.Table.Columns["DefaultValue"].DefaultValue);
                multiplexer[TpdbMultiplexColumns.Comment]    = dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);

                // Snapshot of this multiplexer's existing state rows, used to find a row to delete
                // by its Value.
                List<Row<TpdbMultiplexStatesColumns>> stateTables = this.tpdbMultiplexStates.Rows.Where(y => (int)y[TpdbMultiplexStatesColumns.ParentID] == (int)multiplexer[TpdbMultiplexColumns.ID]).ToList();

                StateCollection stateCollection = dataRowInfo.GetValue("States", dataRowInfo.DataRow.Table.Columns["States"].DefaultValue) as StateCollection;
                if (stateCollection != null)
                {
                    foreach (State state in stateCollection)
                    {
                        if (state.IsChanged)
                        {
                            stateTables.FirstOrDefault(x => (string)x[TpdbMultiplexStatesColumns.Value] == state.Name);
                        }
                    }
                    // Rows of the returned change table are handled by their DataRowState: Added
                    // creates a state row, Deleted removes one.
                    DataTable deletedAndAddedStates = stateCollection.GetChanges(StateCollection.StateType.Added);
                    if (deletedAndAddedStates != null)
                    {
                        foreach (DataRow dataRow in deletedAndAddedStates.Rows)
                        {
                            if (dataRow?.RowState == DataRowState.Added)
                            {
                                // After a new state row is made, the collection entry of the same
                                // name is replaced by one carrying the new row's ID, so the
                                // collection matches the database IDs.
                                Row<TpdbMultiplexStatesColumns> multiplexStateTable = CreateNewState(multiplexer, (string)dataRow[TpdbMultiplexStatesColumns.Value.ToString()]);
                                State matchedState = stateCollection[(string)dataRow[TpdbMultiplexStatesColumns.Value.ToString()]];
                                if (matchedState != null)
                                {
                                    stateCollection.Remove(matchedState);
                                    stateCollection.Add((int)multiplexStateTable[TpdbMultiplexStatesColumns.ID], (string)dataRow[TpdbMultiplexStatesColumns.Value.ToString()], String.Empty);
                                }
                            }
                            else if (dataRow?.RowState == DataRowState.Deleted)
                            {
                                // A deleted DataRow's current values cannot be read, so the name
                                // is taken from its Original version.
                                Row<TpdbMultiplexStatesColumns> multiplexStateTable = stateTables.FirstOrDefault(x => (string)x[TpdbMultiplexStatesColumns.Value] == (string)dataRow[TpdbMultiplexStatesColumns.Value.ToString(), DataRowVersion.Original]);
                                if (multiplexStateTable != null)
                                {
                                    DeleteState(multiplexStateTable);
                                }
                            }
                        }
                    }
                    // Drops the deleted entries from the collection once their rows are gone.
                    stateCollection.ClearDeletedStates();
                }

                multiplexer[TpdbMultiplexColumns.PlugInOptions]          = dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                // The plug-in source project ID is worked out by the project engine from the
                // editor row rather than copied from a column.
                multiplexer[TpdbMultiplexColumns.PlugInSourceProjectID]  = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
            }

            /// <summary>
            /// Tries the prefix plus 1, 2, 3 and so on until the lowercase candidate is not among
            /// the lowercase existing names, so the check ignores case. With prefix X and existing
            /// names x1 and X2, it returns X3.
            /// </summary>
            internal override string GetObjectDefaultName(Node viewNodeParent, string defaultPrefix)
            {
                List<String> existingNames = GetExistingAdaptorNames();
                string defaultName;
                int count = 1;
                do
                {
                    defaultName = defaultPrefix + (count++).ToString();
                } while (existingNames.Contains(defaultName.ToLowerInvariant()));
                return defaultName;
            }
            #endregion


            #region Private methods
            /// <summary>
            /// Does nothing when the multiplexer is null. Otherwise it writes the editor values
            /// into the row. If a node was found, it then refreshes the node's text, its Name,
            /// Comment and States parameters and its plug-in flags, and raises the updated event
            /// last so listeners see the new values.
            /// </summary>
            private void ModifyDefinition(DataRowInfoModified dataRowInfoModified, Row<TpdbMultiplexColumns> multiplexer, Node nodeUpdated)
            {
                if (multiplexer != null)
                {
                    WriteInObject((Row<TpdbMultiplexColumns>)dataRowInfoModified.DataRow["ModelDefinition"], dataRowInfoModified, null);
                    if (nodeUpdated != null)
                    {
                        nodeUpdated.Text = (string)multiplexer[TpdbMultiplexColumns.Name];
                        SetNodeDBParameters(nodeUpdated, (string)multiplexer[TpdbMultiplexColumns.Name], (string)multiplexer[TpdbMultiplexColumns.Comment], dataRowInfoModified.GetValue("States", dataRowInfoModified.DataRow.Table.Columns["States"].DefaultValue) as StateCollection);
                        dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(nodeUpdated, dataRowInfoModified.DataRow);
                        dataAccessSystemHelper.DataAccessSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.DataAccess, nodeUpdated.Key));
                    }
                }
            }

            /// <summary>
            /// Updates the Name, Comment and States node parameters through the project engine.
            /// </summary>
            private void SetNodeDBParameters(Node nodeUpdated, String name, String comment, StateCollection stateCollection)
            {
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.SetNodeDBParameters(nodeUpdated.DBParameters, "Name",     name);
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.SetNodeDBParameters(nodeUpdated.DBParameters, "Comment",  comment);
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.SetNodeDBParameters(nodeUpdated.DBParameters, "States",   stateCollection);
            }

            /// <summary>
            /// Lowercased names of all rows in the multiplexer table, used by GetObjectDefaultName.
            /// </summary>
            private List<string> GetExistingAdaptorNames()
            {
                List<String> existingNames = new List<string>();
                foreach (Row<TpdbMultiplexColumns> multiplexer in this.tpdbMultiplex.Rows.ToList())
                {
                    existingNames.Add(((String)multiplexer[TpdbMultiplexColumns.Name]).ToLowerInvariant());
                }
                return existingNames;
            }

            /// <summary>
            /// The new row starts with plug-in options 0 and the given name. After AddRow it is
            /// linked to the editor row, so later edits of that row reach it.
            /// </summary>
            private Row<TpdbMultiplexColumns> CreateNewMultiplexer(DataRow dataRow, String name)
            {
                Row<TpdbMultiplexColumns> multiplexer = this.tpdbMultiplex.NewRow();
                multiplexer[TpdbMultiplexColumns.PlugInOptions] = 0;
                multiplexer[TpdbMultiplexColumns.Name] = name;
                this.tpdbMultiplex.AddRow(multiplexer, false);
                this.definitionDataRowInfoHelper.SetDefinition(dataRow, multiplexer);
                return multiplexer;
            }
            /// <summary>
            /// Creates a state row with Index 0 and the given value. If the row still has ID -1
            /// after AddRow, it is deleted and added once more, and the result is not checked
            /// again. The row is then linked to the multiplexer row through
            /// SetRelationShipToFirstMatch.
            /// </summary>
            private Row<TpdbMultiplexStatesColumns> CreateNewState(Row<TpdbMultiplexColumns> multiplexer, String stateSwitchName)
            {
                Row<TpdbMultiplexStatesColumns> multiplexStateTable = this.tpdbMultiplexStates.NewRow();
                multiplexStateTable[TpdbMultiplexStatesColumns.Index] = 0;
                multiplexStateTable[TpdbMultiplexStatesColumns.Value] = stateSwitchName;
                this.tpdbMultiplexStates.AddRow(multiplexStateTable, false);
                if ((int)multiplexStateTable[TpdbMultiplexStatesColumns.ID] == -1)
                {
                    // New added state, but not accepted
                    DeleteState(multiplexStateTable);
                    multiplexStateTable = this.tpdbMultiplexStates.NewRow();
                    multiplexStateTable[TpdbMultiplexStatesColumns.Index] = 0;
                    multiplexStateTable[TpdbMultiplexStatesColumns.Value] = stateSwitchName;
                    this.tpdbMultiplexStates.AddRow(multiplexStateTable, false);
                }
                multiplexer.Table.SetRelationShipToFirstMatch(multiplexer, multiplexStateTable);
                return multiplexStateTable;
            }

            private void DeleteState(Row<TpdbMultiplexStatesColumns> state)
            {
                // Blocks on the asynchronous delete, so the caller continues only after it has
                // finished.
                this.tpdbMultiplexStates.DeleteRowAsync(state).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Builds a node of the given type beneath parentKey, with its symbol and functions
            /// set.
            /// </summary>
            private Node CreateMultiplexer(NodeTypes nodeType, String name, String key, String parentKey, String symbol, EditFunctions functions)
            {
                return new Node(dataAccessSystemHelper.DataAccessSystem.SystemType, nodeType, name, key, parentKey) { Symbol = symbol, Functions = functions };
            }

            /// <summary>
            /// Deletes the database row first, then raises the before-delete event while the node
            /// is still in the tree, then removes the node. It returns true in every case.
            /// </summary>
            private bool RemoveMultiplexer(Node viewNodeDelete, Row<TpdbMultiplexColumns> multiplexToDelete, bool withEvent)
            {
                DeleteMultiplexer(multiplexToDelete);
                if (withEvent)
                {
                    dataAccessSystemHelper.DataAccessSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.DataAccess, viewNodeDelete.Key));
                }
                dataAccessSystemHelper.DataAccessSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
                return true;
            }

            private void DeleteMultiplexer(Row<TpdbMultiplexColumns> multiplexToDelete)
            {
                // Blocks on the asynchronous delete in the same way as DeleteState.
                this.tpdbMultiplex.DeleteRowAsync(multiplexToDelete).GetAwaiter().GetResult();
            }

            #endregion
        }
    }
}
