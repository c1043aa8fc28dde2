/*
 * Keeps the project's structure definitions, the rows of the TpdbStructDefs table, in step with
 * the node tree and with the EditorTable grids shown to the user. StructureHelper is a thin
 * adapter: each base override forwards to the nested GroupDefinitionHelper, which turns rows into
 * tree nodes and grid rows and writes grid edits back into rows. Each tree node keeps its row in a
 * "ModelDefinition" DB parameter, and edited grid rows are read back through a "ModelDefinition"
 * value, which is how an edit finds its row again. Saving a grid applies deletions, then
 * additions, then modifications, and only then accepts the table's changes. A cached data-type
 * list, made of built-in VT types plus one entry per structure, is cleared whenever a structure is
 * added, renamed or deleted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Structure
{
    internal class StructureHelper : GroupsHelper<DataAccessSystemHelper>
    {
        private readonly DataAccessSystemHelper dataAccessSystemHelper;
        /// <summary>
        /// Built in the constructor from the same DataAccessSystemHelper; every override below
        /// delegates to it, so it holds all state, including the data-type cache.
        /// </summary>
        private readonly GroupDefinitionHelper definitionHelper;

        public StructureHelper(DataAccessSystemHelper dataAccessSystemHelper)
            : base(dataAccessSystemHelper)
        {
            this.dataAccessSystemHelper = dataAccessSystemHelper;
            this.definitionHelper = new GroupDefinitionHelper(this.dataAccessSystemHelper);
        }

        #region overrides in base

        /// <summary>
        /// Creates one tree node per structure row under the given parent, raising no node-added
        /// events.
        /// </summary>
        internal override void Initialize(Node viewNodeParent)
        {
            this.definitionHelper.Initialize(viewNodeParent);
        }

        internal override Node CreateNewViewNode(Node viewNodeParent)
        {
            // Passing false means no OnAfterNodeAdded event is raised for the new node.
            return this.definitionHelper.AddDefinition(viewNodeParent, false);
        }

        internal override bool RemoveViewNode(Node viewNodeDelete)
        {
            // Passing false means no OnBeforeNodeDeleted event is raised.
            return this.definitionHelper.RemoveDefinition(viewNodeDelete, false);
        }

        internal override EditorTable GetParameterForView(Node viewNode)
        {
            // Gives null when the node carries no structure row; otherwise a table holding that
            // one structure.
            EditorTable result = this.definitionHelper.GetDefinition(viewNode);
            if (result != null)
            {
                result.ParentNode = viewNode;
                // Accepting here marks the filled rows as unchanged, so a later EditorTableHelper
                // reports only the user's own edits as added, modified or deleted.
                result.AcceptChanges();
                // Closes the BeginInit started in GetEditorTable.
                result.EndInit();
                return result;
            }
            else
            {
                return null;
            }
        }

        internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
        {
            this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);

            //ModifyDefinitions
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            // The lookup goes through the node's parent, taken from FlatNodes by ParentKey,
            // because ModifyDefinition searches for the view node below a parent; only the first
            // modified row is written back.
            this.definitionHelper.ModifyDefinition(
                this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes[viewNode.ParentKey],
                editorTableHelper.ModifiedRows[0]);

            // Accepting after writing keeps the same edits from being reported and applied again.
            editorTable.AcceptChanges();
            return;
        }

        internal override EditorTable GetGroupsForView(Node viewNode)
        {
            EditorTable result = this.definitionHelper.GetDefinitions(viewNode);
            if (result != null)
            {
                result.ParentNode = viewNode;
                result.AcceptChanges();
                result.EndInit();
                return result;
            }
            else
            {
                return null;
            }

        }

        internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
        {
            this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);

            //DeleteDefinitions
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
            // The three passes read the deleted, added and modified rows of the same
            // EditorTableHelper, in that order.
            this.definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);

            //CreateNewDefinitions
            this.definitionHelper.AddDefinitions(viewNode, editorTableHelper);

            //ModifyDefinitions
            this.definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);

            editorTable.AcceptChanges();
            return;
        }

        #endregion

        #region helper methods
        /// <summary>
        /// Passing true returns the list built from VT types that include the bit type.
        /// </summary>
        internal EnumerationValueCollection GetDataTypesEnumeration(bool width_VT_Bit)
        {
            return this.definitionHelper.GetDataTypesEnumeration(width_VT_Bit);
        }
        #endregion helper methods

        /// <summary>
        /// Does the actual work: reads TpdbStructDefs rows into nodes and grid rows, writes grid
        /// edits back into rows, and caches the data-type lists.
        /// </summary>
        private class GroupDefinitionHelper : GroupDefinitionHelper<DataAccessSystemHelper, Row<TpdbStructDefsColumns>>
        {
            private readonly DataAccessSystemHelper dataAccessSystemHelper;
            /// <summary>
            /// Fetched once in the constructor; every structure row is created, read and deleted
            /// through this table.
            /// </summary>
            private readonly TpdbStructDefs tpdbStructDefsAll;
            /// <summary>
            /// Text for "Structure.New", used as the start of default names such as the prefix
            /// followed by 1.
            /// </summary>
            private readonly string definitionDefaultPrefix;
            /// <summary>
            /// Cached list built from VT types without the bit type; null means it must be rebuilt.
            /// It and the next field are always built and cleared together.
            /// </summary>
            private EnumerationValueCollection dataTypesEnumeration;
            private EnumerationValueCollection dataTypesEnumerationWidthVTBit;

            /// <summary>
            /// Reads a structure row from a view node and finds the view node for a row.
            /// </summary>
            private readonly DefinitionViewNodeHelper<Row<TpdbStructDefsColumns>> definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TpdbStructDefsColumns>>();
            /// <summary>
            /// Adds the columns that tie a grid row to its structure row and sets or reads that
            /// link.
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TpdbStructDefsColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TpdbStructDefsColumns>>();

            internal GroupDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper)
                : base(dataAccessSystemHelper)
            {
                this.dataAccessSystemHelper = dataAccessSystemHelper;
                this.tpdbStructDefsAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbStructDefs>();
                this.definitionDefaultPrefix = this.dataAccessSystemHelper.ResTexts.GetText("Structure.New");
            }

            #region overrides in base

            internal override void Initialize(Node viewNode)
            {
                foreach (Row<TpdbStructDefsColumns> structure in this.tpdbStructDefsAll.Rows)
                {
                    AddViewNode(viewNode, structure, false);
                }
            }

            /// <summary>
            /// Snapshots the rows with ToList before filling; rows in Deleted state are left out by
            /// CreateNewDataRow.
            /// </summary>
            internal override EditorTable GetDefinitions(Node viewNode)
            {
                EditorTable editorTable = GetEditorTable(viewNode);

                if ((editorTable != null) && (this.tpdbStructDefsAll != null))
                {
                    foreach (Row<TpdbStructDefsColumns> structure in this.tpdbStructDefsAll.Rows.ToList())
                    {
                        CreateNewDataRow(editorTable, structure);
                    }
                }

                // Plug-in flags and plug-in source projects are added after the structure rows are
                // filled.
                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, false);
                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);

                return editorTable;
            }

            internal override EditorTable GetDefinition(Node viewNode)
            {
                EditorTable result = null;
                // Returns null when the node holds no structure row, leaving the result null.
                Row<TpdbStructDefsColumns> structure = this.definitionViewNodeHelper.GetDefinition(viewNode);
                if (structure != null)
                {
                    result = GetEditorTable(viewNode);
                    CreateNewDataRow(result, structure);
                }

                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, result, false);
                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(result);

                return result;
            }

            internal override void AddDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                // Each added grid row gets a new table row, its grid values copied in, and a tree
                // node with an OnAfterNodeAdded event.
                foreach (DataRowInfo addedRow in editorTableHelper.AddedRows)
                {
                    Row<TpdbStructDefsColumns> structureNew = CreateNewStructure(addedRow.DataRow, addedRow.Name);
                    WriteInObject(structureNew, addedRow, null);
                    AddViewNode(viewNodeParent, structureNew, true);
                }
            }

            /// <summary>
            /// Builds a temporary grid with one row under a fresh default name, creates the
            /// matching structure row from it, and adds a tree node for it.
            /// </summary>
            internal override Node AddDefinition(Node viewNodeParent, bool withEvent)
            {
                // The temporary table is only a vehicle for the new row and is disposed on leaving
                // the block.
                using (EditorTable editorTable = GetEditorTable(viewNodeParent))
                {
                    if (editorTable != null)
                    {
                        string name = GetObjectDefaultName(viewNodeParent, this.definitionDefaultPrefix);
                        Row<TpdbStructDefsColumns> structureNew = CreateNewStructure(this.definitionDataRowInfoHelper.AddNewDataRow(editorTable, "Name", name), name);
                        EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");
                        // EditorTableHelper sees just the one row added above, so index 0 is that
                        // row; the last argument is not read by WriteInObject.
                        WriteInObject(structureNew, editorTableHelper.AddedRows[0], string.Empty);

                        return AddViewNode(viewNodeParent, structureNew, withEvent);
                    }
                }

                // Reached only when GetEditorTable returns null.
                return null;
            }

            internal override void RemoveDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                // Maps each deleted grid row to its structure row and the tree node under the
                // given parent.
                Dictionary<Row<TpdbStructDefsColumns>, Node> definitionToNodeList = this.definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.DeletedRows);
                foreach (Row<TpdbStructDefsColumns> structureDelete in definitionToNodeList.Keys)
                {
                    // Deletes the row, raises OnBeforeNodeDeleted and removes the node for each
                    // pair.
                    RemoveStructure(definitionToNodeList[structureDelete], structureDelete, true);
                }
            }

            internal override bool RemoveDefinition(Node viewNodeDelete, bool withEvent)
            {
                Row<TpdbStructDefsColumns> structure = this.definitionViewNodeHelper.GetDefinition(viewNodeDelete);
                // False when the node holds no structure row; otherwise RemoveStructure, which
                // always returns true.
                return (structure != null) && RemoveStructure(viewNodeDelete, structure, withEvent);
            }

            internal override void ModifyDefinitions(Node viewNodeParent, EditorTableHelper editorTableHelper)
            {
                // ConvertAll only widens each modified row to DataRowInfo so it can be used for
                // the row-to-node lookup.
                Dictionary<Row<TpdbStructDefsColumns>, Node> definitionNodeList = this.definitionViewNodeHelper.GetDefinitionToNodeList(viewNodeParent, editorTableHelper.ModifiedRows.ConvertAll<DataRowInfo>(x => x));
                foreach (DataRowInfoModified modifiedRow in editorTableHelper.ModifiedRows)
                {
                    // A null modified row gives a null structure, and ModifyDefinition then does
                    // nothing.
                    Row<TpdbStructDefsColumns> structureUpdated = (Row<TpdbStructDefsColumns>)modifiedRow?.DataRow["ModelDefinition"];
                    // When the row has no node under the parent, null is passed, so only the table
                    // row is updated and no node changes or event follow.
                    ModifyDefinition(modifiedRow, structureUpdated, (structureUpdated != null) && definitionNodeList.ContainsKey(structureUpdated) ? definitionNodeList[structureUpdated] : null);
                }
            }

            internal override void ModifyDefinition(Node viewNodeParent, DataRowInfoModified dataRowInfoModified)
            {
                Row<TpdbStructDefsColumns> structureUpdated = (Row<TpdbStructDefsColumns>)dataRowInfoModified?.DataRow["ModelDefinition"];
                // Finds the node for the row among the parent's children, so the node's text can
                // follow a rename.
                ModifyDefinition(dataRowInfoModified, structureUpdated, this.definitionViewNodeHelper.FindViewNode(viewNodeParent, structureUpdated));
            }

            /// <summary>
            /// Returns an empty table still in BeginInit state; callers fill it and then call
            /// EndInit.
            /// </summary>
            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                // The add-row service names new rows from the "Structure.New" text through the
                // Name column.
                editorTable.CreateAddRowService(this.dataAccessSystemHelper.ResTexts.GetText("Structure.New"), "Name");

                editorTable.Functions =
                      EditFunctions.AddRow
                    | EditFunctions.DeleteRow
                    | EditFunctions.ReplaceRow
                    ;
                editorTable.Symbol = "ItemStructure";
                editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.StructureNode";
                editorTable.Caption = this.dataAccessSystemHelper.ResTexts.GetText("Structures.Caption");
                editorTable.CaptionItems = this.dataAccessSystemHelper.ResTexts.GetText("Structure.Caption");

                // Link columns go in before the data columns.
                this.definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);

                // These column names must match the keys read and written in WriteInDataRow,
                // WriteInObject and GetConfiguration.
                editorTable.Columns.Add("ID", 0, false);
                editorTable.Columns.Add("Name", string.Empty, true);
                editorTable.Columns.Add("OrderByOffset", false, false);
                editorTable.Columns.Add("Comment", string.Empty, false);
                editorTable.Columns.Add("PlugInOptions", 0, false);
                // Added by type alone, with no default value, unlike the columns above.
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));
                return editorTable;
            }

            /// <summary>
            /// ID stays hidden; Name and Comment are visible text fields and OrderByOffset a
            /// checkbox.
            /// </summary>
            internal override ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                ConfigurationDictionary configuration = new ConfigurationDictionary(this.dataAccessSystemHelper.ResTexts);
                ConfigurationEntry configurationEntry = null;

                configuration.AddInvisibleConfigurationEntry("ID");
                configurationEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.Text, "Structure.Parameter.Name");
                // Freezes the Name column at grid index 1 so it stays visible while scrolling.
                configurationEntry.FrozenColumnIndex = 1;
                // Rejected characters for Name depend on the node's system type and node type.
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.NormalFile, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName, -1);
                configurationEntry = configuration.AddVisibleConfigurationEntry("Comment", FieldType.Text, "Structure.Parameter.Comment");
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.NormalFile, viewNode.SystemType, viewNode.NodeType, false, configurationEntry.ClipboardName, -1);
                configuration.AddVisibleConfigurationEntry("OrderByOffset", FieldType.Check, "Structure.Parameter.OrderByOffset");

                return configuration;
            }

            /// <summary>
            /// Builds the node, registers it under SystemRoot, and raises OnAfterNodeAdded only
            /// when withEvent is true.
            /// </summary>
            internal override Node AddViewNode(Node viewNodeParent, Row<TpdbStructDefsColumns> structure, bool withEvent)
            {
                Node viewNode = CreateNewViewNode(viewNodeParent, structure);
                this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.AddSubNode(viewNode);

                if (withEvent)
                {
                    this.dataAccessSystemHelper.DataAccessSystem.OnAfterNodeAdded(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
                }

                return viewNode;
            }

            /// <summary>
            /// Example: a row with ID 7 and Name "Motor" gives a node keyed "Structure7" with text
            /// "Motor"; a null or DBNull PlugInOptions is read as 0.
            /// </summary>
            internal override Node CreateNewViewNode(Node viewNodeParent, Row<TpdbStructDefsColumns> structure)
            {
                int id = (int)structure[TpdbStructDefsColumns.ID];
                string name = (string)structure[TpdbStructDefsColumns.Name];
                int planInOptions = structure[TpdbStructDefsColumns.PlugInOptions] == null || structure[TpdbStructDefsColumns.PlugInOptions] == DBNull.Value ? 0 : (int)structure[TpdbStructDefsColumns.PlugInOptions];

                string symbol = "ItemStructure";
                EditFunctions functions = EditFunctions.DeleteItem;

                Node result = this.CreateStructure(NodeTypes.Structure, name, "Structure" + id.ToString(), viewNodeParent.Key, symbol, functions);
                // The row is stored on the node so later edits and deletes can find it; the "Name"
                // parameter is updated again on rename.
                result.DBParameters.Add("ModelDefinition", new DBParameter(structure));
                result.DBParameters.Add("Name", new DBParameter(name));

                this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToNodeParameters(result, planInOptions);

                return result;
            }

            internal override void CreateNewDataRow(EditorTable editorTable, Row<TpdbStructDefsColumns> structure)
            {
                // Rows in Deleted state are skipped, so removed structures not yet saved do not
                // show in the grid.
                if (structure.State != RowState.Deleted)
                {
                    DataRow dataRow = this.definitionDataRowInfoHelper.NewDataRow(editorTable, structure);
                    WriteInDataRow(structure, dataRow);
                    editorTable.Rows.Add(dataRow);
                }
            }

            /// <summary>
            /// Copies six fields from row to grid; a null row or grid row leaves everything
            /// unchanged.
            /// </summary>
            internal override void WriteInDataRow(Row<TpdbStructDefsColumns> structure, DataRow dataRow)
            {
                if ((structure != null) && (dataRow != null))
                {
                    dataRow["ID"] = structure[TpdbStructDefsColumns.ID];
                    dataRow["Name"] = structure[TpdbStructDefsColumns.Name];
                    dataRow["OrderByOffset"] = structure[TpdbStructDefsColumns.OrderByOffset];
                    dataRow["Comment"] = structure[TpdbStructDefsColumns.Comment];
                    dataRow["PlugInOptions"] = structure[TpdbStructDefsColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = structure[TpdbStructDefsColumns.PlugInSourceProjectID];
                }
            }

            /// <summary>
            /// Writes grid values into the structure row; a name change also updates member texts
            /// and clears the data-type cache.
            /// </summary>
            internal override void WriteInObject(Row<TpdbStructDefsColumns> structure, DataRowInfo dataRowInfo, object dummyName)
            {
                // String != compares ordinally and case-sensitively, so changing "Motor" to
                // "motor" counts as a rename.
                if ((string)structure[TpdbStructDefsColumns.Name] != (string)dataRowInfo.GetValue("Name", string.Empty))
                {
                    // Runs before Name is overwritten, because the old name is still read from the
                    // row here.
                    RenameTextNames(structure, structure[TpdbStructDefsColumns.Name].ToString(), (string)dataRowInfo.GetValue("Name", string.Empty));
                    structure[TpdbStructDefsColumns.Name] = (string)dataRowInfo.GetValue("Name", string.Empty);
                    SetDataTypesEnumerationDirty();
                }

                // A value missing from the grid row falls back to that column's default, such as
                // false for OrderByOffset.
                structure[TpdbStructDefsColumns.OrderByOffset] = dataRowInfo.GetValue("OrderByOffset", dataRowInfo.DataRow.Table.Columns["OrderByOffset"].DefaultValue);
                structure[TpdbStructDefsColumns.Comment] = dataRowInfo.GetValue("Comment", dataRowInfo.DataRow.Table.Columns["Comment"].DefaultValue);
                structure[TpdbStructDefsColumns.PlugInOptions] = dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                // The source project ID comes from the project engine, not from a grid column.
                structure[TpdbStructDefsColumns.PlugInSourceProjectID] = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
            }

            /// <summary>
            /// Counts up from 1 and compares in lower case: with prefix "New" and existing names
            /// "new1" and "New2", "New1" and "New2" are taken, so "New3" is returned.
            /// </summary>
            internal override string GetObjectDefaultName(Node viewNodeParent, string defaultPrefix)
            {
                List<string> existingNames = GetExistingStructureNames();

                string name;
                int i = 1;
                do
                {
                    name = defaultPrefix + i++;
                } while (existingNames.Contains(name.ToLowerInvariant()));

                return name;
            }

            /// <summary>
            /// Rebuilds both lists when either is null, then returns the one chosen by
            /// width_VT_Bit.
            /// </summary>
            internal EnumerationValueCollection GetDataTypesEnumeration(bool width_VT_Bit)
            {
                if ((this.dataTypesEnumeration == null) || (this.dataTypesEnumerationWidthVTBit == null))
                {
                    this.dataTypesEnumeration = new EnumerationValueCollection();
                    this.dataTypesEnumeration.AddRange(VTTypeHelper.GetVTTypeEnumeration(false));

                    this.dataTypesEnumerationWidthVTBit = new EnumerationValueCollection();
                    this.dataTypesEnumerationWidthVTBit.AddRange(VTTypeHelper.GetVTTypeEnumeration(true));

                    // Structures are appended after the VT types, sorted by name.
                    foreach (Row<TpdbStructDefsColumns> structureDef in this.tpdbStructDefsAll.Rows.ToList().OrderBy(x => x[TpdbStructDefsColumns.Name]))
                    {
                        // Negative IDs are kept; others are offset by 65536, so ID 5 becomes 65541
                        // and ID -3 stays -3.
                        EnumerationValue enumValue = ((int)structureDef[TpdbStructDefsColumns.ID] < 0) ? new EnumerationValue((int)structureDef[TpdbStructDefsColumns.ID], (string)structureDef[TpdbStructDefsColumns.Name]) :
                            new EnumerationValue((int)structureDef[TpdbStructDefsColumns.ID] + 65536, (string)structureDef[TpdbStructDefsColumns.Name]);

                        this.dataTypesEnumeration.Add(enumValue);
                        // The same EnumerationValue object goes into both lists.
                        this.dataTypesEnumerationWidthVTBit.Add(enumValue);
                    }
                }

                return width_VT_Bit ? this.dataTypesEnumerationWidthVTBit : this.dataTypesEnumeration;
            }

            #endregion overrides in base

            #region helper methods

            /// <summary>
            /// Clearing both fields forces the next GetDataTypesEnumeration call to rebuild from
            /// the current rows.
            /// </summary>
            private void SetDataTypesEnumerationDirty()
            {
                this.dataTypesEnumeration = null;
                this.dataTypesEnumerationWidthVTBit = null;
            }

            /// <summary>
            /// Writes the grid values into the row, then, when a node is given, updates its text,
            /// its "Name" parameter and plug-in flags, and raises OnAfterNodeUpdated.
            /// </summary>
            private void ModifyDefinition(DataRowInfoModified dataRowInfoModified, Row<TpdbStructDefsColumns> structure, Node nodeUpdated)
            {
                if (structure != null)
                {
                    // Writes to the row held in the grid row's "ModelDefinition" value, which both
                    // callers also pass as structure.
                    WriteInObject((Row<TpdbStructDefsColumns>)dataRowInfoModified.DataRow["ModelDefinition"], dataRowInfoModified, null);

                    if (nodeUpdated != null)
                    {
                        nodeUpdated.Text = (string)structure[TpdbStructDefsColumns.Name];
                        // This key must equal the "Name" parameter added in CreateNewViewNode.
                        nodeUpdated.DBParameters[TpdbStructDefsColumns.Name.ToString()].Value = (string)structure[TpdbStructDefsColumns.Name];

                        this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.UpdatePlugInFlagsInNodeParameters(nodeUpdated, dataRowInfoModified.DataRow);
                        this.dataAccessSystemHelper.DataAccessSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.Structure, nodeUpdated.Key));
                    }
                }
            }


            /// <summary>
            /// Collects every row's name in lower invariant case for the case-insensitive check in
            /// GetObjectDefaultName.
            /// </summary>
            private List<string> GetExistingStructureNames()
            {
                List<string> existingTypeNames = new List<string>();
                List<Row<TpdbStructDefsColumns>> structureList = this.tpdbStructDefsAll.Rows.ToList();
                foreach (Row<TpdbStructDefsColumns> structure in structureList)
                {
                    existingTypeNames.Add(structure[TpdbStructDefsColumns.Name].ToString().ToLowerInvariant());
                }
                return existingTypeNames;
            }

            /// <summary>
            /// Deletes the row before the event, and raises OnBeforeNodeDeleted while the node is
            /// still under SystemRoot; always returns true.
            /// </summary>
            private bool RemoveStructure(Node viewNodeDelete, Row<TpdbStructDefsColumns> structureDelete, bool withEvent)
            {
                DeleteStructure(structureDelete);

                if (withEvent)
                {
                    this.dataAccessSystemHelper.DataAccessSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.Structure, viewNodeDelete.Key));
                }

                this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.RemoveSubNode(viewNodeDelete);
                return true;
            }

            /// <summary>
            /// Creates and adds a table row with PlugInOptions 0 and the given name, links the grid
            /// row to it, and clears the data-type cache.
            /// </summary>
            private Row<TpdbStructDefsColumns> CreateNewStructure(DataRow dataRow, string name)
            {
                Row<TpdbStructDefsColumns> structure = tpdbStructDefsAll.NewRow();
                structure[TpdbStructDefsColumns.PlugInOptions] = 0;
                structure[TpdbStructDefsColumns.Name] = name;
                tpdbStructDefsAll.AddRow(structure, false);

                this.definitionDataRowInfoHelper.SetDefinition(dataRow, structure);
                SetDataTypesEnumerationDirty();

                return structure;
            }

            /// <summary>
            /// Builds a node of this access system's type with the given symbol and edit functions.
            /// </summary>
            private Node CreateStructure(NodeTypes nodeType, string name, string key,
                                             string parentKey, string symbol, EditFunctions functions)
            {
                return new Node(this.dataAccessSystemHelper.DataAccessSystem.SystemType, nodeType, name, key, parentKey)
                {
                    Symbol = symbol,
                    Functions = functions
                };
            }

            /// <summary>
            /// Waits until DeleteRowAsync has finished, so an exception from it reaches the caller.
            /// The cache is cleared before the delete.
            /// </summary>
            private void DeleteStructure(Row<TpdbStructDefsColumns> structureToDelete)
            {
                this.SetDataTypesEnumerationDirty();
                this.tpdbStructDefsAll.DeleteRowAsync(structureToDelete).GetAwaiter().GetResult();
            }

            /// <summary>
            /// Walks the structure's member rows and their parent text rows, replacing "old." with
            /// "new." in each Description; with old "Motor" and new "Drive", "Motor.Speed" becomes
            /// "Drive.Speed".
            /// </summary>
            private void RenameTextNames(Row<TpdbStructDefsColumns> structure, string oldStructName, string newStructName)
            {
                foreach (var relationship in structure.ChildRows)
                {
                    foreach (Row structMember in relationship.Value)
                    {
                        Row<TpdbStructMembersColumns> tpdbStructMemberColumns = structMember as Row<TpdbStructMembersColumns>;
                        if (tpdbStructMemberColumns != null)
                        {
                            foreach (Row tidxTexts in tpdbStructMemberColumns.ParentRows)
                            {
                                Row<TidxTextsColumns> tidxTextsColumns = tidxTexts as Row<TidxTextsColumns>;
                                if (tidxTextsColumns != null)
                                {
                                    // Exact replacement of Name. Description can contain Structure.Self
                                    tidxTextsColumns[TidxTextsColumns.Description] = tidxTextsColumns[TidxTextsColumns.Description].ToString().Replace(oldStructName + ".", newStructName + ".");
                                }

                            }
                        }
                    }
                }
            }
            #endregion helper methods
        }
    }
}
