/*
 * Moves the alarm server's settings both ways between the project's stored configuration and a
 * one-row editor table shown in a property view. GetParameterForView asks the nested definition
 * helper to build the column schema and configuration entries, then fill the single row from the
 * stored section and the message-channel table, and finally closes initialisation.
 * SetParameterFromView hands row 0 back so it can be written out. Scalar settings go through a
 * TcfgSystemHelper bound to one section. Two groups of alarm-state flags are packed into bit
 * masks, and free parameters are kept as message-channel rows that are matched by ID when written.
 */
using System;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using MelveLor.Development;
using MelveLor.Development.Helper;
using MelveLor.PDB.Access;
using MelveLor.PDB.Access.Systems;
using MelveLor.PDB.Access.Systems.Alarm.Helper;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using Data = RaldeRen.DataAccessLayerMdb.Data;

namespace MelveLor.PDB.Access.Systems.Alarm.Helper.Configuration
{
    /// <summary>
    /// Thin adapter over the nested definition helper. It exposes the view-facing calls and wraps
    /// the nested helper's reads and writes with table housekeeping: setting the parent node,
    /// calling AcceptChanges and calling EndInit.
    /// </summary>
    internal class AlarmConfigurationHelper : ParameterHelper<AlarmSystemHelper>
    {
        private readonly AlarmSystemHelper alarmSystemHelper;
        /// <summary>
        /// One instance per outer helper. Its constructor resolves both project tables once, so
        /// every later read and write from this helper uses those same table references.
        /// </summary>
        private readonly ParameterDefinitionHelper definitionHelper;

        public AlarmConfigurationHelper(AlarmSystemHelper systemHelper)
            : base(systemHelper)
        {
            alarmSystemHelper = systemHelper;
            // The project file's table container must already be loaded at this point, because the
            // nested constructor looks up both tables immediately.
            definitionHelper = new ParameterDefinitionHelper(alarmSystemHelper);
        }

        internal override EditorTable GetParameterForView(Node viewNode)
        {
            // The returned table still has BeginInit open from GetEditorTable and already holds
            // its single row, filled from stored values.
            EditorTable editorTable = definitionHelper.GetDefinition(viewNode);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;

                // Accepting changes after the row is filled makes the loaded values the table's
                // baseline, so only edits made in the view show up as pending changes.
                editorTable.AcceptChanges();
                // Closes the BeginInit opened in GetEditorTable. It comes after all columns and
                // the row are in place.
                editorTable.EndInit();
                return editorTable;
            }

            return null;
        }

        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            // Writes row 0 into the stored section and the message-channel table. The table must
            // hold the single row that GetParameterForView built.
            definitionHelper.SetDefinition(viewNode, editorTable);

