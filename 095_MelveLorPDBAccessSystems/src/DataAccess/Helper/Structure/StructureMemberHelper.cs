/*
 * Connects the structure-member rows of the project database to a grid editor for one
 * structure-definition node. GetItemsForView has the nested ItemDefinitionHelper build an
 * EditorTable, then fills it with one grid row for each non-deleted member linked to the node's
 * structure definition. SetItemsFromView takes the edited table back and has EditorTableHelper
 * sort its rows into deleted, added and modified sets, which it applies to the model in that
 * order. WriteInDataRow and WriteInModelDefinition move values between the two shapes. They also
 * pack four boolean columns into the Options bit field, derive a combined data-type column, and
 * keep each member's linked text entry named after its structure and member. New members get
 * relationships to their owning structure, to any referenced structure and unit classes, and to a
 * new text entry when an ItemSystem root text group exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.Development;
using MelveLor.Development.Helper;

namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Structure
{
    /// <summary>
    /// Editor entry point for structure members. It hands all row-level work to the private
    /// ItemDefinitionHelper and adds the table finishing and save ordering around it.
    /// </summary>
    internal class StructureMemberHelper : ItemsHelper<DataAccessSystemHelper>
    {
        /// <summary>
        /// Kept so SetItemsFromView can reach the project engine's plug-in helper.
        /// </summary>
        private readonly DataAccessSystemHelper dataAccessSystemHelper;
        /// <summary>
        /// Created once in the constructor and shared by both view methods, so the table references
        /// it loads are reused for every load and save.
        /// </summary>
        private readonly ItemDefinitionHelper definitionHelper;

        internal StructureMemberHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
        {
            this.dataAccessSystemHelper = dataAccessSystemHelper;
            // Built after the field assignment because the nested helper reads the project tables
            // through this same system helper when it is constructed.
            definitionHelper = new ItemDefinitionHelper(this.dataAccessSystemHelper);
        }

        /// <summary>
        /// Returns the filled editor table for the node, or null when GetDefinitions yields no
        /// table.
        /// </summary>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            var editorTable = definitionHelper.GetDefinitions(viewNode);
            if (editorTable != null)
            {
                // Sets the owning node before AcceptChanges and EndInit, so the finished table
                // already knows which node it edits.
                editorTable.ParentNode = viewNode;
                // Marks the freshly loaded rows as unchanged, so the rows read from the model are
                // not later reported as additions when the table is saved.
                editorTable.AcceptChanges();
                // Closes the BeginInit call made in GetEditorTable, which ends the table's
                // initialisation phase.
                editorTable.EndInit();
                return editorTable;
            }

            return null;
        }

        /// <summary>
        /// Writes the edits in the editor table back into the model. The table must come from
        /// GetItemsForView, because the rows carry the definition links that EditorTableHelper and
        /// definitionDataRowInfoHelper resolve.
        /// </summary>
        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            // Plug-in flags go into the row options before any row is written back, so the
            // PlugInOptions values read by WriteInModelDefinition are already up to date.
            dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
            // The helper groups the changed rows and uses the member name column as the row's name
            // key, which is the same column CreateAddRowService fills for new rows.
            var editorTableHelper = new EditorTableHelper(editorTable, "TpdbStructMembers.Name");
            // Deletions run first, then additions, then modifications, so removed members are gone
            // before new ones are created and before the remaining rows are rewritten.
            definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);
            // Marks the applied edits as done, so a later save of the same table does not apply
            // them again.
            editorTable.AcceptChanges();
        }

        /// <summary>
        /// Does the row-level work for structure members: it builds the editor table schema and
        /// configuration, copies members into grid rows, and creates, rewrites and deletes member
        /// rows from the grid changes.
        /// </summary>
        private class ItemDefinitionHelper : Access.Systems.ItemDefinitionHelper<DataAccessSystemHelper, Row<TpdbStructMembersColumns>>
        {
            private readonly DataAccessSystemHelper dataAccessSystemHelper;
            /// <summary>
            /// Table of every structure member in the project. New members are created in it and
            /// deleted members are removed from it.
            /// </summary>
            private readonly TpdbStructMembers tpdbStructMembersAll;
            /// <summary>
            /// All structure definitions. Searched by ID when a member refers to another structure
            /// through StructID.
            /// </summary>
            private readonly TpdbStructDefs tpdbStructDefsAll;
            /// <summary>
            /// Text groups. Used to look up the root text group and to link each new text entry to
            /// it.
            /// </summary>
            private readonly TidxGroups tidxGroupsAll;
            /// <summary>
            /// Text entries. A new member gets one here, named "Structure.Member".
            /// </summary>
            private readonly TidxTexts tidxTextsAll;
            /// <summary>
            /// The group named ItemSystem whose ParentID is 0. It is null when no such group exists
            /// or when the groups table is missing, and in that case new members get no text entry.
            /// </summary>
            private readonly Row<TidxGroupsColumns> rootTextGroup;
            /// <summary>
            /// Unit classes. Searched by ID to link the display-dependent and item-dependent
            /// unit-class columns.
            /// </summary>
            private readonly TpdbUnitClasses tpdbUnitClassesAll;

            /// <summary>
            /// Resolves the structure-definition row behind a view node. All members loaded or
            /// created here belong to that row.
            /// </summary>
            private readonly DefinitionViewNodeHelper<Row<TpdbStructDefsColumns>> definitionViewNodeHelper;
            /// <summary>
            /// Keeps the link between each grid row and the member row it stands for. Deletions and
            /// modifications use it to find their model row, and new members are registered with
            /// it.
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TpdbStructMembersColumns>> definitionDataRowInfoHelper;

            public ItemDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
            {
                this.dataAccessSystemHelper = dataAccessSystemHelper;
                tpdbStructDefsAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbStructDefs>();
                tpdbStructMembersAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbStructMembers>();
                tidxGroupsAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxGroups>();
                tidxTextsAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TidxTexts>();
                // Only a group that has both the name ItemSystem and ParentID 0 counts as the
                // root. FirstOrDefault takes the first such row, and the null-conditional leaves
                // the field null when the groups table is absent.
                rootTextGroup = tidxGroupsAll?.Rows.FirstOrDefault(x => (string)x[TidxGroupsColumns.Name] == "ItemSystem" && (int)x[TidxGroupsColumns.ParentID] == 0);
                tpdbUnitClassesAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbUnitClasses>();

                definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TpdbStructDefsColumns>>();
                definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TpdbStructMembersColumns>>();
            }

            /// <summary>
            /// Builds a new editor table and fills it from the members of the node's structure
            /// definition. Plug-in flags and plug-in source-project data are added even when no
            /// member rows were found.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode)
            {
                var editorTable = GetEditorTable(viewNode);

                if (editorTable != null && tpdbStructMembersAll != null)
                {
                    // ChildRows pairs each relationship with its child rows. If no pair has the
                    // structure-to-members relationship, FirstOrDefault returns a default pair
                    // whose Value is null, and the guard below skips it.
                    var structMembers = definitionViewNodeHelper.GetDefinition(viewNode).ChildRows.FirstOrDefault(kvp => kvp.Key is TpdbStructDefs.RelationshipTpdbStructDefsTpdbStructMembers);
                    if (structMembers.Value != null)
                    {
                        // The children are copied into a list first, so the loop runs over a fixed
                        // snapshot of the member rows.
                        foreach (var structMember in structMembers.Value.ToList())
                        {
                            // Each child is cast to a member row. CreateNewDataRow skips members
                            // that are already marked deleted.
                            CreateNewDataRow(viewNode, editorTable, structMember as Row<TpdbStructMembersColumns>);
                        }
                    }
                }
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, true);
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);
                return editorTable;
            }

            /// <summary>
            /// Every added grid row first becomes a new member row, linked and registered in
            /// CreateNewStructMember. WriteInModelDefinition then fills in the remaining fields
            /// from the grid.
            /// </summary>
            internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    WriteInModelDefinition(viewNode, CreateNewStructMember(viewNode, dataRowInfo), dataRowInfo);
                }
            }

            /// <summary>
            /// All member rows are resolved from the deleted grid rows before any is deleted, so
            /// every lookup runs while the table is still unchanged.
            /// </summary>
            internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                var structMembersToDelete = new List<Row<TpdbStructMembersColumns>>();
                foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
                {
                    structMembersToDelete.Add(definitionDataRowInfoHelper.GetDefinition(dataRowInfo));
                }
                DeleteStructMembers(structMembersToDelete);
            }

            /// <summary>
            /// Each modified grid row is mapped back to its existing member row, and every editable
            /// field is rewritten from the grid.
            /// </summary>
            internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfoModified dataRowInfo in editorTableHelper.ModifiedRows)
                {
                    WriteInModelDefinition(viewNode, definitionDataRowInfoHelper.GetDefinition(dataRowInfo), dataRowInfo);
                }
            }

            /// <summary>
            /// Defines the grid's schema. The default value of each column is the fallback
            /// WriteInModelDefinition uses when a row has no value for that column, so changing a
            /// default here changes what gets stored.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                var editorTable = new StructMemberEditorTable();
                // Starts initialisation. The matching EndInit is called by
                // StructureMemberHelper.GetItemsForView after the rows are loaded.
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                // Allows editing, deleting, creating, undo and cancel in the grid.
                editorTable.Functions = EditFunctions.Edit | EditFunctions.Delete | EditFunctions.Create | EditFunctions.Undo | EditFunctions.Cancel;
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessStrucMembersRowObject";
                editorTable.Symbol = "ItemStructureElement";
                editorTable.Caption = dataAccessSystemHelper.ResTexts.GetText("StructureElements.Caption");
                editorTable.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("StructureElement.Caption");
                // New rows get the localized "new element" text as their starting name, written
                // into the member name column.
                editorTable.CreateAddRowService(dataAccessSystemHelper.ResTexts.GetText("StructureElement.New"), "TpdbStructMembers.Name");

                definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);

                // The name column is unique, so the table does not accept two members of one
                // structure with the same name.
                editorTable.Columns.Add("TpdbStructMembers.Name", typeof(string)).Unique = true;
                // CalculatedDataType is the data-type column the user sees. It is filled in
                // WriteInDataRow from DataType and StructID, and WriteInModelDefinition does not
                // read it back.
                editorTable.Columns.Add("CalculatedDataType", 2, false);
                editorTable.Columns.Add("DataType", 2, false);
                editorTable.Columns.Add("StructID", 0, false);
                editorTable.Columns.Add("FieldSize", 0, false);
                editorTable.Columns.Add("DefaultVal", string.Empty, false);
                editorTable.Columns.Add("MaxVal", 0.0, false);
                editorTable.Columns.Add("MinVal", 0.0, false);
                editorTable.Columns.Add("MaxValItem", string.Empty, false);
                editorTable.Columns.Add("MinValItem", string.Empty, false);
                // Options keeps the raw bit field, while the four boolean columns below show bits
                // 0 to 3 of it separately.
                editorTable.Columns.Add("Options", 0, false);
                editorTable.Columns.Add("OrderNum", (float)0.0, false);
                editorTable.Columns.Add("UnitClassIDDisplayDependent", 0, false);
                editorTable.Columns.Add("UnitClassIDItemDependent", 0, false);
                editorTable.Columns.Add("Comment", string.Empty, false);
                editorTable.Columns.Add("OPCKernel", false, false);
                editorTable.Columns.Add("Logging", false, false);
                editorTable.Columns.Add("PowerTags", false, false);
                editorTable.Columns.Add("ClientIntern", false, false);
                editorTable.Columns.Add("PlugInOptions", (int)PlugInFlags.None, false);
                // Added with no default value. WriteInModelDefinition gets the stored project ID
                // from the project engine, not from this column directly.
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));
                // Adds the text columns that Global.SetTextInfosToDataRow and
                // SetTextInfosToDefinition read and write.
                Global.CreateEditortableTextColumns(dataAccessSystemHelper.DataAccessSystem.ProjectEngine, editorTable);
                return editorTable;
            }

            /// <summary>
            /// Describes how each column is shown. Invisible entries keep DataType, StructID,
            /// Options and the flag columns in the table but out of view, and visible entries get
            /// an editor type, a caption key and, for free-text and item fields, their input rules.
            /// </summary>
            internal override MelveLor.PDB.Collections.ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                var configDict = new MelveLor.PDB.Collections.ConfigurationDictionary(dataAccessSystemHelper.ResTexts);
                configDict.AddInvisibleConfigurationEntry("DataType");
                configDict.AddInvisibleConfigurationEntry("StructID");

                var entry = configDict.AddVisibleConfigurationEntry("ParamNames", MelveLor.PDB.Collections.FieldType.String, "StructMember.Column.ParamNames");
                // ParamNames is added as a visible entry and then hidden at once, so it gets an
                // entry with a field type and caption but does not show.
                entry.Visible = false;

                configDict.AddInvisibleConfigurationEntry("Options");
                configDict.AddInvisibleConfigurationEntry("OPCKernel");
                configDict.AddInvisibleConfigurationEntry("Logging", "Item.Column.Logging");
                configDict.AddInvisibleConfigurationEntry("PowerTags", "Item.Column.PowerTags");
                configDict.AddInvisibleConfigurationEntry("ClientIntern");

                entry = configDict.AddVisibleConfigurationEntry("TpdbStructMembers.Name", MelveLor.PDB.Collections.FieldType.String, "StructMember.Column.Name");
                entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Identifier, viewNode.SystemType, viewNode.NodeType, true, entry.ClipboardName);
                // Frozen column indexes 1 and 2 keep Name and OrderNum fixed while the other
                // columns scroll.
                entry.FrozenColumnIndex = 1;

                entry = configDict.AddVisibleConfigurationEntry("OrderNum", MelveLor.PDB.Collections.FieldType.Float, "StructMember.Column.OrderNum");
                entry.FrozenColumnIndex = 2;

                entry = configDict.AddVisibleConfigurationEntry("MaxVal", MelveLor.PDB.Collections.FieldType.String, "StructMember.Column.MaxVal");
                entry = configDict.AddVisibleConfigurationEntry("MinVal", MelveLor.PDB.Collections.FieldType.String, "StructMember.Column.MinVal");
                entry = configDict.AddVisibleConfigurationEntry("MaxValItem", MelveLor.PDB.Collections.FieldType.StringItemSelection, "StructMember.Column.MaxValItem");
                // The min and max item columns open an item-selection dialog filtered by project
                // type and node, and they are checked with the identifier input rules.
                entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Item, viewNode.SystemType, viewNode.NodeType, true, entry.ClipboardName);
                entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Identifier, viewNode.SystemType, viewNode.NodeType, true, entry.ClipboardName);
                entry = configDict.AddVisibleConfigurationEntry("MinValItem", MelveLor.PDB.Collections.FieldType.StringItemSelection, "StructMember.Column.MinValItem");
                entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Item, viewNode.SystemType, viewNode.NodeType, true, entry.ClipboardName);
                entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Identifier, viewNode.SystemType, viewNode.NodeType, true, entry.ClipboardName);

                entry = configDict.AddVisibleConfigurationEntry("FieldSize", MelveLor.PDB.Collections.FieldType.Number, "StructMember.Column.FieldSize");
                entry = configDict.AddVisibleConfigurationEntry("Comment", MelveLor.PDB.Collections.FieldType.String, "StructMember.Column.Comment");
                entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Identifier, viewNode.SystemType, viewNode.NodeType, true, entry.ClipboardName);

                entry = configDict.AddVisibleConfigurationEntry("DefaultVal", MelveLor.PDB.Collections.FieldType.String, "StructMember.Column.DefaultVal");
                entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Identifier, viewNode.SystemType, viewNode.NodeType, true, entry.ClipboardName);

                entry = configDict.AddVisibleConfigurationEntry("UnitClassIDDisplayDependent", MelveLor.PDB.Collections.FieldType.Enumeration, "StructMember.Column.UnitClassIDDisplayDependent");
                entry.EnumerationValues = dataAccessSystemHelper.UnitClassHelper.GetUnitClassesDisplayEnumeration();
                entry = configDict.AddVisibleConfigurationEntry("UnitClassIDItemDependent", MelveLor.PDB.Collections.FieldType.Enumeration, "StructMember.Column.UnitClassIDItemDependent");
                entry.EnumerationValues = dataAccessSystemHelper.UnitClassHelper.GetUnitClassesProcessEnumeration();
                entry = configDict.AddVisibleConfigurationEntry("CalculatedDataType", MelveLor.PDB.Collections.FieldType.Enumeration, "StructMember.Column.DataType");
                // The choices for the visible data type come from StructureHelper with the
                // argument true, so the combined type values shown by CalculatedDataType can be
                // picked from one list.
                entry.EnumerationValues = dataAccessSystemHelper.StructureHelper.GetDataTypesEnumeration(true);
                return configDict;
            }

            /// <summary>
            /// Adds a grid row for a member unless the member is marked deleted, so deleted rows
            /// that are still in memory never appear in the editor.
            /// </summary>
            internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable, Row<TpdbStructMembersColumns> structMember)
            {
                if (structMember.State != RowState.Deleted)
                {
                    // The row is created through the row-info helper so it carries its link back
                    // to the member before any value is copied in.
                    var dataRow = definitionDataRowInfoHelper.NewDataRow(editorTable, structMember);
                    WriteInDataRow(viewNode, structMember, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }

            /// <summary>
            /// Copies a member's stored fields into a grid row. It does nothing when either
            /// argument is null.
            /// </summary>
            internal override void WriteInDataRow(Node viewNode, Row<TpdbStructMembersColumns> structMember, DataRow dataRow)
            {
                if (structMember != null && dataRow != null)
                {
                    dataRow["TpdbStructMembers.Name"] = structMember[TpdbStructMembersColumns.Name];
                    dataRow["DataType"] = structMember[TpdbStructMembersColumns.DataType];

                    // CalculatedDataType combines two fields. StructID 0 shows DataType itself. A
                    // positive StructID 5 gives 5 + 0x10000 = 65541. A negative StructID is copied
                    // as it is.
                    if ((int)structMember[TpdbStructMembersColumns.StructID] == 0)
                    {
                        dataRow["CalculatedDataType"] = structMember[TpdbStructMembersColumns.DataType];
                    }
                    else if ((int)structMember[TpdbStructMembersColumns.StructID] > 0)
                    {
                        dataRow["CalculatedDataType"] = (int)structMember[TpdbStructMembersColumns.StructID] + 0x10000;
                    }
                    else
                    {
                        dataRow["CalculatedDataType"] = (int)structMember[TpdbStructMembersColumns.StructID];
                    }
                    dataRow["StructID"] = structMember[TpdbStructMembersColumns.StructID];

                    dataRow["DefaultVal"] = structMember[TpdbStructMembersColumns.DefaultVal];
                    dataRow["FieldSize"] = structMember[TpdbStructMembersColumns.FieldSize];
                    dataRow["OrderNum"] = structMember[TpdbStructMembersColumns.OrderNum];
                    dataRow["MaxVal"] = structMember[TpdbStructMembersColumns.MaxVal];
                    dataRow["MinVal"] = structMember[TpdbStructMembersColumns.MinVal];
                    dataRow["MaxValItem"] = structMember[TpdbStructMembersColumns.MaxValItem];
                    dataRow["MinValItem"] = structMember[TpdbStructMembersColumns.MinValItem];

                    dataRow["UnitClassIDDisplayDependent"] = structMember[TpdbStructMembersColumns.UnitClassIDDisplayDependent];
                    dataRow["UnitClassIDItemDependent"] = structMember[TpdbStructMembersColumns.UnitClassIDItemDependent];
                    dataRow["Comment"] = structMember[TpdbStructMembersColumns.Comment];
                    // The stored Options integer is kept whole and is also split into bits 0 to 3
                    // for the four checkbox columns.
                    var options = (int)structMember[TpdbStructMembersColumns.Options];
                    dataRow["Options"] = options;
                    dataRow["OPCKernel"] = options.GetBlobModeBit(0);
                    dataRow["Logging"] = options.GetBlobModeBit(1);
                    dataRow["PowerTags"] = options.GetBlobModeBit(2);
                    dataRow["ClientIntern"] = options.GetBlobModeBit(3);
                    dataRow["PlugInOptions"] = structMember[TpdbStructMembersColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = structMember[TpdbStructMembersColumns.PlugInSourceProjectID];
                    // Text info comes from the text row among the member's parent rows, if there
                    // is one.
                    Global.SetTextInfosToDataRow(dataAccessSystemHelper.DataAccessSystem.ProjectEngine, Global.GetText(structMember.ParentRows), dataRow);
                }
            }

            /// <summary>
            /// Writes one grid row back into a member row. It is used both for new members, after
            /// CreateNewStructMember, and for modified ones.
            /// </summary>
            internal override void WriteInModelDefinition(Node viewNode, Row<TpdbStructMembersColumns> structMember, DataRowInfo dataRowInfo)
            {
                var structDef = definitionViewNodeHelper.GetDefinition(viewNode);
                // The linked text row is looked up once. It may be null, and then the rename below
                // leaves the text alone.
                var text = Global.GetText(structMember.ParentRows);

                // The name and the text name are written only when the name actually changed. For
                // example, renaming a member of structure Motor to Speed sets the text name to
                // "Motor.Speed".
                if ((string)structMember[TpdbStructMembersColumns.Name] != (string)dataRowInfo.GetValue("TpdbStructMembers.Name", string.Empty))
                {
                    structMember[TpdbStructMembersColumns.Name] = dataRowInfo.GetValue("TpdbStructMembers.Name", string.Empty);
                    if (text != null)
                    {
                        text[TidxTextsColumns.Name] = structDef[TpdbStructDefsColumns.Name]?.ToString() + "." + structMember[TpdbStructMembersColumns.Name]?.ToString();
                    }
                }
                // Each field falls back to its grid column's default value when the row has no
                // value for it, so the schema defaults in GetEditorTable decide what is stored in
                // that case.
                structMember[TpdbStructMembersColumns.DefaultVal] = dataRowInfo.GetValue("DefaultVal", dataRowInfo.DataRow.Table.Columns["DefaultVal"].DefaultValue);
                structMember[TpdbStructMembersColumns.FieldSize] = dataRowInfo.GetValue("FieldSize", dataRowInfo.DataRow.Table.Columns["FieldSize"].DefaultValue);
                structMember[TpdbStructMembersColumns.OrderNum] = dataRowInfo.GetValue("OrderNum", dataRowInfo.DataRow.Table.Columns["OrderNum"].DefaultValue);
                structMember[TpdbStructMembersColumns.MaxVal] = dataRowInfo.GetValue("MaxVal", dataRowInfo.DataRow.Table.Columns["MaxVal"].DefaultValue);
                structMember[TpdbStructMembersColumns.MinVal] = dataRowInfo.GetValue("MinVal", dataRowInfo.DataRow.Table.Columns["MinVal"].DefaultValue);
                structMember[TpdbStructMembersColumns.MaxValItem] = dataRowInfo.GetValue("MaxValItem", dataRowInfo.DataRow.Table.Columns["MaxValItem"].DefaultValue);
                structMember[TpdbStructMembersColumns.MinValItem] = dataRowInfo.GetValue("MinValItem", dataRowInfo.DataRow.Table.Columns["MinValItem"].DefaultValue);

                structMember[TpdbStructMembersColumns.Comment] = dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
                // The stored type comes from the hidden DataType column, while the referenced
                // structure is stored separately from StructID in the next step.
                structMember[TpdbStructMembersColumns.DataType] = dataRowInfo.GetValue("DataType", dataRowInfo.DataRow.Table.Columns["DataType"].DefaultValue);

                // These relationship steps also run in CreateNewStructMember, so a new member goes
                // through them twice with the same grid values.
                SetStructElementStructIDRelationShip(dataRowInfo, structMember);
                SetStructElementUnitClasssDisplayRelationShip(dataRowInfo, structMember);
                SetStructElementUnitClasssItemRelationShip(dataRowInfo, structMember);

                // Options is rebuilt from zero, so only bits 0 to 3, taken from the four boolean
                // columns, are kept. Any other bits in the stored value are cleared.
                var options = 0;
                options = options.SetBlobModeBit(0, (bool)dataRowInfo.GetValue("OPCKernel", dataRowInfo.DataRow.Table.Columns["OPCKernel"].DefaultValue));
                options = options.SetBlobModeBit(1, (bool)dataRowInfo.GetValue("Logging", dataRowInfo.DataRow.Table.Columns["Logging"].DefaultValue));
                options = options.SetBlobModeBit(2, (bool)dataRowInfo.GetValue("PowerTags", dataRowInfo.DataRow.Table.Columns["PowerTags"].DefaultValue));
                options = options.SetBlobModeBit(3, (bool)dataRowInfo.GetValue("ClientIntern", dataRowInfo.DataRow.Table.Columns["ClientIntern"].DefaultValue));
                structMember[TpdbStructMembersColumns.Options] = options;
                structMember[TpdbStructMembersColumns.PlugInOptions] = (int)dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                structMember[TpdbStructMembersColumns.PlugInSourceProjectID] = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
                Global.SetTextInfosToDefinition(dataAccessSystemHelper.DataAccessSystem.ProjectEngine, dataRowInfo, text);
            }

            /// <summary>
            /// Creates, stores and links a new member row for an added grid row, then registers it
            /// with the row-info helper so later lookups from the grid row find it.
            /// </summary>
            private Row<TpdbStructMembersColumns> CreateNewStructMember(Node viewNode, DataRowInfo dataRowInfo)
            {
                var structMember = tpdbStructMembersAll.NewRow();
                // PlugInOptions starts at 0, and the name is taken from the row info before the
                // row is added to the table.
                structMember[TpdbStructMembersColumns.PlugInOptions] = 0;
                structMember[TpdbStructMembersColumns.Name] = dataRowInfo.Name;
                tpdbStructMembersAll.AddRow(structMember);

                var structDef = definitionViewNodeHelper.GetDefinition(viewNode);
                // Links the new member to the structure definition that owns the view node.
                structDef.Table.SetRelationShipToFirstMatch(structDef, structMember);

                SetStructElementStructIDRelationShip(dataRowInfo, structMember);
                SetStructElementUnitClasssDisplayRelationShip(dataRowInfo, structMember);
                SetStructElementUnitClasssItemRelationShip(dataRowInfo, structMember);

                // Looks for a text row already among the member's parent rows. A new text is
                // created only when none exists and the root group is available.
                var srcText = structMember.ParentRows.FirstOrDefault(r => r is Row<TidxTextsColumns>) as Row<TidxTextsColumns>;
                if (rootTextGroup != null)
                {
                    if (srcText == null)
                    {
                        var text = tidxTextsAll.NewRow();
                        Global.SetTextDefaultValues(text);
                        // The text name follows the pattern "StructureName.MemberName", the same
                        // pattern WriteInModelDefinition uses when a member is renamed.
                        text[TidxTextsColumns.Name] = structDef[TpdbStructDefsColumns.Name]?.ToString() + "." + dataRowInfo.Name;
                        tidxTextsAll.AddRow(text);
                        text.Table.SetRelationShipToFirstMatch(text, structMember);
                        // The new text is added to the table and linked to the member before it is
                        // attached to the ItemSystem root group.
                        tidxGroupsAll.SetRelationShipToFirstMatch(rootTextGroup, text);
                    }
                }

                definitionDataRowInfoHelper.SetDefinition(dataRowInfo, structMember);
                return structMember;
            }

            /// <summary>
            /// Stores the referenced structure ID. A nonzero ID is linked to the matching structure
            /// definition when one is found, and the ID itself is written whether or not a match
            /// exists. Zero clears the reference to 0.
            /// </summary>
            private void SetStructElementStructIDRelationShip(DataRowInfo dataRowInfo, Row<TpdbStructMembersColumns> structMember)
            {
                var structID = (int)dataRowInfo.GetValue("StructID", 0);
                if (structID != 0)
                {
                    var structDef = tpdbStructDefsAll.Rows.FirstOrDefault(x => (int)x[TpdbStructDefsColumns.ID] == structID);
                    structDef?.Table.SetRelationShip(structDef, structMember, TpdbStructMembersColumns.StructID);
                    structMember[TpdbStructMembersColumns.StructID] = structID;
                }
                else
                {
                    structMember[TpdbStructMembersColumns.StructID] = 0;
                }
            }

            /// <summary>
            /// A nonzero display unit class is linked only when a unit class with that ID exists,
            /// and if none exists the member's stored value is left as it was. Zero writes the grid
            /// value, with the column default as fallback.
            /// </summary>
            private void SetStructElementUnitClasssDisplayRelationShip(DataRowInfo dataRowInfo, Row<TpdbStructMembersColumns> structMember)
            {
                var unitClassDisplayDependent = (int)dataRowInfo.GetValue("UnitClassIDDisplayDependent", 0);
                if (unitClassDisplayDependent != 0)
                {
                    var unitClassDisplay = tpdbUnitClassesAll.Rows.FirstOrDefault(x => (int)x[TpdbUnitClassesColumns.ID] == unitClassDisplayDependent);
                    if (unitClassDisplay != null)
                    {
                        unitClassDisplay.Table.SetRelationShip(unitClassDisplay, structMember, TpdbStructMembersColumns.UnitClassIDDisplayDependent);
                    }
                }
                else
                {
                    structMember[TpdbStructMembersColumns.UnitClassIDDisplayDependent] = dataRowInfo.GetValue("UnitClassIDDisplayDependent", dataRowInfo.DataRow.Table.Columns["UnitClassIDDisplayDependent"].DefaultValue);
                }
            }

            /// <summary>
            /// Same rules as the display unit class, applied to the item-dependent unit class
            /// column.
            /// </summary>
            private void SetStructElementUnitClasssItemRelationShip(DataRowInfo dataRowInfo, Row<TpdbStructMembersColumns> structMember)
            {
                var unitClassItemDependent = (int)dataRowInfo.GetValue("UnitClassIDItemDependent", 0);
                if (unitClassItemDependent != 0)
                {
                    var unitClassItem = tpdbUnitClassesAll.Rows.FirstOrDefault(x => (int)x[TpdbUnitClassesColumns.ID] == unitClassItemDependent);
                    if (unitClassItem != null)
                    {
                        unitClassItem.Table.SetRelationShip(unitClassItem, structMember, TpdbStructMembersColumns.UnitClassIDItemDependent);
                    }
                }
                else
                {
                    structMember[TpdbStructMembersColumns.UnitClassIDItemDependent] = dataRowInfo.GetValue("UnitClassIDItemDependent", dataRowInfo.DataRow.Table.Columns["UnitClassIDItemDependent"].DefaultValue);
                }
            }

            /// <summary>
            /// Deletes the given member rows from the members table, waiting on each asynchronous
            /// delete before starting the next.
            /// </summary>
            private void DeleteStructMembers(List<Row<TpdbStructMembersColumns>> structMembersToDelete)
            {
                // Deletions complete one at a time, in the order they were collected, before this
                // method returns.
                foreach (var item in structMembersToDelete)
                {
                    tpdbStructMembersAll.DeleteRowAsync(item).GetAwaiter().GetResult();
                }
            }
        }
    }
}
