/*
 * Lets a user edit the physical units that belong to one unit class as an editable table, and
 * writes the edits back to the project's units table. GetItemsForView asks the nested helper for a
 * table filled with one row per unit linked to the view node's class row. SetItemsFromView sends
 * the user's deleted, added and modified rows back through the same helper in that order. The
 * nested helper fetches the units table once when it is built. It keeps two mappers: one from a
 * view node to its unit-class row, and one between editor rows and unit rows. GetEditorTable opens
 * an init block that only GetItemsForView closes, so the two calls belong together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;

namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Unit
{
    internal class UnitHelper : ItemsHelper<DataAccessSystemHelper>
    {
        /// <summary>
        /// Kept so the plug-in helper and project engine can be reached after construction.
        /// </summary>
        private readonly DataAccessSystemHelper dataAccessSystemHelper;
        /// <summary>
        /// Built once per UnitHelper, so its cached units table and row mappers are shared by every
        /// load and save made through this instance.
        /// </summary>
        private readonly ItemDefinitionHelper definitionHelper;

        internal UnitHelper(DataAccessSystemHelper dataAccessSystemHelper)
            : base(dataAccessSystemHelper)
        {
            this.dataAccessSystemHelper = dataAccessSystemHelper;
            definitionHelper = new ItemDefinitionHelper(this.dataAccessSystemHelper);
        }

        /// <summary>
        /// Calls the nested helper's GetDefinitions, which starts the table with BeginInit; this
        /// method finishes it.
        /// </summary>
        internal override EditorTable GetItemsForView(Node viewNode)
        {
            EditorTable editorTable = definitionHelper.GetDefinitions(viewNode);
            if (editorTable != null)
            {
                editorTable.ParentNode = viewNode;
                // Accepting here marks the loaded rows as unchanged, so only later user edits
                // appear as added, deleted or modified in SetItemsFromView.
                editorTable.AcceptChanges();
                // Closes the BeginInit opened in GetEditorTable.
                editorTable.EndInit();
                return editorTable;
            }

            return null;
        }

        internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
        {
            // Runs before the rows are read, so anything it changes in the table is seen by the
            // remove, add and modify passes below.
            dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);

            // The helper sorts the table's rows into deleted, added and modified sets, keyed on
            // the SwitchID column.
            EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, UnitConsts.Columns.SwitchID);

            // Deletes are finished before any row is added or written.
            definitionHelper.RemoveDefinitions(viewNode, editorTableHelper);
            definitionHelper.AddDefinitions(viewNode, editorTableHelper);
            definitionHelper.ModifyDefinitions(viewNode, editorTableHelper);

            // Clears the row states so the same changes are not applied again on the next save.
            editorTable.AcceptChanges();
        }

        private class ItemDefinitionHelper : MelveLor.PDB.Access.Systems.ItemDefinitionHelper<DataAccessSystemHelper, Row<TpdbUnitsColumns>>
        {
            private readonly DataAccessSystemHelper dataAccessSystemHelper;
            /// <summary>
            /// Fetched once in the constructor; GetDefinitions loads no rows when it is null.
            /// </summary>
            private readonly TpdbUnits tpdbUnitsAll;

            /// <summary>
            /// Resolves a view node to the unit-class row whose child units are listed.
            /// </summary>
            private readonly DefinitionViewNodeHelper<Row<TpdbUnitClassesColumns>> definitionViewNodeHelper = new DefinitionViewNodeHelper<Row<TpdbUnitClassesColumns>>();
            /// <summary>
            /// Adds the columns that tie an editor row to its unit row, creates such rows, and
            /// looks the unit row up again on save.
            /// </summary>
            private readonly DefinitionDataRowInfoHelper<Row<TpdbUnitsColumns>> definitionDataRowInfoHelper = new DefinitionDataRowInfoHelper<Row<TpdbUnitsColumns>>();

            public ItemDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper)
                : base(dataAccessSystemHelper)
            {
                this.dataAccessSystemHelper = dataAccessSystemHelper;
                tpdbUnitsAll = this.dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbUnits>();
            }

            internal override EditorTable GetDefinitions(Node viewNode)
            {
                EditorTable editorTable = GetEditorTable(viewNode);
                if (editorTable != null)
                {
                    if (tpdbUnitsAll != null)
                    {
                        // Takes the unit-class row's child rows under the class-to-units
                        // relationship; if there is none, FirstOrDefault yields a default pair
                        // with a null Value and no rows are added.
                        KeyValuePair<IRowRelationship, HashSet<Row>> relationShipTpdbUnitClassesTpdbUnits =
                            ((Row)definitionViewNodeHelper.GetDefinition(viewNode)).ChildRows.FirstOrDefault(kvp => kvp.Key is TpdbUnitClasses.RelationshipTpdbUnitClassesTpdbUnits);
                        if (relationShipTpdbUnitClassesTpdbUnits.Value != null)
                        {
                            // Iterates over a copied list rather than the set itself.
                            foreach (Row row in relationShipTpdbUnitClassesTpdbUnits.Value.ToList())
                            {
                                CreateNewDataRow(viewNode, editorTable, row as Row<TpdbUnitsColumns>);
                            }
                        }
                    }
                }

                // The plug-in flags and source projects are added even when no unit rows were
                // found.
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, editorTable, true);
                dataAccessSystemHelper.DataAccessSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(editorTable);

                return editorTable;
            }

            internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                // Each added editor row gets a new linked unit first, then all of its column
                // values are written into that unit.
                foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
                {
                    WriteInModelDefinition(viewNode, CreateNewUnit(viewNode, dataRowInfo), dataRowInfo);
                }
            }

            internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                // Collects every unit before deleting any, then hands the whole list to
                // DeleteUnits.
                List<Row<TpdbUnitsColumns>> deletedUnits = new List<Row<TpdbUnitsColumns>>();
                foreach (DataRowInfo dataRowInfoDeleted in editorTableHelper.DeletedRows)
                {
                    deletedUnits.Add(definitionDataRowInfoHelper.GetDefinition(dataRowInfoDeleted));
                }

                DeleteUnits(deletedUnits);
            }

            internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
            {
                foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
                {
                    Row<TpdbUnitsColumns> unit = definitionDataRowInfoHelper.GetDefinition(dataRowInfoModified);
                    // Modified rows with no mapped unit row are skipped.
                    if (unit != null)
                    {
                        WriteInModelDefinition(viewNode, unit, dataRowInfoModified);
                    }
                }
            }

            internal override EditorTable GetEditorTable(Node viewNode)
            {
                EditorTable editorTable = new EditorTable();
                // The matching EndInit is in UnitHelper.GetItemsForView.
                editorTable.BeginInit();
                editorTable.Configuration = GetConfiguration(viewNode);
                editorTable.Functions = EditFunctions.Insert | EditFunctions.Update | EditFunctions.Delete | EditFunctions.ChildDelete;
                // The unit object view uses the VD property object, as GetConfiguration gives it
                // the free-text SwitchID; every other view node type uses the LD one.
                if (viewNode.NodeType == NodeTypes.ModelUnitLDObjectView)
                {
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessUnitVD";
                }
                else
                {
                    editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessUnitLD";
                }
                editorTable.Symbol = "ItemUnit";
                editorTable.Caption = dataAccessSystemHelper.ResTexts.GetText("Units.Caption");
                editorTable.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("Unit.Caption");
                // Names SwitchID as the column the add-row service works with.
                editorTable.CreateAddRowService("", UnitConsts.Columns.SwitchID);

                definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);

                // Unique keeps two rows from sharing a SwitchID within this table.
                editorTable.Columns.Add(UnitConsts.Columns.SwitchID, typeof(int)).Unique = true;
                editorTable.Columns.Add(UnitConsts.Columns.DecPointDisp, 0);
                editorTable.Columns.Add(UnitConsts.Columns.PhysicalUnitText, string.Empty);
                // A new row starts with x1 and y1 at "0.0" and x2 and y2 at "1.0";
                // WriteInModelDefinition falls back to these same defaults when a value is
                // missing.
                editorTable.Columns.Add(UnitConsts.Columns.X1, "0.0");
                editorTable.Columns.Add(UnitConsts.Columns.X2, "1.0");
                editorTable.Columns.Add(UnitConsts.Columns.Y1, "0.0");
                editorTable.Columns.Add(UnitConsts.Columns.Y2, "1.0");

                // Plug-in columns are filled from the unit row in WriteInDataRow and read back in
                // WriteInModelDefinition.
                editorTable.Columns.Add("PlugInOptions", 0);
                editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));

                return editorTable;
            }

            internal override MelveLor.PDB.Collections.ConfigurationDictionary GetConfiguration(Node viewNode)
            {
                MelveLor.PDB.Collections.ConfigurationDictionary configurationDictionary = new MelveLor.PDB.Collections.ConfigurationDictionary(dataAccessSystemHelper.ResTexts);

                MelveLor.PDB.Collections.ConfigurationEntry configurationEntry;

                // The object view makes SwitchID free text, checked against the invalid inputs for
                // the naming algorithm; every other node type makes it a choice from the project's
                // language enumeration.
                if (viewNode.NodeType == NodeTypes.ModelUnitLDObjectView)
                {
                    configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(UnitConsts.Columns.SwitchID, MelveLor.PDB.Collections.FieldType.Text, "Unit.Column.SwitchID");
                    configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.NamingAlgorithm, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);
                }
                else
                {
                    configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(UnitConsts.Columns.SwitchID, MelveLor.PDB.Collections.FieldType.Enum, "Unit.Column.SwitchID");
                    configurationEntry.EnumerationValues = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.GetLanguageEnumeration();
                }
                // Applies to the SwitchID entry in either branch.
                configurationEntry.FrozenColumnIndex = 1;

                configurationDictionary.AddVisibleConfigurationEntry(UnitConsts.Columns.DecPointDisp, MelveLor.PDB.Collections.FieldType.Text, "Unit.Column.DecPointDisp");

                configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(UnitConsts.Columns.PhysicalUnitText, MelveLor.PDB.Collections.FieldType.Unit, "Unit.Column.PhysicalUnitText");
                // PhysicalUnitText gets the same naming-algorithm invalid-input check as the
                // free-text SwitchID.
                configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.NamingAlgorithm, viewNode.SystemType, viewNode.NodeType, true, configurationEntry.ClipboardName);

                // Entries are added as x1, y1, x2, y2, so the configuration puts each x beside its
                // y; the table columns in GetEditorTable are added in x1, x2, y1, y2 order.
                configurationDictionary.AddVisibleConfigurationEntry(UnitConsts.Columns.X1, MelveLor.PDB.Collections.FieldType.Decimal, "Unit.Column.x1");
                configurationDictionary.AddVisibleConfigurationEntry(UnitConsts.Columns.Y1, MelveLor.PDB.Collections.FieldType.Decimal, "Unit.Column.y1");

                configurationDictionary.AddVisibleConfigurationEntry(UnitConsts.Columns.X2, MelveLor.PDB.Collections.FieldType.Decimal, "Unit.Column.x2");
                configurationDictionary.AddVisibleConfigurationEntry(UnitConsts.Columns.Y2, MelveLor.PDB.Collections.FieldType.Decimal, "Unit.Column.y2");

                return configurationDictionary;
            }

            internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable, Row<TpdbUnitsColumns> unit)
            {
                // Units already marked deleted are left out, so a pending delete does not show up
                // again in the view.
                if (unit.State != RowState.Deleted)
                {
                    DataRow dataRow = definitionDataRowInfoHelper.NewDataRow(editorTable, unit);

                    WriteInDataRow(viewNode, unit, dataRow);

                    editorTable.Rows.Add(dataRow);
                }
            }

            internal override void WriteInDataRow(Node viewNode, Row<TpdbUnitsColumns> unit, DataRow dataRow)
            {
                // A null unit or row leaves the row untouched.
                if (unit != null && dataRow != null)
                {
                    dataRow[UnitConsts.Columns.SwitchID] = unit[TpdbUnitsColumns.SwitchID];
                    dataRow[UnitConsts.Columns.PhysicalUnitText] = unit[TpdbUnitsColumns.PhysicalUnitText];
                    dataRow[UnitConsts.Columns.DecPointDisp] = unit[TpdbUnitsColumns.DecPointDisp];

                    dataRow[UnitConsts.Columns.X1] = unit[TpdbUnitsColumns.x1];
                    dataRow[UnitConsts.Columns.X2] = unit[TpdbUnitsColumns.x2];
                    dataRow[UnitConsts.Columns.Y1] = unit[TpdbUnitsColumns.y1];
                    dataRow[UnitConsts.Columns.Y2] = unit[TpdbUnitsColumns.y2];

                    dataRow["PlugInOptions"] = unit[TpdbUnitsColumns.PlugInOptions];
                    dataRow["PlugInSourceProjectID"] = unit[TpdbUnitsColumns.PlugInSourceProjectID];
                }
            }

            internal override void WriteInModelDefinition(Node viewNode, Row<TpdbUnitsColumns> unit, DataRowInfo dataRowInfo)
            {
                // SwitchID falls back to an empty string; every other column falls back to its own
                // default from GetEditorTable. For example, an added row with x2 unset stores
                // "1.0".
                unit[TpdbUnitsColumns.SwitchID] = dataRowInfo.GetValue(UnitConsts.Columns.SwitchID, string.Empty);
                unit[TpdbUnitsColumns.DecPointDisp] = dataRowInfo.GetValue(UnitConsts.Columns.DecPointDisp, dataRowInfo.DataRow.Table.Columns[UnitConsts.Columns.DecPointDisp].DefaultValue);
                unit[TpdbUnitsColumns.PhysicalUnitText] = dataRowInfo.GetValue(UnitConsts.Columns.PhysicalUnitText, dataRowInfo.DataRow.Table.Columns[UnitConsts.Columns.PhysicalUnitText].DefaultValue);

                unit[TpdbUnitsColumns.x1] = dataRowInfo.GetValue(UnitConsts.Columns.X1, dataRowInfo.DataRow.Table.Columns[UnitConsts.Columns.X1].DefaultValue);
                unit[TpdbUnitsColumns.x2] = dataRowInfo.GetValue(UnitConsts.Columns.X2, dataRowInfo.DataRow.Table.Columns[UnitConsts.Columns.X2].DefaultValue);
                unit[TpdbUnitsColumns.y1] = dataRowInfo.GetValue(UnitConsts.Columns.Y1, dataRowInfo.DataRow.Table.Columns[UnitConsts.Columns.Y1].DefaultValue);
                unit[TpdbUnitsColumns.y2] = dataRowInfo.GetValue(UnitConsts.Columns.Y2, dataRowInfo.DataRow.Table.Columns[UnitConsts.Columns.Y2].DefaultValue);

                // The value is unboxed to int before it is stored.
                unit[TpdbUnitsColumns.PlugInOptions] = (int)dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
                // The project engine derives the source project ID from the row itself, not from a
                // column default.
                unit[TpdbUnitsColumns.PlugInSourceProjectID] = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
            }

            private Row<TpdbUnitsColumns> CreateNewUnit(Node viewNode, DataRowInfo dataRowInfo)
            {
                // SwitchID is seeded from the row's Name; AddDefinitions then overwrites it with
                // the SwitchID column value in WriteInModelDefinition.
                Row<TpdbUnitsColumns> newUnit = tpdbUnitsAll.NewRow();
                newUnit[TpdbUnitsColumns.PlugInOptions] = 0;
                newUnit[TpdbUnitsColumns.SwitchID] = dataRowInfo.Name;
                tpdbUnitsAll.AddRow(newUnit, false);

                Row<TpdbUnitClassesColumns> physicalUnitClass = definitionViewNodeHelper.GetDefinition(viewNode);
                // Links the new unit to the view node's unit class, so the next GetDefinitions
                // lists it among that class's children.
                physicalUnitClass.Table.SetRelationShipToFirstMatch(physicalUnitClass, newUnit);

                // Registers the mapping, so later lookups of this editor row find this unit.
                definitionDataRowInfoHelper.SetDefinition(dataRowInfo, newUnit);

                return newUnit;
            }

            /// <summary>
            /// Blocks until every delete has finished, so SetItemsFromView goes on only after the
            /// deletes; any error is passed back to the caller.
            /// </summary>
            private void DeleteUnits(List<Row<TpdbUnitsColumns>> unitsToDelete)
            {
                // Deletes run one after another in list order; each must complete before the next
                // one starts.
                foreach (Row<TpdbUnitsColumns> unit in unitsToDelete)
                {
                    tpdbUnitsAll.DeleteRowAsync(unit).GetAwaiter().GetResult();
                }
            }
        }
    }
}
