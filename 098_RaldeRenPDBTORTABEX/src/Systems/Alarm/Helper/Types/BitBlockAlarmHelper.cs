/*
 * Moves the bits of a bit block alarm type between the project model and an editable table view,
 * in both directions. GetItemsForView resolves the type behind a view node. It has the nested
 * helper build an empty, configured table and then fill one row per bit. SetItemsFromView applies
 * the edited table's deleted, modified and added rows to the type's Bits collection, in that
 * order. The nested helper owns the column layout, the copying between rows and bits, and the
 * upkeep of localized texts, whose keys follow each bit's name. When a rename collides with an
 * existing name, the existing bit is parked under a dummy name for the rest of that save.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MelveLor.PDB;

using RaldeRen.ProjectFileModel;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.Types
{
    /// <summary>
    /// Ties the alarm system helper to one ItemDefinitionHelper, which the constructor creates and
    /// every later load and save reuses.
    /// </summary>
    class BitBlockAlarmHelper : ItemsHelper<AlarmSystemHelper>
    {
        #region Data members

        private AlarmSystemHelper alarmSystemHelper;

        private ItemDefinitionHelper itemDefinitionHelper;

        #endregion

        #region Constructor / Initializer

        internal BitBlockAlarmHelper(AlarmSystemHelper alarmSystemHelper)
            : base(alarmSystemHelper)
        {
            this.alarmSystemHelper = alarmSystemHelper;

            // Created once here, so the nested helper's default-value object is shared by every
            // load and save on this instance.
            this.itemDefinitionHelper = new ItemDefinitionHelper(this.alarmSystemHelper);
        }
        #endregion

        #region Internal members

        internal override EditorTable GetItemsForView(Node viewNode)
        {
            // If the node does not resolve to a BitBlockAlarmType, the as-cast yields null and the
            // table comes back with columns but no rows.
            BitBlockAlarmType hierarchicalItem =
                GlobalFunctions.GetHierarchicalItemFromViewNode(this.alarmSystemHelper.AlarmSystem.DBConnect, viewNode) as BitBlockAlarmType;

            EditorTable definitions = this.itemDefinitionHelper.GetDefinitions(viewNode, hierarchicalItem);
            if (definitions != null)
            {
                definitions.ParentNode = viewNode;
                // AcceptChanges marks the loaded rows as unchanged, so only the user's later edits
                // show up as added, modified or deleted rows in SetItemsFromView. EndInit closes
                // the BeginInit opened in GetEditorTable.
                definitions.AcceptChanges();
                definitions.EndInit();
            }
            return definitions;
        }

        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            // With a null type, each of the three steps below does nothing.
            BitBlockAlarmType hierarchicalItem =
                GlobalFunctions.GetHierarchicalItemFromViewNode(this.alarmSystemHelper.AlarmSystem.DBConnect, viewNode) as BitBlockAlarmType;

            // Rows are matched to bits through the Name column, and the helper exposes the
            // deleted, modified and added rows that the three steps read.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            // Removals and modifications run before additions so that a name deleted or renamed in
            // the same edit is free again when AddDefinitions checks Contains.
            this.itemDefinitionHelper.RemoveDefinitions(viewNode, hierarchicalItem, editorTableHelper);
            // A fresh dictionary for each save holds the bits parked under dummy names while
            // renames are applied, so parked bits never carry over from one save to the next.
            this.itemDefinitionHelper.ModifyDefinitions(viewNode, hierarchicalItem, editorTableHelper, new Dictionary<string, BitBlockAlarm>());
            this.itemDefinitionHelper.AddDefinitions(viewNode, hierarchicalItem, editorTableHelper);

            // Accepting afterwards resets the row states, so the same edits are not applied a
            // second time on the next save.
            editorTable.AcceptChanges();
        }



        #endregion

        /// <summary>
        /// Does the per-bit work for the outer helper: defines the table's columns and
        /// configuration, copies bits into rows and rows into bits, and keeps language keys in step
        /// with bit names.
        /// </summary>
        internal class ItemDefinitionHelper : ItemDefinitionHelper<AlarmSystemHelper, BitBlockAlarm, BitBlockAlarmType>
        {
            #region Data members

            private AlarmSystemHelper alarmSystemHelper;
            /// <summary>
            /// Never added to any type; its property values serve as column defaults in
            /// GetEditorTable and as the fallback values WriteInObject passes to GetValue.
            /// </summary>
            private BitBlockAlarm bitBlockAlarmDefaultValues = new BitBlockAlarm();

            #endregion

            #region Constructor / Initializer

            internal ItemDefinitionHelper(AlarmSystemHelper alarmSystemHelper)
                : base(alarmSystemHelper)
            {
                this.alarmSystemHelper = alarmSystemHelper;
            }

            #endregion

            #region Internal members

            internal override EditorTable GetDefinitions(Node viewNode, BitBlockAlarmType definitionParent)
            {
                // The table comes back still inside BeginInit; GetItemsForView ends initialization
                // once the rows are in.
                EditorTable definitions = this.GetEditorTable(viewNode);

                // A null type gives a table with columns but no rows; otherwise the rows follow
                // the order of the Bits collection.
                if (definitions != null && definitionParent != null)
                {
                    foreach (BitBlockAlarm definition in definitionParent.Bits)
                    {
                        CreateNewDataRow(definitions, definition);
                    }
                }

                return definitions;
            }

            internal override void AddDefinitions(Node viewNodeParent, BitBlockAlarmType definitionParent, EditorTableHelper editorTableHelper)
            {
                // Rows whose name already belongs to a bit are skipped, and that includes names a
                // rename in ModifyDefinitions has just taken.
                if (definitionParent != null)
                {
                    // alle neuen Zeilen
                    foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                    {
                        // nur wenn Name noch nicht vorhanden
                        if (!definitionParent.Bits.Contains(dataRowInfo.Name))
                        {
                            BitBlockAlarm definition = new BitBlockAlarm();

                            // When this name matches dataRowInfo.Name, WriteInObject sees no
                            // rename and moves no language keys; an empty name takes its rename
                            // branch instead.
                            definition.Name = (string)dataRowInfo.GetValue("Name", "");

                            definitionParent.Bits.Add(definition);
                            // Runs after the bit is in Bits and fills every remaining value, then
                            // writes the row's texts under the bit's localizable text key.
                            WriteInObject(definition, dataRowInfo, null);
                        }
                    }
                }
            }

            internal override void RemoveDefinitions(Node viewNodeParent, BitBlockAlarmType definitionParent, EditorTableHelper editorTableHelper)
            {
                // All work is skipped, including the text cleanup, when nothing was deleted or the
                // type is missing.
                if (editorTableHelper.DeletedRows.Count > 0 && definitionParent != null)
                {
                    BitBlockAlarm definition = null;
                    List<string> localizableTexts = new List<string>();

                    foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                    {
                        // Deleted rows whose name matches no bit are ignored.
                        if (definitionParent.Bits.Contains(dataRowInfo.Name))
                        {
                            definition = definitionParent.Bits[dataRowInfo.Name];
                            // The text key is captured before removal, so the localized texts of
                            // all removed bits can be dropped from every language in one call
                            // after the loop.
                            localizableTexts.Add(definition.LocalizableText);
                            definitionParent.Bits.Remove(definition);
                        }
                    }

                    GlobalFunctions.RemoveLocalizedTexts(this.alarmSystemHelper.NewPdbLanguageSystem.Languages, localizableTexts);
                }
            }

            internal override void ModifyDefinitions(Node viewNodeParent, BitBlockAlarmType definitionParent, EditorTableHelper editorTableHelper, Dictionary<string, BitBlockAlarm> dummyNameDefintions)
            {
                // Rows are handled in table order and share dummyNameDefintions. A bit parked
                // while one row is handled can therefore be picked up by a later row whose old
                // name is the name the parked bit had.
                if (editorTableHelper.ModifiedRows.Count > 0 && definitionParent != null)
                {
                    foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                    {
                        this.ModifyDefinition(definitionParent, dataRowInfoModified, dummyNameDefintions);
                    }
                }
            }

            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                // Paired with the EndInit in GetItemsForView, which runs after the rows are
                // filled.
                editorTable.BeginInit();

                // Assigned before the columns are added because SetConfigurationEntries below is
                // handed this configuration.
                editorTable.Configuration = this.GetConfiguration(viewNode);

                editorTable.Functions =
                  EditFunctions.AddRow |
                  EditFunctions.Copy |
                  EditFunctions.Modify |
                  EditFunctions.Paste |
                  EditFunctions.Remove;

                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.BitBlockAlarmDataRowObject";

                editorTable.Symbol = "AlarmGroup";
                editorTable.Caption = this.alarmSystemHelper.ResTexts.GetText("BitBlockAlarms.Caption"); //Configuration des gesamten Grafik Alarm

                editorTable.CaptionItems = this.alarmSystemHelper.ResTexts.GetText("BitBlockAlarm.Caption"); //Alarm
                editorTable.CreateAddRowService(this.alarmSystemHelper.ResTexts.GetText("BitBlockAlarm.New"), "Name");

                // The key is an auto-increment column rather than Name, so a row keeps its key
                // while its name is edited.
                editorTable.PrimaryKey = new System.Data.DataColumn[] 
                {
                    editorTable.Columns.AddAutoIncrement("UniqueDataRow")
                };

                // Column names here must match the strings used in GetConfiguration,
                // WriteInDataRow and WriteInObject exactly. That includes the differing case of
                // VarAckBitno and VarStateBitNo.
                editorTable.Columns.Add<string>("Name", this.bitBlockAlarmDefaultValues.Name, true);

                editorTable.Columns.Add<int>("Value", this.bitBlockAlarmDefaultValues.BitNumber, false);

                alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper.SetConfigurationEntries(editorTable, editorTable.Configuration, null);

                // DefaultValue alone would hand the same list instance to every row. The
                // TableNewRow handler gives each row made by NewRow its own list.
                editorTable.Columns.Add("ParamNames", typeof(List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>)).DefaultValue = new List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>();
                editorTable.TableNewRow += (sender, e) => { e.Row["ParamNames"] = new List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>(); };

                editorTable.Columns.Add<string>("Comment", this.bitBlockAlarmDefaultValues.Comment, false);
                // Falls back to the class name Alarm when the default object has no class name.
                editorTable.Columns.Add<string>("ClassID", string.IsNullOrEmpty(this.bitBlockAlarmDefaultValues.ClassName) ? "Alarm" : this.bitBlockAlarmDefaultValues.ClassName, false);

                editorTable.Columns.Add<bool>("Enabled", this.bitBlockAlarmDefaultValues.Enabled, false);
                editorTable.Columns.Add<bool>("LowActive", this.bitBlockAlarmDefaultValues.LowActive, false);
                editorTable.Columns.Add<int>("Priority", this.bitBlockAlarmDefaultValues.Priority, false);

                editorTable.Columns.Add<string>("VarAck", this.bitBlockAlarmDefaultValues.AcknowledgeVariableFullName, false);
                // The bit-number defaults go through Convert.ToInt32 to fit the int columns.
                editorTable.Columns.Add<int>("VarAckBitno", Convert.ToInt32(this.bitBlockAlarmDefaultValues.AcknowledgeVariableBitNumber), false);

                editorTable.Columns.Add<string>("VarState", this.bitBlockAlarmDefaultValues.StateVariableFullName, false);
                editorTable.Columns.Add<int>("VarStateBitNo", Convert.ToInt32(this.bitBlockAlarmDefaultValues.StateVariableBitNumber), false);

                // The parameter defaults come from the alarm system helper, not from the default
                // bit object.
                editorTable.Columns.Add<string>("Parameter1", alarmSystemHelper.Parameter1DeafaultValue, false);
                editorTable.Columns.Add<int>("Parameter2", alarmSystemHelper.Parameter2DeafaultValue, false);

                return editorTable;
            }

            internal override MelveLor.PDB.Collections.ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                // Each entry refers to a column of GetEditorTable by name and gives its field type
                // and the resource key of its header text.
                MelveLor.PDB.Collections.ConfigurationDictionary configuration = new MelveLor.PDB.Collections.ConfigurationDictionary(this.alarmSystemHelper.ResTexts);

                // The row key and the parameter list stay in the table but are hidden from the
                // grid.
                configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                configuration.AddInvisibleConfigurationEntry("ParamNames", "Message.Column.ParamNames");

                MelveLor.PDB.Collections.ConfigurationEntry configurationEntry =
                    configuration.AddVisibleConfigurationEntry("Name", MelveLor.PDB.Collections.FieldType.ShortString, "Message.Column.Name");
                // Name is frozen in the grid and checked against the invalid inputs for this view
                // node's system type and node type.
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.RaldeRenMLDefinitions, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName, -1);

                configuration.AddVisibleConfigurationEntry("Value", MelveLor.PDB.Collections.FieldType.Numeric, "BitBlockAlarm.Column.BitNo");

                configurationEntry = configuration.AddVisibleConfigurationEntry("Comment", MelveLor.PDB.Collections.FieldType.ShortString, "Message.Column.Comment");
                configurationEntry = configuration.AddVisibleConfigurationEntry("ClassID", MelveLor.PDB.Collections.FieldType.FixedTable, "Message.Column.ClassID");
                // ClassID is a fixed-choice field whose choices are filled in by the alarm system
                // helper.
                this.alarmSystemHelper.SetMessageClasses(configurationEntry);
                configurationEntry = configuration.AddVisibleConfigurationEntry("Priority", MelveLor.PDB.Collections.FieldType.Numeric, "Message.Column.Priority");
                configurationEntry = configuration.AddVisibleConfigurationEntry("LowActive", MelveLor.PDB.Collections.FieldType.Boolean, "Message.Column.LowActive");
                configuration.AddVisibleConfigurationEntry("Enabled", MelveLor.PDB.Collections.FieldType.Boolean, "Message.Column.Enabled");

                configuration.AddVisibleConfigurationEntry("Parameter1", MelveLor.PDB.Collections.FieldType.VariableAsGroupCumulation, "Message.Column.Parameter1");
                configuration.AddVisibleConfigurationEntry("Parameter2", MelveLor.PDB.Collections.FieldType.Numeric, "Message.Column.Parameter2");

                configurationEntry = configuration.AddVisibleConfigurationEntry("VarState", MelveLor.PDB.Collections.FieldType.VarMultiSel, "Message.Column.VarState");
                // Links the variable column to its bit-number column; the string must match that
                // column's name in GetEditorTable.
                configurationEntry.BitNumberColumn = "VarStateBitNo";
                // The selection dialog is filtered by project type, provider, and the view node's
                // system type and node type.
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(
                    this.alarmSystemHelper.AlarmSystem.DBConnect.ProjectInfo.ProjectType,
                    MelveLor.Development.ItemSelectionDialogFilter.ProviderType.RaldeRen,
                    viewNode.SystemType,
                    viewNode.NodeType,
                    true,
                    configurationEntry.ClipboardName);

                configuration.AddVisibleConfigurationEntry("VarStateBitNo", MelveLor.PDB.Collections.FieldType.Numeric, "Message.Column.VarStateBitNo");

                configurationEntry = configuration.AddVisibleConfigurationEntry("VarAck", MelveLor.PDB.Collections.FieldType.VarMultiSel, "Message.Column.VarAck");
                configurationEntry.BitNumberColumn = "VarAckBitno";
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(
                    this.alarmSystemHelper.AlarmSystem.DBConnect.ProjectInfo.ProjectType,
                    MelveLor.Development.ItemSelectionDialogFilter.ProviderType.RaldeRen,
                    viewNode.SystemType,
                    viewNode.NodeType,
                    true,
                    configurationEntry.ClipboardName);

                configuration.AddVisibleConfigurationEntry("VarAckBitno", MelveLor.PDB.Collections.FieldType.Numeric, "Message.Column.VarAckBitno");

                return configuration;
            }

            internal override void CreateNewDataRow(EditorTable editorTable, BitBlockAlarm definition)
            {
                // NewRow raises the table's TableNewRow event, so the row gets its own ParamNames
                // list before it is filled and added.
                System.Data.DataRow dataRow = editorTable.NewRow();
                this.WriteInDataRow(definition, dataRow);
                editorTable.Rows.Add(dataRow);
            }

            internal override void WriteInDataRow(BitBlockAlarm definition, System.Data.DataRow dataRow)
            {
                // Nothing is written when either argument is null.
                if (definition != null && dataRow != null)
                {
                    dataRow["Name"] = definition.Name;
                    dataRow["Value"] = definition.BitNumber;
                    dataRow["ClassID"] = definition.ClassName;
                    dataRow["Comment"] = definition.Comment;
                    dataRow["Enabled"] = definition.Enabled;
                    dataRow["LowActive"] = definition.LowActive;
                    dataRow["Priority"] = definition.Priority;

                    dataRow["VarAck"] = definition.AcknowledgeVariableFullName;
                    dataRow["VarAckBitno"] = definition.AcknowledgeVariableBitNumber;
                    dataRow["VarState"] = definition.StateVariableFullName;
                    dataRow["VarStateBitNo"] = definition.StateVariableBitNumber;

                    // Parameter1 and Parameter2 are filled from the attached parameters, with the
                    // alarm system defaults passed along.
                    AttachedParameterHelper.WriteParameter1InDataRow(definition.AttachedParameters, dataRow, this.alarmSystemHelper.Parameter1DeafaultValue);
                    AttachedParameterHelper.WriteParameter2InDataRow(definition.AttachedParameters, dataRow, this.alarmSystemHelper.Parameter2DeafaultValue);

                    // Fills the row's text columns from the language system, using the bit's
                    // localizable text key.
                    GlobalFunctions.SetDataRowTexts(dataRow, this.alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, this.alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper, this.alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableText, -1);

                    // Set last, which replaces the list that TableNewRow gave the row.
                    dataRow["ParamNames"] = AttachedParameterHelper.GetTextAttachedParameters(definition.AttachedParameters);

                }
            }

            /// <summary>
            /// Copies one row into a definition, including the row's name. dummyName is not used;
            /// parking a bit under a dummy name is done by ParkUnderDummyName.
            /// </summary>
            internal override void WriteInObject(BitBlockAlarm definition, DataRowInfo dataRowInfo, object dummyName)
            {
                // Does nothing unless the definition, the row info and its row are all present.
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    string oldLocalizableText = null;

                    // An empty name also counts as a rename. Example: renaming Motor1 to Motor2
                    // captures Motor1's text key here and changes the name. Later the language
                    // keys are moved to the key the bit reports after the rename, before the row's
                    // texts are written.
                    if (string.IsNullOrEmpty(definition.Name) || definition.Name != dataRowInfo.Name)
                    {
                        oldLocalizableText = definition.LocalizableText;
                        definition.Name = dataRowInfo.Name;
                    }

                    // Numeric columns go through GetNumericValue with the default as its fallback.
                    // The other columns are cast straight to their type from GetValue, which is
                    // given the matching default from bitBlockAlarmDefaultValues.
                    definition.BitNumber = MelveLor.Development.CGlobal.GetNumericValue(dataRowInfo.GetValue("Value", this.bitBlockAlarmDefaultValues.BitNumber), this.bitBlockAlarmDefaultValues.BitNumber);
                    definition.ClassName = (string)dataRowInfo.GetValue("ClassID", this.bitBlockAlarmDefaultValues.ClassName);
                    definition.Comment = (string)dataRowInfo.GetValue("Comment", this.bitBlockAlarmDefaultValues.Comment);
                    definition.Enabled = (bool)dataRowInfo.GetValue("Enabled", this.bitBlockAlarmDefaultValues.Enabled);
                    definition.LowActive = (bool)dataRowInfo.GetValue("LowActive", this.bitBlockAlarmDefaultValues.LowActive);
                    definition.Priority = (int)dataRowInfo.GetValue("Priority", this.bitBlockAlarmDefaultValues.Priority);

                    definition.AcknowledgeVariableFullName = (string)dataRowInfo.GetValue("VarAck", this.bitBlockAlarmDefaultValues.AcknowledgeVariableFullName);
                    definition.AcknowledgeVariableBitNumber = MelveLor.Development.CGlobal.GetNumericValue(dataRowInfo.GetValue("VarAckBitno", this.bitBlockAlarmDefaultValues.AcknowledgeVariableBitNumber), this.bitBlockAlarmDefaultValues.AcknowledgeVariableBitNumber);
                    definition.StateVariableFullName = (string)dataRowInfo.GetValue("VarState", this.bitBlockAlarmDefaultValues.StateVariableFullName);
                    definition.StateVariableBitNumber = MelveLor.Development.CGlobal.GetNumericValue(dataRowInfo.GetValue("VarStateBitNo", this.bitBlockAlarmDefaultValues.StateVariableBitNumber), this.bitBlockAlarmDefaultValues.StateVariableBitNumber);

                    AttachedParameterHelper.SetParameter1ValueInObject(definition.AttachedParameters, dataRowInfo, this.alarmSystemHelper.Parameter1DeafaultValue);
                    AttachedParameterHelper.SetParameter2ValueInObject(definition.AttachedParameters, dataRowInfo, this.alarmSystemHelper.Parameter2DeafaultValue);

                    // Keys are moved before SetDefinitionTexts, so the row's texts are written
                    // under the new key together with the moved texts.
                    if (oldLocalizableText != null)
                    {
                        GlobalFunctions.RenameLanguageKeys(this.alarmSystemHelper.NewPdbLanguageSystem.Languages, oldLocalizableText, definition.LocalizableText);
                    }

                    //Text setzen
                    GlobalFunctions.SetDefinitionTexts(this.alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages,
                        this.alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper,
                        this.alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem,
                        definition.LocalizableText, dataRowInfo.DataRow, -1);

                    // A ParamNames value that is not a list of text parameters is passed on as
                    // null.
                    AttachedParameterHelper.SetTextAttachedParameters(dataRowInfo.GetValue("ParamNames", null) as List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>, definition.AttachedParameters);
                }
            }

            #endregion

            #region Private members

            private void ModifyDefinition(BitBlockAlarmType newPdbBitBlockAlarmType, DataRowInfoModified dataRowInfoModified, Dictionary<string, BitBlockAlarm> dummyNameDefintions)
            {
                // Rows whose old name matches no bit are ignored.
                if (newPdbBitBlockAlarmType.Bits.Contains(dataRowInfoModified.OldName))
                {
                    BitBlockAlarm definition = newPdbBitBlockAlarmType.Bits[dataRowInfoModified.OldName];
                    BitBlockAlarm ambiguousDefinition = null;

                    // Example of a swap in one save: row one renames A to B, so bit B is recorded
                    // in the dictionary under B and parked under a dummy name, and bit A becomes
                    // B. Row two renames B to A and finds B in the dictionary. It takes the parked
                    // bit rather than the one now named B, and WriteInObject renames that bit from
                    // its dummy name to A.
                    if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                    {
                        // A bit parked earlier under this old name takes precedence over whatever
                        // bit now holds that name.
                        if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                        {
                            definition = dummyNameDefintions[dataRowInfoModified.OldName];
                            dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                        }
                        // When the new name is already taken, that bit is recorded under its
                        // current name and then parked under a dummy name, which frees the name
                        // for this rename.
                        if (newPdbBitBlockAlarmType.Bits.Contains(dataRowInfoModified.Name))
                        {
                            ambiguousDefinition = newPdbBitBlockAlarmType.Bits[dataRowInfoModified.Name];

                            //dann muß der andere umbenannt werden
                            dummyNameDefintions.Add(ambiguousDefinition.Name, ambiguousDefinition);
                            this.ParkUnderDummyName(ambiguousDefinition);
                        }
                    }

                    // Also runs for rows whose name did not change, copying their other values
                    // into the bit.
                    this.WriteInObject(definition, dataRowInfoModified, null);
                }
            }

            /// <summary>
            /// Parks a bit under a new dummy name. Only its name changes; its texts move to the
            /// new key and its own values stay.
            /// </summary>
            private void ParkUnderDummyName(BitBlockAlarm definition)
            {
                // Read before the name changes, so the texts under this key can be moved to the
                // new one.
                string oldLocalizableText = definition.LocalizableText;
                definition.Name = GlobalFunctions.CreateNewDummyName();
                GlobalFunctions.RenameLanguageKeys(this.alarmSystemHelper.NewPdbLanguageSystem.Languages, oldLocalizableText, definition.LocalizableText);
            }

            #endregion
        }
    }
}