            // Runs only after the write returns, so if writing throws, the view's edits stay
            // pending instead of being marked accepted.
            editorTable.AcceptChanges();
        }

        #region Nested types

        /// <summary>
        /// Does the actual mapping: it builds the schema and configuration entries, reads stored
        /// values into a row, and writes a row back. It holds the two project tables it reads from
        /// and writes to.
        /// </summary>
        private class ParameterDefinitionHelper : Access.Systems.ParameterDefinitionHelper<AlarmSystemHelper>
        {
            /// <summary>
            /// Section under which tcfgSystemHelper reads and writes every scalar key and both
            /// state masks. Changing it points the editor at a different set of stored values.
            /// </summary>
            private const string SectionName = "Alarm_Server";

            private readonly AlarmSystemHelper alarmSystemHelper;
            private readonly TcfgSystem tcfgSystem;
            /// <summary>
            /// Holds one row per free parameter. WriteFreeParametersInDataRow reads these rows, and
            /// WriteFreeParametersInObject deletes, adds and updates them to match the edited
            /// dictionary.
            /// </summary>
            private readonly TalaMessageChannels talaMessageChannels;
            private readonly TcfgSystemHelper tcfgSystemHelper;

            public ParameterDefinitionHelper(AlarmSystemHelper systemHelper)
                : base(systemHelper)
            {
                alarmSystemHelper = systemHelper;
                // Both table references are taken once here and kept for the lifetime of this
                // helper.
                tcfgSystem = alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TcfgSystem>();
                talaMessageChannels = alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TalaMessageChannels>();
                // Every GetValue and SetValue call below is scoped to SectionName through this
                // helper.
                tcfgSystemHelper = new TcfgSystemHelper(tcfgSystem, SectionName);
            }

            internal override EditorTable GetDefinition(Node viewNode)
            {
                // The schema and column defaults must exist before the row is created, because
                // WriteInDataRow uses each column's DefaultValue as the fallback it passes to
                // GetValue.
                EditorTable editorTable = GetEditorTable(viewNode);

                var row = editorTable.NewRow();
                // Exactly one row is added. SetDefinition later reads Rows[0] and no other row.
                editorTable.Rows.Add(row);

                WriteInDataRow(row);
                // Runs after WriteInDataRow, so the plug-in flag columns are updated on a row that
                // already holds the stored values.
                alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(viewNode, row);

                return editorTable;
            }

            internal override void SetDefinition(Node viewNode, EditorTable editorTable)
            {
                // Reads only the first row. Any further rows, if present, are ignored.
                WriteInObject(editorTable.Rows[0]);
                // Uses the same row that was just written, so plug-in flags are updated from the
                // edited values.
                alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(viewNode, editorTable.Rows[0]);
            }

            internal override EditorTable GetEditorTable(Node viewNode)
            {
                var editorTable = new EditorTable();
                // Left open here on purpose. GetParameterForView closes it with EndInit once the
                // row has been filled.
                editorTable.BeginInit();

                editorTable.Configuration = GetConfiguration(viewNode);

                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmSystemConfigurationNode";
                editorTable.Symbol = "AlarmConfiguration";
                editorTable.Caption = alarmSystemHelper.ResTexts
                    .GetText("ConfigurationNode.Caption");
                // The second argument is the column's default value. WriteInDataRow passes that
                // default as the fallback for the matching stored key, so changing a default here
                // changes what a project without that key shows.
                editorTable.Columns.Add("MaxSizeKb", 0);
                editorTable.Columns.Add("MaxFiles", 0);
                editorTable.Columns.Add("FastSave", 0);
                editorTable.Columns.Add("ParamNames", string.Empty);
                editorTable.Columns.Add("DataSystem", 0);
                editorTable.Columns.Add("DataServer", "(local)");
                editorTable.Columns.Add("DataServerUsername", string.Empty);
                editorTable.Columns.Add("FileName", string.Empty);
                editorTable.Columns.Add("AlarmPath", "<ProjectDir>\\Alarms");
                editorTable.Columns.Add("UseMachineName", false);
                editorTable.Columns.Add("Trigger", string.Empty);
                editorTable.Columns.Add("DataServerPassword", string.Empty);
                editorTable.Columns.Add("PageEvent", 0);
                editorTable.Columns.Add("SystemAlarmPriority", 99);
                // Default 15 is binary 01111, so mask positions 0–3 read as set and position 4 as
                // clear. That matches the five Save flag defaults below, all true, because the
                // Cleared flag is stored inverted at position 4.
                editorTable.Columns.Add("SaveStates", 15);
                editorTable.Columns.Add("SaveAlarmStateActive", true);
                editorTable.Columns.Add("SaveAlarmStateActiveAcknowledged", true);
                editorTable.Columns.Add("SaveAlarmStateInactive", true);
                editorTable.Columns.Add("SaveAlarmStateInactiveAcknowledged", true);
                // Defaults to true even though it maps to mask position 4, because both
                // WriteInDataRow and WriteInObject negate this flag; a clear position 4 means true
                // here.
                editorTable.Columns.Add("SaveAlarmStateCleared", true);
                // Default 15 is binary 1111, so positions 0–3 are set, matching the four Print
                // flag defaults of true. There is no fifth print flag.
                editorTable.Columns.Add("PrintStates", 15);
                editorTable.Columns.Add("PrintAlarmStateActive", true);
                editorTable.Columns.Add("PrintAlarmStateActiveAcknowledged", true);
                editorTable.Columns.Add("PrintAlarmStateInactive", true);
                editorTable.Columns.Add("PrintAlarmStateInactiveAcknowledged", true);
                editorTable.Columns.Add("ResetAck", false);
                editorTable.Columns.Add("FlushFileBuffers", false);
                editorTable.Columns.Add("StateBitMode", false);
                editorTable.Columns.Add("PrinterPort", "0");
                editorTable.Columns.Add("OutTimeFormat", "%02T:%02I");
                editorTable.Columns.Add("AckTimeFormat", "%02T:%02I");
                editorTable.Columns.Add("InTimeFormat", "%02D.%02O.%02Y %02T:%02I:%02S");
                editorTable.Columns.Add("CurrentTimeFormat", "%02D.%02O.%02Y %02T:%02I:%02S");
                editorTable.Columns.Add("ColumnWidths", "17;2;40");
                editorTable.Columns.Add("PrintColumns", "T  P  X");
                // Plug-in flag columns depend on the view node and are inserted after the fixed
                // columns and before FreeParameters.
                alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable);
                // The typed null picks the Add overload for the dictionary type and leaves the
                // column empty until WriteFreeParametersInDataRow stores a filled dictionary in
                // it.
                editorTable.Columns.Add("FreeParameters", (System.Collections.Generic.Dictionary<string, FreeParameter>)null);

                return editorTable;
            }

            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                // Entries resolve their labels through the alarm system's resource texts, so every
                // key used below needs a matching text.
                var configuration = new ConfigurationDictionary(alarmSystemHelper.ResTexts);

                // Each label key ends in the enumeration index. The two values 0 and 1 therefore
                // resolve to ...FileMode.EnumValue.0 and ...EnumValue.1, and adding an option
                // means raising the loop bound and adding the matching resource text.
                ConfigurationEntry configEntry = configuration.AddVisibleConfigurationEntry("FastSave", FieldType.Enumeration, "ConfigurationNode.Parameter.FileMode");
                for (int loopVar = 0; loopVar < 2; loopVar++)
                {
                    configEntry.EnumerationValues.Add(new EnumerationValue(loopVar,
                        alarmSystemHelper.ResTexts.GetText("ConfigurationNode.Parameter.FileMode.EnumValue." +
                            Convert.ToString(loopVar))));
                }

                // Same pattern as FastSave: two values, 0 and 1, with labels keyed by index.
                configEntry = configuration.AddVisibleConfigurationEntry("DataSystem", FieldType.Enumeration, "ConfigurationNode.Parameter.FileFormat");
                for (int loopVar = 0; loopVar < 2; loopVar++)
                {
                    configEntry.EnumerationValues.Add(new EnumerationValue(loopVar,
                        alarmSystemHelper.ResTexts.GetText("ConfigurationNode.Parameter.FileFormat.EnumValue." +
                            Convert.ToString(loopVar))));
                }

                // Six values, 0 through 5, each with a label from ...FileChangeEvent.EnumValue.N.
                configEntry = configuration.AddVisibleConfigurationEntry("PageEvent", FieldType.Enumeration, "ConfigurationNode.Parameter.FileChangeEvent");
                for (int loopVar = 0; loopVar < 6; loopVar++)
                {
                    configEntry.EnumerationValues.Add(new EnumerationValue(loopVar,
                        alarmSystemHelper.ResTexts.GetText("ConfigurationNode.Parameter.FileChangeEvent.EnumValue." +
                            Convert.ToString(loopVar))));
                }

                // Value 0 gets an empty label and values 1–4 become LPT1 to LPT4, so this list
                // always has five entries. These labels are literal text, not resource lookups.
                configEntry = configuration.AddVisibleConfigurationEntry("PrinterPort", FieldType.Enumeration, "ConfigurationNode.Parameter.PrinterPort");
                configEntry.EnumerationValues.Add(new EnumerationValue(0, ""));
                for (int loopVar = 1; loopVar < 5; loopVar++)
                {
                    configEntry.EnumerationValues.Add(new EnumerationValue(loopVar, "LPT" + Convert.ToString(loopVar)));
                }

                // Invisible entries still carry a resource label but are hidden from the generic
                // grid.
                configuration.AddInvisibleConfigurationEntry("MaxSizeKb", "ConfigurationNode.Parameter.MaxFilesSize");
                configuration.AddInvisibleConfigurationEntry("MaxFiles", "ConfigurationNode.Parameter.MaxFilesCount");
                configuration.AddInvisibleConfigurationEntry("ParamNames", "ConfigurationNode.Parameter.FileNameParameters");
                configuration.AddInvisibleConfigurationEntry("DataServer", "ConfigurationNode.Parameter.SQLServerName");
                configuration.AddInvisibleConfigurationEntry("DataServerUsername", "ConfigurationNode.Parameter.SQLServerUserName");
                configuration.AddInvisibleConfigurationEntry("FileName", "ConfigurationNode.Parameter.FileName");
                configuration.AddInvisibleConfigurationEntry("AlarmPath", "ConfigurationNode.Parameter.FilePath");
                configuration.AddInvisibleConfigurationEntry("UseMachineName", "ConfigurationNode.Parameter.FilePath.IncludeVWEComputernameInDatabaseName");
                // Added as an item-selection entry so it gets a filter built from the project type
                // and the node's system and node types, then hidden on the next line.
                configEntry = configuration.AddVisibleConfigurationEntry("Trigger", FieldType.ItemSelectionDialog,
                    "ConfigurationNode.Parameter.TriggerVariable");
                configEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(
                    alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectInfo.ProjectType,
                    ItemSelectionDialogFilter.ProviderType.CurrentProject,
                    viewNode.SystemType, viewNode.NodeType, false, configEntry.ClipboardName);
                // Hiding happens after the filter is assigned, so the entry keeps its filter while
                // not being shown.
                configEntry.Visible = false;
                configuration.AddInvisibleConfigurationEntry("DataServerPassword", "ConfigurationNode.Parameter.SQLServerPassword");
                configuration.AddInvisibleConfigurationEntry("SystemAlarmPriority", "ConfigurationNode.Parameter.SystemAlarmPriority");
                configuration.AddInvisibleConfigurationEntry("ResetAck", "ConfigurationNode.Parameter.ResetAcknowledgementVariable");
                configuration.AddInvisibleConfigurationEntry("OutTimeFormat", "ConfigurationNode.Parameter.OutTimeFormat");
                configuration.AddInvisibleConfigurationEntry("AckTimeFormat", "ConfigurationNode.Parameter.AckTimeFormat");
                configuration.AddInvisibleConfigurationEntry("InTimeFormat", "ConfigurationNode.Parameter.InTimeFormat");
                configuration.AddInvisibleConfigurationEntry("CurrentTimeFormat", "ConfigurationNode.Parameter.CurrentTimeFormat");
                configuration.AddInvisibleConfigurationEntry("ColumnWidths", "ConfigurationNode.Parameter.ColumnWidths");
                configuration.AddInvisibleConfigurationEntry("PrintColumns", "ConfigurationNode.Parameter.PrintColumns");

                // The two masks get no resource key. Only their individual flag columns carry
                // labels.
                configuration.AddInvisibleConfigurationEntry("SaveStates");
                configuration.AddInvisibleConfigurationEntry("SaveAlarmStateActive", "ConfigurationNode.Parameter.SaveAlarmStateActive");
                configuration.AddInvisibleConfigurationEntry("SaveAlarmStateActiveAcknowledged", "ConfigurationNode.Parameter.SaveAlarmStateActiveAcknowledged");
                configuration.AddInvisibleConfigurationEntry("SaveAlarmStateInactive", "ConfigurationNode.Parameter.SaveAlarmStateInactive");
                configuration.AddInvisibleConfigurationEntry("SaveAlarmStateInactiveAcknowledged", "ConfigurationNode.Parameter.SaveAlarmStateInactiveAcknowledged");
                configuration.AddInvisibleConfigurationEntry("SaveAlarmStateCleared", "ConfigurationNode.Parameter.SaveAlarmStateCleared");

                configuration.AddInvisibleConfigurationEntry("PrintStates");
                configuration.AddInvisibleConfigurationEntry("PrintAlarmStateActive", "ConfigurationNode.Parameter.PrintAlarmStateActive");
                configuration.AddInvisibleConfigurationEntry("PrintAlarmStateActiveAcknowledged", "ConfigurationNode.Parameter.PrintAlarmStateActiveAcknowledged");
                configuration.AddInvisibleConfigurationEntry("PrintAlarmStateInactive", "ConfigurationNode.Parameter.PrintAlarmStateInactive");
                configuration.AddInvisibleConfigurationEntry("PrintAlarmStateInactiveAcknowledged", "ConfigurationNode.Parameter.PrintAlarmStateInactiveAcknowledged");
                configuration.AddInvisibleConfigurationEntry("StateBitMode", "ConfigurationNode.Parameter.StateBitMode");
                configuration.AddInvisibleConfigurationEntry("FlushFileBuffers", "ConfigurationNode.Parameter.BypassWindowsCashe");

                // The number of values equals the number of project free-parameter languages, and
                // can be zero. Item2 serves both as the stored value and as the input for the
                // locale name shown.
                configEntry = configuration.AddVisibleConfigurationEntry("Languages", FieldType.Enumeration);
                foreach (var language in alarmSystemHelper.AlarmSystem.ProjectEngine.FreeParametersLanguages)
                {
                    configEntry.EnumerationValues.Add(new EnumerationValue(language.Item2,
                        LanguageHelper.GetLocaleString(language.Item2)));
                }

                return configuration;
            }

            internal override void WriteInDataRow(System.Data.DataRow dataRow)
            {
                // Each stored value is read with its column default as the fallback. For example,
                // a section with no AckTimeFormat entry shows %02T:%02I.
                dataRow["AckTimeFormat"] = tcfgSystemHelper.GetValue("AckTimeFormat", dataRow.Table.Columns["AckTimeFormat"].DefaultValue);
                dataRow["AlarmPath"] = tcfgSystemHelper.GetValue("AlarmPath", dataRow.Table.Columns["AlarmPath"].DefaultValue);
                dataRow["ColumnWidths"] = tcfgSystemHelper.GetValue("ColumnWidths", dataRow.Table.Columns["ColumnWidths"].DefaultValue);
                dataRow["PrintColumns"] = tcfgSystemHelper.GetValue("PrintColumns", dataRow.Table.Columns["PrintColumns"].DefaultValue);
                dataRow["PrinterPort"] = tcfgSystemHelper.GetValue("PrinterPort", dataRow.Table.Columns["PrinterPort"].DefaultValue);
                dataRow["CurrentTimeFormat"] = tcfgSystemHelper.GetValue("CurrentTimeFormat", dataRow.Table.Columns["CurrentTimeFormat"].DefaultValue);
                dataRow["DataServer"] = tcfgSystemHelper.GetValue("DataServer", dataRow.Table.Columns["DataServer"].DefaultValue);
                dataRow["DataServerPassword"] = tcfgSystemHelper.GetValue("DataServerPassword", dataRow.Table.Columns["DataServerPassword"].DefaultValue);
                dataRow["DataServerUsername"] = tcfgSystemHelper.GetValue("DataServerUsername", dataRow.Table.Columns["DataServerUsername"].DefaultValue);
                dataRow["DataSystem"] = tcfgSystemHelper.GetValue("DataSystem", dataRow.Table.Columns["DataSystem"].DefaultValue);
                dataRow["FastSave"] = tcfgSystemHelper.GetValue("FastSave", dataRow.Table.Columns["FastSave"].DefaultValue);
                dataRow["FileName"] = tcfgSystemHelper.GetValue("FileName", dataRow.Table.Columns["FileName"].DefaultValue);
                dataRow["ParamNames"] = tcfgSystemHelper.GetValue("ParamNames", dataRow.Table.Columns["ParamNames"].DefaultValue);
                dataRow["FlushFileBuffers"] = tcfgSystemHelper.GetValue("FlushFileBuffers", dataRow.Table.Columns["FlushFileBuffers"].DefaultValue);
                dataRow["InTimeFormat"] = tcfgSystemHelper.GetValue("InTimeFormat", dataRow.Table.Columns["InTimeFormat"].DefaultValue);
                dataRow["MaxFiles"] = tcfgSystemHelper.GetValue("MaxFiles", dataRow.Table.Columns["MaxFiles"].DefaultValue);
                dataRow["MaxSizeKb"] = tcfgSystemHelper.GetValue("MaxSizeKb", dataRow.Table.Columns["MaxSizeKb"].DefaultValue);
                dataRow["PageEvent"] = tcfgSystemHelper.GetValue("PageEvent", dataRow.Table.Columns["PageEvent"].DefaultValue);
                dataRow["ResetAck"] = tcfgSystemHelper.GetValue("ResetAck", dataRow.Table.Columns["ResetAck"].DefaultValue);
                dataRow["StateBitMode"] = tcfgSystemHelper.GetValue("StateBitMode", dataRow.Table.Columns["StateBitMode"].DefaultValue);
                dataRow["SystemAlarmPriority"] = tcfgSystemHelper.GetValue("SystemAlarmPriority", dataRow.Table.Columns["SystemAlarmPriority"].DefaultValue);
                dataRow["Trigger"] = tcfgSystemHelper.GetValue("Trigger", dataRow.Table.Columns["Trigger"].DefaultValue);
                dataRow["UseMachineName"] = tcfgSystemHelper.GetValue("UseMachineName", dataRow.Table.Columns["UseMachineName"].DefaultValue);
                dataRow["OutTimeFormat"] = tcfgSystemHelper.GetValue("OutTimeFormat", dataRow.Table.Columns["OutTimeFormat"].DefaultValue);

                // The raw mask is kept in its own column, and the five flags below are derived
                // from it.
                dataRow["SaveStates"] = tcfgSystemHelper.GetValue("SaveStates", dataRow.Table.Columns["SaveStates"].DefaultValue);
                // The mask is looked up again for each flag. The stored value, or the default 15,
                // must unbox as int, otherwise the cast throws InvalidCastException.
                dataRow["SaveAlarmStateActive"] = BlobModeHelper.GetBlobModeBit((int)tcfgSystemHelper.GetValue("SaveStates", dataRow.Table.Columns["SaveStates"].DefaultValue), 0);
                dataRow["SaveAlarmStateActiveAcknowledged"] = BlobModeHelper.GetBlobModeBit((int)tcfgSystemHelper.GetValue("SaveStates", dataRow.Table.Columns["SaveStates"].DefaultValue), 1);
                dataRow["SaveAlarmStateInactive"] = BlobModeHelper.GetBlobModeBit((int)tcfgSystemHelper.GetValue("SaveStates", dataRow.Table.Columns["SaveStates"].DefaultValue), 2);
                dataRow["SaveAlarmStateInactiveAcknowledged"] = BlobModeHelper.GetBlobModeBit((int)tcfgSystemHelper.GetValue("SaveStates", dataRow.Table.Columns["SaveStates"].DefaultValue), 3);
                // Negated, so a set position 4 means false. For example, a stored mask of 7
                // (00111) gives Active, ActiveAcknowledged and Inactive as true,
                // InactiveAcknowledged as false, and Cleared as true.
                dataRow["SaveAlarmStateCleared"] = !BlobModeHelper.GetBlobModeBit((int)tcfgSystemHelper.GetValue("SaveStates", dataRow.Table.Columns["SaveStates"].DefaultValue), 4);

                dataRow["PrintStates"] = tcfgSystemHelper.GetValue("PrintStates", dataRow.Table.Columns["PrintStates"].DefaultValue);
                // Same unboxing rule as SaveStates. Here only positions 0–3 are read.
                dataRow["PrintAlarmStateActive"] = BlobModeHelper.GetBlobModeBit((int)tcfgSystemHelper.GetValue("PrintStates", dataRow.Table.Columns["PrintStates"].DefaultValue), 0);
                dataRow["PrintAlarmStateActiveAcknowledged"] = BlobModeHelper.GetBlobModeBit((int)tcfgSystemHelper.GetValue("PrintStates", dataRow.Table.Columns["PrintStates"].DefaultValue), 1);
                dataRow["PrintAlarmStateInactive"] = BlobModeHelper.GetBlobModeBit((int)tcfgSystemHelper.GetValue("PrintStates", dataRow.Table.Columns["PrintStates"].DefaultValue), 2);
                dataRow["PrintAlarmStateInactiveAcknowledged"] = BlobModeHelper.GetBlobModeBit((int)tcfgSystemHelper.GetValue("PrintStates", dataRow.Table.Columns["PrintStates"].DefaultValue), 3);

                // Fills the plug-in option columns that AddPlugInFlagsToEditorTable added to this
                // row's table.
                tcfgSystemHelper.GetPlugInOptionValues(dataRow);

                // Runs last and replaces the null FreeParameters default with a dictionary built
                // from the message-channel rows.
                WriteFreeParametersInDataRow(dataRow);
            }

            internal override void WriteInObject(System.Data.DataRow dataRow)
            {
                // Scalars are written straight from the row's columns. The order of these calls
                // follows no dependency.
                tcfgSystemHelper.SetValue("AckTimeFormat", dataRow["AckTimeFormat"]);
                tcfgSystemHelper.SetValue("AlarmPath", dataRow["AlarmPath"]);
                tcfgSystemHelper.SetValue("ColumnWidths", dataRow["ColumnWidths"]);
                tcfgSystemHelper.SetValue("PrintColumns", dataRow["PrintColumns"]);
                tcfgSystemHelper.SetValue("PrinterPort", dataRow["PrinterPort"]);
                tcfgSystemHelper.SetValue("CurrentTimeFormat", dataRow["CurrentTimeFormat"]);
                tcfgSystemHelper.SetValue("DataServer", dataRow["DataServer"]);
                tcfgSystemHelper.SetValue("DataServerPassword", dataRow["DataServerPassword"]);
                tcfgSystemHelper.SetValue("DataServerUsername", dataRow["DataServerUsername"]);
                tcfgSystemHelper.SetValue("DataSystem", dataRow["DataSystem"]);
                tcfgSystemHelper.SetValue("FastSave", dataRow["FastSave"]);
                tcfgSystemHelper.SetValue("FileName", dataRow["FileName"]);
                tcfgSystemHelper.SetValue("ParamNames", dataRow["ParamNames"]);
                tcfgSystemHelper.SetValue("FlushFileBuffers", dataRow["FlushFileBuffers"]);
                tcfgSystemHelper.SetValue("InTimeFormat", dataRow["InTimeFormat"]);
                tcfgSystemHelper.SetValue("MaxFiles", dataRow["MaxFiles"]);
                tcfgSystemHelper.SetValue("MaxSizeKb", dataRow["MaxSizeKb"]);
                tcfgSystemHelper.SetValue("PageEvent", dataRow["PageEvent"]);
                tcfgSystemHelper.SetValue("ResetAck", dataRow["ResetAck"]);
                tcfgSystemHelper.SetValue("StateBitMode", dataRow["StateBitMode"]);
                tcfgSystemHelper.SetValue("SystemAlarmPriority", dataRow["SystemAlarmPriority"]);
                tcfgSystemHelper.SetValue("Trigger", dataRow["Trigger"]);
                tcfgSystemHelper.SetValue("UseMachineName", dataRow["UseMachineName"]);
                tcfgSystemHelper.SetValue("OutTimeFormat", dataRow["OutTimeFormat"]);

                // The mask is rebuilt from 0 using only the five boolean columns. The row's own
                // SaveStates value is ignored, and any mask positions above 4 are not carried
                // over. Each (bool) cast throws if a column holds DBNull.
                int result = 0;
                result = BlobModeHelper.SetBlobModeBit(result, 0, (bool)dataRow["SaveAlarmStateActive"]);
                result = BlobModeHelper.SetBlobModeBit(result, 1, (bool)dataRow["SaveAlarmStateActiveAcknowledged"]);
                result = BlobModeHelper.SetBlobModeBit(result, 2, (bool)dataRow["SaveAlarmStateInactive"]);
                result = BlobModeHelper.SetBlobModeBit(result, 3, (bool)dataRow["SaveAlarmStateInactiveAcknowledged"]);
                // Mirrors the negated read: a Cleared value of true leaves position 4 clear. All
                // five flags true therefore gives 15.
                result = BlobModeHelper.SetBlobModeBit(result, 4, !((bool)dataRow["SaveAlarmStateCleared"]));

                // Both the packed mask and the individual booleans are stored, so the section
                // keeps the state in two forms.
                tcfgSystemHelper.SetValue("SaveStates", result);
                tcfgSystemHelper.SetValue("SaveAlarmStateActive", dataRow["SaveAlarmStateActive"]);
                tcfgSystemHelper.SetValue("SaveAlarmStateActiveAcknowledged", dataRow["SaveAlarmStateActiveAcknowledged"]);
                tcfgSystemHelper.SetValue("SaveAlarmStateInactive", dataRow["SaveAlarmStateInactive"]);
                tcfgSystemHelper.SetValue("SaveAlarmStateInactiveAcknowledged", dataRow["SaveAlarmStateInactiveAcknowledged"]);
                tcfgSystemHelper.SetValue("SaveAlarmStateCleared", dataRow["SaveAlarmStateCleared"]);

                // Built like the save mask but from four flags. All four true gives 15, and Active
                // alone gives 1.
                int result2 = 0;
                result2 = BlobModeHelper.SetBlobModeBit(result2, 0, (bool)dataRow["PrintAlarmStateActive"]);
                result2 = BlobModeHelper.SetBlobModeBit(result2, 1, (bool)dataRow["PrintAlarmStateActiveAcknowledged"]);
                result2 = BlobModeHelper.SetBlobModeBit(result2, 2, (bool)dataRow["PrintAlarmStateInactive"]);
                result2 = BlobModeHelper.SetBlobModeBit(result2, 3, (bool)dataRow["PrintAlarmStateInactiveAcknowledged"]);

                tcfgSystemHelper.SetValue("PrintStates", result2);
                tcfgSystemHelper.SetValue("PrintAlarmStateActive", dataRow["PrintAlarmStateActive"]);
                tcfgSystemHelper.SetValue("PrintAlarmStateActiveAcknowledged", dataRow["PrintAlarmStateActiveAcknowledged"]);
                tcfgSystemHelper.SetValue("PrintAlarmStateInactive", dataRow["PrintAlarmStateInactive"]);
                tcfgSystemHelper.SetValue("PrintAlarmStateInactiveAcknowledged", dataRow["PrintAlarmStateInactiveAcknowledged"]);

                // Writes the plug-in option columns back before free parameters, so those options
                // are already stored if the free-parameter sync throws.
                tcfgSystemHelper.SetPlugInOptionValues(dataRow);

                // Runs last. If a delete here throws, the scalars and masks above have already
                // been written.
                WriteFreeParametersInObject(dataRow);
            }

            private void WriteFreeParametersInObject(System.Data.DataRow dataRow)
            {
                // If the column does not hold a dictionary, for example while it is still null,
                // the message-channel table is left untouched.
                var freeParameterList = dataRow["FreeParameters"] as System.Collections.Generic.Dictionary<string, FreeParameter>;
                if (freeParameterList != null)
                {
                    // Rows to remove are collected first, so the table's row collection is not
                    // modified while it is being enumerated.
                    var rowsDeleted = new System.Collections.Generic.List<Data.Row<Data.TalaMessageChannelsColumns>>();
                    foreach (Data.Row<Data.TalaMessageChannelsColumns> childRow in talaMessageChannels.Rows)
                    {
                        // A row survives only if some dictionary value has its ID. Dictionary keys
                        // (names) play no part in this matching. Each check scans all values, so
                        // the cost grows with rows times parameters.
                        if (freeParameterList.Values.FirstOrDefault(row => row.ID == (int)childRow[Data.TalaMessageChannelsColumns.ID])
                            is null)
                        {
                            rowsDeleted.Add(childRow);
                        }
                    }

                    // Deletions finish before classification, so the lookups below only see rows
                    // that survived.
                    DeleteFreeParameters(rowsDeleted);

                    var freeParametersNew = new System.Collections.Generic.List<FreeParameter>();
                    // Keyed by FreeParameter. Add throws ArgumentException if the same parameter
                    // key occurs twice among the dictionary values.
                    var freeParametersExisting = new System.Collections.Generic.Dictionary<FreeParameter, Data.Row<Data.TalaMessageChannelsColumns>>();
                    foreach (var freeParameter in freeParameterList)
                    {
                        // A parameter with no row of the same ID counts as new, and one with a
                        // matching row counts as existing.
                        Data.Row<Data.TalaMessageChannelsColumns> freeParameterRow = talaMessageChannels.Rows.FirstOrDefault(row =>
                            (int)row[Data.TalaMessageChannelsColumns.ID] == freeParameter.Value.ID);
                        if (freeParameterRow is null)
                        {
                            freeParametersNew.Add(freeParameter.Value);
                        }
                        else
                        {
                            freeParametersExisting.Add(freeParameter.Value, freeParameterRow);
                        }
                    }

                    foreach (FreeParameter freeParameter in freeParametersNew)
                    {
                        // Tfer gets 0 before AddRow so the row is added with a value in that
                        // column. SetFreeParameterRowValues then overwrites it with the packed
                        // plug-in flags.
                        Data.Row<Data.TalaMessageChannelsColumns> freeParameterRow = talaMessageChannels.NewRow();
                        freeParameterRow[Data.TalaMessageChannelsColumns.Tfer] = 0;
                        talaMessageChannels.AddRow(freeParameterRow);
                        SetFreeParameterRowValues(freeParameterRow, freeParameter);
                    }

                    foreach (FreeParameter freeParameter in freeParametersExisting.Keys)
                    {
                        Data.Row<Data.TalaMessageChannelsColumns> freeParameterRow = freeParametersExisting[freeParameter];
                        SetFreeParameterRowValues(freeParameterRow, freeParameter);
                    }
                }
            }

            /// <summary>
            /// Copies the editable fields into a channel row and packs the three plug-in flags into
            /// Tfer at positions 0, 1 and 2. The row's ID column is not written here.
            /// </summary>
            private void SetFreeParameterRowValues(Data.Row<Data.TalaMessageChannelsColumns> freeParameterRow,
                                                   FreeParameter freeParameter)
            {
                freeParameterRow[Data.TalaMessageChannelsColumns.Name] = freeParameter.Name;
                freeParameterRow[Data.TalaMessageChannelsColumns.DataType] = freeParameter.DataType;
                freeParameterRow[Data.TalaMessageChannelsColumns.Comment] = freeParameter.Comment;
                freeParameterRow[Data.TalaMessageChannelsColumns.DefaultLCID] = freeParameter.DefaultLCID;
                freeParameterRow[Data.TalaMessageChannelsColumns.UserID] = freeParameter.UserID;
                // Starts from 0, so only these three positions are set. For example, External and
                // System alone give 5, and all three give 7.
                var result = 0;
                result = BlobModeHelper.SetBlobModeBit(result, 0, freeParameter.PlugInExternal);
                result = BlobModeHelper.SetBlobModeBit(result, 1, freeParameter.PlugInShared);
                result = BlobModeHelper.SetBlobModeBit(result, 2, freeParameter.PlugInSystem);
                freeParameterRow[Data.TalaMessageChannelsColumns.Tfer] = result;
            }

            /// <summary>
            /// Rebuilds the dictionary from scratch on every read, so the row always reflects the
            /// current message-channel table.
            /// </summary>
            private void WriteFreeParametersInDataRow(System.Data.DataRow dataRow)
            {
                // Keyed by Name, while WriteFreeParametersInObject matches by ID, so renaming a
                // parameter in the view still updates its row.
                var freeParameterList = new System.Collections.Generic.Dictionary<string, FreeParameter>();
                foreach (Data.Row<Data.TalaMessageChannelsColumns> childRow in talaMessageChannels.Rows)
                {
                    // These direct casts throw InvalidCastException if a column holds DBNull. Only
                    // Tfer is guarded.
                    var freeParameter = new FreeParameter((int)childRow[Data.TalaMessageChannelsColumns.ID])
                    {
                        DataType = (FreeParameterDataTypes)childRow[Data.TalaMessageChannelsColumns.DataType],
                        DefaultLCID = (int)childRow[Data.TalaMessageChannelsColumns.DefaultLCID],
                        Comment = (string)childRow[Data.TalaMessageChannelsColumns.Comment],
                        Name = (string)childRow[Data.TalaMessageChannelsColumns.Name],
                        UserID = (int)childRow[Data.TalaMessageChannelsColumns.UserID]
                    };
                    // A missing Tfer value (DBNull or null) is treated as 0, which sets all three
                    // plug-in flags to false.
                    int result = childRow[Data.TalaMessageChannelsColumns.Tfer] is not DBNull &&
                        childRow[Data.TalaMessageChannelsColumns.Tfer] is not null ? (int)childRow[Data.TalaMessageChannelsColumns.Tfer] :
                        0;
                    freeParameter.PlugInExternal = BlobModeHelper.GetBlobModeBit(result, 0);
                    freeParameter.PlugInShared = BlobModeHelper.GetBlobModeBit(result, 1);
                    freeParameter.PlugInSystem = BlobModeHelper.GetBlobModeBit(result, 2);

                    // Add throws ArgumentException if two channel rows share a Name.
                    freeParameterList.Add(freeParameter.Name, freeParameter);
                }

                // Replaces the column's null default. GetParameterForView then accepts this state
                // as the baseline.
                dataRow["FreeParameters"] = freeParameterList;
            }

            /// <summary>
            /// Rows are deleted one after another, each waited for before the next starts.
            /// </summary>
            private void DeleteFreeParameters(System.Collections.Generic.List<Data.Row<Data.TalaMessageChannelsColumns>> rowsDeleted)
            {
                // Called before any rows are added or updated. If one delete fails, the rows after
                // it and the whole add/update phase are skipped.
                foreach (Data.Row<Data.TalaMessageChannelsColumns> childRow in rowsDeleted)
                {
                    // Blocks until each delete finishes. GetAwaiter().GetResult() rethrows the
                    // task's exception directly rather than wrapping it in an AggregateException.
                    talaMessageChannels.DeleteRowAsync(childRow).GetAwaiter().GetResult();
                }
            }
        }

        #endregion
    }
}
