using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using RaldeRen.Development;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Access.Systems;
using MelveLor.PDB.Access.Systems.DataAccess;
using MelveLor.PDB.Access.Systems.DataAccess.Helper;
using MelveLor.PDB.Access.Systems.DataAccess.Helper.Variable;
namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Variable
{
    /// <summary>
    /// This class helps to manage the for "Group" node type representing view node lists.
    /// </summary>
    internal class VariableGroupHelper : GroupsHelper<DataAccessSystemHelper>
    {
        /// <summary>
        /// The helper that owns this object, passed on to the definition helper it creates.
        /// </summary>
        private readonly DataAccessSystemHelper dataAccessSystemHelper;
        private readonly GroupDefinitionHelper definitionHelper;

        /// <summary>
        /// Constructor, initializing an instance of this class.
        /// </summary>
        /// <param name="dataAccessSystemHelper">The parent helper object of which this helper is an inherited one</param>
        /// <exception cref="ArgumentNullException">The parameter <c>dataAccessSystemHelper</c> is <c>null</c></exception>
        public VariableGroupHelper(DataAccessSystemHelper dataAccessSystemHelper)
          : base(dataAccessSystemHelper)
        {
            this.dataAccessSystemHelper = dataAccessSystemHelper;
            // All group work is handed to this nested helper, which keeps the stored rows, tree
            // nodes and selection list in step.
            this.definitionHelper = new GroupDefinitionHelper(this.dataAccessSystemHelper);
        }

        /// <summary>
        /// Initializes this helper object for the given node.
        /// </summary>
        /// <param name="viewNodeParent">The node to be added</param>
        /// <exception cref="ArgumentNullException">The parameter <c>viewNodeParent</c> is <c>null</c></exception>
        internal override void Initialize(Node viewNodeParent)
        {
            // Builds one tree node for each stored group, without events.
            this.definitionHelper.Initialize(viewNodeParent);
        }

        /// <summary>
        /// Returns a new view <see cref="Node"/> initialized with its parent <paramref name="viewNodeParent"/>.
        /// </summary>
        /// <param name="viewNodeParent">The parent node of the new node</param>
        /// <returns>The new view node or <c>null</c> if the node could not be created</returns>
        /// <exception cref="ArgumentNullException">The parameter <c>viewNodeParent</c> is <c>null</c></exception>
        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            // Creates the group with a free default name. No added event is raised here.
            return this.definitionHelper.AddDefinition(viewNodeParent, false);
        }

        /// <summary>
        /// Returns <c>true</c> if the given view <see cref="Node"/> and all its subnodes have been successfully removed.
        /// </summary>
        /// <param name="viewNodeDelete">The view node to be removed</param>
        /// <returns><c>true</c> if the node could be removed, otherwise <c>false</c></returns>
        /// <exception cref="ArgumentNullException">The parameter <c>viewNodeDelete</c> is <c>null</c></exception>
        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            // Removes the stored group and its node without raising the delete event.
            return this.definitionHelper.RemoveDefinition(viewNodeDelete, false);
        }

        /// <summary>
        /// Returns the variable group content from a view node that describes a group.
        /// </summary>
        /// <param name="viewNode">The view node describing a group</param>
        /// <returns>The content of the node param as an instance of <see cref="EditorTable"/> or null if no variable group exists in the database</returns>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            EditorTable editorTable = this.definitionHelper.GetDefinition(viewNode);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                // AcceptChanges marks every loaded row as unchanged, and EndInit closes the
                // BeginInit from GetEditorTable. Without these steps, rows loaded from the
                // database would later show up in EditorTableHelper as added rows and be written a
                // second time.
                editorTable.AcceptChanges();
                editorTable.EndInit();
                return editorTable;
            }
            return null;
        }

        /// <summary>
        /// Sets a variable group in the database in a view node that describes a group.
        /// </summary>
        /// <param name="viewNode">The view node describing a group</param>
        /// <param name="editorTable">The new content of the node as an instance of <see cref="EditorTable"/></param>
        /// <exception cref="ArgumentNullException">One of the parameters is <c>null</c></exception>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            // The system node is looked up by the view node's ParentKey because ModifyDefinition
            // searches for the node to update below that parent. The key must exist in FlatNodes.
            Node systemNode = this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes[viewNode.ParentKey];
            // Plug-in flags are copied into the table before EditorTableHelper takes its snapshot
            // of changed rows, so they are part of the modified row that gets written.
            this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            // Only the first modified row is written back, because this editor table comes from
            // GetParameterForView and holds the single group of one view node. At least one row
            // must be marked modified, or indexing ModifiedRows[0] throws.
            this.definitionHelper.ModifyDefinition(systemNode, editorTableHelper.ModifiedRows[0]);
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Gets all variable groups from the database in a rich content display.
        /// </summary>
        /// <param name="viewNode">The view node that is currently selected</param>
        /// <returns>The database content of variable groups as an instance of <see cref="EditorTable"/> to be set into a rich content display</returns>
        /// <exception cref="ArgumentNullException">The parameter <c>viewNode</c> is <c>null</c></exception>
        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            EditorTable definitionTable = this.definitionHelper.GetDefinitions(viewNode);
            if (definitionTable != null)
            {
                #region Set the parent node inside the <see cref="EditorTable"/>. Has to be done after creation of the complete table.

                // The parent node is set only after the table is complete, as the region note
                // says. AcceptChanges then resets row states so that only the user's later edits
                // count as changes.
                definitionTable.ParentNode = viewNode;
                definitionTable.AcceptChanges();
                definitionTable.EndInit();

                #endregion

                return definitionTable;
            }
            else
                return null;
        }

        /// <summary>
        /// Sets all variable groups in the database from a rich content display.
        /// </summary>
        /// <param name="viewNode">The selected parent view node</param>
        /// <param name="editorTable">The database content of variable groups as an instance of <see cref="EditorTable"/> to be transferred to this method from the rich content display</param>
        /// <exception cref="ArgumentNullException">One of the parameters is <c>null</c></exception>
        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            // Plug-in flags are copied into the table before the helper is built, so added and
            // modified rows already carry them when they are written.
            this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            // Deleted rows are handled first, then added rows, then modified rows. Each step reads
            // its own row set from the same helper snapshot, so a row is handled by only one of
            // the three steps.
            this.definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
            editorTable.AcceptChanges();
        }

        #region Specific methods of variable groups

        /// <summary>
        /// Returns the enumeration object representing all variable groups
        /// </summary>
        /// <returns>The <see cref="EnumerationValueCollection" /> needed to fill the enumeration control</returns>
        internal MelveLor.PDB.Collections.EnumerationValueCollection GetVariableGroupsEnumeration()
        {
            // Returns the cached selection list, which is rebuilt after any group change.
            return this.definitionHelper.GetVariableGroupsEnumeration();
        }
        #endregion
        #region Helper class
        /// <summary>
        /// This class is a helper object to manage variable group specific things.
        /// </summary>
        private class GroupDefinitionHelper : MelveLor.PDB.Access.Systems.GroupDefinitionHelper<DataAccessSystemHelper, Row<TpdbGroupsColumns>>
        {
            private readonly DataAccessSystemHelper dataAccessSystemHelper;
            private readonly TpdbGroups tpdbGroupsAll;
            /// <summary>
            /// Each instance has its own helpers, built once with the object.
            /// </summary>
            private readonly DefinitionViewNodeHelper<Row<TpdbGroupsColumns>> definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TpdbGroupsColumns>>();
            private readonly DefinitionDataRowInfoHelper<Row<TpdbGroupsColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TpdbGroupsColumns>>();
            private readonly string definitionDefaultPrefix;
            /// <summary>
            /// Cached selection list. Null means it has to be rebuilt.
            /// </summary>
            private MelveLor.PDB.Collections.EnumerationValueCollection variableGroupsEnumeration;

            internal GroupDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
            {
                this.dataAccessSystemHelper = dataAccessSystemHelper;
                this.tpdbGroupsAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbGroups>();
                // The default name prefix is read once, when the object is created.
                this.definitionDefaultPrefix = this.dataAccessSystemHelper.ResTexts.GetText("Group.New");
            }

            /// <summary>
            /// Initializes this helper for the given system parent node.
            /// </summary>
            /// <param name="viewNode">The system parent to be initialized</param>
            internal override void Initialize(Node viewNode)
            {
                // A node is built for every stored row without raising events, since this fills
                // the tree at load time.
                foreach (Row<TpdbGroupsColumns> dataAccessNode in this.tpdbGroupsAll.Rows)
                {
                    AddViewNode(viewNode, dataAccessNode, false);
                }
            }

            /// <summary>
            /// Returns existing variable group database content in an instance of a rich content editor table content from
            /// the given view node that should be a group.
            /// </summary>
            /// <param name="viewNode">The view node that should be a group</param>
            /// <returns>The variable group database content as a rich content editor table instance or <c>null</c> in case the views
            /// view node does not exist anymore of if variable groups could not have been found</returns>
            internal override EditorTable GetDefinitions(Node viewNode)
            {
                // All stored rows, except deleted ones, are loaded into a new schema table,
                // followed by plug-in flags and source projects.
                EditorTable editorTable = GetEditorTable(viewNode);

                if (editorTable != null && this.tpdbGroupsAll != null)
                {
                    // ToList takes a snapshot so the loop works on a fixed set of rows.
                    foreach (Row<TpdbGroupsColumns> row in tpdbGroupsAll.Rows.ToList())
                        CreateNewDataRow(editorTable, row);
                }

                #region #8567: Add plug in settings to editor table

                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
                #endregion
                #region #11977 add source projects to plug-in
                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
                #endregion

                return editorTable;
            }

            /// <summary>
            /// Returns an existing variable group database content in an instance of a rich content editor table content from
            /// the given view node that should be a group.
            /// </summary>
            /// <param name="viewNode">The view node that should be a group</param>
            /// <returns>The variable group database content as a rich content editor table instance or <c>null</c> in case the view's
            /// view node does not exist anymore of if the variable group could not have been found</returns>
            internal override EditorTable GetDefinition(Node viewNode)
            {
                EditorTable editorTable = null;

                // The group is found through the node's ModelDefinition. If none is found, no row
                // is added.
                Row<TpdbGroupsColumns> variableGroup = this.definitionViewNodeHelper.GetDefinition(viewNode);
                if (variableGroup != null)
                {
                    editorTable = GetEditorTable(viewNode);
                    CreateNewDataRow(editorTable, variableGroup);
                }

                #region #8567: Add plug in settings to editor table
                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
                #endregion
                #region #11977 add source projects to plug-in
                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
                #endregion

                return editorTable;
            }

            /// <summary>
            /// Adds variable groups given by an <paramref name="editorTableHelper"/> and creates corresponding view <see cref="Node"/> objects.
            /// </summary>
            /// <param name="viewNodeParent">The database parent node to store view nodes</param>
            /// <param name="editorTableHelper">The helper object holding added rows</param>
            internal override void AddDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    // Each added editor row gets a new stored row and is linked to it, then
                    // written and given a node. The added event is raised for each node.
                    Row<TpdbGroupsColumns> variableGroupToAdd = CreateNewVariableGroup(dataRowInfo.DataRow, dataRowInfo.Name);
                    #region write in tpdb
                    WriteInObject(variableGroupToAdd, dataRowInfo, null);
                    #endregion
                    AddViewNode(viewNodeParent, variableGroupToAdd, true);
                }
            }

            /// <summary>
            /// Returns a new view <see cref="Node"/> initialized with its parent <paramref name="viewNodeParent"/>.
            /// </summary>
            /// <param name="viewNodeParent">The parent node of the new node</param>
            /// <param name="withEvent"><c>true</c> if the node added event should be raised</param>
            /// <returns>The new view node or <c>null</c> if the node could not be created</returns>
            /// <exception cref="ArgumentNullException">The parameter <c>viewNodeParent</c> is <c>null</c></exception>
            internal override Node AddDefinition(Node viewNodeParent, bool withEvent)
            {
                // The editor table is only used to create the first row and its change info, and
                // it is disposed once the node has been created.
                using (EditorTable editorTable = GetEditorTable(viewNodeParent))
                {
                    if (editorTable != null)
                    {
                        // The default name uses the "Group.New" text plus the first free number.
                        string variableGroupName = GetObjectDefaultName(viewNodeParent, this.definitionDefaultPrefix);
                        Row<TpdbGroupsColumns> variableGroup = CreateNewVariableGroup(this.definitionDataRowInfoHelper.AddNewDataRow(editorTable, "Name", variableGroupName), variableGroupName);
                        EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
                        // The new row is the only added row in the fresh table, so AddedRows[0] is
                        // this group.
                        WriteInObject(variableGroup, editorTableHelper.AddedRows[0], string.Empty);
                        return AddViewNode(viewNodeParent, variableGroup, withEvent);
                    }
                }
                return null;
            }

            /// <summary>
            /// Removes a variable group from the database given by a <paramref name="editorTableHelper"/> and removes its corresponding
            /// view <see cref="Node"/> object.
            /// </summary>
            /// <param name="viewNodeParent">The database parent node to store view node</param>
            /// <param name="editorTableHelper">The helper object holding removed rows</param>
            /// <exception cref="ArgumentNullException">One of the parameters is <c>null</c></exception>
            internal override void RemoveDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                // Deleted editor rows are matched to their stored rows and nodes first. Only
                // matched pairs are removed, each raising the delete event.
                Dictionary<Row<TpdbGroupsColumns>, Node> variableGroupToNodeList = this.definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.DeletedRows);

                foreach (Row<TpdbGroupsColumns> variableGroupDelete in variableGroupToNodeList.Keys)
                {
                    RemoveVariableGroup(variableGroupToNodeList[variableGroupDelete], variableGroupDelete, true);
                }
            }

            /// <summary>
            /// Removes a variable group from the database given by a view node <paramref name="viewNodeDelete"/> and removes its corresponding
            /// view <see cref="Node"/> object.
            /// </summary>
            /// <param name="viewNodeDelete">The view node to be removed</param>
            /// <param name="withEvent"><c>true</c> if the node deleted event should be raised</param>
            /// <returns><c>true</c> if the variable group has been found and removed, otherwise <c>false</c></returns>
            internal override bool RemoveDefinition(Node viewNodeDelete, bool withEvent)
            {
                Row<TpdbGroupsColumns> variableGroup = this.definitionViewNodeHelper.GetDefinition(viewNodeDelete);
                // False only when the node has no linked group. Nothing is removed in that case.
                return variableGroup != null && RemoveVariableGroup(viewNodeDelete, variableGroup, withEvent);
            }

            /// <summary>
            /// Performs a variable group modification given by a the <paramref name="editorTableHelper"/> and updates or removes
            /// the related view <see cref="Node"/> object as well.
            /// </summary>
            /// <param name="viewNodeParent">The database parent node to store view nodes</param>
            /// <param name="editorTableHelper">The helper object holding modified rows</param>
            internal override void ModifyDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                Dictionary<Row<TpdbGroupsColumns>, Node> variableGroupToNodeList = this.definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.ModifiedRows.ConvertAll<DataRowInfo>(delegate(DataRowInfoModified x) { return x; }));

                foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    // The stored row is taken from the hidden ModelDefinition column of the edited
                    // row. If there is no row or no matching node, the node argument is null, so
                    // the row is still written but no node is updated.
                    Row<TpdbGroupsColumns> variableGroup = (Row<TpdbGroupsColumns>)dataRowInfoModified?.DataRow["ModelDefinition"];
                    // A node is passed only when the dictionary holds one for this row. Otherwise
                    // the database row is updated without a tree update.
                    ModifyDefinition(dataRowInfoModified, variableGroup, variableGroup == null || !variableGroupToNodeList.ContainsKey(variableGroup) ? null : variableGroupToNodeList[variableGroup]);
                }
            }

            /// <summary>
            /// Performs a variable group modification given by a the <paramref name="dataRowInfoModified"/> and updates or removes
            /// the related view <see cref="Node"/> object as well.
            /// </summary>
            /// <param name="viewNodeParent">The database parent node to store view nodes</param>
            /// <param name="dataRowInfoModified">The <see cref="DataRowInfoModified"/> object holding modified row and changes</param>
            internal override void ModifyDefinition(Node viewNodeParent, DataRowInfoModified dataRowInfoModified)
            {
                Row<TpdbGroupsColumns> variableGroup = (Row<TpdbGroupsColumns>)dataRowInfoModified?.DataRow["ModelDefinition"];
                // FindViewNode locates the node under the given parent. If none is found, only the
                // stored row changes.
                ModifyDefinition(dataRowInfoModified, variableGroup, this.definitionViewNodeHelper.FindViewNode(viewNodeParent, variableGroup));
            }

            /// <summary>
            /// Gets the rich content schema for a variable group.
            /// </summary>
            /// <param name="viewNode">The parent view node</param>
            /// <returns>An instance of <see cref="EditorTable"/> defining the variable group scheme</returns>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                // BeginInit is closed by EndInit in the callers once rows are loaded.
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                // New rows added in the editor get the same "Group.New" name prefix as groups
                // created from the tree.
                editorTable.CreateAddRowService(this.dataAccessSystemHelper.ResTexts.GetText("Group.New"), "Name");
                editorTable.Functions = EditFunctions.CopyPasteClearAddRemoveContext;

                editorTable.Symbol = "ItemGroup";
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.GroupNode";

                editorTable.Caption = this.dataAccessSystemHelper.ResTexts.GetText("Groups.Caption");
                editorTable.CaptionItems = this.dataAccessSystemHelper.ResTexts.GetText("Group.Caption");

                #region Add mandatory columns (not visible by default)
                // The required hidden columns are added before the user columns, and they hold the
                // link to the stored row.
                definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);
                #endregion

                #region Add columns for user values
                // These column defaults are also the fallbacks used by WriteInObject. Changing one
                // changes what a missing value is stored as.
                editorTable.Columns.Add<string>("Name", string.Empty, true);
                editorTable.Columns.Add("Activation", typeof(string)).DefaultValue = null;
                editorTable.Columns.Add<int>("ActiveMode", 0, false);
                editorTable.Columns.Add<bool>("AsyncRead", true, false);
                editorTable.Columns.Add<bool>("AsyncWrite", false, false);
                editorTable.Columns.Add<bool>("Enabled", true, false);
                editorTable.Columns.Add<float>("PercentDeadband", 0f, false);
                editorTable.Columns.Add<int>("TimeBias", 0, false);
                // New groups default to an update rate of 250.
                editorTable.Columns.Add<int>("UpdateRate", 250, false);
                editorTable.Columns.Add<string>("Comment", string.Empty, false);
                // The default Periode is stored as AsyncRead true, and the default Direct for
                // WriteMode is stored as AsyncWrite false.
                editorTable.Columns.Add("ReadMode", typeof(AccessMode)).DefaultValue = AccessMode.Async;
                editorTable.Columns.Add("WriteMode", typeof(AccessMode)).DefaultValue = AccessMode.Sync;
                editorTable.Columns.Add<int>("PlugInOptions", 0, false);
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));
                #endregion

                return editorTable;
            }

            /// <summary>
            /// Gets the configuration dictionary of a variable group given by a view node.
            /// </summary>
            /// <param name="viewNode">The parent view node</param>
            /// <returns>An instance of <see cref="ConfigurationDictionary"/> being filled with variable group configuration specific settings </returns>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configuration = new ConfigurationDictionary(this.dataAccessSystemHelper.ResTexts);
                ConfigurationEntry configurationEntry = null;

                configurationEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.String, "Group.Parameter.Name");
                // The name column is frozen so it stays visible while scrolling.
                configurationEntry.FrozenColumnIndex = 1;
                #region For variable group names, besides other symbols "," and "$" and "%PROJECTNAME%" are not allowed.
                // Names and comments share the same invalid input rules for this file type, node
                // type and system type.
                configurationEntry.InvalidInputs = MelveLor.PDB.InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Tpd, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName, -1);
                #endregion
                configurationEntry = configuration.AddVisibleConfigurationEntry("Comment", FieldType.String, "Group.Parameter.Comment");
                #region For variable group comments, the same symbols as for names are not allowed.
                configurationEntry.InvalidInputs = MelveLor.PDB.InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Tpd, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName, -1);
                #endregion
                configurationEntry = configuration.AddVisibleConfigurationEntry("ActiveMode", FieldType.String, "Group.Parameter.ActivationMode");
                #region For the moment hide the activation mode, because only if-then-else-here is supported
                // Activation mode and control object are kept in the data but hidden in the
                // editor.
                configurationEntry.Visible = false;
                #endregion
                // This loop builds the ActiveMode choices 0, 1 and 4. Index 2 is skipped. Index 3
                // is stored as value 4 but still reads its text from the key suffix ".3". So the
                // choices are 0 → "...EnumValue.0", 1 → "...EnumValue.1" and 4 → "...EnumValue.3".
                // If the stored numbers change, rows that already hold 4 will no longer match a
                // choice.
                for (int i = 0; i < 4; i++)
                {
                    #region if-then-else can not be used for the moment and has to be hidden.
                    if (i == 2) continue;
                    #endregion
                    #region Just for correct subkey, the "Group" entry in language dependent sections has to be mapped to ("Parameter.ActivateMode.Group")
                    // Stored value 4 goes with the text key of index 3. Keep this pairing if the
                    // loop changes.
                    if (i == 3)
                        configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue((object)4, (object)this.dataAccessSystemHelper.ResTexts.GetText("Group.Parameter.ActiveMode.EnumValue." + i.ToString())));
                    else
                        configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue((object)i, (object)this.dataAccessSystemHelper.ResTexts.GetText("Group.Parameter.ActiveMode.EnumValue." + i.ToString())));
                    #endregion
                }
                configurationEntry = configuration.AddVisibleConfigurationEntry("Activation", FieldType.String, "Group.Parameter.ControlObject");
                #region For control object name, besides other symbols "," is not allowed.
                configurationEntry.InvalidInputs = MelveLor.PDB.InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Tpd, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName, -1);
                #endregion
                #region For the moment hide the conrol object, because only if-then-else-here is supported
                configurationEntry.Visible = false;
                #endregion
                configuration.AddVisibleConfigurationEntry("Enabled", FieldType.Boolean, "Group.Parameter.DefinitionActive");
                configuration.AddVisibleConfigurationEntry("PercentDeadband", FieldType.Integer, "Group.Parameter.Hysteresis");
                configuration.AddVisibleConfigurationEntry("UpdateRate", FieldType.Integer, "Group.Parameter.ScanTime");
                configuration.AddVisibleConfigurationEntry("TimeBias", FieldType.String, "Group.Parameter.TimeZoneDifference");
                configuration.AddInvisibleConfigurationEntry("AsyncRead");
                configurationEntry = configuration.AddVisibleConfigurationEntry("ReadMode", FieldType.FormatText, "Group.Parameter.ReadAccess");
                // The read and write choices are the values 0 and 1, shown with shared access
                // texts.
                for (int i = 0; i < 2; i++)
                    configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue((object)i, (object)this.dataAccessSystemHelper.ResTexts.GetText("Group.Parameter.Access.EnumValue." + i.ToString())));
                configuration.AddInvisibleConfigurationEntry("AsyncWrite");
                configurationEntry = configuration.AddVisibleConfigurationEntry("WriteMode", FieldType.FormatText, "Group.Parameter.WriteAccess");
                for (int i = 0; i < 2; i++)
                    configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue((object)i, (object)this.dataAccessSystemHelper.ResTexts.GetText("Group.Parameter.Access.EnumValue." + i.ToString())));

                return configuration;
            }

            /// <summary>
            /// Adds a view node to the view and returns it.
            /// </summary>
            /// <param name="viewNodeParent">The parent view node of the new node</param>
            /// <param name="variableGroup">The variable group for the new view node</param>
            /// <param name="withEvent"><c>true</c> if the node added event should be raised</param>
            /// <returns>The new view node of type variable description</returns>
            internal override Node AddViewNode(Node viewNodeParent, Row<TpdbGroupsColumns> variableGroup, bool withEvent)
            {
                Node variableGroupNode = CreateNewViewNode(viewNodeParent, variableGroup);
                // The node is added under the system root. The added event is raised only on
                // request, and not at load time.
                this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.AddSubNode(variableGroupNode);
                if (withEvent)
                    this.dataAccessSystemHelper.DataAccessSystem.OnAfterNodeAdded(new NodeEventArgs(variableGroupNode.SystemType, variableGroupNode.Key));
                return variableGroupNode;
            }

            /// <summary>
            /// Creates a new <see cref="Node"/> and returns it.
            /// </summary>
            /// <param name="viewNodeParent">The parent view node of the new node</param>
            /// <param name="variableGroup">The database value object representing the variable description node to be modified</param>
            /// <returns>The new view node object if found or <c>null</c> if not</returns>
            internal override Node CreateNewViewNode(Node viewNodeParent, Row<TpdbGroupsColumns> variableGroup)
            {
                // The ID and name are cast directly, so the row must already have an ID and a
                // string name when its node is built.
                int _plugInID = (int)variableGroup[TpdbGroupsColumns.ID];
                string _name = (string)variableGroup[TpdbGroupsColumns.Name];
                // A null or DBNull plug-in option is read as 0, which means no plug-in flags.
                int _options = variableGroup[TpdbGroupsColumns.PlugInOptions] == null || variableGroup[TpdbGroupsColumns.PlugInOptions] == DBNull.Value ? 0 : (int)variableGroup[TpdbGroupsColumns.PlugInOptions];

                string symbol = "ItemGroup";
                EditFunctions functions = EditFunctions.CopyPasteClearAddRemoveContext;

                // The node key is "Group" plus the database ID. For example, ID 7 gives "Group7".
                // The key stays the same across renames, because only the node text and the Name
                // parameter change in ModifyDefinition.
                Node groupNode = CreateVariableGroup(NodeTypes.Group, _name, "Group" + _plugInID.ToString(), viewNodeParent.Key, symbol, functions);

                // ModelDefinition keeps a reference to the stored row. The definition helper finds
                // the row of a view node through it, so it must be added for every group node.
                groupNode.DBParameters.Add("ModelDefinition", new DBParameter((object)variableGroup));
                // ModifyDefinition updates this parameter by the column name of GROUPNAME, so that
                // string must match "Name" for the update to reach this entry.
                groupNode.DBParameters.Add("Name", new DBParameter((object)_name));
                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(groupNode, _options);

                return groupNode;
            }

            /// <summary>
            /// Creates a variable group specific row based on a editor table
            /// </summary>
            /// <param name="editorTable">The editor table to be used as a base for the variable group specific row</param>
            /// <param name="variableGroup">The data row object holding new data</param>
            /// <exception cref="ArgumentNullException">One of the parameters is <c>null</c></exception>
            internal override void CreateNewDataRow(EditorTable editorTable, Row<TpdbGroupsColumns> variableGroup)
            {
                // Rows already marked Deleted are left out, so a group removed in this session
                // does not appear in the editor again.
                if (variableGroup.State != RowState.Deleted)
                {
                    // The new editor row is linked to its stored row through the required columns,
                    // so later edits can be written back to the right row.
                    DataRow dataRow = this.definitionDataRowInfoHelper.NewDataRow(editorTable, variableGroup);
                    WriteInDataRow(variableGroup, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }

            /// <summary>
            /// Writes the data from the database object to an <see cref="EditorTable"/> representing a rich content dialog.
            /// </summary>
            /// <param name="variableGroup">The database value object representing the variable description node</param>
            /// <param name="dataRow">The data row object holding new data</param>
            /// <exception cref="ArgumentNullException">One of the parameters is <c>null</c></exception>
            internal override void WriteInDataRow(Row<TpdbGroupsColumns> variableGroup, DataRow dataRow)
            {
                if (variableGroup != null && dataRow != null)
                {
                    dataRow["Name"] = variableGroup[TpdbGroupsColumns.Name];
                    dataRow["Activation"] = variableGroup[TpdbGroupsColumns.Activation];
                    dataRow["ActiveMode"] = variableGroup[TpdbGroupsColumns.ActiveMode];
                    dataRow["Enabled"] = variableGroup[TpdbGroupsColumns.Enabled];
                    dataRow["PercentDeadband"] = variableGroup[TpdbGroupsColumns.PercentDeadband];
                    dataRow["TimeBias"] = variableGroup[TpdbGroupsColumns.TimeBias];
                    dataRow["UpdateRate"] = variableGroup[TpdbGroupsColumns.UpdateRate];
                    dataRow["Comment"] = variableGroup[TpdbGroupsColumns.Comment];
                    // The stored async flags map to AccessMode: true gives Periode and false gives
                    // Direct. WriteInObject maps them back, Periode to true, so an unchanged row
                    // keeps the same flags over a full read and write cycle.
                    dataRow["WriteMode"] = (bool)variableGroup[TpdbGroupsColumns.AsyncWrite] ? AccessMode.Async : AccessMode.Sync;
                    dataRow["ReadMode"] = (bool)variableGroup[TpdbGroupsColumns.AsyncRead] ? AccessMode.Async : AccessMode.Sync;
                    dataRow["PlugInOptions"] = variableGroup[TpdbGroupsColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = variableGroup[TpdbGroupsColumns.PlugInSourceProjectID];
                }
            }

            /// <summary>
            /// Writes the data from an <see cref="EditorTable"/> representing a rich content dialog to the database object.
            /// </summary>
            /// <param name="variableGroup">The database value object representing the variable group node</param>
            /// <param name="dataRowInfo">The information for the rich content row holding the variable group data</param>
            /// <exception cref="ArgumentNullException">One of the parameters is <c>null</c></exception>
            internal override void WriteInObject(Row<TpdbGroupsColumns> variableGroup, DataRowInfo dataRowInfo, object dummyName)
            {
                // The cache is cleared before the values change, so any write, including a rename,
                // rebuilds the selection list.
                SetVariableGroupsEnumerationDirty();
                variableGroup[TpdbGroupsColumns.Name] = dataRowInfo.GetValue("Name", string.Empty);
                // A missing value falls back to the editor column default. For example, UpdateRate
                // becomes 250 and ReadMode becomes Periode, which is stored as AsyncRead true.
                variableGroup[TpdbGroupsColumns.Activation] = dataRowInfo.GetValue("Activation", dataRowInfo.DataRow.Table.Columns["Activation"].DefaultValue);
                variableGroup[TpdbGroupsColumns.ActiveMode] = dataRowInfo.GetValue("ActiveMode", dataRowInfo.DataRow.Table.Columns["ActiveMode"].DefaultValue);
                variableGroup[TpdbGroupsColumns.Enabled] = dataRowInfo.GetValue("Enabled", dataRowInfo.DataRow.Table.Columns["Enabled"].DefaultValue);
                variableGroup[TpdbGroupsColumns.PercentDeadband] = dataRowInfo.GetValue("PercentDeadband", dataRowInfo.DataRow.Table.Columns["PercentDeadband"].DefaultValue);
                variableGroup[TpdbGroupsColumns.TimeBias] = dataRowInfo.GetValue("TimeBias", dataRowInfo.DataRow.Table.Columns["TimeBias"].DefaultValue);
                variableGroup[TpdbGroupsColumns.UpdateRate] = dataRowInfo.GetValue("UpdateRate", dataRowInfo.DataRow.Table.Columns["UpdateRate"].DefaultValue);
                variableGroup[TpdbGroupsColumns.Comment] = dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
                // Only Periode is stored as true. Every other AccessMode value is stored as false,
                // which reads back as Direct.
                variableGroup[TpdbGroupsColumns.AsyncRead] = (AccessMode)dataRowInfo.GetValue("ReadMode", dataRowInfo.DataRow.Table.Columns["ReadMode"].DefaultValue) == AccessMode.Async;
                variableGroup[TpdbGroupsColumns.AsyncWrite] = (AccessMode)dataRowInfo.GetValue("WriteMode", dataRowInfo.DataRow.Table.Columns["WriteMode"].DefaultValue) == AccessMode.Async;
                variableGroup[TpdbGroupsColumns.PlugInOptions] = dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                // The source project ID is resolved by the project engine from the row, not copied
                // from a column.
                variableGroup[TpdbGroupsColumns.PlugInSourceProjectID] = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
            }

            /// <summary>
            /// Gets the next free variable default object name.
            /// </summary>
            /// <param name="viewNode">The currently selected view node</param>
            /// <param name="defaultPrefix">The default prefix to be used</param>
            /// <returns>An object name that is free to be set</returns>
            internal override string GetObjectDefaultName(Node viewNode, string defaultPrefix)
            {
                List<string> namesList = GetExistingVariableGroupNames();

                // Names are compared in lower case, as GetExistingVariableGroupNames returns them.
                // Counting starts at 1 and stops at the first free number. With prefix P and
                // existing groups "p1" and "P2", the result is "P3". A row named "p1" also blocks
                // "P1".
                string variableGroupName;
                int num = 1;
                do
                {
                    // The post-increment builds the name from the current number and moves to the
                    // next one, so a failed check tries num + 1.
                    variableGroupName = defaultPrefix + (num++).ToString();
                } while (namesList.Contains(variableGroupName.ToLowerInvariant()));

                return variableGroupName;
            }

            internal MelveLor.PDB.Collections.EnumerationValueCollection GetVariableGroupsEnumeration()
            {
                // The list is built lazily and cached. It is dropped whenever a group is created,
                // written or deleted, so every such path must call
                // SetVariableGroupsEnumerationDirty, or the selection list will show stale groups.
                if (variableGroupsEnumeration == null)
                {
                    variableGroupsEnumeration = new MelveLor.PDB.Collections.EnumerationValueCollection();
                    #region Add the internal "Devices" variable group that is needed for internal purposes or variables without a variable group.
                    // The group with ID 1 always comes first in the list, when it exists. The
                    // other groups follow, sorted by name. Code that picks a default group from
                    // this list depends on that order.
                    Row<TpdbGroupsColumns> variableGroupListRow = tpdbGroupsAll.Rows.FirstOrDefault(y => (int)y[TpdbGroupsColumns.ID] == 1);
                    if (variableGroupListRow != null)
                        variableGroupsEnumeration.Add(new MelveLor.PDB.Collections.EnumerationValue((object)variableGroupListRow, (object)(string)variableGroupListRow[TpdbGroupsColumns.Name]));
                    #endregion
                    #region Add all other variable groups, ordered by their name.
                    // ToList takes a snapshot, so the row collection is not enumerated while the
                    // list is being built. The row with ID 1 is left out here because it was
                    // already added above.
                    foreach (Row<TpdbGroupsColumns> variableGroupRow in tpdbGroupsAll.Rows.ToList().Where(y => !((int)y[TpdbGroupsColumns.ID] == 1)).OrderBy(x => x[TpdbGroupsColumns.Name]))
                        variableGroupsEnumeration.Add(new MelveLor.PDB.Collections.EnumerationValue((object)variableGroupRow, (object)(string)variableGroupRow[TpdbGroupsColumns.Name]));
                    #endregion
                }
                return variableGroupsEnumeration;
            }

            /// <summary>
            /// Prepare conditions of enumerations in case of new or deleted group.
            /// </summary>
            private void SetVariableGroupsEnumerationDirty()
            {
                // Clearing the cache makes the next call to GetVariableGroupsEnumeration rebuild
                // it from the current rows.
                variableGroupsEnumeration = null;
            }

            private void ModifyDefinition(DataRowInfoModified dataRowInfoModified, Row<TpdbGroupsColumns> variableGroup, Node nodeUpdated)
            {
                // Nothing is written when the edited row is not linked to a stored group.
                if (variableGroup != null)
                {
                    #region Write the modified values to the tpdb
                    // WriteInObject will call SetVariableGroupsEnumerationDirty();
                    WriteInObject((Row<TpdbGroupsColumns>)dataRowInfoModified.DataRow["ModelDefinition"], dataRowInfoModified, null);
                    #endregion
                    #region Update the view node
                    // The node text, the Name parameter and the plug-in flags are updated from the
                    // row just written. The update event is raised last, so listeners see the
                    // final values.
                    if (nodeUpdated != null)
                    {
                        nodeUpdated.Text = (string)variableGroup[TpdbGroupsColumns.Name];
                        nodeUpdated.DBParameters[TpdbGroupsColumns.Name.ToString()].Value = (object)(string)variableGroup[TpdbGroupsColumns.Name];
                        this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(nodeUpdated, dataRowInfoModified.DataRow);
                        this.dataAccessSystemHelper.DataAccessSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.DataAccess, nodeUpdated.Key));
                    }
                    #endregion
                }
            }

            /// <summary>
            /// Returns a list with existing variable group names in lower case.
            /// </summary>
            /// <returns>Returns a list with existing variable group names in lower case</returns>
            private List<string> GetExistingVariableGroupNames()
            {
                List<string> namesList = new List<string>();

                // ToString on the stored name value, in lower case, for case-insensitive matching.
                foreach (Row<TpdbGroupsColumns> variableGroup in this.tpdbGroupsAll.Rows.ToList())
                    namesList.Add(((object)variableGroup[TpdbGroupsColumns.Name]).ToString().ToLowerInvariant());

                return namesList;
            }

            /// <summary>
            /// The stored row is deleted first. The delete event is then raised while the node is
            /// still in the tree, so handlers can still find it by key. After that the node is
            /// removed. The method returns true once these steps have run.
            /// </summary>
            private bool RemoveVariableGroup(Node viewNodeDelete, Row<TpdbGroupsColumns> variableGroupDelete, bool withEvent)
            {
                DeleteVariableGroup(variableGroupDelete);
                if (withEvent)
                    this.dataAccessSystemHelper.DataAccessSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.DataAccess, viewNodeDelete.Key));
                this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
                return true;
            }

            private Row<TpdbGroupsColumns> CreateNewVariableGroup(DataRow dataRow, string name)
            {
                // A new row starts with plug-in options 0 and the given name, then is added to the
                // table before it is linked to the editor row.
                Row<TpdbGroupsColumns> variableGroup = this.tpdbGroupsAll.NewRow();
                variableGroup[TpdbGroupsColumns.PlugInOptions] = 0;
                variableGroup[TpdbGroupsColumns.Name] = name;
                this.tpdbGroupsAll.AddRow(variableGroup, false);

                // This link lets WriteInObject and ModifyDefinitions find the stored row from the
                // editor row.
                this.definitionDataRowInfoHelper.SetDefinition(dataRow, variableGroup);
                // A new group changes the selection list, so the cached list is dropped.
                SetVariableGroupsEnumerationDirty();
                return variableGroup;
            }

            /// <summary>
            /// Builds a bare node for this data access system, and the caller adds its parameters.
            /// </summary>
            private Node CreateVariableGroup(NodeTypes nodeType, string name, string key, string parentKey, string symbol, EditFunctions functions)
            {
                Node node = new Node(this.dataAccessSystemHelper.DataAccessSystem.SystemType, nodeType, name, key, parentKey);
                node.Symbol = symbol;
                node.Functions = functions;

                return node;
            }

            /// <summary>
            /// The method returns to its caller once the row delete has finished. The cache is
            /// cleared before the delete.
            /// </summary>
            private void DeleteVariableGroup(Row<TpdbGroupsColumns> variableGroupToDelete)
            {
                SetVariableGroupsEnumerationDirty();
                this.tpdbGroupsAll.DeleteRowAsync(variableGroupToDelete).GetAwaiter().GetResult();
            }
        }
        #endregion
    }
}
