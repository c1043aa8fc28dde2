/*
 * Converts variable rows in the project database tables to an editable grid table and writes grid
 * edits back. VariableHelper is the entry point: GetItemsForView asks the nested
 * ItemDefinitionHelper to build and fill an ItemEditorTable for a view node, and SetItemsFromView
 * hands the edited table back. That table's rows are then deleted, added and modified in the item,
 * connection, text, structure and unit class tables. The view node sets the scope: the data-proxy
 * variables node works on items whose DeviceID is 0, and any other node works on the items related
 * to that node's device row. Both helpers share the one DataAccessSystemHelper given to the
 * constructor, and the nested helper reads its table references once, when it is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.Development;
using MelveLor.Development.Helper;
using MelveLor.PDB.Access;
using System.Data;

namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Variable
{
    /// <summary>
    /// Connects the generic items-helper contract to variables by forwarding each view request to a
    /// private ItemDefinitionHelper, which does all the table work.
    /// </summary>
    internal class VariableHelper : ItemsHelper<DataAccessSystemHelper>
    {
        #region Members
        /// <summary>
        /// Kept here as well as in the base class, so this class can reach ProjectEngine's plug-in
        /// helper when saving.
        /// </summary>
        private readonly DataAccessSystemHelper dataAccessSystemHelper;
        /// <summary>
        /// Created once per VariableHelper, so every read and save for this helper uses the table
        /// references that were captured when it was created.
        /// </summary>
        private readonly ItemDefinitionHelper definitionHelper;
        #endregion Members

        #region Constructors
        /// <summary>
        /// The definition helper is built after the shared helper is stored, because its
        /// constructor reads every project table through that same helper.
        /// </summary>
        internal VariableHelper(DataAccessSystemHelper dataAccessSystemHelper) :
            base(dataAccessSystemHelper)
        {
            this.dataAccessSystemHelper = dataAccessSystemHelper;
            this.definitionHelper = new ItemDefinitionHelper(this.dataAccessSystemHelper);
        }
        #endregion Constructors

        #region ItemsHelper
        /// <summary>
        /// Returns null when no editor table could be built, and the caller must handle that case.
        /// </summary>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            EditorTable editorTable = definitionHelper.GetDefinitions(viewNode);
            if (editorTable != null)
            {
                // Records which node the table belongs to, so a later save can be matched to the
                // same device or to the proxy node.
                editorTable.ParentNode = viewNode;
                // Marks the rows just loaded from the database as unchanged, so the later save
                // sees only the user's own additions, deletions and edits and does not treat the
                // loaded rows as new.
                editorTable.AcceptChanges();
                // Closes the BeginInit that GetEditorTable opened before the columns were added
                // and the rows were filled.
                editorTable.EndInit();
                return editorTable;
            }
            return null;
        }

        /// <summary>
        /// Applies a whole grid edit to the model. The steps run in a fixed order: plug-in flags
        /// are folded into Options, then rows are removed, added and modified. The helper matches
        /// rows by the unique "TpdbItems.Name" column.
        /// </summary>
        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            // This must run before the definition steps, because WriteInModelDefinition reads the
            // Options column that this call may change.
            dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "TpdbItems.Name");
            definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
            // Once the model holds every change, the grid's row states are reset, so saving again
            // without new edits applies nothing twice.
            editorTable.AcceptChanges();
        }
        #endregion ItemsHelper

        #region private class ItemDefinitionHelper
        /// <summary>
        /// Does the per-row work for variables: it builds the grid schema and column configuration,
        /// copies item rows into grid rows and back, and keeps the related struct, unit class,
        /// group connection and text rows linked to each item.
        /// </summary>
        private class ItemDefinitionHelper : ItemDefinitionHelper<DataAccessSystemHelper, Row<TpdbItemsColumns>>
        {
            #region Members
            /// <summary>
            /// The shared helper that gives access to the project engine, resource texts and the
            /// other system helpers such as groups, unit classes and structures.
            /// </summary>
            private readonly DataAccessSystemHelper dataAccessSystemHelper;
            /// <summary>
            /// Every table field is read from the project's table container once, in the
            /// constructor. A field can be null if that table is not present, and GetDefinitions
            /// checks for this on the item table.
            /// </summary>
            private readonly TpdbItems tpdbItemsAll;
            private readonly TpdbDevices tpdbDevicesAll;
            private readonly TidxGroups tidxGroupsAll;
            private readonly TidxTexts tidxTextsAll;
            /// <summary>
            /// The text group that new text rows are attached to. When it is null,
            /// CreateNewVariable creates no text row for a new variable.
            /// </summary>
            private readonly Row<TidxGroupsColumns> rootTextGroup;
            private readonly TpdbUnitClasses tpdbUnitClassesAll;
            private readonly TpdbStructDefs tpdbStructDefsAll;
            private readonly TpdbGroups tpdbGroupsAll;
            private readonly TpdbConnections tpdbConnectionsAll;
            /// <summary>
            /// The group row that a newly created variable is first connected to, before
            /// WriteInModelDefinition moves it to the group chosen in the grid.
            /// </summary>
            private readonly Row<TpdbGroupsColumns> rowStandardGroup;
            /// <summary>
            /// Maps a non-proxy view node to its device row, which is the source of the device's
            /// items, its name and its browse separator.
            /// </summary>
            private readonly DefinitionViewNodeHelper<Row<TpdbDevicesColumns>> definitionViewNodeHelper;
            /// <summary>
            /// Keeps the link between grid rows and item rows. NewDataRow and SetDefinition record
            /// it, and GetDefinition reads it back when rows are deleted or modified.
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TpdbItemsColumns>> definitionDataRowInfoHelper;
            #endregion Members
            
            #region Constructors
            public ItemDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
            {
                this.definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TpdbDevicesColumns>>();
                this.definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TpdbItemsColumns>>();
                this.dataAccessSystemHelper = dataAccessSystemHelper;
                this.tpdbDevicesAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbDevices>();
                this.tpdbItemsAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbItems>();
                this.tidxGroupsAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxGroups>();
                this.tidxTextsAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxTexts>();
                // The root text group is the first TidxGroups row named "ItemSystem" whose
                // ParentID is 0. The null-conditional operator leaves it null if the groups table
                // is missing.
                this.rootTextGroup = this.tidxGroupsAll?.Rows.FirstOrDefault(x => (string)x[TidxGroupsColumns.Name] == "ItemSystem" && (int)x[TidxGroupsColumns.ParentID] == 0);
                this.tpdbUnitClassesAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbUnitClasses>();
                this.tpdbStructDefsAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbStructDefs>();
                this.tpdbGroupsAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbGroups>();
                this.tpdbConnectionsAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbConnections>();
                // The group with primary value 1 is taken as the standard group. The GroupID
                // column default in GetEditorTable also picks the group whose ID is 1.
                this.rowStandardGroup = this.tpdbGroupsAll.FindRowByPrimaryValue(1);
            }
            #endregion Constructors

            #region ItemDefinitionHelper
            /// <summary>
            /// Builds the schema through GetEditorTable, fills one grid row for each item in scope,
            /// adds the plug-in columns and then sets the browse separator. If the item table is
            /// missing, the table is returned empty.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode)
            {
                EditorTable editorTable = GetEditorTable(viewNode);
                if (editorTable != null)
                {
                    if (this.tpdbItemsAll != null)
                    {
                        if (viewNode.NodeType == NodeTypes.ItemSystemDataproxyVariables)
                        {
                            // The proxy node lists only items that belong to no device, that is,
                            // items whose DeviceID is 0. ToList takes a snapshot, so the loop does
                            // not enumerate the live row collection while rows are created.
                            foreach (Row<TpdbItemsColumns> variable in this.tpdbItemsAll.Rows.Where(x => (int)x[TpdbItemsColumns.DeviceID] == 0).ToList())
                            {
                                CreateNewDataRow(viewNode, editorTable, variable);
                            }
                        }
                        else
                        {
                            // For a device node, the device row's child relation to items is
                            // looked up. If that relation is missing, FirstOrDefault gives a
                            // default pair whose Value is null, and the check below skips it.
                            KeyValuePair<IRowRelationship, HashSet<Row>> kvp = ((Row<TpdbDevicesColumns>)definitionViewNodeHelper.GetDefinition(viewNode)).ChildRows.FirstOrDefault(relation => relation.Key is TpdbDevices.RelationshipTpdbDevicesTpdbItems);
                            if (kvp.Value != null)
                            {
                                foreach (Row variable in kvp.Value.ToList())
                                {
                                    // The cast gives null for a child that is not an item row, and
                                    // CreateNewDataRow would then fail when it reads State.
                                    CreateNewDataRow(viewNode, editorTable, variable as Row<TpdbItemsColumns>);
                                }
                            }
                        }
                    }
                }

                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, true);
                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);

                // Items are joined with "." by default. A device node uses its own
                // HierarchBrowseSeparator when that value is neither DBNull nor null; the proxy
                // node keeps ".".
                string separator = ".";
                if (viewNode.NodeType != NodeTypes.ItemSystemDataproxyVariables)
                {
                    Row<TpdbDevicesColumns> device = definitionViewNodeHelper.GetDefinition(viewNode);
                    // The DBNull test must come before the string cast. Casting DBNull.Value to
                    // string would throw.
                    if (device != null && device[TpdbDevicesColumns.HierarchBrowseSeparator] != System.DBNull.Value && (string)device[TpdbDevicesColumns.HierarchBrowseSeparator] != null)
                    {
                        separator = (string)device[TpdbDevicesColumns.HierarchBrowseSeparator];
                    }
                }
                ItemEditorTable itemEditorTable = editorTable as ItemEditorTable;
                // Only an ItemEditorTable has SetSeparator, so other EditorTable kinds keep their
                // own separator.
                if (editorTable is ItemEditorTable)
                {
                    itemEditorTable.SetSeparator(separator);
                }

                return editorTable;
            }

            /// <summary>
            /// Each added grid row first becomes a new item row with its fixed links in
            /// CreateNewVariable. WriteInModelDefinition then copies the remaining grid values onto
            /// it and moves it to the chosen group.
            /// </summary>
            internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dri in editorTableHelper.AddedRows)
                {
                    this.WriteInModelDefinition(viewNode, CreateNewVariable(viewNode, dri), dri);
                }
            }

            /// <summary>
            /// Deleted grid rows are first mapped to their item rows and collected in a list, so
            /// the deletion loop does not run while the helper's DeletedRows is being enumerated.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                List<Row<TpdbItemsColumns>> variablesToDelete = new List<Row<TpdbItemsColumns>>();
                foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                {
                    variablesToDelete.Add(definitionDataRowInfoHelper.GetDefinition(dataRowInfo));
                }

                // DeleteVariables waits for each deletion, so all deletions are complete before
                // additions and modifications run.
                DeleteVariables(variablesToDelete);
            }

            /// <summary>
            /// Each modified grid row is mapped back to its stored item row, and all editable
            /// values are written again, not just the cells that changed.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    this.WriteInModelDefinition(viewNode, definitionDataRowInfoHelper.GetDefinition(dataRowInfoModified), dataRowInfoModified);
                }
            }

            /// <summary>
            /// Creates the grid schema. BeginInit is opened here and closed by EndInit in
            /// GetItemsForView after the rows are loaded. Every column default set here is also the
            /// fallback that WriteInModelDefinition uses when a cell has no value.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                ItemEditorTable itemEditorTable = new ItemEditorTable();
                itemEditorTable.BeginInit();
                itemEditorTable.Configuration = GetConfiguration(viewNode);
                itemEditorTable.Functions = EditFunctions.ValidateModifications | EditFunctions.UndoModifications | EditFunctions.ImportData | EditFunctions.ExportData;
                itemEditorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessItemRowObject";
                itemEditorTable.Symbol = "ItemStructureElement";
                itemEditorTable.Caption = this.dataAccessSystemHelper.ResTexts.GetText("Items.Caption");
                itemEditorTable.CaptionItems = this.dataAccessSystemHelper.ResTexts.GetText("Item.Caption");
                // The add-row service names new rows through the "TpdbItems.Name" column, the same
                // key that SetItemsFromView uses to match rows.
                itemEditorTable.CreateAddRowService(this.dataAccessSystemHelper.ResTexts.GetText("Item.New"), "TpdbItems.Name");
                definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(itemEditorTable);
                // A unique name column lets the grid reject two variables with the same name
                // before they reach the item table.
                itemEditorTable.Columns.Add("TpdbItems.Name", typeof(String)).Unique = true;

                // CalculatedDataType and DataType share the default 2. For an item whose StructID
                // is 0, WriteInDataRow shows DataType unchanged in CalculatedDataType, so the two
                // defaults stay consistent.
                itemEditorTable.Columns.Add("CalculatedDataType", typeof(Int32)).DefaultValue = 2;
                itemEditorTable.Columns.Add("DataType", typeof(Int32)).DefaultValue = 2;
                itemEditorTable.Columns.Add("StructID", typeof(Int32)).DefaultValue = 0;
                itemEditorTable.Columns.Add("FieldSize", typeof(Int32)).DefaultValue = 0;
                itemEditorTable.Columns.Add("DefaultVal", typeof(String)).DefaultValue = "";
                itemEditorTable.Columns.Add("MaxVal", typeof(Double)).DefaultValue = 0d;
                itemEditorTable.Columns.Add("MinVal", typeof(Double)).DefaultValue = 0d;
                itemEditorTable.Columns.Add("MaxValItem", typeof(String)).DefaultValue = "";
                itemEditorTable.Columns.Add("MinValItem", typeof(String)).DefaultValue = "";
                itemEditorTable.Columns.Add("UnitClassIDDisplayDependent", typeof(Int32)).DefaultValue = 0;
                itemEditorTable.Columns.Add("UnitClassIDItemDependent", typeof(Int32)).DefaultValue = 0;
                itemEditorTable.Columns.Add("Comment", typeof(String)).DefaultValue = "";
                itemEditorTable.Columns.Add("AccessPath", typeof(String)).DefaultValue = "";
                // New variables default to the ReadWrite access right. GetConfiguration lists
                // values 1 to 4 for this column.
                itemEditorTable.Columns.Add("AccessRights", typeof(Int32)).DefaultValue = (int)VariableAccessRights.ReadWrite;
                itemEditorTable.Columns.Add("Enabled", typeof(Boolean)).DefaultValue = true;
                itemEditorTable.Columns.Add("ItemAccess", typeof(String)).DefaultValue = "";
                itemEditorTable.Columns.Add("WriteThru", typeof(Boolean)).DefaultValue = true;
                // The default is the group row object itself, not an ID, because GroupID holds
                // Row<TpdbGroupsColumns> values that SetVariableVariableGroupRelationShip casts
                // back to a row.
                itemEditorTable.Columns.Add("GroupID", typeof(Row<TpdbGroupsColumns>)).DefaultValue = this.tpdbGroupsAll.Rows.FirstOrDefault(x => (int)x[TpdbGroupsColumns.ID] == 1);
                itemEditorTable.Columns.Add("Options", typeof(Int32)).DefaultValue = 0;
                // The boolean columns from here through AutoBlockOptimization are split out of the
                // Options bit field, and InsertIntoItem through SendOnExit are split out of
                // DefaultMode. All of them default to false.
                itemEditorTable.Columns.Add("OPCKernel", typeof(Boolean)).DefaultValue = false;
                itemEditorTable.Columns.Add("Logging", typeof(Boolean)).DefaultValue = false;
                itemEditorTable.Columns.Add("PowerTags", typeof(Boolean)).DefaultValue = false;
                itemEditorTable.Columns.Add("ClientIntern", typeof(Boolean)).DefaultValue = false;
                itemEditorTable.Columns.Add("AutoBlockOptimization", typeof(Boolean)).DefaultValue = false;
                itemEditorTable.Columns.Add("DefaultMode", typeof(Int32)).DefaultValue = 0;
                itemEditorTable.Columns.Add("InsertIntoItem", typeof(Boolean)).DefaultValue = false;
                itemEditorTable.Columns.Add("SendToOPCServer", typeof(Boolean)).DefaultValue = false;
                itemEditorTable.Columns.Add("SendOnStartup", typeof(Boolean)).DefaultValue = false;
                itemEditorTable.Columns.Add("SendOnCancel", typeof(Boolean)).DefaultValue = false;
                itemEditorTable.Columns.Add("SendOnExit", typeof(Boolean)).DefaultValue = false;
                itemEditorTable.Columns.Add("PlugInOptions", typeof(Int32)).DefaultValue = 0;
                // PlugInSourceProjectID and Namespace get no default, so their cells start as
                // DBNull.
                itemEditorTable.Columns.Add("PlugInSourceProjectID", typeof(Int32));
                itemEditorTable.Columns.Add("Namespace", typeof(String));
                OPCUAAccessRightsHelper.AddColumnToTable(itemEditorTable);
                Global.CreateEditortableTextColumns(this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine, itemEditorTable);
                return itemEditorTable;
            }

            /// <summary>
            /// Defines how each grid column is shown. The entries that hold raw values, such as
            /// DataType, StructID, Options, DefaultMode and the bit flags, are invisible. The user
            /// edits names, limits, texts, access settings and enumerations. Several columns are
            /// hidden on the proxy node.
            /// </summary>
            internal override MelveLor.PDB.Collections.ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                MelveLor.PDB.Collections.ConfigurationDictionary configuration = new MelveLor.PDB.Collections.ConfigurationDictionary(this.dataAccessSystemHelper.ResTexts);
                configuration.AddInvisibleConfigurationEntry("DataType");
                configuration.AddInvisibleConfigurationEntry("StructID");
                configuration.AddInvisibleConfigurationEntry("Namespace");
                configuration.AddInvisibleConfigurationEntry("ParamNames", "Item.Column.ParamNames");
                MelveLor.PDB.Collections.ConfigurationEntry configurationEntry = configuration.AddVisibleConfigurationEntry("TpdbItems.Name", MelveLor.PDB.Collections.FieldType.Text, "Item.Column.Alias");
                // The name entry checks input against the valid-names rules for this node and caps
                // the length at ProjectEngine.VariableNameMaxLength. FrozenColumnIndex 1 keeps the
                // column in place while the grid scrolls.
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(MelveLor.PDB.InvalidInputs.InvalidInputFileType.ValidNames, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName, ProjectEngine.VariableNameMaxLength);
                configurationEntry.FrozenColumnIndex = 1;
                configuration.AddVisibleConfigurationEntry("MaxVal", MelveLor.PDB.Collections.FieldType.Text, "Item.Column.MaxVal");
                configuration.AddVisibleConfigurationEntry("MinVal", MelveLor.PDB.Collections.FieldType.Text, "Item.Column.MinVal");
                configurationEntry = configuration.AddVisibleConfigurationEntry("MaxValItem", MelveLor.PDB.Collections.FieldType.ProjectItem, "Item.Column.MaxValItem");
                // MaxValItem and MinValItem are project-item pickers that prefer the device
                // provider, and each also gets the valid-names input check.
                configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.PreferDeviceProvider, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(MelveLor.PDB.InvalidInputs.InvalidInputFileType.ValidNames, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                configurationEntry = configuration.AddVisibleConfigurationEntry("MinValItem", MelveLor.PDB.Collections.FieldType.ProjectItem, "Item.Column.MinValItem");
                configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.PreferDeviceProvider, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(MelveLor.PDB.InvalidInputs.InvalidInputFileType.ValidNames, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                configuration.AddVisibleConfigurationEntry("FieldSize", MelveLor.PDB.Collections.FieldType.Integer, "Item.Column.FieldSize");
                configurationEntry = configuration.AddVisibleConfigurationEntry("Comment", MelveLor.PDB.Collections.FieldType.Text, "Item.Column.Comment");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(MelveLor.PDB.InvalidInputs.InvalidInputFileType.ValidNames, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                configurationEntry = configuration.AddVisibleConfigurationEntry("DefaultVal", MelveLor.PDB.Collections.FieldType.Text, "Item.Column.DefaultVal");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(MelveLor.PDB.InvalidInputs.InvalidInputFileType.ValidNames, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                configurationEntry = configuration.AddVisibleConfigurationEntry("AccessRights", MelveLor.PDB.Collections.FieldType.Enumeration, "Item.Column.AccessRights");
                // Builds access-right choices 1 through 4, and each label comes from the resource
                // key "Item.Column.AccessRights.EnumValue." plus the number. For example, i = 3
                // reads "Item.Column.AccessRights.EnumValue.3".
                for (int i = 1; i <= 4; i++)
                {
                    configurationEntry.EnumerationValues.Add(new MelveLor.PDB.Collections.EnumerationValue(i, this.dataAccessSystemHelper.ResTexts.GetText("Item.Column.AccessRights.EnumValue." + i.ToString())));
                }
                // Access rights, AccessPath, ItemAccess and GroupID are hidden for the proxy node.
                // They stay in the table with their values.
                if (viewNode.NodeType == NodeTypes.ItemSystemDataproxyVariables)
                {
                    configurationEntry.Visible = false;
                }
                configurationEntry = configuration.AddVisibleConfigurationEntry("AccessPath", MelveLor.PDB.Collections.FieldType.Text, "Item.Column.AccessPath");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(MelveLor.PDB.InvalidInputs.InvalidInputFileType.ValidNames, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                if (viewNode.NodeType == NodeTypes.ItemSystemDataproxyVariables)
                {
                    configurationEntry.Visible = false;
                }
                configurationEntry = configuration.AddVisibleConfigurationEntry("ItemAccess", MelveLor.PDB.Collections.FieldType.Text, "Item.Column.ItemAccessOPC");
                // ItemAccess gets the item-ID length limit, ProjectEngine.VariableItemIDMaxLength,
                // not the name length limit.
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(MelveLor.PDB.InvalidInputs.InvalidInputFileType.ValidNames, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName, ProjectEngine.VariableItemIDMaxLength);
                if (viewNode.NodeType == NodeTypes.ItemSystemDataproxyVariables)
                {
                    configurationEntry.Visible = false;
                }
                configuration.AddVisibleConfigurationEntry("WriteThru", MelveLor.PDB.Collections.FieldType.Boolean, "Item.Column.WriteThru");
                configuration.AddVisibleConfigurationEntry("Enabled", MelveLor.PDB.Collections.FieldType.Boolean, "Item.Column.Enabled");
                configuration.AddInvisibleConfigurationEntry("Options");
                configuration.AddInvisibleConfigurationEntry("OPCKernel", "Item.Column.OPCKernel");
                configuration.AddInvisibleConfigurationEntry("Logging", "Item.Column.Logging");
                configuration.AddInvisibleConfigurationEntry("PowerTags", "Item.Column.PowerTags");
                configuration.AddInvisibleConfigurationEntry("ClientIntern", "Item.Column.ClientIntern");
                configuration.AddInvisibleConfigurationEntry("AutoBlockOptimization", "Item.Column.AutoBlockOptimization");
                configuration.AddInvisibleConfigurationEntry("DefaultMode");
                configuration.AddInvisibleConfigurationEntry("InsertIntoItem", "Item.Column.InsertIntoItem");
                configuration.AddInvisibleConfigurationEntry("SendToOPCServer", "Item.Column.SendToOPCServer");
                configuration.AddInvisibleConfigurationEntry("SendOnStartup", "Item.Column.SendOnStartup");
                configuration.AddInvisibleConfigurationEntry("SendOnCancel", "Item.Column.SendOnCancel");
                configuration.AddInvisibleConfigurationEntry("SendOnExit", "Item.Column.SendOnExit");
                configurationEntry = configuration.AddVisibleConfigurationEntry("GroupID", MelveLor.PDB.Collections.FieldType.Enumeration, "Item.Column.GroupID");
                // Group choices come from the shared VariableGroupHelper, so this list matches the
                // group rows that GetVariableGroup returns.
                configurationEntry.EnumerationValues = this.dataAccessSystemHelper.VariableGroupHelper.GetVariableGroupsEnumeration();
                if (viewNode.NodeType == NodeTypes.ItemSystemDataproxyVariables)
                {
                    configurationEntry.Visible = false;
                }
                configurationEntry = configuration.AddVisibleConfigurationEntry("UnitClassIDDisplayDependent", MelveLor.PDB.Collections.FieldType.Enumeration, "Item.Column.UnitClassIDDisplayDependent");
                configurationEntry.EnumerationValues = this.dataAccessSystemHelper.UnitClassHelper.GetUnitClassesDisplayEnumeration();
                configurationEntry = configuration.AddVisibleConfigurationEntry("UnitClassIDItemDependent", MelveLor.PDB.Collections.FieldType.Enumeration, "Item.Column.UnitClassIDItemDependent");
                configurationEntry.EnumerationValues = this.dataAccessSystemHelper.UnitClassHelper.GetUnitClassesProcessEnumeration();
                // The visible data type column is CalculatedDataType, not DataType. Its
                // enumeration comes from StructureHelper.GetDataTypesEnumeration(false), and
                // WriteInDataRow computes its value from DataType and StructID.
                configurationEntry = configuration.AddVisibleConfigurationEntry("CalculatedDataType", MelveLor.PDB.Collections.FieldType.Enumeration, "Item.Column.DataType");
                configurationEntry.EnumerationValues = this.dataAccessSystemHelper.StructureHelper.GetDataTypesEnumeration(false);
                OPCUAAccessRightsHelper.AddToConfiguration(configuration, viewNode.NodeType, this.dataAccessSystemHelper.ResTexts);
                return configuration;
            }

            /// <summary>
            /// Item rows whose state is Deleted are skipped, so variables deleted but not yet saved
            /// do not appear in the grid.
            /// </summary>
            internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable, Row<TpdbItemsColumns> variable)
            {
                if (variable.State != RowState.Deleted)
                {
                    // NewDataRow records the link between the grid row and the item before the
                    // values are copied in. ModifyDefinitions and RemoveDefinitions later find the
                    // item through that link.
                    DataRow newDataRow = definitionDataRowInfoHelper.NewDataRow(editorTable, variable);
                    WriteInDataRow(viewNode, variable, newDataRow);
                    editorTable.Rows.Add(newDataRow);
                }
            }

            internal override void WriteInDataRow(Node viewNode, Row<TpdbItemsColumns> variable, DataRow dataRow)
            {
                if (variable != null && dataRow != null)
                {
                    dataRow["TpdbItems.Name"] = variable[TpdbItemsColumns.Name];
                    dataRow["DataType"] = variable[TpdbItemsColumns.DataType];
                    // CalculatedDataType takes one of three forms. When StructID is 0 it is
                    // DataType. A positive StructID is shifted by 65536, so StructID 5 becomes
                    // 65541. A negative StructID is copied unchanged, so -3 stays -3.
                    if ((int)variable[TpdbItemsColumns.StructID] == 0)
                    {
                        dataRow["CalculatedDataType"] = variable[TpdbItemsColumns.DataType];
                    }
                    else if ((int)variable[TpdbItemsColumns.StructID] > 0)
                    {
                        dataRow["CalculatedDataType"] = (int)variable[TpdbItemsColumns.StructID] + 65536;
                    }
                    else
                    {
                        dataRow["CalculatedDataType"] = (int)variable[TpdbItemsColumns.StructID];
                    }
                    dataRow["StructID"] = variable[TpdbItemsColumns.StructID];
                    // The group is found through the item's connection row. It is null if the item
                    // has no connection to a group.
                    dataRow["GroupID"] = GetVariableGroup(variable);
                    dataRow["DefaultVal"] = variable[TpdbItemsColumns.DefaultVal];
                    dataRow["FieldSize"] = variable[TpdbItemsColumns.FieldSize];
                    dataRow["MaxVal"] = variable[TpdbItemsColumns.MaxVal];
                    dataRow["MinVal"] = variable[TpdbItemsColumns.MinVal];
                    dataRow["MaxValItem"] = variable[TpdbItemsColumns.MaxValItem];
                    dataRow["MinValItem"] = variable[TpdbItemsColumns.MinValItem];
                    dataRow["UnitClassIDDisplayDependent"] = variable[TpdbItemsColumns.UnitClassIDDisplayDependent];
                    dataRow["UnitClassIDItemDependent"] = variable[TpdbItemsColumns.UnitClassIDItemDependent];
                    dataRow["Comment"] = variable[TpdbItemsColumns.Comment];
                    dataRow["ItemAccess"] = variable[TpdbItemsColumns.ItemAccess];
                    dataRow["AccessRights"] = variable[TpdbItemsColumns.AccessRights];
                    dataRow["AccessPath"] = variable[TpdbItemsColumns.AccessPath];
                    dataRow["Enabled"] = variable[TpdbItemsColumns.Enabled];
                    dataRow["WriteThru"] = variable[TpdbItemsColumns.WriteThru];
                    // Options is kept whole in its own column and also split into one boolean
                    // column per VariableBlobOptions bit, so WriteInModelDefinition can rebuild it
                    // from the checkboxes.
                    int options = (int)variable[TpdbItemsColumns.Options];
                    dataRow["Options"] = options;
                    dataRow["OPCKernel"] = BlobModeHelper.GetBlobModeBit(options, (int)VariableBlobOptions.OPCServer);
                    dataRow["Logging"] = BlobModeHelper.GetBlobModeBit(options, (int)VariableBlobOptions.Logging);
                    dataRow["PowerTags"] = BlobModeHelper.GetBlobModeBit(options, (int)VariableBlobOptions.PowerTag);
                    dataRow["ClientIntern"] = BlobModeHelper.GetBlobModeBit(options, (int)VariableBlobOptions.ClientNonCyclic);
                    dataRow["AutoBlockOptimization"] = BlobModeHelper.GetBlobModeBit(options, (int)VariableBlobOptions.AutomaticBlockOptimization);
                    // Called after the Options column is written, because it takes its values from
                    // the "Options" column of this row.
                    OPCUAAccessRightsHelper.GetOPCUAAccessRights(dataRow, "Options");
                    // DefaultMode is split into five boolean columns in the same way as Options.
                    int defaultMode = (int)variable[TpdbItemsColumns.DefaultMode];
                    dataRow["DefaultMode"] = defaultMode;
                    dataRow["InsertIntoItem"] = BlobModeHelper.GetBlobModeBit(defaultMode, (int)VariableDefaultModeBIT.InsertIntoItem);
                    dataRow["SendToOPCServer"] = BlobModeHelper.GetBlobModeBit(defaultMode, (int)VariableDefaultModeBIT.SendToOPCServer);
                    dataRow["SendOnStartup"] = BlobModeHelper.GetBlobModeBit(defaultMode, (int)VariableDefaultModeBIT.SendOnStartup);
                    dataRow["SendOnCancel"] = BlobModeHelper.GetBlobModeBit(defaultMode, (int)VariableDefaultModeBIT.SendOnCancel);
                    dataRow["SendOnExit"] = BlobModeHelper.GetBlobModeBit(defaultMode, (int)VariableDefaultModeBIT.SendAfterExit);
                    dataRow["PlugInOptions"] = variable[TpdbItemsColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = variable[TpdbItemsColumns.PlugInSourceProjectID];
                    // The text details come from the item's parent text row, the same row that
                    // CreateNewVariable links and that a rename updates.
                    Global.SetTextInfosToDataRow(this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine, Global.GetText(variable.ParentRows), dataRow);
                }
            }

            /// <summary>
            /// Copies one grid row back onto an item row. A changed name also renames the linked
            /// text row. Scalar fields fall back to their column defaults, the relations to struct,
            /// unit classes and group are rewired, and Options and DefaultMode are rebuilt from
            /// their bit columns.
            /// </summary>
            internal override void WriteInModelDefinition(Node viewNode, Row<TpdbItemsColumns> variable, DataRowInfo dataRowInfo)
            {
                Row<TidxTextsColumns> textRow = Global.GetText(variable.ParentRows);
                // The text row is renamed only when the name really changes. For example, device
                // "PLC1" and new name "Temp" give "PLC1.Temp", and on the proxy node they give
                // "Intern.Temp".
                if ((string)variable[TpdbItemsColumns.Name] != (string)dataRowInfo.GetValue("TpdbItems.Name", string.Empty))
                {
                    variable[TpdbItemsColumns.Name] = dataRowInfo.GetValue("TpdbItems.Name", string.Empty);
                    if (textRow != null)
                    {
                        if (viewNode.NodeType == NodeTypes.ItemSystemDataproxyVariables)
                        {
                            textRow[TidxTextsColumns.Name] = "Intern." + variable[TpdbItemsColumns.Name]?.ToString();
                        }
                        else
                        {
                            Row<TpdbDevicesColumns> device = definitionViewNodeHelper.GetDefinition(viewNode);
                            textRow[TidxTextsColumns.Name] = device[TpdbDevicesColumns.Name]?.ToString() + "." + variable[TpdbItemsColumns.Name]?.ToString();
                        }
                    }
                }
                // Each fallback is the default of the grid's own column. For example, an empty
                // MaxVal cell writes 0d and an empty Comment cell writes "".
                variable[TpdbItemsColumns.DefaultVal] = dataRowInfo.GetValue("DefaultVal", dataRowInfo.DataRow.Table.Columns["DefaultVal"].DefaultValue);
                variable[TpdbItemsColumns.FieldSize] = dataRowInfo.GetValue("FieldSize", dataRowInfo.DataRow.Table.Columns["FieldSize"].DefaultValue);
                variable[TpdbItemsColumns.MaxVal] = dataRowInfo.GetValue("MaxVal", dataRowInfo.DataRow.Table.Columns["MaxVal"].DefaultValue);
                variable[TpdbItemsColumns.MinVal] = dataRowInfo.GetValue("MinVal", dataRowInfo.DataRow.Table.Columns["MinVal"].DefaultValue);
                variable[TpdbItemsColumns.MaxValItem] = dataRowInfo.GetValue("MaxValItem", dataRowInfo.DataRow.Table.Columns["MaxValItem"].DefaultValue);
                variable[TpdbItemsColumns.MinValItem] = dataRowInfo.GetValue("MinValItem", dataRowInfo.DataRow.Table.Columns["MinValItem"].DefaultValue);
                variable[TpdbItemsColumns.Comment] = dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
                variable[TpdbItemsColumns.ItemAccess] = dataRowInfo.GetValue("ItemAccess", dataRowInfo.DataRow.Table.Columns["ItemAccess"].DefaultValue);
                variable[TpdbItemsColumns.AccessRights] = dataRowInfo.GetValue("AccessRights", dataRowInfo.DataRow.Table.Columns["AccessRights"].DefaultValue);
                variable[TpdbItemsColumns.AccessPath] = dataRowInfo.GetValue("AccessPath", dataRowInfo.DataRow.Table.Columns["AccessPath"].DefaultValue);
                variable[TpdbItemsColumns.Enabled] = dataRowInfo.GetValue("Enabled", dataRowInfo.DataRow.Table.Columns["Enabled"].DefaultValue);
                variable[TpdbItemsColumns.WriteThru] = dataRowInfo.GetValue("WriteThru", dataRowInfo.DataRow.Table.Columns["WriteThru"].DefaultValue);
                variable[TpdbItemsColumns.DataType] = dataRowInfo.GetValue("DataType", dataRowInfo.DataRow.Table.Columns["DataType"].DefaultValue);
                // DataType is written before the struct relation, and the four relation setters
                // run before the bit fields. Each setter reads its own grid column.
                SetVariableStructIDRelationShip(dataRowInfo, variable);
                SetVariableUnitClasssDisplayRelationShip(dataRowInfo, variable);
                SetVariableUnitClasssItemRelationShip(dataRowInfo, variable);
                SetVariableVariableGroupRelationShip(dataRowInfo, variable);
                // This runs before Options is read on the next line, so any value it stores in the
                // row's Options column becomes the base for the bit updates.
                OPCUAAccessRightsHelper.SetOPCUAAccessRights(dataRowInfo.DataRow, "Options");
                // Options starts from the grid's stored value, so bits that have no checkbox keep
                // their value. Only the five listed bits are overwritten from the boolean columns.
                int options = (int)dataRowInfo.GetValue("Options", 0);
                options = BlobModeHelper.SetBlobModeBit(options, (int)VariableBlobOptions.OPCServer, (bool)dataRowInfo.GetValue("OPCKernel", dataRowInfo.DataRow.Table.Columns["OPCKernel"].DefaultValue));
                options = BlobModeHelper.SetBlobModeBit(options, (int)VariableBlobOptions.Logging, (bool)dataRowInfo.GetValue("Logging", dataRowInfo.DataRow.Table.Columns["Logging"].DefaultValue));
                options = BlobModeHelper.SetBlobModeBit(options, (int)VariableBlobOptions.PowerTag, (bool)dataRowInfo.GetValue("PowerTags", dataRowInfo.DataRow.Table.Columns["PowerTags"].DefaultValue));
                options = BlobModeHelper.SetBlobModeBit(options, (int)VariableBlobOptions.ClientNonCyclic, (bool)dataRowInfo.GetValue("ClientIntern", dataRowInfo.DataRow.Table.Columns["ClientIntern"].DefaultValue));
                options = BlobModeHelper.SetBlobModeBit(options, (int)VariableBlobOptions.AutomaticBlockOptimization, (bool)dataRowInfo.GetValue("AutoBlockOptimization", dataRowInfo.DataRow.Table.Columns["AutoBlockOptimization"].DefaultValue));
                variable[TpdbItemsColumns.Options] = options;
                // DefaultMode is rebuilt from zero, so after saving it holds only the five bits
                // set from the checkbox columns.
                int defaultMode = 0;
                defaultMode = BlobModeHelper.SetBlobModeBit(defaultMode, (int)VariableDefaultModeBIT.InsertIntoItem, (bool)dataRowInfo.GetValue("InsertIntoItem", dataRowInfo.DataRow.Table.Columns["InsertIntoItem"].DefaultValue));
                defaultMode = BlobModeHelper.SetBlobModeBit(defaultMode, (int)VariableDefaultModeBIT.SendToOPCServer, (bool)dataRowInfo.GetValue("SendToOPCServer", dataRowInfo.DataRow.Table.Columns["SendToOPCServer"].DefaultValue));
                defaultMode = BlobModeHelper.SetBlobModeBit(defaultMode, (int)VariableDefaultModeBIT.SendOnStartup, (bool)dataRowInfo.GetValue("SendOnStartup", dataRowInfo.DataRow.Table.Columns["SendOnStartup"].DefaultValue));
                defaultMode = BlobModeHelper.SetBlobModeBit(defaultMode, (int)VariableDefaultModeBIT.SendOnCancel, (bool)dataRowInfo.GetValue("SendOnCancel", dataRowInfo.DataRow.Table.Columns["SendOnCancel"].DefaultValue));
                defaultMode = BlobModeHelper.SetBlobModeBit(defaultMode, (int)VariableDefaultModeBIT.SendAfterExit, (bool)dataRowInfo.GetValue("SendOnExit", dataRowInfo.DataRow.Table.Columns["SendOnExit"].DefaultValue));
                variable[TpdbItemsColumns.DefaultMode] = defaultMode;
                variable[TpdbItemsColumns.PlugInOptions] = (int)dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                // The plug-in source project ID is worked out by the project engine from the grid
                // row, not copied straight from its cell.
                variable[TpdbItemsColumns.PlugInSourceProjectID] = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
                Global.SetTextInfosToDefinition(this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine, dataRowInfo, textRow);
            }

            /// <summary>
            /// Creates the item row and its fixed links. The item is added to the table, tied to
            /// its device (or given DeviceID 0), linked to its struct and unit classes, and
            /// connected to the standard group. A text row is added under the root text group when
            /// needed, and the grid-row link is recorded. AddDefinitions then fills the remaining
            /// fields.
            /// </summary>
            private Row<TpdbItemsColumns> CreateNewVariable(Node viewNode, DataRowInfo dataRowInfo)
            {
                Row<TpdbItemsColumns> variable = tpdbItemsAll.NewRow();
                Row<TpdbDevicesColumns> deviceRow = null;
                variable[TpdbItemsColumns.PlugInOptions] = 0;
                variable[TpdbItemsColumns.Name] = dataRowInfo.Name;
                // The row is added to the item table before any relationship is set, and the
                // relationship calls that follow work on this added row.
                tpdbItemsAll.AddRow(variable);
                if (viewNode.NodeType == NodeTypes.ItemSystemDataproxyVariables)
                {
                    variable[TpdbItemsColumns.DeviceID] = 0;
                }
                else
                {
                    deviceRow = definitionViewNodeHelper.GetDefinition(viewNode);
                    // For a device node, the item is tied to the first matching device
                    // relationship, and that link takes the place of the DeviceID value used on
                    // the proxy node.
                    deviceRow.Table.SetRelationShipToFirstMatch<TpdbItemsColumns>(deviceRow, variable);
                }
                SetVariableStructIDRelationShip(dataRowInfo, variable);
                SetVariableUnitClasssDisplayRelationShip(dataRowInfo, variable);
                SetVariableUnitClasssItemRelationShip(dataRowInfo, variable);
                // Every new variable gets its own connection row to the standard group.
                // WriteInModelDefinition later reuses this connection to move the item to the
                // group chosen in the grid.
                Row<TpdbConnectionsColumns> variableGroupConnection = tpdbConnectionsAll.NewRow();
                tpdbConnectionsAll.AddRow(variableGroupConnection);
                SetVariableVariableGroupRelationShip(variableGroupConnection, rowStandardGroup, variable);

                // A text row is created only when the item does not already have one as a parent
                // and the root text group exists.
                Row<TidxTextsColumns> textRow = variable.ParentRows.FirstOrDefault(r => r is Row<TidxTextsColumns>) as Row<TidxTextsColumns>;
                if (this.rootTextGroup != null && textRow == null)
                {
                    Row<TidxTextsColumns> newText = tidxTextsAll.NewRow();
                    Global.SetTextDefaultValues(newText);
                    if (viewNode.NodeType == NodeTypes.ItemSystemDataproxyVariables)
                    {
                        newText[TidxTextsColumns.Name] = ("Intern." + dataRowInfo.Name);
                    }
                    else
                    {
                        // The text name has the same device-dot-name form that
                        // WriteInModelDefinition uses when renaming, so a later rename stays
                        // consistent. deviceRow is set here because only the non-proxy branch
                        // above assigns it.
                        newText[TidxTextsColumns.Name] = (deviceRow[TpdbDevicesColumns.Name]?.ToString() + "." + dataRowInfo.Name);
                    }
                    tidxTextsAll.AddRow(newText);
                    // The new text is tied first to the item and then to the root text group.
                    newText.Table.SetRelationShipToFirstMatch<TpdbItemsColumns>(newText, variable);
                    tidxGroupsAll.SetRelationShipToFirstMatch<TidxTextsColumns>(rootTextGroup, newText);
                }

                // Recording the link lets later modify and delete passes find this item from its
                // grid row.
                definitionDataRowInfoHelper.SetDefinition(dataRowInfo, variable);
                return variable;
            }

            /// <summary>
            /// A StructID of 0 clears the struct link value. A nonzero ID is tied to the matching
            /// struct definition if one exists, and the raw ID is stored either way. For example,
            /// ID 7 with no matching row still stores 7.
            /// </summary>
            private void SetVariableStructIDRelationShip(DataRowInfo dataRowInfo, Row<TpdbItemsColumns> variable)
            {
                int structID = (int)dataRowInfo.GetValue("StructID", 0);
                if (structID != 0)
                {
                    Row<TpdbStructDefsColumns> structureRow = tpdbStructDefsAll.Rows.FirstOrDefault(x => (int)x[TpdbStructDefsColumns.ID] == structID);
                    if (structureRow != null)
                    {
                        structureRow.Table.SetRelationShip<TpdbItemsColumns>(structureRow, variable, TpdbItemsColumns.StructID);
                    }
                    variable[TpdbItemsColumns.StructID] = structID;
                }
                else
                {
                    variable[TpdbItemsColumns.StructID] = 0;
                }
            }

            /// <summary>
            /// A display unit class ID that matches a unit class row is set through the
            /// relationship on UnitClassIDDisplayDependent. If it is 0 or matches no row, the grid
            /// value, or the column default 0, is stored as is.
            /// </summary>
            private void SetVariableUnitClasssDisplayRelationShip(DataRowInfo dataRowInfo, Row<TpdbItemsColumns> variable)
            {
                int unitClassDisplayDependent = (int)dataRowInfo.GetValue("UnitClassIDDisplayDependent", 0);
                if (unitClassDisplayDependent != 0)
                {
                    Row<TpdbUnitClassesColumns> unitClass = tpdbUnitClassesAll.Rows.FirstOrDefault(x => (int)x[TpdbUnitClassesColumns.ID] == unitClassDisplayDependent);
                    if (unitClass != null)
                    {
                        unitClass.Table.SetRelationShip<TpdbItemsColumns>(unitClass, variable, TpdbItemsColumns.UnitClassIDDisplayDependent);
                    }
                    else
                    {
                        variable[TpdbItemsColumns.UnitClassIDDisplayDependent] = dataRowInfo.GetValue("UnitClassIDDisplayDependent", dataRowInfo.DataRow.Table.Columns["UnitClassIDDisplayDependent"].DefaultValue);
                    }
                }
                else
                {
                    variable[TpdbItemsColumns.UnitClassIDDisplayDependent] = dataRowInfo.GetValue("UnitClassIDDisplayDependent", dataRowInfo.DataRow.Table.Columns["UnitClassIDDisplayDependent"].DefaultValue);
                }
            }

            /// <summary>
            /// Handles the item-dependent unit class column with the same rules as the
            /// display-dependent one.
            /// </summary>
            private void SetVariableUnitClasssItemRelationShip(DataRowInfo dataRowInfo, Row<TpdbItemsColumns> variable)
            {
                int unitClassItemDependent = (int)dataRowInfo.GetValue("UnitClassIDItemDependent", 0);
                if (unitClassItemDependent != 0)
                {
                    Row<TpdbUnitClassesColumns> unitClass = tpdbUnitClassesAll.Rows.FirstOrDefault(x => (int)x[TpdbUnitClassesColumns.ID] == unitClassItemDependent);
                    if (unitClass != null)
                    {
                        unitClass.Table.SetRelationShip<TpdbItemsColumns>(unitClass, variable, TpdbItemsColumns.UnitClassIDItemDependent);
                    }
                    else
                    {
                        variable[TpdbItemsColumns.UnitClassIDItemDependent] = dataRowInfo.GetValue("UnitClassIDItemDependent", dataRowInfo.DataRow.Table.Columns["UnitClassIDItemDependent"].DefaultValue);
                    }
                }
                else
                {
                    variable[TpdbItemsColumns.UnitClassIDItemDependent] = dataRowInfo.GetValue("UnitClassIDItemDependent", dataRowInfo.DataRow.Table.Columns["UnitClassIDItemDependent"].DefaultValue);
                }
            }

            /// <summary>
            /// Moves the item to the group in the grid's GroupID cell by rewiring its existing
            /// connection row. If the item has no connection, nothing changes.
            /// </summary>
            private void SetVariableVariableGroupRelationShip(DataRowInfo dataRowInfo, Row<TpdbItemsColumns> variable)
            {
                Row<TpdbConnectionsColumns> variableGroupConnection = GetVariableConnection(variable);
                if (variableGroupConnection != null)
                {
                    SetVariableVariableGroupRelationShip(variableGroupConnection, (Row<TpdbGroupsColumns>)dataRowInfo.GetValue("GroupID", dataRowInfo.DataRow.Table.Columns["GroupID"].DefaultValue), variable);
                }
            }

            /// <summary>
            /// Looks through the item's child relations for the items-to-connections relation and
            /// returns the first connection row in it. It returns null if there is no such relation
            /// or no connection row.
            /// </summary>
            private Row<TpdbConnectionsColumns> GetVariableConnection(Row<TpdbItemsColumns> variable)
            {
                foreach (KeyValuePair<IRowRelationship, HashSet<Row>> parentRow in variable.ChildRows)
                {
                    if (parentRow.Key is TpdbItems.RelationshipTpdbItemsTpdbConnections)
                    {
                        HashSet<Row> rows = parentRow.Value;
                        if (rows != null)
                        {
                            if (rows.FirstOrDefault(row => row is Row<TpdbConnectionsColumns>) is Row<TpdbConnectionsColumns> connection)
                            {
                                return connection;
                            }
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Both the group and the item are tied to the same connection row, which is what links
            /// an item to its group.
            /// </summary>
            private void SetVariableVariableGroupRelationShip(Row<TpdbConnectionsColumns> variableGroupConnection, Row<TpdbGroupsColumns> variableGroup, Row<TpdbItemsColumns> variable)
            {
                variableGroup.Table.SetRelationShipToFirstMatch<TpdbConnectionsColumns>(variableGroup, variableGroupConnection);
                variable.Table.SetRelationShipToFirstMatch<TpdbConnectionsColumns>(variable, variableGroupConnection);
            }

            /// <summary>
            /// Follows the item's first connection row to its GroupID and returns the group row
            /// with that ID. It returns null when the item has no connection or no group matches.
            /// </summary>
            private Row<TpdbGroupsColumns> GetVariableGroup(Row<TpdbItemsColumns> variable)
            {
                foreach (KeyValuePair<IRowRelationship, HashSet<Row>> parentRow in variable.ChildRows)
                {
                    if (parentRow.Key is TpdbItems.RelationshipTpdbItemsTpdbConnections)
                    {
                        HashSet<Row> rows = parentRow.Value;
                        if (rows != null)
                        {
                            if (rows.FirstOrDefault(row => row is Row<TpdbConnectionsColumns>) is Row<TpdbConnectionsColumns> result)
                            {
                                return tpdbGroupsAll.Rows.FirstOrDefault(group => (int)group[TpdbGroupsColumns.ID] == (int)result[TpdbConnectionsColumns.GroupID]);
                            }
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Deletes the items one at a time in list order, blocking on each asynchronous delete
            /// before starting the next.
            /// </summary>
            private void DeleteVariables(List<Row<TpdbItemsColumns>> variablesToDelete)
            {
                foreach (Row<TpdbItemsColumns> rowItem in variablesToDelete)
                {
                    tpdbItemsAll.DeleteRowAsync(rowItem).GetAwaiter().GetResult();
                }
            }
            #endregion ItemDefinitionHelper
        }
        #endregion private class ItemDefinitionHelper
    }
}
