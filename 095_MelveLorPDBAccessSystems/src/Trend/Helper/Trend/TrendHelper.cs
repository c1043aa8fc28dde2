/*
 * Connects a trend archive shown in the project editor with the trend rows stored in the project
 * database, in both directions. When loading, the archive row behind a view node is resolved, each
 * trend row related to it becomes one DataRow of an EditorTable, and plug-in flags and plug-in
 * source projects are added afterwards. When saving, the edited table is compared against the
 * state accepted at load time: deleted rows are removed from the trend table first, added rows are
 * then created and linked to the archive, a text row and a group, and last every modified row is
 * written back column by column. TrendHelper only forwards calls, and the nested
 * ItemDefinitionHelper does all table work using four table references it fetches once when it is
 * built.
 */
using System.Data;
using System.Linq;
using System.Collections.Generic;

using RaldeRen;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;

using MelveLor.Development;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.Trend.Helper.Trend
{
    /// <summary>
    /// Entry point called with a view node. Reading goes through GetItemsForView and writing
    /// through SetItemsFromView, and both hand the table work to the nested ItemDefinitionHelper.
    /// </summary>
    internal class TrendHelper : ItemsHelper<TrendSystemHelper>
    {
        /// <summary>
        /// Kept with its concrete type so TrendSystem, ProjectEngine and ResTexts can be reached
        /// without casting the base class member.
        /// </summary>
        private readonly TrendSystemHelper trendSystemHelper;
        /// <summary>
        /// One instance per TrendHelper, so the table lookups made in its constructor happen once
        /// and are shared by every later get and set.
        /// </summary>
        private readonly ItemDefinitionHelper definitionHelper;

        public TrendHelper(TrendSystemHelper systemHelper) : base(systemHelper)
        {
            trendSystemHelper = systemHelper;
            // Built from the same system helper passed to the base class, so both helpers work on
            // the same project engine and tables.
            definitionHelper = new ItemDefinitionHelper(trendSystemHelper);
        }

        /// <summary>
        /// Returns the loaded table, or null when GetDefinitions yields none.
        /// </summary>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            EditorTable editorTable = definitionHelper.GetDefinitions(viewNode);
            if (editorTable != null)
            {
                // Tags the table with the node it was built for, so a later SetItemsFromView call
                // can be matched to its archive.
                editorTable.ParentNode = viewNode;
                // Accepting changes after loading marks every row read from the model as
                // unchanged. Later added, deleted and modified rows are judged against this
                // baseline, so without it the loaded rows would not start out unchanged.
                editorTable.AcceptChanges();
                // Closes the BeginInit opened in GetEditorTable, so the table stays in its
                // initialising state through both column setup and row loading.
                editorTable.EndInit();
                return editorTable;
            }
            return null;
        }

        /// <summary>
        /// Writes an edited table back into the model in a fixed order: plug-in flags first, then
        /// removals, additions and modifications, then a new baseline.
        /// </summary>
        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            // Runs before the table is wrapped in an EditorTableHelper, so any values this call
            // changes in the table are already in place when the differences are read.
            trendSystemHelper.TrendSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            // "Name" is the same column GetEditorTable registers for the add-row service.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            // Deletions are done first, so trend rows removed in the editor are gone from the
            // trend table before new ones are created under possibly the same name.
            definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            // Modifications run last and touch only rows the helper reports as modified. Rows just
            // added were already written in full by AddDefinitions.
            definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
            // Makes the saved state the new baseline, so a second save with no further edits finds
            // no added, deleted or modified rows.
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Maps between trend rows of the model (Row&lt;TchrTrendsColumns&gt;) and the DataRows of
        /// the editor table. It also creates and deletes trend rows and keeps their linked text
        /// rows in step.
        /// </summary>
        private class ItemDefinitionHelper : ItemDefinitionHelper<TrendSystemHelper, Row<TchrTrendsColumns>>
        {
            /// <summary>
            /// Put in front of a trend name to form the name of its text row. For example, a trend
            /// named "Temp1" gets a text row named "TrdTemp1", both when created and when renamed.
            /// </summary>
            private const string TextPrefix = "Trd";

            private readonly TrendSystemHelper trendSystemHelper;

            /// <summary>
            /// Fetched once in the constructor. GetDefinitions checks tchrArchivesAll for null,
            /// while the other three are used without a check.
            /// </summary>
            private readonly TchrArchives tchrArchivesAll;
            private readonly TchrTrends tchrTrendsAll;
            private readonly TidxGroups tidxGroupsAll;
            private readonly TidxTexts tidxTextsAll;

            /// <summary>
            /// Resolves the archive row that a view node stands for. It is used both when loading
            /// and when linking a new trend.
            /// </summary>
            private readonly DefinitionViewNodeHelper<Row<TchrArchivesColumns>> definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TchrArchivesColumns>>();
            /// <summary>
            /// Ties each editor DataRow to its trend row. NewDataRow and SetDefinition create the
            /// link, and GetDefinition follows it back for deleted and modified rows.
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TchrTrendsColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TchrTrendsColumns>>();

            public ItemDefinitionHelper(TrendSystemHelper systemHelper) : base(systemHelper)
            {
                trendSystemHelper = systemHelper;
                // All four tables come from the same table container of the project file, so rows
                // created here and their relationships live in one model.
                tchrArchivesAll = trendSystemHelper.TrendSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TchrArchives>();
                tchrTrendsAll = trendSystemHelper.TrendSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TchrTrends>();
                tidxGroupsAll = trendSystemHelper.TrendSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxGroups>();
                tidxTextsAll = trendSystemHelper.TrendSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxTexts>();
            }
            #region handle get => EditorTable

            /// <summary>
            /// Builds the column layout first, then adds one row for each trend related to the view
            /// node's archive, then the plug-in data. Without an archive table the result has
            /// columns but no trend rows.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode)
            {
                //get table-columns
                EditorTable editorTable = GetEditorTable(viewNode);
                if (editorTable != null && tchrArchivesAll != null)
                {
                    // The archive row for this view node, whose child rows hold its related
                    // trends.
                    Row<TchrArchivesColumns> tchrArchive = definitionViewNodeHelper.GetDefinition(viewNode);
                    // ChildRows pairs each relationship with a set of rows. FirstOrDefault on a
                    // KeyValuePair yields a default pair whose Value is null when no
                    // archive-to-trend relationship exists, which is why Value is checked next.
                    KeyValuePair<IRowRelationship, HashSet<Row>> trendsEntry = tchrArchive.ChildRows.FirstOrDefault(kvp => kvp.Key is TchrArchives.RelationshipTchrArchivesTchrTrends);

                    if (trendsEntry.Value != null)
                    {
                        // Walks a list copy of the child set, so changes made to the set while
                        // rows are being built cannot break the enumeration.
                        foreach (Row row in trendsEntry.Value.ToList())
                        {
                            // Each child row is cast to a trend row before a DataRow is made from
                            // it. CreateNewDataRow skips rows already marked as deleted.
                            CreateNewDataRow(viewNode, editorTable, row as Row<TchrTrendsColumns>);
                        }
                    }
                }
                // Plug-in flags and source projects are added after the trend rows, so they apply
                // to rows that are already in the table.
                trendSystemHelper.TrendSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, true);
                trendSystemHelper.TrendSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
                return editorTable;
            }

            #endregion

            #region handle EditorTableDifferences

            /// <summary>
            /// For each added editor row, a trend row is created and linked first, and then all its
            /// column values are written.
            /// </summary>
            internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo addedRow in editorTableHelper.AddedRows)
                {
                    // CreateNewTrend sets only Name and PlugInOptions and returns the linked row.
                    // WriteInModelDefinition then fills every other column, and its rename branch
                    // is skipped when dataRowInfo.Name equals the Name cell.
                    WriteInModelDefinition(viewNode, CreateNewTrend(viewNode, addedRow), addedRow);
                }
            }

            /// <summary>
            /// Collects every trend row to delete before deleting any, so the lookups through the
            /// DataRowInfo links finish before the trend table changes.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                List<Row<TchrTrendsColumns>> trendsToDelete = new List<Row<TchrTrendsColumns>>();

                foreach (DataRowInfo info in editorTableHelper.DeletedRows)
                {
                    // Follows the link made by NewDataRow or SetDefinition back from the deleted
                    // editor row to its trend row.
                    trendsToDelete.Add(definitionDataRowInfoHelper.GetDefinition(info));
                }

                DeleteTrend(trendsToDelete);
            }

            /// <summary>
            /// Writes each modified editor row back into the trend row it is linked to.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfoModified modifiedRow in editorTableHelper.ModifiedRows)
                {
                    // Every column is rewritten, not only those that changed, because
                    // WriteInModelDefinition copies the whole row.
                    WriteInModelDefinition(viewNode, definitionDataRowInfoHelper.GetDefinition(modifiedRow), modifiedRow);
                }
            }

            #endregion

            #region simple Tools

            /// <summary>
            /// Defines the full column set of the trend editor. The table is left inside BeginInit,
            /// and GetItemsForView ends it after rows are loaded.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();

                editorTable.BeginInit();

                // The configuration built below controls which of the columns added here are
                // visible and how they are edited.
                editorTable.Configuration = GetConfiguration(viewNode);
                // Rows can be inserted, changed and deleted, and actual values can be viewed.
                editorTable.Functions = EditFunctions.InsertColumn | EditFunctions.ModifyColumn | EditFunctions.DeleteColumn | EditFunctions.ViewActualValues;

                // Given as a string, so renaming or moving that type is not caught by the
                // compiler.
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.TrendDataRowObject";

                editorTable.Symbol = "TrendTrend";
                editorTable.Caption = trendSystemHelper.ResTexts.GetText("Trends.Caption");
                editorTable.CaptionItems = trendSystemHelper.ResTexts.GetText("Trend.Caption");
                // The add-row service uses the "Trend.New" text and the Name column, the same
                // column SetItemsFromView passes to EditorTableHelper.
                editorTable.CreateAddRowService(trendSystemHelper.ResTexts.GetText("Trend.New"), "Name");

                // Adds the columns the row-link helper needs before any trend data column.
                definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);

                // Name is the only column added with true as the third argument. Every data column
                // added here also has a matching line in WriteInDataRow and
                // WriteInModelDefinition, so all three lists must be changed together.
                editorTable.Columns.Add("Name", string.Empty, true);
                editorTable.Columns.Add("TrendVar", string.Empty, false);
                editorTable.Columns.Add("Comment", string.Empty, false);
                editorTable.Columns.Add("Unit", string.Empty, false);
                editorTable.Columns.Add("Maximum", string.Empty, false);
                editorTable.Columns.Add("Minimum", string.Empty, false);
                editorTable.Columns.Add("SurrogateMax", string.Empty, false);
                editorTable.Columns.Add("SurrogateMin", string.Empty, false);
                editorTable.Columns.Add("ErrorValue", string.Empty, false);
                editorTable.Columns.Add("Hysteresis", string.Empty, false);
                // Default 3 is the last of the four HysteresisMode values, 0 to 3, offered in
                // GetConfiguration.
                editorTable.Columns.Add("HysteresisMode", 3, false);
                editorTable.Columns.Add("Filter", 0, false);
                editorTable.Columns.Add("FilterDepth", 0, false);
                // The generic overloads give these columns a fixed type. WriteInModelDefinition
                // falls back to these defaults, so an empty VMax cell is saved as 0.
                editorTable.Columns.Add<double>("VMax", 0, false);
                editorTable.Columns.Add<double>("VMin", 0, false);
                editorTable.Columns.Add("VLineColor", 0, false);
                editorTable.Columns.Add("VLineWidth", 0, false);
                editorTable.Columns.Add("VDrawMode", 0, false);
                editorTable.Columns.Add("VMaxSamples", 0, false);
                editorTable.Columns.Add<double>("VUpper", 0, false);
                editorTable.Columns.Add<double>("VLower", 0, false);
                editorTable.Columns.Add<int>("VUpperColor", 0, false);
                editorTable.Columns.Add<int>("VLowerColor", 0, false);
                // Factor defaults to 1 and Offset to 0, so a new trend with neither value set is
                // saved with factor 1 and offset 0.
                editorTable.Columns.Add<double>("Factor", 1, false);
                editorTable.Columns.Add<double>("Offset", 0, false);
                editorTable.Columns.Add("VConfig", 0, false);
                editorTable.Columns.Add("VLineStyle", 0, false);
                editorTable.Columns.Add("VUnitID", 0, false);
                // PlugInOptions defaults to the int 0. WriteInModelDefinition casts this column to
                // int, so its values must stay boxed ints.
                editorTable.Columns.Add("PlugInOptions", 0, false);
                // Typed int and given no default value. Its model value is set through the project
                // engine rather than read from this cell.
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));

                // Text columns are added last, after all trend columns.
                Global.CreateEditortableTextColumns(trendSystemHelper.TrendSystem.ProjectEngine, editorTable);

                return editorTable;
            }

            /// <summary>
            /// Describes how each column appears in the editor. Hidden columns are listed first,
            /// then the visible ones in display order, each with a ResTexts key for its header.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(trendSystemHelper.ResTexts);

                // Hidden entries keep a column in the table without showing it. ParamNames also
                // gets a text key, while the others use only the column name.
                configurationDictionary.AddInvisibleConfigurationEntry("ParamNames", "Trend.Column.ParamNames");
                configurationDictionary.AddInvisibleConfigurationEntry("Factor");
                configurationDictionary.AddInvisibleConfigurationEntry("Offset");
                configurationDictionary.AddInvisibleConfigurationEntry("Unit");
                configurationDictionary.AddInvisibleConfigurationEntry("VConfig");
                configurationDictionary.AddInvisibleConfigurationEntry("VLineStyle");
                configurationDictionary.AddInvisibleConfigurationEntry("VMaxSamples");
                configurationDictionary.AddInvisibleConfigurationEntry("VUnitID");


                // Name is the first visible entry and the frozen column index is set to 1.
                ConfigurationEntry ce = configurationDictionary.AddVisibleConfigurationEntry("Name", FieldType.DdeConnection, "Trend.Column.Name");
                ce.FrozenColumnIndex = 1;

                // Rules for rejected input are chosen by database file type and by the system type
                // and node type of this view node, together with the column's clipboard name.
                ce.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.DataAccessLayerMdb,
                                                                  viewNode.SystemType,
                                                                  viewNode.NodeType,
                                                                  true,
                                                                  ce.ClipboardName);

                ce = configurationDictionary.AddVisibleConfigurationEntry("Comment", FieldType.DdeConnection, "Trend.Column.Comment");

                ce.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.DataAccessLayerMdb,
                                                                  viewNode.SystemType,
                                                                  viewNode.NodeType,
                                                                  true,
                                                                  ce.ClipboardName);

                // TrendVar is picked with an item selection dialog filtered by project type,
                // provider, system type and node type, and it also gets invalid-input rules.
                ce = configurationDictionary.AddVisibleConfigurationEntry("TrendVar", FieldType.ActiveItem, "Trend.Column.TrendVar");
                ce.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(trendSystemHelper.TrendSystem.ProjectEngine.ProjectInfo.ProjectType,
                                                                                   ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                   viewNode.SystemType,
                                                                                   viewNode.NodeType,
                                                                                   true,
                                                                                   ce.ClipboardName);

                ce.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.DataAccessLayerMdb,
                                                                  viewNode.SystemType,
                                                                  viewNode.NodeType,
                                                                  true,
                                                                  ce.ClipboardName);

                // Maximum, Minimum, SurrogateMax, SurrogateMin, ErrorValue and Hysteresis all set
                // ItemAliasCanBeDoubleValue to true, which TrendVar does not, and otherwise get
                // the same filter and input rules.
                ce = configurationDictionary.AddVisibleConfigurationEntry("Maximum", FieldType.ActiveItem, "Trend.Column.Maximum");
                ce.ItemAliasCanBeDoubleValue = true;
                ce.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(trendSystemHelper.TrendSystem.ProjectEngine.ProjectInfo.ProjectType,
                                                                                   ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                   viewNode.SystemType,
                                                                                   viewNode.NodeType,
                                                                                   true,
                                                                                   ce.ClipboardName);

                ce.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.DataAccessLayerMdb,
                                                                  viewNode.SystemType,
                                                                  viewNode.NodeType,
                                                                  true,
                                                                  ce.ClipboardName);

                ce = configurationDictionary.AddVisibleConfigurationEntry("Minimum", FieldType.ActiveItem, "Trend.Column.Minimum");
                ce.ItemAliasCanBeDoubleValue = true;
                ce.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(trendSystemHelper.TrendSystem.ProjectEngine.ProjectInfo.ProjectType,
                                                                                   ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                   viewNode.SystemType,
                                                                                   viewNode.NodeType,
                                                                                   true,
                                                                                   ce.ClipboardName);

                ce.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.DataAccessLayerMdb,
                                                                  viewNode.SystemType,
                                                                  viewNode.NodeType,
                                                                  true,
                                                                  ce.ClipboardName);

                ce = configurationDictionary.AddVisibleConfigurationEntry("SurrogateMax", FieldType.ActiveItem, "Trend.Column.SurrogateMax");
                ce.ItemAliasCanBeDoubleValue = true;
                ce.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(trendSystemHelper.TrendSystem.ProjectEngine.ProjectInfo.ProjectType,
                                                                                   ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                   viewNode.SystemType,
                                                                                   viewNode.NodeType,
                                                                                   true,
                                                                                   ce.ClipboardName);

                ce.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.DataAccessLayerMdb,
                                                                  viewNode.SystemType,
                                                                  viewNode.NodeType,
                                                                  true,
                                                                  ce.ClipboardName);

                ce = configurationDictionary.AddVisibleConfigurationEntry("SurrogateMin", FieldType.ActiveItem, "Trend.Column.SurrogateMin");
                ce.ItemAliasCanBeDoubleValue = true;
                ce.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(trendSystemHelper.TrendSystem.ProjectEngine.ProjectInfo.ProjectType,
                                                                                   ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                   viewNode.SystemType,
                                                                                   viewNode.NodeType,
                                                                                   true,
                                                                                   ce.ClipboardName);

                ce.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.DataAccessLayerMdb,
                                                                  viewNode.SystemType,
                                                                  viewNode.NodeType,
                                                                  true,
                                                                  ce.ClipboardName);

                ce = configurationDictionary.AddVisibleConfigurationEntry("ErrorValue", FieldType.ActiveItem, "Trend.Column.ErrorValue");
                ce.ItemAliasCanBeDoubleValue = true;
                ce.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(trendSystemHelper.TrendSystem.ProjectEngine.ProjectInfo.ProjectType,
                                                                                   ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                   viewNode.SystemType,
                                                                                   viewNode.NodeType,
                                                                                   true,
                                                                                   ce.ClipboardName);

                ce.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.DataAccessLayerMdb,
                                                                  viewNode.SystemType,
                                                                  viewNode.NodeType,
                                                                  true,
                                                                  ce.ClipboardName);

                ce = configurationDictionary.AddVisibleConfigurationEntry("Hysteresis", FieldType.ActiveItem, "Trend.Column.Hysteresis");
                ce.ItemAliasCanBeDoubleValue = true;
                ce.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(trendSystemHelper.TrendSystem.ProjectEngine.ProjectInfo.ProjectType,
                                                                                   ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb,
                                                                                   viewNode.SystemType,
                                                                                   viewNode.NodeType,
                                                                                   true,
                                                                                   ce.ClipboardName);

                ce.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.DataAccessLayerMdb,
                                                                  viewNode.SystemType,
                                                                  viewNode.NodeType,
                                                                  true,
                                                                  ce.ClipboardName);

                // Keys 0 to 3 each get the text "Trend.Column.HysteresisMode.EnumValue." followed
                // by the key. For example, key 2 uses "Trend.Column.HysteresisMode.EnumValue.2".
                ce = configurationDictionary.AddVisibleConfigurationEntry("HysteresisMode", FieldType.Enumeration, "Trend.Column.HysteresisMode");
                for (int i = 0; i < 4; i++)
                {
                    ce.EnumerationValues.Add(i, trendSystemHelper.ResTexts.GetText("Trend.Column.HysteresisMode.EnumValue." + i));
                }

                // Filter offers keys 0 to 4, five values, and its column default 0 is the first of
                // them.
                ce = configurationDictionary.AddVisibleConfigurationEntry("Filter", FieldType.Enumeration, "Trend.Column.Filter");
                for (int i = 0; i < 5; i++)
                {
                    ce.EnumerationValues.Add(i, trendSystemHelper.ResTexts.GetText("Trend.Column.Filter.EnumValue." + i));
                }
                // VDrawMode offers only keys 0 and 1.
                ce = configurationDictionary.AddVisibleConfigurationEntry("VDrawMode", FieldType.Enumeration, "Trend.Column.VDrawMode");
                for (int i = 0; i < 2; i++)
                {
                    ce.EnumerationValues.Add(i, trendSystemHelper.ResTexts.GetText("Trend.Column.VDrawMode.EnumValue." + i));
                }

                // The returned entries are discarded because these columns need no settings beyond
                // type and header text.
                _ = configurationDictionary.AddVisibleConfigurationEntry("FilterDepth", FieldType.Int, "Trend.Column.FilterDepth");
                _ = configurationDictionary.AddVisibleConfigurationEntry("VMax", FieldType.Double, "Trend.Column.VMax");
                _ = configurationDictionary.AddVisibleConfigurationEntry("VMin", FieldType.Double, "Trend.Column.VMin");
                _ = configurationDictionary.AddVisibleConfigurationEntry("VUpper", FieldType.Double, "Trend.Column.VUpper");
                _ = configurationDictionary.AddVisibleConfigurationEntry("VLower", FieldType.Double, "Trend.Column.VLower");
                // The three color columns use FieldType.Color. VUpperColor and VLowerColor are
                // typed int in GetEditorTable, and VLineColor has default 0.
                _ = configurationDictionary.AddVisibleConfigurationEntry("VLineColor", FieldType.Color, "Trend.Column.VLineColor");
                _ = configurationDictionary.AddVisibleConfigurationEntry("VLineWidth", FieldType.Int, "Trend.Column.VLineWidth");
                _ = configurationDictionary.AddVisibleConfigurationEntry("VUpperColor", FieldType.Color, "Trend.Column.VUpperColor");
                _ = configurationDictionary.AddVisibleConfigurationEntry("VLowerColor", FieldType.Color, "Trend.Column.VLowerColor");

                return configurationDictionary;
            }

            /// <summary>
            /// Trend rows already marked as deleted are left out, so they never show up in the
            /// editor.
            /// </summary>
            internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable, Row<TchrTrendsColumns> trend)
            {
                if (trend.State != RowState.Deleted)
                {
                    // NewDataRow creates the row and ties it to the trend, which lets
                    // RemoveDefinitions and ModifyDefinitions find the trend again later.
                    DataRow row = definitionDataRowInfoHelper.NewDataRow(editorTable, trend);
                    // Values are filled in before the row is added, so it enters the table already
                    // complete.
                    WriteInDataRow(viewNode, trend, row);
                    editorTable.Rows.Add(row);
                }
            }

            /// <summary>
            /// Copies each of the 30 trend columns into the DataRow cell of the same name, then the
            /// text data from the trend's parent text row. Nothing happens when either argument is
            /// null.
            /// </summary>
            internal override void WriteInDataRow(Node viewNode, Row<TchrTrendsColumns> trend, DataRow dataRow)
            {
                if (trend != null && dataRow != null)
                {
                    dataRow["Name"] = trend[TchrTrendsColumns.Name];
                    dataRow["TrendVar"] = trend[TchrTrendsColumns.TrendVar];
                    dataRow["Comment"] = trend[TchrTrendsColumns.Comment];
                    dataRow["ErrorValue"] = trend[TchrTrendsColumns.ErrorValue];
                    dataRow["Factor"] = trend[TchrTrendsColumns.Factor];
                    dataRow["Filter"] = trend[TchrTrendsColumns.Filter];
                    dataRow["FilterDepth"] = trend[TchrTrendsColumns.FilterDepth];
                    dataRow["Hysteresis"] = trend[TchrTrendsColumns.Hysteresis];
                    dataRow["HysteresisMode"] = trend[TchrTrendsColumns.HysteresisMode];
                    dataRow["Maximum"] = trend[TchrTrendsColumns.Maximum];
                    dataRow["Minimum"] = trend[TchrTrendsColumns.Minimum];
                    dataRow["SurrogateMax"] = trend[TchrTrendsColumns.SurrogateMax];
                    dataRow["SurrogateMin"] = trend[TchrTrendsColumns.SurrogateMin];
                    dataRow["Offset"] = trend[TchrTrendsColumns.Offset];
                    dataRow["Unit"] = trend[TchrTrendsColumns.Unit];
                    dataRow["VConfig"] = trend[TchrTrendsColumns.VConfig];
                    dataRow["VDrawMode"] = trend[TchrTrendsColumns.VDrawMode];
                    dataRow["VMaxSamples"] = trend[TchrTrendsColumns.VMaxSamples];
                    dataRow["VUnitID"] = trend[TchrTrendsColumns.VUnitID];
                    dataRow["VLower"] = trend[TchrTrendsColumns.VLower];
                    dataRow["VUpper"] = trend[TchrTrendsColumns.VUpper];
                    dataRow["VMax"] = trend[TchrTrendsColumns.VMax];
                    dataRow["VMin"] = trend[TchrTrendsColumns.VMin];
                    dataRow["VLineColor"] = trend[TchrTrendsColumns.VLineColor];
                    dataRow["VLineStyle"] = trend[TchrTrendsColumns.VLineStyle];
                    dataRow["VLineWidth"] = trend[TchrTrendsColumns.VLineWidth];
                    dataRow["VUpperColor"] = trend[TchrTrendsColumns.VUpperColor];
                    dataRow["VLowerColor"] = trend[TchrTrendsColumns.VLowerColor];
                    dataRow["PlugInOptions"] = trend[TchrTrendsColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = trend[TchrTrendsColumns.PlugInSourceProjectID];

                    // The text data comes from the trend's parent text row, the same row
                    // WriteInModelDefinition updates.
                    Global.SetTextInfosToDataRow(trendSystemHelper.TrendSystem.ProjectEngine, Global.GetText(trend.ParentRows), dataRow);
                }
            }
            #endregion

            #region WriteIn

            /// <summary>
            /// Copies an editor row back into a trend row and its parent text row. This is used
            /// both for new trends right after CreateNewTrend and for modified rows.
            /// </summary>
            internal override void WriteInModelDefinition(Node viewNode, Row<TchrTrendsColumns> trend, DataRowInfo dataRowInfo)
            {
                // The parent text row may be null. Each update to it below is done only when it
                // exists.
                Row<TidxTextsColumns> text = Global.GetText(trend.ParentRows);
                // Renaming happens only when the Name cell differs from the stored name. The text
                // row is renamed along with it, so a rename from "Temp1" to "Temp2" also sets the
                // text row name to "TrdTemp2".
                if ((string)trend[TchrTrendsColumns.Name] != (string)dataRowInfo.GetValue("Name", string.Empty))
                {
                    trend[TchrTrendsColumns.Name] = dataRowInfo.GetValue("Name", string.Empty);
                    if (text != null)
                    {
                        text[TidxTextsColumns.Name] = TextPrefix + trend[TchrTrendsColumns.Name]?.ToString();
                    }
                }

                // Each fallback is the DefaultValue of the edited table's own column. An empty
                // HysteresisMode cell is therefore saved as 3 and an empty Factor cell as 1,
                // matching GetEditorTable.
                trend[TchrTrendsColumns.TrendVar] = dataRowInfo.GetValue("TrendVar", dataRowInfo.DataRow.Table.Columns["TrendVar"].DefaultValue);
                trend[TchrTrendsColumns.Comment] = dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
                trend[TchrTrendsColumns.ErrorValue] = dataRowInfo.GetValue("ErrorValue", dataRowInfo.DataRow.Table.Columns["ErrorValue"].DefaultValue);
                trend[TchrTrendsColumns.Factor] = dataRowInfo.GetValue("Factor", dataRowInfo.DataRow.Table.Columns["Factor"].DefaultValue);
                trend[TchrTrendsColumns.Filter] = dataRowInfo.GetValue("Filter", dataRowInfo.DataRow.Table.Columns["Filter"].DefaultValue);
                trend[TchrTrendsColumns.FilterDepth] = dataRowInfo.GetValue("FilterDepth", dataRowInfo.DataRow.Table.Columns["FilterDepth"].DefaultValue);
                trend[TchrTrendsColumns.Hysteresis] = dataRowInfo.GetValue("Hysteresis", dataRowInfo.DataRow.Table.Columns["Hysteresis"].DefaultValue);
                trend[TchrTrendsColumns.HysteresisMode] = dataRowInfo.GetValue("HysteresisMode", dataRowInfo.DataRow.Table.Columns["HysteresisMode"].DefaultValue);
                trend[TchrTrendsColumns.Maximum] = dataRowInfo.GetValue("Maximum", dataRowInfo.DataRow.Table.Columns["Maximum"].DefaultValue);
                trend[TchrTrendsColumns.Minimum] = dataRowInfo.GetValue("Minimum", dataRowInfo.DataRow.Table.Columns["Minimum"].DefaultValue);
                trend[TchrTrendsColumns.SurrogateMax] = dataRowInfo.GetValue("SurrogateMax", dataRowInfo.DataRow.Table.Columns["SurrogateMax"].DefaultValue);
                trend[TchrTrendsColumns.SurrogateMin] = dataRowInfo.GetValue("SurrogateMin", dataRowInfo.DataRow.Table.Columns["SurrogateMin"].DefaultValue);
                trend[TchrTrendsColumns.Offset] = dataRowInfo.GetValue("Offset", dataRowInfo.DataRow.Table.Columns["Offset"].DefaultValue);
                trend[TchrTrendsColumns.Unit] = dataRowInfo.GetValue("Unit", dataRowInfo.DataRow.Table.Columns["Unit"].DefaultValue);
                trend[TchrTrendsColumns.VConfig] = dataRowInfo.GetValue("VConfig", dataRowInfo.DataRow.Table.Columns["VConfig"].DefaultValue);
                trend[TchrTrendsColumns.VDrawMode] = dataRowInfo.GetValue("VDrawMode", dataRowInfo.DataRow.Table.Columns["VDrawMode"].DefaultValue);
                trend[TchrTrendsColumns.VMaxSamples] = dataRowInfo.GetValue("VMaxSamples", dataRowInfo.DataRow.Table.Columns["VMaxSamples"].DefaultValue);
                trend[TchrTrendsColumns.VUnitID] = dataRowInfo.GetValue("VUnitID", dataRowInfo.DataRow.Table.Columns["VUnitID"].DefaultValue);
                trend[TchrTrendsColumns.VLower] = dataRowInfo.GetValue("VLower", dataRowInfo.DataRow.Table.Columns["VLower"].DefaultValue);
                trend[TchrTrendsColumns.VUpper] = dataRowInfo.GetValue("VUpper", dataRowInfo.DataRow.Table.Columns["VUpper"].DefaultValue);
                trend[TchrTrendsColumns.VMax] = dataRowInfo.GetValue("VMax", dataRowInfo.DataRow.Table.Columns["VMax"].DefaultValue);
                trend[TchrTrendsColumns.VMin] = dataRowInfo.GetValue("VMin", dataRowInfo.DataRow.Table.Columns["VMin"].DefaultValue);
                trend[TchrTrendsColumns.VLineColor] = dataRowInfo.GetValue("VLineColor", dataRowInfo.DataRow.Table.Columns["VLineColor"].DefaultValue);
                trend[TchrTrendsColumns.VLineStyle] = dataRowInfo.GetValue("VLineStyle", dataRowInfo.DataRow.Table.Columns["VLineStyle"].DefaultValue);
                trend[TchrTrendsColumns.VLineWidth] = dataRowInfo.GetValue("VLineWidth", dataRowInfo.DataRow.Table.Columns["VLineWidth"].DefaultValue);
                trend[TchrTrendsColumns.VUpperColor] = dataRowInfo.GetValue("VUpperColor", dataRowInfo.DataRow.Table.Columns["VUpperColor"].DefaultValue);
                trend[TchrTrendsColumns.VLowerColor] = dataRowInfo.GetValue("VLowerColor", dataRowInfo.DataRow.Table.Columns["VLowerColor"].DefaultValue);
                // The explicit cast needs a boxed int. The column default 0 from GetEditorTable
                // meets this.
                trend[TchrTrendsColumns.PlugInOptions] = (int)dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                if (text != null)
                {
                    // The text row keeps the same PlugInOptions value as its trend.
                    text[TidxTextsColumns.PlugInOptions] = trend[TchrTrendsColumns.PlugInOptions];
                }

                // Taken from the project engine's plug-in source project data for this row, not
                // copied directly from the PlugInSourceProjectID cell.
                trend[TchrTrendsColumns.PlugInSourceProjectID] = trendSystemHelper.TrendSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
                // Text data is written last, into the text row found at the start, which may
                // already carry the new name.
                Global.SetTextInfosToDefinition(trendSystemHelper.TrendSystem.ProjectEngine, dataRowInfo, text);
            }

            #endregion

            #region Insert, Delete
            /// <summary>
            /// Adds a trend row to the trend table, links it to the archive of the view node, and
            /// gives it a text row in one of the archive's groups if it has none. The new row is
            /// then tied to the editor row.
            /// </summary>
            private Row<TchrTrendsColumns> CreateNewTrend(Node viewNode, DataRowInfo dataRowInfo)
            {
                Row<TchrTrendsColumns> newTchrTrendsRow = tchrTrendsAll.NewRow();
                // A new trend starts with no plug-in options set. WriteInModelDefinition then
                // overwrites this with the cell value.
                newTchrTrendsRow[TchrTrendsColumns.PlugInOptions] = 0;
                newTchrTrendsRow[TchrTrendsColumns.Name] = dataRowInfo.Name;
                // The row is added to the table before any relationship is set, so the
                // relationship calls below work on a row the table already holds.
                tchrTrendsAll.AddRow(newTchrTrendsRow);

                //reset model definition (TchrArchive => TchrTrend)
                Row<TchrArchivesColumns> tchrArchive = definitionViewNodeHelper.GetDefinition(viewNode);
                // Links the new trend to the archive resolved from the view node, the same
                // relationship GetDefinitions follows when loading.
                tchrArchive.Table.SetRelationShipToFirstMatch(tchrArchive, newTchrTrendsRow);

                // A text row is created only when none of the new trend's parent rows is a text
                // row.
                if (!(newTchrTrendsRow.ParentRows.FirstOrDefault(r => r is Row<TidxTextsColumns>) is Row<TidxTextsColumns>))
                {
                    Row<TidxTextsColumns> newTidxTextsRow = tidxTextsAll.NewRow();
                    // Defaults are applied first, then the name is set. For example, a trend named
                    // "Temp1" gets a text row named "TrdTemp1".
                    Global.SetTextDefaultValues(newTidxTextsRow);
                    newTidxTextsRow[TidxTextsColumns.Name] = TextPrefix + dataRowInfo.Name;
                    tidxTextsAll.AddRow(newTidxTextsRow);
                    // Links the text row and the trend, which makes the text row a parent the text
                    // lookups in WriteInDataRow and WriteInModelDefinition can find.
                    newTidxTextsRow.Table.SetRelationShipToFirstMatch(newTidxTextsRow, newTchrTrendsRow);

                    // Uses the first group row related to the archive through the archive-to-group
                    // relationship, and links the new text row to that group.
                    Row<TidxGroupsColumns> tidxGroupsRow = (Row<TidxGroupsColumns>)tchrArchive.ChildRows.FirstOrDefault(kvp => kvp.Key is TchrArchives.RelationshipTchrArchivesTidxGroupsColumns).Value.First();
                    tidxGroupsAll.SetRelationShipToFirstMatch(tidxGroupsRow, newTidxTextsRow);
                }

                // Ties the editor row to the new trend, so later lookups through GetDefinition on
                // this row reach it.
                definitionDataRowInfoHelper.SetDefinition(dataRowInfo, newTchrTrendsRow);

                // Returned so AddDefinitions can pass it straight to WriteInModelDefinition.
                return newTchrTrendsRow;
            }

            /// <summary>
            /// Deletes the collected trend rows one at a time, in list order.
            /// </summary>
            private void DeleteTrend(List<Row<TchrTrendsColumns>> trendsToDelete)
            {
                foreach (Row<TchrTrendsColumns> row in trendsToDelete)
                {
                    // Waits for each delete to complete before starting the next, so the method
                    // returns only after every listed row has been deleted.
                    tchrTrendsAll.DeleteRowAsync(row).GetAwaiter().GetResult();
                }
            }
            #endregion
        }
    }
}
