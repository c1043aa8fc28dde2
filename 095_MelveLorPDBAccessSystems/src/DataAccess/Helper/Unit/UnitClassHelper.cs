/*
 * Maps the rows of the unit class table in the project database to nodes in the data access system
 * tree, and to editor tables shown in views. UnitClassHelper is the outer entry point and passes
 * each request to a private GroupDefinitionHelper. That helper owns the table, builds configured
 * EditorTable instances and writes view edits back into rows. SwitchType splits unit classes into
 * an LD kind, whose Switch holds a language, and a process-data kind, whose Switch holds a
 * variable; the kind is chosen from the node type. Two name-sorted enumerations of unit classes
 * are cached and cleared whenever a row is created, renamed or deleted.
 */
namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Unit
{
    #region Using directives

    #region Global
    
    using System;
    using System.Data;
    using System.Collections.Generic;
    using System.Linq;
    
    using RaldeRen.DataAccessLayerMdb;
    using RaldeRen.DataAccessLayerMdb.Data;
    
    using MelveLor.PDB.Collections;
    using MelveLor.Development;

    #endregion Global

    #region Local
    #endregion Local
    #endregion  using directives

    /// <summary>
    /// Adapts the GroupsHelper contract to unit classes. Every override forwards to the nested
    /// GroupDefinitionHelper, and the read methods also finish the table it returns.
    /// </summary>
    internal class UnitClassHelper : GroupsHelper<DataAccessSystemHelper>
    {
        #region Fields

        #region Local
        
        /// <summary>
        /// Kept so the outer methods can reach the project engine's plug-in helper and the flat
        /// node lookup.
        /// </summary>
        private readonly DataAccessSystemHelper dataAccessSystemHelper;
        /// <summary>
        /// Holds the unit class table, the cached enumerations and all row/node conversion for this
        /// helper.
        /// </summary>
        private readonly GroupDefinitionHelper definitionHelper;
        
        #endregion Local
        
        #endregion Fields

        #region Constructor

        public UnitClassHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
        {
            this.dataAccessSystemHelper = dataAccessSystemHelper;
            // The nested helper reads the unit class table in its constructor, so the project file
            // must already be open here.
            definitionHelper = new GroupDefinitionHelper(this.dataAccessSystemHelper);
        }
        
        #endregion Constructor

        #region Methods

        #region Internal

        /// <summary>
        /// Builds one child node under the given parent for each stored unit class of the parent's
        /// switch type, without raising node events.
        /// </summary>
        internal override void Initialize(Node viewNodeParent)
        {
            this.definitionHelper.Initialize(viewNodeParent);
        }

        /// <summary>
        /// Passes false so the nested helper adds the node without raising OnAfterNodeAdded; the
        /// caller receives the new node (or null) instead.
        /// </summary>
        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            return definitionHelper.AddDefinition(viewNodeParent, false);
        }

        /// <summary>
        /// Returns false when the node has no linked unit class row; otherwise the row is deleted
        /// and the node removed, with no delete event.
        /// </summary>
        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            return definitionHelper.RemoveDefinition(viewNodeDelete, false);
        }

        /// <summary>
        /// Returns null when the node carries no linked unit class row. Otherwise the single-row
        /// table is returned ready for editing.
        /// </summary>
        internal override EditorTable GetParameterForView(Node viewNode)
        {
            EditorTable editorTable = this.definitionHelper.GetDefinition(viewNode);
            if (editorTable != null)
            {
                // AcceptChanges marks the freshly loaded row as unchanged, so a later
                // EditorTableHelper sees only the user's edits. EndInit closes the BeginInit that
                // GetEditorTable opened.
                editorTable.ParentNode = viewNode;
                editorTable.AcceptChanges();
                editorTable.EndInit();
            }

            return editorTable;
        }

        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            // Plug-in flags are copied from the table to the node options before the edits are
            // read back.
            this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);

            // "Name" is passed as the key column used to sort the table's rows into added,
            // modified and deleted.
            EditorTableHelper changes = new EditorTableHelper(editorTable, "Name");
            // Needs at least one modified row: with none, indexing ModifiedRows[0] throws. The
            // parent node is looked up through the edited node's ParentKey.
            this.definitionHelper.ModifyDefinition(dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes[viewNode.ParentKey], changes.ModifiedRows[0]);
            // Marks the applied edits as unchanged, so the same edits are not applied again on the
            // next save.
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Unlike GetParameterForView, this loads every unit class row. The RowFilter set in
        /// GetEditorTable then limits the view to the parent's switch type.
        /// </summary>
        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            EditorTable parameterTable = definitionHelper.GetDefinitions(viewNode);
            if (parameterTable != null)
            {
                parameterTable.ParentNode = viewNode;
                parameterTable.AcceptChanges();
                parameterTable.EndInit();
            }

            return parameterTable;
        }

        /// <summary>
        /// Applies a whole edited list back to the table and tree in a fixed order: deletions, then
        /// additions, then modifications.
        /// </summary>
        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);

            EditorTableHelper changes = new EditorTableHelper(editorTable, "Name");
            // Deleted rows are handled first, so their nodes are gone before new nodes are added
            // under the same parent. ModifyDefinitions then looks nodes up in the updated tree.
            this.definitionHelper.RemoveDefinitions(viewNode, changes);
            this.definitionHelper.AddDefinitions(viewNode, changes);
            this.definitionHelper.ModifyDefinitions(viewNode, changes);
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// The collection is cached in the nested helper. Callers get the same instance until a
        /// unit class is created, renamed or deleted.
        /// </summary>
        internal EnumerationValueCollection GetUnitClassesDisplayEnumeration()
        {
            return this.definitionHelper.GetUnitClassesDisplayEnumeration();
        }

        internal EnumerationValueCollection GetUnitClassesProcessEnumeration()
        {
            return this.definitionHelper.GetUnitClassesProcessEnumeration();
        }
        #endregion Internal
        #endregion Methods

        #region Inner Classes

        #region Private Classes

        /// <summary>
        /// Owns the unit class table and converts between its rows, the EditorTable rows of a view
        /// and the tree nodes. An edited row is linked to its table row through the hidden
        /// "ModelDefinition" column.
        /// </summary>
        private class GroupDefinitionHelper : GroupDefinitionHelper<DataAccessSystemHelper, Row<TpdbUnitClassesColumns>>
        {
            #region Fields

            private readonly DataAccessSystemHelper dataAccessSystemHelper;
            /// <summary>
            /// The project's unit class table holds rows of both switch types; most methods filter
            /// by SwitchType where one kind is wanted.
            /// </summary>
            private readonly TpdbUnitClasses tpdbUnitClassesAll;

            /// <summary>
            /// Base text for generated names; GetObjectDefaultName appends 1, 2, … to it.
            /// </summary>
            private readonly string definitionDefaultPrefix;
            private readonly DefinitionViewNodeHelper<Row<TpdbUnitClassesColumns>> definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TpdbUnitClassesColumns>>();
            private readonly DefinitionDataRowInfoHelper<Row<TpdbUnitClassesColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TpdbUnitClassesColumns>>();
            /// <summary>
            /// Lazy caches, built on first request. SetUnitClassEnumurationDirty sets both to null
            /// so the next call rebuilds them.
            /// </summary>
            private EnumerationValueCollection unitClassesDisplayEnumeration;
            private EnumerationValueCollection unitClassesProcessEnumeration;
            #endregion  fields

            #region Constructor
            
            internal GroupDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
            {
                this.dataAccessSystemHelper = dataAccessSystemHelper;
                tpdbUnitClassesAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbUnitClasses>();
                definitionDefaultPrefix = dataAccessSystemHelper.ResTexts.GetText("UnitClass.New");
            }

            #endregion Constructor

            #region Methods

            #region Internal

            internal override void Initialize(Node viewNode)
            {
                int switchType = this.GetSwitchType(viewNode);
                // The parent's node type gives the switch type, so an LD folder and a VD folder
                // each get only their own kind of unit class.
                foreach (Row<TpdbUnitClassesColumns> tpdbUnitClass in tpdbUnitClassesAll.Rows.Where(x => (int)x[TpdbUnitClassesColumns.SwitchType] == switchType))
                {
                    // false: this is a bulk load, so no OnAfterNodeAdded event is raised for each
                    // node.
                    AddViewNode(viewNode, tpdbUnitClass, false);
                }
            }

            internal override EditorTable GetDefinitions(Node viewNode)
            {
                EditorTable editorTable = GetEditorTable(viewNode);
                if (editorTable != null && tpdbUnitClassesAll != null)
                {
                    // All rows of both kinds are added; CreateNewDataRow skips rows whose state is
                    // Deleted. ToList takes a snapshot before the table rows are read.
                    foreach (Row<TpdbUnitClassesColumns> tpdbUnitClassesRow in tpdbUnitClassesAll.Rows.ToList())
                    {
                        CreateNewDataRow(editorTable, tpdbUnitClassesRow);
                    }
                }

                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);

                // Adds the plug-in source project data, which WriteInObject later reads back
                // through GetPlugInSourceProjectsProjectID.
                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);

                return editorTable;
            }

            internal override EditorTable GetDefinition(Node viewNode)
            {
                EditorTable editorTable = null;
                // The unit class row is read from the node; if none is found, editorTable stays
                // null and null is returned.
                Row<TpdbUnitClassesColumns> tpdbUnitClassesRow = definitionViewNodeHelper.GetDefinition(viewNode);
                if (tpdbUnitClassesRow != null)
                {
                    editorTable = this.GetEditorTable(viewNode);
                    this.CreateNewDataRow(editorTable, tpdbUnitClassesRow);
                }

                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);

                return editorTable;
            }

            internal override void AddDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                // For each new row in the view: create a table row of the parent's switch type,
                // link both ways, copy the values and add a tree node with an event.
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    Row<TpdbUnitClassesColumns> unitClass = this.CreateNewUnitClass(viewNodeParent, dataRowInfo.DataRow, dataRowInfo.Name);
                    // Storing the table row in the hidden column is what lets ModifyDefinitions
                    // and ModifyDefinition find the row again later.
                    dataRowInfo.DataRow["ModelDefinition"] = unitClass;
                    this.WriteInObject(unitClass, dataRowInfo, null);
                    this.AddViewNode(viewNodeParent, unitClass, true);
                }
            }

            internal override Node AddDefinition(Node viewNodeParent, bool withEvent)
            {
                // The editor table here only exists to build one default row and its DataRowInfo;
                // it is disposed when the method returns.
                using (EditorTable editorTable = this.GetEditorTable(viewNodeParent))
                {
                    if (editorTable != null)
                    {
                        // For example, with a prefix "Unit" and existing names "unit1" and
                        // "UNIT2", this returns "Unit3".
                        string objectDefaultName = this.GetObjectDefaultName(viewNodeParent, definitionDefaultPrefix);
                        Row<TpdbUnitClassesColumns> unitClass = this.CreateNewUnitClass(viewNodeParent, definitionDataRowInfoHelper.AddNewDataRow(editorTable, "Name", objectDefaultName), objectDefaultName);
                        // Wrapping the table after the row was added makes that row show up as
                        // AddedRows[0]. WriteInObject then copies its default values into the new
                        // unit class.
                        EditorTableHelper changes = new EditorTableHelper(editorTable, "Name");
                        this.WriteInObject(unitClass, changes.AddedRows[0], string.Empty);
                        return this.AddViewNode(viewNodeParent, unitClass, withEvent);
                    }
                }

                // Reached only if GetEditorTable returns null; no row or node is created then.
                return null;
            }

            internal override void RemoveDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                // Maps each deleted view row to its unit class row and tree node. Deleted rows
                // with no node under this parent are absent from the map and are not removed.
                Dictionary<Row<TpdbUnitClassesColumns>, Node> tpdbUnitClassToNodeList = this.definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.DeletedRows);
                foreach (Row<TpdbUnitClassesColumns> tpdbUnitType in tpdbUnitClassToNodeList.Keys)
                {
                    this.RemoveUnitClass(tpdbUnitClassToNodeList[tpdbUnitType], tpdbUnitType, true);
                }
            }

            internal override bool RemoveDefinition(Node viewNodeDelete, bool withEvent)
            {
                Row<TpdbUnitClassesColumns> unitClass = definitionViewNodeHelper.GetDefinition(viewNodeDelete);
                // The && skips removal when the node has no linked row; RemoveUnitClass itself
                // always returns true.
                return unitClass != null && RemoveUnitClass(viewNodeDelete, unitClass, withEvent);
            }

            internal override void ModifyDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                // ConvertAll only changes the list's element type so the mapping helper accepts
                // it; the entries are the same objects.
                Dictionary<Row<TpdbUnitClassesColumns>, Node> tpdbUnitClassToNodeList = definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.ModifiedRows.ConvertAll<DataRowInfo>(x => x));
                foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    // The row is read from the hidden column. A row with no linked unit class is
                    // passed on as null and is then ignored by the private ModifyDefinition.
                    Row<TpdbUnitClassesColumns> tpdbUnitClass = (Row<TpdbUnitClassesColumns>)dataRowInfoModified?.DataRow["ModelDefinition"];
                    // If no node maps to the unit class, null is passed: the table row is still
                    // updated, but no node is renamed and no update event is raised.
                    ModifyDefinition(dataRowInfoModified, tpdbUnitClass, tpdbUnitClass != null && tpdbUnitClassToNodeList.ContainsKey(tpdbUnitClass) ? tpdbUnitClassToNodeList[tpdbUnitClass] : null);
                }
            }

            internal override void ModifyDefinition(Node viewNodeParent, DataRowInfoModified dataRowInfoModified)
            {
                Row<TpdbUnitClassesColumns> unitClass = (Row<TpdbUnitClassesColumns>)dataRowInfoModified?.DataRow["ModelDefinition"];
                // Unlike ModifyDefinitions, the node is found by searching under the given parent
                // rather than through a prebuilt map.
                ModifyDefinition(dataRowInfoModified, unitClass, definitionViewNodeHelper.FindViewNode(viewNodeParent, unitClass));
            }

            #endregion Internal

            #region Definition

            /// <summary>
            /// Builds an empty, configured table; BeginInit is left open here and closed by the
            /// outer helper's EndInit.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.CreateAddRowService(dataAccessSystemHelper.ResTexts.GetText("UnitClass.New"), "Name");
                editorTable.Functions = EditFunctions.AddRows | EditFunctions.ModifyRows | EditFunctions.DeleteRows | EditFunctions.CopyCutPasteDeleteRows;
                editorTable.Symbol = "ItemUnitClass";
                // Adds the helper's own bookkeeping columns, such as the one that links a view row
                // to its table row, before the visible data columns.
                definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);
                editorTable.Columns.Add("Name", string.Empty, true);
                editorTable.Columns.Add("SwitchType", typeof(int));
                editorTable.Columns.Add("Switch", typeof(string));
                editorTable.Columns.Add("Comment", string.Empty, false);
                // PlugInOptions defaults to 0, the same value CreateNewUnitClass gives new table
                // rows.
                editorTable.Columns.Add("PlugInOptions", 0, false);
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));

                // ItemUnitClassLDNode and ItemUnitClassNode get the LD set-up; every other node
                // type, including both VD node types, gets the VD set-up.
                if (viewNode.NodeType == NodeTypes.ItemUnitClassLDNode || viewNode.NodeType == NodeTypes.ItemUnitClassNode)
                {
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UnitClassLDNode";
                    editorTable.Caption = dataAccessSystemHelper.ResTexts.GetText("UnitClassesLD.Caption");
                    editorTable.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("UnitClassLD.Caption");
                    editorTable.Columns["SwitchType"].DefaultValue = (int)UnitClassSwitchType.SwitchLD;
                    // New LD rows default their Switch to the project's LCID, shown through the
                    // language enumeration set up in GetConfiguration.
                    editorTable.Columns["Switch"].DefaultValue = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectInfo.LCID;
                }
                else
                {
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.UnitClassVDNode";
                    editorTable.Caption = dataAccessSystemHelper.ResTexts.GetText("UnitClassesVD.Caption");
                    editorTable.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("UnitClassVD.Caption");
                    editorTable.Columns["SwitchType"].DefaultValue = (int)UnitClassSwitchType.SwitchProcessdata;
                    // New VD rows start with an empty Switch, which the user fills with a
                    // variable.
                    editorTable.Columns["Switch"].DefaultValue = string.Empty;
                }

                // GetDefinitions loads rows of both kinds. This filter, "SwitchType = " plus the
                // node's switch type as an integer, limits the visible rows to one kind.
                editorTable.DefaultView.RowFilter = "SwitchType = " + GetSwitchType(viewNode).ToString();
                return editorTable;
            }

            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(this.dataAccessSystemHelper.ResTexts);
                ConfigurationEntry configurationEntry = null;

                // SwitchType stays in the data but is hidden; rows get it from the column default
                // or from CreateNewUnitClass.
                configurationDictionary.AddInvisibleConfigurationEntry("SwitchType");

                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Name", FieldType.Text, "UnitClassVD.Parameter.Name");
                // Keeps the Name column in place when the grid scrolls sideways.
                configurationEntry.FrozenColumnIndex = 1;
                // Input checks depend on the node's system type and node type.
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.None, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Comment", FieldType.Text, "UnitClassVD.Parameter.Comment");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.None, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);

                if (viewNode.NodeType == NodeTypes.ItemUnitClassLDNode || viewNode.NodeType == NodeTypes.ItemUnitClassNode)
                {
                    // For LD unit classes, Switch is chosen from a list of languages rather than
                    // typed in.
                    configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Switch", FieldType.Enumeration, "UnitClassLD.Parameter.DefaultLanguage");
                    InitUnitClassLanguageEnumeration(configurationDictionary, configurationEntry);
                }
                else
                {
                    // For VD unit classes, Switch names a variable; the filter limits the
                    // selection dialog to items that fit unit classes and this node type.
                    configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Switch", FieldType.Variable, "UnitClassVD.Parameter.SwitchVariable");
                    configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.None, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName);
                    configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessSystems, SystemTypes.UnitClasses, viewNode.NodeType, false, configurationEntry.ClipboardName);
                }

                return configurationDictionary;
            }

            internal override Node AddViewNode(Node viewNodeParent, Row<TpdbUnitClassesColumns> unitClass, bool withEvent)
            {
                // The node is registered with the system root, so later lookups by key (such as
                // FlatNodes in SetParameterFromView) can find it.
                Node viewNode = CreateNewViewNode(viewNodeParent, unitClass);
                this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.AddSubNode(viewNode);
                // Bulk loads pass false; single adds from the user pass true, so listeners see
                // each new node.
                if (withEvent)
                {
                    this.dataAccessSystemHelper.DataAccessSystem.OnAfterNodeAdded(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
                }

                return viewNode;
            }

            internal override Node CreateNewViewNode(Node viewNodeParent, Row<TpdbUnitClassesColumns> unitClass)
            {
                int id = (int)unitClass[TpdbUnitClassesColumns.ID];
                string name = (string)unitClass[TpdbUnitClassesColumns.Name];
                // A null or DBNull PlugInOptions value counts as 0 so the cast cannot fail on a
                // row without options.
                int plugInOptions = unitClass[TpdbUnitClassesColumns.PlugInOptions] != null && unitClass[TpdbUnitClassesColumns.PlugInOptions] != DBNull.Value ? (int)unitClass[TpdbUnitClassesColumns.PlugInOptions] : 0;
                const string symbol = "ItemUnitClass";
                EditFunctions functions = EditFunctions.AddRows | EditFunctions.ModifyRows | EditFunctions.DeleteRows | EditFunctions.CopyCutPasteDeleteRows;
                // Key is the switch key plus the row ID: a VD parent and ID 7 give "UnitClassVD7",
                // any other parent gives "UnitClassLD7". LD and VD keys cannot clash even if IDs
                // match.
                Node viewNode = CreateUnitClass(GetNodeType(viewNodeParent), name, GetSwitchKey(viewNodeParent) + id.ToString(), viewNodeParent.Key, symbol, functions);
                // The node keeps the table row itself. The "Name" parameter is what
                // ModifyDefinition refreshes on rename.
                viewNode.DBParameters.Add("ModelDefinition", new DBParameter(unitClass));
                viewNode.DBParameters.Add("Name", new DBParameter(name));
                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(viewNode, plugInOptions);
                return viewNode;
            }

            internal override void CreateNewDataRow(EditorTable editorTable, Row<TpdbUnitClassesColumns> unitClass)
            {
                // Rows marked as deleted in the table stay out of the editor, so they cannot be
                // edited again.
                if (unitClass.State != RowState.Deleted)
                {
                    // NewDataRow creates the view row already linked to this unit class row.
                    DataRow dataRow = definitionDataRowInfoHelper.NewDataRow(editorTable, unitClass);
                    WriteInDataRow(unitClass, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }

            internal override void WriteInDataRow(Row<TpdbUnitClassesColumns> unitClass, DataRow dataRow)
            {
                // Does nothing when either side is null.
                if (unitClass != null && dataRow != null)
                {
                    dataRow["Name"] = unitClass[TpdbUnitClassesColumns.Name];
                    dataRow["SwitchType"] = unitClass[TpdbUnitClassesColumns.SwitchType];
                    dataRow["Switch"] = unitClass[TpdbUnitClassesColumns.Switch];
                    dataRow["Comment"] = unitClass[TpdbUnitClassesColumns.Comment];
                    dataRow["PlugInOptions"] = unitClass[TpdbUnitClassesColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = unitClass[TpdbUnitClassesColumns.PlugInSourceProjectID];
                }
            }

            internal override void WriteInObject(Row<TpdbUnitClassesColumns> unitClass, DataRowInfo dataRowInfo, object dummyName)
            {
                // Only a real name change clears the enumeration caches. Other columns are written
                // every time, with each column's default as the fallback value.
                if ((string)unitClass[TpdbUnitClassesColumns.Name] != (string)dataRowInfo.GetValue("Name", string.Empty))
                {
                    unitClass[TpdbUnitClassesColumns.Name] = dataRowInfo.GetValue("Name", string.Empty);
                    this.SetUnitClassEnumurationDirty();
                }
                unitClass[TpdbUnitClassesColumns.SwitchType] = dataRowInfo.GetValue("SwitchType", dataRowInfo.DataRow.Table.Columns["SwitchType"].DefaultValue);
                unitClass[TpdbUnitClassesColumns.Switch] = dataRowInfo.GetValue("Switch", dataRowInfo.DataRow.Table.Columns["Switch"].DefaultValue);
                unitClass[TpdbUnitClassesColumns.Comment] = dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
                unitClass[TpdbUnitClassesColumns.PlugInOptions] = dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                // The source project ID is resolved by the project engine from the view row, not
                // copied straight from a column.
                unitClass[TpdbUnitClassesColumns.PlugInSourceProjectID] = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
            }

            internal override string GetObjectDefaultName(Node viewNodeParent, string defaultPrefix)
            {
                // Existing names are lower-cased, so the check is case-insensitive. Names of both
                // switch types count, so LD and VD classes never get the same default name.
                List<string> definitionNames = GetExistingUnitClassNames(viewNodeParent);
                string definitionName;
                int i = 1;
                do
                {
                    // Counting starts at 1 and stops at the first free number. Only the check is
                    // lower-cased; the result keeps the prefix's own case.
                    definitionName = defaultPrefix + (i++).ToString();
                } while (definitionNames.Contains(definitionName.ToLowerInvariant()));

                return definitionName;
            }

            /// <summary>
            /// Both kinds, sorted by name, after a leading entry with value 0 whose text comes from
            /// resources.
            /// </summary>
            internal EnumerationValueCollection GetUnitClassesDisplayEnumeration()
            {
                if (unitClassesDisplayEnumeration == null)
                {
                    unitClassesDisplayEnumeration = new EnumerationValueCollection();
                    IOrderedEnumerable<Row<TpdbUnitClassesColumns>> unitClasses = tpdbUnitClassesAll?.Rows.ToList().OrderBy(x => x[TpdbUnitClassesColumns.Name]);
                    // If the table is null, an empty collection is cached and returned.
                    if (unitClasses != null)
                    {
                        unitClassesDisplayEnumeration.Add(new EnumerationValue(0, this.dataAccessSystemHelper.ResTexts.GetText("StructMember.Column.UnitClass.EnumValue.0")));
                        foreach (Row<TpdbUnitClassesColumns> unitClass in unitClasses)
                        {
                            unitClassesDisplayEnumeration.Add(new EnumerationValue((int)unitClass[TpdbUnitClassesColumns.ID], (string)unitClass[TpdbUnitClassesColumns.Name]));
                        }
                    }
                }

                return unitClassesDisplayEnumeration;
            }

            /// <summary>
            /// Same shape as the display enumeration, but apart from the value-0 entry it lists
            /// only process-data unit classes.
            /// </summary>
            internal EnumerationValueCollection GetUnitClassesProcessEnumeration()
            {
                if (unitClassesProcessEnumeration == null)
                {
                    unitClassesProcessEnumeration = new EnumerationValueCollection();
                    IOrderedEnumerable<Row<TpdbUnitClassesColumns>> unitClasses = tpdbUnitClassesAll?.Rows.ToList().OrderBy(x => x[TpdbUnitClassesColumns.Name]);
                    if (unitClasses != null)
                    {
                        unitClassesProcessEnumeration.Add(new EnumerationValue(0, this.dataAccessSystemHelper.ResTexts.GetText("StructMember.Column.UnitClass.EnumValue.0")));
                        // The loop filters and sorts afresh from the table; the unitClasses
                        // sequence above is only used for the null check.
                        foreach (Row<TpdbUnitClassesColumns> unitClass in tpdbUnitClassesAll?.Rows.Where(x => (int)x[TpdbUnitClassesColumns.SwitchType] == (int)UnitClassSwitchType.SwitchProcessdata).ToList().OrderBy(x => x[TpdbUnitClassesColumns.Name]))
                        {
                            unitClassesProcessEnumeration.Add(new EnumerationValue((int)unitClass[TpdbUnitClassesColumns.ID], (string)unitClass[TpdbUnitClassesColumns.Name]));
                        }
                    }
                }

                return unitClassesProcessEnumeration;
            }

            /// <summary>
            /// Fills the Switch entry with the project's languages. If the project engine returns
            /// no languages, the entry is left with no values and no Languages entry is added.
            /// </summary>
            private void InitUnitClassLanguageEnumeration(ConfigurationDictionary configurationDictionary, ConfigurationEntry configurationEntry)
            {
                EnumerationValueCollection enumerationValues = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.GetLanguageEnumeration();
                if (enumerationValues != null)
                {
                    foreach (EnumerationValue enumerationValue in enumerationValues)
                    {
                        // Values are converted to strings because the Switch column is a string
                        // column.
                        configurationEntry.EnumerationValues.Add(new EnumerationValue(enumerationValue.Value.ToString(), enumerationValue.DisplayValue));
                    }

                    // The full language list is also kept in a hidden "Languages" entry, holding
                    // the original values instead of strings.
                    ConfigurationEntry plcLanguages = configurationDictionary.AddVisibleConfigurationEntry("Languages", FieldType.Enumeration);
                    plcLanguages.EnumerationValues = enumerationValues;
                    plcLanguages.Visible = false;
                }
            }

            #endregion Definition

            #region Private

            /// <summary>
            /// Called on create, rename and delete, so the next enumeration request reflects the
            /// current table.
            /// </summary>
            private void SetUnitClassEnumurationDirty()
            {
                unitClassesDisplayEnumeration = null;
                unitClassesProcessEnumeration = null;
            }

            private void ModifyDefinition(DataRowInfoModified dataRowInfoModified, Row<TpdbUnitClassesColumns> unitClass, Node nodeUpdated)
            {
                if (unitClass != null)
                {
                    // Copies the edited values into the linked row; a renamed class also clears
                    // the caches in WriteInObject.
                    this.WriteInObject((Row<TpdbUnitClassesColumns>)dataRowInfoModified.DataRow["ModelDefinition"], dataRowInfoModified, null);
                    if (nodeUpdated != null)
                    {
                        // The node text is updated only when a node was found; tree and listeners
                        // stay untouched otherwise.
                        nodeUpdated.Text = (string)unitClass[TpdbUnitClassesColumns.Name];
                        // The DB parameter key is the enum name of the Name column, "Name", the
                        // key CreateNewViewNode stores the parameter under.
                        nodeUpdated.DBParameters[TpdbUnitClassesColumns.Name.ToString()].Value = (string)unitClass[TpdbUnitClassesColumns.Name];
                        // Plug-in flags are refreshed from the edited row, then OnAfterNodeUpdated
                        // tells listeners the node changed.
                        this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(nodeUpdated, dataRowInfoModified.DataRow);
                        this.dataAccessSystemHelper.DataAccessSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.UnitClasses, nodeUpdated.Key));
                    }
                }
            }

            private List<string> GetExistingUnitClassNames(Node viewNodeParent)
            {
                List<string> definitionNames = new List<string>();
                // Covers every row in the table, whatever its switch type.
                foreach (Row<TpdbUnitClassesColumns> unitClass in tpdbUnitClassesAll.Rows.ToList())
                {
                    definitionNames.Add(unitClass[TpdbUnitClassesColumns.Name].ToString().ToLowerInvariant());
                }

                return definitionNames;
            }

            /// <summary>
            /// Node removal runs whether or not withEvent is set; withEvent controls only whether
            /// OnBeforeNodeDeleted is raised.
            /// </summary>
            private bool RemoveUnitClass(Node viewNodeDelete, Row<TpdbUnitClassesColumns> unitClassDelete, bool withEvent)
            {
                this.DeleteUnitClass(unitClassDelete);
                if (withEvent)
                {
                    this.dataAccessSystemHelper.DataAccessSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.UnitClasses, viewNodeDelete.Key));
                }
                this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
                return true;
            }

            private Row<TpdbUnitClassesColumns> CreateNewUnitClass(Node viewNode, DataRow dataRow, string name)
            {
                // Only PlugInOptions and SwitchType are set here; Name and the other values arrive
                // later through WriteInObject.
                Row<TpdbUnitClassesColumns> unitClass = tpdbUnitClassesAll.NewRow(); 
                unitClass[TpdbUnitClassesColumns.PlugInOptions] = 0;
                unitClass[TpdbUnitClassesColumns.SwitchType] = GetSwitchType(viewNode);
                tpdbUnitClassesAll.AddRow(unitClass, false);

                // Links the view row to the new table row, so edits to that row can be written
                // back.
                definitionDataRowInfoHelper.SetDefinition(dataRow, unitClass);
                // A new unit class changes the enumerations, so both caches are cleared.
                this.SetUnitClassEnumurationDirty();
                return unitClass;
            }

            private Node CreateUnitClass(NodeTypes nodeType, string name, string key, string parentKey, string symbol, EditFunctions functions)
            {
                // The node takes the data access system's own system type; nodeType tells LD and
                // VD items apart.
                return new Node(this.dataAccessSystemHelper.DataAccessSystem.SystemType, nodeType, name, key, parentKey)
                {
                    Symbol = symbol,
                    Functions = functions
                };
            }

            /// <summary>
            /// RemoveUnitClass goes on to raise the delete event and drop the tree node after the
            /// row deletion completes. Exceptions from the deletion reach the call site. The caches
            /// are cleared before the deletion.
            /// </summary>
            private void DeleteUnitClass(Row<TpdbUnitClassesColumns> unitClassToDelete)
            {
                this.SetUnitClassEnumurationDirty();
                // Blocks until the asynchronous row deletion has finished, so the code that
                // follows sees the row already gone.
                tpdbUnitClassesAll.DeleteRowAsync(unitClassToDelete).GetAwaiter().GetResult();
            }

            private int GetSwitchType(Node viewNode)
            {
                // Only the two VD node types give the process-data switch type; any other node
                // type, including both LD ones, gives LD.
                return viewNode.NodeType != NodeTypes.UnitClassVDNode && viewNode.NodeType != NodeTypes.ItemUnitClassVDNode ?
                (int)UnitClassSwitchType.SwitchLD :
                (int)UnitClassSwitchType.SwitchProcessdata;
            }

            private string GetSwitchKey(Node viewNode)
            {
                // Same test as GetSwitchType, so the key prefix always matches the row's switch
                // type.
                return viewNode.NodeType != NodeTypes.UnitClassVDNode && viewNode.NodeType != NodeTypes.ItemUnitClassVDNode ?
                "UnitClassLD" :
                "UnitClassVD";
            }

            private NodeTypes GetNodeType(Node viewNode)
            {
                // Children of VD nodes become ItemUnitClassVDNode; children of all other nodes
                // become ItemUnitClassNode.
                return viewNode.NodeType != NodeTypes.UnitClassVDNode && viewNode.NodeType != NodeTypes.ItemUnitClassVDNode ?
                    NodeTypes.ItemUnitClassNode :
                    NodeTypes.ItemUnitClassVDNode;
            }
            #endregion Private
            #endregion Methods
        }

        #endregion Private Classes
        #endregion Inner Classes
    }
}
