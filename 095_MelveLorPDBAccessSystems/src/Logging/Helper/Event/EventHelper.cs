using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Logging.Helper.Event
{
    /// <summary>
    /// Handles Events. Provides methods to get EditorTable from model definition and set changes back to the project file.
    /// </summary>
    internal class EventHelper : ItemsHelper<LoggingSystemHelper>
    {
        #region fields

        private readonly LoggingSystemHelper loggingSystemHelper;

        private readonly ItemDefinitionHelper definitionHelper;

        #endregion

        #region definition helper

        /// <summary>
        /// Takes care of properly converting a view node to an EditorTable.
        /// </summary>
        private class ItemDefinitionHelper : ItemDefinitionHelper<LoggingSystemHelper, Row<TlogEventsColumns>>
        {
            private const string TextPrefix = "Evt";

            private readonly LoggingSystemHelper loggingSystemHelper;

            private readonly TlogEvents tlogEventsAll;

            private readonly TidxGroups tidxGroupsAll;

            private readonly TidxTexts tidxTextsAll;

            private readonly TlogCategories tlogCategories;

            private readonly DefinitionViewNodeHelper<Row<TlogCategoriesColumns>> definitionViewNodeHelper =
                                                                                new DefinitionViewNodeHelper<Row<TlogCategoriesColumns>>();

            private readonly DefinitionDataRowInfoHelper<Row<TlogEventsColumns>> definitionDataRowInfoHelper =
                                                                            new DefinitionDataRowInfoHelper<Row<TlogEventsColumns>>();
            public ItemDefinitionHelper(LoggingSystemHelper systemHelper)
                : base(systemHelper)
            {
                this.loggingSystemHelper = systemHelper;
                this.tlogEventsAll = this.loggingSystemHelper.LoggingSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TlogEvents>();
                this.tidxGroupsAll = this.loggingSystemHelper.LoggingSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxGroups>();
                this.tidxTextsAll = this.loggingSystemHelper.LoggingSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxTexts>();
                this.tlogCategories = this.loggingSystemHelper.LoggingSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TlogCategories>();
            }

            /// <summary>
            /// Gets the information about the events.
            /// </summary>
            /// <returns>The EditorTable with the definition.</returns>
            internal override EditorTable GetDefinitions(Node viewNode)
            {
                // The category row of the view; its events are found through its child
                // relationships.
                var logCategory = this.definitionViewNodeHelper.GetDefinition(viewNode);

                var editorTable = this.GetEditorTable(viewNode);

                // A category with no event relationship yields the default pair, and the table
                // then stays empty.
                var logEvents = logCategory.ChildRows.FirstOrDefault(kvp => kvp.Key is TlogCategories.RelationshipTlogCategoriesTlogEvents);
                if (!logEvents.Equals(default(KeyValuePair<IRowRelationship, HashSet<Row>>)))
                {
                    foreach (var logEvent in logEvents.Value)
                    {
                        this.CreateNewDataRow(viewNode, editorTable, logEvent as Row<TlogEventsColumns>);
                    }
                }

                // Plug-in flags and source projects are added after the event rows so they can go
                // through every row.
                this.loggingSystemHelper.LoggingSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
                this.loggingSystemHelper.LoggingSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);

                return editorTable;
            }

            /// <summary>
            /// Writes all added rows to the project file.
            /// </summary>
            /// <param name="viewNode">The view node that has been worked on.</param>
            /// <param name="editorTableHelper">The helper with the information about the operation.</param>
            internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                // Each added grid row becomes a new event together with its text row before its
                // values are written.
                foreach (var dataRowInfo in editorTableHelper.AddedRows)
                {
                    var logEvent = this.CreateLogEvent(viewNode, dataRowInfo);
                    this.WriteInModelDefinition(viewNode, logEvent, dataRowInfo);
                }
            }

            /// <summary>
            /// Removes all deleted rows from the project file.
            /// </summary>
            /// <param name="viewNode">The view node that has been worked on.</param>
            /// <param name="editorTableHelper">The helper with the information about the operation.</param>
            internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                var definitions = new List<Row<TlogEventsColumns>>();
                foreach (var dataRowInfo in editorTableHelper.DeletedRows)
                {
                    // Deleted rows are collected first so the model deletion runs once for the
                    // whole set.
                    definitions.Add(this.definitionDataRowInfoHelper.GetDefinition(dataRowInfo));
                }

                this.DeleteLogEvent(definitions);
            }

            /// <summary>
            /// Writes all modified rows to the project file.
            /// </summary>
            /// <param name="viewNode">The view node that has been worked on.</param>
            /// <param name="editorTableHelper">The helper with the information about the operation.</param>
            internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (var dataRowInfo in editorTableHelper.ModifiedRows)
                {
                    this.WriteInModelDefinition(viewNode, this.definitionDataRowInfoHelper.GetDefinition(dataRowInfo), dataRowInfo);
                }
            }

            /// <summary>
            /// Creates and configures an EditorTable.
            /// </summary>
            /// <returns>The configured EditorTable.</returns>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                var editorTable = new EditorTable();

                // Stays in init mode until GetItemsForView calls EndInit after the rows are
                // loaded.
                editorTable.BeginInit();

                // Based on all changes on the EditorTable, the columns need to be defined first
                editorTable.Configuration = this.GetConfiguration(viewNode);
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.CategoryNode";

                editorTable.Caption = this.loggingSystemHelper.ResTexts.GetText("Event.Caption");
                editorTable.CaptionItems = this.loggingSystemHelper.ResTexts.GetText("Event.Caption");
                editorTable.CreateAddRowService(this.loggingSystemHelper.ResTexts.GetText("Event.New"), "Name");
                // Categories with an ID below 1000 get no edit functions, so their events can be
                // viewed but not added, deleted or changed in the grid.
                var logCategory = (int)viewNode.DBParameters["CatID"].Value;
                editorTable.Functions = logCategory < 1000 ? EditFunctions.None : EditFunctions.All;
                editorTable.Symbol = "LoggingCategory";

                definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);
                // The category row itself is stored as the column default, so each added row
                // carries the owning category without the user entering it.
                var logCategoryColumn = editorTable.Columns.Add("CatID", typeof(Row<TlogCategoriesColumns>));
                logCategoryColumn.DefaultValue = viewNode.DBParameters["ModelDefinition"].Value;
                var eventId = editorTable.Columns.Add("Event", typeof(int));
                // Events added in the grid get IDs counting up from 1 in this table;
                // CreateLogEvent copies that value into the new event's Id column.
                eventId.AutoIncrement = true;
                eventId.AutoIncrementSeed = 1;
                editorTable.Columns.Add("Name", string.Empty, true);
                editorTable.Columns.Add("Comment", string.Empty);
                editorTable.Columns.Add("Enabled", true);
                editorTable.Columns.Add("PlugInOptions", 0);
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));

                Global.CreateEditortableTextColumns(this.loggingSystemHelper.LoggingSystem.ProjectEngine, editorTable);

                return editorTable;
            }

            /// <summary>
            /// Creates the configuration table.
            /// </summary>
            /// <returns>The configuration.</returns>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                var configuration = new ConfigurationDictionary(this.loggingSystemHelper.ResTexts);

                configuration.AddInvisibleConfigurationEntry("ParamNames", "Event.Column.ParamNames");
                configuration.AddInvisibleConfigurationEntry("CatID");
                configuration.AddInvisibleConfigurationEntry("Event");
                var firstColumn = configuration.AddVisibleConfigurationEntry("Name", FieldType.String, "Event.Column.Name");
                // Keeps the Name column frozen while the grid scrolls sideways.
                firstColumn.FrozenColumnIndex = 1;
                // Rejects names that are on the invalid property-name list for this system and
                // node type.
                firstColumn.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PropertyNames, viewNode.SystemType, viewNode.NodeType, false, firstColumn.ClipboardName);
                var column = configuration.AddVisibleConfigurationEntry("Comment", FieldType.String, "Event.Column.Comment");
                column.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PropertyNames, viewNode.SystemType, viewNode.NodeType, false, column.ClipboardName);
                configuration.AddVisibleConfigurationEntry("Enabled", FieldType.Boolean, "Event.Column.Enabled");

                return configuration;
            }

            /// <summary>
            /// Creates a new row for the EditorTable.
            /// </summary>
            /// <param name="editorTable">The EditorTable to create the row for.</param>
            /// <param name="logEvent">The log event to take the information from.</param>
            internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable, Row<TlogEventsColumns> logEvent)
            {
                // Events already marked for deletion are skipped so they don't show in the grid
                // again.
                if (logEvent.State != RowState.Deleted)
                {
                    var dataRow = this.definitionDataRowInfoHelper.NewDataRow(editorTable, logEvent);
                    this.WriteInDataRow(viewNode, logEvent, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }

            /// <summary>
            /// Sets what is needed in the data row.
            /// </summary>
            /// <param name="viewNode">The viewNode to read some information from.</param>
            /// <param name="logEvent">The log event that the row is based on.</param>
            /// <param name="dataRow">The data row to write in.</param>
            internal override void WriteInDataRow(Node viewNode, Row<TlogEventsColumns> logEvent, DataRow dataRow)
            {
                dataRow["Event"] = logEvent[TlogEventsColumns.Event];
                dataRow["Name"] = logEvent[TlogEventsColumns.Name];
                dataRow["Enabled"] = logEvent[TlogEventsColumns.Enabled];
                dataRow["Comment"] = logEvent[TlogEventsColumns.Comment];
                dataRow["PlugInOptions"] = logEvent[TlogEventsColumns.PlugInOptions];
                dataRow["PlugInSourceProjectID"] = logEvent[TlogEventsColumns.PlugInSourceProjectID];

                // Reads the texts from the event's text parent row, which may be missing.
                Global.SetTextInfosToDataRow(this.loggingSystemHelper.LoggingSystem.ProjectEngine, Global.GetText(logEvent.ParentRows), dataRow);
            }

            /// <summary>
            /// Writes in the model the definition from the data row info.
            /// </summary>
            /// <param name="viewNode">The viewNode to read some information from.</param>
            /// <param name="logEvent">The log event that the definition needs to be written to.</param>
            /// <param name="dataRowInfo">The data row info to read the information from.</param>
            internal override void WriteInModelDefinition(Node viewNode, Row<TlogEventsColumns> logEvent, DataRowInfo dataRowInfo)
            {
                var logText = Global.GetText(logEvent.ParentRows);

                // The name and its text are only rewritten when the name has changed, so an
                // unchanged name keeps any text edited separately.
                if ((string)logEvent[TlogEventsColumns.Name] != (string)dataRowInfo.GetValue("Name", string.Empty))
                {
                    logEvent[TlogEventsColumns.Name] = (string)dataRowInfo.GetValue("Name", string.Empty);
                    if (logText != null)
                    {
                        // The text row holds the name with the "Evt" prefix, e.g. the name "Start"
                        // gives the text "EvtStart".
                        logText[TidxTextsColumns.Name] = TextPrefix + logEvent[TlogEventsColumns.Name];
                    }
                }
                // When the row has no CatID value, the column default, which is the category of
                // the view, is used instead.
                this.tlogCategories.SetRelationShipToFirstMatch(dataRowInfo.GetValue("CatID", dataRowInfo.DataRow.Table.Columns["CatID"].DefaultValue) as Row<TlogCategoriesColumns>, logEvent);
                logEvent[TlogEventsColumns.Enabled] = (bool)dataRowInfo.GetValue("Enabled", dataRowInfo.DataRow.Table.Columns["Enabled"].DefaultValue);
                logEvent[TlogEventsColumns.Comment] = (string)dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
                logEvent[TlogEventsColumns.PlugInOptions] = (int)dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                if (logText != null)
                {
                    // The event's plug-in options are mirrored onto its text row so both rows
                    // carry the same value.
                    logText[TidxTextsColumns.PlugInOptions] = logEvent[TlogEventsColumns.PlugInOptions];
                }

                // The source project ID is read from the data row info; any value the grid shows
                // for it is not written back directly.
                logEvent[TlogEventsColumns.PlugInSourceProjectID] = this.loggingSystemHelper.LoggingSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);

                Global.SetTextInfosToDefinition(this.loggingSystemHelper.LoggingSystem.ProjectEngine, dataRowInfo, logText);
            }

            /// <summary>
            /// Creates the event row, adds it to the table and links it to its category, to a new
            /// text row, and to that text row's group.
            /// </summary>
            private Row<TlogEventsColumns> CreateLogEvent(Node viewNode, DataRowInfo dataRowInfo)
            {
                var newLogEvent = this.tlogEventsAll.NewRow();
                // New events start with no plug-in options; WriteInModelDefinition sets the
                // options from the grid afterwards.
                newLogEvent[TlogEventsColumns.PlugInOptions] = 0;
                newLogEvent[TlogEventsColumns.Name] = dataRowInfo.Name;
                // The category cell holds a category row, not an ID, so its CatId is copied here
                // into the event.
                newLogEvent[TlogEventsColumns.CatID] = ((Row<TlogCategoriesColumns>)dataRowInfo.DataRow["CatID"])[TlogCategoriesColumns.CatID];
                newLogEvent[TlogEventsColumns.Event] = dataRowInfo.DataRow["Event"];
                this.tlogEventsAll.AddRow(newLogEvent, false);
                // When adding the row already gave it a text parent, the event is returned at once
                // and no category link or new text is created for it.
                if (newLogEvent.ParentRows.FirstOrDefault(r => r is Row<TidxTextsColumns>) is Row<TidxTextsColumns>)
                {
                    return newLogEvent;
                }

                var category = this.definitionViewNodeHelper.GetDefinition(viewNode);
                category.Table.SetRelationShipToFirstMatch(category, newLogEvent);

                var newTextRow = this.tidxTextsAll.NewRow();
                Global.SetTextDefaultValues(newTextRow);
                newTextRow[TidxTextsColumns.Name] = TextPrefix + dataRowInfo.Name;
                this.tidxTextsAll.AddRow(newTextRow, false);
                newTextRow.Table.SetRelationShipToFirstMatch(newTextRow, newLogEvent);
                // Takes the first group linked to the category; First throws when the category has
                // no group, so every category needs at least one.
                var group = (Row<TidxGroupsColumns>)category.ChildRows.FirstOrDefault(
                                        kvp => kvp.Key is TlogCategories.RelationshipTlogCategoriesTidxGroupsColumns).Value.First();
                this.tidxGroupsAll.SetRelationShipToFirstMatch(group, newTextRow);
                // Links the grid row to the new event so later steps use the same model row.
                this.definitionDataRowInfoHelper.SetDefinition(dataRowInfo, newLogEvent);

                return newLogEvent;
            }

            /// <summary>
            /// Returns after the deletions finish, and callers can catch its exceptions.
            /// </summary>
            private void DeleteLogEvent(List<Row<TlogEventsColumns>> logEventsToDelete)
            {
                foreach (var logEvent in logEventsToDelete)
                {
                    this.tlogEventsAll.DeleteRowAsync(logEvent).GetAwaiter().GetResult();
                }
            }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EventHelper"/> class.
        /// </summary>
        /// <param name="systemHelper">The system helper to work with.</param>
        public EventHelper(LoggingSystemHelper systemHelper)
            : base(systemHelper)
        {
            this.loggingSystemHelper = systemHelper;
            // The definition helper does the table work; this class passes it the view node and
            // the grid.
            this.definitionHelper = new ItemDefinitionHelper(this.loggingSystemHelper);
        }

        #endregion

        #region methods

        /// <summary>
        /// Searches for the corresponding model definition and will return a new EditorTable with the information.
        /// </summary>
        /// <param name="viewNode">The node to take the information from.</param>
        /// <returns>The EditorTable that should be filled from the model.</returns>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            var editorTable = this.definitionHelper.GetDefinitions(viewNode);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                // Accepting the changes after loading makes the loaded rows count as unchanged, so
                // only user edits show as added, modified or deleted.
                editorTable.AcceptChanges();
                editorTable.EndInit();
                return editorTable;
            }

            return null;
        }

        /// <summary>
        /// Interprets the changes on the EditorTable create an editorTableHelper and passes to the specific methods.
        /// </summary>
        /// <param name="viewNode">The node of the current view.</param>
        /// <param name="editorTable">The EditorTable that was modified.</param>
        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            // Need to check explicit to add plug in source projects
            this.loggingSystemHelper.LoggingSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);

            // Rows are told apart by the "Name" column when the changes are sorted into added,
            // modified and deleted.
            var editorTableHelper = new EditorTableHelper(editorTable, "Name");
            // Deletions run first, then additions and then modifications, so a name freed by a
            // deleted row can be used by an added one.
            this.definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            this.definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
            // Clears the change states so the same edits aren't written again next time.
            editorTable.AcceptChanges();
        }

        #endregion
    }
}
