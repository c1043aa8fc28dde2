/*
 * Maps the rows of the project's user-group table onto nodes in the security system tree and onto
 * editor tables that a view reads and writes. UserGroupHelper is the entry point for the view, and
 * it passes every call to a private nested GroupDefinitionHelper. That helper fetches the user
 * group, rights, connection, text-group and text tables once in its constructor and shares them
 * across all its methods. Data goes out to a view through WriteInDataRow, which also builds a
 * rights checklist from the connection rows. Edits come back through WriteInObject, which creates
 * or deletes connection rows to match the checklist. SetGroupsFromView applies deleted rows, then
 * added rows, then modified rows, and only then accepts the editor table's changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Security.Helper.UserGroup
{
    /// <summary>
    /// UserGroupHelper
    /// </summary>
    internal class UserGroupHelper : GroupsHelper<SecuritySystemHelper>
    {
        #region fields

        /// <summary>
        /// The same helper given to the base class; it is used here for plug-in flags and for
        /// finding the parent node in SystemRoot.FlatNodes.
        /// </summary>
        private readonly SecuritySystemHelper securitySystemHelper;
        /// <summary>
        /// Built in the constructor, and every override in this class delegates to it.
        /// </summary>
        private readonly GroupDefinitionHelper definitionHelper;

        #endregion fields

        #region constructor

        /// <summary>
        /// UserGroup
        /// </summary>
        /// <param name="systemHelper"></param>
        public UserGroupHelper(SecuritySystemHelper systemHelper)
            : base(systemHelper)
        {
            this.securitySystemHelper = systemHelper;
            // Runs after the field above is assigned, because the nested helper is built from
            // this.securitySystemHelper; swapping the two lines would pass it null.
            this.definitionHelper = new GroupDefinitionHelper(this.securitySystemHelper);
        }

        #endregion constructor

        #region methods

        /// <summary>
        /// Adds one tree node per user-group row under viewNodeParent, without raising node-added
        /// events.
        /// </summary>
        internal override void Initialize(Node viewNodeParent)
        {
            this.definitionHelper.Initialize(viewNodeParent);
        }

        /// <summary>
        /// Passes withEvent false, so the new group's node is attached to the tree but
        /// OnAfterNodeAdded is not raised.
        /// </summary>
        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            return this.definitionHelper.AddDefinition(viewNodeParent, false);
        }

        /// <summary>
        /// Passes withEvent false, so OnBeforeNodeDeleted is not raised; returns false when no user
        /// group is bound to the node.
        /// </summary>
        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            return this.definitionHelper.RemoveDefinition(viewNodeDelete, false);
        }

        /// <summary>
        /// Builds a one-row editor table for the single group bound to viewNode, or returns null
        /// when the nested helper finds nothing to show.
        /// </summary>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            var table = this.definitionHelper.GetDefinition(viewNode);
            if (table != null)
            {
                table.ParentNode = viewNode;
                // Marks the freshly filled row as unchanged, so that only edits made later in the
                // view count as modified when the table comes back.
                table.AcceptChanges();
                // Closes the BeginInit that GetEditorTable opened when it built the table.
                table.EndInit();

                return table;
            }

            return null;
        }

        /// <summary>
        /// Writes back one edited group. It expects at least one modified row, because only
        /// ModifiedRows[0] is applied and an empty list would fail on the index.
        /// </summary>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            this.securitySystemHelper.SecuritySystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            var helper = new EditorTableHelper(editorTable, "Name");

            // The parent node is looked up by viewNode.ParentKey, and ModifyDefinition then
            // searches under that parent for the node bound to the edited group.
            this.definitionHelper.ModifyDefinition(
                this.securitySystemHelper.SecuritySystem.SystemRoot.FlatNodes[viewNode.ParentKey],
                helper.ModifiedRows[0]);

            // Clears the row states after writing, so the same edits are not applied again on the
            // next save.
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Builds the editor table that lists all non-deleted user groups; it is prepared the same
        /// way as GetParameterForView, with AcceptChanges followed by EndInit.
        /// </summary>
        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            var table = this.definitionHelper.GetDefinitions(viewNode);
            if (table != null)
            {
                table.ParentNode = viewNode;
                table.AcceptChanges();
                table.EndInit();

                return table;
            }

            return null;
        }

        /// <summary>
        /// Applies a whole edited list. Each of the three steps below reads its own row set from
        /// the same EditorTableHelper keyed on the Name column.
        /// </summary>
        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            this.securitySystemHelper.SecuritySystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            var helper = new EditorTableHelper(editorTable, "Name");

            // Deletions run first, then additions, then modifications; every one of them raises
            // node events for the rows it handles.
            this.definitionHelper.RemoveDefinitions(viewNode, helper);
            this.definitionHelper.AddDefinitions(viewNode, helper);
            // UserGroup update handling.
            this.definitionHelper.ModifyDefinitions(viewNode, helper);

            // Accepts changes only after all three steps, so the row states that the helper reads
            // stay intact until the end.
            editorTable.AcceptChanges();
        }

        #endregion methods

        #region nestedTypes

        /// <summary>
        /// Does the actual reading and writing of user groups. It binds each group row to both a
        /// tree node and an editor DataRow, and keeps a text row linked to every group.
        /// </summary>
        private class GroupDefinitionHelper : Systems.GroupDefinitionHelper<SecuritySystemHelper, Row<TusrUserGroupsColumns>>
        {
            /// <summary>
            /// Type value of the top-level text group, which GetUserGropsRootTextGroup matches
            /// together with a ParentID of 0.
            /// </summary>
            private const int SecuritySystemTextGroupType = -4;
            /// <summary>
            /// Type value of the child text group that GetUserGropsRootTextGroup looks for under
            /// the top-level one.
            /// </summary>
            private const int UserGroupTextGroupType = -40;

            private readonly SecuritySystemHelper securitySystemHelper;
            /// <summary>
            /// The tables below are fetched once in the constructor and shared by every method of
            /// this helper.
            /// </summary>
            private readonly TusrUserGroups tusrUserGroupsAll;
            private readonly TusrRights tusrRightsAll;
            private readonly TusrConnections tusrConnectionsAll;
            private readonly TidxGroups tidxGroupsAll;
            private readonly TidxTexts tidxTextsAll;
            /// <summary>
            /// Assigned only in the constructor; it stays null when either text group is missing.
            /// </summary>
            private Row<TidxGroupsColumns> rootUserGroupsTextGroup;

            /// <summary>
            /// Resolves the group row bound to a view node, and maps deleted or modified editor
            /// rows to their group row and node.
            /// </summary>
            private readonly DefinitionViewNodeHelper<Row<TusrUserGroupsColumns>> definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TusrUserGroupsColumns>>();
            /// <summary>
            /// Adds the bookkeeping columns and creates DataRows bound to a group.
            /// ModifyDefinitions reads the bound group back from each row's ModelDefinition column.
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TusrUserGroupsColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TusrUserGroupsColumns>>();
            /// <summary>
            /// Resource text used as the base for generated names. GetObjectDefaultName appends a
            /// counter to it, such as prefix + "1".
            /// </summary>
            private readonly string definitionDefaultPrefix;
            /// <summary>
            /// Picks the node type and the property-object type. It is read once in the
            /// constructor, so the helper keeps the mode it saw at construction.
            /// </summary>
            private readonly AuthorizationModes authorizationMode = AuthorizationModes.None;

            public GroupDefinitionHelper(SecuritySystemHelper systemHelper)
                : base(systemHelper)
            {
                this.securitySystemHelper = systemHelper;
                this.tusrUserGroupsAll =
                    this.securitySystemHelper.SecuritySystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TusrUserGroups>();
                this.tusrRightsAll =
                    this.securitySystemHelper.SecuritySystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TusrRights>();
                this.tusrConnectionsAll =
                    this.securitySystemHelper.SecuritySystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TusrConnections>();
                this.tidxGroupsAll =
                    this.securitySystemHelper.SecuritySystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxGroups>();
                this.tidxTextsAll =
                    this.securitySystemHelper.SecuritySystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxTexts>();

                // This may be null when the project has no matching text groups; CreateNewUserGroup
                // then leaves the new group's text in no text group.
                this.rootUserGroupsTextGroup = this.GetUserGropsRootTextGroup();
                // The same prefix is also given to the add-row service in GetEditorTable.
                this.definitionDefaultPrefix = this.securitySystemHelper.ResTexts.GetText("UserGroup.New");
                this.authorizationMode = this.securitySystemHelper.SecurityConfigurationHelper.AuthorizationMode;
            }

            /// <summary>
            /// Creates one node for every row in the table, with no events, and does not check the
            /// row state.
            /// </summary>
            internal override void Initialize(Node viewNode)
            {
                foreach (var definition in this.tusrUserGroupsAll.Rows)
                {
                    this.AddViewNode(viewNode, definition, false);
                }
            }

            /// <summary>
            /// Fills a new editor table with one DataRow per user group; CreateNewDataRow leaves
            /// out rows in the Deleted state. Plug-in flags and source-project data are added
            /// afterwards.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode)
            {
                EditorTable result = this.GetEditorTable(viewNode);

                if ((result != null) && (this.tusrUserGroupsAll != null))
                {
                    foreach (var row in this.tusrUserGroupsAll.Rows)
                    {
                        this.CreateNewDataRow(result, row);
                    }
                }

                this.securitySystemHelper.SecuritySystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, result, false);
                this.securitySystemHelper.SecuritySystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(result);

                return result;
            }

            /// <summary>
            /// Returns a one-row table when a group is bound to viewNode; otherwise result stays
            /// null, and that null is what gets passed on and returned.
            /// </summary>
            internal override EditorTable GetDefinition(Node viewNode)
            {
                EditorTable result = null;

                var definition = this.definitionViewNodeHelper.GetDefinition(viewNode);
                if (definition != null)
                {
                    result = this.GetEditorTable(viewNode);
                    this.CreateNewDataRow(result, definition);
                }

                this.securitySystemHelper.SecuritySystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, result, false);
                this.securitySystemHelper.SecuritySystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(result);

                return result;
            }

            /// <summary>
            /// For each row added in the view, this creates the group row and its text row, copies
            /// the row's values into them, and attaches a node while raising the added event.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                foreach (var dataRowInfo in editorTableHelper.AddedRows)
                {
                    // insert a new user group row.
                    var newUserGroup = this.CreateNewUserGroup(dataRowInfo.DataRow, dataRowInfo.Name);

                    // Fill data to new inserted user group.
                    this.WriteInObject(newUserGroup, dataRowInfo, null);
                    this.AddViewNode(viewNodeParent, newUserGroup, true);
                }
            }

            /// <summary>
            /// Builds a temporary editor table, disposed at the end of the using block, that holds
            /// one generated row. That row's defaults are copied into the new group.
            /// </summary>
            internal override Node AddDefinition(Node viewNodeParent, bool withEvent)
            {
                using (var editorTableView = this.GetEditorTable(viewNodeParent))
                {
                    if (editorTableView != null)
                    {
                        // Example: with prefix P and the existing names "p1" and "p2", the
                        // generated name is "P3".
                        var userGroupName = this.GetObjectDefaultName(viewNodeParent, this.definitionDefaultPrefix);

                        // insert a new user group row.
                        var newUserGroup = this.CreateNewUserGroup(
            this.definitionDataRowInfoHelper.AddNewDataRow(editorTableView, "Name", userGroupName),
                            userGroupName);

                        // The generated row is the only row in this fresh table, so it is
                        // AddedRows[0] below.
                        var editorTableHelper = new EditorTableHelper(editorTableView, "Name");

                        // Fill data to new inserted user group.
                        this.WriteInObject(newUserGroup, editorTableHelper.AddedRows[0], string.Empty);

                        return this.AddViewNode(viewNodeParent, newUserGroup, withEvent);
                    }
                }

                return null;
            }

            /// <summary>
            /// Maps the deleted editor rows to a dictionary from group row to node, then removes
            /// each group and its node while raising the before-delete event.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                var userGroupList = this.definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.DeletedRows);

                foreach (var userGroup in userGroupList.Keys)
                {
                    this.RemoveUserGroup(userGroupList[userGroup], userGroup, true);
                }
            }

            /// <summary>
            /// Returns false when no group is bound to the node; otherwise it returns the result of
            /// RemoveUserGroup, which is always true.
            /// </summary>
            internal override bool RemoveDefinition(Node viewNodeDelete, bool withEvent)
            {
                var userGroup = this.definitionViewNodeHelper.GetDefinition(viewNodeDelete);

                return (userGroup != null) && this.RemoveUserGroup(viewNodeDelete, userGroup, withEvent);
            }

            /// <summary>
            /// Builds the map from group row to node once, then updates each modified row. A group
            /// that has no node is still written, but no node is touched for it.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                var nodeDictionary = this.definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.ModifiedRows.ConvertAll((x) => x as DataRowInfo));

                // update all modified user groups
                foreach (var row in editorTableHelper.ModifiedRows)
                {
                    // A null row yields a null group, and the private ModifyDefinition then does
                    // nothing.
                    var tableEntry = (Row<TusrUserGroupsColumns>)row?.DataRow["ModelDefinition"];
                    this.ModifyDefinition(row, tableEntry, tableEntry != null && nodeDictionary.ContainsKey(tableEntry) ? nodeDictionary[tableEntry] : null);
                }
            }

            /// <summary>
            /// Single-row version of the update: finds the node bound to the group under
            /// viewNodeParent and then applies the same update.
            /// </summary>
            internal override void ModifyDefinition(Node viewNodeParent, DataRowInfoModified dataRowInfoModified)
            {
                var definition = (Row<TusrUserGroupsColumns>)dataRowInfoModified?.DataRow["ModelDefinition"];

                this.ModifyDefinition(
                    dataRowInfoModified,
                    definition,
                    this.definitionViewNodeHelper.FindViewNode(viewNodeParent, definition));
            }

            /// <summary>
            /// Creates an editor table and leaves it in BeginInit; callers that show the table call
            /// EndInit after filling it. Column default values act as fallbacks in WriteInObject.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                var editorTable = new EditorTable();
                editorTable.BeginInit();

                editorTable.Configuration = this.GetConfiguration(viewNode);
                editorTable.Functions =
                    EditFunctions.Add |
                    EditFunctions.Delete |
                    EditFunctions.Edit |
                    EditFunctions.DeleteStandardEntries;

                // Levels mode uses the level property object, and every other mode uses the rights
                // property object.
                editorTable.PropertyObjectTypeName =
                    (this.authorizationMode == AuthorizationModes.Levels) ? "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UserGroupLevelNode" : "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UserGroupRightNode";
                editorTable.Symbol = "UserGroup";
                editorTable.Caption = this.securitySystemHelper.ResTexts.GetText("UserGroups.Caption");
                editorTable.CaptionItems = this.securitySystemHelper.ResTexts.GetText("UserGroup.Caption");
                editorTable.CreateAddRowService(this.definitionDefaultPrefix, "Name");
                this.definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);

                // The default values given here are what WriteInObject stores when a row has no
                // value for that column.
                editorTable.Columns.Add("Name", string.Empty, true);
                editorTable.Columns.Add("Comment", string.Empty, false);
                editorTable.Columns.Add("AutoLogOffTime", 0, false);
                editorTable.Columns.Add("Deleted", false, false);
                editorTable.Columns.Add("InvalidateAfterFailedLogOns", 0, false);
                editorTable.Columns.Add("Level", 0, false);
                editorTable.Columns.Add("PermitDelete", true, false);
                editorTable.Columns.Add("RenewPassword", 0, false);

                // Holds the GroupToElementsConnections checklist that WriteRightsInDataRow builds
                // and WriteRightsInObject reads.
                editorTable.Columns.Add("Rights", typeof(GroupToElementsConnections));
                editorTable.Columns.Add("PlugInOptions", 0, false);
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));

                Global.CreateEditortableTextColumns(this.securitySystemHelper.SecuritySystem.ProjectEngine, editorTable);

                return editorTable;
            }

            /// <summary>
            /// Describes how the columns are shown. Checksum and Deleted are invisible entries,
            /// while ParamNames, Level and Rights are added as visible entries and then hidden.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                var result = new ConfigurationDictionary(this.securitySystemHelper.ResTexts);
                ConfigurationEntry configurationEntry = null;

                result.AddInvisibleConfigurationEntry("Checksum");
                result.AddInvisibleConfigurationEntry("Deleted");

                configurationEntry = result.AddVisibleConfigurationEntry("ParamNames", FieldType.FieldTypeHeaderArray, "UserGroup.Parameter.ParamNames");
                configurationEntry.Visible = false;

                configurationEntry = result.AddVisibleConfigurationEntry("Name", FieldType.FieldTypeHeaderArray, "UserGroup.Parameter.Name");
                // The Name column is frozen, and both Name and Comment get the invalid-input set
                // for user groups under this node type.
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(
                    InvalidInputs.InvalidInputFileType.InvalidInputCHK,
                    SystemTypes.SECURITY_USER_GROUPS,
                    viewNode.NodeType,
                    false,
                    configurationEntry.ClipboardName);

                result.AddVisibleConfigurationEntry("AutoLogOffTime", FieldType.FieldTypeHeader, "UserGroup.Parameter.AutoLogOffTime");

                configurationEntry = result.AddVisibleConfigurationEntry("Comment", FieldType.FieldTypeHeaderArray, "UserGroup.Parameter.Comment");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(
                    InvalidInputs.InvalidInputFileType.InvalidInputCHK,
                    SystemTypes.SECURITY_USER_GROUPS,
                    viewNode.NodeType,
                    false,
                    configurationEntry.ClipboardName);

                result.AddVisibleConfigurationEntry("InvalidateAfterFailedLogOns", FieldType.FieldTypeHeader, "UserGroup.Parameter.InvalidateAfterFailedLogOns");

                configurationEntry = result.AddVisibleConfigurationEntry("Level", FieldType.FieldTypeHeader, "UserGroup.Parameter.Level");
                configurationEntry.Visible = false;

                result.AddVisibleConfigurationEntry("PermitDelete", FieldType.FieldTypeHeaderBit, "UserGroup.Parameter.PermitDelete");
                result.AddVisibleConfigurationEntry("RenewPassword", FieldType.FieldTypeHeader, "UserGroup.Parameter.RenewPassword");
                configurationEntry = result.AddVisibleConfigurationEntry("Rights", FieldType.FieldTypeHeaderArray, "UserGroup.Parameter.Rights");
                configurationEntry.Visible = false;

                return result;
            }

            /// <summary>
            /// Attaches a new node to SystemRoot. Initialize and the outer CreateNewViewNode pass
            /// false, while AddDefinitions passes true so that OnAfterNodeAdded is raised.
            /// </summary>
            internal override Node AddViewNode(Node viewNodeParent, Row<TusrUserGroupsColumns> userGroup, bool withEvent)
            {
                // Insert a new ViewNode into SystemTree.
                var newViewNode = this.CreateNewViewNode(viewNodeParent, userGroup);
                this.securitySystemHelper.SecuritySystem.SystemRoot.AddSubNode(newViewNode);

                if (withEvent)
                {
                    this.securitySystemHelper.SecuritySystem.OnAfterNodeAdded(new NodeEventArgs(newViewNode.SystemType, newViewNode.Key));
                }

                return newViewNode;
            }

            /// <summary>
            /// Builds the node for a group. The node's key comes from the group ID, its name from
            /// the group name, and its parent key from viewNodeParent.
            /// </summary>
            internal override Node CreateNewViewNode(Node viewNodeParent, Row<TusrUserGroupsColumns> userGroup)
            {
                // Example: a group with ID 7 gets the node key "UserGroup7", even though the
                // variable is named parentKey.
                var parentKey = "UserGroup" + ((int)userGroup[TusrUserGroupsColumns.ID]).ToString();
                string newKey = (string)userGroup[TusrUserGroupsColumns.Name];
                // A PlugInOptions value that is null or DBNull is treated as 0 before it is handed
                // to the plug-in flags.
                int nodeID = (userGroup[TusrUserGroupsColumns.PlugInOptions] == null || userGroup[TusrUserGroupsColumns.PlugInOptions] == DBNull.Value) ? 0 : (int)userGroup[TusrUserGroupsColumns.PlugInOptions];
                var symbol = "UserGroup";
                EditFunctions editFunctions =
                    EditFunctions.Add |
                    EditFunctions.Delete |
                    EditFunctions.Edit |
                    EditFunctions.DeleteStandardEntries;

                var viewNode = this.CreateUserGroupNode(newKey, parentKey, viewNodeParent.Key, symbol, editFunctions);
                // Binds the node to its group row; ModifyDefinition later updates the Name
                // parameter when the group is renamed.
                viewNode.DBParameters.Add("ModelDefinition", new DBParameter(userGroup));
                viewNode.DBParameters.Add("Name", new DBParameter(newKey));

                //* PlugIn *//
                this.securitySystemHelper.SecuritySystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(viewNode, nodeID);

                return viewNode;
            }

            /// <summary>
            /// Skips groups in the Deleted state, so removed groups never appear in the editor
            /// table.
            /// </summary>
            internal override void CreateNewDataRow(EditorTable editorTable, Row<TusrUserGroupsColumns> userGroup)
            {
                if (userGroup.State != RowState.Deleted)
                {
                    var dataRow = this.definitionDataRowInfoHelper.NewDataRow(editorTable, userGroup);

                    this.WriteInDataRow(userGroup, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }

            /// <summary>
            /// Does nothing if either argument is null. Otherwise it copies each field, then the
            /// rights checklist, then the text data from the group's linked text row.
            /// </summary>
            internal override void WriteInDataRow(Row<TusrUserGroupsColumns> userGroup, DataRow dataRow)
            {
                if ((userGroup != null) && (dataRow != null))
                {
                    dataRow["Name"] = userGroup[TusrUserGroupsColumns.Name];
                    dataRow["AutoLogOffTime"] = userGroup[TusrUserGroupsColumns.AutoLogOffTime];
                    dataRow["Comment"] = userGroup[TusrUserGroupsColumns.Comment];
                    dataRow["Deleted"] = userGroup[TusrUserGroupsColumns.Deleted];
                    dataRow["InvalidateAfterFailedLogOns"] = userGroup[TusrUserGroupsColumns.InvalidateAfterFailedLogOns];
                    dataRow["Level"] = userGroup[TusrUserGroupsColumns.Level];
                    dataRow["PermitDelete"] = userGroup[TusrUserGroupsColumns.PermitDelete];
                    dataRow["RenewPassword"] = userGroup[TusrUserGroupsColumns.RenewPassword];
                    this.WriteRightsInDataRow(userGroup, dataRow);
                    dataRow["PlugInOptions"] = userGroup[TusrUserGroupsColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = userGroup[TusrUserGroupsColumns.PlugInSourceProjectID];
                    Global.SetTextInfosToDataRow(this.securitySystemHelper.SecuritySystem.ProjectEngine, Global.GetText(userGroup.ParentRows), dataRow);
                }
            }

            /// <summary>
            /// Copies an editor row back into the group row. Missing values fall back to the column
            /// defaults that GetEditorTable set.
            /// </summary>
            internal override void WriteInObject(Row<TusrUserGroupsColumns> userGroup, DataRowInfo dataRowInfo, object dummyName)
            {
                var textGroup = Global.GetText(userGroup.ParentRows);

                // The name is written only when it changed, and a rename is also carried over to
                // the linked text row when one exists.
                if ((string)userGroup[TusrUserGroupsColumns.Name] != (string)dataRowInfo.GetValue("Name", string.Empty))
                {
                    userGroup[TusrUserGroupsColumns.Name] = dataRowInfo.GetValue("Name", string.Empty);
                    if (textGroup != null)
                    {
                        textGroup[TidxTextsColumns.Name] = userGroup[TusrUserGroupsColumns.Name];
                    }
                }

                userGroup[TusrUserGroupsColumns.AutoLogOffTime] = dataRowInfo.GetValue("AutoLogOffTime", dataRowInfo.DataRow.Table.Columns["AutoLogOffTime"].DefaultValue);
                userGroup[TusrUserGroupsColumns.Comment] = dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
                userGroup[TusrUserGroupsColumns.Deleted] = dataRowInfo.GetValue("Deleted", dataRowInfo.DataRow.Table.Columns["Deleted"].DefaultValue);
                userGroup[TusrUserGroupsColumns.InvalidateAfterFailedLogOns] = dataRowInfo.GetValue("InvalidateAfterFailedLogOns", dataRowInfo.DataRow.Table.Columns["InvalidateAfterFailedLogOns"].DefaultValue);
                userGroup[TusrUserGroupsColumns.Level] = dataRowInfo.GetValue("Level", dataRowInfo.DataRow.Table.Columns["Level"].DefaultValue);
                userGroup[TusrUserGroupsColumns.PermitDelete] = dataRowInfo.GetValue("PermitDelete", dataRowInfo.DataRow.Table.Columns["PermitDelete"].DefaultValue);
                userGroup[TusrUserGroupsColumns.RenewPassword] = dataRowInfo.GetValue("RenewPassword", dataRowInfo.DataRow.Table.Columns["RenewPassword"].DefaultValue);
                this.WriteRightsInObject(userGroup, dataRowInfo);
                userGroup[TusrUserGroupsColumns.PlugInOptions] = dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                // The source-project ID is derived from the row by the project engine rather than
                // read from a plain column.
                userGroup[TusrUserGroupsColumns.PlugInSourceProjectID] = this.securitySystemHelper.SecuritySystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
                Global.SetTextInfosToDefinition(this.securitySystemHelper.SecuritySystem.ProjectEngine, dataRowInfo, textGroup);
            }

            /// <summary>
            /// Names are compared in lower case, so "P1" counts as taken when "p1" exists. The
            /// names come from the whole table, not just from under viewNodeParent.
            /// </summary>
            internal override string GetObjectDefaultName(Node viewNodeParent, string defaultPrefix)
            {
                var userGroups = this.GetExistingUserGroupNames(viewNodeParent);
                string result;

                var count = 1;
                do
                {
                    // Post-increment, so the first name tried ends in 1, and each further try
                    // moves the counter up by one.
                    result = defaultPrefix + count++;
                }
                while (userGroups.Contains(result.ToLowerInvariant()));

                return result;
            }

            /// <summary>
            /// Inserts a group row with the given name and PlugInOptions set to 0, plus a text row
            /// with the same name linked to it, and then binds the group to the editor DataRow.
            /// </summary>
            private Row<TusrUserGroupsColumns> CreateNewUserGroup(DataRow dataRow, string name)
            {
                // insert a new userGroups table row.
                var result = this.tusrUserGroupsAll.NewRow();
                result[TusrUserGroupsColumns.Name] = name;
                result[TusrUserGroupsColumns.PlugInOptions] = 0;
                this.tusrUserGroupsAll.AddRow(result, false);

                // insert a new TidxTexts table row.
                var tidxTextsRow = this.tidxTextsAll.NewRow();
                tidxTextsRow[TidxTextsColumns.Name] = name;
                this.tidxTextsAll.AddRow(tidxTextsRow, false);
                // Links the new text row to the new group row through the first relationship
                // between the two tables.
                tidxTextsRow.Table.SetRelationShipToFirstMatch<TusrUserGroupsColumns>(tidxTextsRow, result);

                // Hangs the new text under the user group text group so it appears with the other
                // group names; without that group the text stays in no group.
                this.rootUserGroupsTextGroup?.Table.SetRelationShipToFirstMatch<TidxTextsColumns>(this.rootUserGroupsTextGroup, tidxTextsRow);

                // Records the group on the editor row, so later reads of its ModelDefinition find
                // this group.
                this.definitionDataRowInfoHelper.SetDefinition(dataRow, result);

                return result;
            }

            /// <summary>
            /// Builds one checklist entry per row of the rights table. An entry is marked connected
            /// when a non-deleted connection row matches this group's ID and that right's ID.
            /// </summary>
            private void WriteRightsInDataRow(Row<TusrUserGroupsColumns> userGroup, DataRow dataRow)
            {
                var connections = new GroupToElementsConnections();

                foreach (var row in this.tusrRightsAll.Rows)
                {
                    var existingUserGroupRight = this.tusrConnectionsAll.Rows.Where(x => x.State != RowState.Deleted)
                                                                             .FirstOrDefault(x => (int)x[TusrConnectionsColumns.UserGroupID] == (int)userGroup[TusrUserGroupsColumns.ID] &&
                                                                                                  (int)x[TusrConnectionsColumns.RightID] == (int)row[TusrRightsColumns.ID]);

                    connections.AddConnection(
                        row[TusrRightsColumns.Name].ToString(),
                        (int)row[TusrRightsColumns.ID],
                        existingUserGroupRight != null);
                }

                dataRow["Rights"] = connections;
            }

            /// <summary>
            /// Brings the connection rows in line with the checklist. A checked right with no
            /// connection gets a new connection row, an unchecked right that has one loses it, and
            /// entries whose right ID is not found are skipped.
            /// </summary>
            private void WriteRightsInObject(Row<TusrUserGroupsColumns> userGroup, DataRowInfo dataRowInfo)
            {
                // When the value is not a GroupToElementsConnections, the cast gives null and no
                // connection changes.
                var connections = dataRowInfo.GetValue("Rights", dataRowInfo.DataRow.Table.Columns["Rights"].DefaultValue) as GroupToElementsConnections;
                if (connections != null)
                {
                    foreach (var item in connections)
                    {
                        var availableRight = (GroupToElementConnection)item;
                        var right = this.tusrRightsAll.Rows.FirstOrDefault(r => (int)r[TusrRightsColumns.ID] == availableRight.ID);
                        // Deleted rows are left out, so a right that is checked again after a
                        // delete gets a new connection row instead of restoring the old one.
                        var usrConection = this.tusrConnectionsAll.Rows.Where(x => x.State != RowState.Deleted)
                                                                       .FirstOrDefault(r => (int)r[TusrConnectionsColumns.RightID] == availableRight.ID &&
                                                                                       (int)r[TusrConnectionsColumns.UserGroupID] == (int)userGroup[TusrUserGroupsColumns.ID]);

                        if (right != null)
                        {
                            if (availableRight.Connected)
                            {
                                if (usrConection == null)
                                {
                                    // insert a new usrConnections table row.
                                    var newUsrConections = this.tusrConnectionsAll.NewRow();

                                    // The new row gets its group and right links from the two
                                    // relationship calls that follow, not from values set
                                    // directly.
                                    this.tusrConnectionsAll.AddRow(newUsrConections, false);
                                    userGroup.Table.SetRelationShipToFirstMatch<TusrConnectionsColumns>(userGroup, newUsrConections);
                                    right.Table.SetRelationShipToFirstMatch<TusrConnectionsColumns>(right, newUsrConections);
                                }
                            }
                            else
                            {
                                if (usrConection != null)
                                {
                                    // The call returns once the row is gone; an exception
                                    // reaches this caller.
                                    this.DeleteUsrConnection(usrConection);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Blocks on the asynchronous delete, so the row is gone before the next checklist
            /// entry is looked up.
            /// </summary>
            private void DeleteUsrConnection(Row<TusrConnectionsColumns> usrConnection)
            {
                this.tusrConnectionsAll.DeleteRowAsync(usrConnection).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Writes the editor row into the group read from its ModelDefinition column, then
            /// updates the node's text, its Name parameter and its plug-in flags, and raises the
            /// updated event.
            /// </summary>
            private void ModifyDefinition(DataRowInfoModified dataRowInfoModified, Row<TusrUserGroupsColumns> userGroup, Node nodeUpdated)
            {
                if (userGroup != null)
                {
                    // update the user group with new data.
                    this.WriteInObject((Row<TusrUserGroupsColumns>)dataRowInfoModified.DataRow["ModelDefinition"], dataRowInfoModified, null);

                    if (nodeUpdated != null)
                    {
                        // update ViewNode with new ObjectName.
                        nodeUpdated.Text = (string)userGroup[TusrUserGroupsColumns.Name];
                        nodeUpdated.DBParameters["Name"].Value = (string)userGroup[TusrUserGroupsColumns.Name];

                        //* PlugIn *//
                        this.securitySystemHelper.SecuritySystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(nodeUpdated, dataRowInfoModified.DataRow);

                        // Trigger AfterNodeUpdated event
                        this.securitySystemHelper.SecuritySystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.SECURITY_USER_GROUPS, nodeUpdated.Key));
                    }
                }
            }

            /// <summary>
            /// Collects the lower-cased names of every row in the table, whatever its parent and
            /// state.
            /// </summary>
            private List<string> GetExistingUserGroupNames(Node viewNodeParent)
            {
                var result = new List<string>();

                foreach (var row in this.tusrUserGroupsAll.Rows.ToList())
                {
                    result.Add(row[TusrUserGroupsColumns.Name].ToString().ToLowerInvariant());
                }

                return result;
            }

            /// <summary>
            /// Node type depends on the mode, UserGroup for Levels and UserGroupRights otherwise.
            /// Callers pass the group name, then the "UserGroupN" key, then the parent key.
            /// </summary>
            private Node CreateUserGroupNode(string name, string key, string parentKey, string symbol, EditFunctions functions)
            {
                return new Node(this.securitySystemHelper.SecuritySystem.SystemType,
                                            (this.authorizationMode == AuthorizationModes.Levels) ? NodeTypes.UserGroup : NodeTypes.UserGroupRights,
                                             name,
                                             key,
                                             parentKey)
                {
                    Symbol = symbol,
                    Functions = functions
                };
            }

            /// <summary>
            /// Deletes the row first, then raises OnBeforeNodeDeleted when asked, and only then
            /// removes the node, so listeners see the node while the row is already gone.
            /// </summary>
            private bool RemoveUserGroup(Node viewNodeDelete, Row<TusrUserGroupsColumns> userGroupDelete, bool withEvent)
            {
                this.DeleteUserGroup(userGroupDelete);

                if (withEvent)
                {
                    this.securitySystemHelper.SecuritySystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.SECURITY_USER_GROUPS, viewNodeDelete.Key));
                }
                this.securitySystemHelper.SecuritySystem.SystemRoot.RemoveSubNode(viewNodeDelete);

                return true;
            }

            /// <summary>
            /// Blocks on the asynchronous delete, so the row is gone before the node is removed.
            /// </summary>
            private void DeleteUserGroup(Row<TusrUserGroupsColumns> userGroupToDelete)
            {
                this.tusrUserGroupsAll.DeleteRowAsync(userGroupToDelete).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Two-step lookup: first the top-level group of type -4 with ParentID 0, then its
            /// child of type -40. Returns null when either one is missing.
            /// </summary>
            private Row<TidxGroupsColumns> GetUserGropsRootTextGroup()
            {
                var securitySystemTextGroup = this.tidxGroupsAll.Rows.FirstOrDefault(x => (int)x[TidxGroupsColumns.Type] == SecuritySystemTextGroupType &&
                                                                                         (int)x[TidxGroupsColumns.ParentID] == 0);
                if (securitySystemTextGroup != null)
                {
                    var securitySystemTextGroupTypeID = (int)securitySystemTextGroup[TidxGroupsColumns.ID];
                    var userGroupTextGroup = this.tidxGroupsAll.Rows.FirstOrDefault(x => (int)x[TidxGroupsColumns.Type] == UserGroupTextGroupType &&
                                                                                         (int)x[TidxGroupsColumns.ParentID] == securitySystemTextGroupTypeID);
                    if (userGroupTextGroup != null)
                    {
                        return userGroupTextGroup;
                    }
                }

                return null;
            }
        } // GroupDefinitionHelper
        #endregion nestedTypes
    }
}
