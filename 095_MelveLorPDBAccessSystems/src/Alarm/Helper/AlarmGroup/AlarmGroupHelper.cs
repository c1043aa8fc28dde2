/*
 * Keeps a tree of alarm group view nodes in step with the alarm group rows of the project database
 * and with the group-index and text rows linked to each group. AlarmGroupHelper handles view
 * requests by passing them to a nested GroupDefinitionHelper, then finishes the editor tables it
 * returns. The nested helper builds editor tables with their columns and configuration, copies
 * values between group rows and editor rows in both directions, creates and deletes group rows
 * with their linked rows, and adds or removes view nodes, raising node events when asked. The
 * nested helper reads its table references once, in its constructor, and caches the ID of the
 * parent text group at the same time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;

namespace MelveLor.PDB.Access.Systems.Alarm.Helper.AlarmGroup
{
    /// <summary>
    /// Adapts the groups view to alarm groups. Its own work is limited to finishing editor tables
    /// and to applying plug-in flags before edits are written back. Everything that touches rows or
    /// nodes goes through definitionHelper.
    /// </summary>
    internal class AlarmGroupHelper : GroupsHelper<AlarmSystemHelper>
    {
        #region private fields

        /// <summary>
        /// Held with its concrete type so that methods can reach AlarmSystem, its project engine,
        /// the plug-in helper and the system root.
        /// </summary>
        private readonly AlarmSystemHelper alarmSystemHelper;
        /// <summary>
        /// Created once per outer helper and holds the cached table references and the parent
        /// text-group ID used by every call below.
        /// </summary>
        private readonly GroupDefinitionHelper definitionHelper;
        #endregion

        #region constructor

        /// <summary>
        /// Building the nested helper here runs its constructor, which reads the three tables and
        /// looks up the parent text-group ID right away. Text groups added after this point are not
        /// seen by that lookup.
        /// </summary>
        public AlarmGroupHelper(AlarmSystemHelper systemHelper)
            : base(systemHelper)
        {
            this.alarmSystemHelper = systemHelper;
            this.definitionHelper = new GroupDefinitionHelper(this.alarmSystemHelper);
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Creates a view node for every row already in the alarm groups table, with no node-added
        /// events.
        /// </summary>
        internal override void Initialize(Node viewNodeParent)
        {
            this.definitionHelper.Initialize(viewNodeParent);
        }

        /// <summary>
        /// Adds one new group with a generated default name. The false argument means no node-added
        /// event is raised for it.
        /// </summary>
        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            return this.definitionHelper.AddDefinition(viewNodeParent, false);
        }

        /// <summary>
        /// Returns false when the node resolves to no group row. Otherwise it deletes the row and
        /// removes the node without raising the before-deleted event.
        /// </summary>
        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            return this.definitionHelper.RemoveDefinition(viewNodeDelete, false);
        }

        /// <summary>
        /// Returns a one-row table for a single group, or null when the node resolves to no group
        /// row. AcceptChanges marks the filled row as unchanged, so only later edits show up as
        /// modified rows. EndInit closes the BeginInit started in GetEditorTable.
        /// </summary>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            var editorTable = this.definitionHelper.GetDefinition(viewNode);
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
        /// Expects the edited one-row table to contain at least one modified row, because the first
        /// modified row is the one written back. Plug-in flags are moved into the options first, so
        /// the write-back already carries them.
        /// </summary>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            this.alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);

            var editorTableHelper = new EditorTableHelper(editorTable, "Name");

            // The node's parent is looked up by its ParentKey and passed on. ModifyDefinition then
            // searches that parent for the node to rename and update.
            this.definitionHelper.ModifyDefinition(this.alarmSystemHelper.AlarmSystem.SystemRoot.FlatNodes[viewNode.ParentKey], editorTableHelper.ModifiedRows[0]);
            
            // Accepting the changes clears the modified state, so a later save does not write the
            // same edits again.
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Returns a table with one row for each child group of the node, or for each top-level
        /// group when the node is the root. It is finished in the same way as GetParameterForView.
        /// </summary>
        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            var editorTable = this.definitionHelper.GetDefinitions(viewNode);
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
        /// Writes back a whole edited child list. Each of the three calls reads its own row set
        /// from the same EditorTableHelper, keyed on the Name column.
        /// </summary>
        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            this.alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            
            var editorTableHelper = new EditorTableHelper(editorTable, "Name");

            // Deletions run first, then additions, then modifications. Added rows get their values
            // written during AddDefinitions itself, so ModifyDefinitions only handles rows that
            // were modified.
            this.definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);

            editorTable.AcceptChanges();
        }

        #endregion

        /// <summary>
        /// Owns the mapping between view nodes, editor rows and alarm group rows, and creates or
        /// deletes the linked group-index and text rows together with each group.
        /// </summary>
        private class GroupDefinitionHelper : MelveLor.PDB.Access.Systems.GroupDefinitionHelper<AlarmSystemHelper, Row<TalaGroupsColumns>>
        {
            /// <summary>
            /// Prefix put in front of a group's name to form the name of its text row. For example,
            /// a group named "Pumps" gets a text row named "GrpPumps", in CreateNewAlarmGroup and
            /// again on every rename in WriteInObject.
            /// </summary>
            private const string TextGroupPrefix = "Grp";
            private readonly AlarmSystemHelper alarmSystemHelper;
            /// <summary>
            /// ID of the group-index row used as the parent for index rows of top-level groups. It
            /// stays -1 when GetAlarmGroupsTextGroupParentID finds no match.
            /// </summary>
            private int alarmGroupsTidxGroupParentID = -1;

            /// <summary>
            /// The three table references are resolved once. New and deleted rows go into these
            /// same table objects.
            /// </summary>
            private readonly TalaGroups talaGroupsAll;
            private readonly TidxGroups tidxGroupsAll;
            private readonly TidxTexts tidxTextsAll;

            /// <summary>
            /// Resolves a view node to its group row. Callers treat a null result as the root
            /// level, which means the groups with ParentID 0.
            /// </summary>
            private readonly DefinitionViewNodeHelper<Row<TalaGroupsColumns>> definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TalaGroupsColumns>>();
            /// <summary>
            /// Creates editor rows and ties them to group rows. The tie is what ModifyDefinitions
            /// later reads back from the ModelDefinition column.
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TalaGroupsColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TalaGroupsColumns>>();

            internal GroupDefinitionHelper(AlarmSystemHelper systemHelper)
                : base(systemHelper)
            {
                this.alarmSystemHelper = systemHelper;
                this.talaGroupsAll = this.alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TalaGroups>();
                this.tidxGroupsAll = this.alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxGroups>();
                this.tidxTextsAll = this.alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxTexts>();
                // Needs tidxGroupsAll already assigned, which is why it runs after the three table
                // lookups.
                this.alarmGroupsTidxGroupParentID = this.GetAlarmGroupsTextGroupParentID();
            }

            internal override void Initialize(Node viewNode)
            {
                // Rows are processed in ParentID order, so top-level groups (ParentID 0) are
                // added first.
                foreach (var alarmGroup in this.talaGroupsAll.Rows.OrderBy(x => x[TalaGroupsColumns.ParentID]))
                {
                    // The passed node does not decide where the new node goes. CreateNewViewNode
                    // takes the parent key from the row's ParentID, and AddViewNode adds the node
                    // to the system root.
                    this.AddViewNode(viewNode, alarmGroup, false);
                }
            }

            /// <summary>
            /// Lists the direct children of the node's group as editor rows. At the root it lists
            /// the groups with ParentID 0. If the parent's self-relationship has no child list, the
            /// table is returned without rows.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode)
            {
                var editorTable = this.GetEditorTable(viewNode);
                if (editorTable != null && this.talaGroupsAll != null)
                {
                    var talaGroupParent = this.definitionViewNodeHelper.GetDefinition(viewNode);
                    if (talaGroupParent == null)
                    {
                        // A null parent definition means the root view node, whose rows are the
                        // groups with ParentID 0.
                        foreach (var talaGroup in this.talaGroupsAll.Rows.Where(def => (int)def[TalaGroupsColumns.ParentID] == 0).ToList())
                        {
                            this.CreateNewDataRow(editorTable, talaGroup);
                        }
                    }
                    else if (talaGroupParent.ChildRows.FirstOrDefault(kvp => kvp.Key is TalaGroups.RelationshipTalaGroupsTalaGroups).Value != null)
                    {
                        foreach (var childrow in talaGroupParent.ChildRows.FirstOrDefault(kvp => kvp.Key is TalaGroups.RelationshipTalaGroupsTalaGroups).Value.ToList())
                        {
                            this.CreateNewDataRow(editorTable, childrow as Row<TalaGroupsColumns>);
                        }
                    }
                }
                // Plug-in flag columns and source-project data are added after the rows are
                // filled, so they apply to every listed row.
                this.alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
                this.alarmSystemHelper.AlarmSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);

                return editorTable;
            }

            /// <summary>
            /// Builds a one-row table for the node's own group. When the node resolves to no group
            /// row, no table is built and null is passed on to the callers.
            /// </summary>
            internal override EditorTable GetDefinition(Node viewNode)
            {
                EditorTable editorTable = null;
                var definition = this.definitionViewNodeHelper.GetDefinition(viewNode);
                if (definition != null)
                {
                    editorTable = this.GetEditorTable(viewNode);
                    this.CreateNewDataRow(editorTable, definition);
                }
                this.alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
                this.alarmSystemHelper.AlarmSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
                return editorTable;
            }

            /// <summary>
            /// For each row the user appended, creates a group under the parent node's group (top
            /// level when that resolves to null). It then copies the row's values into the new
            /// group and adds a view node, raising the node-added event.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                foreach (var addedRow in editorTableHelper.AddedRows)
                {
                    // The new group is tied to addedRow.DataRow inside CreateNewAlarmGroup, so the
                    // editor row and the group row refer to each other from here on.
                    var talaGroupNew = this.CreateNewAlarmGroup(this.definitionViewNodeHelper.GetDefinition(viewNodeParent), addedRow.DataRow, addedRow.Name);
                    this.WriteInObject(talaGroupNew, addedRow, null);
                    this.AddViewNode(viewNodeParent, talaGroupNew, true);
                }
            }

            /// <summary>
            /// Adds a group with a generated name by way of a temporary editor table, which is
            /// disposed when the block ends. It returns the new node, or null when no table is
            /// built.
            /// </summary>
            internal override Node AddDefinition(Node viewNodeParent, bool withEvent)
            {
                using (var editorTable = this.GetEditorTable(viewNodeParent))
                {
                    if (editorTable != null)
                    {
                        // The name is unique among the siblings under this parent, compared
                        // without regard to case (see GetObjectDefaultName).
                        var defaultName = this.GetObjectDefaultName(viewNodeParent, alarmSystemHelper.ResTexts.GetText("MessageGroup.New"));
                        var alarmGroupNew = this.CreateNewAlarmGroup(this.definitionViewNodeHelper.GetDefinition(viewNodeParent), this.definitionDataRowInfoHelper.AddNewDataRow(editorTable, "Name", defaultName), defaultName);
                        var editorTableHelper = new EditorTableHelper(editorTable, "Name");
                        // The table starts empty, so the one added row that the helper reports is
                        // the row created just above.
                        this.WriteInObject(alarmGroupNew, editorTableHelper.AddedRows[0], string.Empty);
                        return this.AddViewNode(viewNodeParent, alarmGroupNew, withEvent);
                    }
                }
                return null;
            }

            /// <summary>
            /// Maps each deleted editor row to its group row and view node. Every pair is then
            /// removed with the before-deleted event raised.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                var talaGroupViewNodes = this.definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.DeletedRows);
                
                foreach (var talaGroupDelete in talaGroupViewNodes.Keys)
                {
                    this.RemoveAlarmGroup(talaGroupViewNodes[talaGroupDelete], talaGroupDelete, true);
                }
            }

            /// <summary>
            /// Short-circuits to false when the node resolves to no group row. Otherwise the
            /// removal always reports true.
            /// </summary>
            internal override bool RemoveDefinition(Node viewNodeDelete, bool withEvent)
            {
                var talaGroupDefinition = this.definitionViewNodeHelper.GetDefinition(viewNodeDelete);
                return talaGroupDefinition != null && this.RemoveAlarmGroup(viewNodeDelete, talaGroupDefinition, withEvent);
            }

            /// <summary>
            /// Resolves every modified row to its view node in one mapping, then writes each row
            /// back. A row whose group has no node in the mapping still updates the data, but no
            /// node is renamed.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                var talaGroupViewNodes =
                    this.definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.ModifiedRows.ConvertAll(x => (DataRowInfo)x));

                foreach (var dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    // A null entry or an empty ModelDefinition cell gives a null group, and
                    // ModifyDefinition then does nothing for it.
                    var talaGroup = (Row<TalaGroupsColumns>)dataRowInfoModified?.DataRow["ModelDefinition"];
                    this.ModifyDefinition(dataRowInfoModified, talaGroup, talaGroup != null && talaGroupViewNodes.ContainsKey(talaGroup) ? talaGroupViewNodes[talaGroup] : null);
                }
            }

            /// <summary>
            /// Handles a single modified row. The node to update is searched for under the given
            /// parent node instead of coming from a prebuilt mapping.
            /// </summary>
            internal override void ModifyDefinition(Node viewNodeParent, DataRowInfoModified dataRowInfoModified)
            {
                var talaGroup = (Row<TalaGroupsColumns>)dataRowInfoModified?.DataRow["ModelDefinition"];
                this.ModifyDefinition(dataRowInfoModified, talaGroup, this.definitionViewNodeHelper.FindViewNode(viewNodeParent, talaGroup));
            }

            /// <summary>
            /// Starts initialization with BeginInit and leaves it open. GetParameterForView and
            /// GetGroupsForView call EndInit after filling the table.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                var editorTable = new EditorTable();
                editorTable.BeginInit();
                editorTable.Configuration = this.GetConfiguration(viewNode);
                editorTable.Functions = EditFunctions.SelectAll | EditFunctions.Sort | EditFunctions.Appending | EditFunctions.Delete | EditFunctions.Changes;
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmGroupNode";
                editorTable.Symbol = "AlarmGroup";
                editorTable.Caption = this.alarmSystemHelper.ResTexts.GetText("MessageGroups.Caption");
                editorTable.CaptionItems = this.alarmSystemHelper.ResTexts.GetText("MessageGroup.Caption");
                editorTable.CreateAddRowService(this.alarmSystemHelper.ResTexts.GetText("MessageGroup.New"), "Name");

                // The column defaults set here matter later: when an editor row lacks a value,
                // WriteInObject falls back on the column's DefaultValue. For example, Enabled
                // falls back to true and each bit number falls back to 0.
                this.definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);
                editorTable.Columns.Add("Name", "", true);
                editorTable.Columns.Add("Enabled", true);
                editorTable.Columns.Add("Comment", string.Empty);
                editorTable.Columns.Add("Icon", (byte[])null);
                editorTable.Columns.Add("HelpID", 0);
                editorTable.Columns.Add("VarAck", string.Empty);
                editorTable.Columns.Add("VarAckBitNo", 0);
                editorTable.Columns.Add("VarDisabled", string.Empty);
                editorTable.Columns.Add("VarDisabledBitNo", 0);
                editorTable.Columns.Add("VarState", string.Empty);
                editorTable.Columns.Add("VarStateBitNo", 0);
                editorTable.Columns.Add("VarPriority", string.Empty);
                editorTable.Columns.Add("PlugInOptions", 0);
                // This column is declared only by type, with no default value, unlike the columns
                // above it.
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));

                // Text columns are added after the fixed columns, so they appear after them in the
                // table.
                Global.CreateEditortableTextColumns(this.alarmSystemHelper.AlarmSystem.ProjectEngine, editorTable);
                return editorTable;
            }

            /// <summary>
            /// Describes how each column is shown and checked. HelpID and ParamNames are invisible,
            /// and Name is frozen. Each address column except VarPriority is paired with its
            /// bit-number column and gets a filter for item selection.
            /// </summary>
            internal override MelveLor.PDB.Collections.ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                var configurationDictionary = new MelveLor.PDB.Collections.ConfigurationDictionary(this.alarmSystemHelper.ResTexts);
                configurationDictionary.AddInvisibleConfigurationEntry("HelpID");
                var configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(
                    "Name", MelveLor.PDB.Collections.FieldType.String, "MessageGroup.Parameter.Name");
                // Freezes the Name column at index 1 so it stays in view while the other columns
                // scroll.
                configurationEntry.FrozenColumnIndex = 1;
                // Name is the only entry whose invalid-input lookup gets the extra -1 argument.
                configurationEntry.InvalidInputs = MelveLor.PDB.InvalidInputs.GetInvalidInputs(
                    MelveLor.PDB.InvalidInputs.InvalidInputFileType.ProjectEngine, viewNode.SystemType, viewNode.NodeType, false,
                    configurationEntry.ClipboardName, -1);

                configurationDictionary.AddInvisibleConfigurationEntry("ParamNames", "MessageGroup.Parameter.ParamNames");
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(
                    "Comment", MelveLor.PDB.Collections.FieldType.String, "MessageGroup.Parameter.Comment");
                configurationEntry.InvalidInputs = MelveLor.PDB.InvalidInputs.GetInvalidInputs(
                    MelveLor.PDB.InvalidInputs.InvalidInputFileType.ProjectEngine, viewNode.SystemType, viewNode.NodeType, false,
                    configurationEntry.ClipboardName);
                configurationDictionary.AddVisibleConfigurationEntry(
                    "Enabled", MelveLor.PDB.Collections.FieldType.Bool, "MessageGroup.Parameter.Enabled");
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(
                    "Icon", MelveLor.PDB.Collections.FieldType.Graphic, "MessageGroup.Parameter.Icon");
                // Icon is added as a visible entry and then hidden right after.
                configurationEntry.Visible = false;
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(
                    "VarAck", MelveLor.PDB.Collections.FieldType.AdressVarString,
                    "MessageGroup.Parameter.VarAck");
                // Links the address column to its bit-number column, so the two are edited as one
                // pair. VarDisabled and VarState below follow the same pattern.
                configurationEntry.BitNumberColumn = "VarAckBitNo";
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(
                    this.alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectInfo.ProjectType,
                    MelveLor.Development.ItemSelectionDialogFilter.ProviderType.ProjectEngine,
                    viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configurationEntry.InvalidInputs = MelveLor.PDB.InvalidInputs.GetInvalidInputs(
                    MelveLor.PDB.InvalidInputs.InvalidInputFileType.ProjectEngine, viewNode.SystemType, viewNode.NodeType, false,
                    configurationEntry.ClipboardName);
                configurationDictionary.AddVisibleConfigurationEntry(
                    "VarAckBitNo", MelveLor.PDB.Collections.FieldType.Int,
                    "MessageGroup.Parameter.VarAckBitNo");
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(
                    "VarDisabled", MelveLor.PDB.Collections.FieldType.AdressVarString,
                    "MessageGroup.Parameter.VarDisabled");
                configurationEntry.BitNumberColumn = "VarDisabledBitNo";
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(
                    this.alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectInfo.ProjectType,
                    MelveLor.Development.ItemSelectionDialogFilter.ProviderType.ProjectEngine,
                    viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configurationEntry.InvalidInputs = MelveLor.PDB.InvalidInputs.GetInvalidInputs(
                    MelveLor.PDB.InvalidInputs.InvalidInputFileType.ProjectEngine, viewNode.SystemType, viewNode.NodeType, false,
                    configurationEntry.ClipboardName);
                configurationDictionary.AddVisibleConfigurationEntry(
                    "VarDisabledBitNo", MelveLor.PDB.Collections.FieldType.Int,
                    "MessageGroup.Parameter.VarDisabledBitNo");
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(
                    "VarState", MelveLor.PDB.Collections.FieldType.AdressVarString,
                    "MessageGroup.Parameter.VarState");
                configurationEntry.BitNumberColumn = "VarStateBitNo";
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(
                    this.alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectInfo.ProjectType,
                    MelveLor.Development.ItemSelectionDialogFilter.ProviderType.ProjectEngine,
                    viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configurationEntry.InvalidInputs = MelveLor.PDB.InvalidInputs.GetInvalidInputs(
                    MelveLor.PDB.InvalidInputs.InvalidInputFileType.ProjectEngine, viewNode.SystemType, viewNode.NodeType, false,
                    configurationEntry.ClipboardName);
                configurationDictionary.AddVisibleConfigurationEntry(
                    "VarStateBitNo", MelveLor.PDB.Collections.FieldType.Int,
                    "MessageGroup.Parameter.VarStateBitNo");
                // VarPriority gets a selection filter and input checks but no BitNumberColumn, and
                // the editor table has no bit-number column for it.
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(
                    "VarPriority", MelveLor.PDB.Collections.FieldType.AdressVarString,
                    "MessageGroup.Parameter.VarPriority");
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(
                    this.alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectInfo.ProjectType,
                    MelveLor.Development.ItemSelectionDialogFilter.ProviderType.ProjectEngine,
                    viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configurationEntry.InvalidInputs = MelveLor.PDB.InvalidInputs.GetInvalidInputs(
                    MelveLor.PDB.InvalidInputs.InvalidInputFileType.ProjectEngine, viewNode.SystemType, viewNode.NodeType, false,
                    configurationEntry.ClipboardName);
                return configurationDictionary;
            }

            /// <summary>
            /// Builds the node and adds it to the system root. A top-level group named SystemAlarm,
            /// matched without regard to case, is inserted at index 0 so it sits first. Every other
            /// group is appended. The node-added event is raised only when withEvent is set.
            /// </summary>
            internal override Node AddViewNode(Node viewNodeParent, Row<TalaGroupsColumns> alarmGroup, bool withEvent)
            {
                var viewNodeNew = this.CreateNewViewNode(viewNodeParent, alarmGroup);
                if ((int)alarmGroup[TalaGroupsColumns.ParentID] == 0 && alarmGroup[TalaGroupsColumns.Name].ToString().Equals("SystemAlarm", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.alarmSystemHelper.AlarmSystem.SystemRoot.InsertSubNode(0, viewNodeNew);
                }
                else
                {
                    this.alarmSystemHelper.AlarmSystem.SystemRoot.AddSubNode(viewNodeNew);
                }
                if (withEvent)
                {
                    this.alarmSystemHelper.AlarmSystem.OnAfterNodeAdded(new NodeEventArgs(viewNodeNew.SystemType, viewNodeNew.Key));
                }
                return viewNodeNew;
            }

            /// <summary>
            /// Builds a view node for a group row. The node's key is "AlarmGroup" followed by the
            /// row ID, its parent key comes from ParentID, and the row itself is stored on the node
            /// as ModelDefinition.
            /// </summary>
            internal override Node CreateNewViewNode(Node viewNodeParent, Row<TalaGroupsColumns> alarmGroup)
            {
                var tabgroupid = (int)alarmGroup[TalaGroupsColumns.ID];
                var datagroup = (int)alarmGroup[TalaGroupsColumns.ParentID];
                var name = (string)alarmGroup[TalaGroupsColumns.Name];
                // A missing or DBNull PlugInOptions value is read as 0.
                var plugInOptions = alarmGroup[TalaGroupsColumns.PlugInOptions] == null || alarmGroup[TalaGroupsColumns.PlugInOptions] == DBNull.Value ? 0 : (int)alarmGroup[TalaGroupsColumns.PlugInOptions];
                var symbol = "AlarmGroup";
                // Default actions for an ordinary group node, changed below in two cases.
                var efAlarmGroup = EditFunctions.SelectAll | EditFunctions.Remove | EditFunctions.Modify | EditFunctions.Sort
                                   | EditFunctions.Append | EditFunctions.Copy | EditFunctions.Cut;
                // A node's parent key is derived from DataGroup, and its own key from TabGroupID.
                // For example, TabGroupID 5 with ParentID 2 gives key "AlarmGroup5" under
                // "AlarmGroup2". ParentID 0 places the node directly under the "AlarmGroups"
                // root.
                var key = datagroup == 0 ? "AlarmGroups" : "AlarmGroup" + datagroup;
                
                // A top-level SystemAlarm group can only be copied and selected. Otherwise the
                // depth of the parent node is counted, and a parent deeper than 6 levels limits
                // the new node to Move and Copy, so no Append is offered there. For example, a
                // parent at depth 7 gives Move | Copy, while a parent at depth 6 keeps the
                // defaults.
                if (datagroup == 0 && string.Equals(name, "SystemAlarm", StringComparison.InvariantCultureIgnoreCase))
                {
                    efAlarmGroup = EditFunctions.Copy | EditFunctions.SelectAll;
                }
                else if (this.GetRecursionDepth(this.alarmSystemHelper.AlarmSystem.SystemRoot.FlatNodes[key]) > 6)
                {
                    //this is only for a better visualization for the user.
                    efAlarmGroup = EditFunctions.Move | EditFunctions.Copy;
                }
                // The argument order is name, own key, then parent key.
                var viewNodeNew = this.CreateAlarmGroupNode(name, "AlarmGroup" + tabgroupid, key, symbol, efAlarmGroup);
                // Lets later lookups get from the node back to its group row.
                viewNodeNew.DBParameters.Add("ModelDefinition", new PDB.Collections.DBParameter(alarmGroup));

                this.alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(viewNodeNew, plugInOptions);
                
                return viewNodeNew;
            }

            /// <summary>
            /// Adds one editor row for a group and skips groups whose row state is Deleted, so
            /// removed groups do not appear in listings.
            /// </summary>
            internal override void CreateNewDataRow(EditorTable editorTable, Row<TalaGroupsColumns> alarmGroup)
            {
                if (alarmGroup.State != RowState.Deleted)
                {
                    var dataRow = this.definitionDataRowInfoHelper.NewDataRow(editorTable, alarmGroup);
                    this.WriteInDataRow(alarmGroup, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }

            /// <summary>
            /// Copies each group column into the editor row with the same name, then fills the text
            /// columns from the group's parent rows. It does nothing when either argument is null.
            /// </summary>
            internal override void WriteInDataRow(Row<TalaGroupsColumns> alarmGroup, DataRow dataRow)
            {
                if (alarmGroup != null && dataRow != null)
                {
                    dataRow["Name"] = alarmGroup[TalaGroupsColumns.Name];
                    dataRow["Enabled"] = alarmGroup[TalaGroupsColumns.Enabled];
                    dataRow["Comment"] = alarmGroup[TalaGroupsColumns.Comment];
                    dataRow["HelpID"] = alarmGroup[TalaGroupsColumns.HelpID];
                    dataRow["VarAck"] = alarmGroup[TalaGroupsColumns.VarAck];
                    dataRow["VarAckBitNo"] = alarmGroup[TalaGroupsColumns.VarAckBitNo];
                    dataRow["VarDisabled"] = alarmGroup[TalaGroupsColumns.VarDisabled];
                    dataRow["VarDisabledBitNo"] = alarmGroup[TalaGroupsColumns.VarDisabledBitNo];
                    dataRow["VarState"] = alarmGroup[TalaGroupsColumns.VarState];
                    dataRow["VarStateBitNo"] = alarmGroup[TalaGroupsColumns.VarStateBitNo];
                    dataRow["VarPriority"] = alarmGroup[TalaGroupsColumns.VarPriority];
                    dataRow["PlugInOptions"] = alarmGroup[TalaGroupsColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = alarmGroup[TalaGroupsColumns.PlugInSourceProjectID];
                    Global.SetTextInfosToDataRow(this.alarmSystemHelper.AlarmSystem.ProjectEngine, Global.GetText(alarmGroup.ParentRows), dataRow);
                }
            }

            /// <summary>
            /// Writes an editor row back into a group row and its linked rows. A changed name is
            /// also copied to the text row, with the Grp prefix, and to the group-index row. When
            /// the name is unchanged, those two rows are left alone. The other columns take the
            /// row's value, or the column default when a value is missing.
            /// </summary>
            internal override void WriteInObject(Row<TalaGroupsColumns> alarmGroup, DataRowInfo dataRowInfo, object dummyName)
            {
                var textInfo = Global.GetText(alarmGroup.ParentRows);
                // Takes the first group-index row linked to this group, the same link that
                // CreateNewAlarmGroup sets up.
                var groupInfo = (Row<TidxGroupsColumns>)alarmGroup.ChildRows.FirstOrDefault(kvp => kvp.Key is TalaGroups.RelationshipTalaGroupsTidxGroupsColumns).Value.First();
                if ((string)alarmGroup[TalaGroupsColumns.Name] != (string)dataRowInfo.GetValue("Name", string.Empty))
                {
                    alarmGroup[TalaGroupsColumns.Name] = (string)dataRowInfo.GetValue("Name", string.Empty);

                    if (textInfo != null)
                    {
                        textInfo[TidxTextsColumns.Name] = TextGroupPrefix + alarmGroup[TalaGroupsColumns.Name]?.ToString();
                    }

                    if (groupInfo != null)
                    {
                        groupInfo[TidxGroupsColumns.Name] = alarmGroup[TalaGroupsColumns.Name];
                    }
                }
                // Each cast assumes the value in the editor row has the column's type, for example
                // int for HelpID and the bit numbers, and bool for Enabled.
                alarmGroup[TalaGroupsColumns.HelpID] = (int)dataRowInfo.GetValue("HelpID", dataRowInfo.DataRow.Table.Columns["HelpID"].DefaultValue);
                alarmGroup[TalaGroupsColumns.Enabled] = (bool)dataRowInfo.GetValue("Enabled", dataRowInfo.DataRow.Table.Columns["Enabled"].DefaultValue);
                alarmGroup[TalaGroupsColumns.Comment] = (string)dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
                alarmGroup[TalaGroupsColumns.VarAck] = (string)dataRowInfo.GetValue("VarAck", dataRowInfo.DataRow.Table.Columns["VarAck"].DefaultValue);
                alarmGroup[TalaGroupsColumns.VarAckBitNo] = (int)dataRowInfo.GetValue("VarAckBitNo", dataRowInfo.DataRow.Table.Columns["VarAckBitNo"].DefaultValue);
                alarmGroup[TalaGroupsColumns.VarDisabled] = (string)dataRowInfo.GetValue("VarDisabled", dataRowInfo.DataRow.Table.Columns["VarDisabled"].DefaultValue);
                alarmGroup[TalaGroupsColumns.VarDisabledBitNo] = (int)dataRowInfo.GetValue("VarDisabledBitNo", dataRowInfo.DataRow.Table.Columns["VarDisabledBitNo"].DefaultValue);
                alarmGroup[TalaGroupsColumns.VarState] = (string)dataRowInfo.GetValue("VarState", dataRowInfo.DataRow.Table.Columns["VarState"].DefaultValue);
                alarmGroup[TalaGroupsColumns.VarStateBitNo] = (int)dataRowInfo.GetValue("VarStateBitNo", dataRowInfo.DataRow.Table.Columns["VarStateBitNo"].DefaultValue);
                alarmGroup[TalaGroupsColumns.VarPriority] = (string)dataRowInfo.GetValue("VarPriority", dataRowInfo.DataRow.Table.Columns["VarPriority"].DefaultValue);
                // PlugInOptions is copied without a cast and then mirrored into the group-index
                // row, so both rows keep the same flags.
                alarmGroup[TalaGroupsColumns.PlugInOptions] = dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                if (groupInfo != null)
                {
                    groupInfo[TidxGroupsColumns.PlugInOptions] = alarmGroup[TalaGroupsColumns.PlugInOptions];
                }
                // The source project ID is worked out by the project engine from the editor row
                // rather than copied from a cell.
                alarmGroup[TalaGroupsColumns.PlugInSourceProjectID] = this.alarmSystemHelper.AlarmSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
                Global.SetTextInfosToDefinition(this.alarmSystemHelper.AlarmSystem.ProjectEngine, dataRowInfo, textInfo);

            }

            /// <summary>
            /// Counts up from 1 and returns the first prefix-plus-number not used by a sibling,
            /// ignoring case. For example, with prefix "Group" and siblings "group1" and "GROUP2",
            /// it tries Group1 and Group2 and returns Group3.
            /// </summary>
            internal override string GetObjectDefaultName(Node viewNodeParent, string defaultPrefix)
            {
                var alarmGroups = this.GetExistingAlarmGroupNames(viewNodeParent);
                string alarmGroupNameNew;
                var i = 1;
                do
                {
                    alarmGroupNameNew = defaultPrefix + i++;
                } while (alarmGroups.Contains(alarmGroupNameNew.ToLowerInvariant()));
                return alarmGroupNameNew;
            }

            /// <summary>
            /// Does nothing when the group is null. Otherwise it writes the row back, and when a
            /// node is given it renames the node, refreshes the node's plug-in flags and raises the
            /// node-updated event. Both callers take alarmGroup from the same ModelDefinition cell
            /// that WriteInObject reads here.
            /// </summary>
            private void ModifyDefinition(DataRowInfoModified dataRowInfoModified, Row<TalaGroupsColumns> alarmGroup, Node nodeUpdated)
            {
                if (alarmGroup != null)
                {
                    this.WriteInObject((Row<TalaGroupsColumns>)dataRowInfoModified.DataRow["ModelDefinition"], dataRowInfoModified, null);
                    if (nodeUpdated != null)
                    {
                        nodeUpdated.Text = (string)alarmGroup[TalaGroupsColumns.Name];
                        this.alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(nodeUpdated, dataRowInfoModified.DataRow);

                        this.alarmSystemHelper.AlarmSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.AlarmGroup, nodeUpdated.Key));
                    }
                }
            }

            /// <summary>
            /// Names are returned lowercased for case-insensitive lookups. A null parent definition
            /// means the top level, which consists of the rows with ParentID 0.
            /// </summary>
            private List<string> GetExistingAlarmGroupNames(Node viewNodeParent)
            {
                // Only siblings under the same parent are collected, so the same name may exist
                // under another parent group.
                var eAlarmGroupNames = new List<string>();
                var talaGroupParent = this.definitionViewNodeHelper.GetDefinition(viewNodeParent);

                if (talaGroupParent == null)
                {
                    foreach (var talaGroup in this.talaGroupsAll.Rows.Where(def => (int)def[TalaGroupsColumns.ParentID] == 0).ToList())
                    {
                        eAlarmGroupNames.Add(talaGroup[TalaGroupsColumns.Name].ToString().ToLowerInvariant());
                    }

                }
                else if (talaGroupParent.ChildRows.FirstOrDefault(kvp => kvp.Key is TalaGroups.RelationshipTalaGroupsTalaGroups).Value != null)
                {
                    foreach (var childrow in talaGroupParent.ChildRows.FirstOrDefault(kvp => kvp.Key is TalaGroups.RelationshipTalaGroupsTalaGroups).Value.ToList())
                    {
                        // Child rows that are not alarm group rows are skipped.
                        var talaGroup = childrow as Row<TalaGroupsColumns>;
                        if (talaGroup != null)
                            eAlarmGroupNames.Add(talaGroup[TalaGroupsColumns.Name].ToString().ToLowerInvariant());
                    }
                }
                return eAlarmGroupNames;
            }

            /// <summary>
            /// Deletes the table row first, then raises the before-deleted event if asked, and only
            /// then removes the node from the tree. It always returns true.
            /// </summary>
            private bool RemoveAlarmGroup(Node viewNodeDelete, Row<TalaGroupsColumns> alarmGroupDelete, bool withEvent)
            {

                this.RemoveAlarmGroup(alarmGroupDelete);
                if (withEvent)
                {
                    this.alarmSystemHelper.AlarmSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.AlarmGroup, viewNodeDelete.Key));
                }
                this.alarmSystemHelper.AlarmSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
                return true;
            }

            /// <summary>
            /// Finds the first group-index row linked to the deleted group. It raises the
            /// before-deleted event for the matching text group node and removes that node from the
            /// text group system. For example, an index row with ID 42 maps to node key
            /// "TextGroup42".
            /// </summary>
            private void RefreshLanguageSystemByDeleteAlarmGroup(Row<TalaGroupsColumns> alarmGroupDelete)
            {
                Row<TidxGroupsColumns> textGroup = null;

                foreach (var childrow in alarmGroupDelete.ChildRows)
                {
                    if (childrow.Key is TalaGroups.RelationshipTalaGroupsTidxGroupsColumns)
                    {
                        foreach (var row in childrow.Value)
                        {
                            var temp = row as Row<TidxGroupsColumns>;
                            if (temp != null)
                            {
                                textGroup = temp;
                                break;
                            }
                        }
                        if (textGroup != null)
                            break;
                    }
                }

                if (textGroup != null)
                {
                    string viewNodeKey = "TextGroup" + (int)textGroup[TidxGroupsColumns.ID];
                    this.alarmSystemHelper.AlarmSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.TextGroup, viewNodeKey));
                    this.alarmSystemHelper.AlarmSystem.ProjectEngine.Systems[SystemTypes.TextGroup].SystemRoot.RemoveSubNode(viewNodeKey);
                }

            }

            /// <summary>
            /// Creates three rows: the group row, a group-index row named after the group, and a
            /// text row named with the Grp prefix. It links the new group under its parent group,
            /// and the new index row under the parent group's index row, or under the cached
            /// top-level parent when there is no parent group. Finally it ties the editor row to
            /// the new group.
            /// </summary>
            private Row<TalaGroupsColumns> CreateNewAlarmGroup(Row<TalaGroupsColumns> alarmGroupParent, DataRow dataRow, string name)
            {
                var alarmGroupNew = this.talaGroupsAll.NewRow();
                Row<TidxGroupsColumns> groupInfoParent = null;
                // Defaults are set before AddRow so that the new row never enters the table with
                // empty PlugInOptions or ParentID. ParentID 0 is only the initial value before
                // the parent relationship is set.
                alarmGroupNew[TalaGroupsColumns.PlugInOptions] = 0;
                alarmGroupNew[TalaGroupsColumns.ParentID] = 0;
                this.talaGroupsAll.AddRow(alarmGroupNew, false);
                if (alarmGroupParent != null)
                {
                    // Links the parent and child groups through the table's own relationship. The
                    // parent is passed first, as in the other relationship calls below.
                    alarmGroupNew.Table.SetRelationShipToFirstMatch(alarmGroupParent, alarmGroupNew);
                    groupInfoParent = (Row<TidxGroupsColumns>)alarmGroupParent.ChildRows.FirstOrDefault(kvp => kvp.Key is TalaGroups.RelationshipTalaGroupsTidxGroupsColumns).Value.First();
                }
                else
                {
                    groupInfoParent = this.tidxGroupsAll.FindRowByPrimaryValue(this.alarmGroupsTidxGroupParentID);
                }
                var groupInfoNew = this.tidxGroupsAll.NewRow();
                this.tidxGroupsAll.AddRow(groupInfoNew, false);

                groupInfoNew[TidxGroupsColumns.Name] = name;
                // The same Type value -1 is what GetAlarmGroupsTextGroupParentID searches for, but
                // only together with ParentID 0.
                groupInfoNew[TidxGroupsColumns.Type] = -1;

                alarmGroupNew.Table.SetRelationShipToFirstMatch(alarmGroupNew, groupInfoNew);
                this.tidxGroupsAll.SetRelationShipToFirstMatch(groupInfoParent, groupInfoNew);

                var dataRowNewTextGroup = this.tidxTextsAll.NewRow();
                dataRowNewTextGroup[TidxTextsColumns.Name] = TextGroupPrefix + name;
                this.tidxTextsAll.AddRow(dataRowNewTextGroup, false);
                // The text row is linked as the parent of the group row, which is why
                // WriteInDataRow and WriteInObject read the text through ParentRows.
                dataRowNewTextGroup.Table.SetRelationShipToFirstMatch(dataRowNewTextGroup, alarmGroupNew);
                this.tidxGroupsAll.SetRelationShipToFirstMatch(groupInfoNew, dataRowNewTextGroup);

                this.definitionDataRowInfoHelper.SetDefinition(dataRow, alarmGroupNew);
                
                return alarmGroupNew;
            }

            /// <summary>
            /// Counts the steps up through ParentKey until a key is null or empty, or a lookup
            /// yields null. For example, a node under "AlarmGroup2", which sits under
            /// "AlarmGroups", which has an empty parent key, gives 2.
            /// </summary>
            private int GetRecursionDepth(Node viewNode)
            {
                int recursionDepth = 0;
                while (viewNode != null && viewNode.ParentKey != null && viewNode.ParentKey != "")
                {
                    viewNode = this.alarmSystemHelper.AlarmSystem.SystemRoot.FlatNodes[viewNode.ParentKey];
                    recursionDepth++;
                }
                return recursionDepth;
            }

            /// <summary>
            /// Creates a node of type AlarmGroup in the alarm system, with the given display symbol
            /// and allowed actions.
            /// </summary>
            private Node CreateAlarmGroupNode(string name, string key, string parentKey, string symbol, EditFunctions functions)
            {
                var alarmGroup = new Node(this.alarmSystemHelper.AlarmSystem.SystemType, NodeTypes.AlarmGroup, name, key, parentKey)
                {
                    Symbol = symbol,
                    Functions = functions
                };
                return alarmGroup;
            }

            /// <summary>
            /// Find the TidxGroupsColumns row that is the parent text group of the alarm groups.
            /// </summary>
            /// <returns>Row ID of the parent text group of the alarm groups, if not found return -1.</returns>
            private int GetAlarmGroupsTextGroupParentID()
            {
                // Only the first matching row counts. Any further rows with Type -1 and ParentID 0
                // are ignored.
                var findAlarmSystem = tidxGroupsAll.Rows.FirstOrDefault(x => (int)x[TidxGroupsColumns.Type] == -1 && (int)x[TidxGroupsColumns.ParentID] == 0);
                if (findAlarmSystem != null)
                {
                    // The alarm-groups text group is the row of Type -11 whose ParentID is the ID of
                    // the alarm system text group found above. This returns -1 if either row is missing.
                    var findAlarmGroups = tidxGroupsAll.Rows.FirstOrDefault(x => (int)x[TidxGroupsColumns.Type] == -11 && (int)x[TidxGroupsColumns.ParentID] == (int)findAlarmSystem[TidxGroupsColumns.ID]);
                    if (findAlarmGroups != null)
                    {
                        return (int)findAlarmGroups[TidxGroupsColumns.ID];
                    }
                }
                return -1;
            }
            /// <summary>
            /// Blocks until the asynchronous delete has finished. GetAwaiter().GetResult() rethrows
            /// a failure as the original exception rather than wrapped in an AggregateException.
            /// </summary>
            private void RemoveAlarmGroup(Row<TalaGroupsColumns> alarmGroupToDelete)
            {
                this.talaGroupsAll.DeleteRowAsync(alarmGroupToDelete).GetAwaiter().GetResult();
            }
        }
    }
}
