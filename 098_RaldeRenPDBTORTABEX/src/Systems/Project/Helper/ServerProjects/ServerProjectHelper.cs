/*
 * Keeps the server-project configs of the client configuration in step with their nodes in the
 * project-system tree and with the EditorTable grids the user edits. ServerProjectHelper is the
 * entry point: each of its methods takes the ServerProjectConfigCollection from the client config
 * and passes it to the nested GroupDefinitionHelper, which does the actual work. Reading builds an
 * EditorTable with one row per config. Writing back uses an EditorTableHelper that splits the rows
 * into deleted, modified and added ones. A tree node is tied to its config by its text and by its
 * "Name" and "HierarchicalItemKey" DB parameters, so a rename through this code updates the
 * config, the server names in the client config and the node together.
 */
using System;
using System.Data;
using System.Collections.Generic;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Project.Helper.ServerProjects
{
    internal class ServerProjectHelper : GroupsHelper<ProjectSystemHelper>
    {
        /// <summary>
        /// Shared by every instance. Each created view node takes the current value as its key
        /// suffix and then increments it, so the first node gets key "ServeProject0" and the third
        /// "ServeProject2". Keys therefore stay distinct even after configs are deleted and new
        /// ones are added under the same name.
        /// </summary>
        private static int keyIndexForViewNode = 0;

        /// <summary>
        /// The same helper is handed to the base class and to the nested GroupDefinitionHelper, so
        /// both reach one ProjectSystem and one client config.
        /// </summary>
        private ProjectSystemHelper projectSystemHelper;
        /// <summary>
        /// Does the real work for every override below; this class only supplies it with the
        /// server-project collection.
        /// </summary>
        private GroupDefinitionHelper groupDefinitionHelper;

        #region Construction

        internal ServerProjectHelper(ProjectSystemHelper projectSystemHelper) : base(projectSystemHelper)
        {
            this.projectSystemHelper = projectSystemHelper;
            this.groupDefinitionHelper = new GroupDefinitionHelper(this.projectSystemHelper);
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Builds one tree node per config already in the client config, in collection order. No
        /// node-added events are raised, so listeners are not notified while the initial tree is
        /// built.
        /// </summary>
        internal override void Initialize(Node viewNodeParent)
        {
            ServerProjectConfigCollection serverProjects = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs;

            foreach (ServerProjectConfig serverProject in serverProjects)
            {
                this.groupDefinitionHelper.AddViewNode(viewNodeParent, serverProject, false);
            }
        }

        #endregion

        #region CreateNewViewNode

        /// <summary>
        /// Adds a config created with the default constructor. Its name comes back empty, so
        /// AddDefinition gives it a generated default name with the prefix "Server" before it
        /// enters the collection and the tree.
        /// </summary>
        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            ServerProjectConfigCollection serverProjects = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs;

            return this.groupDefinitionHelper.AddDefinition(viewNodeParent, serverProjects, new ServerProjectConfig(), false);
        }
        #endregion

        #region RemoveViewNode

        /// <summary>
        /// Returns false and changes nothing when the node is null or no config carries the node's
        /// text as its name. No before-deleted event is raised on this path.
        /// </summary>
        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            ServerProjectConfigCollection serverProjects = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs;

            return this.groupDefinitionHelper.RemoveDefinition(viewNodeDelete, serverProjects, false);
        }
        #endregion

        #region GetParameterForView

        /// <summary>
        /// Builds a table holding only the row for the config behind this node. The config is found
        /// through the node's hierarchical item key. If that item is not a ServerProjectConfig, spc
        /// is null and the added row holds only the column defaults.
        /// </summary>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            ServerProjectConfig spc = GlobalFunctions.GetHierarchicalItemFromViewNode(this.projectSystemHelper.ProjectSystem.DBConnect, viewNode) as ServerProjectConfig;

            EditorTable editorTable = groupDefinitionHelper.GetDefinition(viewNode, spc);

            if (editorTable != null)
            {
                // Setting ParentNode before AcceptChanges and EndInit means the just-loaded row
                // becomes the unchanged baseline. Only later user edits then count as changes, and
                // EndInit closes the BeginInit that GetEditorTable opened.
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }
            return editorTable;
        }

        #endregion

        #region SetParameterFromView

        /// <summary>
        /// Writes back a single-config table. When the helper reports zero or several modified
        /// rows, nothing is written and the table keeps its pending changes.
        /// </summary>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");

            if (editorTableHelper != null && editorTableHelper.ModifiedRows.Count == 1)
            {
                // The name lookups inside ModifyDefinition search beneath a parent node. So the
                // parent of this config's node is taken from the flat node index by its ParentKey.
                Node parentNode = this.projectSystemHelper.ProjectSystem.SystemRoot.FlatNodes[viewNode.ParentKey];
                ServerProjectConfigCollection serverProjects = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs;

                // A fresh, empty dummy-name dictionary is passed because only one row is applied.
                // No earlier row in the pass can have parked a config under a dummy name.
                this.groupDefinitionHelper.ModifyDefinition(parentNode, serverProjects, editorTableHelper.ModifiedRows[0], new Dictionary<string, ServerProjectConfig>());

                editorTable.AcceptChanges();
            }
        }

        #endregion

        #region GetGroupsForView

        /// <summary>
        /// Same as GetParameterForView, but the table gets one row for every config in the
        /// collection.
        /// </summary>
        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            ServerProjectConfigCollection definitionParent = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs;

            EditorTable editorTable = groupDefinitionHelper.GetDefinitions(viewNode, definitionParent);

            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }

            return editorTable;
        }
        #endregion

        #region SetGroupsFromView

        /// <summary>
        /// The order matters. Deletions run first so their names are free, then edits, then
        /// additions. Renames can then take names of deleted rows, and additions can take names of
        /// deleted or renamed rows.
        /// </summary>
        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            // "Name" is the column the helper uses to name each row, which later shows up as
            // DataRowInfo.Name and, for edits, OldName.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");

            ServerProjectConfigCollection serverProjects = this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs;

            groupDefinitionHelper.RemoveDefinitions(viewNode, serverProjects, editorTableHelper);

            groupDefinitionHelper.ModifyDefinitions(viewNode, serverProjects, editorTableHelper);

            groupDefinitionHelper.AddDefinitions(viewNode, serverProjects, editorTableHelper);

            // Runs only after all three passes, so the table's current state becomes the baseline
            // for the next round of edits.
            editorTable.AcceptChanges();
        }

        #endregion

        #region GroupDefinitions
        /// <summary>
        /// Implements the generic definition contract for server projects. It reads configs into
        /// table rows, turns table rows back into configs, and adds, removes and renames the
        /// matching tree nodes.
        /// </summary>
        internal class GroupDefinitionHelper : GroupDefinitionHelper<ProjectSystemHelper, ServerProjectConfig, ServerProjectConfigCollection>
        {
            private ProjectSystemHelper projectSystemHelper;
            /// <summary>
            /// Never added to any collection. A default-constructed config that only supplies
            /// column defaults and the fallback values used when a row lacks a field.
            /// </summary>
            private ServerProjectConfig serverProjectConfigTypeDefaultValues = new ServerProjectConfig();
            /// <summary>
            /// Fallback source for the redundancy-only columns, for the same purpose as the field
            /// above.
            /// </summary>
            private RedundancyServerProjectConfig redundancyServerProjectConfigDefaultValues = new RedundancyServerProjectConfig();

            #region Construction

            /// <summary>
            /// Initializes a new instance of the GroupDefinitionHelper class
            /// </summary>
            /// <param name="projectSystemHelper"></param>
            internal GroupDefinitionHelper(ProjectSystemHelper projectSystemHelper) : base(projectSystemHelper)
            {
                this.projectSystemHelper = projectSystemHelper;
            }

            #endregion

            #region Get

            /// <summary>
            /// Fills a fresh table with one row per config. When GetEditorTable yields null, null
            /// is returned and no row is built.
            /// </summary>
            internal override EditorTable GetDefinitions(MelveLor.PDB.Node viewNode, ServerProjectConfigCollection definitionParent)
            {
                EditorTable editorTable = this.GetEditorTable(viewNode);

                if (editorTable != null)
                {
                    foreach (ServerProjectConfig serverProject in definitionParent)
                    {
                        this.CreateNewDataRow(editorTable, serverProject);
                    }
                }

                return editorTable;
            }
            #endregion

            #region GetDefinition

            internal override EditorTable GetDefinition(MelveLor.PDB.Node viewNode, ServerProjectConfig definition)
            {
                EditorTable editorTable = this.GetEditorTable(viewNode);

                if (editorTable != null)
                {
                    this.CreateNewDataRow(editorTable, definition);
                }

                return editorTable;
            }
            #endregion

            #region AddDefinitions

            /// <summary>
            /// add definitions to definitionParent and project system view
            /// </summary>
            /// <param name="viewNodeParent">view node</param>
            /// <param name="definitionParent">definitions</param>
            /// <param name="editorTableHelper">user editor view</param>
            internal override void AddDefinitions(Node viewNodeParent, ServerProjectConfigCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                // Each added row becomes its own new config. It is added with events so that
                // listeners learn of every new node.
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    ServerProjectConfig definition = new ServerProjectConfig();

                    this.WriteInObject(definition, dataRowInfo, null);
                    this.AddDefinition(viewNodeParent, definitionParent, definition, true);
                }
            }
            #endregion

            #region AddDefinition

            /// <summary>
            /// With a null collection nothing is added and null is returned. The config is added to
            /// the collection before its node is created, so the node is made with the final name,
            /// whether given or generated.
            /// </summary>
            internal override Node AddDefinition(Node viewNodeParent, ServerProjectConfigCollection definitionParent, ServerProjectConfig definition, bool withEvent)
            {
                if (definitionParent != null)
                {
                    if (String.IsNullOrEmpty(definition.Name))
                    {
                        definition.Name = this.GetObjectDefaultName(definitionParent, "Server");
                    }
                    definitionParent.Add(definition);
                    return this.AddViewNode(viewNodeParent, definition, withEvent);
                }
                return null;
            }
            #endregion

            #region RemoveDefinitions

            /// <summary>
            /// remove definitions from definitionParent and project system view
            /// </summary>
            /// <param name="viewNodeParent">view node</param>
            /// <param name="definitionParent">definitions</param>
            /// <param name="editorTableHelper">user editor view</param>
            internal override void RemoveDefinitions(Node viewNodeParent, ServerProjectConfigCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                // Each deleted row is matched to a node by the row's name beneath the parent. When
                // no node is found, RemoveDefinition gets null and that row is skipped.
                foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                {
                    Node viewNodeDelete = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfo.Name, true);

                    this.RemoveDefinition(viewNodeDelete, definitionParent, true);
                }
            }
            #endregion

            #region RemoveDefinition
            /// <summary>
            /// The config is found by the node's text, so node text and config name must match. The
            /// config leaves the collection first. The before-deleted event fires while the node is
            /// still in the tree, and only then is the node removed. Returns true only on that full
            /// path.
            /// </summary>
            internal override bool RemoveDefinition(Node viewNodeDelete, ServerProjectConfigCollection definitionParent, bool withEvent)
            {
                if (viewNodeDelete != null && definitionParent != null)
                {
                    ServerProjectConfig serverProjectConfigDelete = definitionParent.GetNamedElement(viewNodeDelete.Text) as ServerProjectConfig;

                    if (serverProjectConfigDelete != null)
                    {
                        definitionParent.Remove(serverProjectConfigDelete);

                        if (withEvent)
                        {
                            this.projectSystemHelper.ProjectSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.ProjectSystem, viewNodeDelete.Key));
                        }
                        this.projectSystemHelper.ProjectSystem.SystemRoot.RemoveSubNode(viewNodeDelete);

                        return true;
                    }
                }

                return false;
            }
            #endregion

            #region ModifyDefinitions

            /// <summary>
            /// modifies definitions in definitionParent and project system view
            /// </summary>
            /// <param name="editorTableHelper">user editor table</param>
            internal override void ModifyDefinitions(Node viewNodeParent, ServerProjectConfigCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                // One dictionary is shared by all modified rows of a pass. A config parked under a
                // dummy name by one row can then still be found by a later row whose old name it
                // held. For example, in a swap where row one renames A to B and row two renames B
                // to A, and both pass IsNameExisting: row one parks B as a dummy D, stores it
                // under key "B", and renames A to B. Row two then finds the parked config under
                // "B", locates its node by D, and renames it to A.
                Dictionary<string, ServerProjectConfig> dummyNameDefintions = new Dictionary<string, ServerProjectConfig>();

               foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    this.ModifyDefinition(viewNodeParent, definitionParent, dataRowInfoModified, dummyNameDefintions);
                }
            }

            /// <summary>
            /// modifies definition in definitionParent and project system view
            /// </summary>
            /// <param name="viewNodeParent">view node</param>
            /// <param name="definitionParent">definition</param>
            /// <param name="dataRowInfoModified">modified data row</param>
            /// <param name="dummyNameDefintions">list with definitions with a dummy name</param>
            internal override void ModifyDefinition(Node viewNodeParent, ServerProjectConfigCollection definitionParent, DataRowInfoModified dataRowInfoModified, Dictionary<string, ServerProjectConfig> dummyNameDefintions)
            {
                // The node to edit is found by the row's old name. Without such a node the row is
                // dropped without any change.
                Node viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.OldName, true);

                if (viewNodeEdit == null)
                {
                    return;
                }
                // Whatever node already carries the target name. When the name is unchanged, this
                // is the edited node itself.
                Node viewNodeExisting = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.Name, true);

                // When GlobalFunctions.IsNameExisting reports a clash for this row, the row is
                // dropped before any object is touched.
                if (GlobalFunctions.IsNameExisting(viewNodeExisting, viewNodeEdit, dataRowInfoModified))
                {
                    return;
                }
                ServerProjectConfig definitionEdit = null;
                ServerProjectConfig definitionExisting = null;

                if (viewNodeEdit != null)
                {
                    // Can be null when this config was parked under a dummy name by an earlier
                    // row, because its name no longer equals OldName. The dictionary lookup below
                    // covers that case.
                    definitionEdit = definitionParent.GetNamedElement(dataRowInfoModified.OldName) as ServerProjectConfig;
                }
                if (viewNodeExisting != null)
                {
                    definitionExisting = definitionParent.GetNamedElement(dataRowInfoModified.Name) as ServerProjectConfig;
                }
                // Parking and dictionary lookups matter only for renames. For an unchanged name,
                // definitionExisting is the edited config itself and must not be parked.
                if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                {
                    // The definition under this old name may already have been renamed to a dummy
                    // by an earlier row. Its tree node now carries the dummy name, so the node is
                    // looked up again by that name.
                    if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                    {
                        definitionEdit = dummyNameDefintions[dataRowInfoModified.OldName];
                        viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, definitionEdit.Name, true);
                        dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                    }
                    // The config that holds the target name is moved out of the way before the
                    // edited config takes that name. It is keyed by that name, so a later row
                    // whose old name it is picks it up again.
                    if (definitionExisting != null)
                    {
                        dummyNameDefintions.Add(definitionExisting.Name, definitionExisting);
                        this.ParkUnderDummyName(definitionExisting, viewNodeExisting);
                    }
                }
                // When definitionEdit is still null, the private overload writes nothing.
                this.ModifyDefinition(definitionEdit, viewNodeEdit, dataRowInfoModified);
            }
            #endregion

            #region GetEditorTable

            /// <summary>
            /// The table is left inside BeginInit. GetParameterForView and GetGroupsForView call
            /// EndInit after the rows are filled, so no row change is tracked while loading.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();

                editorTable.BeginInit();
                {
                    editorTable.Configuration = this.GetConfiguration(viewNode);
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectConfigurationNode";
                    editorTable.Functions = EditFunctions.DeleteRow | EditFunctions.Undo | EditFunctions.Clipboard;
                    editorTable.Symbol = "ProjectConfigurationServerProject";

                    editorTable.Caption = this.projectSystemHelper.ResTexts.GetText("ServerProjectConfigurationNode.Caption");
                    editorTable.CaptionItems = this.projectSystemHelper.ResTexts.GetText("ServerProjectConfigurationNode.Caption");
                    editorTable.CreateAddRowService(this.projectSystemHelper.ResTexts.GetText("ServerProjectConfigurationNode.New"), "Name");
                    // Rows are keyed by an auto-increment column rather than by name, so a row
                    // keeps its key while the user renames it. GetConfiguration hides this column.
                    editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };

                    editorTable.Columns.Add<string>("Name", "", true);
                    editorTable.Columns.Add<string>("ServerComputerName", this.serverProjectConfigTypeDefaultValues.ServerMachine);
                    editorTable.Columns.Add<string>("ServerProject", this.serverProjectConfigTypeDefaultValues.ServerProjectName);
                    editorTable.Columns.Add<Int32>("ServerPort", this.serverProjectConfigTypeDefaultValues.ServerPort);
                    // Timeouts are shown in whole seconds and delays further down in milliseconds.
                    // WriteInDataRow and ModifyDefinition use the same units. Convert.ToInt32
                    // rounds a double to the nearest integer and ties to even, so a 1500 ms
                    // timeout shows as 2 seconds and is stored back as 2 seconds.
                    editorTable.Columns.Add<Int32>("ConnectionTimeout", Convert.ToInt32(this.serverProjectConfigTypeDefaultValues.ConnectionTimeout.TotalSeconds));
                    editorTable.Columns.Add<Int32>("RPCTimeOut", Convert.ToInt32(this.serverProjectConfigTypeDefaultValues.Timeout.TotalSeconds));
                    editorTable.Columns.Add<Int32>("MaxReconnect", this.serverProjectConfigTypeDefaultValues.MaxReconnect);
                    editorTable.Columns.Add<Int32>("ConnectionAttempts", this.serverProjectConfigTypeDefaultValues.ConnectionAttempts);
                    // The redundancy columns take their defaults from a separate
                    // RedundancyServerProjectConfig, because the plain config type has no such
                    // fields.
                    editorTable.Columns.Add<bool>("ConnectSlaveAtStartUp", this.redundancyServerProjectConfigDefaultValues.ConnectSlaveAtStartUp);
                    editorTable.Columns.Add<string>("SlaveComputerName", this.redundancyServerProjectConfigDefaultValues.SlaveServerMachine);
                    editorTable.Columns.Add<Int32>("SlaveServerPort", this.redundancyServerProjectConfigDefaultValues.SlaveServerPort);
                    editorTable.Columns.Add<Int32>("SlaveConnectDelay", Convert.ToInt32(this.redundancyServerProjectConfigDefaultValues.SlaveConnectDelay.TotalMilliseconds));
                    editorTable.Columns.Add<Int32>("VariableInitializationDelay", Convert.ToInt32(this.redundancyServerProjectConfigDefaultValues.RedundancyVariableInitializationDelay.TotalMilliseconds));
                }
                return editorTable;
            }

            #endregion

            #region GetConfiguration

            /// <summary>
            /// Declares one entry per column created in GetEditorTable, under the same column
            /// names. The third argument of each entry is the resource key for the caption of that
            /// column.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configuration = new ConfigurationDictionary(this.projectSystemHelper.ResTexts);

                configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                configuration.AddVisibleConfigurationEntry("Name", FieldType.StringFreeFormatEditable, "ServerProjectConfigurationNode.Parameter.Name").FrozenColumnIndex = 1;
                configuration.AddVisibleConfigurationEntry("ServerComputerName", FieldType.StringFreeFormatEditable, "ServerProjectConfigurationNode.Parameter.ServerComputerName");
                configuration.AddVisibleConfigurationEntry("ServerProject", FieldType.StringFreeFormatEditable, "ServerProjectConfigurationNode.Parameter.ServerProjectName");
                configuration.AddVisibleConfigurationEntry("ServerPort", FieldType.SignedInteger, "ServerProjectConfigurationNode.Parameter.ServerPort");
                configuration.AddVisibleConfigurationEntry("ConnectionTimeout", FieldType.SignedInteger, "ProjectConnection.Parameter.ConnectionTimeout");
                configuration.AddVisibleConfigurationEntry("RPCTimeOut", FieldType.SignedInteger, "ProjectConnection.Parameter.RPCTimeOut");
                configuration.AddVisibleConfigurationEntry("MaxReconnect", FieldType.SignedInteger, "ProjectConnection.Parameter.MaxReconnect");
                configuration.AddVisibleConfigurationEntry("ConnectionAttempts", FieldType.SignedInteger, "ProjectConnection.Parameter.ConnectionAttempts");
                configuration.AddVisibleConfigurationEntry("ConnectSlaveAtStartUp", FieldType.Boolean, "Redundancy.Parameter.ConnectSlaveAtStartUp"); 
                configuration.AddVisibleConfigurationEntry("SlaveComputerName", FieldType.StringFreeFormatEditable, "Redundancy.Parameter.SlaveComputerName");
                configuration.AddVisibleConfigurationEntry("SlaveServerPort", FieldType.SignedInteger, "Redundancy.Parameter.SlaveServerPort");
                configuration.AddVisibleConfigurationEntry("SlaveConnectDelay", FieldType.SignedInteger, "Redundancy.Parameter.SlaveConnectDelay");
                configuration.AddVisibleConfigurationEntry("VariableInitializationDelay", FieldType.SignedInteger, "Redundancy.Parameter.VariableInitializationDelay");
                return configuration;
            }

            #endregion

            #region ViewNodes

            /// <summary>
            /// The node enters the tree before the after-added event fires, so listeners can
            /// already find it by its key.
            /// </summary>
            internal override Node AddViewNode(Node viewNodeParent, ServerProjectConfig definition, bool withEvent)
            {
                Node viewNodeCreate = this.CreateNewViewNode(viewNodeParent, definition);

                this.projectSystemHelper.ProjectSystem.SystemRoot.AddSubNode(viewNodeCreate);
                if (withEvent)
                {
                    this.projectSystemHelper.ProjectSystem.OnAfterNodeAdded(new NodeEventArgs(viewNodeCreate.SystemType, viewNodeCreate.Key));
                }
                return viewNodeCreate;
            }

            /// <summary>
            /// The node text and its "Name" parameter both hold the config name, which the
            /// name-based lookups and RemoveDefinition depend on. "HierarchicalItemKey" is what
            /// GetHierarchicalItemFromViewNode uses to find the config again in
            /// GetParameterForView.
            /// </summary>
            internal override Node CreateNewViewNode(Node viewNodeParent, ServerProjectConfig definition)
            {
                Node viewNode = new Node(this.projectSystemHelper.ProjectSystem.SystemType, NodeTypes.ProjectSystem_ProjectConnection_SerProjObjects_ServerProject, definition.Name, "ServeProject" + keyIndexForViewNode++, viewNodeParent.Key); 
                {
                    viewNode.Symbol = "ProjectConfigurationServerProject";
                    viewNode.SymbolSelected = "ProjectConfigurationServerProject";
                    viewNode.Functions = (EditFunctions.DeleteRow | EditFunctions.RenameNode);
                    viewNode.DBParameters.Add("Name", new DBParameter(definition.Name));
                    viewNode.DBParameters.Add("HierarchicalItemKey", new DBParameter(definition.GetHierarchicalItemKey()));
                }

                // ApplyChanges is called once, after all properties and parameters are set.
                viewNode.ApplyChanges();

                return viewNode;
            }
            #endregion

            #region DataRow
            /// <summary>
            /// The row is filled before Rows.Add, so it enters the table already complete.
            /// </summary>
            internal override void CreateNewDataRow(EditorTable editorTable, ServerProjectConfig definition)
            {
                DataRow dataRow = editorTable.NewRow();

                this.WriteInDataRow(definition, dataRow);
                editorTable.Rows.Add(dataRow);
            }

            /// <summary>
            /// Does nothing when either argument is null. The redundancy columns are written only
            /// for a RedundancyServerProjectConfig. For a plain config they keep the column
            /// defaults from GetEditorTable.
            /// </summary>
            internal override void WriteInDataRow(ServerProjectConfig definition, DataRow dataRow)
            {
                if (definition != null && dataRow != null)
                {
                    dataRow["Name"] = definition.Name;
                    dataRow["ServerComputerName"] = definition.ServerMachine;
                    dataRow["ServerProject"] = definition.ServerProjectName;
                    dataRow["ServerPort"] = definition.ServerPort;
                    dataRow["ConnectionTimeout"] = Convert.ToInt32(definition.ConnectionTimeout.TotalSeconds);
                    dataRow["RPCTimeOut"] = Convert.ToInt32(definition.Timeout.TotalSeconds);
                    // A null MaxReconnect is shown as 0 in the integer column.
                    dataRow["MaxReconnect"] = definition.MaxReconnect == null ? 0 : definition.MaxReconnect;
                    dataRow["ConnectionAttempts"] = definition.ConnectionAttempts;
                    RedundancyServerProjectConfig redundancyServerProjectConfig = definition as RedundancyServerProjectConfig;

                    if (redundancyServerProjectConfig != null)
                    {
                        dataRow["ConnectSlaveAtStartUp"] = redundancyServerProjectConfig.ConnectSlaveAtStartUp;
                        dataRow["SlaveComputerName"] = redundancyServerProjectConfig.SlaveServerMachine;
                        dataRow["SlaveServerPort"] = redundancyServerProjectConfig.SlaveServerPort;
                        dataRow["SlaveConnectDelay"] = Convert.ToInt32(redundancyServerProjectConfig.SlaveConnectDelay.TotalMilliseconds);
                        dataRow["VariableInitializationDelay"] = Convert.ToInt32(redundancyServerProjectConfig.RedundancyVariableInitializationDelay.TotalMilliseconds);
                    }
                }
            }

            internal override void WriteInObject(ServerProjectConfig definition, DataRowInfo dataRowInfo, object dummyName)
            {
                //empty
            }

            #endregion

            /// <summary>
            /// Delegates to GlobalFunctions, which builds the name from the prefix and the names
            /// already in the collection.
            /// </summary>
            internal override string GetObjectDefaultName(ServerProjectConfigCollection definitionParent, string defaultPrefix)
            {
                return GlobalFunctions.GetObjectDefaultName(definitionParent, defaultPrefix);
            }

            #region Helper

            /// <summary>
            /// Applies one edited table row to a config object and its tree node. Only the table's
            /// fields are written here; a config without a row stays unchanged.
            /// </summary>
            private void ModifyDefinition(ServerProjectConfig definition, Node viewNodeEdit, DataRowInfoModified dataRowInfo)
            {
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    // The server names in the client config are renamed first, while the config
                    // still carries its old name. The config's own name is set afterwards. The
                    // fallback for a missing Name is the default config's name.
                    if (definition.Name != (string)dataRowInfo.GetValue("Name", this.serverProjectConfigTypeDefaultValues.Name))
                    {
                        this.projectSystemHelper.ProjectSystem.RenameServerNamesInClientConfig(definition.Parent, definition.Name, (string)dataRowInfo.GetValue("Name", ""));
                        definition.Name = (string)dataRowInfo.GetValue("Name", "");
                    }

                    // Each field falls back to the default object's value when the row does not
                    // supply one. The second argument of GetValue is that fallback.
                    definition.ServerMachine = (string)dataRowInfo.GetValue("ServerComputerName", this.serverProjectConfigTypeDefaultValues.ServerMachine);
                    definition.ServerProjectName = (string)dataRowInfo.GetValue("ServerProject", this.serverProjectConfigTypeDefaultValues.ServerProjectName);
                    definition.ServerPort = (int)dataRowInfo.GetValue("ServerPort", this.serverProjectConfigTypeDefaultValues.ServerPort);
                    definition.ConnectionTimeout = TimeSpan.FromSeconds((int)dataRowInfo.GetValue("ConnectionTimeout", Convert.ToInt32(this.serverProjectConfigTypeDefaultValues.ConnectionTimeout.TotalSeconds)));
                    definition.Timeout = TimeSpan.FromSeconds((int)dataRowInfo.GetValue("RPCTimeOut", Convert.ToInt32(this.serverProjectConfigTypeDefaultValues.Timeout.TotalSeconds)));
                    definition.MaxReconnect = (int?)dataRowInfo.GetValue("MaxReconnect", this.serverProjectConfigTypeDefaultValues.MaxReconnect);
                    definition.ConnectionAttempts = (int)dataRowInfo.GetValue("ConnectionAttempts", this.serverProjectConfigTypeDefaultValues.ConnectionAttempts);

                    RedundancyServerProjectConfig redundancyServerProjectConfig = definition as RedundancyServerProjectConfig;

                    // A non-empty slave computer name is the only thing that decides whether this
                    // entry is held as a redundancy config.
                    if (!string.IsNullOrEmpty((string)dataRowInfo.GetValue("SlaveComputerName", this.serverProjectConfigTypeDefaultValues.ServerMachine)))
                    {
                        // A plain config is replaced by a new RedundancyServerProjectConfig. The
                        // base fields are copied only after they were set above, so the new object
                        // gets the edited values, and it then takes the old object's place in the
                        // client config.
                        if (redundancyServerProjectConfig == null)
                        {
                            redundancyServerProjectConfig = new RedundancyServerProjectConfig();
                            ChangeServerProjectConfig(definition, redundancyServerProjectConfig);
                        }
                        redundancyServerProjectConfig.ConnectSlaveAtStartUp = (bool)dataRowInfo.GetValue("ConnectSlaveAtStartUp", this.redundancyServerProjectConfigDefaultValues.ConnectSlaveAtStartUp);
                        redundancyServerProjectConfig.SlaveServerMachine = (string)dataRowInfo.GetValue("SlaveComputerName", this.redundancyServerProjectConfigDefaultValues.SlaveServerMachine);
                        redundancyServerProjectConfig.SlaveServerPort = (int)dataRowInfo.GetValue("SlaveServerPort", this.redundancyServerProjectConfigDefaultValues.SlaveServerPort);
                        redundancyServerProjectConfig.SlaveConnectDelay = TimeSpan.FromMilliseconds((int)dataRowInfo.GetValue("SlaveConnectDelay", Convert.ToInt32(this.redundancyServerProjectConfigDefaultValues.SlaveConnectDelay.TotalMilliseconds)));
                        redundancyServerProjectConfig.RedundancyVariableInitializationDelay = TimeSpan.FromMilliseconds((int)dataRowInfo.GetValue("VariableInitializationDelay", Convert.ToInt32(this.redundancyServerProjectConfigDefaultValues.RedundancyVariableInitializationDelay.TotalMilliseconds)));
                        // The node is refreshed with the key of the object now in the collection,
                        // which after a swap is the new object.
                        this.UpdateViewNodeEdit(viewNodeEdit, redundancyServerProjectConfig.Name, redundancyServerProjectConfig.GetHierarchicalItemKey());
                    }
                    else
                    {
                        // An exact type check. A config that is a RedundancyServerProjectConfig
                        // but has no slave name is replaced by a plain ServerProjectConfig. The
                        // redundancy fields are not copied, so they are dropped.
                        if (definition.GetType() == typeof(RedundancyServerProjectConfig))
                        {
                            //earlier it was a redundancy server config so the new type must be correctly set
                            ServerProjectConfig newServerProjectConfig = new ServerProjectConfig();

                            ChangeServerProjectConfig(definition, newServerProjectConfig);
                            this.UpdateViewNodeEdit(viewNodeEdit, newServerProjectConfig.Name, newServerProjectConfig.GetHierarchicalItemKey());
                        }
                        else
                        {
                            // The type stays the same, so only the node's text and parameters are
                            // refreshed to pick up any rename.
                            this.UpdateViewNodeEdit(viewNodeEdit, definition.Name, definition.GetHierarchicalItemKey());
                        }
                    }
                }
            }
        
            /// <summary>
            /// Parks a config under a new dummy name, so it moves off a name that another row is
            /// about to take. Only its name changes: the server names in the client config follow
            /// it (renamed while the old name is still on the object) and its tree node is updated.
            /// </summary>
            private void ParkUnderDummyName(ServerProjectConfig definition, Node viewNode)
            {
                string dummyName = GlobalFunctions.CreateNewDummyName();
                this.projectSystemHelper.ProjectSystem.RenameServerNamesInClientConfig(definition.Parent, definition.Name, dummyName);
                definition.Name = dummyName;
                this.UpdateViewNodeEdit(viewNode, definition.Name, definition.GetHierarchicalItemKey());
            }

            /// <summary>
            /// The copy is made before the swap, so the new object carries the old name and base
            /// fields when it enters the client config collection.
            /// </summary>
            private void ChangeServerProjectConfig(ServerProjectConfig definition, ServerProjectConfig newServerProjectConfig)
            {
                this.CopyServerProjectConfig(definition, newServerProjectConfig);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs.Remove(definition);
                this.projectSystemHelper.NewPdbProjectSystem.ClientConfig.ServerProjectConfigs.Add(newServerProjectConfig);
            }

            /// <summary>
            /// Text and both DB parameters are replaced together to keep the node matching its
            /// config. The after-updated event is raised on every call, with no flag to suppress
            /// it.
            /// </summary>
            private void UpdateViewNodeEdit(Node viewNodeEdit, string name, string hierarchicalItemKey)
            {
                viewNodeEdit.Text = name;
                viewNodeEdit.DBParameters["Name"] = new DBParameter(name);
                viewNodeEdit.DBParameters["HierarchicalItemKey"] = new DBParameter(hierarchicalItemKey);
                viewNodeEdit.ApplyChanges();
                this.projectSystemHelper.ProjectSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.ProjectSystem, viewNodeEdit.Key));
            }

            /// <summary>
            /// Copies only the base-class fields listed here, including ServerProjectVersion and
            /// WaitRunningOnStartUp, which have no table column. These values survive a type swap,
            /// while redundancy-only fields are not carried over.
            /// </summary>
            private void CopyServerProjectConfig(ServerProjectConfig serverProjectConfig, ServerProjectConfig newServerProjectConfig)
            {
                newServerProjectConfig.Name = serverProjectConfig.Name;
                newServerProjectConfig.ConnectionAttempts = serverProjectConfig.ConnectionAttempts;
                newServerProjectConfig.ConnectionTimeout = serverProjectConfig.ConnectionTimeout;
                newServerProjectConfig.MaxReconnect = serverProjectConfig.MaxReconnect;
                newServerProjectConfig.ServerMachine = serverProjectConfig.ServerMachine;
                newServerProjectConfig.ServerPort = serverProjectConfig.ServerPort;
                newServerProjectConfig.ServerProjectName = serverProjectConfig.ServerProjectName;
                newServerProjectConfig.ServerProjectVersion = serverProjectConfig.ServerProjectVersion;
                newServerProjectConfig.Timeout = serverProjectConfig.Timeout;
                newServerProjectConfig.WaitRunningOnStartUp = serverProjectConfig.WaitRunningOnStartUp;
            }
            #endregion
        }
        #endregion
    }
}
