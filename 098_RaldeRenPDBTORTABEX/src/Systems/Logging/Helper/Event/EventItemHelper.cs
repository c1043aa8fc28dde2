/*
 * Presents the event items of one logging category as rows of an editor table and applies the
 * user's deletes, changes and additions back to that category. EventItemHelper resolves the
 * category from the view node and hands the work to the nested ItemDefinitionHelper, which builds
 * the table, fills one row per event and writes rows back into EventItem objects. When a name
 * changes, the item's localizable name and text keys are renamed in the languages, and a rename
 * onto a name still in use parks the other item under a temporary dummy name until a later row in
 * the same save claims it. Tables of a system category are made read-only unless QuadatoFlag is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.PDB.TORTABEX.Systems.Logging.Helper.Category;
using RaldeRen.PDB.TORTABEX.Systems.Logging.Helper.Event;
using RaldeRen.PDB.TORTABEX.Systems;
using RaldeRen.ProjectFileModel;
using System.Data;

namespace RaldeRen.PDB.TORTABEX.Systems.Logging.Helper.Event
{
    using Category = RaldeRen.ProjectFileModel.Category;

    /// <summary>
    /// Adapts the generic items view to logging events; both directions go through the one
    /// ItemDefinitionHelper created in the constructor.
    /// </summary>
    internal class EventItemHelper : ItemsHelper<LoggingSystemHelper>
    {
        #region member
        private LoggingSystemHelper loggingSystemHelper;

        private ItemDefinitionHelper definitionHelper;
        #endregion member

        internal EventItemHelper(LoggingSystemHelper loggingSystemHelper)
            : base(loggingSystemHelper)
        {
            this.loggingSystemHelper = loggingSystemHelper;
            this.definitionHelper = new ItemDefinitionHelper(this.loggingSystemHelper);
        }

        internal override MelveLor.PDB.EditorTable GetItemsForView(MelveLor.PDB.Node viewNode)
        {
            // The as-cast yields null when the view node does not resolve to a Category;
            // GetDefinitions then returns a table with columns but no rows.
            Category category = GlobalFunctions.GetHierarchicalItemFromViewNode(this.loggingSystemHelper.LoggingSystem.DBConnect, viewNode) as Category;

            MelveLor.PDB.EditorTable editorTable = this.definitionHelper.GetDefinitions(viewNode, category);

            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                // EndInit closes the BeginInit that GetEditorTable called before the columns and
                // rows were added.
                editorTable.EndInit();
            }

            return editorTable;
        }

        /// <summary>
        /// The order matters: deletes and renames run first so their names are free again before
        /// added rows are checked against the category.
        /// </summary>
        internal override void SetItemsFromView(MelveLor.PDB.Node viewNode, MelveLor.PDB.EditorTable editorTable)
        {
            // With a null category all three steps below do nothing, but the table is still
            // accepted.
            Category category = GlobalFunctions.GetHierarchicalItemFromViewNode(this.loggingSystemHelper.LoggingSystem.DBConnect, viewNode) as Category;

            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");

            this.definitionHelper.RemoveDefinitions(viewNode, category, editorTableHelper);

            // A new dictionary per save is shared by all modified rows of this call, so an item
            // parked under a dummy name by one row can be picked up by a later row.
            this.definitionHelper.ModifyDefinitions(viewNode, category, editorTableHelper, new Dictionary<string, EventItem>());

            this.definitionHelper.AddDefinitions(viewNode, category, editorTableHelper);

            editorTable.AcceptChanges();
        }

        internal class ItemDefinitionHelper : RaldeRen.PDB.TORTABEX.ItemDefinitionHelper<LoggingSystemHelper, RaldeRen.ProjectFileModel.EventItem, RaldeRen.ProjectFileModel.Category>
        {
            #region member
            private LoggingSystemHelper loggingSystemHelper;

            /// <summary>
            /// A fresh EventItem whose Comment and Enabled values are the column defaults and the
            /// fallbacks when a row is read back.
            /// </summary>
            private EventItem eventItemDefaultValues = new EventItem();
            #endregion member

            internal ItemDefinitionHelper(LoggingSystemHelper loggingSystemHelper)
                : base(loggingSystemHelper)
            {
                this.loggingSystemHelper = loggingSystemHelper;
            }

            internal override MelveLor.PDB.EditorTable GetDefinitions(MelveLor.PDB.Node viewNode, Category definitionParent)
            {
                MelveLor.PDB.EditorTable editorTable = GetEditorTable(viewNode);

                if (editorTable != null && definitionParent != null)
                {
                    // The table counts as a system category table only when the view node is a
                    // system category node and the category itself is a system category.
                    bool isSystemCategoryViewNode = false;
                    if (this.loggingSystemHelper.CheckIsSystemCategoryNode(viewNode))
                    {
                        isSystemCategoryViewNode = this.loggingSystemHelper.IsSystemCategory(definitionParent);
                    }

                    // Without QuadatoFlag a system category table is made read-only; the
                    // non-short-circuit & on two bools gives the same result as && here.
                    if (!this.loggingSystemHelper.LoggingSystem.DBConnect.QuadatoFlag
                        & isSystemCategoryViewNode)
                    {
                        editorTable.Functions = MelveLor.PDB.EditFunctions.None;
                    }

                    foreach (EventItem definition in definitionParent.Events)
                    {
                        CreateNewDataRow(editorTable, definition);

                        // Every event of a system category is recorded with its category name
                        // before AddEventSystemNamesToConfiguration runs after the loop.
                        if (isSystemCategoryViewNode)
                        {
                            this.loggingSystemHelper.MemorySystemEvent(definitionParent.Name, definition.Name);
                        }
                    }

                    if (isSystemCategoryViewNode)
                    {
                        this.loggingSystemHelper.AddEventSystemNamesToConfiguration(viewNode, editorTable.Configuration);
                    }
                }

                return editorTable;
            }

            internal override void AddDefinitions(MelveLor.PDB.Node viewNodeParent, Category definitionParent, EditorTableHelper editorTableHelper)
            {
                if (definitionParent != null)
                {
                    // Rows whose name already exists in the category are skipped, so a duplicate
                    // name adds nothing and raises no error.
                    foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                    {
                        if (!definitionParent.Events.Contains(dataRowInfo.Name))
                        {
                            EventItem definition = new EventItem();
                            definition.Name = (string)dataRowInfo.GetValue("Name", "");
                            // The item joins the collection before its values are written; with a
                            // null dummy name WriteInObject renames language keys only if the
                            // item's name is empty or differs from the row's Name.
                            definitionParent.Events.Add(definition);

                            WriteInObject(definition, dataRowInfo, null);
                        }
                    }
                }
            }

            internal override void RemoveDefinitions(MelveLor.PDB.Node viewNodeParent, Category definitionParent, EditorTableHelper editorTableHelper)
            {
                if (editorTableHelper.DeletedRows.Count > 0 && definitionParent != null)
                {
                    EventItem definition = null;
                    List<string> names = new List<string>();
                    List<string> texts = new List<string>();
                    // Rows whose name is no longer in the category are skipped; for each removed
                    // item both localizable keys are collected first.
                    foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                    {
                        if (definitionParent.Events.Contains(dataRowInfo.Name))
                        {
                            definition = definitionParent.Events[dataRowInfo.Name];
                            names.Add(definition.LocalizableName);
                            texts.Add(definition.LocalizableText);
                            definitionParent.Events.Remove(definition);
                        }
                    }

                    // The language entries of all removed items are deleted after the loop, names
                    // and texts as two separate key lists.
                    GlobalFunctions.RemoveLocalizedTexts(this.loggingSystemHelper.NewPdbLanguageSystem.Languages, names);
                    GlobalFunctions.RemoveLocalizedTexts(this.loggingSystemHelper.NewPdbLanguageSystem.Languages, texts);
                }
            }

            /// <summary>
            /// Rows are processed in the order the helper lists them, which matters when they swap
            /// names through the dummy dictionary.
            /// </summary>
            internal override void ModifyDefinitions(MelveLor.PDB.Node viewNodeParent, Category definitionParent, EditorTableHelper editorTableHelper, Dictionary<string, EventItem> dummyNameDefintions)
            {
                if (editorTableHelper.ModifiedRows.Count > 0 && definitionParent != null)
                {
                    foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                    {
                        ModifyDefinition(definitionParent, dataRowInfoModified, dummyNameDefintions);
                    }
                }
            }

            internal override MelveLor.PDB.EditorTable GetEditorTable(MelveLor.PDB.Node viewNode)
            {
                MelveLor.PDB.EditorTable editorTable = new MelveLor.PDB.EditorTable();
                // BeginInit stays open until the caller's EndInit, after all rows have been added.
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.Functions = MelveLor.PDB.EditFunctions.Changeable;
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.EventDataRowObject";
                editorTable.Symbol = "LoggingEvent";
                editorTable.Caption = this.loggingSystemHelper.ResTexts.GetText("Events.Caption");
                editorTable.CaptionItems = this.loggingSystemHelper.ResTexts.GetText("Event.Caption");
                editorTable.CreateAddRowService(this.loggingSystemHelper.ResTexts.GetText("Event.New"), "Name");

                // Rows are keyed by an auto-increment column, so Name is not part of the table's
                // primary key.
                editorTable.PrimaryKey = new DataColumn[]
                {
                    editorTable.Columns.AddAutoIncrement("UniqueDataRow")
                };

                editorTable.Columns.Add<String>("Name", null, true);
                editorTable.Columns.Add<String>("Comment", eventItemDefaultValues.Comment, false);
                editorTable.Columns.Add<Boolean>("Enabled", eventItemDefaultValues.Enabled, false);

                // Both helpers receive the table and its configuration; WriteInDataRow and
                // WriteInObject later use the same helpers for the text columns.
                this.loggingSystemHelper.LoggingSystem.DBConnect.LocalizedNameHelper.SetConfigurationEntries(editorTable, editorTable.Configuration);
                this.loggingSystemHelper.LoggingSystem.DBConnect.LocalizedTextsHelper.SetConfigurationEntries(editorTable, editorTable.Configuration);

                //adding a parameter string variable to the table
                DataColumn column = editorTable.Columns.Add("ParamNames", typeof(List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>));
                // This one list instance is the column default; new rows get a list of their own.
                column.DefaultValue = new List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>();
                // The handler runs inside NewRow, so CreateNewDataRow's WriteInDataRow then
                // replaces this list with one built from the event's own attached parameters.
                editorTable.TableNewRow += (sender, e) => { e.Row["ParamNames"] = new List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>(); };

                return editorTable;
            }

            internal override MelveLor.PDB.Collections.ConfigurationDictionary GetConfiguration(MelveLor.PDB.Node viewNode)
            {
                MelveLor.PDB.Collections.ConfigurationDictionary configurationDictionary = new MelveLor.PDB.Collections.ConfigurationDictionary(this.loggingSystemHelper.ResTexts);

                // UniqueDataRow and ParamNames stay hidden; only Name, Comment and Enabled are
                // listed as visible columns here.
                configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");
                configurationDictionary.AddInvisibleConfigurationEntry("ParamNames", "Event.Column.TextParameters");    //adding parameter

                MelveLor.PDB.Collections.ConfigurationEntry configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Name", MelveLor.PDB.Collections.FieldType.EditText, "Event.Column.Name");
                // Name is the frozen column, and its invalid inputs come from the
                // node-type-and-symbol rules for the view node's system and node type.
                configurationEntry.FrozenColumnIndex = 1;
                configurationEntry.InvalidInputs = MelveLor.PDB.InvalidInputs.GetInvalidInputs(MelveLor.PDB.InvalidInputs.InvalidInputFileType.NodeTypeAndSymbol, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);

                configurationDictionary.AddVisibleConfigurationEntry("Comment", MelveLor.PDB.Collections.FieldType.EditText, "Event.Column.Comment");
                configurationDictionary.AddVisibleConfigurationEntry("Enabled", MelveLor.PDB.Collections.FieldType.CheckBox, "Event.Column.Enabled");

                return configurationDictionary;
            }

            /// <summary>
            /// The row is filled before it is added, so it enters the table complete; the caller's
            /// AcceptChanges then makes these values the baseline.
            /// </summary>
            internal override void CreateNewDataRow(MelveLor.PDB.EditorTable editorTable, EventItem definition)
            {
                DataRow dataRow = editorTable.NewRow();

                WriteInDataRow(definition, dataRow);

                editorTable.Rows.Add(dataRow);
            }

            internal override void WriteInDataRow(EventItem definition, DataRow dataRow)
            {
                if (definition != null && dataRow != null)
                {
                    dataRow["Name"] = definition.Name;
                    dataRow["Comment"] = definition.Comment;
                    dataRow["Enabled"] = definition.Enabled;

                    // Both calls take TextsLanguages and the language system and fill the row's
                    // localized columns for the item's LocalizableName and LocalizableText keys.
                    GlobalFunctions.SetDataRowTexts(dataRow, this.loggingSystemHelper.LoggingSystem.DBConnect.TextsLanguages, this.loggingSystemHelper.LoggingSystem.DBConnect.LocalizedNameHelper, this.loggingSystemHelper.LoggingSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName);
                    GlobalFunctions.SetDataRowTexts(dataRow, this.loggingSystemHelper.LoggingSystem.DBConnect.TextsLanguages, this.loggingSystemHelper.LoggingSystem.DBConnect.LocalizedTextsHelper, this.loggingSystemHelper.LoggingSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableText);

                    dataRow["ParamNames"] = AttachedParameterHelper.GetTextAttachedParameters(definition.AttachedParameters);
                }
            }

            internal override void WriteInObject(EventItem definition, DataRowInfo dataRowInfo, object dummyName)
            {
                if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
                {
                    //prepare the rename a language text
                    string oldLocalizableName = null;
                    string oldLocalizableText = null;
                    // Three cases: a dummy name parks the item under that temporary name; an empty
                    // name or one differing from the row takes the row's Name; otherwise the name
                    // stays and no keys are renamed. The old keys are captured before any rename
                    // so their language entries can be moved; a dummyName that is not a string
                    // throws InvalidCastException.
                    if (dummyName != null)
                    {
                        oldLocalizableName = definition.LocalizableName;   //the old translated name
                        oldLocalizableText = definition.LocalizableText;   //the old translated text
                        definition.Name = (string)dummyName;                //old is temporary renamed
                    }
                    else if ((String.IsNullOrEmpty(definition.Name)) || (definition.Name != dataRowInfo.Name))
                    {
                        oldLocalizableName = definition.LocalizableName;   //the old name
                        oldLocalizableText = definition.LocalizableText;   //the old text
                        definition.Name = dataRowInfo.Name;                //new name
                    }

                    //set properties outside the configuration
                    definition.Comment = (string)dataRowInfo.GetValue("Comment", this.eventItemDefaultValues.Comment);
                    definition.Enabled = (bool)dataRowInfo.GetValue("Enabled", this.eventItemDefaultValues.Enabled);

                    //do the rename of language text
                    if (oldLocalizableName != null)
                    {
                        // Keys are renamed before SetDefinitionTexts below, so the row's texts are
                        // then written under the new keys rather than the old ones.
                        GlobalFunctions.RenameLanguageKeys(this.loggingSystemHelper.NewPdbLanguageSystem.Languages, oldLocalizableName, definition.LocalizableName);     //rename the texts
                    }
                    if (oldLocalizableText != null)
                    {
                        GlobalFunctions.RenameLanguageKeys(this.loggingSystemHelper.NewPdbLanguageSystem.Languages, oldLocalizableText, definition.LocalizableText);     //rename the texts
                    }

                    GlobalFunctions.SetDefinitionTexts(this.loggingSystemHelper.LoggingSystem.DBConnect.TextsLanguages, this.loggingSystemHelper.LoggingSystem.DBConnect.LocalizedNameHelper, this.loggingSystemHelper.LoggingSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName, dataRowInfo.DataRow);
                    GlobalFunctions.SetDefinitionTexts(this.loggingSystemHelper.LoggingSystem.DBConnect.TextsLanguages, this.loggingSystemHelper.LoggingSystem.DBConnect.LocalizedTextsHelper, this.loggingSystemHelper.LoggingSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableText, dataRowInfo.DataRow);

                    //set attached parameter
                    AttachedParameterHelper.SetTextAttachedParameters(dataRowInfo.GetValue("ParamNames", null) as List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>, definition.AttachedParameters);
                }
            }

            #region helper methods
            /// <summary>
            /// Worked example of a swap: events A and B, row 1 renames A to B, row 2 renames B to
            /// A. Row 1 finds B in use, stores B's item under key B in the dictionary, moves it to
            /// a dummy name, then renames A's item to B. Row 2 finds B (now A's item), sees B in
            /// the dictionary, takes the parked item instead and renames it from its dummy name to
            /// A, so the two items end up swapped.
            /// </summary>
            private void ModifyDefinition(Category newPdbCategory, DataRowInfoModified dataRowInfoModified, Dictionary<string, EventItem> dummyNameDefintions)
            {
                //the old value is only relevant to the category
                if (newPdbCategory.Events.Contains(dataRowInfoModified.OldName))
                {
                    // Rows whose old name is not in the category never get here and change
                    // nothing.
                    EventItem eventItem = newPdbCategory.Events[dataRowInfoModified.OldName];

                    //temporary names must not be backed up
                    EventItem tempEventItemToBackup = null;

                    //the new name has changed
                    if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
                    {
                        // An item parked earlier in this save under the old name replaces the one
                        // found by name, and is removed from the dictionary so it is used once.
                        if ((dummyNameDefintions != null) && (dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName)))
                        {
                            //rebuild the definition with the old name
                            eventItem = dummyNameDefintions[dataRowInfoModified.OldName];
                            //no further use
                            dummyNameDefintions.Remove(dataRowInfoModified.OldName);
                        }
                        // The item already holding the target name is parked: stored under its
                        // current name, then moved to a fresh dummy name by WriteInObject, which
                        // also writes this row's values into it. Dictionary.Add throws if an item
                        // with that name is already parked in the same save.
                        if (newPdbCategory.Events.Contains(dataRowInfoModified.Name))
                        {
                            //temporary rename to the new name, because it already exists
                            tempEventItemToBackup = newPdbCategory.Events[dataRowInfoModified.Name];
                            //store it only, because it doesn't need to be merged
                            dummyNameDefintions.Add(tempEventItemToBackup.Name, tempEventItemToBackup);
                            WriteInObject(tempEventItemToBackup, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
                        }
                    }

                    //finally change the object with the new name
                    WriteInObject(eventItem, dataRowInfoModified, null);
                }
            }
            #endregion helper methods
        }
    }
}
