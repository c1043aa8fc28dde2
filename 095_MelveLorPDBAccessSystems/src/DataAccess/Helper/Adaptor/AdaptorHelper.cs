/*
 * Connects the data-access system's view tree to the adaptor records in the project's
 * mapping-group table, so an editor grid can list, add, rename and delete adaptors and edit the
 * deactivated channels for each state. AdaptorHelper receives each call from the system and passes
 * it to one nested GroupDefinitionHelper, then finishes the returned EditorTable or accepts the
 * committed changes. The nested helper reads and writes rows of the mapping-group, mapping-state
 * and device tables, builds view nodes keyed by adaptor ID, and raises node events on the
 * data-access system. Edits find their record again through the "ModelDefinition" value, which is
 * stored on each view node and read back from each grid row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;

using MelveLor.PDB.Access.Systems.DataAccess;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Adaptor
{
    /// <summary>
    /// Gives each system-facing override a short body that calls the nested definition helper; this
    /// class itself only sets ParentNode, AcceptChanges and EndInit on tables going out, and
    /// AcceptChanges on tables coming back.
    /// </summary>
    internal class AdaptorHelper : GroupsHelper<DataAccessSystemHelper>
    {
        /// <summary>
        /// Kept so SetParameterFromView can reach the project engine's plug-in helper and the root
        /// node's FlatNodes lookup.
        /// </summary>
        private readonly DataAccessSystemHelper dataAccessSystemHelper = null;
        /// <summary>
        /// Built once in the constructor, so the table references and default-name prefix it looks
        /// up are fetched once for this helper's lifetime.
        /// </summary>
        private readonly GroupDefinitionHelper definitionHelper = null;

        #region constructor

        public AdaptorHelper(DataAccessSystemHelper systemHelper) :
            base(systemHelper)
        {
            this.dataAccessSystemHelper = systemHelper;
            this.definitionHelper = new GroupDefinitionHelper(systemHelper);
        }
        #endregion

        #region methods

        #region interface to DataAccessSystem

        /// <summary>
        /// Fills the tree with one node per mapping-group row under the given parent, without
        /// raising node-added events.
        /// </summary>
        internal override void Initialize(Node viewNodeParent)
        {
            this.definitionHelper.Initialize(viewNodeParent);
        }

        /// <summary>
        /// Adds a record with the next free default name plus its view node; false means no
        /// node-added event is raised.
        /// </summary>
        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            return this.definitionHelper.AddDefinition(viewNodeParent, false);
        }

        /// <summary>
        /// Removes a definition (= adaptor node and all sub nodes) from system
        /// </summary>
        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            // With false no before-delete event is raised; the result is false when the node
            // carries no adaptor record and true otherwise.
            return this.definitionHelper.RemoveDefinition(viewNodeDelete, false);
        }

        /// <summary>
        /// Returns a one-row table for a single adaptor node, or null when none is found.
        /// AcceptChanges marks the filled row as unchanged so only the user's later edits show up
        /// as modified rows, and EndInit closes the BeginInit opened in GetEditorTable.
        /// </summary>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            EditorTable definition = this.definitionHelper.GetDefinition(viewNode);
            if (definition != null)
            {
                definition.ParentNode = viewNode;
                definition.AcceptChanges();
                definition.EndInit();
                return definition;
            }
            return null;
        }

        /// <summary>
        /// Plug-in flags are copied into the table first, then the first modified row is written
        /// back, searching for the node under the parent found by ParentKey in FlatNodes. Expects
        /// at least one modified row, since ModifiedRows is indexed at 0 without a check.
        /// </summary>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            // The helper sorts the table's rows into AddedRows, ModifiedRows and DeletedRows, with
            // "Name" as the key column.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            definitionHelper.ModifyDefinition(dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes[viewNode.ParentKey], editorTableHelper.ModifiedRows[0]);
            // Accepting here clears the row states, so the same edits are not seen as modified on
            // a later commit.
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Gets all definitions (= adaptor nodes)
        /// </summary>
        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            // Same finishing steps as GetParameterForView, but the table holds one row per
            // mapping-group record that is not marked deleted.
            EditorTable adaptorDefinitions = this.definitionHelper.GetDefinitions(viewNode);
            if (adaptorDefinitions != null)
            {
                adaptorDefinitions.ParentNode = viewNode;
                adaptorDefinitions.AcceptChanges();
                adaptorDefinitions.EndInit();
                return adaptorDefinitions;
            }
            return null;
        }

        /// <summary>
        /// Adds, modifies or deletes a definition (= adaptor node)
        /// </summary>
        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            // Deletions run first, then additions, then modifications, each taken from its own
            // list on the helper; AcceptChanges at the end resets the table for the next round of
            // edits.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            this.definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
            editorTable.AcceptChanges();
        }
        #endregion

        #region nested class GroupDefinitionHelper
        /// <summary>
        /// Holds the three project tables it works on, fetched once in the constructor, and turns
        /// adaptor records into view nodes and grid rows and back again.
        /// </summary>
        private class GroupDefinitionHelper : MelveLor.PDB.Access.Systems.GroupDefinitionHelper<DataAccessSystemHelper, Row<TpdbMappingGroupsColumns>>
        {
            #region variables
            private readonly DataAccessSystemHelper dataAccessSystemHelper = null;
            /// <summary>
            /// Every device row in the project; their names fill the Channels column of each
            /// adaptor's grid row, with no filter per adaptor.
            /// </summary>
            private readonly TpdbDevices tpdbDevicesAll = null;
            private readonly TpdbMappingGroups tpdbMappingGroups = null;
            private readonly TpdbMappingStates tpdbMappingStates = null;
            /// <summary>
            /// Resource text used as the stem for generated names, so a stem of "Adaptor" gives
            /// "Adaptor1", "Adaptor2" and so on.
            /// </summary>
            private readonly string definitionDefaultPrefix = null;
            /// <summary>
            /// Finds the record held by a view node, and the nodes that belong to a set of grid
            /// rows.
            /// </summary>
            private readonly DefinitionViewNodeHelper<Row<TpdbMappingGroupsColumns>> definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TpdbMappingGroupsColumns>>();
            /// <summary>
            /// Adds the required columns to a table and creates grid rows bound to a record, which
            /// later edits read back from "ModelDefinition".
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TpdbMappingGroupsColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TpdbMappingGroupsColumns>>();
            #endregion

            #region constructor
            public GroupDefinitionHelper(DataAccessSystemHelper systemHelper) :
                base(systemHelper)
            {
                this.dataAccessSystemHelper = systemHelper;
                this.tpdbDevicesAll = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbDevices>();
                this.tpdbMappingGroups = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbMappingGroups>();
                this.tpdbMappingStates = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbMappingStates>();
                this.definitionDefaultPrefix = dataAccessSystemHelper.ResTexts.GetText("ItemAdaptor.New");
            }
            #endregion

            #region methods
            /// <summary>
            /// Adds nodes with withEvent false, since this builds the starting tree rather than
            /// reacting to a user edit.
            /// </summary>
            internal override void Initialize(Node viewNode)
            {
                foreach (Row<TpdbMappingGroupsColumns> adaptor in this.tpdbMappingGroups.Rows)
                {
                    this.AddViewNode(viewNode, adaptor, false);
                }
            }

            /// <summary>
            /// Starts from an empty configured table and adds one row per record; rows marked
            /// deleted are skipped in CreateNewDataRow. Plug-in flag columns and source projects
            /// are added after the rows are filled.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode)
            {
                EditorTable editorTable = GetEditorTable(viewNode);
                if (editorTable != null)
                {
                    if (this.tpdbMappingGroups != null)
                    {
                        // ToList iterates over a copy of the row list rather than the table's live
                        // rows.
                        foreach (Row<TpdbMappingGroupsColumns> adaptor in this.tpdbMappingGroups.Rows.ToList())
                        {
                            CreateNewDataRow(editorTable, adaptor);
                        }
                    }
                }

                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
                return editorTable;
            }

            /// <summary>
            /// Returns null when the node holds no record; otherwise the table has exactly the one
            /// row for that adaptor.
            /// </summary>
            internal override EditorTable GetDefinition(Node viewNode)
            {
                EditorTable editorTable = null;
                Row<TpdbMappingGroupsColumns> adaptor = this.definitionViewNodeHelper.GetDefinition(viewNode);
                if (adaptor != null)
                {
                    editorTable = GetEditorTable(viewNode);
                    CreateNewDataRow(editorTable, adaptor);
                }
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
                return editorTable;
            }

            /// <summary>
            /// Each added grid row gets a new record bound to it, the row's values are copied in,
            /// and a node is added with a node-added event.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    Row<TpdbMappingGroupsColumns> adaptor = this.CreateNewAdaptor(dataRowInfo.DataRow, dataRowInfo.Name);
                    this.WriteInObject(adaptor, dataRowInfo, null);
                    AddViewNode(viewNodeParent, adaptor, true);
                }
            }

            /// <summary>
            /// Builds a short-lived table, disposed by the using block, holding one new row named
            /// by GetObjectDefaultName. That row is the only added row, so AddedRows[0] is the one
            /// just created and bound to the new record.
            /// </summary>
            internal override Node AddDefinition(Node viewNodeParent, bool withEvent)
            {
                using (EditorTable editorTable = GetEditorTable(viewNodeParent))
                {
                    if (editorTable != null)
                    {
                        string name = this.GetObjectDefaultName(viewNodeParent, this.definitionDefaultPrefix);
                        Row<TpdbMappingGroupsColumns> adaptor = this.CreateNewAdaptor(definitionDataRowInfoHelper.AddNewDataRow(editorTable, "Name", name), name);

                        EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
                        this.WriteInObject(adaptor, editorTableHelper.AddedRows[0], string.Empty);
                        return this.AddViewNode(viewNodeParent, adaptor, withEvent);
                    }
                }
                return null;
            }

            /// <summary>
            /// Deleted grid rows are matched to their records and nodes first, then each pair is
            /// removed with a before-delete event.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                Dictionary<Row<TpdbMappingGroupsColumns>, Node> adaptors = this.definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.DeletedRows);
                foreach (Row<TpdbMappingGroupsColumns> adaptor in adaptors.Keys)
                {
                    this.RemoveAdaptor(adaptors[adaptor], adaptor, true);
                }
            }

            /// <summary>
            /// Looks the record up from the node itself; a node with no record is left in place and
            /// false is returned.
            /// </summary>
            internal override bool RemoveDefinition(Node viewNodeDelete, bool withEvent)
            {
                Row<TpdbMappingGroupsColumns> adaptor = this.definitionViewNodeHelper.GetDefinition(viewNodeDelete);
                if (adaptor != null)
                {
                    return this.RemoveAdaptor(viewNodeDelete, adaptor, withEvent);
                }
                return false;
            }

            /// <summary>
            /// Builds the record-to-node map once for all modified rows. A record with no entry in
            /// the map is still written, but no node is updated and no event is raised for it.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                Dictionary<Row<TpdbMappingGroupsColumns>, Node> nodesToModify = definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.ModifiedRows.ConvertAll(x => x as DataRowInfo));
                foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    // A null row info gives a null record, which ModifyDefinition ignores.
                    Row<TpdbMappingGroupsColumns> adaptor = (Row<TpdbMappingGroupsColumns>)dataRowInfoModified?.DataRow["ModelDefinition"];
                    ModifyDefinition(dataRowInfoModified, adaptor, adaptor != null && nodesToModify.ContainsKey(adaptor) ? nodesToModify[adaptor] : null);
                }
            }

            /// <summary>
            /// Single-row variant: the node is found by searching under viewNodeParent instead of
            /// through a prepared map.
            /// </summary>
            internal override void ModifyDefinition(Node viewNodeParent, DataRowInfoModified dataRowInfoModified)
            {
                Row<TpdbMappingGroupsColumns> adaptor = (Row<TpdbMappingGroupsColumns>)dataRowInfoModified?.DataRow["ModelDefinition"];
                ModifyDefinition(dataRowInfoModified, adaptor, this.definitionViewNodeHelper.FindViewNode(viewNodeParent, adaptor));
            }

            /// <summary>
            /// Returns an empty table that is still in BeginInit; callers fill it and AdaptorHelper
            /// calls EndInit. Column defaults here (Enabled true, VirtualAdaptor false,
            /// PlugInOptions 0, ID 0, empty strings) are the fallbacks WriteInObject uses when a
            /// row has no value.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.CreateAddRowService(dataAccessSystemHelper.ResTexts.GetText("ItemAdaptor.New"), "Name");
                editorTable.Functions = EditFunctions.New | EditFunctions.Modify | EditFunctions.Delete | EditFunctions.Import;
                editorTable.Symbol = "ItemAdapter";
                // Property-page object type is set only when the table is for a single adaptor
                // node, not for the list under a parent.
                if (viewNode.NodeType == NodeTypes.ItemAdapter)
                {
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ItemadaptorNode";
                }
                editorTable.Caption = dataAccessSystemHelper.ResTexts.GetText("ItemAdaptor.Caption");
                editorTable.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("ItemAdaptor.Caption");
                definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);
                editorTable.Columns.Add("Name", string.Empty, true);
                editorTable.Columns.Add("Enabled", true);
                editorTable.Columns.Add("Comment", string.Empty);
                editorTable.Columns.Add("DeactivatedChannels", string.Empty);
                editorTable.Columns.Add("VirtualAdaptor", false);
                // Type.GetType gives string[] here and int at PlugInSourceProjectID, so those
                // columns are typed without a default value.
                editorTable.Columns.Add("Channels", System.Type.GetType("System.String[]"));
                editorTable.Columns.Add("States", typeof(MelveLor.PDB.Collections.StateCollection));
                editorTable.Columns.Add("PlugInOptions", 0);
                editorTable.Columns.Add("PlugInSourceProjectID", System.Type.GetType("System.Int32"));
                editorTable.Columns.Add("ID", 0);
                return editorTable;
            }

            /// <summary>
            /// Only Name is visible, with FrozenColumnIndex 1; all other columns are added hidden.
            /// Comment and Name get the reserved invalid-input list for this node's system and node
            /// type.
            /// </summary>
            internal override MelveLor.PDB.Collections.ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                MelveLor.PDB.Collections.ConfigurationDictionary configurationDictionary = new MelveLor.PDB.Collections.ConfigurationDictionary(dataAccessSystemHelper.ResTexts);
                MelveLor.PDB.Collections.ConfigurationEntry configurationEntry = null;

                configurationDictionary.AddInvisibleConfigurationEntry("Channels");
                configurationDictionary.AddInvisibleConfigurationEntry("ID");
                configurationDictionary.AddInvisibleConfigurationEntry("Enabled", "ItemAdaptor.Parameter.Enabled");
                configurationEntry = configurationDictionary.AddInvisibleConfigurationEntry("Comment", "ItemAdaptor.Parameter.Comment");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Reserved, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName, -1);
                configurationDictionary.AddInvisibleConfigurationEntry("DeactivatedChannels", "ItemAdaptor.Parameter.DeactivatedChannels");
                configurationDictionary.AddInvisibleConfigurationEntry("States", "ItemAdaptor.Parameter.MappingStates");
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Name", MelveLor.PDB.Collections.FieldType.STRING, "ItemAdaptor.Parameter.Name");
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Reserved, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName, -1);
                configurationDictionary.AddInvisibleConfigurationEntry("VirtualAdaptor", "ItemAdaptor.Parameter.VirtualAdaptor");
                return configurationDictionary;
            }

            /// <summary>
            /// The node is added to the system root before the optional node-added event, so
            /// listeners can already find it by key.
            /// </summary>
            internal override Node AddViewNode(Node viewNodeParent, Row<TpdbMappingGroupsColumns> adaptor, bool withEvent)
            {
                Node viewNode = CreateNewViewNode(viewNodeParent, adaptor);
                dataAccessSystemHelper.DataAccessSystem.SystemRoot.AddSubNode(viewNode);
                if (withEvent)
                {
                    dataAccessSystemHelper.DataAccessSystem.OnAfterNodeAdded(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
                }
                return viewNode;
            }

            /// <summary>
            /// The key is "Itemadaptor" plus the record ID, so ID 7 gives "Itemadaptor7". A null or
            /// DBNull PlugInOptions counts as 0; ID, Name and VirtualAdaptor are cast directly and
            /// must hold values. The record itself is stored as "ModelDefinition" so later edits
            /// can find it.
            /// </summary>
            internal override Node CreateNewViewNode(Node viewNodeParent, Row<TpdbMappingGroupsColumns> adaptor)
            {
                int id = (int)adaptor[TpdbMappingGroupsColumns.ID];
                string name = (string)adaptor[TpdbMappingGroupsColumns.Name];
                bool virtualAdaptor = (bool)adaptor[TpdbMappingGroupsColumns.VirtualAdaptor];
                int plugInOptions = adaptor[TpdbMappingGroupsColumns.PlugInOptions] == null || adaptor[TpdbMappingGroupsColumns.PlugInOptions] == System.DBNull.Value ? 0 : (int)adaptor[TpdbMappingGroupsColumns.PlugInOptions];
                Node viewNode = new Node(dataAccessSystemHelper.DataAccessSystem.SystemType, NodeTypes.ItemAdapter, name, "Itemadaptor" + id.ToString(), viewNodeParent.Key);
                viewNode.Symbol = "ItemAdapter";
                viewNode.Functions = EditFunctions.Modify | EditFunctions.Delete;
                viewNode.DBParameters.Add("ModelDefinition", new MelveLor.PDB.Collections.DBParameter(adaptor));
                viewNode.DBParameters.Add("ID", new MelveLor.PDB.Collections.DBParameter(id));
                viewNode.DBParameters.Add("Name", new MelveLor.PDB.Collections.DBParameter(name));
                viewNode.DBParameters.Add("VirtualAdaptor", new MelveLor.PDB.Collections.DBParameter(virtualAdaptor));
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(viewNode, plugInOptions);
                return viewNode;
            }

            /// <summary>
            /// Records marked deleted get no grid row, so they disappear from the editor before the
            /// deletion is saved.
            /// </summary>
            internal override void CreateNewDataRow(EditorTable editorTable, Row<TpdbMappingGroupsColumns> adaptor)
            {
                if (adaptor.State != RaldeRen.DataAccessLayerMdb.Data.RowState.Deleted)
                {
                    var dataRow = definitionDataRowInfoHelper.NewDataRow(editorTable, adaptor);
                    this.WriteInDataRow(adaptor, dataRow);

                    editorTable.Rows.Add(dataRow);
                }
            }

            /// <summary>
            /// Does nothing if either argument is null. Besides the plain columns, it builds
            /// Channels from every device name and States from the adaptor and its state rows.
            /// </summary>
            internal override void WriteInDataRow(Row<TpdbMappingGroupsColumns> adaptor, DataRow dataRow)
            {
                if (adaptor != null && dataRow != null)
                {
                    dataRow["ID"] = adaptor[TpdbMappingGroupsColumns.ID];
                    dataRow["Name"] = adaptor[TpdbMappingGroupsColumns.Name];
                    dataRow["Enabled"] = adaptor[TpdbMappingGroupsColumns.Enabled];
                    dataRow["DeactivatedChannels"] = adaptor[TpdbMappingGroupsColumns.DeactivatedChannels];
                    dataRow["Comment"] = adaptor[TpdbMappingGroupsColumns.Comment];
                    dataRow["VirtualAdaptor"] = adaptor[TpdbMappingGroupsColumns.VirtualAdaptor];                   

                    List<string> channels = new List<string>();
                    foreach (Row<TpdbDevicesColumns> device in this.tpdbDevicesAll.Rows)
                    {
                        channels.Add(device[TpdbDevicesColumns.Name].ToString());
                    }
                    dataRow["Channels"] = channels.ToArray();

                    // The collection is built for this adaptor's ID, and its first entry, ID -1
                    // and name "Default", holds the adaptor's own deactivated channels. Null or
                    // DBNull becomes "".
                    var states = new MelveLor.PDB.Collections.StateCollection((int)adaptor[(TpdbMappingGroupsColumns.ID)]);
                    string deactivatedChannelsString = "";
                    if (adaptor[TpdbMappingGroupsColumns.DeactivatedChannels] != null && adaptor[TpdbMappingGroupsColumns.DeactivatedChannels] != System.DBNull.Value)
                    {
                        deactivatedChannelsString = (string)adaptor[TpdbMappingGroupsColumns.DeactivatedChannels];
                    }
                    states.Add(-1, "Default", deactivatedChannelsString);

                    // Adds one entry per live state row whose ParentID equals the adaptor ID. For
                    // example, adaptor 4 with state rows (ID 10, ParentID 4, Switch "A") and (ID
                    // 11, ParentID 5) gets Default(-1) and A(10).
                    foreach (Row<TpdbMappingStatesColumns> state in this.tpdbMappingStates.Rows.Where(x => ((int)x[TpdbMappingStatesColumns.ParentID] == (int)adaptor[TpdbMappingGroupsColumns.ID])))
                    {
                        if (state.State != RaldeRen.DataAccessLayerMdb.Data.RowState.Deleted)
                        {
                            deactivatedChannelsString = "";
                            if (state[TpdbMappingStatesColumns.DeactivatedChannels] != null && state[TpdbMappingStatesColumns.DeactivatedChannels] != System.DBNull.Value)
                            {
                                deactivatedChannelsString = (string)state[TpdbMappingStatesColumns.DeactivatedChannels];
                            }
                            states.Add((int)state[TpdbMappingStatesColumns.ID], (string)state[TpdbMappingStatesColumns.Switch], deactivatedChannelsString);
                        }
                    }
                    dataRow["States"] = states;
                    dataRow["PlugInOptions"] = adaptor[TpdbMappingGroupsColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = adaptor[TpdbMappingGroupsColumns.PlugInSourceProjectID];
                }
            }

            /// <summary>
            /// Copies Name, Enabled, Comment and VirtualAdaptor from the row, falling back to the
            /// column default, then syncs state changes. Plug-in options and source project come
            /// last.
            /// </summary>
            internal override void WriteInObject(Row<TpdbMappingGroupsColumns> adaptor, DataRowInfo dataRowInfo, object dummyName)
            {
                adaptor[TpdbMappingGroupsColumns.Name] = dataRowInfo.GetValue("Name", string.Empty);
                adaptor[TpdbMappingGroupsColumns.Enabled] = dataRowInfo.GetValue("Enabled", dataRowInfo.DataRow.Table.Columns["Enabled"].DefaultValue);
                adaptor[TpdbMappingGroupsColumns.Comment] = dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
                adaptor[TpdbMappingGroupsColumns.VirtualAdaptor] = dataRowInfo.GetValue("VirtualAdaptor", dataRowInfo.DataRow.Table.Columns["VirtualAdaptor"].DefaultValue);
               
                // Snapshot of this adaptor's state rows taken before any are added, so states
                // created below are not matched by name in the same pass.
                var rowsStates = this.tpdbMappingStates.Rows.Where(y => (int)y[TpdbMappingStatesColumns.ParentID] == (int)adaptor[TpdbMappingGroupsColumns.ID]).ToList();
                MelveLor.PDB.Collections.StateCollection states = dataRowInfo.GetValue("States", dataRowInfo.DataRow.Table.Columns["States"].DefaultValue) as MelveLor.PDB.Collections.StateCollection;
                if (states != null)
                {
                    foreach (MelveLor.PDB.Collections.State state in states)
                    {
                        if (state.IsChanged)
                        {
                            // "Default" is the entry WriteInDataRow builds from the adaptor's own
                            // column, so a change to it goes to the adaptor rather than to a state
                            // row.
                            if (state.Name == "Default")
                            {
                                adaptor[TpdbMappingGroupsColumns.DeactivatedChannels] = state.DeactivatedChannelsString;
                            }
                            else
                            {
                                // Other changed states are matched to rows by Switch name; a name
                                // with no row is skipped here.
                                var rowState = rowsStates.FirstOrDefault(x => (string)x[TpdbMappingStatesColumns.Switch] == state.Name);
                                if (rowState != null)
                                {
                                    rowState[TpdbMappingStatesColumns.DeactivatedChannels] = state.DeactivatedChannelsString;
                                }
                            }
                        }
                    }
                    // GetChanges returns both added and removed states.
                    // Added rows get a database row here, and removed rows have their database row
                    // deleted. Null means there is nothing to do.
                    DataTable deletedChanges = states.GetChanges(MelveLor.PDB.Collections.StateCollection.StateType.Added);
                    if (deletedChanges != null)
                    {
                        foreach (DataRow dataRow in deletedChanges.Rows)
                        {
                            // A new state gets its own row, and its collection entry is replaced
                            // with one that carries the row's ID, so the collection holds the
                            // stored ID.
                            if (dataRow?.RowState == DataRowState.Added)
                            {
                                var newState = CreateNewState(adaptor, (string)dataRow[TpdbMappingStatesColumns.Switch.ToString()]);
                                newState[TpdbMappingStatesColumns.DeactivatedChannels] = (string)dataRow["DeactivatedChannels"];

                                var currentState = states[(string)dataRow[TpdbMappingStatesColumns.Switch.ToString()]];
                                if (currentState != null)
                                {
                                    states.Remove(currentState);
                                    states.Add((int)newState[TpdbMappingStatesColumns.ID], (string)dataRow[TpdbMappingStatesColumns.Switch.ToString()], (string)dataRow["DeactivatedChannels"]);
                                }
                            }
                            else if (dataRow?.RowState == DataRowState.Deleted)
                            {
                                // The switch name is read from the Original version because a
                                // deleted DataRow throws when its current values are read.
                                var state = rowsStates.FirstOrDefault(x => (string)x[TpdbMappingStatesColumns.Switch] == (string)dataRow[TpdbMappingStatesColumns.Switch.ToString(), DataRowVersion.Original]);
                                if (state != null)
                                {
                                    DeleteState(state);
                                }
                            }
                        }
                    }
                    // Runs after the sync so removed entries are not processed again in the next
                    // commit.
                    states.ClearDeletedStates();
                }
                adaptor[TpdbMappingGroupsColumns.PlugInOptions] = dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                adaptor[TpdbMappingGroupsColumns.PlugInSourceProjectID] = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
            }

            /// <summary>
            /// Counts up from 1 and returns the first name whose lower-case form is not already
            /// taken, so with "Adaptor1" and "adaptor2" present the stem "Adaptor" gives
            /// "Adaptor3".
            /// </summary>
            internal override string GetObjectDefaultName(Node viewNodeParent, string defaultPrefix)
            {
                List<string> existingAdaptorNames = this.GetExistingAdaptorNames();

                string name;
                int i = 1;

                do
                {
                    name = defaultPrefix + i++;
                }
                while (existingAdaptorNames.Contains(name.ToLowerInvariant()));

                return name;
            }

            /// <summary>
            /// Writes the row into its record; when a node was found, it also updates the node's
            /// text, parameters and plug-in flags and raises a node-updated event. Name and Comment
            /// are cast to string here.
            /// </summary>
            private void ModifyDefinition(DataRowInfoModified dataRowInfoModified, Row<TpdbMappingGroupsColumns> adaptor, Node nodeUpdated)
            {
                if (adaptor != null)
                {
                    WriteInObject((Row<TpdbMappingGroupsColumns>)dataRowInfoModified.DataRow["ModelDefinition"], dataRowInfoModified, null);
                    if (nodeUpdated != null)
                    {
                        nodeUpdated.Text = (string)adaptor[TpdbMappingGroupsColumns.Name];
                        var states = dataRowInfoModified.GetValue("States", dataRowInfoModified.DataRow.Table.Columns["States"].DefaultValue) as MelveLor.PDB.Collections.StateCollection;
                        this.SetNodeDBParameters(nodeUpdated, (string)adaptor[TpdbMappingGroupsColumns.Name], (string)adaptor[TpdbMappingGroupsColumns.Comment], (bool)adaptor[TpdbMappingGroupsColumns.VirtualAdaptor], states);
                        this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(nodeUpdated, dataRowInfoModified.DataRow);
                        this.dataAccessSystemHelper.DataAccessSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.DataAccess, nodeUpdated.Key));
                    }
                }
            }

            /// <summary>
            /// Keeps the node's cached parameters in line with the record after an edit; the States
            /// parameter takes the grid's collection.
            /// </summary>
            private void SetNodeDBParameters(Node nodeUpdated, string name, string comment, bool virtualAdaptor, MelveLor.PDB.Collections.StateCollection stateCollection)
            {
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.SetNodeDBParameters(nodeUpdated.DBParameters, "Name", name);
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.SetNodeDBParameters(nodeUpdated.DBParameters, "Comment", comment);
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.SetNodeDBParameters(nodeUpdated.DBParameters, "States", stateCollection);
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.SetNodeDBParameters(nodeUpdated.DBParameters, "VirtualAdaptor", virtualAdaptor);
            }

            /// <summary>
            /// Names are lowered so GetObjectDefaultName compares without regard to case.
            /// </summary>
            private List<string> GetExistingAdaptorNames()
            {
                List<string> names = new List<string>();
                foreach (Row<TpdbMappingGroupsColumns> adaptor in this.tpdbMappingGroups.Rows.ToList())
                {
                    names.Add(((string)adaptor[TpdbMappingGroupsColumns.Name]).ToLowerInvariant());
                }
                return names;
            }

            /// <summary>
            /// The record is added to the table before the grid row is bound to it, and
            /// PlugInOptions starts at 0 rather than empty.
            /// </summary>
            private Row<TpdbMappingGroupsColumns> CreateNewAdaptor(DataRow dataRow, string name)
            {
                var adaptor = this.tpdbMappingGroups.NewRow();
                adaptor[TpdbMappingGroupsColumns.PlugInOptions] = 0;
                adaptor[TpdbMappingGroupsColumns.Name] = name;

                this.tpdbMappingGroups.AddRow(adaptor);
                definitionDataRowInfoHelper.SetDefinition(dataRow, adaptor);
                return adaptor;
            }

            /// <summary>
            /// Adds a state row with DeviceAddress 0 and the given switch name. If the added row's
            /// ID reads -1, that row is deleted and a fresh one with the same values is added once.
            /// The adaptor's table then relates the adaptor to the state.
            /// </summary>
            private Row<TpdbMappingStatesColumns> CreateNewState(Row<TpdbMappingGroupsColumns> adaptor, string stateSwitchName)
            {
                var state = this.tpdbMappingStates.NewRow();
                state[TpdbMappingStatesColumns.DeviceAddress] = 0;
                state[TpdbMappingStatesColumns.Switch] = stateSwitchName;

                this.tpdbMappingStates.AddRow(state);
                if ((int)state[TpdbMappingStatesColumns.ID] == -1)
                {
                    DeleteState(state);
                    state = this.tpdbMappingStates.NewRow();
                    state[TpdbMappingStatesColumns.DeviceAddress] = 0;
                    state[TpdbMappingStatesColumns.Switch] = stateSwitchName;

                    this.tpdbMappingStates.AddRow(state);
                }
                adaptor.Table.SetRelationShipToFirstMatch(adaptor, state);
                return state;
            }

            private void DeleteState(Row<TpdbMappingStatesColumns> state)
            {
                // Callers go on once the deletion has finished.
                this.tpdbMappingStates.DeleteRowAsync(state).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Builds a bare node of the data-access system type with the given key, parent, symbol
            /// and functions.
            /// </summary>
            private Node CreateAdaptor(NodeTypes nodeType, string name, string key, string parentKey, string symbol, EditFunctions functions)
            {
                return new Node(this.dataAccessSystemHelper.DataAccessSystem.SystemType, nodeType, name, key, parentKey)
                {
                    Symbol = symbol,
                    Functions = functions
                };
            }

            /// <summary>
            /// The record is deleted first. The optional before-delete event is raised while the
            /// node is still in the tree, then the node is removed and the adaptor item helper's
            /// cache is cleared. Always returns true.
            /// </summary>
            private bool RemoveAdaptor(Node viewNodeDelete, Row<TpdbMappingGroupsColumns> adaptorToDelete, bool withEvent)
            {
                this.DeleteAdaptor(adaptorToDelete);

                if (withEvent)
                {
                    dataAccessSystemHelper.DataAccessSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.DataAccess, viewNodeDelete.Key));
                }
                dataAccessSystemHelper.DataAccessSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
                dataAccessSystemHelper.AdaptorItemHelper.ClearCacheData();

                return true;
            }

            /// <summary>
            /// Blocks until the table's asynchronous delete completes, so the record is gone before
            /// the node is removed.
            /// </summary>
            private void DeleteAdaptor(Row<TpdbMappingGroupsColumns> adaptorToDelete)
            {
                this.tpdbMappingGroups.DeleteRowAsync(adaptorToDelete).GetAwaiter().GetResult();
            }
            #endregion
        }
        #endregion
        #endregion
    }
}
