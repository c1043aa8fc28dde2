/*
 * Maps alarm groups of the project file model to rows of an editor table and to nodes in the
 * system view tree, and keeps the localized texts in step with both. For reads, GetEditorTable
 * builds the columns described by GetConfiguration, and CreateNewDataRow and WriteInDataRow fill
 * one row per group. For writes, the table's edits arrive as added, deleted and modified rows.
 * Each added group is put into its collection, gets a text node and a view node, and then takes
 * its row values through WriteInObject. Deleting a group first gathers the language keys of the
 * group, its alarms and every nested group, and removes them from all languages. Renaming takes a
 * snapshot of the old keys of the whole subtree, changes the name, and then moves each key to its
 * new form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using MelveLor.Development;
using MelveLor.Development.Selection.Dialogs.Language;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.AlarmGroup
{
    internal partial class AlarmGroupHelper
    {
        /// <summary>
        /// Nested helper that does the per-definition work for AlarmGroupHelper; it reaches the
        /// alarm system, resource texts and language system through the AlarmSystemHelper it was
        /// given.
        /// </summary>
        internal class GroupDefinitionHelper : GroupDefinitionHelper<AlarmSystemHelper, RaldeRen.ProjectFileModel.AlarmGroup, RaldeRen.ProjectFileModel.AlarmGroupCollection>
        {
            /// <summary>
            /// Source of resource texts, the developer language, the language system and the alarm
            /// system with its view root; every member below depends on it.
            /// </summary>
            private AlarmSystemHelper alarmSystemHelper = null;
            /// <summary>
            /// A fresh group that is never added to a collection; it is read only for its property
            /// values, which serve as column defaults in GetEditorTable and as fallbacks in
            /// WriteInObject.
            /// </summary>
            private RaldeRen.ProjectFileModel.AlarmGroup alarmGroupDefaultValues = new RaldeRen.ProjectFileModel.AlarmGroup();

            /// <summary>
            /// Passes the helper to the base class and also keeps it here for the members of this
            /// class.
            /// </summary>
            internal GroupDefinitionHelper(AlarmSystemHelper alarmSystemHelper)
                : base(alarmSystemHelper)
            {
                this.alarmSystemHelper = alarmSystemHelper;
            }

            /// <summary>
            /// Builds an empty table and adds one row per group directly in definitionParent, in
            /// collection order; nested groups get no rows. With a null collection the table comes
            /// back with no rows.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode, AlarmGroupCollection definitionParent)
            {
                EditorTable editorTable = GetEditorTable(viewNode);
                if (definitionParent != null && editorTable != null)
                {
                    foreach (RaldeRen.ProjectFileModel.AlarmGroup alarmGroup in definitionParent)
                    {
                        CreateNewDataRow(editorTable, alarmGroup);
                    }
                }
                return editorTable;
            }

            /// <summary>
            /// Builds a table holding the single row of one group, for the parameter view; if
            /// definition is null, WriteInDataRow writes nothing and the row holds only column
            /// defaults.
            /// </summary>
            internal override EditorTable GetDefinition(Node viewNode, RaldeRen.ProjectFileModel.AlarmGroup definition)
            {
                EditorTable editorTable = GetEditorTable(viewNode);
                if (editorTable != null)
                {
                    CreateNewDataRow(editorTable, definition);
                }
                return editorTable;
            }

            /// <summary>
            /// Each added row becomes a new group named after the row. It is added with events on,
            /// so AddDefinition does not set its developer text from the name; that text comes from
            /// the row's LanguageText value afterwards.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, AlarmGroupCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    // Taking the name from the row means AddDefinition creates a default name only
                    // when the row's name is empty.
                    RaldeRen.ProjectFileModel.AlarmGroup newAlarmGroup = new RaldeRen.ProjectFileModel.AlarmGroup() { Name = dataRowInfo.Name };
                    AddDefinition(viewNodeParent, definitionParent, newAlarmGroup, true);
                    // WriteInObject writes localized texts only when Parent is non-null, so it
                    // runs after the group has been added to its collection.
                    WriteInObject(newAlarmGroup, dataRowInfo, null);
                    if (newAlarmGroup.Parent != null)
                    {
                        // The row's LanguageText value, or an empty string when the row has none,
                        // becomes the group's text in the developer language.
                        GlobalFunctions.SetLocalizedText(alarmSystemHelper.DeveloperLanguage, newAlarmGroup.LocalizableName, (string)dataRowInfo.GetValue("LanguageText", ""), true);
                    }
                }
            }

            /// <summary>
            /// Returns null and adds nothing when definitionParent is null. Otherwise an empty name
            /// is replaced by a default built from the "MessageGroup.New" text, the group joins its
            /// collection, gets a text node, and then gets a view node under viewNodeParent.
            /// Without events, as used when the tree creates a group, the name also becomes the
            /// developer-language text.
            /// </summary>
            internal override Node AddDefinition(Node viewNodeParent, AlarmGroupCollection definitionParent, RaldeRen.ProjectFileModel.AlarmGroup definition, bool withEvent)
            {
                if (definitionParent != null)
                {
                    if (String.IsNullOrEmpty(definition.Name))
                    {
                        definition.Name = GetObjectDefaultName(definitionParent, alarmSystemHelper.ResTexts.GetText("MessageGroup.New"));
                    }
                    definitionParent.Add(definition);

                    if (!withEvent && definition.Parent != null)
                    {
                        GlobalFunctions.SetLocalizedText(alarmSystemHelper.DeveloperLanguage, definition.LocalizableName, definition.Name, true);
                    }

                    // For a top-level collection the owner is not an AlarmGroup, so the cast
                    // passes null as the parent group.
                    alarmSystemHelper.AddAlarmGroupTextNode(definitionParent.Parent as RaldeRen.ProjectFileModel.AlarmGroup, definition, true);

                    return AddViewNode(viewNodeParent, definition, withEvent);
                }
                return null;
            }

            /// <summary>
            /// Each deleted row is looked up by name below viewNodeParent; when no node is found,
            /// RemoveDefinition receives null and returns false without changing anything.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeParent, AlarmGroupCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                {
                    RemoveDefinition(GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfo.Name, true), definitionParent, true);
                }
            }

            /// <summary>
            /// Returns true only when both arguments are non-null and the collection holds a group
            /// named like the node's text. The steps run in order: texts are dropped, then the text
            /// node, then the group from its collection, then the event, and last the view node.
            /// </summary>
            internal override bool RemoveDefinition(Node viewNodeDelete, AlarmGroupCollection definitionParent, bool withEvent)
            {
                if (viewNodeDelete != null && definitionParent != null)
                {
                    // The group is found by the view node's Text, so node text and group name must
                    // match; RenameAlarmGroup keeps them equal.
                    RaldeRen.ProjectFileModel.AlarmGroup alarmGroup = 
                        definitionParent.GetNamedElement(viewNodeDelete.Text) as RaldeRen.ProjectFileModel.AlarmGroup;
                    if (alarmGroup != null)
                    {
                        // Gathers the keys of the group, of all its alarms and of every nested
                        // group before anything is removed.
                        AlarmGroupRemoveTextHelper alarmGroupRemoveTextHelper = GetAlarmGroupAlarmLocalizableNames(alarmGroup);
                        GlobalFunctions.RemoveLocalizedTexts(alarmSystemHelper.NewPdbLanguageSystem.Languages, alarmGroupRemoveTextHelper.AlarmGroupLocalizableNames);
                        GlobalFunctions.RemoveLocalizedTexts(alarmSystemHelper.NewPdbLanguageSystem.Languages, alarmGroupRemoveTextHelper.AlarmLocalizableNames);
                        GlobalFunctions.RemoveLocalizedTexts(alarmSystemHelper.NewPdbLanguageSystem.Languages, alarmGroupRemoveTextHelper.AlarmLocalizableTexts);
                        // Alarm parameter keys address localized values rather than texts, so they
                        // go through RemoveLocalizedValues.
                        GlobalFunctions.RemoveLocalizedValues(alarmSystemHelper.NewPdbLanguageSystem.Languages, alarmGroupRemoveTextHelper.AlarmLocalizableParameters);

                        alarmSystemHelper.RemoveAlarmGroupTextNode(alarmGroup);

                        definitionParent.Remove(alarmGroup);

                        if (withEvent)
                        {
                            // The event fires while the view node still exists; it is skipped when
                            // the tree starts the removal, because RemoveViewNode passes false.
                            alarmSystemHelper.AlarmSystem.OnBeforeNodeDeleted(
                                new NodeEventArgs(MelveLor.PDB.SystemTypes.AlarmDefintion, viewNodeDelete.Key));
                        }

                        alarmSystemHelper.AlarmSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// One dictionary is shared by every modified row of the batch, so swapped names
            /// resolve. For rows A to B and B to A, the first row parks group B under a dummy name,
            /// stores it under "B" and renames A to B. The second row finds "B" in the dictionary,
            /// takes the parked group and its node, and renames it to A.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNodeParent, AlarmGroupCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                // Maps the name a group had before it was parked to the parked group itself.
                Dictionary<string, RaldeRen.ProjectFileModel.AlarmGroup> dummyNameDefintions = new Dictionary<string, RaldeRen.ProjectFileModel.AlarmGroup>();

                foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    ModifyDefinition(viewNodeParent, definitionParent, dataRowInfoModified, dummyNameDefintions);
                }
            }

            /// <summary>
            /// Does nothing when no node carries the old name, or when
            /// GlobalFunctions.IsNameExisting reports the new name as taken. Otherwise it renames
            /// as needed and always writes the row's values into the group, even when the name is
            /// unchanged.
            /// </summary>
            internal override void ModifyDefinition(Node viewNodeParent, AlarmGroupCollection definitionParent, DataRowInfoModified dataRowInfoModified, Dictionary<string, RaldeRen.ProjectFileModel.AlarmGroup> dummyNameDefintions)
            {
                Node viewNode = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.OldName, true);
                if (viewNode == null)
                {
                    return;
                }

                Node viewNodeRenamed = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.Name, true);
                if (GlobalFunctions.IsNameExisting(viewNodeRenamed, viewNode, dataRowInfoModified))
                {
                    return;
                }

                RaldeRen.ProjectFileModel.AlarmGroup alarmGroup = null;
                RaldeRen.ProjectFileModel.AlarmGroup alarmGroupRenamed = null;
                // Both lookups run before any rename; alarmGroupRenamed is whichever group
                // currently holds the target name.
                alarmGroup = definitionParent.GetNamedElement(dataRowInfoModified.OldName) as RaldeRen.ProjectFileModel.AlarmGroup;
                alarmGroupRenamed = definitionParent.GetNamedElement(dataRowInfoModified.Name) as RaldeRen.ProjectFileModel.AlarmGroup;

                if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                {
                    // If an earlier row in this batch moved this group aside, it now has a
                    // temporary name, so the group and its node are taken from the dictionary
                    // instead, whether or not the target name is free.
                    if (dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                    {
                        alarmGroup = dummyNameDefintions[dataRowInfoModified.OldName];
                        viewNode = GlobalFunctions.FindViewNodeByName(viewNodeParent, alarmGroup.Name, true);
                        dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                    }
                    // A group that already holds the target name is moved to a fresh dummy name
                    // and remembered under the name it had, so a later row in this batch can still
                    // find it.
                    if (alarmGroupRenamed != null)
                    {
                        dummyNameDefintions.Add(alarmGroupRenamed.Name, alarmGroupRenamed);

                        RenameAlarmGroup(alarmGroupRenamed, viewNodeRenamed, alarmGroupRenamed.Name, GlobalFunctions.CreateNewDummyName());
                    }
                    // The edited group is renamed only after its target name has been freed.
                    RenameAlarmGroup(alarmGroup, viewNode, dataRowInfoModified.OldName, dataRowInfoModified.Name);
                }

                // After a rename the group's name already equals the row's name, so WriteInObject
                // leaves the name alone and copies only the other values.
                WriteInObject(alarmGroup, dataRowInfoModified, null);
            }

            /// <summary>
            /// Builds a new table for each call and leaves it in initialization; the callers in
            /// AlarmGroupHelper fill it and then call AcceptChanges and EndInit. The column names
            /// here must match the keys used by GetConfiguration, WriteInDataRow and WriteInObject.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();

                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.Functions = EditFunctions.None | EditFunctions.Modify | EditFunctions.Insert | EditFunctions.Delete | EditFunctions.InsertAndDelete;
                editorTable.PropertyObjectTypeName =
                  "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmGroupNode";
                editorTable.Symbol = "AlarmGroup";

                editorTable.Caption = alarmSystemHelper.ResTexts.GetText("MessageGroups.Caption");
                editorTable.CaptionItems = alarmSystemHelper.ResTexts.GetText("MessageGroup.Caption");
                // The add-row service seeds the Name column of a new row with the
                // "MessageGroup.New" text.
                editorTable.CreateAddRowService(alarmSystemHelper.ResTexts.GetText("MessageGroup.New"), "Name");

                // The auto-increment UniqueDataRow column is the primary key, so a row keeps its
                // identity when its Name is edited.
                editorTable.PrimaryKey = new DataColumn[] { 
                    editorTable.Columns.AddAutoIncrement("UniqueDataRow") 
                };
                editorTable.Columns.Add<String>("Name", alarmGroupDefaultValues.Name, true);
                editorTable.Columns.Add<Boolean>("Enabled", alarmGroupDefaultValues.Enabled, false);
                editorTable.Columns.Add<String>("Comment", alarmGroupDefaultValues.Comment, false);
                editorTable.Columns.Add<Byte[]>("Icon", null, false);
                // The localized-text entries are set from the configuration at this point, after
                // the fixed columns are added.
                alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper.SetConfigurationEntries(editorTable, editorTable.Configuration);
                // ParamNames holds a list object, not a scalar. Each new row gets a list of its
                // own.
                editorTable.Columns.Add("ParamNames", typeof(List<TextAttachedParameterBase>)).DefaultValue = new List<TextAttachedParameterBase>();
                editorTable.TableNewRow += (sender, e) => { e.Row["ParamNames"] = new List<TextAttachedParameterBase>(); };

                editorTable.Columns.Add<String>("VarAck", alarmGroupDefaultValues.AcknowledgeVariableFullName, false);
                // The bit numbers are converted to Int32 to match the column type; WriteInObject
                // casts them back with (int).
                editorTable.Columns.Add<Int32>("VarAckBitNo", Convert.ToInt32(alarmGroupDefaultValues.AcknowledgeVariableBitNo), false);

                editorTable.Columns.Add<String>("VarDisabled", alarmGroupDefaultValues.DeactivationVariableFullName, false);
                editorTable.Columns.Add<Int32>("VarDisabledBitNo", Convert.ToInt32(alarmGroupDefaultValues.DeactivationVariableBitNo), false);

                editorTable.Columns.Add<String>("VarState", alarmGroupDefaultValues.StateVariableFullName, false);
                editorTable.Columns.Add<Int32>("VarStateBitNo", Convert.ToInt32(alarmGroupDefaultValues.StateVariableBitNo), false);

                editorTable.Columns.Add<String>("VarPriority", alarmGroupDefaultValues.PriorityVariableFullName, false);

                return editorTable;
            }

            /// <summary>
            /// Describes each column to the editor: whether it is visible, its field type and its
            /// resource text key. The node's SystemType and NodeType choose the invalid-input rules
            /// and the variable selection filters, so viewNode must not be null. VarAck,
            /// VarDisabled and VarState each name a companion bit-number column; VarPriority has
            /// none.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configuration = new ConfigurationDictionary(alarmSystemHelper.ResTexts);

                configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                ConfigurationEntry configurationEntry = configuration.AddVisibleConfigurationEntry(
                    "Name", FieldType.String, "MessageGroup.Parameter.Name");
                // Name is frozen at index 1 and gets the invalid-input rules looked up for this
                // node's system and node type.
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Definition, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName, -1);

                configurationEntry = configuration.AddInvisibleConfigurationEntry("ParamNames", "MessageGroup.Parameter.TextParameters");

                configuration.AddVisibleConfigurationEntry("Comment", FieldType.String, "MessageGroup.Parameter.Comment");

                configuration.AddVisibleConfigurationEntry("Enabled", FieldType.Boolean, "MessageGroup.Parameter.Enabled");

                configurationEntry = configuration.AddVisibleConfigurationEntry("Icon", FieldType.Icon, "MessageGroup.Parameter.Icon");
                // Icon is registered like a visible entry and then hidden.
                configurationEntry.Visible = false;

                // Dialog fields open a variable selection filtered for the project type and this
                // node.
                configurationEntry = configuration.AddVisibleConfigurationEntry("VarAck", FieldType.Dialog, "MessageGroup.Parameter.VarAck");
                configurationEntry.BitNumberColumn = "VarAckBitNo";
                configurationEntry.ItemSelectionDialogFilter = 
                    ItemSelectionDialogFilter.GetFilter(alarmSystemHelper.AlarmSystem.DBConnect.ProjectInfo.ProjectType,
                        ItemSelectionDialogFilter.ProviderType.Variable, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configuration.AddVisibleConfigurationEntry("VarAckBitNo", FieldType.Integer, "MessageGroup.Parameter.VarAckBitNo");

                configurationEntry = configuration.AddVisibleConfigurationEntry("VarDisabled", FieldType.Dialog, "MessageGroup.Parameter.VarDisabled");
                configurationEntry.BitNumberColumn = "VarDisabledBitNo";
                configurationEntry.ItemSelectionDialogFilter = 
                    ItemSelectionDialogFilter.GetFilter(alarmSystemHelper.AlarmSystem.DBConnect.ProjectInfo.ProjectType,
                        ItemSelectionDialogFilter.ProviderType.Variable, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configuration.AddVisibleConfigurationEntry("VarDisabledBitNo", FieldType.Integer, "MessageGroup.Parameter.VarDisabledBitNo");

                configurationEntry = configuration.AddVisibleConfigurationEntry("VarState", FieldType.Dialog, "MessageGroup.Parameter.VarState");
                configurationEntry.BitNumberColumn = "VarStateBitNo";
                configurationEntry.ItemSelectionDialogFilter = 
                    ItemSelectionDialogFilter.GetFilter(alarmSystemHelper.AlarmSystem.DBConnect.ProjectInfo.ProjectType,
                        ItemSelectionDialogFilter.ProviderType.Variable, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configuration.AddVisibleConfigurationEntry("VarStateBitNo", FieldType.Integer, "MessageGroup.Parameter.VarStateBitNo");

                configurationEntry = configuration.AddVisibleConfigurationEntry(
                  "VarPriority", FieldType.Dialog, "MessageGroup.Parameter.VarPriority");
                configurationEntry.ItemSelectionDialogFilter = 
                    ItemSelectionDialogFilter.GetFilter(alarmSystemHelper.AlarmSystem.DBConnect.ProjectInfo.ProjectType,
                        ItemSelectionDialogFilter.ProviderType.Variable, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);

                return configuration;
            }

            /// <summary>
            /// Builds the node, adds it to the system root, and raises the after-added event only
            /// when withEvent is true; the initial tree build passes false.
            /// </summary>
            internal override Node AddViewNode(Node viewNodeParent, RaldeRen.ProjectFileModel.AlarmGroup definition, bool withEvent)
            {
                Node viewNodeNew = CreateNewViewNode(viewNodeParent, definition);
                alarmSystemHelper.AlarmSystem.SystemRoot.AddSubNode(viewNodeNew);

                if (withEvent)
                {
                    alarmSystemHelper.AlarmSystem.OnAfterNodeAdded(
                      new NodeEventArgs(viewNodeNew.SystemType, viewNodeNew.Key));
                }
                return viewNodeNew;
            }

            /// <summary>
            /// The key is "MessageGroup" followed by the shared static counter, which only
            /// increases. For example, if the counter stands at 2, the key is "MessageGroup2" and
            /// the next node gets "MessageGroup3". viewNodeParent must not be null, because its Key
            /// becomes the new node's parent key.
            /// </summary>
            internal override Node CreateNewViewNode(Node viewNodeParent, RaldeRen.ProjectFileModel.AlarmGroup definition)
            {
                Node viewNodeNew = new Node(alarmSystemHelper.AlarmSystem.SystemType, NodeTypes.AlarmGroup, definition.Name, "MessageGroup" + (keyIndexForViewNode++).ToString(), viewNodeParent.Key);
                viewNodeNew.Symbol = "AlarmGroups closed";
                viewNodeNew.SymbolSelected = "AlarmGroups open";
                viewNodeNew.Functions = EditFunctions.None | EditFunctions.Modify | EditFunctions.Delete | EditFunctions.ModifyAndDelete;

                // Sorting
                viewNodeNew.OrderNum = (definition.Name.ToLowerInvariant() == "SystemAlarm".ToLowerInvariant()) ? 0 : 100;

                // RenameAlarmGroup later overwrites these two parameters, so they must be present
                // on every group node.
                viewNodeNew.DBParameters.Add("Name", new DBParameter(definition.Name));
                viewNodeNew.DBParameters.Add("HierarchicalItemKey", new DBParameter(definition.GetHierarchicalItemKey()));
                viewNodeNew.ApplyChanges();

                return viewNodeNew;
            }

            /// <summary>
            /// Creates the row from the table's schema, fills it, and only then adds it to the
            /// table.
            /// </summary>
            internal override void CreateNewDataRow(EditorTable editorTable, RaldeRen.ProjectFileModel.AlarmGroup definition)
            {
                DataRow dataRow = editorTable.NewRow();
                WriteInDataRow(definition, dataRow);
                editorTable.Rows.Add(dataRow);
            }

            /// <summary>
            /// Does nothing if either argument is null. The text columns are filled from the
            /// group's LocalizableName across the project's text languages, ParamNames gets the
            /// group's text parameters, and Icon gets the bytes of the icon stored in the project
            /// content directory.
            /// </summary>
            internal override void WriteInDataRow(RaldeRen.ProjectFileModel.AlarmGroup definition, DataRow dataRow)
            {
                if (definition != null && dataRow != null)
                {
                    dataRow["Name"] = definition.Name;
                    dataRow["Enabled"] = definition.Enabled;
                    dataRow["Comment"] = definition.Comment;
                    dataRow["ParamNames"] = AttachedParameterHelper.GetTextAttachedParameters(definition.AttachedParameters);

                    GlobalFunctions.SetDataRowTexts(dataRow, alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper, alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName);

                    dataRow["VarAck"] = definition.AcknowledgeVariableFullName;
                    dataRow["VarAckBitNo"] = definition.AcknowledgeVariableBitNo;

                    dataRow["VarDisabled"] = definition.DeactivationVariableFullName;
                    dataRow["VarDisabledBitNo"] = definition.DeactivationVariableBitNo;

                    dataRow["VarState"] = definition.StateVariableFullName;
                    dataRow["VarStateBitNo"] = definition.StateVariableBitNo;

                    dataRow["VarPriority"] = definition.PriorityVariableFullName;

                    dataRow["Icon"] = AttachedParameterHelper.GetFixedContentParameterByteArrayValue(definition.AttachedParameters, alarmSystemHelper.AlarmSystem.DBConnect.ProjectFile.ContentDirectory, "Icon");
                }
            }

            /// <summary>
            /// A non-null dummyName overrides the name. Otherwise the name is read from the row
            /// only when it is empty or differs from dataRowInfo.Name; for example, a group already
            /// named "Pumps" with row name "Pumps" keeps its name. Each other value falls back to
            /// the default group's value when the row lacks it.
            /// </summary>
            internal override void WriteInObject(RaldeRen.ProjectFileModel.AlarmGroup definition, DataRowInfo dataRowInfo, Object dummyName)
            {
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    if (dummyName != null)
                    {
                        definition.Name = (String)dummyName;
                    }
                    else if (String.IsNullOrEmpty(definition.Name) || definition.Name != dataRowInfo.Name)
                    {
                        definition.Name = (string)dataRowInfo.GetValue("Name", "");
                    }
                    definition.Enabled = (bool)dataRowInfo.GetValue("Enabled", alarmGroupDefaultValues.Enabled);
                    definition.Comment = (string)dataRowInfo.GetValue("Comment", alarmGroupDefaultValues.Comment);


                    definition.AcknowledgeVariableFullName = (string)dataRowInfo.GetValue("VarAck", alarmGroupDefaultValues.AcknowledgeVariableFullName);
                    definition.AcknowledgeVariableBitNo = (int)dataRowInfo.GetValue("VarAckBitNo", alarmGroupDefaultValues.AcknowledgeVariableBitNo);

                    definition.DeactivationVariableFullName = (string)dataRowInfo.GetValue("VarDisabled", alarmGroupDefaultValues.DeactivationVariableFullName);
                    definition.DeactivationVariableBitNo = (int)dataRowInfo.GetValue("VarDisabledBitNo", alarmGroupDefaultValues.DeactivationVariableBitNo);

                    definition.StateVariableFullName = (string)dataRowInfo.GetValue("VarState", alarmGroupDefaultValues.StateVariableFullName);
                    definition.StateVariableBitNo = (int)dataRowInfo.GetValue("VarStateBitNo", alarmGroupDefaultValues.StateVariableBitNo);

                    definition.PriorityVariableFullName = (string)dataRowInfo.GetValue("VarPriority", alarmGroupDefaultValues.PriorityVariableFullName);


                    // A group without a parent gets no localized texts written here.
                    if (definition.Parent != null)
                    {
                        GlobalFunctions.SetDefinitionTexts(alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper, alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName, dataRowInfo.DataRow);
                    }

                    // A ParamNames value that is missing or not a list of text parameters reaches
                    // SetTextAttachedParameters as null.
                    AttachedParameterHelper.SetTextAttachedParameters(
                      dataRowInfo.GetValue("ParamNames", null) as List<TextAttachedParameterBase>, definition.AttachedParameters);

                    AttachedParameterHelper.SetFixedContentParameter(definition.AttachedParameters, alarmSystemHelper.AlarmSystem.DBConnect.ProjectFile.ContentDirectory, "Icon", (byte[])dataRowInfo.GetValue("Icon", null), null, "", false);
                }
            }

            /// <summary>
            /// Delegates to GlobalFunctions, with the collection given so the default name can be
            /// checked against its members.
            /// </summary>
            internal override string GetObjectDefaultName(AlarmGroupCollection definitionParent, string defaultPrefix)
            {
                return GlobalFunctions.GetObjectDefaultName(definitionParent, defaultPrefix);
            }

            /// <summary>
            /// The old hierarchical key and the old keys of the whole subtree are read before Name
            /// is set, and the new key after it. The language keys are then moved, the view node's
            /// keys, parameters and text are updated, and the updated event is raised.
            /// </summary>
            private void RenameAlarmGroup(RaldeRen.ProjectFileModel.AlarmGroup alarmGroup, Node viewNode, string oldName, string newName)
            {
                string hierarchicalItemKeyOldItem = alarmGroup.GetHierarchicalItemKey();
                AlarmGroupRenameTextHelper alarmGroupRenameTextHelper = GetAlarmGroupOldAlarmDefintionLocalizableNames(alarmGroup);

                alarmGroup.Name = newName;
                string hierarchicalItemKeyNewItem = alarmGroup.GetHierarchicalItemKey();
                SetAlarmGroupNewAlarmtDefinitionLocalizableNames(alarmGroup, alarmGroupRenameTextHelper);

                // Descendant nodes carry keys built from this group's key, so they are rewritten
                // from the old prefix to the new one.
                GlobalFunctions.ChangeHiarchicalKeys(viewNode, hierarchicalItemKeyOldItem, hierarchicalItemKeyNewItem);

                viewNode.DBParameters["Name"].Value = newName;
                viewNode.DBParameters["HierarchicalItemKey"].Value = alarmGroup.GetHierarchicalItemKey();
                viewNode.Text = newName;
                viewNode.ApplyChanges();

                alarmSystemHelper.AlarmSystem.OnAfterNodeUpdated(
                  new NodeEventArgs(viewNode.SystemType, viewNode.Key));
            }

            /// <summary>
            /// Returns the language keys of the group's whole subtree, for removal from every
            /// language.
            /// </summary>
            private AlarmGroupRemoveTextHelper GetAlarmGroupAlarmLocalizableNames(RaldeRen.ProjectFileModel.AlarmGroup definition)
            {
                AlarmGroupRemoveTextHelper alarmGroupRemoveTextHelper = new AlarmGroupRemoveTextHelper();
                FillAlarmGroupAlarmLocalizableNames(definition, alarmGroupRemoveTextHelper);
                return alarmGroupRemoveTextHelper;
            }

            /// <summary>
            /// Collects keys depth first: the group's name key, then each alarm's name and text
            /// keys and its parameter value keys, then the same for each child group. The name and
            /// text lists are not deduplicated, while parameter keys are added only once and null
            /// keys are skipped.
            /// </summary>
            private void FillAlarmGroupAlarmLocalizableNames(RaldeRen.ProjectFileModel.AlarmGroup definition, AlarmGroupRemoveTextHelper alarmGroupRemoveTextHelper)
            {
                if (definition != null)
                {
                    alarmGroupRemoveTextHelper.AlarmGroupLocalizableNames.Add(definition.LocalizableName);

                    foreach (RaldeRen.ProjectFileModel.Alarm alarm in definition.Alarms)
                    {
                        alarmGroupRemoveTextHelper.AlarmLocalizableNames.Add(alarm.LocalizableName);
                        alarmGroupRemoveTextHelper.AlarmLocalizableTexts.Add(alarm.LocalizableText);

                        // Now look if the alarm has some text parameters
                        foreach (RaldeRen.ProjectFileModel.ParameterBase parameterBase in alarm.AttachedParameters)
                        {
                            // The exact type comparison means parameters of types derived from
                            // LocalizableValueParameter are not collected.
                            if (parameterBase.GetType() == typeof(RaldeRen.ProjectFileModel.LocalizableValueParameter))
                            {
                                LocalizableValueParameter localizableValueParameter = parameterBase as LocalizableValueParameter;
                                if ((localizableValueParameter.ValueKey != null) && (!alarmGroupRemoveTextHelper.AlarmLocalizableParameters.Contains(localizableValueParameter.ValueKey)))
                                {
                                    alarmGroupRemoveTextHelper.AlarmLocalizableParameters.Add(localizableValueParameter.ValueKey);
                                }
                            }
                        }

                    }
                    foreach (RaldeRen.ProjectFileModel.AlarmGroup childAlarmGroup in definition.AlarmGroups)
                    {
                        FillAlarmGroupAlarmLocalizableNames(childAlarmGroup, alarmGroupRemoveTextHelper);
                    }
                }
            }


            /// <summary>
            /// Takes a snapshot of the pre-rename keys of the group's subtree, to be matched
            /// against the new keys after the name changes.
            /// </summary>
            private AlarmGroupRenameTextHelper GetAlarmGroupOldAlarmDefintionLocalizableNames(RaldeRen.ProjectFileModel.AlarmGroup definition)
            {
                AlarmGroupRenameTextHelper alarmGroupRenameTextHelper = new AlarmGroupRenameTextHelper();
                FillAlarmGroupOldAlarmDefintionLocalizableNames(alarmGroupRenameTextHelper, definition);
                return alarmGroupRenameTextHelper;
            }

            /// <summary>
            /// Records, per object, the group's old hierarchical key and name key, each alarm's old
            /// name and text keys, and each parameter's old value key. Dictionary.Add throws if the
            /// same group, alarm or parameter object is met twice.
            /// </summary>
            private void FillAlarmGroupOldAlarmDefintionLocalizableNames(AlarmGroupRenameTextHelper alarmGroupRenameTextHelper, RaldeRen.ProjectFileModel.AlarmGroup definition)
            {
                if (definition != null)
                {
                    alarmGroupRenameTextHelper.OldAlarmGroupLocalizableNames.Add(definition, 
                        new AlarmGroupInfo(definition.GetHierarchicalItemKey(), definition.LocalizableName));

                    foreach (RaldeRen.ProjectFileModel.Alarm alarm in definition.Alarms)
                    {
                        alarmGroupRenameTextHelper.OldAlarmLocalizableNames.Add(alarm, alarm.LocalizableName);
                        alarmGroupRenameTextHelper.OldAlarmLocalizableTexts.Add(alarm, alarm.LocalizableText);

                        // Now look if the alarm has some text parameters
                        foreach (RaldeRen.ProjectFileModel.ParameterBase parameterBase in alarm.AttachedParameters)
                        {
                            if (parameterBase.GetType() == typeof(RaldeRen.ProjectFileModel.LocalizableValueParameter))
                            {
                                LocalizableValueParameter localizableValueParameter = parameterBase as LocalizableValueParameter;
                                if (localizableValueParameter.ValueKey != null)
                                {
                                    if (!alarmGroupRenameTextHelper.OldAlarmLocalizableParameters.ContainsKey(alarm))
                                    {
                                        alarmGroupRenameTextHelper.OldAlarmLocalizableParameters.Add(alarm, new Dictionary<LocalizableValueParameter, string>());
                                    }
                                    alarmGroupRenameTextHelper.OldAlarmLocalizableParameters[alarm].Add(localizableValueParameter, localizableValueParameter.ValueKey);
                                }
                            }
                        }

                    }
                    foreach (RaldeRen.ProjectFileModel.AlarmGroup childAlarmGroup in definition.AlarmGroups)
                    {
                        FillAlarmGroupOldAlarmDefintionLocalizableNames(alarmGroupRenameTextHelper, childAlarmGroup);
                    }
                }
            }

            /// <summary>
            /// Walks the renamed subtree and, for each object found in the snapshot, renames its
            /// language keys from the stored old key to the current one; a group is also renamed in
            /// the text system, with its name used as both item name and view text.
            /// </summary>
            private void SetAlarmGroupNewAlarmtDefinitionLocalizableNames(RaldeRen.ProjectFileModel.AlarmGroup definition, AlarmGroupRenameTextHelper alarmGroupRenameTextHelper)
            {
                if (definition != null && alarmGroupRenameTextHelper != null)
                {
                    if (alarmGroupRenameTextHelper.OldAlarmGroupLocalizableNames.ContainsKey(definition))
                    {
                        GlobalFunctions.RenameLanguageKeys(alarmSystemHelper.NewPdbLanguageSystem.Languages, alarmGroupRenameTextHelper.OldAlarmGroupLocalizableNames[definition].LocalizableName, definition.LocalizableName);
                        RenameAlarmGroupInTextSystem(alarmGroupRenameTextHelper.OldAlarmGroupLocalizableNames[definition].HierarchicalItemKey, definition.GetHierarchicalItemKey(), definition.Name, definition.Name);
                    }

                    foreach (RaldeRen.ProjectFileModel.Alarm alarm in definition.Alarms)
                    {
                        if (alarmGroupRenameTextHelper.OldAlarmLocalizableNames.ContainsKey(alarm))
                        {
                            GlobalFunctions.RenameLanguageKeys(alarmSystemHelper.NewPdbLanguageSystem.Languages, alarmGroupRenameTextHelper.OldAlarmLocalizableNames[alarm], alarm.LocalizableName);
                        }

                        if (alarmGroupRenameTextHelper.OldAlarmLocalizableTexts.ContainsKey(alarm))
                        {
                            GlobalFunctions.RenameLanguageKeys(alarmSystemHelper.NewPdbLanguageSystem.Languages, alarmGroupRenameTextHelper.OldAlarmLocalizableTexts[alarm], alarm.LocalizableText);
                        }

                        if (alarmGroupRenameTextHelper.OldAlarmLocalizableParameters.ContainsKey(alarm))
                        {
                            foreach (RaldeRen.ProjectFileModel.LocalizableValueParameter localizableValueParameter in alarmGroupRenameTextHelper.OldAlarmLocalizableParameters[alarm].Keys)
                            {
                                foreach (RaldeRen.ProjectFileModel.Language language in alarmSystemHelper.NewPdbLanguageSystem.Languages)
                                {
                                    // Each language re-keys its value while ValueKey still holds
                                    // the old key, so this must run before ValueKey is reassigned
                                    // below.
                                    language.LocalizedValues.ChangeItemKey(localizableValueParameter.ValueKey, alarm.AttachedParameters[localizableValueParameter.Name].GetHierarchicalItemKey());
                                }
                                // The new key is that of the alarm's parameter with the same name,
                                // as it reads after the rename.
                                localizableValueParameter.ValueKey = alarm.AttachedParameters[localizableValueParameter.Name].GetHierarchicalItemKey();
                            }
                        }
                    }

                    foreach (RaldeRen.ProjectFileModel.AlarmGroup childAlarmGroup in definition.AlarmGroups)
                    {
                        SetAlarmGroupNewAlarmtDefinitionLocalizableNames(childAlarmGroup, alarmGroupRenameTextHelper);
                    }
                }
            }

            /// <summary>
            /// Forwards the rename to the language system's text group helper, so its view node
            /// follows the new key and name.
            /// </summary>
            private void RenameAlarmGroupInTextSystem(string oldHierarchicalItemKey, string newHierarchicalItemKey, string newItemName, string newViewNodeText)
            {
                alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().TextGroupHelper.groupDefinitionHelper.RenameSystemViewNode(oldHierarchicalItemKey, newHierarchicalItemKey, newItemName, newViewNodeText);
            }

            /// <summary>
            /// Old keys taken before a rename, keyed by the group and alarm objects themselves so
            /// they can still be matched after their names change.
            /// </summary>
            private class AlarmGroupRenameTextHelper
            {
                internal Dictionary<RaldeRen.ProjectFileModel.Alarm, string> OldAlarmLocalizableNames = new Dictionary<RaldeRen.ProjectFileModel.Alarm, string>();
                internal Dictionary<RaldeRen.ProjectFileModel.Alarm, string> OldAlarmLocalizableTexts = new Dictionary<RaldeRen.ProjectFileModel.Alarm, string>();
                internal Dictionary<RaldeRen.ProjectFileModel.Alarm, Dictionary<LocalizableValueParameter, string>> OldAlarmLocalizableParameters = new Dictionary<RaldeRen.ProjectFileModel.Alarm, Dictionary<LocalizableValueParameter, string>>();

                internal Dictionary<RaldeRen.ProjectFileModel.AlarmGroup, AlarmGroupInfo> OldAlarmGroupLocalizableNames = new Dictionary<RaldeRen.ProjectFileModel.AlarmGroup, AlarmGroupInfo>();
            }

            /// <summary>
            /// Flat lists of language keys gathered from a group's subtree before it is deleted.
            /// </summary>
            private class AlarmGroupRemoveTextHelper
            {
                internal List<string> AlarmLocalizableNames = new List<string>();
                internal List<string> AlarmLocalizableTexts = new List<string>();
                internal List<string> AlarmGroupLocalizableNames = new List<string>();
                internal List<string> AlarmLocalizableParameters = new List<string>();

            }

            /// <summary>
            /// The old hierarchical key and name key of one group, fixed at construction.
            /// </summary>
            private class AlarmGroupInfo
            {
                internal AlarmGroupInfo(string hierarchicalItemKey, string localizableName)
                {
                    HierarchicalItemKey = hierarchicalItemKey;
                    LocalizableName = localizableName;
                }

                internal string HierarchicalItemKey { get; private set; }
                internal string LocalizableName { get; private set; }
            }
        }
    }
}
