/*
 * Keeps the alarm type values of one alarm type node in step with an editor table, for both value
 * alarms and bit block alarms. To read, GetItemsForView asks the nested definition helper to build
 * a new table: its columns and configuration, plus one data row for each child value of the node's
 * alarm type that is not deleted. It then marks that table unchanged and ends its initialization.
 * To write, SetItemsFromView applies the table's deleted, added and modified rows to the project
 * tables in that order, then accepts the changes. Each value row is linked to a text row (its name
 * with a fixed prefix), a text group and a message class, and the class falls back to the one
 * named "Alarm".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.Development;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Shared;

namespace MelveLor.PDB.Access.Systems.Alarm.Helper.Types
{
    class AlarmTypeValueHelper : ItemsHelper<AlarmSystemHelper>
    {
        /// <summary>
        /// Kept as the concrete AlarmSystemHelper type, which gives typed access to AlarmSystem,
        /// ProjectEngine and ResTexts.
        /// </summary>
        private readonly AlarmSystemHelper alarmSystemHelper;
        /// <summary>
        /// One definition helper is created per instance and reused for every read and write, so
        /// the project tables it looks up in its constructor are fetched only once.
        /// </summary>
        private readonly ItemDefinitionHelper definitionHelper;

        internal AlarmTypeValueHelper(AlarmSystemHelper systemHelper) : base(systemHelper)
        {
            alarmSystemHelper = systemHelper;
            definitionHelper = new ItemDefinitionHelper(alarmSystemHelper);
        }

        internal override EditorTable GetItemsForView(Node viewNode)
        {
            // The table arrives with BeginInit already called and its rows filled from the model.
            EditorTable alarmTypeValues = definitionHelper.GetDefinitions(viewNode);
            if (alarmTypeValues != null)
            {
                alarmTypeValues.ParentNode = viewNode;
                // AcceptChanges marks the rows just loaded from the model as unchanged. After
                // that, only edits made in the view show up as added, deleted or modified when the
                // table comes back through SetItemsFromView.
                alarmTypeValues.AcceptChanges();
                // EndInit closes the BeginInit opened in GetEditorTable.
                alarmTypeValues.EndInit();
                return alarmTypeValues;
            }
            return null;
        }

        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            // Runs before the EditorTableHelper is built, so any plug-in option values it writes
            // into the table are already in place when rows are read back.
            alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            // Rows are matched by the Name column.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, ConstDataRowInfoNames.Name);
            // Removals run first, then additions, then modifications. Added rows get a model row
            // from CreateNewAlarmTypeValue and have all their fields written straight away.
            definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
            // Clears the added, deleted and modified row states just applied to the model. Without
            // this, the same rows would be seen as changed again on the next call.
            editorTable.AcceptChanges();
        }

        internal class ItemDefinitionHelper : ItemDefinitionHelper<AlarmSystemHelper, Row<TalaTypeValuesColumns>>
        {
            /// <summary>
            /// Put in front of an alarm type value's name to form the name of its linked text row.
            /// For example, the value "Overheat" gets the text row "AlaTypeValueOverheat".
            /// </summary>
            private const string TextPrefix = "AlaTypeValue";

            private readonly AlarmSystemHelper alarmSystemHelper;

            /// <summary>
            /// These project tables are fetched once in the constructor and may be null if the
            /// project file has no such table. GetDefinitions checks talaTypesAll for null, but the
            /// other methods use their tables directly.
            /// </summary>
            private readonly TalaTypes talaTypesAll;
            private readonly TalaTypeValues talaTypeValuesAll;
            private readonly TalaMessageClasses talaMessageClassesAll;
            private readonly TidxGroups tidxGroupsAll;
            private readonly TidxTexts tidxTextsAll;

            /// <summary>
            /// The message class row whose Name is exactly "Alarm". It is null if the classes table
            /// is missing or has no such row. It is the ClassID column default and the fallback
            /// when a value has no class that can be resolved.
            /// </summary>
            private readonly Row<TalaMessageClassesColumns> defaultAlarmcClass;

            private readonly DefinitionViewNodeHelper<Row<TalaTypesColumns>> definitionViewNodeHelper;
            private readonly DefinitionDataRowInfoHelper<Row<TalaTypeValuesColumns>> definitionDataRowInfoHelper;

            public ItemDefinitionHelper(AlarmSystemHelper systemHelper) : base(systemHelper)
            {
                definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TalaTypesColumns>>();
                definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TalaTypeValuesColumns>>();
                alarmSystemHelper = systemHelper;
                talaTypesAll = alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TalaTypes>();
                talaMessageClassesAll = alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TalaMessageClasses>();
                // The null-conditional operator leaves this field null, instead of throwing, when
                // the classes table is absent.
                defaultAlarmcClass = talaMessageClassesAll?.Rows.FirstOrDefault(row => (string)row[TalaMessageClassesColumns.Name] == "Alarm");
                talaTypeValuesAll = alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TalaTypeValues>();
                tidxGroupsAll = alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxGroups>();
                tidxTextsAll = alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxTexts>();
            }

            internal override EditorTable GetDefinitions(Node viewNode)
            {
                // Always a new, empty table with columns and configuration for the node type. Rows
                // are added below only when the alarm types table exists.
                EditorTable alarmTypeValues = GetEditorTable(viewNode);
                if (alarmTypeValues != null && talaTypesAll != null)
                {
                    Row<TalaTypesColumns> alarmType = definitionViewNodeHelper.GetDefinition(viewNode);
                    // Finds the child set of the alarm type's relationship to its type values. If
                    // there is none, FirstOrDefault gives a default pair whose Value is null, and
                    // the next check catches that.
                    KeyValuePair<IRowRelationship, HashSet<Row>> childRows = alarmType.ChildRows.FirstOrDefault(kvp => kvp.Key is TalaTypes.RelationshipTalaTypesTalaTypeValues);
                    if (childRows.Value != null)
                    {
                        // Loops over a copy of the child set, not the live HashSet.
                        foreach (Row childRow in childRows.Value.ToList())
                        {
                            // A child row of another row type becomes null through the as-cast.
                            CreateNewDataRow(viewNode, alarmTypeValues, childRow as Row<TalaTypeValuesColumns>);
                        }
                    }
                }
                // Plug-in flags and plug-in source projects are added even when no rows were
                // loaded. The table passed on is then empty but fully configured.
                alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, alarmTypeValues, true);
                alarmSystemHelper.AlarmSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(alarmTypeValues);
                return alarmTypeValues;
            }

            internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                // Each added view row first gets a new model row (with text row, group and default
                // class links). The full set of column values is then written into that row, so
                // ClassID and the other fields from the view replace the defaults set on creation.
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    WriteInModelDefinition(viewNode, CreateNewAlarmTypeValue(viewNode, dataRowInfo), dataRowInfo);
                }
            }

            internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                // Model rows are all collected first and deleted afterwards in one pass, so
                // lookups through the data row infos happen before any row is deleted.
                List<Row<TalaTypeValuesColumns>> alarmTypeValuesToDelete = new List<Row<TalaTypeValuesColumns>>();
                foreach (DataRowInfo deleted in editorTableHelper.DeletedRows)
                {
                    alarmTypeValuesToDelete.Add(definitionDataRowInfoHelper.GetDefinition(deleted));
                }
                DeleteAlarmTypeValues(alarmTypeValuesToDelete);
            }

            internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfoModified modified in editorTableHelper.ModifiedRows)
                {
                    // The model row comes from the mapping that SetDefinition recorded when the
                    // row was loaded or created. Every column is written again, not only the
                    // changed ones.
                    WriteInModelDefinition(viewNode, definitionDataRowInfoHelper.GetDefinition(modified), modified);
                }
            }

            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable alarmTypeValues = new EditorTable();
                // Paired with the EndInit that GetItemsForView calls once the rows are loaded.
                alarmTypeValues.BeginInit();
                alarmTypeValues.Configuration = GetConfiguration(viewNode);
                alarmTypeValues.Functions = EditFunctions.AddRow | EditFunctions.EditRows | EditFunctions.DeleteRow;
                // Only ValueAlarms and BitBlockAlarms nodes get a property object type, symbol,
                // captions and an add-row service. Any other node type gets a table with the same
                // columns but none of these.
                if (viewNode.NodeType == NodeTypes.ValueAlarms)
                {
                    alarmTypeValues.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ValueAlarmDataRowObject";
                    alarmTypeValues.Symbol = "AlarmTypeValue Value";
                    alarmTypeValues.Caption = alarmSystemHelper.ResTexts.GetText("ValueAlarms.Caption");
                    alarmTypeValues.CaptionItems = alarmSystemHelper.ResTexts.GetText("ValueAlarm.Caption");
                    // New rows added through this service are named by the Name column, which is
                    // the same key that SetItemsFromView uses to match rows.
                    alarmTypeValues.CreateAddRowService(alarmSystemHelper.ResTexts.GetText("ValueAlarm.New"), ConstDataRowInfoNames.Name);
                }
                else if (viewNode.NodeType == NodeTypes.BitBlockAlarms)
                {
                    alarmTypeValues.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.BitBlockAlarmDataRowObject";
                    alarmTypeValues.Symbol = "AlarmTypeBitBlock Bit";
                    alarmTypeValues.Caption = alarmSystemHelper.ResTexts.GetText("BitBlockAlarms.Caption");
                    alarmTypeValues.CaptionItems = alarmSystemHelper.ResTexts.GetText("BitBlockAlarm.Caption");
                    alarmTypeValues.CreateAddRowService(alarmSystemHelper.ResTexts.GetText("BitBlockAlarm.New"), ConstDataRowInfoNames.Name);
                }
                definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(alarmTypeValues);
                // Name is the only column added with true as the third argument; every other typed
                // column passes false.
                alarmTypeValues.Columns.Add<string>(ConstDataRowInfoNames.Name, string.Empty, true);
                alarmTypeValues.Columns.Add<int>(ConstDataRowInfoNames.Value, 0, false);
                alarmTypeValues.Columns.Add<string>(ConstDataRowInfoNames.Comment, string.Empty, false);
                // ClassID holds a message class row object rather than a number, so its type is
                // object. Its default is the "Alarm" class row, which may be null.
                alarmTypeValues.Columns.Add(ConstDataRowInfoNames.ClassID, typeof(object));
                alarmTypeValues.Columns[ConstDataRowInfoNames.ClassID].DefaultValue = defaultAlarmcClass;
                alarmTypeValues.Columns.Add<bool>(ConstDataRowInfoNames.Enabled, true, false);
                alarmTypeValues.Columns.Add<bool>(ConstDataRowInfoNames.LowActive, false, false);
                alarmTypeValues.Columns.Add<string>(ConstDataRowInfoNames.Parameter1, string.Empty, false);
                alarmTypeValues.Columns.Add<int>(ConstDataRowInfoNames.Parameter2, 0, false);
                alarmTypeValues.Columns.Add<int>(ConstDataRowInfoNames.Priority, 0, false);
                alarmTypeValues.Columns.Add<string>(ConstDataRowInfoNames.VarAck, string.Empty, false);
                alarmTypeValues.Columns.Add<int>(ConstDataRowInfoNames.VarAckBitno, 0, false);
                alarmTypeValues.Columns.Add<string>(ConstDataRowInfoNames.VarState, string.Empty, false);
                alarmTypeValues.Columns.Add<int>(ConstDataRowInfoNames.VarStateBitNo, 0, false);
                alarmTypeValues.Columns.Add<int>(ConstDataRowInfoNames.PlugInOptions, 0, false);
                // This column has no default value. WriteInModelDefinition reads it back through
                // the project engine, not by casting the column.
                alarmTypeValues.Columns.Add(ConstDataRowInfoNames.PlugInSourceProjectID, typeof(int));
                // Adds the text columns that WriteInDataRow fills from the value's linked text
                // row.
                Global.CreateEditortableTextColumns(alarmSystemHelper.AlarmSystem.ProjectEngine, alarmTypeValues);
                return alarmTypeValues;
            }

            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configuration = new ConfigurationDictionary(alarmSystemHelper.ResTexts);
                // ParamNames is configured but stays invisible.
                configuration.AddInvisibleConfigurationEntry(ConstDataRowInfoNames.ParamNames, "Message.Column.ParamNames");
                ConfigurationEntry configurationEntry = configuration.AddVisibleConfigurationEntry(ConstDataRowInfoNames.Name, FieldType.ShortText24, "Message.Column.Name");
                // The name column is frozen at index 1, so it stays in view while the grid scrolls
                // sideways.
                configurationEntry.FrozenColumnIndex = 1;
                // Name, Comment and Parameter1 each get the invalid-input set for this system type
                // and node type.
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                configurationEntry = configuration.AddVisibleConfigurationEntry(ConstDataRowInfoNames.Comment, FieldType.ShortText24, "Message.Column.Comment");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                configuration.AddVisibleConfigurationEntry(ConstDataRowInfoNames.Priority, FieldType.Numeric, "Message.Column.Priority");
                configuration.AddVisibleConfigurationEntry(ConstDataRowInfoNames.Enabled, FieldType.ComboBox, "Message.Column.Enabled");
                configurationEntry = configuration.AddVisibleConfigurationEntry(ConstDataRowInfoNames.Parameter1, FieldType.VariableUpper, "Message.Column.Parameter1");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                configuration.AddVisibleConfigurationEntry(ConstDataRowInfoNames.Parameter2, FieldType.Numeric, "Message.Column.Parameter2");
                // VarState is picked in a variable selector. Its bit number goes to the
                // VarStateBitNo column, and the dialog filter depends on the project type and the
                // node.
                configurationEntry = configuration.AddVisibleConfigurationEntry(ConstDataRowInfoNames.VarState, FieldType.VariableSelector, "Message.Column.VarState");
                configurationEntry.BitNumberColumn = ConstDataRowInfoNames.VarStateBitNo;
                configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Variable, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                configuration.AddVisibleConfigurationEntry(ConstDataRowInfoNames.VarStateBitNo, FieldType.Numeric, "Message.Column.VarStateBitNo");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                configurationEntry = configuration.AddVisibleConfigurationEntry(ConstDataRowInfoNames.VarAck, FieldType.VariableSelector, "Message.Column.VarAck");
                configurationEntry.BitNumberColumn = ConstDataRowInfoNames.VarAckBitno;
                configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Variable, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                configuration.AddVisibleConfigurationEntry(ConstDataRowInfoNames.VarAckBitno, FieldType.Numeric, "Message.Column.VarAckBitno");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                // The Value column's meaning depends on the node type: a numeric value for value
                // alarms, a bit number for bit block alarms. LowActive is hidden for value alarms
                // and shown as a combo box for bit block alarms.
                if (viewNode.NodeType == NodeTypes.ValueAlarms)
                {
                    configuration.AddVisibleConfigurationEntry(ConstDataRowInfoNames.Value, FieldType.Numeric, "ValueAlarm.Column.Value");
                    configuration.AddInvisibleConfigurationEntry(ConstDataRowInfoNames.LowActive);
                }
                else if (viewNode.NodeType == NodeTypes.BitBlockAlarms)
                {
                    configuration.AddVisibleConfigurationEntry(ConstDataRowInfoNames.Value, FieldType.Numeric, "BitBlockAlarm.Column.BitNo");
                    configuration.AddVisibleConfigurationEntry(ConstDataRowInfoNames.LowActive, FieldType.ComboBox, "Message.Column.LowActive");
                }
                configurationEntry = configuration.AddVisibleConfigurationEntry(ConstDataRowInfoNames.ClassID, FieldType.Dropdown, "Message.Column.ClassID");
                // The dropdown choices come from the alarm class helper. Cells hold class rows, as
                // set by WriteInDataRow through GetAlarmClassID.
                configurationEntry.EnumerationValues = alarmSystemHelper.AlarmClassHelper.GetAlarmClassesEnumeration();
                return configuration;
            }

            internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable, Row<TalaTypeValuesColumns> alarmTypeValue)
            {
                // Rows already marked deleted in the model are left out of the view.
                if (alarmTypeValue.State != RowState.Deleted)
                {
                    // NewDataRow creates the row with the required columns added earlier by
                    // AddRequiredColumnsToEditorTable. It is handed the model row so the helper
                    // can find it again later.
                    DataRow dataRow = definitionDataRowInfoHelper.NewDataRow(editorTable, alarmTypeValue);
                    WriteInDataRow(viewNode, alarmTypeValue, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }

            internal override void WriteInDataRow(Node viewNode, Row<TalaTypeValuesColumns> alarmTypeValue, DataRow dataRow)
            {
                // Does nothing if either argument is null.
                if (alarmTypeValue != null && dataRow != null)
                {
                    dataRow[ConstDataRowInfoNames.Name] = alarmTypeValue[TalaTypeValuesColumns.Name];
                    dataRow[ConstDataRowInfoNames.Value] = alarmTypeValue[TalaTypeValuesColumns.Value];
                    // The dropdown cell gets a class row object, not the numeric ClassID.
                    // GetAlarmClassID finds the row or falls back to the default class.
                    dataRow[ConstDataRowInfoNames.ClassID] = GetAlarmClassID(alarmTypeValue);
                    dataRow[ConstDataRowInfoNames.Parameter1] = alarmTypeValue[TalaTypeValuesColumns.Parameter1];
                    dataRow[ConstDataRowInfoNames.Parameter2] = alarmTypeValue[TalaTypeValuesColumns.Parameter2];
                    dataRow[ConstDataRowInfoNames.Comment] = alarmTypeValue[TalaTypeValuesColumns.Comment];
                    dataRow[ConstDataRowInfoNames.Enabled] = alarmTypeValue[TalaTypeValuesColumns.Enabled];
                    dataRow[ConstDataRowInfoNames.LowActive] = alarmTypeValue[TalaTypeValuesColumns.LowActive];
                    dataRow[ConstDataRowInfoNames.Priority] = alarmTypeValue[TalaTypeValuesColumns.Priority];
                    dataRow[ConstDataRowInfoNames.VarAck] = alarmTypeValue[TalaTypeValuesColumns.VarAck];
                    dataRow[ConstDataRowInfoNames.VarAckBitno] = alarmTypeValue[TalaTypeValuesColumns.VarAckBitNo];
                    dataRow[ConstDataRowInfoNames.VarState] = alarmTypeValue[TalaTypeValuesColumns.VarState];
                    dataRow[ConstDataRowInfoNames.VarStateBitNo] = alarmTypeValue[TalaTypeValuesColumns.VarStateBitNo];
                    dataRow[ConstDataRowInfoNames.PlugInOptions] = alarmTypeValue[TalaTypeValuesColumns.PlugInOptions];
                    dataRow[ConstDataRowInfoNames.PlugInSourceProjectID] = alarmTypeValue[TalaTypeValuesColumns.PlugInSourceProjectID];
                    // Text columns are filled from the text row among the value's parent rows.
                    Global.SetTextInfosToDataRow(alarmSystemHelper.AlarmSystem.ProjectEngine, Global.GetText(alarmTypeValue.ParentRows), dataRow);
                }
            }

            internal override void WriteInModelDefinition(Node viewNode, Row<TalaTypeValuesColumns> alarmTypeValue, DataRowInfo dataRowInfo)
            {
                // The text row is looked up before the name changes, so a rename can carry the new
                // name over to it.
                Row<TidxTextsColumns> infoText = Global.GetText(alarmTypeValue.ParentRows);
                // Only a real rename touches the name and the text row. Null or missing view
                // values count as an empty string.
                if ((string)alarmTypeValue[TalaTypeValuesColumns.Name] != (string)dataRowInfo.GetValue(ConstDataRowInfoNames.Name, string.Empty))
                {
                    alarmTypeValue[TalaTypeValuesColumns.Name] = dataRowInfo.GetValue(ConstDataRowInfoNames.Name, string.Empty);
                    if (infoText != null)
                    {
                        // Renaming "Overheat" to "Overload" changes the text row name from
                        // "AlaTypeValueOverheat" to "AlaTypeValueOverload".
                        infoText[TidxTextsColumns.Name] = TextPrefix + alarmTypeValue[TalaTypeValuesColumns.Name];
                    }
                }
                // Each field falls back to its column default when the view row has no value. For
                // example, an empty Value gives 0 and an empty Enabled gives true. The casts need
                // the view values to already have the column types.
                alarmTypeValue[TalaTypeValuesColumns.Value] = (int)dataRowInfo.GetValue(ConstDataRowInfoNames.Value, dataRowInfo.DataRow.Table.Columns[ConstDataRowInfoNames.Value].DefaultValue);
                // The class is set by linking to the matching message class row, not by writing an
                // ID. A missing value falls back to the "Alarm" class.
                SetTalaMessageClassesRelationShipToAlarmTypeValue(alarmTypeValue, dataRowInfo.GetValue(ConstDataRowInfoNames.ClassID, defaultAlarmcClass));
                alarmTypeValue[TalaTypeValuesColumns.Parameter1] = (string)dataRowInfo.GetValue(ConstDataRowInfoNames.Parameter1, dataRowInfo.DataRow.Table.Columns[ConstDataRowInfoNames.Parameter1].DefaultValue);
                alarmTypeValue[TalaTypeValuesColumns.Parameter2] = (int)dataRowInfo.GetValue(ConstDataRowInfoNames.Parameter2, dataRowInfo.DataRow.Table.Columns[ConstDataRowInfoNames.Parameter2].DefaultValue);
                alarmTypeValue[TalaTypeValuesColumns.Comment] = (string)dataRowInfo.GetValue(ConstDataRowInfoNames.Comment, dataRowInfo.DataRow.Table.Columns[ConstDataRowInfoNames.Comment].DefaultValue);
                alarmTypeValue[TalaTypeValuesColumns.Enabled] = (bool)dataRowInfo.GetValue(ConstDataRowInfoNames.Enabled, dataRowInfo.DataRow.Table.Columns[ConstDataRowInfoNames.Enabled].DefaultValue);
                alarmTypeValue[TalaTypeValuesColumns.LowActive] = (bool)dataRowInfo.GetValue(ConstDataRowInfoNames.LowActive, dataRowInfo.DataRow.Table.Columns[ConstDataRowInfoNames.LowActive].DefaultValue);
                alarmTypeValue[TalaTypeValuesColumns.Priority] = (int)dataRowInfo.GetValue(ConstDataRowInfoNames.Priority, dataRowInfo.DataRow.Table.Columns[ConstDataRowInfoNames.Priority].DefaultValue);
                alarmTypeValue[TalaTypeValuesColumns.VarAck] = (string)dataRowInfo.GetValue(ConstDataRowInfoNames.VarAck, dataRowInfo.DataRow.Table.Columns[ConstDataRowInfoNames.VarAck].DefaultValue);
                alarmTypeValue[TalaTypeValuesColumns.VarAckBitNo] = (int)dataRowInfo.GetValue(ConstDataRowInfoNames.VarAckBitno, dataRowInfo.DataRow.Table.Columns[ConstDataRowInfoNames.VarAckBitno].DefaultValue);
                alarmTypeValue[TalaTypeValuesColumns.VarState] = (string)dataRowInfo.GetValue(ConstDataRowInfoNames.VarState, dataRowInfo.DataRow.Table.Columns[ConstDataRowInfoNames.VarState].DefaultValue);
                alarmTypeValue[TalaTypeValuesColumns.VarStateBitNo] = (int)dataRowInfo.GetValue(ConstDataRowInfoNames.VarStateBitNo, dataRowInfo.DataRow.Table.Columns[ConstDataRowInfoNames.VarStateBitNo].DefaultValue);
                alarmTypeValue[TalaTypeValuesColumns.PlugInOptions] = (int)dataRowInfo.GetValue(ConstDataRowInfoNames.PlugInOptions, dataRowInfo.DataRow.Table.Columns[ConstDataRowInfoNames.PlugInOptions].DefaultValue);
                // The source project ID is worked out by the project engine from the whole row
                // info, not read from a column.
                alarmTypeValue[TalaTypeValuesColumns.PlugInSourceProjectID] = alarmSystemHelper.AlarmSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
                if (infoText != null)
                {
                    // The text row copies the value's plug-in options so both stay equal.
                    infoText[TidxTextsColumns.PlugInOptions] = alarmTypeValue[TalaTypeValuesColumns.PlugInOptions];
                }
                // Writes the view's text columns into the linked text row.
                Global.SetTextInfosToDefinition(alarmSystemHelper.AlarmSystem.ProjectEngine, dataRowInfo, infoText);
            }

            private Row<TalaMessageClassesColumns> GetAlarmClassID(Row<TalaTypeValuesColumns> alarmTypeValue)
            {
                Row<TalaMessageClassesColumns> messageClass = null;
                if (alarmTypeValue != null)
                {
                    // Gathers only the parent rows that are message class rows. Other parents,
                    // such as the text row or the alarm type, are skipped.
                    List<Row<TalaMessageClassesColumns>> dataList = new List<Row<TalaMessageClassesColumns>>();
                    foreach (Row row in alarmTypeValue.ParentRows)
                    {
                        Row<TalaMessageClassesColumns> castedRow = row as Row<TalaMessageClassesColumns>;
                        if (castedRow != null)
                        {
                            dataList.Add(castedRow);
                        }
                    }
                    // Matches on ID. For example, a value with ClassID 3 whose parents include a
                    // class with ID 3 gets that class. If none matches, the result is null and the
                    // "Alarm" default takes over below.
                    messageClass = dataList.FirstOrDefault(x => (int)x[TalaMessageClassesColumns.ID] == (int)alarmTypeValue[TalaTypeValuesColumns.ClassID]);
                }
                return messageClass ?? defaultAlarmcClass;
            }

            private void SetTalaMessageClassesRelationShipToAlarmTypeValue(Row<TalaTypeValuesColumns> alarmTypeValue, object objectAlarmClass)
            {
                // A null or DBNull cell counts as "no class chosen". Any other object is cast with
                // as, so a value that is not a class row reaches SetRelationShipToFirstMatch as
                // null.
                if (objectAlarmClass != null && objectAlarmClass != DBNull.Value)
                {
                    talaMessageClassesAll.SetRelationShipToFirstMatch(objectAlarmClass as Row<TalaMessageClassesColumns>, alarmTypeValue);
                }
                else
                {
                    // With no class given, the default "Alarm" row, or null, goes straight into
                    // the ClassID column instead of through a relationship.
                    alarmTypeValue[TalaTypeValuesColumns.ClassID] = defaultAlarmcClass;
                }
            }

            private Row<TalaTypeValuesColumns> CreateNewAlarmTypeValue(Node viewNode, DataRowInfo dataRowInfo)
            {
                // New rows start with PlugInOptions 0 and the name from the data row info.
                // AddDefinitions then overwrites the remaining fields through
                // WriteInModelDefinition.
                Row<TalaTypeValuesColumns> alarmTypeValue = talaTypeValuesAll.NewRow();
                alarmTypeValue[TalaTypeValuesColumns.PlugInOptions] = 0;
                alarmTypeValue[TalaTypeValuesColumns.Name] = dataRowInfo.Name;
                talaTypeValuesAll.AddRow(alarmTypeValue, false);
                // A freshly added row normally has no text parent yet. Only in that case are the
                // links to the alarm type, text, group and class built.
                Row<TidxTextsColumns> infoText = alarmTypeValue.ParentRows.FirstOrDefault(r => r is Row<TidxTextsColumns>) as Row<TidxTextsColumns>;
                if (infoText == null)
                {
                    // Links the new value to the alarm type shown by the view node, so
                    // GetDefinitions lists it as a child.
                    Row<TalaTypesColumns> viewType = definitionViewNodeHelper.GetDefinition(viewNode);
                    viewType.Table.SetRelationShipToFirstMatch(viewType, alarmTypeValue);
                    infoText = tidxTextsAll.NewRow();
                    Global.SetTextDefaultValues(infoText);
                    // The text row gets the prefixed name, for example "AlaTypeValue" +
                    // "Overheat".
                    infoText[TidxTextsColumns.Name] = TextPrefix + dataRowInfo.Name;
                    tidxTextsAll.AddRow(infoText, false);
                    infoText.Table.SetRelationShipToFirstMatch(infoText, alarmTypeValue);
                    // Needs the alarm type to already have a group child row. If the relationship
                    // is missing, Value is null; if it is empty, First throws. The first group
                    // found is the one used.
                    Row<TidxGroupsColumns> group = (Row<TidxGroupsColumns>)viewType.ChildRows.FirstOrDefault(kvp => kvp.Key is TalaTypes.RelationshipTalaTypesTidxGroups).Value.First();
                    tidxGroupsAll.SetRelationShipToFirstMatch(group, infoText);
                    // Links the default "Alarm" class. The ClassID from the view replaces it when
                    // AddDefinitions writes the row.
                    SetTalaMessageClassesRelationShipToAlarmTypeValue(alarmTypeValue, defaultAlarmcClass);
                }
                // Records the mapping from the view row to the new model row, which later lookups
                // through DefinitionDataRowInfoHelper use.
                definitionDataRowInfoHelper.SetDefinition(dataRowInfo, alarmTypeValue);
                return alarmTypeValue;
            }

            /// <summary>
            /// Each row is deleted one after another, and each delete completes before the next
            /// one starts. The caller waits for this loop, so control returns to
            /// SetItemsFromView only after all rows are deleted.
            /// </summary>
            private void DeleteAlarmTypeValues(List<Row<TalaTypeValuesColumns>> alarmTypeValuesToDelete)
            {
                foreach (Row<TalaTypeValuesColumns> alarmTypeValue in alarmTypeValuesToDelete)
                {
                    // GetAwaiter().GetResult() blocks the calling thread until each asynchronous
                    // delete ends. A failing delete throws its own exception rather than an
                    // AggregateException and stops the remaining deletes.
                    talaTypeValuesAll.DeleteRowAsync(alarmTypeValue).GetAwaiter().GetResult();
                }
            }
        }
    }
}
