/*
 * Loads the alarm messages of one alarm group from the project database into an editable grid
 * table, and writes the user's grid edits back. GetItemsForView builds a fresh AlarmEditorTable
 * through the nested helper, fills one grid row per message, then closes initialisation and
 * accepts changes. SetItemsFromView reads the grid's change tracking through an EditorTableHelper
 * and applies deletions, then additions, then modifications to the model rows. Besides the message
 * row itself, each grid row draws on the message's parent text, type and class rows and on
 * per-channel output rows that hold free parameter values for each language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.Development;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Alarm.Helper.Alarm
{
    /// <summary>
    /// Per-view entry point for alarm messages; the actual table building and model writing is
    /// delegated to the nested ItemDefinitionHelper.
    /// </summary>
    internal class AlarmHelper : ItemsHelper<AlarmSystemHelper>
    {
        private readonly AlarmSystemHelper alarmSystemHelper;
        private readonly ItemDefinitionHelper definitionHelper;

        internal AlarmHelper(AlarmSystemHelper systemHelper) : base(systemHelper)
        {
            // Must be assigned before the next line, because the field, not the parameter, is
            // handed to the nested helper's constructor.
            alarmSystemHelper = systemHelper;
            definitionHelper = new ItemDefinitionHelper(alarmSystemHelper);
        }

        /// <summary>
        /// Returns the grid for the given group node, or null when the nested helper yields no
        /// table.
        /// </summary>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            var editorTable = definitionHelper.GetDefinitions(viewNode);
            if (editorTable != null)
            {
                // The parent node is attached only after all rows are filled, so the table records
                // which view it belongs to.
                editorTable.ParentNode = viewNode;
                // Accepting changes here marks the rows just loaded as unchanged, so the added,
                // modified and deleted sets that SetItemsFromView later reads contain only the
                // user's edits.
                editorTable.AcceptChanges();
                // Closes the BeginInit that GetEditorTable opened before the columns and rows were
                // added.
                editorTable.EndInit();
                return editorTable;
            }
            return null;
        }

        /// <summary>
        /// Applies grid edits to the model; the grid is expected to have come from GetItemsForView
        /// so its change tracking starts from the loaded state.
        /// </summary>
        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            // Plug-in flags are pushed into the grid's options first, so the PlugInOptions values
            // read in the steps below already include them.
            alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            // The helper wraps the grid with "Name" as the column it keys rows by, and supplies
            // the AddedRows, DeletedRows and ModifiedRows sets used below.
            var editorTableHelper = new EditorTableHelper(editorTable, "Name");
            // Deletions run before additions and modifications; the order is fixed by these three
            // calls.
            definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
            // Resets change tracking after the model was updated, so a repeated call does not
            // replay the same edits.
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Maps between TalaMessages rows and grid rows; all project tables it needs are looked up
        /// once in the constructor and kept in fields.
        /// </summary>
        private class ItemDefinitionHelper : ItemDefinitionHelper<AlarmSystemHelper, Row<TalaMessagesColumns>>
        {
            /// <summary>
            /// Prefix for the related text row's name; an alarm named "Pump1" gets the text row
            /// name "AlaPump1".
            /// </summary>
            private const string TextPrefix = "Ala";
            private readonly AlarmSystemHelper alarmSystemHelper;
            private readonly TalaMessages talaMessagesAll;
            private readonly TalaTypes talaTypesAll;
            private readonly TalaMessageClasses talaMessageClassesAll;
            private readonly TidxGroups tidxGroupsAll;
            private readonly TidxTexts tidxTextsAll;
            private readonly TalaMessageOutput talaMessageOutput;
            private readonly TalaMessageChannels talaMessageChannels;
            /// <summary>
            /// The class row named "Alarm", used as default class for new alarms, for grid rows
            /// with no class, and when a message's class cannot be resolved; null if no such row
            /// exists or the class table is missing.
            /// </summary>
            private readonly Row<TalaMessageClassesColumns> defaultAlarmcClass;
            /// <summary>
            /// Resolves the TalaGroups row that a view node stands for.
            /// </summary>
            private readonly DefinitionViewNodeHelper<Row<TalaGroupsColumns>> definitionViewNodeHelper;
            /// <summary>
            /// Links grid rows to their TalaMessages rows in both directions: it adds the columns
            /// needed for the link, creates linked rows and finds the model row of a grid row.
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TalaMessagesColumns>> definitionDataRowInfoHelper;

            public ItemDefinitionHelper(AlarmSystemHelper systemHelper) : base(systemHelper)
            {
                definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TalaGroupsColumns>>();
                definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TalaMessagesColumns>>();
                alarmSystemHelper = systemHelper;
                // Each table below is taken from the project file's table container once, so every
                // method of this helper works on these same table instances.
                talaMessagesAll = alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TalaMessages>();
                talaTypesAll = alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TalaTypes>();
                talaMessageClassesAll = alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TalaMessageClasses>();
                // The null-conditional operator leaves the default class null when the class table
                // itself is missing; otherwise the first row whose Name is exactly "Alarm" is
                // taken.
                defaultAlarmcClass = talaMessageClassesAll?.Rows.FirstOrDefault(x => (string) x[TalaMessageClassesColumns.Name] == "Alarm");
                tidxGroupsAll = alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxGroups>();
                tidxTextsAll = alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxTexts>();
                talaMessageOutput = alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TalaMessageOutput>();
                talaMessageChannels = alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TalaMessageChannels>();
            }

            /// <summary>
            /// Builds the grid and fills it from the group's child messages. The table is returned
            /// even when the messages table is missing; in that case it has columns but no message
            /// rows.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode)
            {
                var editorTable = GetEditorTable(viewNode);
                if ((editorTable != null) && (talaMessagesAll != null))
                {
                    // ChildRows is searched for the entry whose key is the group-to-messages
                    // relationship; when none exists the default pair is returned and its Value is
                    // null, which the next check handles.
                    var readItem = definitionViewNodeHelper.GetDefinition(viewNode).ChildRows
                        .FirstOrDefault(kvp => kvp.Key is TalaGroups.RelationshipTalaGroupsTalaMessages);
                    if (readItem.Value != null)
                    {
                        // ToList takes a snapshot of the child rows before any grid rows are
                        // created.
                        foreach (var talaMessages in readItem.Value.ToList())
                        {
                            CreateNewDataRow(viewNode, editorTable, talaMessages as Row<TalaMessagesColumns>);
                        }
                    }
                }
                // Plug-in flags and plug-in source projects are added after all message rows, so
                // they apply to the filled table.
                alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, true);
                alarmSystemHelper.AlarmSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
                return editorTable;
            }

            /// <summary>
            /// For each new grid row a model message is created first and then filled from the
            /// grid, so WriteInModelDefinition always receives an existing model row.
            /// </summary>
            internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (var addedRow in editorTableHelper.AddedRows)
                {
                    // CreateNewAlarm links the grid row to the new message, which lets later calls
                    // find the message from that grid row.
                    WriteInModelDefinition(viewNode, CreateNewAlarm(viewNode, addedRow), addedRow);
                }
            }

            /// <summary>
            /// Model rows are collected for all deleted grid rows first and then removed together
            /// by DeleteAlarms.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                var alarmsToDelete = new List<Row<TalaMessagesColumns>>();
                foreach (var dataRowInfo in editorTableHelper.DeletedRows)
                {
                    alarmsToDelete.Add(definitionDataRowInfoHelper.GetDefinition(dataRowInfo));
                }
                DeleteAlarms(alarmsToDelete);
            }

            /// <summary>
            /// Each edited grid row is resolved back to its message through the link set up when
            /// the row was loaded or created, and all of its values are written again.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (var modifiedRow in editorTableHelper.ModifiedRows)
                {
                    WriteInModelDefinition(viewNode, definitionDataRowInfoHelper.GetDefinition(modifiedRow), modifiedRow);
                }
            }

            /// <summary>
            /// Creates the empty grid with its configuration and columns. BeginInit is called here
            /// but EndInit is left to GetItemsForView, after the rows are loaded.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                var editorTable = new AlarmEditorTable();
                editorTable.BeginInit();
                // The configuration is assigned before the columns, because
                // CreateEditortableFreeParameters at the end adds entries to
                // editorTable.Configuration.
                editorTable.Configuration = GetConfiguration(viewNode);
                // The grid allows adding, editing, import/export and cut; no separate delete flag
                // is set here.
                editorTable.Functions = EditFunctions.Add | EditFunctions.Edit | EditFunctions.ImportExport | EditFunctions.Cut;
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmDataRowObject";
                editorTable.Symbol = "AlarmAlarm";
                editorTable.Caption = alarmSystemHelper.ResTexts.GetText("Messages.Caption");
                editorTable.CaptionItems = alarmSystemHelper.ResTexts.GetText("Message.Caption");
                // New rows created by the grid's add service get a name derived from the
                // "Message.New" text, stored in the "Name" column.
                editorTable.CreateAddRowService(alarmSystemHelper.ResTexts.GetText("Message.New"), "Name");
                // The linking columns are added before the data columns.
                definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);
                editorTable.Columns.Add("Name", string.Empty, true);
                // A null default means a new grid row has no alarm type row, which the model
                // treats as a Bit alarm.
                editorTable.Columns.Add("AlarmTypeID", typeof(object)).DefaultValue = null;
                // Type, AType and TypeName default to the Bit kind; SetAlarmTypeIDInDataRow
                // overwrites them when the message has a type row.
                editorTable.Columns.Add("Type", AlarmEditorTable.GetATypeParenthesis("Bit"));
                editorTable.Columns.Add("AType", "Bit");
                editorTable.Columns.Add("TypeName", "Bit");
                editorTable.Columns.Add("Comment", string.Empty);
                // The ClassID column holds a class row object, not an integer ID; new grid rows
                // start with the default "Alarm" class row.
                editorTable.Columns.Add("ClassID", typeof(object)).DefaultValue = defaultAlarmcClass;
                editorTable.Columns.Add("Enabled", true);
                editorTable.Columns.Add("LowActive", false);
                editorTable.Columns.Add("Parameter1", string.Empty);
                editorTable.Columns.Add("Parameter2", 0);
                editorTable.Columns.Add("Priority", 0);
                editorTable.Columns.Add("VarAck", string.Empty);
                // The bit-number column names are spelled differently ("VarAckBitno" vs
                // "VarEventBitNo"); the configuration, the data row writes and the model writes
                // all use these exact names.
                editorTable.Columns.Add("VarAckBitno", 0);
                editorTable.Columns.Add("VarEvent", string.Empty);
                editorTable.Columns.Add("VarEventBitNo", 0);
                editorTable.Columns.Add("VarState", string.Empty);
                editorTable.Columns.Add("VarStateBitNo", 0);
                editorTable.Columns.Add("PlugInOptions", 0);
                // Typed as int with no default, so a row without a source project holds DBNull
                // here.
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));
                // Text columns come after the fixed columns, and the free parameter columns are
                // appended last, one per message channel.
                Global.CreateEditortableTextColumns(alarmSystemHelper.AlarmSystem.ProjectEngine, editorTable);
                CreateEditortableFreeParameters(editorTable);
                return editorTable;
            }

            /// <summary>
            /// Declares how each grid column is shown: helper columns are hidden, and visible ones
            /// get an editor type and a resource text key for the caption.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                var configurationDictionary = new ConfigurationDictionary(alarmSystemHelper.ResTexts);
                // AType, AlarmTypeID and TypeName are kept in the grid for type handling but not
                // shown.
                configurationDictionary.AddInvisibleConfigurationEntry("AType");
                configurationDictionary.AddInvisibleConfigurationEntry("AlarmTypeID");
                configurationDictionary.AddInvisibleConfigurationEntry("TypeName");
                configurationDictionary.AddInvisibleConfigurationEntry("ParamNames", "Message.Column.ParamNames");
                ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Name", FieldType.TextBox, "Message.Column.Name");
                // Freezes the Name column so it stays in view while scrolling sideways.
                configurationEntry.FrozenColumnIndex = 1;
                // Invalid input rules are looked up per system type and node type of the view node
                // and tied to the column's clipboard name.
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Known, viewNode.SystemType,
                    viewNode.NodeType, true, configurationEntry.ClipboardName);
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Comment", FieldType.TextBox, "Message.Column.Comment");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Known, viewNode.SystemType, viewNode.NodeType,
                    true, configurationEntry.ClipboardName);
                configurationDictionary.AddVisibleConfigurationEntry("Priority", FieldType.MinMaxBox, "Message.Column.Priority");
                configurationDictionary.AddVisibleConfigurationEntry("LowActive", FieldType.CheckBox, "Message.Column.LowActive");
                configurationDictionary.AddVisibleConfigurationEntry("Enabled", FieldType.CheckBox, "Message.Column.Enabled");
                configurationDictionary.AddVisibleConfigurationEntry("Parameter1", FieldType.TextBoxEx, "Message.Column.Parameter1");
                configurationDictionary.AddVisibleConfigurationEntry("Parameter2", FieldType.MinMaxBox, "Message.Column.Parameter2");
                // Each of the three variable columns gets an item selector restricted to
                // variables, a link to its bit-number column and its own invalid input rules.
                var var = configurationDictionary.AddVisibleConfigurationEntry("VarEvent", FieldType.ItemSelector, "Message.Column.VarEvent");
                var.BitNumberColumn = "VarEventBitNo";
                var.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectInfo.ProjectType,
                    ItemSelectionDialogFilter.ProviderType.Variable, viewNode.SystemType, viewNode.NodeType, true, var.ClipboardName);
                var.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Known, viewNode.SystemType, viewNode.NodeType,
                    true, var.ClipboardName);
                configurationDictionary.AddVisibleConfigurationEntry("VarEventBitNo", FieldType.MinMaxBox, "Message.Column.VarEventBitNo");
                var = configurationDictionary.AddVisibleConfigurationEntry("VarState", FieldType.ItemSelector, "Message.Column.VarState");
                var.BitNumberColumn = "VarStateBitNo";
                var.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectInfo.ProjectType,
                    ItemSelectionDialogFilter.ProviderType.Variable, viewNode.SystemType, viewNode.NodeType, true, var.ClipboardName);
                var.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Known, viewNode.SystemType, viewNode.NodeType,
                    true, var.ClipboardName);
                configurationDictionary.AddVisibleConfigurationEntry("VarStateBitNo", FieldType.MinMaxBox, "Message.Column.VarStateBitNo");
                var = configurationDictionary.AddVisibleConfigurationEntry("VarAck", FieldType.ItemSelector, "Message.Column.VarAck");
                var.BitNumberColumn = "VarAckBitno";
                var.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectInfo.ProjectType,
                    ItemSelectionDialogFilter.ProviderType.Variable, viewNode.SystemType, viewNode.NodeType, true, var.ClipboardName);
                var.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Known, viewNode.SystemType, viewNode.NodeType,
                    true, var.ClipboardName);
                configurationDictionary.AddVisibleConfigurationEntry("VarAckBitno", FieldType.MinMaxBox, "Message.Column.VarAckBitno");
                // Type is edited as a combo box; the two hidden entries below carry the bit block
                // and value type name lists that the combo draws on.
                configurationDictionary.AddVisibleConfigurationEntry("Type", FieldType.ComboBox, "Message.Column.Type");
                configurationDictionary.AddInvisibleConfigurationEntry("BitBlockTypeNames").EnumerationValues = alarmSystemHelper.BitBlockAlarmTypeHelper.GetTypesEnumeration();
                configurationDictionary.AddInvisibleConfigurationEntry("ValueTypeNames").EnumerationValues = alarmSystemHelper.ValueAlarmTypeHelper.GetTypesEnumeration();
                // The class column is shown as a colored list whose entries come from the alarm
                // class helper.
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("ClassID", FieldType.ColorListEntry, "Message.Column.ClassID");
                configurationEntry.EnumerationValues = alarmSystemHelper.AlarmClassHelper.GetAlarmClassesEnumeration();
                return configurationDictionary;
            }

            /// <summary>
            /// Adds one grid row for a message, skipping messages already marked deleted so they do
            /// not reappear in the grid.
            /// </summary>
            internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable, Row<TalaMessagesColumns> alarm)
            {
                if (alarm.State == RowState.Deleted)
                {
                    return;
                }
                // The new row is linked to its message before values are written, and only added
                // to the table once fully filled.
                var dataRow = definitionDataRowInfoHelper.NewDataRow(editorTable, alarm);
                WriteInDataRow(viewNode, alarm, dataRow);
                editorTable.Rows.Add(dataRow);
            }

            /// <summary>
            /// Copies a message into a grid row; does nothing if either argument is null.
            /// </summary>
            internal override void WriteInDataRow(Node viewNode, Row<TalaMessagesColumns> alarm, System.Data.DataRow dataRow)
            {
                if ((alarm != null) && (dataRow != null))
                {
                    dataRow["Name"] = alarm[TalaMessagesColumns.Name];
                    // Sets AType, AlarmTypeID, Type and TypeName together from the message's type
                    // row.
                    SetAlarmTypeIDInDataRow(alarm, dataRow);
                    // Stores the class row object, falling back to the default class when none
                    // matches.
                    dataRow["ClassID"] = GetAlarmClassID(alarm);
                    dataRow["Parameter1"] = alarm[TalaMessagesColumns.Parameter1];
                    dataRow["Parameter2"] = alarm[TalaMessagesColumns.Parameter2];
                    dataRow["Comment"] = alarm[TalaMessagesColumns.Comment];
                    dataRow["Enabled"] = alarm[TalaMessagesColumns.Enabled];
                    dataRow["LowActive"] = alarm[TalaMessagesColumns.LowActive];
                    dataRow["Priority"] = alarm[TalaMessagesColumns.Priority];
                    dataRow["VarAck"] = alarm[TalaMessagesColumns.VarAck];
                    dataRow["VarAckBitno"] = alarm[TalaMessagesColumns.VarAckBitNo];
                    dataRow["VarEvent"] = alarm[TalaMessagesColumns.VarEvent];
                    dataRow["VarEventBitNo"] = alarm[TalaMessagesColumns.VarEventBitNo];
                    dataRow["VarState"] = alarm[TalaMessagesColumns.VarState];
                    dataRow["VarStateBitNo"] = alarm[TalaMessagesColumns.VarStateBitNo];
                    dataRow["PlugInOptions"] = alarm[TalaMessagesColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = alarm[TalaMessagesColumns.PlugInSourceProjectID];
                    // Text columns are filled from the message's parent text row found among its
                    // parent rows.
                    Global.SetTextInfosToDataRow(alarmSystemHelper.AlarmSystem.ProjectEngine, Global.GetText(alarm.ParentRows), dataRow);
                    // The grid row's own table provides the free parameter configuration entries
                    // that decide which channels are written.
                    WriteFreeParameterValuesInDataRow(dataRow.Table as EditorTable, alarm, dataRow);
                }
            }

            /// <summary>
            /// Writes a grid row's values into a message and its text row; used both for new rows
            /// (after CreateNewAlarm) and for edited rows.
            /// </summary>
            internal override void WriteInModelDefinition(Node viewNode, Row<TalaMessagesColumns> alarm, DataRowInfo dataRowInfo)
            {
                // The text row is fetched before any change, so it is the same row updated for
                // name, plug-in options and text infos below.
                var textRow = Global.GetText(alarm.ParentRows);
                // The name, and with it the text row name, is only written when it differs from
                // the grid value, so an unchanged name leaves both rows untouched.
                if ((string) alarm[TalaMessagesColumns.Name] != (string) dataRowInfo.GetValue("Name", string.Empty))
                {
                    alarm[TalaMessagesColumns.Name] = dataRowInfo.GetValue("Name", string.Empty);
                    if (textRow != null)
                    {
                        // Keeps the text row's name as prefix plus alarm name; a rename to
                        // "Valve2" sets it to "AlaValve2".
                        textRow[TidxTextsColumns.Name] = TextPrefix + alarm[TalaMessagesColumns.Name];
                    }
                }
                // Class and type are set through relationships rather than plain values; a missing
                // class falls back to the default class row.
                SetTalaMessageClassesRelationShipToAlarm(alarm, dataRowInfo.GetValue("ClassID", defaultAlarmcClass));
                // When the grid row has no AlarmTypeID value, the column default (null) is used,
                // which clears the type.
                SetTalaTypesRelationShipToAlarm(alarm, dataRowInfo.GetValue("AlarmTypeID", dataRowInfo.DataRow.Table.Columns["AlarmTypeID"].DefaultValue));
                // Each value below falls back to its column's default when the grid row has none,
                // and is cast to the model column's type.
                alarm[TalaMessagesColumns.Parameter1] = (string) dataRowInfo.GetValue("Parameter1", dataRowInfo.DataRow.Table.Columns["Parameter1"].DefaultValue);
                alarm[TalaMessagesColumns.Parameter2] = (int) dataRowInfo.GetValue("Parameter2", dataRowInfo.DataRow.Table.Columns["Parameter2"].DefaultValue);
                alarm[TalaMessagesColumns.Comment] = (string) dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
                alarm[TalaMessagesColumns.Enabled] = (bool) dataRowInfo.GetValue("Enabled", dataRowInfo.DataRow.Table.Columns["Enabled"].DefaultValue);
                alarm[TalaMessagesColumns.LowActive] = (bool) dataRowInfo.GetValue("LowActive", dataRowInfo.DataRow.Table.Columns["LowActive"].DefaultValue);
                alarm[TalaMessagesColumns.Priority] = (int) dataRowInfo.GetValue("Priority", dataRowInfo.DataRow.Table.Columns["Priority"].DefaultValue);
                alarm[TalaMessagesColumns.VarAck] = (string) dataRowInfo.GetValue("VarAck", dataRowInfo.DataRow.Table.Columns["VarAck"].DefaultValue);
                alarm[TalaMessagesColumns.VarAckBitNo] = (int) dataRowInfo.GetValue("VarAckBitno", dataRowInfo.DataRow.Table.Columns["VarAckBitno"].DefaultValue);
                alarm[TalaMessagesColumns.VarEvent] = (string) dataRowInfo.GetValue("VarEvent", dataRowInfo.DataRow.Table.Columns["VarEvent"].DefaultValue);
                alarm[TalaMessagesColumns.VarEventBitNo] = (int) dataRowInfo.GetValue("VarEventBitNo", dataRowInfo.DataRow.Table.Columns["VarEventBitNo"].DefaultValue);
                alarm[TalaMessagesColumns.VarState] = (string) dataRowInfo.GetValue("VarState", dataRowInfo.DataRow.Table.Columns["VarState"].DefaultValue);
                alarm[TalaMessagesColumns.VarStateBitNo] = (int) dataRowInfo.GetValue("VarStateBitNo", dataRowInfo.DataRow.Table.Columns["VarStateBitNo"].DefaultValue);
                alarm[TalaMessagesColumns.PlugInOptions] = (int) dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                if (textRow != null)
                {
                    // The text row carries the same plug-in options as its message.
                    textRow[TidxTextsColumns.PlugInOptions] = alarm[TalaMessagesColumns.PlugInOptions];
                }
                // The source project ID is derived by the project engine from the whole grid row,
                // not read from a single column here.
                alarm[TalaMessagesColumns.PlugInSourceProjectID] = alarmSystemHelper.AlarmSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
                Global.SetTextInfosToDefinition(alarmSystemHelper.AlarmSystem.ProjectEngine, dataRowInfo, textRow);
                // Free parameter values go last, after the message itself is fully written.
                WriteFreeParameterValuesInModelDefinition(dataRowInfo.DataRow.Table as EditorTable, alarm, dataRowInfo);
            }

            /// <summary>
            /// A type row links the message to that type via the types table; null or DBNull is
            /// written straight into AlarmTypeID, which the grid then shows as a Bit alarm.
            /// </summary>
            private void SetTalaTypesRelationShipToAlarm(Row<TalaMessagesColumns> alarm, object objectAlarmType)
            {
                if ((objectAlarmType != null) && (objectAlarmType != DBNull.Value))
                {
                    // If the value is not a TalaTypes row, the 'as' cast passes null to the
                    // relationship call.
                    talaTypesAll.SetRelationShipToFirstMatch(objectAlarmType as Row<TalaTypesColumns>, alarm);
                }
                else
                {
                    alarm[TalaMessagesColumns.AlarmTypeID] = objectAlarmType;
                }
            }

            /// <summary>
            /// Links the message to a class row; null or DBNull falls back to the default "Alarm"
            /// class.
            /// </summary>
            private void SetTalaMessageClassesRelationShipToAlarm(Row<TalaMessagesColumns> alarm, object objectAlarmClass)
            {
                if ((objectAlarmClass != null) && (objectAlarmClass != DBNull.Value))
                {
                    talaMessageClassesAll.SetRelationShipToFirstMatch(objectAlarmClass as Row<TalaMessageClassesColumns>, alarm);
                }
                else
                {
                    // The default class row object itself is assigned to the ClassID column.
                    alarm[TalaMessagesColumns.ClassID] = defaultAlarmcClass;
                }
            }

            /// <summary>
            /// Adds one grid column and one visible configuration entry per message channel row;
            /// skipped when the project engine or the table is null.
            /// </summary>
            private void CreateEditortableFreeParameters(EditorTable editorTable)
            {
                if ((alarmSystemHelper.AlarmSystem.ProjectEngine != null) && (editorTable != null))
                {
                    // The column default is null, so each grid row builds its own localizable list
                    // later in WriteFreeParameterValuesInDataRow.
                    editorTable.Columns.Add("AlarmFreeParameterLocalizables", typeof(List<AlarmFreeParameterLocalizable>)).DefaultValue = null;
                    var configurationEntry = editorTable.Configuration.AddInvisibleConfigurationEntry("AlarmFreeParameterLocalizables");
                    var alarmFreeParameterLocalizables = new List<AlarmFreeParameterLocalizable>();
                    // The hidden configuration entry's default is a list with one localizable per
                    // channel, each starting with DBNull for every language.
                    configurationEntry.DefaultValue = alarmFreeParameterLocalizables;
                    foreach (var talaMessageChannel in talaMessageChannels.Rows)
                    {
                        var alarmFreeParameterLocalizable = new AlarmFreeParameterLocalizable((string) talaMessageChannel[TalaMessageChannelsColumns.Name],
                            (FreeParameterDataTypes) talaMessageChannel[TalaMessageChannelsColumns.DataType]);
                        alarmFreeParameterLocalizables.Add(alarmFreeParameterLocalizable);
                        string name = (string) talaMessageChannel[TalaMessageChannelsColumns.Name];
                        FreeParameterDataTypes datatype = (FreeParameterDataTypes) talaMessageChannel[TalaMessageChannelsColumns.DataType];
                        // The column's .NET type follows the channel's data type, so a channel
                        // named "Area" produces a grid column "Area" of the converted type.
                        editorTable.Columns.Add(name, FreeParameterConverter.ToSystemType(datatype));
                        // Caption wraps the channel name in brackets, e.g. "[Area]", while Key and
                        // ClipboardName keep the bare name used to look the entry up later.
                        var freeParameterConfigurationEntry = new FreeParameterConfigurationEntry
                        {
                            Key = name,
                            Visible = true,
                            FieldType = FreeParameterConverter.ToFieldType(datatype),
                            Caption = "[" + name + "]",
                            ClipboardName = name,
                            FreeParameter = new FreeParameter((int) talaMessageChannel[TalaMessageChannelsColumns.ID])
                        };
                        freeParameterConfigurationEntry.FreeParameter.Name = name;
                        freeParameterConfigurationEntry.FreeParameter.DefaultLCID = (int) talaMessageChannel[TalaMessageChannelsColumns.DefaultLCID];
                        freeParameterConfigurationEntry.FreeParameter.DataType = datatype;
                        // A missing description becomes an empty comment instead of DBNull.
                        freeParameterConfigurationEntry.FreeParameter.Comment = talaMessageChannel[TalaMessageChannelsColumns.Description] != DBNull.Value
                            ? (string) talaMessageChannel[TalaMessageChannelsColumns.Description]
                            : string.Empty;
                        editorTable.Configuration.Add(freeParameterConfigurationEntry);
                        foreach (var language in alarmSystemHelper.AlarmSystem.ProjectEngine.FreeParametersLanguages)
                        {
                            // Language Item2 is the key the value lists are matched by elsewhere
                            // (compared to LCID).
                            alarmFreeParameterLocalizable.AddValue(language.Item2, DBNull.Value);
                        }
                    }
                }
            }

            /// <summary>
            /// For each channel, fills the grid row's localizable list with one entry holding the
            /// message's value in every language, and puts the development language's value into
            /// the channel's visible column.
            /// </summary>
            private void WriteFreeParameterValuesInDataRow(EditorTable editorTable, Row<TalaMessagesColumns> alarm, System.Data.DataRow dataRow)
            {
                foreach (var freeParameter in talaMessageChannels.Rows)
                {
                    int channelID = (int) freeParameter[TalaMessageChannelsColumns.ID];
                    string freeParemeterName = (string) freeParameter[TalaMessageChannelsColumns.Name];
                    var alarmFreeParameterLocalizables = dataRow["AlarmFreeParameterLocalizables"] as List<AlarmFreeParameterLocalizable>;
                    // The column default is null, so the first channel creates the row's list;
                    // later channels append to the same list.
                    if (alarmFreeParameterLocalizables == null)
                    {
                        alarmFreeParameterLocalizables = new List<AlarmFreeParameterLocalizable>();
                        dataRow["AlarmFreeParameterLocalizables"] = alarmFreeParameterLocalizables;
                    }
                    // Channels with no free parameter configuration entry in this grid are skipped
                    // and get no localizable.
                    if (!(editorTable.Configuration[freeParemeterName] is FreeParameterConfigurationEntry configurationEntry))
                    {
                        continue;
                    }
                    // The data type is recovered from the entry's field type, not from the channel
                    // row.
                    var datatype = FreeParameterConverter.FromFieldType(configurationEntry.FieldType);
                    var alarmFreeParameterLocalizable = new AlarmFreeParameterLocalizable(configurationEntry.Key, datatype);
                    alarmFreeParameterLocalizables.Add(alarmFreeParameterLocalizable);
                    // The message's output rows are found through its relationship to
                    // TalaMessageOutput; the one whose ChannelID equals this channel's ID holds
                    // the values.
                    var readItem = alarm.ChildRows.FirstOrDefault(kvp => kvp.Key is TalaMessages.RelationshipTalaMessagesTalaMessageOutput);
                    var rows = readItem.Value;
                    Row<TalaMessageOutputColumns> talaMessageOutput = null;
                    if (rows != null)
                    {
                        foreach (var row in rows)
                        {
                            if (row is Row<TalaMessageOutputColumns> talaMessageOutputRow && ((int) talaMessageOutputRow[TalaMessageOutputColumns.ChannelID] == channelID))
                            {
                                talaMessageOutput = talaMessageOutputRow;
                                break;
                            }
                        }
                    }
                    if (talaMessageOutput != null)
                    {
                        foreach (var language in alarmSystemHelper.AlarmSystem.ProjectEngine.FreeParametersLanguages)
                        {
                            // Language Item1 names the output row column; its stored bytes are
                            // converted to the channel's type, and null or DBNull stays DBNull.
                            var value = talaMessageOutput[language.Item1] == null || talaMessageOutput[language.Item1] == DBNull.Value
                                ? DBNull.Value
                                : (object) FreeParameterConverter.ConvertValue(datatype, (byte[]) talaMessageOutput[language.Item1]);
                            // Only the language matching the development LCID, compared
                            // case-insensitively, is shown in the grid column; all languages go
                            // into the localizable.
                            if (string.Compare(language.Item1, alarmSystemHelper.AlarmSystem.ProjectEngine.DevelopmentLCID, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                dataRow[freeParemeterName] = value;
                            }
                            alarmFreeParameterLocalizable.AddValue(language.Item2, value);
                        }
                    }
                    else
                    {
                        // Without an output row every language gets DBNull, so the list always has
                        // one value per language for each configured channel.
                        foreach (var language in alarmSystemHelper.AlarmSystem.ProjectEngine.FreeParametersLanguages)
                        {
                            alarmFreeParameterLocalizable.AddValue(language.Item2, DBNull.Value);
                        }
                    }
                }
            }

            /// <summary>
            /// Writes each channel's per-language values from the grid row's localizable list into
            /// the message's output row for that channel, creating the row when needed.
            /// </summary>
            private void WriteFreeParameterValuesInModelDefinition(EditorTable editorTable, Row<TalaMessagesColumns> alarm, DataRowInfo dataRowInfo)
            {
                foreach (var freeParameter in talaMessageChannels.Rows)
                {
                    int channelID = (int) freeParameter[TalaMessageChannelsColumns.ID];
                    string freeParemeterName = (string) freeParameter[TalaMessageChannelsColumns.Name];
                    var alarmFreeParameterLocalizables = dataRowInfo.DataRow["AlarmFreeParameterLocalizables"] as List<AlarmFreeParameterLocalizable>;
                    // Channels are skipped when the row has no list or the grid has no free
                    // parameter entry for the channel name.
                    if (alarmFreeParameterLocalizables == null || !(editorTable.Configuration[freeParemeterName] is FreeParameterConfigurationEntry))
                    {
                        continue;
                    }
                    // The localizable is matched by name, so a channel whose name is not in the
                    // list is skipped.
                    var alarmFreeParameterLocalizable =
                        alarmFreeParameterLocalizables.FirstOrDefault(p => p.Name == freeParemeterName);
                    if (alarmFreeParameterLocalizable == null)
                    {
                        continue;
                    }
                    var readItem = alarm.ChildRows.FirstOrDefault(kvp => kvp.Key is TalaMessages.RelationshipTalaMessagesTalaMessageOutput);
                    var rows = readItem.Value;
                    Row<TalaMessageOutputColumns> existingOutputRow = null;
                    if (rows != null)
                    {
                        foreach (var row in rows)
                        {
                            if (row is Row<TalaMessageOutputColumns> talaMessageOutputRow && ((int) talaMessageOutputRow[TalaMessageOutputColumns.ChannelID] == channelID))
                            {
                                existingOutputRow = talaMessageOutputRow;
                                break;
                            }
                        }
                    }
                    // An existing output row is always overwritten for every language; a language
                    // with no value, null or DBNull, is stored as DBNull, so the row remains even
                    // when all values are cleared.
                    if (existingOutputRow != null)
                    {
                        foreach (var language in alarmSystemHelper.AlarmSystem.ProjectEngine.FreeParametersLanguages)
                        {
                            var value = alarmFreeParameterLocalizable.Values.FirstOrDefault(l => l.LCID == language.Item2);
                            if (value?.Value == null || value.Value == DBNull.Value)
                            {
                                existingOutputRow[language.Item1] = DBNull.Value;
                            }
                            else
                            {
                                // Non-empty values are converted back by the converter before
                                // storing.
                                existingOutputRow[language.Item1] = FreeParameterConverter.ConvertValue(value.Value);
                            }
                        }
                    }
                    else if (alarmFreeParameterLocalizable.Values.FirstOrDefault(x => x.Value != null && x.Value != DBNull.Value) != null)
                    {
                        var talaMessageOutputRow = talaMessageOutput.NewRow();
                        // The flag column is set to 0 before the row is added to its table.
                        talaMessageOutputRow[TalaMessageOutputColumns.BoolNFlag] = 0;
                        talaMessageOutput.AddRow(talaMessageOutputRow, false);
                        var talaMessageChannelsRow =
                            talaMessageChannels.Rows.FirstOrDefault(x => (int) x[TalaMessageChannelsColumns.ID] == channelID);
                        // The new row is related to its channel row and to the message, so it is
                        // found through the message's child rows next time.
                        talaMessageChannels.SetRelationShipToFirstMatch(talaMessageChannelsRow, talaMessageOutputRow);
                        talaMessagesAll.SetRelationShipToFirstMatch(alarm, talaMessageOutputRow);
                        foreach (var language in alarmSystemHelper.AlarmSystem.ProjectEngine.FreeParametersLanguages)
                        {
                            var value = alarmFreeParameterLocalizable.Values.FirstOrDefault(l => l.LCID == language.Item2);
                            if (value?.Value == null || value.Value == DBNull.Value)
                            {
                                talaMessageOutputRow[language.Item1] = DBNull.Value;
                            }
                            else
                            {
                                talaMessageOutputRow[language.Item1] = FreeParameterConverter.ConvertValue(value.Value);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Creates a message row for a new grid row, adds it to the messages table, and links
            /// the grid row to it.
            /// </summary>
            private Row<TalaMessagesColumns> CreateNewAlarm(Node viewNode, DataRowInfo dataRowInfo)
            {
                var alarm = talaMessagesAll.NewRow();
                // Plug-in options start at 0 and the name comes from the grid row before the row
                // is added.
                alarm[TalaMessagesColumns.PlugInOptions] = 0;
                alarm[TalaMessagesColumns.Name] = dataRowInfo.Name;
                talaMessagesAll.AddRow(alarm, false);
                // The group, text, class and type relationships are set up only when the added
                // message has no parent text row yet.
                if (!(alarm.ParentRows.FirstOrDefault(r => r is Row<TidxTextsColumns>) is Row<TidxTextsColumns>))
                {
                    var talaAlarmGroup = definitionViewNodeHelper.GetDefinition(viewNode);
                    // Relates the message to the group row of the view node.
                    talaAlarmGroup.Table.SetRelationShipToFirstMatch(talaAlarmGroup, alarm);
                    var textValues = tidxTextsAll.NewRow();
                    Global.SetTextDefaultValues(textValues);
                    // A new text row gets default values and the prefixed name, e.g. "AlaPump1"
                    // for a grid row named "Pump1".
                    textValues[TidxTextsColumns.Name] = TextPrefix + dataRowInfo.Name;
                    tidxTextsAll.AddRow(textValues, false);
                    textValues.Table.SetRelationShipToFirstMatch(textValues, alarm);
                    // The text row is placed in the first text group that is a child of the alarm
                    // group.
                    var tidxGroupsColumns = (Row<TidxGroupsColumns>) talaAlarmGroup.ChildRows.FirstOrDefault(kvp => kvp.Key is TalaGroups.RelationshipTalaGroupsTidxGroupsColumns).Value.First();
                    tidxGroupsAll.SetRelationShipToFirstMatch(tidxGroupsColumns, textValues);
                    // Default class and type are set here; AddDefinitions then calls
                    // WriteInModelDefinition, which sets class and type again from the grid row's
                    // values.
                    SetTalaMessageClassesRelationShipToAlarm(alarm, defaultAlarmcClass);
                    SetTalaTypesRelationShipToAlarm(alarm, dataRowInfo.DataRow.Table.Columns["AlarmTypeID"].DefaultValue);
                }
                // Links the grid row to the new message so ModifyDefinitions and later loads
                // resolve the same row.
                definitionDataRowInfoHelper.SetDefinition(dataRowInfo, alarm);
                return alarm;
            }

            /// <summary>
            /// Callers get control back after the deletions finish, so SetItemsFromView's
            /// AcceptChanges runs after them. Deletions run one after another, in list order.
            /// </summary>
            private void DeleteAlarms(List<Row<TalaMessagesColumns>> alarmsToDelete)
            {
                foreach (var dataRowInfo in alarmsToDelete)
                {
                    // GetAwaiter().GetResult() blocks until each delete ends and rethrows an
                    // exception unwrapped, which leaves the remaining alarms in the list
                    // undeleted.
                    talaMessagesAll.DeleteRowAsync(dataRowInfo).GetAwaiter().GetResult();
                }
            }

            /// <summary>
            /// Fills the type columns of a grid row from the message's type row.
            /// </summary>
            private void SetAlarmTypeIDInDataRow(Row<TalaMessagesColumns> alarm, System.Data.DataRow dataRow)
            {
                if ((alarm[TalaMessagesColumns.AlarmTypeID] != DBNull.Value) && (alarm[TalaMessagesColumns.AlarmTypeID] != null))
                {
                    var type = GetAlarmType(alarm);
                    if (type != null)
                    {
                        // Type code 1 is shown as "Numeric" and 2 as "BitBlock"; any other code
                        // leaves AType at its "Bit" column default.
                        if ((int) type[TalaTypesColumns.Type] == 1)
                        {
                            dataRow["AType"] = "Numeric";
                        }
                        else if ((int) type[TalaTypesColumns.Type] == 2)
                        {
                            dataRow["AType"] = "BitBlock";
                        }
                        dataRow["AlarmTypeID"] = type;
                        // The displayed Type combines the AType kind with the type row's name.
                        dataRow["Type"] = AlarmEditorTable.GetAlarmType((string) dataRow["AType"], (string) type[TalaTypesColumns.Name]);
                        dataRow["TypeName"] = (string) type[TalaTypesColumns.Name];
                    }
                }
                else
                {
                    // A message with no type ID gets DBNull in AlarmTypeID and the Bit kind in
                    // AType.
                    dataRow["AType"] = AlarmEditorTable.GetAlarmType("Bit", "");
                    dataRow["AlarmTypeID"] = DBNull.Value;
                }
            }

            /// <summary>
            /// Finds, among the message's parent rows, the type row whose ID equals the message's
            /// AlarmTypeID; returns null if the message is null or nothing matches.
            /// </summary>
            private Row<TalaTypesColumns> GetAlarmType(Row<TalaMessagesColumns> alarm)
            {
                Row<TalaTypesColumns> talaTypesRow = null;
                if (alarm != null)
                {
                    var talaTypesRows = new List<Row<TalaTypesColumns>>();
                    foreach (var parentRow in alarm.ParentRows)
                    {
                        if (parentRow is Row<TalaTypesColumns> talatypes)
                        {
                            talaTypesRows.Add(talatypes);
                        }
                    }
                    // AlarmTypeID is cast to int here, so callers check it for null and DBNull
                    // first, as SetAlarmTypeIDInDataRow does.
                    talaTypesRow = talaTypesRows.FirstOrDefault(x => (int) x[TalaTypesColumns.ID] == (int) alarm[TalaMessagesColumns.AlarmTypeID]);
                }
                return talaTypesRow;
            }

            /// <summary>
            /// Finds, among the message's parent rows, the class row whose ID equals the message's
            /// ClassID, falling back to the default "Alarm" class when none matches or the message
            /// is null.
            /// </summary>
            private Row<TalaMessageClassesColumns> GetAlarmClassID(Row<TalaMessagesColumns> alarm)
            {
                Row<TalaMessageClassesColumns> talaMessageClassesRow = null;
                if (alarm != null)
                {
                    var talaMessageClassesRows = new List<Row<TalaMessageClassesColumns>>();
                    foreach (var parentRow in alarm.ParentRows)
                    {
                        if (parentRow is Row<TalaMessageClassesColumns> talaMessageClasses)
                        {
                            talaMessageClassesRows.Add(talaMessageClasses);
                        }
                    }
                    talaMessageClassesRow = talaMessageClassesRows.FirstOrDefault(x => (int) x[TalaMessageClassesColumns.ID] == (int) alarm[TalaMessagesColumns.ClassID]);
                }
                // The result is null only if the default class itself was not found at
                // construction.
                if (talaMessageClassesRow == null)
                {
                    talaMessageClassesRow = defaultAlarmcClass;
                }
                return talaMessageClassesRow;
            }
        }
    }
}
