/*
 * Connects the trend system's archive collection, its tree of view nodes and the editor tables
 * shown for them. The outer ArchiveHelper takes view requests and hands them to the nested
 * GroupDefinitionHelper. That helper builds an editor table (its configuration, its columns and
 * one row per archive), copies values between rows and TrendArchive objects, and keeps view nodes,
 * localized texts and the text system in step with adds, removals and renames. Edits come back
 * from the table as EditorTableHelper's deleted, modified and added rows. GetEditorTable has to
 * run before any row is written or read, because it creates the storage helper that the copy
 * methods use.
 */
using System.Collections.Generic;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using MelveLor.Development.Selection.Dialogs.Language;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Trend.Helper.Archive
{
    /// <summary>
    /// Entry point that the trend system calls for the archive group. It turns view-level requests
    /// into calls on its single GroupDefinitionHelper, always against NewPdbTrendSystem.Archives.
    /// </summary>
    class ArchiveHelper : GroupsHelper<TrendSystemHelper>
    {
        /// <summary>
        /// Does the per-archive work: it builds tables, maps rows to objects and back, and adds,
        /// removes and renames archives together with their view nodes and texts.
        /// </summary>
        internal class GroupDefinitionHelper : GroupDefinitionHelper<TrendSystemHelper, TrendArchive, ArchiveCollection>
        {
            TrendSystemHelper trendSystemHelper = null;
            /// <summary>
            /// Replaced on every GetEditorTable call. WriteInDataRow and WriteInObject use
            /// whichever instance was created last, so a table must be built before rows are
            /// copied.
            /// </summary>
            HistoricalFileStorageHelper historicalFileStorageHelper = null;
            /// <summary>
            /// A fresh TrendArchive. It only supplies column defaults in GetEditorTable and
            /// fallback values for Name, Comment and Enabled in WriteInObject.
            /// </summary>
            TrendArchive archiveDefaultValues = new TrendArchive();

            internal GroupDefinitionHelper(TrendSystemHelper trendSystemHelper) : 
                base(trendSystemHelper)
            {
                this.trendSystemHelper = trendSystemHelper;
            }
            /// <summary>
            /// Returns null, without touching the collection, when no table is produced. Otherwise
            /// it adds one row per archive, in the collection's enumeration order.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode, ArchiveCollection definitionParent)
            {
                EditorTable editorTable = GetEditorTable(viewNode);

                if (editorTable != null)
                {             
                    foreach (TrendArchive trendArchive in definitionParent)
                    {
                        CreateNewDataRow(editorTable, trendArchive);
                    }
                }
                return editorTable;
            }

            internal override EditorTable GetDefinition(Node viewNode, TrendArchive definition)
            {
                EditorTable editorTable = GetEditorTable(viewNode);

                if (editorTable != null)
                {
                    CreateNewDataRow(editorTable, definition);
                }
                return editorTable;
            }

            /// <summary>
            /// Each added row becomes a new TrendArchive. WriteInObject fills it while it is still
            /// outside the collection. AddDefinition then names it if needed, inserts it and raises
            /// the add event.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, ArchiveCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo addedDataRow in editorTableHelper.AddedRows)
                {
                    TrendArchive archiveNew = new TrendArchive();
                    WriteInObject(archiveNew, addedDataRow, null);

                    AddDefinition(viewNodeParent, definitionParent, archiveNew, true);
                }
            }

            /// <summary>
            /// A null collection returns null with no side effects. An empty name is replaced by a
            /// generated default built from the "Archive.New" text before the archive is added. The
            /// text-node registration and view-node creation happen only after the archive is in
            /// the collection.
            /// </summary>
            internal override Node AddDefinition(Node viewNodeParent, ArchiveCollection definitionParent, TrendArchive definition, bool withEvent)
            {
                if (definitionParent != null)
                {
                    if (string.IsNullOrEmpty(definition.Name))
                    {
                        definition.Name = GetObjectDefaultName(definitionParent, trendSystemHelper.ResTexts.GetText("Archive.New"));
                    }

                    definitionParent.Add(definition);

                    // Only on the event-free path (for example ArchiveHelper.CreateNewViewNode) is
                    // the archive's name written as the developer-language text for its
                    // LocalizableName, and only once the archive has a Parent.
                    if (!withEvent && definition.Parent != null)
                    {                        
                        GlobalFunctions.SetLocalizedText(trendSystemHelper.DeveloperLanguage, definition.LocalizableName, definition.Name, true);
                    }

                    trendSystemHelper.AddArchiveTextNode(definition, true);

                    return AddViewNode(viewNodeParent, definition, withEvent);
                }
                return null;
            }

            /// <summary>
            /// Each deleted row is matched to a view node through the row's Name. RemoveDefinition
            /// then finds the archive by that node's Text, so a row whose node is gone removes
            /// nothing.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeParent, ArchiveCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo deletedDataRow in editorTableHelper.DeletedRows)
                {
                    RemoveDefinition(GlobalFunctions.FindViewNodeByName(viewNodeParent, deletedDataRow.Name, true), definitionParent, true);
                }
            }

            /// <summary>
            /// Returns true only when both arguments are non-null and the collection holds an
            /// archive named like the node. In that case texts go first, then the archive, then the
            /// view node, and false is returned in every other case.
            /// </summary>
            internal override bool RemoveDefinition(Node viewNodeDelete, ArchiveCollection definitionParent, bool withEvent)
            {
                if (viewNodeDelete != null && definitionParent != null)
                {
                    TrendArchive archiveRemove = definitionParent.GetNamedElement(viewNodeDelete.Text) as TrendArchive;

                    if (archiveRemove != null)
                    {
                        trendSystemHelper.RemoveAlarmGroupTextNode(archiveRemove);

                        // The localizable names are read from the archive itself, covering the
                        // archive and every trend it holds, so both its own and its trends' texts
                        // are removed from all languages.
                        GlobalFunctions.RemoveLocalizedTexts(
                            trendSystemHelper.NewPdbLanguageSystem.Languages, GetArchiveTrendLocalizableNames(archiveRemove));

                        definitionParent.Remove(archiveRemove);
                                     
                        if (withEvent)
                        {
                            // The before-delete event fires while the node is still under
                            // SystemRoot, so listeners can still resolve its key.
                            trendSystemHelper.TrendSystem.OnBeforeNodeDeleted(new NodeEventArgs(viewNodeDelete.SystemType, viewNodeDelete.Key));
                        }
                        trendSystemHelper.TrendSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
                        return true;
                    }
                }
                return false;
            }

            internal override void ModifyDefinitions(Node viewNodeParent, ArchiveCollection definitionParent, EditorTableHelper editorTableHelper)
            {
                // One dictionary is shared by every modified row in the batch. A name parked by
                // one row can then be picked up by a later row, which is what lets two archives
                // swap names in one edit.
                Dictionary<string, TrendArchive> dummyNameDefintions = new Dictionary<string, TrendArchive>();

                foreach (DataRowInfoModified modifiedDataRow in editorTableHelper.ModifiedRows)
                {
                    ModifyDefinition(viewNodeParent, definitionParent, modifiedDataRow, dummyNameDefintions);
                }
            }

            /// <summary>
            /// Example: rows (A→B) and (B→A) with the existence check passing. Row one parks
            /// archive B under a generated dummy name and stores it under key "B", then renames A
            /// to B. Row two finds "B" in the dictionary and takes the parked archive and its node
            /// instead of the renamed one. It removes the entry and renames that archive to A.
            /// </summary>
            internal override void ModifyDefinition(Node viewNodeParent, ArchiveCollection definitionParent, DataRowInfoModified dataRowInfoModified, Dictionary<string, TrendArchive> dummyNameDefintions)
            {
                Node viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.OldName, true);
                // A row whose old name has no view node is skipped silently.
                if (viewNodeEdit == null)
                {
                    return;
                }

                Node viewNodeNewName = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.Name, true);
                // Stops here when GlobalFunctions reports the target name as already taken, and
                // nothing is changed.
                if (GlobalFunctions.IsNameExisting(viewNodeNewName, viewNodeEdit, dataRowInfoModified))
                {
                    return;
                }

                TrendArchive archiveModify = null;
                TrendArchive archiveDummyName = null;

                if (viewNodeEdit != null)
                {
                    archiveModify = definitionParent.GetNamedElement(dataRowInfoModified.OldName) as TrendArchive;
                }

                if (viewNodeNewName != null)
                {
                    archiveDummyName = definitionParent.GetNamedElement(dataRowInfoModified.Name) as TrendArchive;
                }

                if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                {
                    // The old name may have been parked under a temporary name earlier in this
                    // batch; the parked archive and its view node are picked up here, and the
                    // entry is removed so it is consumed only once.
                    if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
                    {
                        archiveModify = dummyNameDefintions[dataRowInfoModified.OldName];
                        viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, archiveModify.Name, true);
                        dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                    }
                    // If the target name is held by another archive, that archive is renamed to a
                    // new dummy name, so the name is free before the edited archive takes it.
                    if (archiveDummyName != null)
                    {
                        dummyNameDefintions.Add(archiveDummyName.Name, archiveDummyName);
                        // WriteInObject takes the name from the dummy argument instead of the row,
                        // but the rest of this row's values are still written into the parked
                        // archive.
                        ModifyDefinition(archiveDummyName, viewNodeNewName, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                    }
                }

                // With a null dummy name the edited archive takes its new name and other values
                // from the row, and its view node is updated to match.
                ModifyDefinition(archiveModify, viewNodeEdit, dataRowInfoModified, null);
            }

            internal override EditorTable GetEditorTable(Node viewNode)
            {
                // BeginInit is left open here. GetParameterForView and GetGroupsForView call
                // EndInit after the rows have been added.
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();

                editorTable.Configuration = GetConfiguration(viewNode);

                // Created with the new table and kept in a field, so later row-to-object copies
                // use the storage helper tied to this table.
                historicalFileStorageHelper = new HistoricalFileStorageHelper(
                    trendSystemHelper.TrendSystem.DBConnect.ProjectInfo, editorTable, trendSystemHelper.ResTexts, SystemTypes.Trend, NodeTypes.TrendArchive);
      
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.ArchiveNode";
                editorTable.Functions = EditFunctions.Add | EditFunctions.Delete | EditFunctions.Edit | EditFunctions.DragDrop;

                editorTable.Symbol = "TrendArchive";

                editorTable.Caption = trendSystemHelper.ResTexts.GetText("Archives.Caption");
                editorTable.CaptionItems = trendSystemHelper.ResTexts.GetText("Archive.Caption");

                editorTable.CreateAddRowService(trendSystemHelper.ResTexts.GetText("Archive.New"), "Name");

                // A hidden auto-increment column acts as primary key, so rows stay distinct even
                // while two of them briefly carry the same Name.
                editorTable.PrimaryKey = new System.Data.DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };
                editorTable.Columns.Add<string>("Name", "", true);

                trendSystemHelper.TrendSystem.DBConnect.LocalizedTextsHelper.SetConfigurationEntries(
                    editorTable, editorTable.Configuration);

                // Each new row gets its own list; the default list instance is not shared.
                editorTable.Columns.Add("ParamNames", typeof(List<TextAttachedParameterBase>)).DefaultValue = new List<TextAttachedParameterBase>();
                editorTable.TableNewRow += (sender, e) => { e.Row["ParamNames"] = new List<TextAttachedParameterBase>(); };

                // Defaults come from a fresh TrendArchive, so a row added in the grid starts with
                // the same values as a new archive object.
                editorTable.Columns.Add("Comment", archiveDefaultValues.Comment);
                editorTable.Columns.Add("Enabled", archiveDefaultValues.Enabled);
                editorTable.Columns.Add("SampleMode", archiveDefaultValues.SampleMode);
                editorTable.Columns.Add("TriggerVariable", archiveDefaultValues.TriggerVariableFullName);
                editorTable.Columns.Add("ScanTime", archiveDefaultValues.ScanTime);
                editorTable.Columns.Add("Reset", archiveDefaultValues.ResetVariableFullName);
                editorTable.Columns.Add("StartStop", archiveDefaultValues.StartStopVariableFullName);

                return editorTable;
            }

            /// <summary>
            /// Only Name and Comment stay visible. Name is frozen and checked against the
            /// invalid-input rules for system node names of this node's type. The remaining entries
            /// are hidden, and the three variable fields get a symbol selection filter.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configuration = new ConfigurationDictionary(trendSystemHelper.ResTexts);
                configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
                configuration.AddInvisibleConfigurationEntry("ParamNames", "Archive.Parameter.TextParameters");

                ConfigurationEntry configurationEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.String, "Archive.Parameter.Name");
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(
                    InvalidInputs.InvalidInputFileType.SystemNodeName, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);

                configuration.AddVisibleConfigurationEntry("Comment", FieldType.String, "Archive.Parameter.Comment");

                configurationEntry = configuration.AddVisibleConfigurationEntry("Enabled", FieldType.Boolean, "Archive.Parameter.Enabled");
                configurationEntry.Visible = false;

                // The enumeration ids match the integer value that WriteInDataRow stores from
                // SampleMode, so the cell maps straight to an entry.
                configurationEntry = configuration.AddVisibleConfigurationEntry("SampleMode", FieldType.Enumeration, "Archive.Parameter.SampleMode");
                configurationEntry.EnumerationValues.Add(new EnumerationValue(1, trendSystemHelper.ResTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue.1")));
                configurationEntry.EnumerationValues.Add(new EnumerationValue(3, trendSystemHelper.ResTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue.3")));
                configurationEntry.EnumerationValues.Add(new EnumerationValue(6, trendSystemHelper.ResTexts.GetText("Archive.Parameter.Type.SampleModes.EnumValue.6")));
                configurationEntry.Visible = false;

                configurationEntry = configuration.AddVisibleConfigurationEntry("TriggerVariable", FieldType.ShortString, "Archive.Parameter.Trigger");
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(
                    trendSystemHelper.TrendSystem.DBConnect.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.Symbols, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configurationEntry.Visible = false;

                configurationEntry = configuration.AddVisibleConfigurationEntry("Reset", FieldType.ShortString, "Archive.Parameter.Reset");
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(
                    trendSystemHelper.TrendSystem.DBConnect.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.Symbols, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configurationEntry.Visible = false;

                configurationEntry = configuration.AddVisibleConfigurationEntry("StartStop", FieldType.ShortString, "Archive.Parameter.StartStop");
                configurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(
                    trendSystemHelper.TrendSystem.DBConnect.ProjectInfo.ProjectType, MelveLor.Development.ItemSelectionDialogFilter.ProviderType.Symbols, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configurationEntry.Visible = false;

                configurationEntry = configuration.AddVisibleConfigurationEntry("ScanTime", FieldType.Int, "Archive.Parameter.ScanTime");
                configurationEntry.Visible = false;
                return configuration;
            }

            /// <summary>
            /// Node creation and insertion under SystemRoot always happen, but the after-add event
            /// fires only when withEvent is true, so Initialize can rebuild the tree quietly.
            /// </summary>
            internal override Node AddViewNode(Node viewNodeParent, TrendArchive definition, bool withEvent)
            {
                Node viewNodeNew = CreateNewViewNode(viewNodeParent, definition);

                trendSystemHelper.TrendSystem.SystemRoot.AddSubNode(viewNodeNew);

                if (withEvent)
                {
                    trendSystemHelper.TrendSystem.OnAfterNodeAdded(new NodeEventArgs(viewNodeNew.SystemType, viewNodeNew.Key));
                }
                return viewNodeNew;
            }
         
            /// <summary>
            /// The key is "Archive" plus the static counter, read before it is incremented, so the
            /// first node created is "Archive0". Name and HierarchicalItemKey are stored as DB
            /// parameters, and the private ModifyDefinition later refreshes those same two.
            /// </summary>
            internal override Node CreateNewViewNode(Node viewNodeParent, TrendArchive definition)
            {
                Node viewNodeNew = new Node(trendSystemHelper.TrendSystem.SystemType, NodeTypes.TrendArchive, definition.Name, "Archive" + keyIndexForViewNode++.ToString(), viewNodeParent.Key)
                {
                    Symbol = "TrendSystem closed",
                    SymbolSelected = "TrendSystem open",
                    Functions = EditFunctions.Edit | EditFunctions.Delete,

                    DBParameters =
                    {
                        { "Name", new DBParameter(definition.Name) },
                        { "HierarchicalItemKey", new DBParameter(definition.GetHierarchicalItemKey()) }
                    }
                };
                viewNodeNew.ApplyChanges();
                return viewNodeNew;
            }

            /// <summary>
            /// The row is always added, even when WriteInDataRow does nothing because the
            /// definition is null. In that case the row keeps the column defaults.
            /// </summary>
            internal override void CreateNewDataRow(EditorTable editorTable, TrendArchive definition)
            {
                System.Data.DataRow dataRowNew = editorTable.NewRow();
                WriteInDataRow(definition, dataRowNew);

                editorTable.Rows.Add(dataRowNew);
            }
            internal override void WriteInDataRow(TrendArchive definition, System.Data.DataRow dataRow)
            {
                if (definition != null && dataRow != null)
                {
                    dataRow["Name"] = definition.Name;
                    dataRow["Comment"] = definition.Comment;
                    dataRow["Enabled"] = definition.Enabled;

                    // Storage fields are copied only when the archive holds a historical-file
                    // configuration. With any other type or with null, those cells keep their
                    // defaults.
                    HistoricalFileStorageHandlerConfiguration historicalFileStorageHandlerConfiguration = definition.StorageHandlerConfiguration as HistoricalFileStorageHandlerConfiguration;
                    if (historicalFileStorageHandlerConfiguration != null)
                    {
                        historicalFileStorageHelper.SetConfigurationToDataRow(historicalFileStorageHandlerConfiguration, dataRow);
                    }
                                
                    dataRow["SampleMode"] = (int)definition.SampleMode;
                    dataRow["ScanTime"] = definition.ScanTime;
                    dataRow["TriggerVariable"] = definition.TriggerVariableFullName;
                    dataRow["Reset"] = definition.ResetVariableFullName;
                    dataRow["StartStop"] = definition.StartStopVariableFullName;

                    // Fills the per-language text cells from the archive's LocalizableName.
                    GlobalFunctions.SetDataRowTexts(dataRow, trendSystemHelper.TrendSystem.DBConnect.TextsLanguages, 
                        trendSystemHelper.TrendSystem.DBConnect.LocalizedTextsHelper, 
                        trendSystemHelper.TrendSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, 
                        definition.LocalizableName, -1);

                    dataRow["ParamNames"] = AttachedParameterHelper.GetTextAttachedParameters(definition.AttachedParameters);
                }
            }

            /// <summary>
            /// dummyName overrides the row's Name. The old hierarchical key, LocalizableName and
            /// trend names are captured only when the name is about to change, and before it
            /// changes, so the rename calls further down get both the old and new values.
            /// </summary>
            internal override void WriteInObject(TrendArchive definition, DataRowInfo dataRowInfo, object dummyName)

            {
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    string localizableName = null;
                    string hierarchicalItemKey = null;
                    Dictionary<RaldeRen.ProjectFileModel.Trend, string> oldVariableLocalizableNames = null;

                    if (dummyName != null)
                    {
                        hierarchicalItemKey = definition.GetHierarchicalItemKey();
                        localizableName = definition.LocalizableName;
                        oldVariableLocalizableNames = GetArchiveOldTrendLocalizableNames(definition);
                        definition.Name = (string)dummyName;
                    }
                    else
                    {
                        if (definition.Name != (string)dataRowInfo.GetValue("Name", archiveDefaultValues.Name))
                        {
                            hierarchicalItemKey = definition.GetHierarchicalItemKey();
                            localizableName = definition.LocalizableName;
                            oldVariableLocalizableNames = GetArchiveOldTrendLocalizableNames(definition);
                            definition.Name = (string)dataRowInfo.GetValue("Name", "");
                        }
                    }
                            
                    // Comment and Enabled pass the values of a fresh TrendArchive as the second
                    // argument. The later fields pass the archive's current value instead.
                    definition.Comment = (string)dataRowInfo.GetValue("Comment", archiveDefaultValues.Comment);
                    definition.Enabled = (bool)dataRowInfo.GetValue("Enabled", archiveDefaultValues.Enabled);
                            
                    // A missing storage configuration is replaced with an empty historical-file
                    // configuration, so the storage cells always have a target.
                    if (definition.StorageHandlerConfiguration == null)
                    {
                        definition.StorageHandlerConfiguration = new HistoricalFileStorageHandlerConfiguration();
                    }
                    HistoricalFileStorageHandlerConfiguration historicalFileStorageHandlerConfiguration = definition.StorageHandlerConfiguration as HistoricalFileStorageHandlerConfiguration;
                    if (historicalFileStorageHandlerConfiguration != null)
                    {
                        historicalFileStorageHelper.SetDataRowToConfiguration(dataRowInfo, historicalFileStorageHandlerConfiguration);
                    }
                   
                    definition.SampleMode = (SampleMode)dataRowInfo.GetValue("SampleMode", definition.SampleMode);
                    definition.ScanTime = (int)dataRowInfo.GetValue("ScanTime", definition.ScanTime);
                    definition.TriggerVariableFullName = (string)dataRowInfo.GetValue("TriggerVariable", definition.TriggerVariableFullName);
                    definition.ResetVariableFullName = (string)dataRowInfo.GetValue("Reset", definition.ResetVariableFullName);
                    definition.StartStopVariableFullName = (string)dataRowInfo.GetValue("StartStop", definition.StartStopVariableFullName);

                    // Keys are renamed only after a name change (localizableName set) and only for
                    // an archive that already has a Parent. The renames cover the archive's own
                    // language keys, each trend's keys and its entry in the text system.
                    if (definition.Parent != null && localizableName != null)
                    {
                        GlobalFunctions.RenameLanguageKeys(trendSystemHelper.NewPdbLanguageSystem.Languages, localizableName, definition.LocalizableName);

                        SetArchiveNewTrendLocalizableNames(definition, oldVariableLocalizableNames);

                        RenameArchiveInTextSystem(hierarchicalItemKey, definition.GetHierarchicalItemKey(), definition.Name, definition.Name);
                    }
                         
                    // Texts are written under the current LocalizableName, which is the new one
                    // after a rename, so the keys must already have been moved.
                    GlobalFunctions.SetDefinitionTexts(trendSystemHelper.TrendSystem.DBConnect.TextsLanguages,
                        trendSystemHelper.TrendSystem.DBConnect.LocalizedTextsHelper, 
                        trendSystemHelper.TrendSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName, dataRowInfo.DataRow);

                    AttachedParameterHelper.SetTextAttachedParameters(dataRowInfo.GetValue("ParamNames") as List<TextAttachedParameterBase>, definition.AttachedParameters);
                }
            }

            internal override string GetObjectDefaultName(ArchiveCollection definitionParent, string defaultPrefix)
            {
                return GlobalFunctions.GetObjectDefaultName(definitionParent, defaultPrefix);
            }

            /// <summary>
            /// Writes the row into the archive, then copies the resulting name and hierarchical key
            /// onto the view node, applies the change and raises the update event. The node is
            /// updated from the archive, not from the row, so a dummy name is shown as well.
            /// </summary>
            void ModifyDefinition(TrendArchive newPdbTrendArchive, Node viewNodeEdit, DataRowInfoModified dataRowInfoModified, object dummyName)
            {
                WriteInObject(newPdbTrendArchive, dataRowInfoModified, dummyName);

                viewNodeEdit.Text = newPdbTrendArchive.Name;
                viewNodeEdit.DBParameters["Name"] = new DBParameter(newPdbTrendArchive.Name);
                viewNodeEdit.DBParameters["HierarchicalItemKey"] = new DBParameter(newPdbTrendArchive.GetHierarchicalItemKey());
                viewNodeEdit.ApplyChanges();

                trendSystemHelper.TrendSystem.OnAfterNodeUpdated(new NodeEventArgs(viewNodeEdit.SystemType, viewNodeEdit.Key));
            }

            /// <summary>
            /// Keyed by trend object, so SetArchiveNewTrendLocalizableNames can match each trend
            /// after the rename. Dictionary.Add throws if the same trend object appears twice in
            /// Trends.
            /// </summary>
            Dictionary<RaldeRen.ProjectFileModel.Trend, string> GetArchiveOldTrendLocalizableNames(TrendArchive definition)
            {
                Dictionary<RaldeRen.ProjectFileModel.Trend, string> oldVariableLocalizableNames = new Dictionary<RaldeRen.ProjectFileModel.Trend, string>();

                if (definition != null)
                {
                    foreach (RaldeRen.ProjectFileModel.Trend trend in definition.Trends)
                    {
                        oldVariableLocalizableNames.Add(trend, trend.LocalizableName);
                    }
                }
                return oldVariableLocalizableNames;
            }

            /// <summary>
            /// The archive's own name comes first, followed by one entry per trend. A null archive
            /// gives an empty list.
            /// </summary>
            List<string> GetArchiveTrendLocalizableNames(TrendArchive definition)
            {
                List<string> localizableNames = new List<string>();

                if (definition != null)
                {
                    localizableNames.Add(definition.LocalizableName);

                    foreach (RaldeRen.ProjectFileModel.Trend trend in definition.Trends)
                    {
                        localizableNames.Add(trend.LocalizableName);
                    }
                }
                return localizableNames;
            }

            /// <summary>
            /// Only trends captured before the rename are handled, each moving its keys from the
            /// old LocalizableName to the current one.
            /// </summary>
            void SetArchiveNewTrendLocalizableNames(TrendArchive definition, Dictionary<RaldeRen.ProjectFileModel.Trend, string> oldVariableLocalizableNames)
            {
                if (definition != null && oldVariableLocalizableNames != null)
                {
                    foreach (RaldeRen.ProjectFileModel.Trend trend in definition.Trends)
                    {
                        if (oldVariableLocalizableNames.ContainsKey(trend))
                        {
                            GlobalFunctions.RenameLanguageKeys(trendSystemHelper.NewPdbLanguageSystem.Languages, oldVariableLocalizableNames[trend], trend.LocalizableName);
                        }
                    }
                }
            }

            void RenameArchiveInTextSystem(string oldHierarchicalItemKey, string newHierarchicalItemKey, string newItemName, string newViewNodeText)
            {
                trendSystemHelper.TrendSystem.DBConnect.GetLanguageSystemHelper().TextGroupHelper.groupDefinitionHelper
                    .RenameSystemViewNode(oldHierarchicalItemKey, newHierarchicalItemKey, newItemName, newViewNodeText);
            }
        }

        /// <summary>
        /// Static, so the counter is shared by every ArchiveHelper and grows with each view node
        /// created, which keeps generated keys from repeating.
        /// </summary>
        static int keyIndexForViewNode;
        TrendSystemHelper trendSystemHelper = null;

        GroupDefinitionHelper groupDefinitionHelper = null;

        internal ArchiveHelper(TrendSystemHelper trendSystemHelper) : base(trendSystemHelper)
        {
            this.trendSystemHelper = trendSystemHelper;
            groupDefinitionHelper = new GroupDefinitionHelper(this.trendSystemHelper);
        }
        /// <summary>
        /// Rebuilds one view node per existing archive without raising add events.
        /// </summary>
        internal override void Initialize(Node viewNodeParent)
        {
            foreach (TrendArchive trendArchive in trendSystemHelper.NewPdbTrendSystem.Archives)
            {
                groupDefinitionHelper.AddViewNode(viewNodeParent, trendArchive, false);
            }
        }
        /// <summary>
        /// The new archive starts with the default historical-file storage configuration and an
        /// empty name, which AddDefinition replaces with a generated default. No add event is
        /// raised.
        /// </summary>
        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            return groupDefinitionHelper.AddDefinition(viewNodeParent,
                                                       trendSystemHelper.NewPdbTrendSystem.Archives,
                                                       new TrendArchive() { StorageHandlerConfiguration = HistoricalFileStorageHelper.GetHistoricalFileStorageHandlerConfigurationDefault() },
                                                       false);
        }
        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            return groupDefinitionHelper.RemoveDefinition(viewNodeDelete,
                                                          trendSystemHelper.NewPdbTrendSystem.Archives,
                                                          false);
        }
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            // The archive is resolved from the node's hierarchical item. If it is not a
            // TrendArchive, the table still gets one row of column defaults.
            TrendArchive trendArchive = GlobalFunctions.GetHierarchicalItemFromViewNode(trendSystemHelper.TrendSystem.DBConnect, viewNode) as TrendArchive;
            EditorTable editorTable = groupDefinitionHelper.GetDefinition(viewNode, trendArchive);

            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                // AcceptChanges marks the loaded rows Unchanged, so only edits made later carry an
                // added, modified or deleted state.
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }
            return editorTable;
        }
        /// <summary>
        /// Acts only when exactly one row is modified, and uses the node's parent because name
        /// lookups search beneath it. With any other count nothing is written and the table's
        /// changes are not accepted.
        /// </summary>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");

            if (editorTableHelper != null)
            {
                if (editorTableHelper.ModifiedRows.Count == 1)
                {
                    groupDefinitionHelper.ModifyDefinition(
                        trendSystemHelper.TrendSystem.SystemRoot.FlatNodes[viewNode.ParentKey],
                        trendSystemHelper.NewPdbTrendSystem.Archives, editorTableHelper.ModifiedRows[0],
                        new Dictionary<string, TrendArchive>());

                    editorTable.AcceptChanges();
                }
            }
        }

        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            EditorTable editorTable = groupDefinitionHelper.GetDefinitions(viewNode, trendSystemHelper.NewPdbTrendSystem.Archives);

            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }

            return editorTable;
        }
        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {

            // Deleted, modified and added rows are all taken from this one helper, which is built
            // before any of the three passes changes the collection.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");

            // Removals run first, then modifications, then adds, so freed names can be reused by
            // rows added or renamed in the same edit.
            groupDefinitionHelper.RemoveDefinitions(viewNode, trendSystemHelper.NewPdbTrendSystem.Archives, editorTableHelper);
            groupDefinitionHelper.ModifyDefinitions(viewNode, trendSystemHelper.NewPdbTrendSystem.Archives, editorTableHelper);
            groupDefinitionHelper.AddDefinitions(viewNode, trendSystemHelper.NewPdbTrendSystem.Archives, editorTableHelper);
            // Accepting changes afterwards clears the row states, so the same edits are not
            // applied again on the next save.
            editorTable.AcceptChanges();
        }
    }
}
