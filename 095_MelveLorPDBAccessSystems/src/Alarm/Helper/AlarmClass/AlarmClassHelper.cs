/*
 * Connects the alarm-class rows of the project database with the editor table that a view shows.
 * On load, GetItemsForView has the nested helper build the columns and configuration, copy each
 * non-deleted message-class row and its texts into the table, and then accept the changes. On
 * save, SetItemsFromView lets the plug-in helper write its flags into the table. It then wraps the
 * table in an EditorTableHelper and writes removed, then added, then modified rows back to the
 * database tables before accepting the changes again. A new class that has no linked text gets a
 * text group and five text rows, and renaming a class renames that group and its four state texts.
 * A name-sorted enumeration of the classes is cached and dropped whenever a class is added,
 * renamed or deleted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Alarm.Helper.AlarmClass
{
    /// <summary>
    /// Class AlarmClassHelper inherits the base class <see cref="ItemsHelper{AlarmSystemHelper}"/> and implements functionality of the AlarmClasses.
    /// </summary>
    internal class AlarmClassHelper : ItemsHelper<AlarmSystemHelper>
    {
        #region Fields

        /// <summary>
        /// Internal access to the <see cref="AlarmSystemHelper"/>.
        /// </summary>
        private readonly AlarmSystemHelper alarmSystemHelper;

        /// <summary>
        /// The <see cref="AlarmClassHelper.ItemDefinitionHelper"/> for access the AlarmClasses ItemsHelper.
        /// </summary>
        private readonly ItemDefinitionHelper definitionHelper;

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmClassHelper"/> class.
        /// </summary>
        /// <param name="systemHelper">The <see cref="AlarmSystemHelper"/>.</param>
        internal AlarmClassHelper(AlarmSystemHelper systemHelper) : base(systemHelper)
        {
            // Kept with its concrete type because SetItemsFromView reaches the project engine's
            // plug-in helper through it.
            alarmSystemHelper = systemHelper;
            // One definition helper per class helper. It holds the cached alarm-class enumeration,
            // so loading the view and GetAlarmClassesEnumeration share the same cache.
            definitionHelper = new ItemDefinitionHelper(alarmSystemHelper);
        }

        #endregion // Constructor

        #region Internal Methods

        /// <summary>
        /// Gets the items for the specified view node.
        /// </summary>
        /// <param name="viewNode">The view node we use to obtain the <see cref="EditorTable"/> of the alarm classes.</param>
        /// <returns><see cref="EditorTable"/>.</returns>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            // GetDefinitions returns a table that is still in the init state opened by
            // GetEditorTable, with one row for each non-deleted message class.
            var editorTable = definitionHelper.GetDefinitions(viewNode);
            if (editorTable != null)
            {
                // Links the table back to the node it was built for, before it is handed to the
                // view.
                editorTable.ParentNode = viewNode;
                // Accepting here marks every loaded row as unchanged. When the table comes back to
                // SetItemsFromView, only rows the user added, deleted or edited then count as
                // changes; without this call, every loaded row would still be in the added state.
                editorTable.AcceptChanges();
                // Closes the BeginInit opened in GetEditorTable, once all rows and plug-in columns
                // are in place.
                editorTable.EndInit();
                return editorTable;
            }

            // A null result from GetDefinitions is passed on to the caller.
            return null;
        }

        /// <summary>
        /// Set alarm classes to view node.
        /// </summary>
        /// <param name="viewNode">The view node we use to obtain the <see cref="EditorTable"/> of the alarm classes.</param>
        /// <param name="editorTable">The modified editor table.</param>
        internal override void SetItemsFromView (Node viewNode, EditorTable editorTable)
        {
            // Runs before the helper is built from the table, so whatever this step writes into
            // the table is seen by the remove, add and modify steps that follow.
            alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            // The helper gives the three definition calls below the added, deleted and modified
            // rows of this table, and it is given the Name column.
            var editorTableHelper = new EditorTableHelper(editorTable, "Name");
            // Deletions run first, and each delete finishes before any addition or modification is
            // written to the database tables.
            definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            // Each modified row is written back to the message-class row that
            // definitionDataRowInfoHelper.GetDefinition returns for it. The same write routine
            // fills newly added classes.
            definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
            // Committing the edits resets all row states, so the same changes are not applied
            // again the next time the table is saved.
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Gets the alarm classes enumeration.
        /// </summary>
        /// <returns>EnumerationValueCollection.</returns>
        internal EnumerationValueCollection GetAlarmClassesEnumeration()
        {
            // Delegates to the definition helper, which builds the enumeration once and keeps it
            // until a class is added, renamed or deleted.
            return definitionHelper.GetAlarmClassesEnumeration();
        }

        #endregion // Internal Methods

        #region Private Classes

        /// <summary>
        /// The <see cref="ItemDefinitionHelper"/> implements special methods for the <see cref="AlarmClassHelper"/>.
        /// </summary>
        private class ItemDefinitionHelper : MelveLor.PDB.Access.Systems.ItemDefinitionHelper<AlarmSystemHelper, Row<TalaMessageClassesColumns>>
        {
            #region Fields

            /// <summary>
            /// We need internal reference to the <see cref="AlarmSystemHelper"/> for functional requirements.
            /// </summary>
            private readonly AlarmSystemHelper alarmSystemHelper;

            /// <summary>
            ///  Obtains the <see cref="TalaMessageClasses"/> definitions.
            /// </summary>
            private readonly TalaMessageClasses talaMessageClassesAll;

            /// <summary>
            ///  Obtains the <see cref="TidxGroups"/> definitions.
            /// </summary>
            private readonly TidxGroups tidxGroupsAll;

            /// <summary>
            ///  Obtains the <see cref="TidxTexts"/> definitions.
            /// </summary>
            private readonly TidxTexts tidxTextsAll;

            /// <summary>
            /// All tidxtext signs.
            /// </summary>
            private readonly string tidxTexts_TextSign1 = " active";
            /// <summary>
            /// Together with TextSign1 above, these suffixes are appended to the class name,
            /// leading space included, to name the four state texts. A class named Pump gets Pump
            /// active, Pump inactive, Pump active acknowledge and Pump inactive acknowledge.
            /// </summary>
            private readonly string tidxTexts_TextSign2 = " inactive";
            private readonly string tidxTexts_TextSign3 = " active acknowledge";
            private readonly string tidxTexts_TextSign4 = " inactive acknowledge";

            /// <summary>
            /// ID of the text group under which each new class's group is attached. It is found
            /// once in the constructor and is -1 when no such group exists.
            /// </summary>
            private readonly int alarmClassesTextGroupParentID;

            /// <summary>
            /// The definition data row information helper for getting the information from definitions and from the editor table.
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TalaMessageClassesColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TalaMessageClassesColumns>>();

            /// <summary>
            /// The alarm classes enumeration.
            /// </summary>
            private EnumerationValueCollection alarmClassesEnumeration;

            #endregion // Fields

            #region Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="ItemDefinitionHelper"/> class.
            /// </summary>
            /// <param name="systemHelper">The <see cref="AlarmSystemHelper"/> designated member.</param>
            public ItemDefinitionHelper(AlarmSystemHelper systemHelper) : base(systemHelper)
            {
                alarmSystemHelper = systemHelper;
                // The three tables are fetched once here and reused by every read and write. The
                // read paths test talaMessageClassesAll for null.
                talaMessageClassesAll = alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TalaMessageClasses>();
                tidxGroupsAll = alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxGroups>();
                tidxTextsAll = alarmSystemHelper.AlarmSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxTexts>();
                // Must run after tidxGroupsAll is set, since it searches that table. The ID is not
                // looked up again later, so groups added to the table afterwards are never
                // considered.
                alarmClassesTextGroupParentID = GetAlarmClassesTextGroupParentID();
            }

            #endregion // Constructor

            #region Internal Methods

            /// <summary>
            /// Gets the <see cref="EditorTable"/> of the <see cref="TalaMessageClasses"/>.
            /// </summary>
            /// <param name="viewNode">The node we use to get the specific text table.</param>
            /// <returns><see cref="EditorTable"/>.</returns>
            internal override EditorTable GetDefinitions(Node viewNode)
            {
                // GetEditorTable builds a new table on every call, so each view load gets a fresh
                // copy and earlier tables are not updated.
                var editorTable = GetEditorTable(viewNode);

                if (editorTable != null && talaMessageClassesAll != null)
                {
                    // ToList takes a snapshot of the rows before the loop starts. Deleted rows are
                    // still in the list and are skipped by CreateNewDataRow.
                    foreach (var alarm in talaMessageClassesAll.Rows.ToList())
                    {
                        CreateNewDataRow(viewNode, editorTable, alarm);
                    }
                }

                // Call custom code for modifying the displayed alarm classes
                alarmSystemHelper.AlarmSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, true);
                // Runs after the plug-in flags step and after all class rows are in the table.
                alarmSystemHelper.AlarmSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);

                return editorTable;
            }

            /// <summary>
            /// Adds the added rows to the <see cref="TalaMessageClasses"/>.
            /// </summary>
            /// <param name="viewNode">Contains the <see cref="TalaMessageClasses"/> definitions.</param>
            /// <param name="editorTableHelper">The helper with the changes.</param>
            internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                // Each added row first gets a new message-class row, with a text group and texts
                // when needed. The same write that handles modified rows then copies its remaining
                // values.
                foreach (var dataRow in editorTableHelper.AddedRows)
                {
                    WriteInModelDefinition(viewNode, CreateNewAlarmClass(viewNode, dataRow), dataRow);
                }
            }

            /// <summary>
            /// Removes the deleted rows from the <see cref="TalaMessageClasses"/>.
            /// </summary>
            /// <param name="viewNode">Contains the <see cref="TalaMessageClasses"/> definitions.</param>
            /// <param name="editorTableHelper">The helper with the changes.</param>
            internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                // All database rows are looked up first and then deleted in one pass by
                // DeleteAlarmClasses. An empty DeletedRows set deletes nothing and leaves the
                // enumeration cache intact.
                var definitionsToDelete = new List<Row<TalaMessageClassesColumns>>();
                foreach (var deletedRow in editorTableHelper.DeletedRows)
                {
                    definitionsToDelete.Add(definitionDataRowInfoHelper.GetDefinition(deletedRow));
                }
                DeleteAlarmClasses(definitionsToDelete);
            }
            
            /// <summary>
            /// Modifies the changed rows to the <see cref="TalaMessageClasses"/>.
            /// </summary>
            /// <param name="viewNode">Contains the <see cref="TalaMessageClasses"/> definitions.</param>
            /// <param name="editorTableHelper">The helper with the changes.</param>
            internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                // Does nothing for an empty set. Each row is written to the message-class row that
                // GetDefinition returns for it.
                foreach (var modifiedRow in editorTableHelper.ModifiedRows)
                {
                    WriteInModelDefinition(viewNode, (definitionDataRowInfoHelper.GetDefinition(modifiedRow)), modifiedRow);
                }
            }

            /// <summary>
            /// Gets the <see cref="EditorTable"/> for <see cref="TalaMessageClasses"/>.
            /// </summary>
            /// <param name="viewNode">The view node we use to get the <see cref="EditorTable"/>.</param>
            /// <returns>EditorTable.</returns>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                var editorTable = new EditorTable();

                // Init mode stays open while columns and rows are added; GetItemsForView closes it
                // with EndInit.
                editorTable.BeginInit();

                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.Functions = EditFunctions.Cut | EditFunctions.Copy | EditFunctions.Paste | EditFunctions.Delete;
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmClassesDataRowObject";

                editorTable.Symbol = "AlarmClass";
                editorTable.Caption = alarmSystemHelper.ResTexts.GetText("MessageClasses.Caption");
                editorTable.CaptionItems = alarmSystemHelper.ResTexts.GetText("MessageClass.Caption");
                // New rows come through this add-row service, which gets the resource text for a
                // new class and the Name column.
                editorTable.CreateAddRowService(alarmSystemHelper.ResTexts.GetText("MessageClass.New"), "Name");

                // Adds the columns that definitionDataRowInfoHelper needs to link editor rows with
                // their message-class rows. They are added before the class columns.
                definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);

                // Each column's default is also the fallback that WriteInModelDefinition writes
                // when a value is missing. For example, Print and Save default to true, SingleQuit
                // to false and Acknowledge to 0.
                editorTable.Columns.Add<string>("Name", string.Empty, true);
                editorTable.Columns.Add<int>("Acknowledge", 0, false);
                editorTable.Columns.Add<string>("Comment", string.Empty, false);
                editorTable.Columns.Add<bool>("Print", true, false);
                editorTable.Columns.Add<bool>("Save", true, false);
                editorTable.Columns.Add<bool>("SingleQuit", false, false);
                editorTable.Columns.Add<int>("Event", 0, false);
                editorTable.Columns.Add<int>("Handling", 0, false);
                // The color columns are stored as int and default to 255, 0xffffff or 0, as given
                // for each column.
                editorTable.Columns.Add<int>("BackColor1", 255, false);
                editorTable.Columns.Add<int>("BackColor2", 0xffffff, false);
                editorTable.Columns.Add<int>("BackColor3", 255, false);
                editorTable.Columns.Add<int>("BackColor4", 0, false);
                editorTable.Columns.Add<int>("ForeColor1", 0xffffff, false);
                editorTable.Columns.Add<int>("ForeColor2", 0, false);
                editorTable.Columns.Add<int>("ForeColor3", 0, false);
                editorTable.Columns.Add<int>("ForeColor4", 0xffffff, false);
                // The icon columns hold raw bytes and default to null.
                editorTable.Columns.Add<byte[]>("Icon1", null, false);
                editorTable.Columns.Add<byte[]>("Icon2", null, false);
                editorTable.Columns.Add<byte[]>("Icon3", null, false);
                editorTable.Columns.Add<byte[]>("Icon4", null, false);
                editorTable.Columns.Add<int>("PlugInOptions", 0, false); // contains flags: needed by custom code to change/add message class (e.g. PLC step messages)
                // Added without a default, unlike the columns above. On write-back, its value is
                // not read directly; the project engine derives it from the whole data row.
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));

                // Global adds the text and sign columns after the fixed columns, and
                // WriteInDataRow fills them from the linked text rows.
                Global.CreateEditortableTextColumns( alarmSystemHelper.AlarmSystem.ProjectEngine, editorTable);
                Global.CreateEditortableSignColumns( alarmSystemHelper.AlarmSystem.ProjectEngine, editorTable);

                return editorTable;
            }

            /// <summary>
            /// We need the configuration for the <see cref="ConfigurationDictionary"/> of PropertyObject maintaining.
            /// </summary>
            /// <param name="viewNode">The view node.</param>
            /// <returns>ConfigurationDictionary.</returns>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                // Entries are keyed by the editor column names. The last argument of each entry is
                // a resource key resolved through ResTexts.
                var configuration = new ConfigurationDictionary(alarmSystemHelper.ResTexts);

                // Event and Handling are columns of the editor table, but they stay hidden in the
                // property configuration.
                configuration.AddInvisibleConfigurationEntry("Event");
                configuration.AddInvisibleConfigurationEntry("Handling");
                configuration.AddInvisibleConfigurationEntry("ParamNames", "MessageClass.Column.ParamNames");

                var definition = configuration.AddVisibleConfigurationEntry("Name", FieldType.String, "MessageClass.Column.Name");
                // The Name column is frozen at index 1.
                definition.FrozenColumnIndex = 1;
                // Invalid inputs are looked up for the view's system type and node type and for
                // the entry's clipboard name. Comment gets the same lookup below.
                definition.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Source, viewNode.SystemType, viewNode.NodeType, true, definition.ClipboardName, -1);

                definition = configuration.AddVisibleConfigurationEntry("Comment", FieldType.String, "MessageClass.Column.Comment");
                definition.InvalidInputs = InvalidInputs.GetInvalidInputs( InvalidInputs.InvalidInputFileType.Source, viewNode.SystemType, viewNode.NodeType, true, definition.ClipboardName, -1);

                definition = configuration.AddVisibleConfigurationEntry("Acknowledge", FieldType.Enumeration, "MessageClass.Column.Acknowledge");

                // The loop runs for indices 0 through 3, so Acknowledge offers four values. Their
                // texts come from the keys ending in EnumValue.0 through EnumValue.3.
                for (var index = 0; index <= 3; index++)
                {
                    definition.EnumerationValues.Add(index, alarmSystemHelper.ResTexts.GetText("MessageClass.Column.Acknowledge.EnumValue." + index));
                }

                configuration.AddVisibleConfigurationEntry("Print", FieldType.Boolean, "MessageClass.Column.Print");
                configuration.AddVisibleConfigurationEntry("Save", FieldType.Boolean, "MessageClass.Column.Save");
                configuration.AddVisibleConfigurationEntry("SingleQuit", FieldType.Boolean, "MessageClass.Column.SingleQuit");

                // Colors and icons follow in sets of four, numbered like the editor columns they
                // describe.
                configuration.AddVisibleConfigurationEntry("BackColor1", FieldType.Color, "MessageClass.Column.BackColor1");
                configuration.AddVisibleConfigurationEntry("BackColor2", FieldType.Color, "MessageClass.Column.BackColor2");
                configuration.AddVisibleConfigurationEntry("BackColor3", FieldType.Color, "MessageClass.Column.BackColor3");
                configuration.AddVisibleConfigurationEntry("BackColor4", FieldType.Color, "MessageClass.Column.BackColor4");

                configuration.AddVisibleConfigurationEntry("ForeColor1", FieldType.Color, "MessageClass.Column.ForeColor1");
                configuration.AddVisibleConfigurationEntry("ForeColor2", FieldType.Color, "MessageClass.Column.ForeColor2");
                configuration.AddVisibleConfigurationEntry("ForeColor3", FieldType.Color, "MessageClass.Column.ForeColor3");
                configuration.AddVisibleConfigurationEntry("ForeColor4", FieldType.Color, "MessageClass.Column.ForeColor4");

                configuration.AddVisibleConfigurationEntry("Icon1", FieldType.Bitmap, "MessageClass.Column.Icon1");
                configuration.AddVisibleConfigurationEntry("Icon2", FieldType.Bitmap, "MessageClass.Column.Icon2");
                configuration.AddVisibleConfigurationEntry("Icon3", FieldType.Bitmap, "MessageClass.Column.Icon3");
                configuration.AddVisibleConfigurationEntry("Icon4", FieldType.Bitmap, "MessageClass.Column.Icon4");

                return configuration;
            }

            /// <summary>
            /// Creates a new <see cref="Row"/> in alarm classes <see cref="EditorTable"/> from <see cref="TalaMessageClasses"/> <see cref="Row{TableColumns}"/> which contains the alarm class definition.
            /// </summary>
            /// <param name="viewNode">The view node we use create a new row in <see cref="EditorTable"/>.</param>
            /// <param name="editorTable">The editor table we add the alarm class data row.</param>
            /// <param name="alarm">The row we use to get the alarm class definition from.</param>
            internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable, Row<TalaMessageClassesColumns> alarm)
            {
                // Rows still in the table but marked as deleted are left out of the view.
                if (alarm.State != RowState.Deleted)
                {
                    // The info helper creates the row for this message class. Its values are
                    // filled before the row is added, so it goes into the table complete.
                    var dataRow = definitionDataRowInfoHelper.NewDataRow(editorTable, alarm);

                    WriteInDataRow(viewNode , alarm, dataRow);

                    editorTable.Rows.Add(dataRow);
                }
            }

            /// <summary>
            /// Writes the alarm class definition into the <see cref="DataRow"/> of the View <see cref="EditorTable"/>.
            /// </summary>
            /// <param name="viewNode">The view node passed for getting the alarm system configuration of the view.</param>
            /// <param name="alarmClass">A row of the <see cref="TalaMessageClasses"/> with the information.</param>
            /// <param name="dataRow">The editor table data row to apply the definitions.</param>
            internal override void WriteInDataRow(Node viewNode, Row<TalaMessageClassesColumns> alarmClass, DataRow dataRow)
            {
                // Does nothing when either row is null.
                if (alarmClass != null && dataRow != null)
                {
                    // Values are copied as stored. The column defaults apply only to new editor
                    // rows and to missing values on write-back.
                    dataRow["Name"] = alarmClass[TalaMessageClassesColumns.Name];
                    dataRow["Comment"] = alarmClass[TalaMessageClassesColumns.Comment];
                    dataRow["Acknowledge"] = alarmClass[TalaMessageClassesColumns.Acknowledge];
                    dataRow["Save"] = alarmClass[TalaMessageClassesColumns.Save];
                    dataRow["SingleQuit"] = alarmClass[TalaMessageClassesColumns.SingleQuit];
                    dataRow["Print"] = alarmClass[TalaMessageClassesColumns.Print];
                    dataRow["Event"] = alarmClass[TalaMessageClassesColumns.Event];
                    dataRow["Handling"] = alarmClass[TalaMessageClassesColumns.Handling];
                    dataRow["BackColor1"] = alarmClass[TalaMessageClassesColumns.BackColor1];
                    dataRow["BackColor2"] = alarmClass[TalaMessageClassesColumns.BackColor2];
                    dataRow["BackColor3"] = alarmClass[TalaMessageClassesColumns.BackColor3];
                    dataRow["BackColor4"] = alarmClass[TalaMessageClassesColumns.BackColor4];
                    dataRow["ForeColor1"] = alarmClass[TalaMessageClassesColumns.ForeColor1];
                    dataRow["ForeColor2"] = alarmClass[TalaMessageClassesColumns.ForeColor2];
                    dataRow["ForeColor3"] = alarmClass[TalaMessageClassesColumns.ForeColor3];
                    dataRow["ForeColor4"] = alarmClass[TalaMessageClassesColumns.ForeColor4];
                    dataRow["Icon1"] = alarmClass[TalaMessageClassesColumns.Icon1];
                    dataRow["Icon2"] = alarmClass[TalaMessageClassesColumns.Icon2];
                    dataRow["Icon3"] = alarmClass[TalaMessageClassesColumns.Icon3];
                    dataRow["Icon4"] = alarmClass[TalaMessageClassesColumns.Icon4];
                    dataRow["PlugInOptions"] = alarmClass[TalaMessageClassesColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = alarmClass[TalaMessageClassesColumns.PlugInSourceProjectID];

                    // The main text row is fetched with index -1 and its infos fill the text
                    // columns. The sign texts of the class then fill the sign columns.
                    var mainText = Global.GetSignTextRow( alarmSystemHelper.AlarmSystem.ProjectEngine, alarmClass, -1); 
                    Global.SetTextInfosToDataRow( alarmSystemHelper.AlarmSystem.ProjectEngine, mainText, dataRow);

                    Global.SetSignTextInfosToDataRow( alarmSystemHelper.AlarmSystem.ProjectEngine, alarmClass, dataRow);
                }
            }

            /// <summary>
            /// Writes the definition into the <see cref="TalaMessageClasses"/>.
            /// </summary>
            /// <param name="viewNode">The view node.</param>
            /// <param name="alarmClass">The alarm class row.</param>
            /// <param name="dataRowInfo">The data row information.</param>
            internal override void WriteInModelDefinition(Node viewNode, Row<TalaMessageClassesColumns> alarmClass, DataRowInfo dataRowInfo)
            {
                // All five linked text rows are fetched up front: index -1 for the main text and 1
                // to 4 for the state texts named with TextSign1 to TextSign4. Any of them may be
                // null and is then skipped.
                var textDefinition = Global.GetSignTextRow( alarmSystemHelper.AlarmSystem.ProjectEngine, alarmClass, -1);
                var activeTextDefinition = Global.GetSignTextRow( alarmSystemHelper.AlarmSystem.ProjectEngine, alarmClass, 1);
                var inactiveTextDefinition = Global.GetSignTextRow( alarmSystemHelper.AlarmSystem.ProjectEngine, alarmClass, 2);
                var activeAckTextDefinition = Global.GetSignTextRow( alarmSystemHelper.AlarmSystem.ProjectEngine, alarmClass, 3);
                var inactiveAckTextDefinition = Global.GetSignTextRow( alarmSystemHelper.AlarmSystem.ProjectEngine, alarmClass, 4);

                // Only a change of name renames the group and the state texts, and only then is
                // the cached enumeration dropped; changes to other fields keep the cache.
                if ((string)alarmClass[TalaMessageClassesColumns.Name] != (string)dataRowInfo.GetValue("Name", string.Empty))
                {
                    alarmClass[TalaMessageClassesColumns.Name] = dataRowInfo.GetValue("Name", string.Empty);

                    // Set group text.
                    var textGroup = textDefinition?.ParentRows.FirstOrDefault(x => x is Row<TidxGroupsColumns>) as Row<TidxGroupsColumns>;
                    if (textGroup != null)
                    {
                        textGroup[TidxGroupsColumns.Name] = alarmClass[TalaMessageClassesColumns.Name];
                    }

                    // Set text.
                    if (activeTextDefinition != null)
                    {
                        // Example: renaming a class to Valve writes Valve active here, then Valve
                        // inactive, Valve active acknowledge and Valve inactive acknowledge below.
                        activeTextDefinition[TidxTextsColumns.Name] = alarmClass[TalaMessageClassesColumns.Name] + tidxTexts_TextSign1;
                    }
                    if (inactiveTextDefinition != null)
                    {
                        inactiveTextDefinition[TidxTextsColumns.Name] = alarmClass[TalaMessageClassesColumns.Name] + tidxTexts_TextSign2;
                    }
                    if (activeAckTextDefinition != null)
                    {
                        activeAckTextDefinition[TidxTextsColumns.Name] = alarmClass[TalaMessageClassesColumns.Name] + tidxTexts_TextSign3;
                    }
                    if (inactiveAckTextDefinition != null)
                    {
                        inactiveAckTextDefinition[TidxTextsColumns.Name] = alarmClass[TalaMessageClassesColumns.Name] + tidxTexts_TextSign4;
                    }

                    SetAlarmClassesEnumurationDirty();
                }

                // Each value falls back to its editor column's default when the data row has none.
                // For example, a missing Print writes true and a missing BackColor2 writes
                // 0xffffff.
                alarmClass[TalaMessageClassesColumns.Comment] = dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.Acknowledge] = dataRowInfo.GetValue("Acknowledge", dataRowInfo.DataRow.Table.Columns["Acknowledge"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.Save] = dataRowInfo.GetValue("Save", dataRowInfo.DataRow.Table.Columns["Save"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.Print] = dataRowInfo.GetValue("Print", dataRowInfo.DataRow.Table.Columns["Print"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.SingleQuit] = dataRowInfo.GetValue("SingleQuit", dataRowInfo.DataRow.Table.Columns["SingleQuit"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.Event] = dataRowInfo.GetValue("Event", dataRowInfo.DataRow.Table.Columns["Event"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.Handling] = dataRowInfo.GetValue("Handling", dataRowInfo.DataRow.Table.Columns["Handling"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.BackColor1] = dataRowInfo.GetValue("BackColor1", dataRowInfo.DataRow.Table.Columns["BackColor1"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.BackColor2] = dataRowInfo.GetValue("BackColor2", dataRowInfo.DataRow.Table.Columns["BackColor2"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.BackColor3] = dataRowInfo.GetValue("BackColor3", dataRowInfo.DataRow.Table.Columns["BackColor3"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.BackColor4] = dataRowInfo.GetValue("BackColor4", dataRowInfo.DataRow.Table.Columns["BackColor4"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.ForeColor1] = dataRowInfo.GetValue("ForeColor1", dataRowInfo.DataRow.Table.Columns["ForeColor1"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.ForeColor2] = dataRowInfo.GetValue("ForeColor2", dataRowInfo.DataRow.Table.Columns["ForeColor2"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.ForeColor3] = dataRowInfo.GetValue("ForeColor3", dataRowInfo.DataRow.Table.Columns["ForeColor3"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.ForeColor4] = dataRowInfo.GetValue("ForeColor4", dataRowInfo.DataRow.Table.Columns["ForeColor4"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.Icon1] = dataRowInfo.GetValue("Icon1", dataRowInfo.DataRow.Table.Columns["Icon1"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.Icon2] = dataRowInfo.GetValue("Icon2", dataRowInfo.DataRow.Table.Columns["Icon2"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.Icon3] = dataRowInfo.GetValue("Icon3", dataRowInfo.DataRow.Table.Columns["Icon3"].DefaultValue);
                alarmClass[TalaMessageClassesColumns.Icon4] = dataRowInfo.GetValue("Icon4", dataRowInfo.DataRow.Table.Columns["Icon4"].DefaultValue);
                // Cast to int, so the PlugInOptions value must hold an int. The column default of
                // 0 keeps that true when the value is missing.
                alarmClass[TalaMessageClassesColumns.PlugInOptions] = (int)dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                // The source project ID is derived by the project engine from the whole data row
                // rather than read from the PlugInSourceProjectID column.
                alarmClass[TalaMessageClassesColumns.PlugInSourceProjectID] = alarmSystemHelper.AlarmSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);

                // The class's plug-in options are copied into each of the five text rows that
                // exist, so those texts carry the same flags as the class.
                if (textDefinition != null)
                {
                    textDefinition[TidxTextsColumns.PlugInOptions] = alarmClass[TalaMessageClassesColumns.PlugInOptions];
                }
                if (activeTextDefinition != null)
                {
                    activeTextDefinition[TidxTextsColumns.PlugInOptions] = alarmClass[TalaMessageClassesColumns.PlugInOptions];
                }
                if (inactiveTextDefinition != null)
                {
                    inactiveTextDefinition[TidxTextsColumns.PlugInOptions] = alarmClass[TalaMessageClassesColumns.PlugInOptions];
                }
                if (activeAckTextDefinition != null)
                {
                    activeAckTextDefinition[TidxTextsColumns.PlugInOptions] = alarmClass[TalaMessageClassesColumns.PlugInOptions];
                }
                if (inactiveAckTextDefinition != null)
                {
                    inactiveAckTextDefinition[TidxTextsColumns.PlugInOptions] = alarmClass[TalaMessageClassesColumns.PlugInOptions];
                }

                // Text and sign infos are written last, after all class columns are set.
                Global.SetTextInfosToDefinition( alarmSystemHelper.AlarmSystem.ProjectEngine, dataRowInfo, textDefinition);
                Global.SetSignTextInfosToDefinition( alarmSystemHelper.AlarmSystem.ProjectEngine, dataRowInfo, alarmClass);
            }

            /// <summary>
            /// Gets the alarm classes enumeration.
            /// </summary>
            /// <returns>EnumerationValueCollection.</returns>
            internal EnumerationValueCollection GetAlarmClassesEnumeration()
            {
                // Built once and reused until SetAlarmClassesEnumurationDirty clears it, so
                // callers get the same collection instance in between.
                if (alarmClassesEnumeration == null)
                {
                    alarmClassesEnumeration = new EnumerationValueCollection();
                    // Deleted rows are left out and the rest are sorted by Name. When the table is
                    // null, the collection stays empty and is still cached.
                    var definitions = talaMessageClassesAll?.Rows.ToList().Where(y => y.State != RowState.Deleted).OrderBy(x => x[TalaMessageClassesColumns.Name]);
                    if (definitions != null)
                    {
                        foreach (var alarm in definitions)
                        {
                            // Each entry keeps the row itself as its value and the class name as
                            // its text.
                            alarmClassesEnumeration.Add(new EnumerationValue(alarm, (string)alarm[TalaMessageClassesColumns.Name]));
                        }
                    }
                }
                return alarmClassesEnumeration;
            }

            /// <summary>
            /// Sets the alarm classes enumuration dirty.
            /// </summary>
            private void SetAlarmClassesEnumurationDirty()
            {
                // The next GetAlarmClassesEnumeration call rebuilds the list from the table.
                alarmClassesEnumeration = null;
            }

            /// <summary>
            /// Creates a new <see cref="TalaMessageClasses"/>.
            /// </summary>
            /// <param name="viewNode">The view node we use to obtain the <see cref="TalaMessageClasses"/> editor table.</param>
            /// <param name="dataRowInfo">The data row information we obtain information from the editor table.</param>
            /// <returns>Row{TalaMessageClassesColumns}.</returns>
            private Row<TalaMessageClassesColumns> CreateNewAlarmClass(Node viewNode, DataRowInfo dataRowInfo)
            {
                // The new row only gets PlugInOptions 0 and the name from dataRowInfo.Name here.
                // WriteInModelDefinition fills the other columns afterwards.
                var alarmClass = talaMessageClassesAll.NewRow();
                alarmClass[TalaMessageClassesColumns.PlugInOptions] = 0;
                alarmClass[TalaMessageClassesColumns.Name] = dataRowInfo.Name;
                // The row is added to the table before any relations are set on it.
                talaMessageClassesAll.AddRow(alarmClass, false);
                
                // there are no text definitions for the alarm class => create missing text definitions
                if (!(alarmClass.ParentRows.FirstOrDefault(r => r is Row<TidxTextsColumns>) is Row<TidxTextsColumns>))
                {
                    // Uses the parent group ID found at construction; the new class group is
                    // attached under this row.
                    var groupDefinition = tidxGroupsAll.FindRowByPrimaryValue(alarmClassesTextGroupParentID);

                    // 1. Create a new text group
                    var textGroup = tidxGroupsAll.NewRow();
                    tidxGroupsAll.AddRow(textGroup, false);
                    textGroup[TidxGroupsColumns.Name] = dataRowInfo.Name;
                    textGroup[TidxGroupsColumns.Type] = -10;
                    textGroup[TidxGroupsColumns.TRANSLATEFLAG] = 0;
                    // Links the class row to its new group, then links that group under the parent
                    // group.
                    alarmClass.Table.SetRelationShipToFirstMatch(alarmClass, textGroup);
                    tidxGroupsAll.SetRelationShipToFirstMatch(groupDefinition, textGroup);

                    // 2. Create the text row for AlarmClasses
                    var text = tidxTextsAll.NewRow();
                    Global.SetTextDefaultValues(text);
                    text[TidxTextsColumns.Name] = "Text";
                    tidxTextsAll.AddRow(text, false);
                    text.Table.SetRelationShip(text, alarmClass, TalaMessageClassesColumns.TextID);
                    tidxGroupsAll.SetRelationShipToFirstMatch(textGroup, text);

                    // 3. Create the text row for the status active
                    text = tidxTextsAll.NewRow();
                    Global.SetTextDefaultValues(text);
                    text[TidxTextsColumns.Name] = dataRowInfo.Name + tidxTexts_TextSign1;
                    tidxTextsAll.AddRow(text, false);
                    text.Table.SetRelationShip(text, alarmClass, TalaMessageClassesColumns.Sign1);
                    tidxGroupsAll.SetRelationShipToFirstMatch(textGroup, text);

                    // 4. Create the text row for the status inactive
                    text = tidxTextsAll.NewRow();
                    Global.SetTextDefaultValues(text);
                    text[TidxTextsColumns.Name] = dataRowInfo.Name + tidxTexts_TextSign2;
                    tidxTextsAll.AddRow(text, false);
                    text.Table.SetRelationShip(text, alarmClass, TalaMessageClassesColumns.Sign2);
                    tidxGroupsAll.SetRelationShipToFirstMatch(textGroup, text);

                    // 5. Create the text row for the status active acknowledge
                    text = tidxTextsAll.NewRow();
                    Global.SetTextDefaultValues(text);
                    text[TidxTextsColumns.Name] = dataRowInfo.Name + tidxTexts_TextSign3;
                    tidxTextsAll.AddRow(text, false);
                    text.Table.SetRelationShip(text, alarmClass, TalaMessageClassesColumns.Sign3);
                    tidxGroupsAll.SetRelationShipToFirstMatch(textGroup, text);

                    // 6. Create the text row for the status inactive acknowledge
                    text = tidxTextsAll.NewRow();
                    Global.SetTextDefaultValues(text);
                    text[TidxTextsColumns.Name] = dataRowInfo.Name + tidxTexts_TextSign4;
                    tidxTextsAll.AddRow(text, false);
                    text.Table.SetRelationShip(text, alarmClass, TalaMessageClassesColumns.Sign4);
                    tidxGroupsAll.SetRelationShipToFirstMatch(textGroup, text);
                }

                // The new class must appear in the enumeration, so the cache is dropped.
                SetAlarmClassesEnumurationDirty();

                // Stores the link, so that later GetDefinition calls on this data row return the
                // new class row.
                definitionDataRowInfoHelper.SetDefinition(dataRowInfo, alarmClass);

                return alarmClass;
            }

            /// <summary>
            /// Deletes the alarm classes in <see cref="TalaMessageClasses"/>.
            /// </summary>
            /// <param name="alarmClassesToDelete">The alarm classes we want to delete.</param>
            private void DeleteAlarmClasses(List<Row<TalaMessageClassesColumns>> alarmClassesToDelete)
            {
                foreach (var alarmClass in alarmClassesToDelete)
                {
                    // The cache is cleared inside the loop, so an empty list leaves it intact.
                    SetAlarmClassesEnumurationDirty();
                    // Waits for each asynchronous delete to finish before the next one starts and
                    // before the method returns.
                    talaMessageClassesAll.DeleteRowAsync(alarmClass).GetAwaiter().GetResult();
                }
            }

            /// <summary>
            /// Gets the alarm classes text group parent ID.
            /// </summary>
            /// <returns><see cref="int"/>.</returns>
            private int GetAlarmClassesTextGroupParentID()
            {
                // First looks for a top-level group, with ParentID 0, whose Type is -1.
                var findAlarmSystem = tidxGroupsAll.Rows.FirstOrDefault(x => (int)x[TidxGroupsColumns.Type] == -1 && (int)x[TidxGroupsColumns.ParentID] == 0);
                if (findAlarmSystem != null)
                {
                    // Then looks for a group with Type -10 directly under that group; the first
                    // match in row order is used.
                    var findAlarmClass = tidxGroupsAll.Rows.FirstOrDefault(x => (int)x[TidxGroupsColumns.Type] == -10 && (int)x[TidxGroupsColumns.ParentID] == (int)findAlarmSystem[TidxGroupsColumns.ID]);
                    if (findAlarmClass != null)
                    {
                        return (int)findAlarmClass[TidxGroupsColumns.ID];
                    }
                }

                // Returned when either group is missing.
                return -1;
            }

            #endregion // Internal Methods
        }
        #endregion // Private Classes
    }
}
