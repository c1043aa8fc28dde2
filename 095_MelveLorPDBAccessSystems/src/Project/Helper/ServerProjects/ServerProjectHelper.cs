/*
 * Shows the rows of the TcfgServerProjects table as nodes in the project tree and edits each one
 * through a single-row EditorTable grid. The outer helper passes most calls to the nested
 * GroupDefinitionHelper, which opens the table once when it is built. It adds one node per row on
 * Initialize, creates a table row and node on add, copies grid edits back into the row on modify,
 * and deletes the row before removing the node. Each node and each grid row holds a reference to
 * its table row under "ModelDefinition", which is how later calls find the row again. Group lists
 * are not supported.
 */
using System;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Project.Helper.ServerProjects
{
    /// <summary>
    /// Passes the base GroupsHelper's view requests to one GroupDefinitionHelper. The group-list
    /// methods return null or do nothing.
    /// </summary>
    class ServerProjectHelper : GroupsHelper<ProjectSystemHelper>
    {

        private static int keyIndexForViewNode;
        /// <summary>
        /// The same helper that goes to the base constructor; SetParameterFromView uses it to reach
        /// SystemRoot.FlatNodes.
        /// </summary>
        private ProjectSystemHelper projectSystemHelper;
        /// <summary>
        /// Created once per outer helper and shares its system helper, so both work on the same
        /// table and tree.
        /// </summary>
        private GroupDefinitionHelper groupDefinitionHelper;

        internal ServerProjectHelper(ProjectSystemHelper systemHelper) : base(systemHelper)
        {            
            this.projectSystemHelper = systemHelper;
            // Must come after the field assignment above, since the nested constructor uses
            // ProjectSystem at once to open the table.
            this.groupDefinitionHelper = new GroupDefinitionHelper(this.projectSystemHelper);
        }

        internal override void Initialize(Node viewNodeParent)
        {
            // Adds one tree node for every row already in the table.
            this.groupDefinitionHelper.Initialize(viewNodeParent);                        
        }

        internal override Node CreateNewViewNode(Node viewNodeParent)
        {            
            // Passes false, so AddViewNode raises no OnAfterNodeAdded event for this path.
            return this.groupDefinitionHelper.AddDefinition(viewNodeParent, false);
        }

        internal override bool RemoveViewNode(Node viewNodeDelete)
        {            
            // Passes false, so no OnBeforeNodeDeleted event is raised before the node goes.
            return this.groupDefinitionHelper.RemoveDefinition(viewNodeDelete, false);
        }

        internal override EditorTable GetParameterForView(Node viewNode)
        {
            // Null when the node holds no table row. Otherwise the grid comes from GetEditorTable,
            // still in BeginInit, with one row filled from the table row.
            EditorTable editorTable = this.groupDefinitionHelper.GetDefinition(viewNode);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                // Marks the freshly loaded row unchanged, so that later only the user's own edits
                // count as modified in SetParameterFromView.
                editorTable.AcceptChanges();
                // Closes the BeginInit opened in GetEditorTable.
                editorTable.EndInit();
            }
            return editorTable;
        }

        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            // Compares the grid's rows with "Name" as the key column to find what the user
            // changed.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            // Writes back only when exactly one row changed. With zero or several modified rows,
            // nothing is written and the changes stay pending.
            if (editorTableHelper.ModifiedRows.Count == 1)
            {
                // ModifyDefinition takes the target table row from the modified grid row's
                // "ModelDefinition" cell.
                this.groupDefinitionHelper.ModifyDefinition(this.projectSystemHelper.ProjectSystem.SystemRoot.FlatNodes[viewNode.ParentKey], editorTableHelper.ModifiedRows[0]);
                // Accepts the edit so the same change is not reported again on the next call.
                editorTable.AcceptChanges();
            }
        }

        /// <summary>
        /// Server projects have no group list, so there is no grid to show.
        /// </summary>
        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            return null;
        }

        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
        }

        /// <summary>
        /// Keeps one TcfgServerProjects table row, one tree node and one grid row in step for each
        /// server project. Nodes and grid rows both carry the table row object itself.
        /// </summary>
        internal class GroupDefinitionHelper : MelveLor.PDB.Access.Systems.GroupDefinitionHelper<ProjectSystemHelper, Row<TcfgServerProjectsColumns>>
        {

            private ProjectSystemHelper projectSystemHelper;
            /// <summary>
            /// Looked up once in the constructor. Every read, add and delete below goes through
            /// this instance.
            /// </summary>
            private TcfgServerProjects tcfgServerProjects;

            public GroupDefinitionHelper(ProjectSystemHelper systemHelper) : base(systemHelper)
            {                
                this.projectSystemHelper = systemHelper;
                this.tcfgServerProjects = this.projectSystemHelper.ProjectSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TcfgServerProjects>();
            }

            internal override void Initialize(Node viewNode)
            {                
                // Unlike CreateNewDataRow, this loop does not filter rows by state.
                foreach(Row<TcfgServerProjectsColumns> serverProject in this.tcfgServerProjects.Rows)
                {
                    Node serverProjectNode = this.CreateNewViewNode(viewNode, serverProject);
                    // The node goes into the system root. Its link to viewNode is the parent key
                    // given to the Node constructor in CreateNewViewNode.
                    this.projectSystemHelper.ProjectSystem.SystemRoot.AddSubNode(serverProjectNode);
                }
            }

            internal override EditorTable GetDefinitions(Node viewNode)
            {
                return null;
            }

            /// <summary>
            /// Returns null when the node holds no table row. For a row in the Deleted state, it
            /// returns a grid with no rows.
            /// </summary>
            internal override EditorTable GetDefinition(Node viewNode)
            {
                EditorTable editorTable = null;
                Row<TcfgServerProjectsColumns> serverProject = this.GetServerProject(viewNode);                
                if (serverProject != null)
                {
                    editorTable = this.GetEditorTable(viewNode);
                    this.CreateNewDataRow(editorTable, serverProject);
                }
                return editorTable;
            }

            internal override void AddDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
            }

            /// <summary>
            /// Builds a grid, picks a free default name and creates a new table row. It then adds a
            /// grid row that holds the name and a reference to the table row. Next it copies the
            /// grid row's values into the table row, and finally creates the tree node. The grid is
            /// disposed when the method returns, but the node keeps the table row.
            /// </summary>
            internal override Node AddDefinition(Node viewNodeParent, bool withEvent)
            {
                using (EditorTable editorTable = this.GetEditorTable(viewNodeParent))
                {
                    if (editorTable != null)
                    {
                        // For example, if the parent already has ServerProject children with the
                        // text Server1 and Server2, this gives "Server3".
                        string serverProjectName = this.GetObjectDefaultName(viewNodeParent, "Server");
                        Row<TcfgServerProjectsColumns> serverProject = this.CreateNewServerProject(this.GetObjectDefaultName(viewNodeParent, "Server"));

                        // Only Name and ModelDefinition are set on this grid row; the other
                        // columns stay unset.
                        DataRow row = editorTable.NewRow();
                        row["Name"] = serverProjectName;
                        row["ModelDefinition"] = serverProject;
                        editorTable.Rows.Add(row);
                        EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
                        // The grid is new, so its only added row is the one just inserted.
                        // WriteInObject fills each unset column with the value paired with its
                        // key, for example 60 for ConnectionTimeout and 7100 for both ports.
                        this.WriteInObject(serverProject, editorTableHelper.AddedRows[0], string.Empty);
                        return this.AddViewNode(viewNodeParent, serverProject, withEvent);
                    }
                }
                return null;
            }

            internal override void RemoveDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
            }

            /// <summary>
            /// Returns false if the node holds no table row. Otherwise it deletes the row and the
            /// node and returns true.
            /// </summary>
            internal override bool RemoveDefinition(Node viewNodeDelete, bool withEvent)
            {
                Row<TcfgServerProjectsColumns> serverProject = this.GetServerProject(viewNodeDelete);
                if (serverProject != null)
                {
                    return this.RemoveServerProject(viewNodeDelete, serverProject, withEvent);
                }
                return false;
            }

            internal override void ModifyDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
            }

            internal override void ModifyDefinition(Node viewNodeParent, DataRowInfoModified dataRowInfoModified)
            {
                // A null info gives a null row through the ?. operator, so the call does nothing.
                Row<TcfgServerProjectsColumns> serverProject = (Row<TcfgServerProjectsColumns>)dataRowInfoModified?.DataRow["ModelDefinition"];
                if (serverProject != null)
                {
                    // WriteInObject does not read its third argument.
                    this.WriteInObject(serverProject, dataRowInfoModified, null);
                }                
            }

            /// <summary>
            /// Leaves the table in BeginInit. The caller ends it, as GetParameterForView does with
            /// EndInit.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();
                editorTable.Configuration = this.GetConfiguration(viewNode);
                // Rows can be created, removed, modified and pasted in this grid.
                editorTable.Functions = (EditFunctions.CreateRows | EditFunctions.RemoveRows | EditFunctions.ModifyRows | EditFunctions.CanPaste);
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectConfigurationNode";
                editorTable.Symbol = "AlarmGroup";
                editorTable.Caption = this.projectSystemHelper.ResTexts.GetText("ServerProjectConfigurationNode.Caption");
                editorTable.CaptionItems = this.projectSystemHelper.ResTexts.GetText("ServerProjectConfigurationNode.Caption");
                // The add-row service takes its caption from the resource text and fills the
                // "Name" column.
                editorTable.CreateAddRowService(this.projectSystemHelper.ResTexts.GetText("ServerProjectConfigurationNode.New"), "Name");
                // The auto-increment "UniqueDataRow" key identifies grid rows independently of the
                // Name column, which the user can edit.
                editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };
                // Holds the table row object itself. It is not listed in GetConfiguration.
                editorTable.Columns.Add("ModelDefinition", typeof(Row<TcfgServerProjectsColumns>));
                editorTable.Columns.Add<string>("Name", string.Empty, true);
                editorTable.Columns.Add("ConnectionAttempts", typeof(int));
                editorTable.Columns.Add("ConnectionTimeout", typeof(int));
                editorTable.Columns.Add("ConnectSlaveAtStartUp", typeof(bool));
                editorTable.Columns.Add("MaxReconnect", typeof(int));
                editorTable.Columns.Add("RPCTimeOut", typeof(int));
                editorTable.Columns.Add("ServerComputerName", typeof(string));
                editorTable.Columns.Add("ServerPort", typeof(int));
                editorTable.Columns.Add("ServerProject", typeof(string));
                editorTable.Columns.Add("SlaveComputerName", typeof(string));
                editorTable.Columns.Add("SlaveConnectDelay", typeof(int));
                editorTable.Columns.Add("SlaveServerPort", typeof(int));
                editorTable.Columns.Add("VariableInitializationDelay", typeof(int));
                return editorTable;
            }

            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                // Entries are added in display order. The third argument of each entry is a
                // resource key for the column caption, read through ResTexts.
                ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(this.projectSystemHelper.ResTexts);
                // invisible Keys
                configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");
                // visible columns
                configurationDictionary.AddVisibleConfigurationEntry("Name", Collections.FieldType.FieldTypeText, "ServerProjectConfigurationNode.Parameter.Name").FrozenColumnIndex = 1;
                configurationDictionary.AddVisibleConfigurationEntry("ServerComputerName", FieldType.FieldTypeText, "ServerProjectConfigurationNode.Parameter.ServerComputerName");
                configurationDictionary.AddVisibleConfigurationEntry("ServerProject", FieldType.FieldTypeText, "ServerProjectConfigurationNode.Parameter.ServerProjectName");
                configurationDictionary.AddVisibleConfigurationEntry("ServerPort", FieldType.FieldTypeText, "ServerProjectConfigurationNode.Parameter.ServerPort");
                configurationDictionary.AddVisibleConfigurationEntry("ConnectionTimeout", FieldType.FieldTypeNumeric, "ProjectConnection.Parameter.ConnectionTimeout");
                configurationDictionary.AddVisibleConfigurationEntry("RPCTimeOut", FieldType.FieldTypeNumeric, "ProjectConnection.Parameter.RPCTimeOut");
                configurationDictionary.AddVisibleConfigurationEntry("MaxReconnect", FieldType.FieldTypeNumeric, "ProjectConnection.Parameter.MaxReconnect");
                configurationDictionary.AddVisibleConfigurationEntry("ConnectionAttempts", FieldType.FieldTypeNumeric, "ProjectConnection.Parameter.ConnectionAttempts");
                configurationDictionary.AddVisibleConfigurationEntry("ConnectSlaveAtStartUp", FieldType.FieldTypeCheckbox, "Redundancy.Parameter.ConnectSlaveAtStartUp");
                configurationDictionary.AddVisibleConfigurationEntry("SlaveComputerName", FieldType.FieldTypeText, "Redundancy.Parameter.SlaveComputerName");
                configurationDictionary.AddVisibleConfigurationEntry("SlaveServerPort", FieldType.FieldTypeNumeric, "Redundancy.Parameter.SlaveServerPort");
                configurationDictionary.AddVisibleConfigurationEntry("SlaveConnectDelay", FieldType.FieldTypeNumeric, "Redundancy.Parameter.SlaveConnectDelay");
                configurationDictionary.AddVisibleConfigurationEntry("VariableInitializationDelay", FieldType.FieldTypeNumeric, "Redundancy.Parameter.VariableInitializationDelay");
                return configurationDictionary;
            }

            /// <summary>
            /// Adds the node to the system root. When withEvent is true, it then raises
            /// OnAfterNodeAdded, after the node is already in the tree.
            /// </summary>
            internal override Node AddViewNode(Node viewNodeParent, Row<TcfgServerProjectsColumns> serverProject, bool withEvent)
            {
                Node serverProjectNode = this.CreateNewViewNode(viewNodeParent, serverProject);
                this.projectSystemHelper.ProjectSystem.SystemRoot.AddSubNode(serverProjectNode);
                if (withEvent)
                {
                    this.projectSystemHelper.ProjectSystem.OnAfterNodeAdded(new NodeEventArgs(serverProjectNode.SystemType, serverProjectNode.Key));
                }
                return serverProjectNode;
            }

            /// <summary>
            /// The node key is "ServerProject" plus the row ID, so ID 4 gives "ServerProject4". The
            /// node's text is the row's Name, and its parent key is viewNodeParent.Key. Its only
            /// edit function is RemoveRows.
            /// </summary>
            internal override Node CreateNewViewNode(Node viewNodeParent, Row<TcfgServerProjectsColumns> serverProject)
            {
                Node node = new Node(SystemTypes.Project, NodeTypes.ServerProject, (string)serverProject[TcfgServerProjectsColumns.Name], "ServerProject" + serverProject[TcfgServerProjectsColumns.ID]?.ToString(), viewNodeParent.Key)
                {
                    Functions = EditFunctions.RemoveRows,
                    Symbol = "ProjectConfigurationServerProject"
                };
                node.DBParameters.Add("ID", new DBParameter(serverProject[TcfgServerProjectsColumns.ID]));
                node.DBParameters.Add("Name", new DBParameter(serverProject[TcfgServerProjectsColumns.Name]));
                // GetServerProject later reads this reference to find the table row behind the
                // node.
                node.DBParameters.Add("ModelDefinition", new DBParameter(serverProject));
                return node;
            }

            internal override void CreateNewDataRow(EditorTable editorTable, Row<TcfgServerProjectsColumns> serverProject)
            {
                DataRow row = editorTable.NewRow();
                // Rows marked Deleted get no grid row, so the grid is left empty.
                if (serverProject.State != RowState.Deleted)
                {
                    this.WriteInDataRow(serverProject, row);
                    editorTable.Rows.Add(row);
                }
            }

            /// <summary>
            /// Does nothing if either argument is null. Otherwise it copies every grid column from
            /// the table row, plus the row reference itself.
            /// </summary>
            internal override void WriteInDataRow(Row<TcfgServerProjectsColumns> serverProject, DataRow dataRow)
            {
                if ((serverProject != null) && (dataRow != null))
                {
                    dataRow["ModelDefinition"] = serverProject;
                    dataRow["Name"] = serverProject[TcfgServerProjectsColumns.Name];
                    dataRow["ConnectionAttempts"] = serverProject[TcfgServerProjectsColumns.ConnectionAttempts];
                    dataRow["ConnectionTimeout"] = serverProject[TcfgServerProjectsColumns.ConnectionTimeout];
                    dataRow["ConnectSlaveAtStartUp"] = serverProject[TcfgServerProjectsColumns.ConnectSlaveAtStartUp];
                    dataRow["MaxReconnect"] = serverProject[TcfgServerProjectsColumns.MaxReconnect];
                    dataRow["RPCTimeOut"] = serverProject[TcfgServerProjectsColumns.RPCTimeOut];
                    dataRow["ServerComputerName"] = serverProject[TcfgServerProjectsColumns.ServerComputerName];
                    dataRow["ServerPort"] = serverProject[TcfgServerProjectsColumns.ServerPort];
                    dataRow["ServerProject"] = serverProject[TcfgServerProjectsColumns.ServerProject];
                    dataRow["SlaveComputerName"] = serverProject[TcfgServerProjectsColumns.SlaveComputerName];
                    dataRow["SlaveConnectDelay"] = serverProject[TcfgServerProjectsColumns.SlaveConnectDelay];
                    dataRow["SlaveServerPort"] = serverProject[TcfgServerProjectsColumns.SlaveServerPort];
                    dataRow["VariableInitializationDelay"] = serverProject[TcfgServerProjectsColumns.VariableInitializationDelay];
                }
            }

            /// <summary>
            /// Reads each grid value with a value paired to its key and casts it to the column's
            /// type. The casts need the grid cells to hold the matching CLR types (int, bool or
            /// string), as the columns set in GetEditorTable provide.
            /// </summary>
            internal override void WriteInObject(Row<TcfgServerProjectsColumns> serverProject, DataRowInfo dataRowInfo, object dummyName)
            {
                serverProject[TcfgServerProjectsColumns.Name] = (string)dataRowInfo.GetValue("Name", string.Empty);
                serverProject[TcfgServerProjectsColumns.ConnectionAttempts] = (int)dataRowInfo.GetValue("ConnectionAttempts", 1);
                serverProject[TcfgServerProjectsColumns.ConnectionTimeout] = (int)dataRowInfo.GetValue("ConnectionTimeout", 60);
                serverProject[TcfgServerProjectsColumns.ConnectSlaveAtStartUp] = (bool)dataRowInfo.GetValue("ConnectSlaveAtStartUp", false);
                serverProject[TcfgServerProjectsColumns.MaxReconnect] = (int)dataRowInfo.GetValue("MaxReconnect", 3);
                serverProject[TcfgServerProjectsColumns.RPCTimeOut] = (int)dataRowInfo.GetValue("RPCTimeOut", 20);
                serverProject[TcfgServerProjectsColumns.ServerComputerName] = (string)dataRowInfo.GetValue("ServerComputerName", string.Empty);
                serverProject[TcfgServerProjectsColumns.ServerPort] = (int)dataRowInfo.GetValue("ServerPort", 7100);
                serverProject[TcfgServerProjectsColumns.ServerProject] = (string)dataRowInfo.GetValue("ServerProject", string.Empty);
                serverProject[TcfgServerProjectsColumns.SlaveComputerName] = (string)dataRowInfo.GetValue("SlaveComputerName", string.Empty);
                serverProject[TcfgServerProjectsColumns.SlaveConnectDelay] = (int)dataRowInfo.GetValue("SlaveConnectDelay", 500);
                serverProject[TcfgServerProjectsColumns.SlaveServerPort] = (int)dataRowInfo.GetValue("SlaveServerPort", 7100);
                serverProject[TcfgServerProjectsColumns.VariableInitializationDelay] = (int)dataRowInfo.GetValue("VariableInitializationDelay", 5000);
            }

            /// <summary>
            /// Tries defaultPrefix1, defaultPrefix2 and so on up to defaultPrefix9999. It checks
            /// only children of type ServerProject, by their Text. It returns null if the parent is
            /// null or all 9999 names are taken.
            /// </summary>
            internal override string GetObjectDefaultName(Node viewNodeParent, string defaultPrefix)
            {
                string objectDefaultName = null;
                if (viewNodeParent != null)
                {
                    for (int i = 1; i < 10000; i++)
                    {
                        bool nameAlreadyExist = false;
                        foreach (Node node in viewNodeParent.Children)
                        {
                            if (node.NodeType == NodeTypes.ServerProject && (defaultPrefix + i.ToString()) == node.Text)
                            {
                                nameAlreadyExist = true;
                                break;
                            }
                        }
                        if (!nameAlreadyExist)
                        {
                            objectDefaultName = defaultPrefix + i.ToString();
                            break;
                        }
                    }
                }
                return objectDefaultName;
            }

            private Row<TcfgServerProjectsColumns> CreateNewServerProject(string name)
            {
                // The new row is added to the table at once with the flag false, before any values
                // are written into it.
                Row<TcfgServerProjectsColumns> serverProject = this.tcfgServerProjects.NewRow();
                this.tcfgServerProjects.AddRow(serverProject, false);
                return serverProject;
            }

            /// <summary>
            /// Returns null for a null node, a node without DB parameters, a missing
            /// "ModelDefinition" entry, or an entry of another type.
            /// </summary>
            private Row<TcfgServerProjectsColumns> GetServerProject(Node viewNode)
            {
                if (viewNode?.DBParameters != null)
                {
                    if (viewNode.DBParameters.Contains("ModelDefinition"))
                    {
                        if (viewNode.DBParameters["ModelDefinition"].Value is Row<TcfgServerProjectsColumns> serverProject)
                        {
                            return serverProject;
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Deletes the table row first and raises OnBeforeNodeDeleted if asked. Only then does
            /// it remove the node from the root, so handlers still find the node in the tree. It
            /// always returns true.
            /// </summary>
            private bool RemoveServerProject(Node viewNodeDelete, Row<TcfgServerProjectsColumns> alarmGroupDelete, bool withEvent)
            {
                this.RemoveServerProject(alarmGroupDelete);
                if (withEvent)
                {
                    this.projectSystemHelper.ProjectSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.Project, viewNodeDelete.Key));
                }
                this.projectSystemHelper.ProjectSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
                return true;
            }

            /// <summary>
            /// Returns once the table deletion has finished, so RemoveServerProject(Node, ...)
            /// removes the tree node afterwards.
            /// </summary>
            private void RemoveServerProject(Row<TcfgServerProjectsColumns> alarmGroupToDelete)
            {
                // Blocks until the async delete completes. GetAwaiter().GetResult() rethrows the
                // task's own exception rather than an AggregateException.
                this.tcfgServerProjects.DeleteRowAsync(alarmGroupToDelete).GetAwaiter().GetResult();
            }
        }
    }
}
