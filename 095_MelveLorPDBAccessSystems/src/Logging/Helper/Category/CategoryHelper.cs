/*
 * Keeps the logging system's categories in step across three places: the TlogCategories table with
 * its linked TidxGroups and TidxTexts rows, the node tree under the logging system root, and the
 * EditorTable grids the property pages edit. The outer CategoryHelper overrides the GroupsHelper
 * entry points and hands each request to the nested GroupDefinitionHelper. That helper reads rows
 * into editor tables, writes edited rows back, and adds, renames or removes the matching nodes.
 * Editor tables come from GetEditorTable in an open BeginInit state, get filled, and are closed
 * with AcceptChanges and EndInit before the view gets them. On save, EditorTableHelper sorts the
 * view's rows, which are applied as deletions, then additions, then modifications; categories with
 * a CatID below 1000 are shown as system categories, and new ones get IDs above 1000.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.PDB.Collections;
using _CategoryRow = RaldeRen.DataAccessLayerMdb.Data.Row<RaldeRen.DataAccessLayerMdb.Data.TlogCategoriesColumns>;
using _CategoryColumns = RaldeRen.DataAccessLayerMdb.Data.TlogCategoriesColumns;
using _TidxGroupsRow = RaldeRen.DataAccessLayerMdb.Data.Row<RaldeRen.DataAccessLayerMdb.Data.TidxGroupsColumns>;
using _TidxGroupsColumns = RaldeRen.DataAccessLayerMdb.Data.TidxGroupsColumns;
using _TidxTextsRow = RaldeRen.DataAccessLayerMdb.Data.Row<RaldeRen.DataAccessLayerMdb.Data.TidxTextsColumns>;
using _TidxTextsColumns = RaldeRen.DataAccessLayerMdb.Data.TidxTextsColumns;

namespace MelveLor.PDB.Access.Systems.Logging.Helper.Category
{
#pragma warning disable 1591
    /// <summary>
    /// Holds the one GroupDefinitionHelper it creates and forwards each override to it, adding the
    /// table-finishing steps the view needs.
    /// </summary>
    internal class CategoryHelper : GroupsHelper<LoggingSystemHelper>
    {
        private readonly LoggingSystemHelper           loggingSystemHelper;
		private readonly GroupDefinitionHelper         definitionHelper;

        /// <summary>
        /// The nested helper is built here, so its table lookups and its search for the text-group
        /// parent run once per CategoryHelper.
        /// </summary>
        public CategoryHelper(LoggingSystemHelper systemHelper) : base(systemHelper)
        {
			loggingSystemHelper    = systemHelper;
			definitionHelper       = new GroupDefinitionHelper(loggingSystemHelper);
		}

		/// <summary>
		/// Builds one node per existing category row under the given parent, without raising
		/// node-added events.
		/// </summary>
		internal override void Initialize(Node viewNodeParent)
		{
			definitionHelper.Initialize(viewNodeParent);
		}

        /// <summary>
        /// Adds one category with a generated default name and returns its node; passing false
        /// means no node-added event is raised here.
        /// </summary>
        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
			return definitionHelper.AddDefinition(viewNodeParent, false);
		}

        /// <summary>
        /// Deletes the node's category row and node without raising the before-delete event;
        /// returns false when the node carries no category row.
        /// </summary>
        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
			return definitionHelper.RemoveDefinition(viewNodeDelete, false);
		}

        /// <summary>
        /// Returns null when the node has no category row; otherwise returns a one-row table for
        /// that category.
        /// </summary>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
			EditorTable editorTable = definitionHelper.GetDefinition(viewNode);
			if (editorTable != null)
			{
				editorTable.ParentNode = viewNode;
				// AcceptChanges marks the freshly loaded row as unchanged, so a later
				// EditorTableHelper reports only the user's edits; EndInit closes the BeginInit
				// opened in GetEditorTable.
				editorTable.AcceptChanges();
				editorTable.EndInit();
				return editorTable;
			}
			return null;
		}

        /// <summary>
        /// Saves a category edited in its own view; only the first modified row is applied, and the
        /// parent node is fetched from FlatNodes because ModifyDefinition searches for the node
        /// below that parent.
        /// </summary>
        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
			// Plug-in flags from the view go into the table before EditorTableHelper sorts its
			// rows into added, modified and deleted.
			loggingSystemHelper.LoggingSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
			EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
			definitionHelper.ModifyDefinition(loggingSystemHelper.LoggingSystem.SystemRoot.FlatNodes[viewNode.ParentKey], editorTableHelper.ModifiedRows[0]);
			editorTable.AcceptChanges();
		}

        /// <summary>
        /// Same finishing steps as GetParameterForView, but for the table that lists every category
        /// row not marked deleted.
        /// </summary>
        internal override EditorTable GetGroupsForView(Node viewNode)
        {
			EditorTable editorTable = definitionHelper.GetDefinitions(viewNode);
			if (editorTable != null)
			{
				editorTable.ParentNode = viewNode;
				editorTable.AcceptChanges();
				editorTable.EndInit();
				return editorTable;
			}
			return null;
		}

        /// <summary>
        /// Applies the whole category grid. Deleted rows are removed with their nodes, added rows
        /// get new category, group and text rows plus nodes, and modified rows are written back,
        /// with node events raised at each step.
        /// </summary>
        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
			loggingSystemHelper.LoggingSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
			EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
			definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
			definitionHelper.AddDefinitions(viewNode, editorTableHelper);
			definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
			// Resets the table's change tracking, so a later save of the same table does not apply
			// these rows again.
			editorTable.AcceptChanges();
        }

        /// <summary>
        /// Does the row and node work for CategoryHelper and keeps each category row, its
        /// TidxGroups row and its TidxTexts row consistent in name and plug-in options.
        /// </summary>
        private class GroupDefinitionHelper : GroupDefinitionHelper<LoggingSystemHelper, _CategoryRow>
        {
            /// <summary>
            /// Prefixed to the category name to form the name of its TidxTexts row, e.g. category
            /// "Alarms" gives "CatAlarms"; WriteInObject keeps this name in sync on rename.
            /// </summary>
            const string                                      TextGroupPrefix = "Cat";
            private readonly LoggingSystemHelper              loggingSystemHelper;
            private readonly TlogCategories                   tlogCategories;
            private readonly TidxGroups                       tidxGroupsAll;
            private readonly TidxTexts                        tidxTextsAll;
            private readonly string                           definitionDefaultPrefix;
            /// <summary>
            /// ID of the TidxGroups row under which new categories' group rows are linked, or -1
            /// when no such row exists. It is set once in the constructor and never refreshed.
            /// </summary>
            private readonly int                              categoriesGroupsTidxGroupParentID = -1;
            /// <summary>
            /// definitionViewNodeHelper resolves nodes to category rows and editor rows to nodes;
            /// definitionDataRowInfoHelper creates editor rows and ties them to category rows.
            /// </summary>
            private readonly DefinitionViewNodeHelper<_CategoryRow>                  definitionViewNodeHelper          = new DefinitionViewNodeHelper<_CategoryRow>();
            private readonly DefinitionDataRowInfoHelper<_CategoryRow>               definitionDataRowInfoHelper       = new DefinitionDataRowInfoHelper<_CategoryRow>();

            /// <summary>
            /// Category names remembered by MemorySystemCategorie while QuadatoFlag is off.
            /// </summary>
            private List<string> ListOfCategorieSystemNames = new List<string>();

            /// <summary>
            /// Event names remembered per category name by MemorySystemEvent; only names already in
            /// ListOfCategorieSystemNames get entries.
            /// </summary>
            private Dictionary<string, List<string>> ListOfEventSystemNames = new Dictionary<string, List<string>>();


            public GroupDefinitionHelper(LoggingSystemHelper systemHelper) : base(systemHelper)
            {
                loggingSystemHelper      = systemHelper;
                tlogCategories           = loggingSystemHelper.LoggingSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TlogCategories>();
                tidxGroupsAll            = loggingSystemHelper.LoggingSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxGroups>();
                tidxTextsAll             = loggingSystemHelper.LoggingSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxTexts>();
                // Must follow the assignment of tidxGroupsAll, because the parent search reads
                // that table.
                categoriesGroupsTidxGroupParentID = GetCategoriesGroupsTextGroupParentID();
                // Same resource text as the add-row service in GetEditorTable, so generated names
                // and grid-added names share a prefix.
                definitionDefaultPrefix  = loggingSystemHelper.ResTexts.GetText("Category.New");
            }

            /// <summary>
            /// One node per row in TlogCategories, with no node-added events.
            /// </summary>
            internal override void Initialize(Node viewNode)
            {
                foreach (_CategoryRow categoryRow in tlogCategories.Rows)
                    AddViewNode(viewNode, categoryRow, false);
            }

			/// <summary>
			/// Loads every category into a fresh editor table, then appends plug-in flags and
			/// plug-in source project data; CreateNewDataRow skips rows in Deleted state.
			/// </summary>
			internal override EditorTable GetDefinitions(Node viewNode)
			{
				EditorTable editorTable = GetEditorTable(viewNode);
				foreach (_CategoryRow categoryRow in tlogCategories.Rows)
					 CreateNewDataRow(editorTable, categoryRow);
				loggingSystemHelper.LoggingSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable);
				loggingSystemHelper.LoggingSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
				return editorTable;
			}

		    /// <summary>
		    /// Fills a table with just the category linked to the node; the table stays null when
		    /// the node has no category row.
		    /// </summary>
		    internal override EditorTable GetDefinition(Node viewNode)
		    {
			    EditorTable editorTable = null;
			    _CategoryRow categoryRow = definitionViewNodeHelper.GetDefinition(viewNode);
			    if (categoryRow != null)
			    {
				    editorTable = GetEditorTable(viewNode);
				    CreateNewDataRow(editorTable, categoryRow);
			    }
			    loggingSystemHelper.LoggingSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable);
			    loggingSystemHelper.LoggingSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
			    return editorTable;
		    }

            /// <summary>
            /// For each row the user added, creates the category, group and text rows, copies the
            /// edited values in, and adds a node with a node-added event.
            /// </summary>
            internal override void AddDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo addedRow in editorTableHelper.AddedRows)
                {
                    // CreateNewCategory must run before WriteInObject, because WriteInObject finds
                    // the text and group rows through the relationships CreateNewCategory sets.
                    _CategoryRow    categoryRow = CreateNewCategory(addedRow.DataRow, addedRow.Name);
						      WriteInObject(categoryRow, addedRow, null);
                    AddViewNode(viewNodeParent, categoryRow, true);
                }
            }

            /// <summary>
            /// Creates a category as if it were typed into a grid. A temporary editor table gets a
            /// row with a unique default name, EditorTableHelper sees it as the only added row, and
            /// WriteInObject copies that row's values onto the new category, defaults included. The
            /// table is disposed afterwards, and the returned node keeps the category row.
            /// </summary>
            internal override Node AddDefinition(Node viewNodeParent, bool withEvent)
            {
                using (EditorTable editorTable = GetEditorTable(viewNodeParent))
                {
                    if (editorTable != null)
                    {
                        // The name is made unique against the category table, ignoring case.
                        string name = GetObjectDefaultName(viewNodeParent, definitionDefaultPrefix);
                        _CategoryRow category = CreateNewCategory(definitionDataRowInfoHelper.AddNewDataRow(editorTable, "Name", name), name);
                        EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
                        WriteInObject(category, editorTableHelper.AddedRows[0], string.Empty);
                        return AddViewNode(viewNodeParent, category, withEvent);
                    }
                }
                return null;
            }

            /// <summary>
            /// Maps each deleted editor row to its category row and to its node below the parent,
            /// then deletes each one with events.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                Dictionary<_CategoryRow, Node> deleteList = definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.DeletedRows);
                foreach (_CategoryRow categoryRow in deleteList.Keys)
                    RemoveCategory(deleteList[categoryRow], categoryRow, true);
            }

            /// <summary>
            /// Returns false only when the node has no category row, since RemoveCategory itself
            /// returns true.
            /// </summary>
            internal override bool RemoveDefinition(Node viewNodeDelete, bool withEvent)
            {
                _CategoryRow category = definitionViewNodeHelper.GetDefinition(viewNodeDelete);
                return (category != null) && RemoveCategory(viewNodeDelete, category, withEvent);
            }

            /// <summary>
            /// Writes back every modified editor row. A row whose category has no node below the
            /// parent is still written to the tables; only the node update is skipped.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                // ConvertAll only turns the list of DataRowInfoModified into a list of DataRowInfo
                // for the lookup.
                Dictionary<_CategoryRow, Node> modifyList = definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.ModifiedRows.ConvertAll<DataRowInfo>(x => x));

                foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    // The editor row's ModelDefinition column holds the category row it edits; a
                    // null row info gives a null category, and that row is then skipped.
                    _CategoryRow archive = (_CategoryRow)dataRowInfoModified?.DataRow["ModelDefinition"];
                    ModifyDefinition(dataRowInfoModified, archive, (archive != null && modifyList.ContainsKey(archive)) ? modifyList[archive] : null);
                }
            }


			/// <summary>
			/// Single-row variant: the node is found below the given parent instead of through a
			/// prebuilt map.
			/// </summary>
			internal override void ModifyDefinition(Node viewNodeParent, DataRowInfoModified dataRowInfoModified)
			{
				_CategoryRow category = (_CategoryRow)dataRowInfoModified?.DataRow["ModelDefinition"];
				ModifyDefinition(dataRowInfoModified, category, definitionViewNodeHelper.FindViewNode(viewNodeParent, category));
			}

            /// <summary>
            /// Builds an empty, configured table in BeginInit state; the view-facing callers in
            /// CategoryHelper call EndInit after filling it. Its column names are the ones
            /// WriteInDataRow and WriteInObject use.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.CategoryNode";
                editorTable.Caption = loggingSystemHelper.ResTexts.GetText("Categories.Caption");
                editorTable.CaptionItems = loggingSystemHelper.ResTexts.GetText("Category.Caption");
                editorTable.CreateAddRowService(loggingSystemHelper.ResTexts.GetText("Category.New"), "Name");
                editorTable.Functions = EditFunctions.Down | EditFunctions.Mass | EditFunctions.Sort | EditFunctions.Undo;
                editorTable.Symbol = "LoggingCategory";
                definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);
                // CatID auto-increments only inside the editor table; the category rows of new
                // categories get their IDs from GetNewCatID.
                editorTable.Columns.Add("CatID", typeof(int)).AutoIncrement = true;
                // Name is unique within the editor table, and the defaults on Comment, Enabled and
                // PlugInOptions are what WriteInObject falls back to when a row lacks a value.
                editorTable.Columns.Add("Name", string.Empty, true).Unique = true;
                editorTable.Columns.Add("Comment", string.Empty);
                editorTable.Columns.Add("Enabled", true);
                editorTable.Columns.Add("PlugInOptions", 0);
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));

                Global.CreateEditortableTextColumns(loggingSystemHelper.LoggingSystem.ProjectEngine, editorTable);
                return editorTable;
            }

            /// <param name="viewNode">Node to configure.</param>
            /// <returns>ConfigurationEntry collection.</returns>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                // CatID and ParamNames stay hidden; Name and Comment are visible text fields that
                // reject the File set of invalid inputs, Name sits in frozen column index 1, and
                // Enabled shows as a check box.
                ConfigurationDictionary configuration = new ConfigurationDictionary(loggingSystemHelper.ResTexts);
                configuration.AddInvisibleConfigurationEntry("CatID");
                configuration.AddInvisibleConfigurationEntry("ParamNames", "Category.Parameter.ParamNames");

                ConfigurationEntry configurationEntry   = configuration.AddVisibleConfigurationEntry("Name", FieldType.StringWithDefault, "Category.Parameter.Name");
                configurationEntry.FrozenColumnIndex    = 1;
                configurationEntry.InvalidInputs        = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.File, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);

                configurationEntry = configuration.AddVisibleConfigurationEntry("Comment", FieldType.StringWithDefault, "Category.Parameter.Comment");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.File, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);

                configuration.AddVisibleConfigurationEntry("Enabled", FieldType.Check, "Category.Parameter.Enabled");

                return configuration;
            }

            /// <summary>
            /// Builds the node, attaches it to the system root, and raises the node-added event
            /// only when withEvent is true; Initialize and AddDefinition called from CategoryHelper
            /// pass false, while AddDefinitions passes true.
            /// </summary>
            override internal Node AddViewNode(Node viewNodeParent, _CategoryRow categoryRow, bool withEvent)
            {
                Node newNode = CreateNewViewNode(viewNodeParent, categoryRow);
                loggingSystemHelper.LoggingSystem.SystemRoot.AddSubNode(newNode);
                if (withEvent) 
                    loggingSystemHelper.LoggingSystem.OnAfterNodeAdded(new NodeEventArgs(newNode.SystemType, newNode.Key));
                return newNode;
            }

			/// <summary>
			/// Turns a category row into a tree node keyed "Category" plus its CatID. For example,
			/// CatID 5 gives key "Category5", symbol LoggingCategorySystem, OrderNum -100 and only
			/// Goto, while CatID 1003 gives "Category1003", symbol LoggingCategory, OrderNum 0, and
			/// Delete plus Rename.
			/// </summary>
			internal override Node CreateNewViewNode(Node viewNodeParent, _CategoryRow category)
            {
                object categoryID       =        category[_CategoryColumns.CatID];
                string categoryName     = category[_CategoryColumns.Name].ToString();
                // A null or DBNull PlugInOptions counts as 0.
                int    pluInOptions     = (category[_CategoryColumns.PlugInOptions] == null || category[_CategoryColumns.PlugInOptions] == DBNull.Value ? 0 : (int)category[_CategoryColumns.PlugInOptions]);
                bool   categorySystem   = (int)categoryID < 1000;
                string symbol           = categorySystem ? "LoggingCategorySystem" : "LoggingCategory";

                // The functions passed here are replaced right below by the system set or the user
                // set.
                Node newNode            = CreateNewCategory(categoryName, "Category" + categoryID, symbol, EditFunctions.Down | EditFunctions.Mass | EditFunctions.Sort | EditFunctions.Undo);
                newNode.OrderNum        = categorySystem ? -100 : 0;
                newNode.Functions       = categorySystem ? EditFunctions.Goto : (EditFunctions.Delete | EditFunctions.Rename);
                // The node carries its category row under ModelDefinition, along with the name and
                // the ID.
                newNode.DBParameters.Add("ModelDefinition", new DBParameter(category));
                newNode.DBParameters.Add("Name", new DBParameter(categoryName));
                newNode.DBParameters.Add("CatID", new DBParameter((int)categoryID));

                loggingSystemHelper.LoggingSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(newNode, pluInOptions);
                return newNode;
            }

            /// <summary>
            /// Rows in Deleted state are left out, so removed categories do not show up in the
            /// grid.
            /// </summary>
            internal override void CreateNewDataRow(EditorTable editorTable, _CategoryRow categoryRow)
            {
                if (categoryRow.State != RowState.Deleted)
                {
                    DataRow dataRow    = definitionDataRowInfoHelper.NewDataRow(editorTable, categoryRow);
                    WriteInDataRow(categoryRow, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }

			/// <summary>
			/// Copies the category columns into the editor row; the text infos come from the
			/// category's TidxTexts parent row.
			/// </summary>
			internal override void WriteInDataRow(_CategoryRow category, DataRow dataRow)
            {
                dataRow                  ["CatID"] = category[_CategoryColumns.CatID];
                dataRow                  ["Name" ] = category[_CategoryColumns.Name ];
                dataRow                  ["Enabled"  ] = category[_CategoryColumns.Enabled];
                dataRow                  ["Comment"  ] = category[_CategoryColumns.Comment];
                dataRow                  ["PlugInOptions"] = category[_CategoryColumns.PlugInOptions];
                dataRow                  ["PlugInSourceProjectID"] = category[_CategoryColumns.PlugInSourceProjectID];
                Global.SetTextInfosToDataRow(loggingSystemHelper.LoggingSystem.ProjectEngine, Global.GetText(category.ParentRows), dataRow);
            }

			/// <summary>
			/// Copies an edited row back into the category. A name change goes to the TidxTexts row
			/// as "Cat" plus the name and to the linked TidxGroups row as the plain name, and
			/// PlugInOptions is copied to that group row too. Missing Enabled, Comment and
			/// PlugInOptions values fall back to the editor table's column defaults.
			/// </summary>
			internal override void WriteInObject(_CategoryRow category, DataRowInfo dataRowInfo, object dummyName)
            {
                _TidxTextsRow textGroupRow          = Global.GetText(category.ParentRows);
                // The group row is the first row under the category's TlogCategories-to-TidxGroups
                // relationship, as linked in CreateNewCategory.
                _TidxGroupsRow categoriesGroupsTextGroupRow  = (_TidxGroupsRow)category.ChildRows.FirstOrDefault(kvp => kvp.Key is TlogCategories.RelationshipTlogCategoriesTidxGroupsColumns).Value.First();

                // The string comparison is ordinal and case-sensitive, so a change in letter case
                // alone counts as a rename and also updates the linked rows.
                if ((string)category[_CategoryColumns.Name] != (string)dataRowInfo.GetValue("Name", string.Empty))
                {
                    category[_CategoryColumns.Name     ] = (string)dataRowInfo.GetValue("Name", string.Empty);
                    if (textGroupRow                         != null) textGroupRow                                     [_TidxTextsColumns.Name] = TextGroupPrefix + category[_CategoryColumns.Name];
                    if (categoriesGroupsTextGroupRow         != null) categoriesGroupsTextGroupRow  [_TidxGroupsColumns.Name] = category[_CategoryColumns.Name];
                }
                category[_CategoryColumns.Enabled       ] = (bool)  dataRowInfo.GetValue("Enabled", dataRowInfo.DataRow.Table.Columns["Enabled"].DefaultValue);
                category[_CategoryColumns.Comment       ] = (string)dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
				category[_CategoryColumns.PlugInOptions] = dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
				if (categoriesGroupsTextGroupRow         != null) categoriesGroupsTextGroupRow[_TidxGroupsColumns.PlugInOptions] = category[_CategoryColumns.PlugInOptions];
				// The source project ID is worked out by the project engine from the whole row
				// info, not copied from a column.
				category[_CategoryColumns.PlugInSourceProjectID]  = loggingSystemHelper.LoggingSystem.ProjectEngine.GetPlugInSourceProjectsProjectID( dataRowInfo);
                Global.SetTextInfosToDefinition(loggingSystemHelper.LoggingSystem.ProjectEngine, dataRowInfo, textGroupRow);
            }

            /// <param name="viewNodeParent">Parent node.</param>
            /// <param name="defaultPrefix">Get new name with this prefix.</param>
            internal override string GetObjectDefaultName(Node viewNodeParent, string defaultPrefix)
            {
                // Example: with prefix "Item" and existing names "item1" and "ITEM2", the loop
                // tries Item1 and Item2 and finds both taken, because the list and the candidate
                // are compared in lower case; it returns Item3.
                List<string> existingCategoryNames = GetExistingCategoryNames();
                string name;
                int    counter           = 1;
                do {
                    name = defaultPrefix + counter++;
                } while (existingCategoryNames.Contains(name.ToLowerInvariant()));
                return name;
            }

			/// <summary>
			/// Does nothing when archive is null. Otherwise it writes the row into the category
			/// and, if a node was found, refreshes the node's text, Name parameter and plug-in
			/// flags, then raises the node-updated event.
			/// </summary>
			private void ModifyDefinition(DataRowInfoModified dataRowInfoModified, _CategoryRow archive, Node nodeUpdated)
            {
                if (archive != null)
                {
                    WriteInObject((_CategoryRow)dataRowInfoModified.DataRow["ModelDefinition"], dataRowInfoModified, null);
                    if (nodeUpdated != null)
                    {
                        // Read from archive after WriteInObject, so the node shows the name just
                        // saved.
                        nodeUpdated.Text = (string)archive[_CategoryColumns.Name];
                        nodeUpdated.DBParameters["Name"].Value = archive[_CategoryColumns.Name];
                        loggingSystemHelper.LoggingSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(nodeUpdated, dataRowInfoModified.DataRow);
                        loggingSystemHelper.LoggingSystem.OnAfterNodeUpdated(new NodeEventArgs(nodeUpdated.SystemType, nodeUpdated.Key));
                    }
                }
            }

            /// <summary>
            /// Node factory used by CreateNewViewNode; every category node gets the logging system
            /// type, NodeTypes.Category and the "Categories" argument.
            /// </summary>
            private Node CreateNewCategory(string name, string key, string symbol, EditFunctions functions)
            {
                Node node   = new Node(loggingSystemHelper.LoggingSystem.SystemType, NodeTypes.Category, name, key, "Categories");
                node.Symbol = symbol;
                node.Functions = functions;
                return node;
            }

            /// <summary>
            /// Creates the stored side of a new category: a TlogCategories row with a fresh CatID
            /// and PlugInOptions 0, a TidxGroups row named after the category with Type -5, and a
            /// TidxTexts row named "Cat" plus the name. It links category to group, parent group to
            /// new group, text to category, and new group to text, then ties the editor row to the
            /// category. Name, Enabled and Comment on the category are left for WriteInObject.
            /// </summary>
            private _CategoryRow CreateNewCategory(DataRow dataRow, string name)
            {
                _CategoryRow category = tlogCategories.NewRow();
                category       [_CategoryColumns.CatID]            = GetNewCatID();
                category       [_CategoryColumns.PlugInOptions]    = 0;
                tlogCategories.AddRow(category);

                _TidxGroupsRow categoriesGroupsTextGroupRow = tidxGroupsAll.FindRowByPrimaryValue(categoriesGroupsTidxGroupParentID);
                _TidxGroupsRow categoriesGroupsTextGroupRowNew = tidxGroupsAll.NewRow();
                tidxGroupsAll.AddRow(categoriesGroupsTextGroupRowNew);
                categoriesGroupsTextGroupRowNew[_TidxGroupsColumns.Name] = name;
                // -5 is the same Type value the parent search in
                // GetCategoriesGroupsTextGroupParentID matches on.
                categoriesGroupsTextGroupRowNew[_TidxGroupsColumns.Type] = -5;

                category                   .Table.SetRelationShipToFirstMatch(category, categoriesGroupsTextGroupRowNew);
                tidxGroupsAll.SetRelationShipToFirstMatch(categoriesGroupsTextGroupRow, categoriesGroupsTextGroupRowNew);

                _TidxTextsRow textGroupRow  = tidxTextsAll.NewRow();
                textGroupRow[_TidxTextsColumns.Name]   = TextGroupPrefix + name;
                tidxTextsAll.AddRow(textGroupRow);
                textGroupRow              .Table.SetRelationShipToFirstMatch(textGroupRow, category);
                tidxGroupsAll.SetRelationShipToFirstMatch(categoriesGroupsTextGroupRowNew, textGroupRow);
                definitionDataRowInfoHelper.SetDefinition(dataRow, category);
                return category;
            }

            /// <summary>
            /// Returns the smallest unused ID above 1000, so new categories stay out of the system
            /// range below 1000. Example: IDs 3, 1001 and 1002 give 1003, and with no IDs above
            /// 1000 it returns 1001. Every row in TlogCategories counts, and ToDictionary throws if
            /// two rows share a CatID.
            /// </summary>
            private int GetNewCatID()
            {
                Dictionary<int, _CategoryRow> existingCategoryRows = tlogCategories.Rows.ToDictionary(x => (int)x[_CategoryColumns.CatID]);
                int categoryID = 1000;
                do {
                    categoryID  = categoryID + 1;
                } while (existingCategoryRows.ContainsKey(categoryID));
                return categoryID;
            }

            /// <summary>
            /// Runs only from the constructor; it takes the first TidxGroups row with Type -5 and
            /// ParentID 0 and returns its ID, or -1 when there is none.
            /// </summary>
            private int GetCategoriesGroupsTextGroupParentID()
            {
                _TidxGroupsRow systemGroupTextGroupRow = tidxGroupsAll.Rows.FirstOrDefault(x => (int)x[_TidxGroupsColumns.Type] == -5 && (int)x[_TidxGroupsColumns.ParentID] == 0);
                if (systemGroupTextGroupRow == null) return -1;
                return (int)systemGroupTextGroupRow[_TidxGroupsColumns.ID];
            }

            /// <summary>
            /// Lower-cased names of every row in TlogCategories, rows in Deleted state included,
            /// used by GetObjectDefaultName.
            /// </summary>
            private List<string> GetExistingCategoryNames()
            {
                List<string> existingCategoryNames = new List<string>();
                foreach (_CategoryRow categoryRow in tlogCategories.Rows)
                    existingCategoryNames.Add(categoryRow[_CategoryColumns.Name].ToString().ToLowerInvariant());
                return existingCategoryNames;
            }

            /// <summary>
            /// Deletes the row first, then raises the before-delete event when asked, then detaches
            /// the node; the event carries SystemTypes.LoggingSystem and the node's key.
            /// </summary>
            private bool RemoveCategory(Node viewNodeDelete, _CategoryRow category, bool withEvent)
            {
                RemoveCategory(category);
                if (withEvent) 
                    loggingSystemHelper.LoggingSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.LoggingSystem, viewNodeDelete.Key));
                loggingSystemHelper.LoggingSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
                return true;
            }

            /// <summary>
            /// The caller's node removal and event run after the row delete, and any exception
            /// from the delete reaches the caller.
            /// </summary>
            private void RemoveCategory(_CategoryRow category)
            {
                tlogCategories.DeleteRowAsync(category).GetAwaiter().GetResult();
            }

            // Track for new Category Systemgroups
            private void MemorySystemCategorie(string categorieName)
            {
                // Names are tracked only while QuadatoFlag is off; duplicates are ignored.
                if (!loggingSystemHelper.LoggingSystem.ProjectEngine.QuadatoFlag && ListOfCategorieSystemNames != null)
                {
                    if (!ListOfCategorieSystemNames.Contains(categorieName))
                    {
                        ListOfCategorieSystemNames.Add(categorieName);
                    }
                }
            }

            //add the tracked Categorie Systemgroups to the Configuration
            private void AddCategorieSystemNamesToConfiguration(ConfigurationDictionary config)
            {
                // Adds each remembered category name as a system name on the Name entry, so config
                // is expected to hold a Name entry like the one GetConfiguration creates.
                if (!loggingSystemHelper.LoggingSystem.ProjectEngine.QuadatoFlag && config != null)
                {
                    foreach (string str in ListOfCategorieSystemNames)
                    {
                        config["Name"].AddSystemName(str);
                    }
                }
            }

            /// <summary>
            /// Remembers an event name under a category only while QuadatoFlag is off and only if
            /// that category name was remembered first; the first event creates the category's
            /// list, and later duplicates are ignored.
            /// </summary>
            private void MemorySystemEvent(string categorieName, string eventName)
            {
                if (!loggingSystemHelper.LoggingSystem.ProjectEngine.QuadatoFlag && ListOfCategorieSystemNames.Contains(categorieName))
                {
                    List<string> ListOfEventFromCategorie = null;

                    if (ListOfEventSystemNames.ContainsKey(categorieName))
                    {
                        ListOfEventFromCategorie = ListOfEventSystemNames[categorieName];

                        if (ListOfEventFromCategorie != null)
                        {
                            if (!ListOfEventFromCategorie.Contains(eventName))
                            {
                                ListOfEventFromCategorie.Add(eventName);
                                return;
                            }
                            return;
                        }
                    }
                    else
                    {
                        ListOfEventFromCategorie = new List<string>();
                        ListOfEventSystemNames.Add(categorieName, ListOfEventFromCategorie);
                        ListOfEventFromCategorie.Add(eventName);
                        return;
                    }

                }
            }

            //add the tracked Event Systemgroups to the Configuration
            private void AddEventSystemNamesToConfiguration(Node nd, ConfigurationDictionary config)
            {
                // Adds remembered event names only for Category nodes, matching the node's
                // displayed text against the remembered category names.
                if (!loggingSystemHelper.LoggingSystem.ProjectEngine.QuadatoFlag && config != null)
                {
                    if ((nd.NodeType == NodeTypes.Category) && ListOfEventSystemNames.ContainsKey(nd.Text))
                    {
                        foreach (string str in ListOfEventSystemNames[nd.Text])
                        {
                            config["Name"].AddSystemName(str);
                        }
                    }
                }
            }
        }
#pragma warning restore 1591

    }
}
