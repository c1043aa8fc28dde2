/*
 * Lets a user view and edit the rights of a security system as rows of an editor table, and writes
 * the edits back to the project's rights, user-group connection and text tables. GetItemsForView
 * has the nested ItemDefinitionHelper build one data row per non-deleted right, with name,
 * comment, per-group connection flags, plug-in data and text infos. SetItemsFromView applies the
 * user's changes in a fixed order: plug-in flags first, then removals, additions and
 * modifications. A right's group membership is kept as TusrConnections rows that tie it to a user
 * group. Each new right also gets a text row, placed under a rights text group when one is found.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Security.Helper.Right
{
    /// <summary>
    /// Hands all table building and writing to one ItemDefinitionHelper created in the constructor.
    /// </summary>
    internal class RightHelper : ItemsHelper<SecuritySystemHelper>
    {
        #region constructors and destructors

        public RightHelper(SecuritySystemHelper systemHelper)
            : base(systemHelper)
        {
            securitySystemHelper = systemHelper;
            // The definition helper caches the tables and the rights text group once, when this
            // helper is built.
            definitionHelper = new ItemDefinitionHelper(securitySystemHelper);
        }

        #endregion

        #region methods

        /// <summary>
        /// Returns the table with its loaded rows accepted as unchanged, so that later only the
        /// user's edits show up as added, deleted or modified. A null from the definition helper is
        /// passed on as null.
        /// </summary>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            var editorTable = definitionHelper.GetDefinitions(viewNode);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                // AcceptChanges runs before EndInit, which closes the BeginInit started in
                // GetEditorTable.
                editorTable.AcceptChanges();
                editorTable.EndInit();
                return editorTable;
            }
            return null;
        }

        /// <summary>
        /// Removal runs before addition and modification, and each deletion completes synchronously
        /// before the next step. The final AcceptChanges makes the saved state the baseline for the
        /// next round of edits.
        /// </summary>
        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            securitySystemHelper.SecuritySystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            // The row tracker is built with the "Name" column, the same column the add-row service
            // uses.
            var editorTableHelper = new EditorTableHelper(editorTable, "Name");
            definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
            editorTable.AcceptChanges();
        }
        #endregion

        #region Fields

        private readonly SecuritySystemHelper securitySystemHelper;
        private readonly ItemDefinitionHelper definitionHelper;
        #endregion

        #region Nested Classes
        /// <summary>
        /// Maps between TusrRights model rows and editor data rows. Rows are linked through
        /// definitionDataRowInfoHelper, so an added, deleted or modified data row can be traced
        /// back to its model row.
        /// </summary>
        private class ItemDefinitionHelper : ItemDefinitionHelper<SecuritySystemHelper, Row<TusrRightsColumns>>
        {
            #region constructors and destructors
            public ItemDefinitionHelper(SecuritySystemHelper systemHelper)
                : base(systemHelper)
            {
                securitySystemHelper = systemHelper;
                // Only the table objects are cached; their rows are read again on each call, so
                // later row changes are seen.
                tusrUserGroupsAll = securitySystemHelper.SecuritySystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TusrUserGroups>();
                tusrRightsAll = securitySystemHelper.SecuritySystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable <TusrRights>();
                tusrConnectionsAll = securitySystemHelper.SecuritySystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable <TusrConnections>();
                tidxGroupsAll = securitySystemHelper.SecuritySystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxGroups>();
                tidxTextsAll = securitySystemHelper.SecuritySystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxTexts>();
                // Looked up only here, so a rights text group created after construction is not
                // used by this instance.
                rootRightsTextGroup = GetRightsRootTextGroup();
            }
            #endregion
            /// <summary>
            /// When the rights table is missing, the editor table stays without rows, but the
            /// plug-in flags and source-project data are still added to it.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode)
            {
                var editorTable = GetEditorTable(viewNode);
                if (editorTable != null && tusrRightsAll != null)
                {
                    foreach (var right in tusrRightsAll.Rows)
                    {
                        CreateNewDataRow(viewNode, editorTable, right);
                    }
                }
                securitySystemHelper.SecuritySystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, true);
                securitySystemHelper.SecuritySystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
                return editorTable;
            }

            #region methods
            /// <summary>
            /// For each added row, CreateNewRight makes the model row and its text and registers
            /// the link. WriteInModelDefinition then fills in the remaining fields from the same
            /// row info.
            /// </summary>
            internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (var addedDataRowInfo in editorTableHelper.AddedRows)
                {
                    WriteInModelDefinition(viewNode, CreateNewRight(viewNode, addedDataRowInfo), addedDataRowInfo);
                }
            }

            /// <summary>
            /// All model rows are collected first and only then deleted, so the lookups do not run
            /// while deletions are changing the table.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                var rightsToDelete = new List<Row<TusrRightsColumns>>();
                foreach (var deletedDataRowInfo in editorTableHelper.DeletedRows)
                {
                    rightsToDelete.Add(definitionDataRowInfoHelper.GetDefinition(deletedDataRowInfo));
                }
                DeleteRights(rightsToDelete);
            }
            /// <summary>
            /// Each modified data row is mapped back to its existing model row through the link set
            /// when the row was loaded or added.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (var modifiedDataRowInfo in editorTableHelper.ModifiedRows)
                {
                    WriteInModelDefinition(viewNode, definitionDataRowInfoHelper.GetDefinition(modifiedDataRowInfo), modifiedDataRowInfo);
                }
            }

            /// <summary>
            /// Opens initialization with BeginInit. It is closed by EndInit in GetItemsForView,
            /// after the rows have been filled and accepted.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                var editorTable = new EditorTable();
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.Functions = (EditFunctions.Add|EditFunctions.Remove|EditFunctions.Modify|EditFunctions.ShowInEditor);
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RightsDataRowObject";
                editorTable.Symbol = "UserRight";
                editorTable.Caption = securitySystemHelper.ResTexts.GetText("Rights.Caption");
                editorTable.CaptionItems = securitySystemHelper.ResTexts.GetText("Right.Caption");
                editorTable.CreateAddRowService(securitySystemHelper.ResTexts.GetText("Right.New"), "Name");

                // The helper's required columns are added before the named columns, so they come
                // first in the table.
                definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);
                editorTable.Columns.Add<string>("Name", string.Empty, true);
                editorTable.Columns.Add<string>("Comment", string.Empty, false);
                editorTable.Columns.Add<int>("Checksum", 0, false);
                editorTable.Columns.Add<bool>("Deleted", false, false);
                editorTable.Columns.Add("Groups", typeof(GroupToElementsConnections));
                editorTable.Columns.Add<int>("PlugInOptions", 0, false);
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));
                Global.CreateEditortableTextColumns(securitySystemHelper.SecuritySystem.ProjectEngine, editorTable);

                return editorTable;
            }

            /// <summary>
            /// Checksum and Deleted are hidden entries. ParamNames and Groups are hidden by setting
            /// Visible to false after they are added. Name is frozen at column index 1. Name and
            /// Comment get their invalid-input rules from the security file for the view's system
            /// and node type.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                var configuration = new ConfigurationDictionary(securitySystemHelper.ResTexts);

                configuration.AddInvisibleConfigurationEntry("Checksum");
                configuration.AddInvisibleConfigurationEntry("Deleted");
                var configurationEntry = configuration.AddVisibleConfigurationEntry("ParamNames", FieldType.FtString, "Right.Column.ParamNames");
                configurationEntry.Visible = false;
                configurationEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.FtString, "Right.Column.Name");
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.SecurityFile, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName, -1);
                configurationEntry = configuration.AddVisibleConfigurationEntry("Comment", FieldType.FtString, "Right.Column.Comment");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.SecurityFile, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName, -1);
                configurationEntry = configuration.AddInvisibleConfigurationEntry("Groups", "Right.Column.UserGroups");
                configurationEntry.Visible = false;

                return configuration;
            }

            /// <summary>
            /// Rights in deleted state are skipped, so removed rights never appear in the editor.
            /// </summary>
            internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable, Row<TusrRightsColumns> right)
            {
                if (right.State != RowState.Deleted)
                {
                    var dataRow = definitionDataRowInfoHelper.NewDataRow(editorTable, right);
                    WriteInDataRow(viewNode, right, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }

            /// <summary>
            /// Does nothing when either argument is null. Text infos come from the right's
            /// TidxTexts parent row, found by Global.GetText.
            /// </summary>
            internal override void WriteInDataRow(Node viewNode, Row<TusrRightsColumns> right, DataRow dataRow)
            {
                if (right != null && dataRow != null)
                {
                    dataRow["Name"] = right[TusrRightsColumns.Name];
                    dataRow["Comment"] = right[TusrRightsColumns.Comment];
                    WriteGroupsInDataRow(right, dataRow);
                    dataRow["PlugInOptions"] = right[TusrRightsColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = right[TusrRightsColumns.PlugInSourceProjectID];
                    Global.SetTextInfosToDataRow(securitySystemHelper.SecuritySystem.ProjectEngine, Global.GetText(right.ParentRows), dataRow);
                }
            }

            /// <summary>
            /// Name is written only when it differs from the data row's value, and only then is the
            /// text row's Name updated to match. Example: a right renamed from "Read" to "Write"
            /// gets "Write" in both rows, while an unchanged name leaves the text row alone.
            /// Comment and PlugInOptions fall back to their column defaults when the row info has
            /// no value.
            /// </summary>
            internal override void WriteInModelDefinition(Node viewNode, Row<TusrRightsColumns> right, DataRowInfo dataRowInfo)
            {
                var textRow = Global.GetText(right.ParentRows);

                if ((string)right[TusrRightsColumns.Name] != (string)dataRowInfo.GetValue("Name", string.Empty))
                {
                    right[TusrRightsColumns.Name] = dataRowInfo.GetValue("Name", string.Empty);
                    if (textRow != null)
                    {
                        textRow[TidxTextsColumns.Name] = right[TusrRightsColumns.Name];
                    }
                }
                // Group connections use the right's existing ID, so they are written while the
                // right row is in place.
                WriteGroupsInObject(right, dataRowInfo);
                right[TusrRightsColumns.Comment] = dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
                right[TusrRightsColumns.PlugInOptions] = dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                // PlugInOptions is copied to the text row only when the right has one.
                if (textRow != null)
                {
                    textRow[TidxTextsColumns.PlugInOptions] = right[TusrRightsColumns.PlugInOptions];
                }
                right[TusrRightsColumns.PlugInSourceProjectID] = securitySystemHelper.SecuritySystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);

                Global.SetTextInfosToDefinition(securitySystemHelper.SecuritySystem.ProjectEngine, dataRowInfo, textRow);
            }

            /// <summary>
            /// Adds one entry for every user group, flagged as connected only when a non-deleted
            /// connection row joins that group and this right. Example: groups 1 and 2 with one
            /// live connection (group 1, this right) give the entries (1, connected) and (2, not
            /// connected). The connection table is scanned once per group.
            /// </summary>
            private void WriteGroupsInDataRow(Row<TusrRightsColumns> right, DataRow dataRow)
            {
                var groups = new GroupToElementsConnections();
                foreach (var row in tusrUserGroupsAll.Rows)
                {
                    // Deleted connection rows are skipped, so a right whose connection was removed
                    // shows as not connected.
                    var connection = tusrConnectionsAll.Rows.Where(x => x.State != RowState.Deleted).FirstOrDefault(x => (int)x[TusrConnectionsColumns.UserGroupID] == (int)row[TusrUserGroupsColumns.ID]
                        && (int)x[TusrConnectionsColumns.RightID] == (int)right[TusrRightsColumns.ID]);
                    groups.AddConnection(row[TusrUserGroupsColumns.Name].ToString(), (int)row[TusrUserGroupsColumns.ID], connection != null);
                }
                dataRow["Groups"] = groups;
            }

            /// <summary>
            /// Brings the connection table in line with the flags the user set. It creates a row
            /// for a connected group that has no live row, and deletes the live row of a group that
            /// was unchecked. Entries whose ID matches no user group are ignored, and a Groups
            /// value that is not a GroupToElementsConnections changes nothing.
            /// </summary>
            private void WriteGroupsInObject(Row<TusrRightsColumns> right, DataRowInfo dataRowInfo)
            {
                var groups = dataRowInfo.GetValue("Groups", dataRowInfo.DataRow.Table.Columns["Groups"].DefaultValue) as GroupToElementsConnections;
                if (groups != null)
                {
                    foreach (GroupToElementConnection groupConnection in groups)
                    {
                        var tusrUserGroup = tusrUserGroupsAll.Rows.FirstOrDefault((Row<TusrUserGroupsColumns> r) => { return (int)r[TusrUserGroupsColumns.ID] == groupConnection.ID; });
                        var tusrConnection = tusrConnectionsAll.Rows.Where(x => x.State != RowState.Deleted).FirstOrDefault((Row<TusrConnectionsColumns> x) => { return (int)x[TusrConnectionsColumns.UserGroupID] == groupConnection.ID && (int)x[TusrConnectionsColumns.RightID] == (int)right[TusrRightsColumns.ID]; });

                        if (tusrUserGroup != null)
                        {
                            if (groupConnection.Connected)
                            {
                                // A connection that exists only in deleted state is left out
                                // by the lookup above, so a new row is created instead of
                                // reviving the old one.
                                if (tusrConnection == null)
                                {
                                    // The row is added first. SetRelationShipToFirstMatch is then
                                    // called on the rights table and on the user-groups table to
                                    // tie it to both parents.
                                    var newConnection = tusrConnectionsAll.NewRow();
                                    tusrConnectionsAll.AddRow(newConnection, false);
                                    right.Table.SetRelationShipToFirstMatch(right, newConnection);
                                    tusrUserGroup.Table.SetRelationShipToFirstMatch(tusrUserGroup, newConnection);
                                }
                            }
                            else
                            {
                                // An unchecked group with no live connection row needs no change.
                                if (tusrConnection != null)
                                {
                                    DeleteUsrConnection(tusrConnection);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// The caller continues once the deletion has finished, and an exception thrown here
            /// reaches the caller.
            /// </summary>
            private void DeleteUsrConnection(Row<TusrConnectionsColumns> usrConnection)
            {
                tusrConnectionsAll.DeleteRowAsync(usrConnection).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Starts the new right with PlugInOptions 0 and the row info's name, before
            /// WriteInModelDefinition sets the edited values. SetDefinition registers the link, so
            /// a later GetDefinition on the same row info returns this row.
            /// </summary>
            private Row<TusrRightsColumns> CreateNewRight(Node viewNode, DataRowInfo dataRowInfo)
            {
                var newRight = tusrRightsAll.NewRow();
                newRight[TusrRightsColumns.PlugInOptions] = 0;
                newRight[TusrRightsColumns.Name] = dataRowInfo.Name;
                tusrRightsAll.AddRow(newRight, false);

                // Checked after AddRow. A TidxTexts parent already present is kept, and no second
                // text row is made.
                if (!(newRight.ParentRows.FirstOrDefault(r => r is Row<TidxTextsColumns>) is Row<TidxTextsColumns>))
                {
                    var text = tidxTextsAll.NewRow();
                    // Default values are set before the name, so the name is not replaced by a
                    // default.
                    Global.SetTextDefaultValues(text);
                    text[TidxTextsColumns.Name] = dataRowInfo.Name;
                    tidxTextsAll.AddRow(text, false);
                    // Makes the text row a parent of the right; GetText later finds it through the
                    // right's ParentRows.
                    text.Table.SetRelationShipToFirstMatch(text, newRight);
                    // The new text is placed under the rights text group found at construction;
                    // without that group it stays in no group.
                    rootRightsTextGroup?.Table.SetRelationShipToFirstMatch(rootRightsTextGroup, text);
                }

                definitionDataRowInfoHelper.SetDefinition(dataRowInfo, newRight);
                return newRight;
            }

            /// <summary>
            /// Deletions run in list order, and SetItemsFromView goes on to add and modify rows
            /// after they have finished.
            /// </summary>
            private void DeleteRights(List<Row<TusrRightsColumns>> rightsToDelete)
            {
                foreach (var tusrRight in rightsToDelete)
                {
                    // Each deletion is awaited before the next one starts.
                    tusrRightsAll.DeleteRowAsync(tusrRight).GetAwaiter().GetResult();
                }
            }

            /// <summary>
            /// Searches in two steps: first the top-level group (ParentID 0) of type
            /// SecuritySystemTextGroupType, then a child of that group with type
            /// RightTextGroupType. Example: a group with ID 12, that type and ParentID 0, plus a
            /// group of the rights type with ParentID 12, yields the latter. The result is null
            /// when either step finds nothing; when several groups match, the first in row order
            /// wins.
            /// </summary>
            private Row<TidxGroupsColumns> GetRightsRootTextGroup()
            {
                var securitySystemTextGroup = tidxGroupsAll.Rows.FirstOrDefault(x => (int)x[TidxGroupsColumns.Type] == SecuritySystemTextGroupType && (int)x[TidxGroupsColumns.ParentID] == 0);
                if (securitySystemTextGroup != null)
                {
                    var securitySystemTextGroupTypeID = (int)securitySystemTextGroup[TidxGroupsColumns.ID];
                    var rootTextGroup = tidxGroupsAll.Rows.FirstOrDefault(x => (int)x[TidxGroupsColumns.Type] == RightTextGroupType && (int)x[TidxGroupsColumns.ParentID] == securitySystemTextGroupTypeID);
                    if (rootTextGroup != null)
                    {
                        return rootTextGroup;
                    }
                }
                return null;
            }

            #endregion
            #region Fields

            /// <summary>
            /// Type codes compared against TidxGroupsColumns.Type in GetRightsRootTextGroup.
            /// </summary>
            private const int SecuritySystemTextGroupType = -4;
            private const int RightTextGroupType = -41;
            private readonly SecuritySystemHelper securitySystemHelper;
            private readonly TusrUserGroups tusrUserGroupsAll;
            private readonly TusrRights tusrRightsAll;
            private readonly TusrConnections tusrConnectionsAll;
            private readonly TidxGroups tidxGroupsAll;
            private readonly TidxTexts tidxTextsAll;
            /// <summary>
            /// Set only in the constructor, and may be null; CreateNewRight then leaves new texts
            /// outside any group.
            /// </summary>
            private Row<TidxGroupsColumns> rootRightsTextGroup;
            /// <summary>
            /// Holds the data-row to model-row links shared by the load, add, remove and modify
            /// methods.
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TusrRightsColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TusrRightsColumns>>();
            #endregion
        }
        #endregion
    }
}
