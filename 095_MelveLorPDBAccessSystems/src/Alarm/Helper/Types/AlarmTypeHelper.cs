/*
 * Keeps alarm type definitions from the project database's TalaTypes table in step with tree view
 * nodes and with editable EditorTable grids. The BitBlock mode and every other AlarmTypeMode each
 * get their own node keys, captions and columns. AlarmTypeHelper answers each GroupsHelper
 * callback by handing it to a private nested GroupDefinitionHelper, which holds the TalaTypes,
 * TidxGroups and TidxTexts tables for the whole lifetime. Grids are filled through GetEditorTable,
 * CreateNewDataRow and WriteInDataRow, and saved back through WriteInObject. A new type links
 * three rows: the type, a text group under a parent group found at construction, and a text. A
 * cached, name-sorted enumeration of the mode's types is cleared whenever a type is created,
 * renamed or deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;

using MelveLor.PDB.Access.Systems;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Alarm.Helper.Types
{
    /// <summary>
    /// Thin adapter: every override below forwards to the single GroupDefinitionHelper built in the
    /// constructor, adding only grid state handling around the calls.
    /// </summary>
    internal class AlarmTypeHelper : GroupsHelper<AlarmSystemHelper>
    {
        #region Constructor

        /// <summary>
        /// The mode is fixed here for the life of the helper, because the nested helper chooses its
        /// keys, node type and table filter from it once, in its own constructor.
        /// </summary>
        public AlarmTypeHelper(AlarmSystemHelper systemHelper, AlarmTypeMode modeType)
            : base(systemHelper)
        {
            alarmSystemHelper = systemHelper;
            definitionHelper = new GroupDefinitionHelper(alarmSystemHelper, modeType);
        }

        #endregion // Constructor

        #region GroupsHelper members

        /// <summary>
        /// Builds one view node per stored type of this mode under the given parent, without
        /// raising node-added events.
        /// </summary>
        internal override void Initialize(Node viewNodeParent)
        {
            this.definitionHelper.Initialize(viewNodeParent);
        }

        /// <summary>
        /// Creates a type with a unique default name and its view node. No node-added event is
        /// raised (withEvent false), so the caller must refresh the view itself.
        /// </summary>
        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            return this.definitionHelper.AddDefinition(viewNodeParent, false);
        }

        /// <summary>
        /// Returns false when the node has no linked type. Otherwise the row is deleted and the
        /// node removed, again without the before-delete event.
        /// </summary>
        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            return this.definitionHelper.RemoveDefinition(viewNodeDelete, false);
        }

        /// <summary>
        /// Returns a one-row grid for a single type node, or null when the node carries no type.
        /// </summary>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            EditorTable editorTable = this.definitionHelper.GetDefinition(viewNode);
            if (editorTable != null)
            {
                // AcceptChanges marks the freshly loaded rows as unchanged, so a later
                // EditorTableHelper only reports the user's own edits as modified. EndInit closes
                // the BeginInit opened in GetEditorTable.
                editorTable.ParentNode = viewNode;
                (editorTable as System.Data.DataTable).AcceptChanges();
                (editorTable as System.Data.DataTable).EndInit();

                return editorTable;
            }
            return null;
        }

        /// <summary>
        /// Saves a one-row property grid. Plug-in flags are folded into the options column first,
        /// so that WriteInObject then copies the merged PlugInOptions value.
        /// </summary>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            this.alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            // The helper classifies grid rows as added, modified or deleted, with "Name" as the
            // naming column.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            // Expects at least one modified row and uses only the first. The type node's parent is
            // looked up by ParentKey in FlatNodes, because the nested ModifyDefinition searches
            // for the type node below that parent.
            this.definitionHelper.ModifyDefinition(this.alarmSystemHelper.AlarmSystem.SystemRoot.FlatNodes[viewNode.ParentKey], editorTableHelper.ModifiedRows[0]);
            (editorTable as System.Data.DataTable).AcceptChanges();
        }

        /// <summary>
        /// Returns a grid listing every type of this mode (deleted rows are skipped in
        /// CreateNewDataRow), or null when no grid could be built.
        /// </summary>
        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            EditorTable editorTable = this.definitionHelper.GetDefinitions(viewNode);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                (editorTable as System.Data.DataTable).AcceptChanges();
                (editorTable as System.Data.DataTable).EndInit();

                return editorTable;
            }
            return null;
        }

        /// <summary>
        /// Saves a list grid in three passes: deleted rows first, then added rows, which become new
        /// database rows and nodes, then modified rows. Each pass raises node events. AcceptChanges
        /// at the end keeps the same edits from being applied again on the next save.
        /// </summary>
        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            this.alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            this.definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
            (editorTable as System.Data.DataTable).AcceptChanges();
        }

        #endregion // GroupsHelper members

        #region Public methods

        /// <summary>
        /// Exposes the nested helper's cached enumeration. The collection object changes after any
        /// create, rename or delete, so callers should not hold on to it.
        /// </summary>
        internal EnumerationValueCollection GetTypesEnumeration()
        {
            return this.definitionHelper.GetTypesEnumeration();
        }

        #endregion // Public methods

        #region Member

        /// <summary>
        /// Same instance as the base class receives; kept typed for direct access to AlarmSystem
        /// and ResTexts.
        /// </summary>
        private readonly AlarmSystemHelper alarmSystemHelper;
        /// <summary>
        /// Sole worker for all overrides above; created once per mode.
        /// </summary>
        private readonly GroupDefinitionHelper definitionHelper;

        #endregion // Member

        /// <summary>
        /// Does the actual row and node work for one AlarmTypeMode. It also keeps the TalaTypes,
        /// TidxGroups and TidxTexts relations consistent when types are created or renamed.
        /// </summary>
        private class GroupDefinitionHelper : GroupDefinitionHelper<AlarmSystemHelper, Row<TalaTypesColumns>>
        {
            #region Constructor

            /// <summary>
            /// The mode picks the node key root, the per-type key prefix, the node type and the
            /// default name prefix. The tables and the parent text group ID are then resolved once
            /// and reused by every later call.
            /// </summary>
            internal GroupDefinitionHelper(AlarmSystemHelper systemHelper, AlarmTypeMode typeMode)
                : base(systemHelper)
            {
                // Cache some fields
                this.alarmSystemHelper = systemHelper;

                // Various meaning depending on typeMode
                this.typeMode = typeMode;
                // Only BitBlock gets the bit-block keys; every other mode value, Numrical
                // included, falls into the value branch.
                if (this.typeMode == AlarmTypeMode.BitBlock)
                {
                    this.keyRoot = "BitBlockAlarmTypes";
                    this.alarmTypeKey = "BitBlockAlarmType";
                    this.nodeType = NodeTypes.AlarmEvalTextGroupParaBitBlock;
                    this.definitionDefaultPrefix = this.alarmSystemHelper.ResTexts.GetText("BitBlockAlarmType.New");
                }
                else
                {
                    this.keyRoot = "ValueAlarmTypes";
                    this.alarmTypeKey = "ValueAlarmType";
                    this.nodeType = NodeTypes.AlarmEvalTextGroupParaValue;
                    this.definitionDefaultPrefix = this.alarmSystemHelper.ResTexts.GetText("ValueAlarmType.New");
                }

                // The three tables come from the same project file container, so rows created
                // later in one of them can be related to rows in the others.
                this.talaTypesAll = this.alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TalaTypes>();
                this.tidxGroupsAll = this.alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxGroups>();
                this.tidxTextsAll = this.alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxTexts>();

                // Must run after the table assignments above, because the lookup reads
                // tidxGroupsAll.
                this.alarmTypesTidxGroupParentID = this.GetAlarmTypesTextGroupParentID();
            }

            #endregion // Constructor


            #region GroupDefinitionHelper<AlarmSystemHelper, Row<TalaTypesColumns>> members

            /// <summary>
            /// Filters TalaTypes by the Type column, which holds the mode as an int. Nodes are
            /// added without events, which fits the initial tree build.
            /// </summary>
            internal override void Initialize(Node viewNode)
            {
                // Use Linq            
                foreach (var definition in this.talaTypesAll.Rows.Where(x => (int)x[TalaTypesColumns.Type] == (int)this.typeMode))
                {
                    this.AddViewNode(viewNode, definition, false);
                }
            }

            /// <summary>
            /// Fills a fresh grid with one row per type of this mode. ToList snapshots the filtered
            /// rows before rows are created. Plug-in flag columns and source project data are added
            /// after the rows exist.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode)
            {
                EditorTable editorTable = this.GetEditorTable(viewNode);
                if (editorTable != null && this.talaTypesAll != null)
                {
                    // Use Linq
                    foreach (Row<TalaTypesColumns> definition in this.talaTypesAll.Rows.Where(def => (int)def[TalaTypesColumns.Type] == (int)this.typeMode).ToList())
                    {
                        this.CreateNewDataRow(editorTable, definition);
                    }
                }

                this.alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
                this.alarmSystemHelper.AlarmSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);

                return editorTable;
            }

            /// <summary>
            /// Single-type variant: finds the TalaTypes row behind the node. When there is none,
            /// editorTable stays null and that null goes through the plug-in calls and is returned.
            /// </summary>
            internal override EditorTable GetDefinition(Node viewNode)
            {
                EditorTable editorTable = null;
                Row<TalaTypesColumns> definition = this.definitionViewNodeHelper.GetDefinition(viewNode);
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
            /// Each grid row added by the user becomes new linked database rows. The grid values
            /// are copied in, and then a view node is added with an event. A null dummyName is
            /// passed, as WriteInObject ignores it.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    Row<TalaTypesColumns> alarmType = CreateNewAlarmType(dataRowInfo.DataRow, dataRowInfo.Name);
                    this.WriteInObject(alarmType, dataRowInfo, null);

                    this.AddViewNode(viewNodeParent, alarmType, true);
                }
            }

            /// <summary>
            /// Builds a throwaway grid only to hold one new row named by GetObjectDefaultName.
            /// WriteInObject can then take the grid's column defaults as the new type's values. The
            /// using block disposes the grid once the node exists; null is returned only when no
            /// grid could be created.
            /// </summary>
            internal override Node AddDefinition(Node viewNodeParent, bool withEvent)
            {
                using (EditorTable editorTable = this.GetEditorTable(viewNodeParent))
                {
                    if (editorTable != null)
                    {
                        string objectName = this.GetObjectDefaultName(viewNodeParent, this.definitionDefaultPrefix);
                        // The added row carries the unique name in its "Name" column, so
                        // CreateNewAlarmType and the helper below see the same name.
                        System.Data.DataRow dataRow = this.definitionDataRowInfoHelper.AddNewDataRow(editorTable, "Name", objectName);
                        Row<TalaTypesColumns> newAlarmType = this.CreateNewAlarmType(dataRow, objectName);
                        // The grid is brand new, so AddedRows[0] is exactly the row added just
                        // above.
                        EditorTableHelper tempHelper = new EditorTableHelper(editorTable, "Name");
                        this.WriteInObject(newAlarmType, tempHelper.AddedRows[0], string.Empty);

                        return this.AddViewNode(viewNodeParent, newAlarmType, withEvent);
                    }
                }
                return null;
            }

            /// <summary>
            /// Pairs each deleted grid row with its type row and view node under the given parent.
            /// Each pair is then removed with a before-delete event.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                Dictionary<Row<TalaTypesColumns>, Node> alarmTypeForDelete = this.definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.DeletedRows);
                foreach (Row<TalaTypesColumns> alarmType in alarmTypeForDelete.Keys)
                {
                    this.RemoveAlarmType(alarmTypeForDelete[alarmType], alarmType, true);
                }
            }

            /// <summary>
            /// Returns false without touching anything when the node has no linked type.
            /// </summary>
            internal override bool RemoveDefinition(Node viewNodeDelete, bool withEvent)
            {
                Row<TalaTypesColumns> alarmTypeDelete = this.definitionViewNodeHelper.GetDefinition(viewNodeDelete);
                return alarmTypeDelete != null ? this.RemoveAlarmType(viewNodeDelete, alarmTypeDelete, withEvent) : false;
            }

            /// <summary>
            /// Builds the type-to-node map once for all modified rows; ConvertAll only widens the
            /// list to the base DataRowInfo type. A type with no node in the map is still saved,
            /// but no node is updated and no event is raised.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                Dictionary<Row<TalaTypesColumns>, Node> nodeList = this.definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.ModifiedRows.ConvertAll<DataRowInfo>(x => x));
                foreach (DataRowInfoModified rowInfo in editorTableHelper.ModifiedRows)
                {
                    // The hidden ModelDefinition column of each grid row carries the TalaTypes row
                    // it edits; a null rowInfo yields a null type, and the private overload skips
                    // it.
                    Row<TalaTypesColumns> alarmType = (Row<TalaTypesColumns>)(rowInfo != null ? rowInfo.DataRow["ModelDefinition"] : null);
                    ModifyDefinition(rowInfo, alarmType, (alarmType != null && nodeList.ContainsKey(alarmType)) ? nodeList[alarmType] : null);
                }
            }

            /// <summary>
            /// Single-row variant: finds the type's node directly below the given parent instead of
            /// through a prebuilt map.
            /// </summary>
            internal override void ModifyDefinition(Node viewNodeParent, DataRowInfoModified dataRowInfoModified)
            {
                Row<TalaTypesColumns> alarmType = (Row<TalaTypesColumns>)(dataRowInfoModified != null ? dataRowInfoModified.DataRow["ModelDefinition"] : null);
                this.ModifyDefinition(dataRowInfoModified, alarmType, this.definitionViewNodeHelper.FindViewNode(viewNodeParent, alarmType));
            }

            /// <summary>
            /// Builds the empty grid shape for this mode. BeginInit here stays open until the
            /// public callers run EndInit after filling rows. The column defaults matter:
            /// WriteInObject falls back to them when a grid value is missing.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                (editorTable as System.Data.DataTable).BeginInit();
                editorTable.Configuration = this.GetConfiguration(viewNode);
                if (this.typeMode == AlarmTypeMode.BitBlock)
                {
                    // The property object type name and the symbol differ by mode; for BitBlock
                    // the symbol is set after the Functions line below.
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.BitBlockAlarmTypeNode";
                    editorTable.Caption = this.alarmSystemHelper.ResTexts.GetText("BitBlockAlarmTypes.Caption");
                    editorTable.CaptionItems = this.alarmSystemHelper.ResTexts.GetText("BitBlockAlarmType.Caption");
                    editorTable.CreateAddRowService(this.alarmSystemHelper.ResTexts.GetText("BitBlockAlarmType.New"), "Name");
                }
                else
                {
                    // Value mode sets its symbol here; BitBlock's "AlarmTypeBitBlock" is assigned
                    // a few lines down.
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ValueAlarmTypeNode";
                    editorTable.Symbol = "AlarmTypeValue";
                    editorTable.Caption = this.alarmSystemHelper.ResTexts.GetText("ValueAlarmTypes.Caption");
                    editorTable.CaptionItems = this.alarmSystemHelper.ResTexts.GetText("ValueAlarmType.Caption");
                    editorTable.CreateAddRowService(this.alarmSystemHelper.ResTexts.GetText("ValueAlarmType.New"), "Name");
                }
                // Grid rows can be copied, pasted, removed and searched. The same set is given to
                // each type node in CreateNewViewNode.
                editorTable.Functions = EditFunctions.Copy | EditFunctions.Paste | EditFunctions.Remove | EditFunctions.Find;
                if (this.typeMode == AlarmTypeMode.BitBlock)
                {
                    editorTable.Symbol = "AlarmTypeBitBlock";
                }
                // Helper-owned columns are added before the type columns. Both reads and writes
                // address columns by name, so their order does not affect them.
                this.definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);
                (editorTable as System.Data.DataTable).Columns.Add<string>("Name", string.Empty, true);
                (editorTable as System.Data.DataTable).Columns.Add<string>("Comment", string.Empty, false);
                (editorTable as System.Data.DataTable).Columns.Add<string>("DefaultValue", string.Empty, false);
                (editorTable as System.Data.DataTable).Columns.Add<int>("PriorityMode", 2, false);
                (editorTable as System.Data.DataTable).Columns.Add<int>("Param1Mode", 0, false);
                (editorTable as System.Data.DataTable).Columns.Add<int>("Param2Mode", 2, false);
                (editorTable as System.Data.DataTable).Columns.Add<int>("TextMode", 0, false);
                (editorTable as System.Data.DataTable).Columns.Add<int>("AckVarMode", 0, false);
                (editorTable as System.Data.DataTable).Columns.Add<int>("StateVarMode", 0, false);
                (editorTable as System.Data.DataTable).Columns.Add<int>("AlarmClassMode", 1, false);
                (editorTable as System.Data.DataTable).Columns.Add<int>("PlugInOptions", 0, false);
                (editorTable as System.Data.DataTable).Columns.Add("PlugInSourceProjectID", typeof(int));

                // ResetMode exists only for Numrical grids. WriteInDataRow and WriteInObject test
                // the same condition, so all three must change together.
                if (this.typeMode == AlarmTypeMode.Numrical)
                {
                    (editorTable as System.Data.DataTable).Columns.Add<int>("ResetMode", 0, false);
                }

                // Text columns are appended last; WriteInDataRow fills them through
                // Global.SetTextInfosToDataRow.
                Global.CreateEditortableTextColumns(this.alarmSystemHelper.AlarmSystem.ProjectEngine, editorTable);

                return editorTable;
            }

            /// <summary>
            /// Describes how each grid column is shown. Name, Comment and DefaultValue are text
            /// boxes with invalid-input rules for the node's system and node type. The mode columns
            /// are captioned combo boxes with values 0 to n-1 and captions from resource keys
            /// ending in ".EnumValue." plus the value.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configuration = new ConfigurationDictionary(this.alarmSystemHelper.ResTexts);
                configuration.AddInvisibleConfigurationEntry("ParamNames");
                ConfigurationEntry entry;
                entry = configuration.AddVisibleConfigurationEntry("Name", FieldType.NameTextBox, "ValueAlarmType.Parameter.Name");
                // Keeps the Name column frozen at index 1 while scrolling sideways.
                entry.FrozenColumnIndex = 1;
                entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Control, viewNode.SystemType, viewNode.NodeType, false, entry.ClipboardName, -1);
                entry = configuration.AddVisibleConfigurationEntry("Comment", FieldType.NameTextBox, "ValueAlarmType.Parameter.Comment");
                entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Control, viewNode.SystemType, viewNode.NodeType, false, entry.ClipboardName, -1);
                entry = configuration.AddVisibleConfigurationEntry("DefaultValue", FieldType.NameTextBox, "ValueAlarmType.Parameter.DefaultValue");
                entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Control, viewNode.SystemType, viewNode.NodeType, false, entry.ClipboardName, -1);

                entry = configuration.AddVisibleConfigurationEntry("PriorityMode", FieldType.CaptionedComboBoxInt, "ValueAlarmType.Parameter.PriorityMode");
                // Three entries: values 0, 1 and 2, with captions from keys ending ".EnumValue.0",
                // ".1" and ".2".
                for (int i = 0; i < 3; i++)
                {
                    entry.EnumerationValues.Add(new EnumerationValue(i, this.alarmSystemHelper.ResTexts.GetText("ValueAlarmType.Parameter.PriorityMode.EnumValue." + i.ToString())));
                }

                entry = configuration.AddVisibleConfigurationEntry("Param1Mode", FieldType.CaptionedComboBoxInt, "ValueAlarmType.Parameter.Parameter1Mode");
                // Param1Mode reuses the TextMode caption keys, so its two values show the same
                // captions as TextMode.
                for (int i = 0; i < 2; i++)
                {
                    entry.EnumerationValues.Add(new EnumerationValue(i, this.alarmSystemHelper.ResTexts.GetText("ValueAlarmType.Parameter.TextMode.EnumValue." + i.ToString())));
                }

                entry = configuration.AddVisibleConfigurationEntry("TextMode", FieldType.CaptionedComboBoxInt, "ValueAlarmType.Parameter.TextMode");
                for (int i = 0; i < 2; i++)
                {
                    entry.EnumerationValues.Add(new EnumerationValue(i, this.alarmSystemHelper.ResTexts.GetText("ValueAlarmType.Parameter.TextMode.EnumValue." + i.ToString())));
                }

                entry = configuration.AddVisibleConfigurationEntry("AckVarMode", FieldType.CaptionedComboBoxInt, "ValueAlarmType.Parameter.AcknowledgeItemMode");
                // AckVarMode and StateVarMode share the ItemMode caption keys, two values each.
                for (int i = 0; i < 2; i++)
                {
                    entry.EnumerationValues.Add(new EnumerationValue(i, this.alarmSystemHelper.ResTexts.GetText("ValueAlarmType.Parameter.ItemMode.EnumValue." + i.ToString())));
                }

                entry = configuration.AddVisibleConfigurationEntry("StateVarMode", FieldType.CaptionedComboBoxInt, "ValueAlarmType.Parameter.StateItemMode");
                for (int i = 0; i < 2; i++)
                {
                    entry.EnumerationValues.Add(new EnumerationValue(i, this.alarmSystemHelper.ResTexts.GetText("ValueAlarmType.Parameter.ItemMode.EnumValue." + i.ToString())));
                }

                entry = configuration.AddVisibleConfigurationEntry("Param2Mode", FieldType.CaptionedComboBoxInt, "ValueAlarmType.Parameter.Parameter2Mode");
                // Param2Mode has three values (0 to 2); its default of 2 selects the last one.
                for (int i = 0; i < 3; i++)
                {
                    entry.EnumerationValues.Add(new EnumerationValue(i, this.alarmSystemHelper.ResTexts.GetText("ValueAlarmType.Parameter.Parameter2Mode.EnumValue." + i.ToString())));
                }

                entry = configuration.AddVisibleConfigurationEntry("AlarmClassMode", FieldType.CaptionedComboBoxInt, "ValueAlarmType.Parameter.AlarmClassMode");
                // Two values; the grid default of 1 selects the second.
                for (int i = 0; i < 2; i++)
                {
                    entry.EnumerationValues.Add(new EnumerationValue(i, this.alarmSystemHelper.ResTexts.GetText("ValueAlarmType.Parameter.AlarmClassMode.EnumValue." + i.ToString())));
                }

                // Numrical types show ResetMode with three values. Other modes register it only as
                // an invisible entry.
                if (this.typeMode == AlarmTypeMode.Numrical)
                {
                    entry = configuration.AddVisibleConfigurationEntry("ResetMode", FieldType.CaptionedComboBoxInt, "ValueAlarmType.Parameter.ResetMode");
                    for (int i = 0; i < 3; i++)
                    {
                        entry.EnumerationValues.Add(new EnumerationValue(i, this.alarmSystemHelper.ResTexts.GetText("ValueAlarmType.Parameter.ResetMode.EnumValue." + i.ToString())));
                    }
                }
                else
                {
                    configuration.AddInvisibleConfigurationEntry("ResetMode");
                }

                return configuration;
            }

            /// <summary>
            /// Creates the node, attaches it to the system root, and raises the node-added event
            /// only when asked, so bulk loading stays quiet.
            /// </summary>
            internal override Node AddViewNode(Node viewNodeParent, Row<TalaTypesColumns> alarmType, bool withEvent)
            {
                Node alarmTypeNode = this.CreateNewViewNode(viewNodeParent, alarmType);
                this.alarmSystemHelper.AlarmSystem.SystemRoot.AddSubNode(alarmTypeNode);
                if (withEvent)
                {
                    this.alarmSystemHelper.AlarmSystem.OnAfterNodeAdded(new NodeEventArgs(alarmTypeNode.SystemType, alarmTypeNode.Key));
                }

                return alarmTypeNode;
            }

            /// <summary>
            /// Node keys join the mode's key prefix and the database ID. For example, ID 7 in
            /// BitBlock mode gives "BitBlockAlarmType7" under parent key "BitBlockAlarmTypes". A
            /// null or DBNull PlugInOptions becomes 0 before the flags are copied onto the node.
            /// </summary>
            internal override Node CreateNewViewNode(Node viewNodeParent, Row<TalaTypesColumns> alarmType)
            {
                int dbIndex = (int)alarmType[TalaTypesColumns.ID];
                string alarmTypeName = (string)alarmType[TalaTypesColumns.Name];
                int plugInOptions = alarmType[TalaTypesColumns.PlugInOptions] != null && alarmType[TalaTypesColumns.PlugInOptions] != DBNull.Value ? (int)alarmType[TalaTypesColumns.PlugInOptions] : 0;

                string symbol = "AlarmGroup";
                EditFunctions functions = EditFunctions.Copy | EditFunctions.Paste | EditFunctions.Remove | EditFunctions.Find;
                Node alarmTypeNode = this.CreateAlarmType(alarmTypeName, this.alarmTypeKey + dbIndex.ToString(), this.keyRoot, symbol, functions);
                // Stores the row on the node under "ModelDefinition", the same name the grid rows
                // use for their type.
                alarmTypeNode.DBParameters.Add("ModelDefinition", new DBParameter(alarmType));
                this.alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(alarmTypeNode, plugInOptions);

                return alarmTypeNode;
            }

            /// <summary>
            /// Rows in the Deleted state get no grid row, so grids only show live types.
            /// </summary>
            internal override void CreateNewDataRow(EditorTable editorTable, Row<TalaTypesColumns> alarmType)
            {
                if (alarmType.State != RowState.Deleted)
                {
                    // The row comes from the info helper rather than editorTable.NewRow, so it is
                    // already tied to this type before its values are written.
                    System.Data.DataRow dataRow = this.definitionDataRowInfoHelper.NewDataRow(editorTable, alarmType);
                    this.WriteInDataRow(alarmType, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }

            /// <summary>
            /// Copies stored values into the grid row column by column. A null type or row does
            /// nothing.
            /// </summary>
            internal override void WriteInDataRow(Row<TalaTypesColumns> alarmType, System.Data.DataRow dataRow)
            {
                if (alarmType != null && dataRow != null)
                {
                    dataRow["Name"] = alarmType[TalaTypesColumns.Name];
                    dataRow["AckVarMode"] = alarmType[TalaTypesColumns.AckVarMode];
                    dataRow["AlarmClassMode"] = alarmType[TalaTypesColumns.AlarmClassMode];
                    dataRow["Comment"] = alarmType[TalaTypesColumns.Comment];
                    dataRow["DefaultValue"] = alarmType[TalaTypesColumns.DefaultValue];
                    dataRow["Param1Mode"] = alarmType[TalaTypesColumns.Param1Mode];
                    dataRow["Param2Mode"] = alarmType[TalaTypesColumns.Param2Mode];
                    dataRow["PriorityMode"] = alarmType[TalaTypesColumns.PriorityMode];
                    dataRow["StateVarMode"] = alarmType[TalaTypesColumns.StateVarMode];
                    dataRow["TextMode"] = alarmType[TalaTypesColumns.TextMode];
                    dataRow["PlugInOptions"] = alarmType[TalaTypesColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = alarmType[TalaTypesColumns.PlugInSourceProjectID];

                    if (typeMode == AlarmTypeMode.Numrical)
                    {
                        // Cast to int here, while the other columns are copied as stored.
                        dataRow["ResetMode"] = (int)alarmType[TalaTypesColumns.ResetMode];
                    }

                    // The text row is found among the type's parent rows; CreateNewAlarmType sets
                    // up that relation.
                    Global.SetTextInfosToDataRow(this.alarmSystemHelper.AlarmSystem.ProjectEngine, Global.GetText(alarmType.ParentRows), dataRow);
                }
            }

            /// <summary>
            /// Writes one grid row back into a type and its linked group and text rows. The group
            /// is the first child of the TalaTypes-to-TidxGroups relation. Missing grid values fall
            /// back to the grid column's default.
            /// </summary>
            internal override void WriteInObject(Row<TalaTypesColumns> alarmType, DataRowInfo dataRowInfo, object dummyName)
            {
                Row<TidxTextsColumns> text = Global.GetText(alarmType.ParentRows);
                Row<TidxGroupsColumns> definitionGroup = (Row<TidxGroupsColumns>)((alarmType.ChildRows.Where(kvp => kvp.Key is TalaTypes.RelationshipTalaTypesTidxGroups)).FirstOrDefault().Value).First();
                // Renaming is handled only when the name actually changes. The text is renamed
                // with the "AlaType" prefix, so "Overheat" becomes "AlaTypeOverheat". The group
                // takes the plain name, and the enumeration cache is cleared.
                if ((string)alarmType[TalaTypesColumns.Name] != (string)dataRowInfo.GetValue("Name", string.Empty))
                {
                    alarmType[TalaTypesColumns.Name] = dataRowInfo.GetValue("Name", string.Empty);
                    if (text != null)
                    {
                        text[TidxTextsColumns.Name] = AlarmTypePrefix + alarmType[TalaTypesColumns.Name]?.ToString();
                    }
                    if (definitionGroup != null)
                    {
                        definitionGroup[TidxGroupsColumns.Name] = alarmType[TalaTypesColumns.Name];
                    }
                    this.SetTypesEnumurationDirty();
                }
                alarmType[TalaTypesColumns.AckVarMode] = (int)dataRowInfo.GetValue("AckVarMode", dataRowInfo.DataRow.Table.Columns["AckVarMode"].DefaultValue);
                alarmType[TalaTypesColumns.AlarmClassMode] = (int)dataRowInfo.GetValue("AlarmClassMode", dataRowInfo.DataRow.Table.Columns["AlarmClassMode"].DefaultValue);
                alarmType[TalaTypesColumns.Comment] = dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
                alarmType[TalaTypesColumns.DefaultValue] = dataRowInfo.GetValue("DefaultValue", dataRowInfo.DataRow.Table.Columns["DefaultValue"].DefaultValue);
                alarmType[TalaTypesColumns.Param1Mode] = (int)dataRowInfo.GetValue("Param1Mode", dataRowInfo.DataRow.Table.Columns["Param1Mode"].DefaultValue);
                alarmType[TalaTypesColumns.Param2Mode] = (int)dataRowInfo.GetValue("Param2Mode", dataRowInfo.DataRow.Table.Columns["Param2Mode"].DefaultValue);
                alarmType[TalaTypesColumns.PriorityMode] = (int)dataRowInfo.GetValue("PriorityMode", dataRowInfo.DataRow.Table.Columns["PriorityMode"].DefaultValue);
                alarmType[TalaTypesColumns.StateVarMode] = (int)dataRowInfo.GetValue("StateVarMode", dataRowInfo.DataRow.Table.Columns["StateVarMode"].DefaultValue);
                alarmType[TalaTypesColumns.TextMode] = (int)dataRowInfo.GetValue("TextMode", dataRowInfo.DataRow.Table.Columns["TextMode"].DefaultValue);
                alarmType[TalaTypesColumns.PlugInOptions] = dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                // The source project ID comes from the project engine's reading of the grid row,
                // not straight from its column.
                alarmType[TalaTypesColumns.PlugInSourceProjectID] = this.alarmSystemHelper.AlarmSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
                if (typeMode == AlarmTypeMode.Numrical)
                {
                    alarmType[TalaTypesColumns.ResetMode] = (int)dataRowInfo.GetValue("ResetMode", dataRowInfo.DataRow.Table.Columns["ResetMode"].DefaultValue);
                }
                else
                {
                    // Non-Numrical types always store ResetMode 0, whatever the grid holds, since
                    // their grid has no such column.
                    alarmType[TalaTypesColumns.ResetMode] = 0;
                }

                // The group's PlugInOptions mirrors the type's value, so both rows carry the same
                // flags.
                if (definitionGroup != null)
                {
                    definitionGroup[TidxGroupsColumns.PlugInOptions] = alarmType[TalaTypesColumns.PlugInOptions];
                }

                // Text details from the grid go into the linked text row last, after any rename
                // above.
                Global.SetTextInfosToDefinition(this.alarmSystemHelper.AlarmSystem.ProjectEngine, dataRowInfo, text);
            }

            /// <summary>
            /// Counts up from suffix 1 until the lowered name is unused. For example, prefix "New"
            /// with "new1" and "new2" present yields "New3". The search ends because the name list
            /// is finite.
            /// </summary>
            internal override string GetObjectDefaultName(Node viewNodeParent, string defaultPrefix)
            {
                List<string> existingNames = this.GetExistingAlarmTypeNames(viewNodeParent);
                string objectName;
                int nameSuffix = 1;
                do
                {
                    objectName = defaultPrefix + nameSuffix++;
                } while (existingNames.Contains(objectName.ToLowerInvariant()));

                return objectName;
            }
            #endregion // GroupDefinitionHelper<AlarmSystemHelper, Row<TalaTypesColumns>> members

            #region Public methods

            /// <summary>
            /// Built lazily and cached. It contains this mode's types that are not Deleted, sorted
            /// by Name; each value is the row itself, captioned with its name. A null table leaves
            /// the collection empty.
            /// </summary>
            internal EnumerationValueCollection GetTypesEnumeration()
            {
                if (this.typesEnumeration == null)
                {
                    this.typesEnumeration = new EnumerationValueCollection();

                    var talaTypes = this.talaTypesAll?.Rows.ToList().Where(y => (int)y[TalaTypesColumns.Type] == (int)this.typeMode && y.State != RowState.Deleted).OrderBy(x => x[TalaTypesColumns.Name]);

                    if(talaTypes != null)
                    {
                        foreach(var type in talaTypes)
                        {
                            this.typesEnumeration.Add(new EnumerationValue(type, (string)type[TalaTypesColumns.Name]));
                        }
                    }


                }
                return this.typesEnumeration;
            }

            #endregion // Public methods

            #region Private methods

            /// <summary>
            /// A null cache is the stale marker; the next GetTypesEnumeration call rebuilds it.
            /// </summary>
            private void SetTypesEnumurationDirty()
            {
                this.typesEnumeration = null;
            }

            /// <summary>
            /// Writes the grid row into its type. If a node is known, it then updates the node's
            /// text and plug-in flags and raises the updated event. A null type means the grid row
            /// was never linked, so it is skipped entirely.
            /// </summary>
            private void ModifyDefinition(DataRowInfoModified dataRowInfoModified, Row<TalaTypesColumns> alarmType, Node nodeUpdated)
            {
                if (alarmType != null)
                {
                    // Reads the type again from the same ModelDefinition cell; both callers derive
                    // alarmType from this cell, so both references agree.
                    this.WriteInObject((Row<TalaTypesColumns>)dataRowInfoModified.DataRow["ModelDefinition"], dataRowInfoModified, null);
                    if (nodeUpdated != null)
                    {
                        nodeUpdated.Text = (string)alarmType[TalaTypesColumns.Name];
                        this.alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(nodeUpdated, dataRowInfoModified.DataRow);
                        this.alarmSystemHelper.AlarmSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.Alarm, nodeUpdated.Key));
                    }
                }
            }

            /// <summary>
            /// Lower-cases every name of this mode, so the default-name search treats "New1" and
            /// "new1" as the same name.
            /// </summary>
            private List<string> GetExistingAlarmTypeNames(Node viewNodeParent)
            {
                List<string> alarmTypeNames = new List<string>();
                foreach (Row<TalaTypesColumns> alarmType in this.talaTypesAll.Rows.Where(x => (int)x[TalaTypesColumns.Type] == (int)this.typeMode).ToList())
                {
                    alarmTypeNames.Add(alarmType[TalaTypesColumns.Name].ToString().ToLowerInvariant());
                }

                return alarmTypeNames;
            }

            /// <summary>
            /// The database row is deleted before the before-delete event is raised and the node
            /// detached. The method returns true whenever no exception is thrown.
            /// </summary>
            private bool RemoveAlarmType(Node viewNodeDelete, Row<TalaTypesColumns> alarmTypeDelete, bool withEvent)
            {
                this.DeleteAlarmType(alarmTypeDelete);
                if (withEvent)
                {
                    this.alarmSystemHelper.AlarmSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.Alarm, viewNodeDelete.Key));
                }
                this.alarmSystemHelper.AlarmSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
                return true;
            }

            /// <summary>
            /// Creates the linked rows in order. It adds the type row (mode and PlugInOptions 0),
            /// then a text group row named after the type and tagged with Textgrouptype, and
            /// relates it to the type and to the parent group. Last comes a text row "AlaType" plus
            /// the name, related to the type and the group. Other type columns stay unset until the
            /// caller runs WriteInObject.
            /// </summary>
            private Row<TalaTypesColumns> CreateNewAlarmType(System.Data.DataRow dataRow, string name)
            {
                Row<TalaTypesColumns> newAlarmType = this.talaTypesAll.NewRow();
                Row<TidxGroupsColumns> parentGroup = this.tidxGroupsAll.FindRowByPrimaryValue(this.alarmTypesTidxGroupParentID);
                newAlarmType[TalaTypesColumns.PlugInOptions] = 0;
                newAlarmType[TalaTypesColumns.Type] = (int)typeMode;
                this.talaTypesAll.AddRow(newAlarmType, false);

                Row<TidxGroupsColumns> definitionGroup = this.tidxGroupsAll.NewRow();
                this.tidxGroupsAll.AddRow(definitionGroup, false);

                definitionGroup[TidxGroupsColumns.Name] = name;
                definitionGroup[TidxGroupsColumns.Parameter] = Textgrouptype;

                // Relations are set after both rows have been added to their tables.
                newAlarmType.Table.SetRelationShipToFirstMatch(newAlarmType, definitionGroup);
                this.tidxGroupsAll.SetRelationShipToFirstMatch(parentGroup, definitionGroup);

                Row<TidxTextsColumns> text = this.tidxTextsAll.NewRow();
                text[TidxTextsColumns.Name] = $"{AlarmTypePrefix}{name}";
                this.tidxTextsAll.AddRow(text, false);

                text.Table.SetRelationShipToFirstMatch(text, newAlarmType);
                this.tidxGroupsAll.SetRelationShipToFirstMatch(definitionGroup, text);

                // Links the grid row to the new type, so later saves find it through
                // ModelDefinition.
                this.definitionDataRowInfoHelper.SetDefinition(dataRow, newAlarmType);
                this.SetTypesEnumurationDirty();
                return newAlarmType;
            }

            /// <summary>
            /// Every type node gets the alarm system's system type and the node type chosen in the
            /// constructor.
            /// </summary>
            private Node CreateAlarmType(string name, string key, string parentKey, string symbol, EditFunctions functions)
            {
                return new Node(this.alarmSystemHelper.AlarmSystem.SystemType, this.nodeType, name, key, parentKey)
                {
                    Symbol = symbol,
                    Functions = functions
                };
            }

            /// <summary>
            /// Walks three group levels. First the root group with Parameter -1 and ParentID 0,
            /// then its child tagged Textgrouptype, then that child's child tagged Textgrouptype
            /// and named "BitBlockAlarms" or "ValueAlarms" for the mode. The first match at each
            /// level wins, and a missing level or any other mode returns -1.
            /// </summary>
            private int GetAlarmTypesTextGroupParentID()
            {
                Row<TidxGroupsColumns> findAlarmSystem = tidxGroupsAll.Rows.FirstOrDefault(x => (int)x[TidxGroupsColumns.Parameter] == -1 && (int)x[TidxGroupsColumns.ParentID] == 0);
                if (findAlarmSystem != null)
                {
                    Row<TidxGroupsColumns> findTypes = tidxGroupsAll.Rows.FirstOrDefault(x => (int)x[TidxGroupsColumns.Parameter] == Textgrouptype && (int)x[TidxGroupsColumns.ParentID] == (int)findAlarmSystem[TidxGroupsColumns.ID]);
                    if (findTypes != null)
                    {
                        if (typeMode == AlarmTypeMode.BitBlock)
                        {
                            Row<TidxGroupsColumns> result = tidxGroupsAll.Rows.FirstOrDefault(x => (int)x[TidxGroupsColumns.Parameter] == Textgrouptype && (string)x[TidxGroupsColumns.Name] == "BitBlockAlarms" && (int)x[TidxGroupsColumns.ParentID] == (int)findTypes[TidxGroupsColumns.ID]);
                            if (result != null)
                            {
                                return (int)result[TidxGroupsColumns.ID];
                            }
                        }
                        else if (typeMode == AlarmTypeMode.Numrical)
                        {
                            Row<TidxGroupsColumns> result = tidxGroupsAll.Rows.FirstOrDefault(x => (int)x[TidxGroupsColumns.Parameter] == Textgrouptype && (string)x[TidxGroupsColumns.Name] == "ValueAlarms" && (int)x[TidxGroupsColumns.ParentID] == (int)findTypes[TidxGroupsColumns.ID]);
                            if (result != null)
                            {
                                return (int)result[TidxGroupsColumns.ID];
                            }
                        }
                    }
                }
                return -1;
            }

            /// <summary>
            /// RemoveAlarmType goes on to remove the view node and return true after the row
            /// deletion completes, and any exception from DeleteRowAsync reaches the caller. The
            /// cached enumeration is cleared first, so the next GetTypesEnumeration call rebuilds it
            /// and leaves out rows that are already in the ToBeDeleted state.
            /// </summary>
            private void DeleteAlarmType(Row<TalaTypesColumns> alarmTypeToDelete)
            {
                this.SetTypesEnumurationDirty();
                talaTypesAll.DeleteRowAsync(alarmTypeToDelete).GetAwaiter().GetResult();
            }
            #endregion // Private methods

            #region Members
            /// <summary>
            /// Used both to tag new text groups and to find the parent groups, so the two must
            /// match.
            /// </summary>
            private const int Textgrouptype = -12;
            /// <summary>
            /// Prepended to the type name for its text row, on creation and on rename alike.
            /// </summary>
            private const string AlarmTypePrefix = "AlaType";

            private readonly AlarmSystemHelper alarmSystemHelper;
            private readonly TalaTypes talaTypesAll;
            private readonly TidxGroups tidxGroupsAll;
            private readonly TidxTexts tidxTextsAll;
            /// <summary>
            /// The initializer is always overwritten by the constructor's lookup, which also yields
            /// -1 when no group matches.
            /// </summary>
            private readonly int alarmTypesTidxGroupParentID = -1; // ID of the Alarms parent ("AlarmsText*Group" Type)
            /// <summary>
            /// Overwritten in the constructor with the mode passed in.
            /// </summary>
            private readonly AlarmTypeMode typeMode = AlarmTypeMode.Numrical;

            private readonly string keyRoot;
            private readonly string alarmTypeKey;
            private readonly NodeTypes nodeType;

            private readonly string definitionDefaultPrefix;
            /// <summary>
            /// Maps between view nodes and their type rows; one instance per helper.
            /// </summary>
            private readonly DefinitionViewNodeHelper<Row<TalaTypesColumns>> definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TalaTypesColumns>>();
            /// <summary>
            /// Creates and links grid rows to type rows through the ModelDefinition value.
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TalaTypesColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TalaTypesColumns>>();
            /// <summary>
            /// Null until first requested and after every create, rename or delete.
            /// </summary>
            private EnumerationValueCollection typesEnumeration;
            #endregion
        }
    }
}
