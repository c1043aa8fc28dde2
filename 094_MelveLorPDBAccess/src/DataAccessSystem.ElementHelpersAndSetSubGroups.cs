/*
 * Builds the lookup lists and editor tables that the data access system's editors use, and sends
 * edited sub-group tables back to the matching writer. Every database read follows the same order:
 * Reset the parent script engine, pass a "DATAREADER | SQL | @Name" command to Command, then fetch
 * the resulting DataTable with GetParameterValue under that same name. The variable group, unit
 * class and data type lists are cached in fields and built only on first use. SetSubGroups sets
 * the matching cache back to null after a write, so the next request queries the database again.
 * The item adapter and multiplexer editors are rebuilt from the database on every call.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;

using MelveLor;




using MelveLor.Development.Selection.Dialogs.Devices;
using MelveLor.PDB.Collections;

using MelveLor.Development;


namespace MelveLor.PDB.Access
{
    internal partial class DataAccessSystem : SystemBase, ISystem
    {
        #region Methods

        /// <summary>
        /// Returns true unless the project info is a development project whose UI type is WPF. Any
        /// other UI type, or project info that is not an IDevelopmentProjectInfo, leaves the
        /// default true.
        /// </summary>
        private bool IsMaxMinValItemVisible()
        {
            bool isMaxMinVisible = true;

            // The 'as' cast gives null instead of throwing when the project info has a different
            // type, and the null check below keeps the visible default in that case.
            IDevelopmentProjectInfo ownProjectInfo = _parentScriptEngine.ProjectInfo as IDevelopmentProjectInfo;
            if (ownProjectInfo != null)
            {
            if (ownProjectInfo.UIType == UITypes.WPF)
            {
                isMaxMinVisible = false;
            }
            }

            return isMaxMinVisible;
        }

        /// <summary>
        /// Method GetVariableGroupsEnumeration
        /// </summary>
        /// <returns>MelveLor.PDB.Collections.EnumerationValueCollection</returns>
        private  MelveLor.PDB.Collections.EnumerationValueCollection  GetVariableGroupsEnumeration()
        {
            // The list is built only while the cache field is null.
            // SetVariableGroupsEnumurationDirty clears it after groups are written, so later calls
            // reuse the same collection until then.
            if(variableGroupsEnumeration == null)
            {
                // Reset comes before each Command here, presumably so that parameters from an
                // earlier query on the shared engine do not carry over into this one.
                _parentScriptEngine.Reset();
                string[] Commands = { "DATAREADER | SELECT ID, Name FROM TpdbGroups | @DataGroups " };
                _parentScriptEngine.Command(Commands);

                variableGroupsEnumeration = new MelveLor.PDB.Collections.EnumerationValueCollection();
                using (DataTable groupsTable = (DataTable)_parentScriptEngine.GetParameterValue("@DataGroups"))
                {
                    using (var dataView = new DataView(groupsTable))
                    {
                        // Sorting the view by Name sets the order for both passes below; the
                        // underlying table keeps its own order.
                        dataView.Sort = "Name";
                        // The first pass puts the group with ID 1 at the head of the list,
                        // whatever its name.
                        for (int index = 0; index < dataView.Count; index++)
                        {
                            DataRowView row = dataView[index];
                            if ((int)row["ID"] == 1)
                            {
                                variableGroupsEnumeration.Add(new MelveLor.PDB.Collections.EnumerationValue((int)row["ID"], row["Name"]));
                                // The loop stops at the first row with ID 1, so that group is
                                // added exactly once even if more rows carried that ID.
                                break;
                            }
                        }

                        // The second pass adds every other group in name order. For rows
                        // (1,"Zeta"), (2,"Alpha") and (3,"Beta") the result is Zeta, Alpha, Beta.
                        for (int index = 0; index < dataView.Count; index++)
                        {
                            DataRowView row = dataView[index];
                            if ((int)row["ID"] != 1)
                            {
                                variableGroupsEnumeration.Add(new MelveLor.PDB.Collections.EnumerationValue((int)row["ID"], row["Name"]));
                            }
                        }
                    }
                }
            }
                         
            return variableGroupsEnumeration;
        }
        
        /// <summary>
        /// Method GetUnitClassesDisplayEnumeration
        /// </summary>
        /// <returns>MelveLor.PDB.Collections.EnumerationValueCollection</returns>
        private MelveLor.PDB.Collections.EnumerationValueCollection GetUnitClassesDisplayEnumeration()
        {
            // Built once and cached, like the group list. SetUnitClassesEnumurationDirty clears
            // this cache together with the process list.
            if (unitClassesDisplayEnumeration == null)
            {
                _parentScriptEngine.Reset();
                string[] Commands = { "DATAREADER | SELECT ID, Name FROM TpdbUnitClasses | @DataUnitClassesLD " };
                _parentScriptEngine.Command(Commands);

                unitClassesDisplayEnumeration = new MelveLor.PDB.Collections.EnumerationValueCollection();
                // Value 0 is always the first entry. Its display text comes from resources, and it
                // sits ahead of every unit class read from the database.
                unitClassesDisplayEnumeration.Add(new MelveLor.PDB.Collections.EnumerationValue(0, _resTexts.GetText("StructMember.Column.UnitClass.EnumValue.0")));

                using (DataTable unitClassesTable = (DataTable)_parentScriptEngine.GetParameterValue("@DataUnitClassesLD"))
				{
                    using (var dataView = new DataView(unitClassesTable))
                    {
                        // After the value-0 entry, all unit classes follow sorted by Name with no
                        // special placement. An empty table leaves just the value-0 entry.
                        dataView.Sort = "Name";
                        for (int index = 0; index < dataView.Count; index++)
                        {
                            DataRowView row = dataView[index];
                            unitClassesDisplayEnumeration.Add(new MelveLor.PDB.Collections.EnumerationValue((int)row["ID"], row["Name"]));
                        }
                    }
                }
            }

            return unitClassesDisplayEnumeration;
        }

        /// <summary>
        /// Method GetUnitClassesProcessEnumeration
        /// </summary>
        /// <returns>MelveLor.PDB.Collections.EnumerationValueCollection</returns>
        private MelveLor.PDB.Collections.EnumerationValueCollection GetUnitClassesProcessEnumeration()
        {
            if (unitClassesProcessEnumeration == null)
            {
                _parentScriptEngine.Reset();
                // Differs from the display list only in the filter: only unit classes whose
                // SwitchType is 0 are read, so this list can be shorter than the display list.
                string[] Commands = { "DATAREADER | SELECT ID, Name FROM TpdbUnitClasses WHERE SwitchType = 0 | @DataUnitClassesVD " };
                _parentScriptEngine.Command(Commands);

                unitClassesProcessEnumeration = new MelveLor.PDB.Collections.EnumerationValueCollection();
                // Begins with the same resource-text entry for value 0 as the display list does.
                unitClassesProcessEnumeration.Add(new MelveLor.PDB.Collections.EnumerationValue(0, _resTexts.GetText("StructMember.Column.UnitClass.EnumValue.0")));

                using (DataTable unitClassesTable = (DataTable)_parentScriptEngine.GetParameterValue("@DataUnitClassesVD"))
                {
                    using (var dataView = new DataView(unitClassesTable))
                    {
                        dataView.Sort = "Name";
                        for (int index = 0; index < dataView.Count; index++)
                        {
                            DataRowView row = dataView[index];
                            unitClassesProcessEnumeration.Add(new MelveLor.PDB.Collections.EnumerationValue((int)row["ID"], row["Name"]));
                        }
                    }
                }
            }

            return unitClassesProcessEnumeration;
        }

        /// <summary>
        /// Method GetDataTypesEnumeration
        /// </summary>
        /// <returns>MelveLor.PDB.Collections.EnumerationValueCollection</returns>
        private MelveLor.PDB.Collections.EnumerationValueCollection GetDataTypesEnumeration(Node node, bool widthVTBit = false)
        {
            // Both caches are rebuilt together whenever either one is null. The node is only
            // consulted during that rebuild; calls made while the caches are filled ignore the
            // node they are given.
            if (dataTypesEnumeration == null
                || dataTypesEnumerationWidthVTBit == null)
            {
                _parentScriptEngine.Reset();
                // The SQL already orders by Name, so the struct rows below are added in table
                // order without a DataView.
                string[] Commands = { "DATAREADER | SELECT ID, Name FROM TpdbStructDefs ORDER BY Name | @DataStructures " };
                _parentScriptEngine.Command(Commands);

                dataTypesEnumeration = new MelveLor.PDB.Collections.EnumerationValueCollection();
                // Each list starts with the VT type entries from VTTypeHelper; the flag passed
                // differs between the two lists.
                dataTypesEnumeration.AddRange(VTTypeHelper.GetVTTypeEnumeration(false));

                dataTypesEnumerationWidthVTBit = new MelveLor.PDB.Collections.EnumerationValueCollection();
                dataTypesEnumerationWidthVTBit.AddRange(VTTypeHelper.GetVTTypeEnumeration(true));

                // Struct definitions are appended only when the node's channel supports
                // structures, as reported by IsChannelSupportedStructures. Otherwise both lists
                // hold VT types only.
                if (IsChannelSupportedStructures(node))
                {
                    using (DataTable structTable = (DataTable)_parentScriptEngine.GetParameterValue("@DataStructures"))
                    {
                        foreach (DataRow row in structTable.Rows)
                        {
                            // Each struct ID is shifted by 65536, so struct definition 3 gets
                            // value 65539. Code that reads these values has to subtract the same
                            // offset to get back the TpdbStructDefs ID.
                            var enumValue = new MelveLor.PDB.Collections.EnumerationValue((int)row["ID"] + 65536, row["Name"]);
                            dataTypesEnumeration.Add(enumValue);
                            // One EnumerationValue instance is added to both collections, so the
                            // two lists share their struct entries.
                            dataTypesEnumerationWidthVTBit.Add(enumValue); 
                        }
                    }
                }
            }
            
            // The flag only chooses which of the two cached lists is returned; it has no effect on
            // how they are built.
            if(widthVTBit)
            {
                return dataTypesEnumerationWidthVTBit;
            }
            else
            {
                return dataTypesEnumeration;
            }
        }

        /// <summary>
        /// Fills configurationEntry with the engine's languages and adds a hidden "Languages" entry
        /// to the dictionary. If the engine returns no collection, neither the entry nor the
        /// dictionary is changed.
        /// </summary>
        private void InitUnitClassLanguageEnumeration(ConfigurationDictionary configurationDictionary, ConfigurationEntry configurationEntry)
        {
            EnumerationValueCollection enumValueCollection = _parentScriptEngine.GetLanguageCollection();
            if (enumValueCollection != null)
            {
                foreach (EnumerationValue value in enumValueCollection)
                {
                    // Each copied value is converted to its string form, so this entry's
                    // enumeration values are strings even when the source values are not.
                    configurationEntry.EnumerationValues.Add(new EnumerationValue(value.Value.ToString(), value.DisplayValue));
                }

                // The hidden entry gets the engine's collection object itself, with its original
                // value types, instead of the string copies added above.
                ConfigurationEntry singleNameConfig = configurationDictionary.AddVisibleConfigurationEntry("Languages", FieldType.StringCollection);
                singleNameConfig.EnumerationValues = enumValueCollection;
                singleNameConfig.Visible = false;
            }
        }
        
        /// <summary>
        /// Method SetUnitClassesEnumurationDirty
        /// </summary>
        private void SetUnitClassesEnumurationDirty()
        {
            // Setting both fields to null makes the next GetUnitClassesDisplayEnumeration and
            // GetUnitClassesProcessEnumeration calls query TpdbUnitClasses again.
            this.unitClassesDisplayEnumeration = null;
            this.unitClassesProcessEnumeration = null;
        }


        /// <summary>
        /// Method SetDataTypesEnumurationDirty
        /// </summary>
        private void SetDataTypesEnumurationDirty()
        {
            // Both data type caches are cleared together, matching GetDataTypesEnumeration, which
            // rebuilds them as a pair.
            this.dataTypesEnumeration = null;
            this.dataTypesEnumerationWidthVTBit = null;
        }

        ///<summary>
        ///Method SetVariableGroupsEnumurationDirty()
        ///</summary>
        private void SetVariableGroupsEnumurationDirty()
        {
            // The next GetVariableGroupsEnumeration call reads TpdbGroups again and rebuilds the
            // ID-1-first ordering.
            this.variableGroupsEnumeration = null;
        }


        /// <summary>
        /// Method CheckColumnsInEditorTable
        /// </summary>
        /// <param name="editorTable"></param>
        /// <param name="tableName"></param>
        /// <param name="columnNames"></param>
        private void CheckColumnsInEditorTable(EditorTable editorTable, string tableName, params object[] columnNames)
        {
            // Gathers every required column that the editor table lacks, so the error message
            // names all of them at once instead of only the first.
            List<string> missingColumns = new List<string>();
            // A null table is not checked, so no columns are reported missing and the method
            // returns without error.
            if (editorTable != null)
            {
                // The foreach casts each params element to string. A value of any other type
                // therefore throws InvalidCastException here instead of being reported as missing.
                foreach(string columnName in columnNames)
                {
                    if (!editorTable.Columns.Contains(columnName))
                    {
                        missingColumns.Add(columnName);
                    }
                }
            }
            if (missingColumns.Count > 0)
            {
                // For example, tableName "Items" with missing columns A and B gives the text
                // "...table 'Items' must have the following column(s) 'A, B' !!!".
                string exMessage = string.Format("The projectfile table '{0}' must have the following column(s) '{1}' !!!", tableName, string.Join(", ", missingColumns.ToArray()));
                // The user is shown the message box first, and then the same text is thrown as an
                // exception so the caller's operation stops.
                CGlobal.ShowMessageBox(exMessage);
                throw new Exception(exMessage);
            }
        }

        /// <summary>
        /// Builds the item adapter editor for one node. It has one row per output of the node and
        /// one string column per switch state, and cell [output, state] holds the item mapped for
        /// that pair. If the first Command fails, the editorTable that was passed in is returned
        /// unchanged.
        /// </summary>
        private EditorTable GetAdaptorItemsEditorTable(Node node, EditorTable editorTable)
        {
            _parentScriptEngine.Reset();
            // The node's ID is used as ParentID both in the state query and as the default for new
            // rows.
            string strParentID = node.DBParameters["ID"].Value.ToString();
            string commandString1 = @"SELECT ID, Name, PlugInOptions, PlugInSourceProjectID FROM TpdbMappingGroups";
            string commandString2 = @"SELECT * FROM TpdbMappingStates WHERE TpdbMappingStates.ParentID = " + strParentID;


            DataTable adapterStates = null;

            EditorTable editorTableAdapter = null;

            ConfigurationDictionary configDictionary = new ConfigurationDictionary(_resTexts);

            // Both readers run in one Command call, so a single failure result covers both
            // queries.
            string[] Commands = { "DATAREADER | " + commandString1 + " | @DataGroups", "DATAREADER | " + commandString2 + " | @DataStates" };
            if (_parentScriptEngine.Command(Commands))
            {
                adapterStates = (DataTable)_parentScriptEngine.GetParameterValue("@DataStates");
                // The group table is fetched but not used; only the states drive the columns built
                // below.
                _ = (DataTable)_parentScriptEngine.GetParameterValue("@DataGroups");

                editorTableAdapter = new EditorTable();

                // 1. Spalte: DataRowID 
                DataColumn dataColumn = new DataColumn("UniqueDataRow", typeof(int));
                editorTableAdapter.Columns.Add(dataColumn);
                // UniqueDataRow is the primary key and numbers itself. New rows from the editor
                // get a key even though ID stays null until the database assigns one.
                editorTableAdapter.PrimaryKey = new DataColumn[] { dataColumn }; // the field UniqueDataRow is now the primary field
                dataColumn.AutoIncrement = true;
                dataColumn.Unique = true;

                // 2. Spalte: ID
                dataColumn = new DataColumn("ID", typeof(int));
                editorTableAdapter.Columns.Add(dataColumn);
                dataColumn.AllowDBNull = true;

                // 3. Spalte : ParentID
                dataColumn = new DataColumn("ParentID", typeof(int));
                // New rows take the current node's ID as ParentID by default, so rows added in the
                // editor belong to this adapter.
                dataColumn.DefaultValue = node.DBParameters["ID"].Value;
                editorTableAdapter.Columns.Add(dataColumn);

                // 3. Spalte: OutID
                dataColumn = new DataColumn("OutID", typeof(int));
                editorTableAdapter.Columns.Add(dataColumn);
                dataColumn.AllowDBNull = true;

                // 4. Spalte: OutItem
                dataColumn = new DataColumn("OutItem", typeof(string));
                editorTableAdapter.Columns.Add(dataColumn);
                dataColumn.DefaultValue = "";
                // Unique applies across all rows in the table, so no two outputs may share an
                // OutItem value; the empty default also counts as a value.
                dataColumn.Unique = true;

                // 5. Spalte : Enabled
                dataColumn = new DataColumn("Enabled", typeof(bool));
                editorTableAdapter.Columns.Add(dataColumn);
                dataColumn.DefaultValue = true;

                dataColumn = new DataColumn("DataTypeDefaultItem", typeof(int));
                editorTableAdapter.Columns.Add(dataColumn);
                // New outputs default to the VT_I2 data type for their default item, unless a
                // value is read from TpdbMappingOuts.
                dataColumn.DefaultValue = (int)VTType.VT_I2;

                // 6. Spalte : Default
                dataColumn = new DataColumn("DefaultItem", typeof(string));
                editorTableAdapter.Columns.Add(dataColumn);
                dataColumn.DefaultValue = "";
                // DefaultItem is unique across the table just as OutItem is.
                dataColumn.Unique = true;

                dataColumn = new DataColumn("PlugInOptions", typeof(int));
                editorTableAdapter.Columns.Add(dataColumn);
                dataColumn.DefaultValue = 0;

                dataColumn = new DataColumn("PlugInSourceProjectID", typeof(int));
                editorTableAdapter.Columns.Add(dataColumn);
                
               

                configDictionary.AddInvisibleConfigurationEntry("ID");
                configDictionary.AddInvisibleConfigurationEntry("ParentID");
                configDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");
                configDictionary.AddInvisibleConfigurationEntry("OutID");
                configDictionary.AddInvisibleConfigurationEntry("DataTypeDefaultItem");
                // Frozen column indexes 1 and 2 keep OutItem and then DefaultItem fixed at the
                // left while the state columns scroll.
                ConfigurationEntry OutItemEntry = configDictionary.AddVisibleConfigurationEntry("OutItem", FieldType.StringSymbol, "ItemAdaptorElement.Column.OutItem");
                OutItemEntry.FrozenColumnIndex = 1;
                OutItemEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, OutItemEntry.ClipboardName, -1);
                // The two columns use separate parts of adapterItemUniqueNamesHelper, so
                // uniqueness is tracked for each column on its own.
                OutItemEntry.UniqueNamesHelper = adapterItemUniqueNamesHelper.Item;

                ConfigurationEntry defaultItemEntry = configDictionary.AddVisibleConfigurationEntry("DefaultItem", FieldType.ItemSelection, "ItemAdaptorElement.Column.DefaultItem");
                defaultItemEntry.FrozenColumnIndex = 2;
                defaultItemEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, defaultItemEntry.ClipboardName, -1);
                defaultItemEntry.UniqueNamesHelper = adapterItemUniqueNamesHelper.DefaultItem;
                configDictionary.AddVisibleConfigurationEntry("Enabled", FieldType.Boolean, "ItemAdaptorElement.Column.Enabled");

                // Init runs after both columns are linked to the helper and before any rows are
                // loaded.
                adapterItemUniqueNamesHelper.Init(_parentScriptEngine);


                // Maps each state ID to its generated column name, so that stored item values can
                // be placed into the right column later.
                var columnName = new Dictionary<int, string>();
                foreach (DataRow row in adapterStates.Rows)
                {
                    // Each state gets a column named "TpdbMappingItems." plus its ID, so state 3
                    // becomes "TpdbMappingItems.3". Its header is the state's Switch text.
                    string columnNameTemp = "TpdbMappingItems." + row["ID"].ToString();
                    dataColumn = new DataColumn(columnNameTemp, typeof(string));
                    dataColumn.DefaultValue = "";
                    editorTableAdapter.Columns.Add(dataColumn);

                    //neuer Konfigurationseintrag
                    ConfigurationEntry ce = new ConfigurationEntry();
                    ce.Key = columnNameTemp;
                    ce.Visible = true;

                    ce.Caption = (string)row["Switch"];
                    ce.ClipboardName = string.Concat("Switch.", (string)row["Switch"]);
                    ce.FieldType = FieldType.ItemSelection;
                    ce.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, PDBNamesHelper.Instance.DataAccessSystem.AdaptorElement.StateItem.ClipboardName, -1);

                    configDictionary.Add(ce);

                    columnName.Add((int)row["ID"], columnNameTemp);
                }

                // Only item rows belonging to this node's states are requested, keyed by output ID
                // and then by state ID.
                var mappingItemsValues = GetAdaptorStateItemValues(columnName.Keys.ToList());

                //Outputs Lesen
                _parentScriptEngine.Reset();
                // Outputs are read in a separate command after another Reset, using the same node
                // ID as the state query.
                string commandString3 = string.Format("SELECT * FROM TpdbMappingOuts WHERE ParentID={0}", (int)node.DBParameters["ID"].Value);
                string[] CommandsOut = { "DATAREADER | " + commandString3 + " | @DataAdaptorOuts" };
                // Output rows are copied into a list inside the using block, and the editor rows
                // are built from that list after the block ends.
                List<DataRow> adapterOutItems = new List<DataRow>();

                if (_parentScriptEngine.Command(CommandsOut))
                {
                    using (DataTable adapterOutTable = (DataTable)_parentScriptEngine.GetParameterValue("@DataAdaptorOuts"))
                    {
                        foreach (DataRow outRow in adapterOutTable.Rows)
                        {
                            adapterOutItems.Add(outRow);
                        }
                    }
                }
                // Each stored output becomes one editor row. ID and OutID both receive the
                // database ID of the output.
                foreach (DataRow outRow in adapterOutItems)
                {
                    //Datenzeilen setzen
                    var row = editorTableAdapter.NewRow();
                    int id = (int)outRow["ID"];
                    row["ID"] = id;
                    row["OutID"] = id;
                    row["ParentID"] = node.DBParameters["ID"].Value;
                    // Null OutItem and DefaultItem values are stored as empty strings, matching
                    // the defaults of those columns.
                    row["OutItem"] = outRow["OutItem"] != DBNull.Value ? (string)outRow["OutItem"] : "";
                    row["DefaultItem"] = outRow["DefaultItem"] != DBNull.Value ? (string)outRow["DefaultItem"] : "";
                    row["Enabled"] = outRow["Enabled"];
                    row["DataTypeDefaultItem"] = outRow["DataTypeDefaultItem"];
                    row["PlugInOptions"] = outRow["PlugInOptions"];
                    row["PlugInSourceProjectID"] = outRow["PlugInSourceProjectID"];
                    if (mappingItemsValues.ContainsKey(id))
                    {
                        // Example: if output 7 has item "A.B" for state 3, row 7 gets "A.B" in
                        // column "TpdbMappingItems.3". State IDs without a column in this table
                        // are skipped.
                        foreach (int key in mappingItemsValues[id].Keys)
                        {
                            if (columnName.ContainsKey(key) && editorTableAdapter.Columns.Contains(columnName[key]))
                                row[columnName[key]] = mappingItemsValues[id][key];
                        }
                    }

                    editorTableAdapter.Rows.Add(row);
                }
            }

            // A null table here means the first Command failed, so the caller keeps the table it
            // passed in.
            if (editorTableAdapter == null)
                return editorTable;
            // Accepting changes marks the loaded rows as Unchanged, so only later edits in the
            // editor show up as changes.
            editorTableAdapter.AcceptChanges();

            // The new table replaces the one passed in. The configuration and the plug-in columns
            // are attached to the new table only.
            editorTable = editorTableAdapter;
            editorTable.Configuration = configDictionary;
            _parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, editorTable, true);
            _parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), editorTable);

            // A second AcceptChanges after the plug-in helpers leaves all rows Unchanged before
            // the editor sees the table.
            editorTable.AcceptChanges();
            editorTable.Functions = EditFunctions.AddSymbol | EditFunctions.InsertSymbol | EditFunctions.DeleteSymbols | EditFunctions.BeginEditing;
            editorTable.Symbol = "ItemAdapter";
            editorTable.Caption = _resTexts.GetText("ItemAdaptorElement.Caption");
            editorTable.CaptionItems = _resTexts.GetText("ItemAdaptorElement.Caption");
            // The add-row service is tied to the OutItem column, which is the first visible,
            // frozen column.
            editorTable.CreateAddRowService(_resTexts.GetText("ItemAdaptorElement.New"), "OutItem");
            return editorTable;
        }

        /// <summary>
        /// Returns a map from output ID to another map from state ID to item text, read from
        /// TpdbMappingItems for the given states only.
        /// </summary>
        private Dictionary<int, Dictionary<int, string>> GetAdaptorStateItemValues(List<int> stateIDs)
        {
            var items = new Dictionary<int, Dictionary<int, string>>();

            _parentScriptEngine.Reset();

            // The list is joined with OR. For [3, 5] the result is "TpdbMappingItems.StateID=3 OR
            // TpdbMappingItems.StateID=5".
            string where = string.Empty;
            foreach (var stateID in stateIDs)
            {
                if (string.IsNullOrEmpty(where))
                    where = string.Format("TpdbMappingItems.StateID={0}", stateID);
                else
                    where = where + " OR " + string.Format("TpdbMappingItems.StateID={0}", stateID);
            }

            // With no states there is no WHERE clause, so the method returns an empty map without
            // running any query.
            if (string.IsNullOrEmpty(where))
                return items;


            string commandString2 = @"SELECT * FROM TpdbMappingItems WHERE " + where;
            string[] Commands = { "DATAREADER | " + commandString2 + " | @DataMuxItems" };

            if (_parentScriptEngine.Command(Commands))
            {
                DataTable itementries = (DataTable)_parentScriptEngine.GetParameterValue("@DataMuxItems");

                items = new Dictionary<int, Dictionary<int, string>>();

                foreach (DataRow entry in itementries.Rows)
                {
                    if (!items.ContainsKey((int)entry["OutID"]))
                        items.Add((int)entry["OutID"], new Dictionary<int, string>());

                    // A second row with the same output and state pair makes Dictionary.Add throw
                    // ArgumentException. If Command fails, the empty map from the start is
                    // returned.
                    items[(int)entry["OutID"]].Add((int)entry["StateID"], entry["Item"].ToString());
                }
            }

            return items;
        }

        /// <summary>
        /// Builds the multiplexer editor. The table receives the outputs of every multiplexer, but
        /// the state columns are filled only for this node's outputs, and the default view then
        /// shows just this node's rows. If the first Command fails, the editorTable passed in is
        /// returned unchanged.
        /// </summary>
        private EditorTable GetMultiplexerItemsEditorTable(Node node, EditorTable editorTable)
        {
            _parentScriptEngine.Reset();
            string strParentID = node.DBParameters["ID"].Value.ToString();
            string commandString1 = @"SELECT ID, Name, PlugInOptions, PlugInSourceProjectID, DefaultValue FROM TpdbMultiplex";
            string commandString2 = @"SELECT * FROM TpdbMultiplexStates WHERE TpdbMultiplexStates.ParentID = " + strParentID;


            DataTable muxData = null;

            DataTable muxMapping = null;

            EditorTable editorTableMux = null;

            ConfigurationDictionary configDictionary = new ConfigurationDictionary(_resTexts);

            // "@DataGroups" holds every multiplexer from TpdbMultiplex, and "@DataStates" holds
            // only the states of this node.
            string[] Commands = { "DATAREADER | " + commandString1 + " | @DataGroups", "DATAREADER | " + commandString2 + " | @DataStates" };
            if (_parentScriptEngine.Command(Commands))
            {
                // muxData holds the states, which become columns, and muxMapping holds all
                // multiplexers, whose outputs become rows.
                muxData = (DataTable)_parentScriptEngine.GetParameterValue("@DataStates");
                muxMapping = (DataTable)_parentScriptEngine.GetParameterValue("@DataGroups");

                editorTableMux = new EditorTable();

                // 1. Spalte: DataRowID 
                DataColumn dataColumn = new DataColumn("UniqueDataRow", typeof(int));
                editorTableMux.Columns.Add(dataColumn);
                editorTableMux.PrimaryKey = new DataColumn[] { dataColumn }; // the field UniqueDataRow is now the primary field
                dataColumn.AutoIncrement = true;
                dataColumn.Unique = true;

                // 2. Spalte: ID
                dataColumn = new DataColumn("ID", typeof(int));
                editorTableMux.Columns.Add(dataColumn);
                dataColumn.AllowDBNull = true;

                // 3. Spalte : ParentID
                dataColumn = new DataColumn("ParentID", typeof(int));
                // New rows default to this node's ID as ParentID, so they pass the row filter set
                // further down.
                dataColumn.DefaultValue = node.DBParameters["ID"].Value;
                editorTableMux.Columns.Add(dataColumn);

                dataColumn = new DataColumn("Item", typeof(string));
                editorTableMux.Columns.Add(dataColumn);
                dataColumn.DefaultValue = "";
                // Item is unique across all loaded rows, including other multiplexers' rows that
                // the view hides, so an item name used by any multiplexer cannot be repeated here.
                dataColumn.Unique = true;

                dataColumn = new DataColumn("DataTypeDefaultItem", typeof(int));
                editorTableMux.Columns.Add(dataColumn);
                // New multiplexer rows default to VT_EMPTY, unlike the adapter editor's VT_I2
                // default.
                dataColumn.DefaultValue = (int)VTType.VT_EMPTY;

                dataColumn = new DataColumn("PlugInOptions", typeof(int));
                editorTableMux.Columns.Add(dataColumn);
                dataColumn.DefaultValue = 0;

                dataColumn = new DataColumn("PlugInSourceProjectID", typeof(int));
                editorTableMux.Columns.Add(dataColumn);

                configDictionary.AddInvisibleConfigurationEntry("ID");
                configDictionary.AddInvisibleConfigurationEntry("ParentID");
                configDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");
                configDictionary.AddInvisibleConfigurationEntry("DataTypeDefaultItem");            
                configDictionary.AddInvisibleConfigurationEntry("OutID");
                ConfigurationEntry OutItemEntry = configDictionary.AddVisibleConfigurationEntry("Item", FieldType.StringSymbol, "ItemAdaptorElement.Column.OutItem");
                OutItemEntry.FrozenColumnIndex = 1;
                OutItemEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, OutItemEntry.ClipboardName, -1);


                // Same scheme as the adapter editor: state 4 becomes column
                // "TpdbMultiplexItems.4", and its header is the state's Value text.
                var columnName = new Dictionary<int, string>();
                foreach (DataRow row in muxData.Rows)
                {
                    string columnNameTemp = "TpdbMultiplexItems." + row["ID"].ToString();
                    dataColumn = new DataColumn(columnNameTemp, typeof(string));
                    dataColumn.DefaultValue = "";
                    editorTableMux.Columns.Add(dataColumn);

                    //neuer Konfigurationseintrag
                    ConfigurationEntry ce = new ConfigurationEntry();
                    ce.Key = columnNameTemp;
                    ce.Visible = true;

                    ce.Caption = (string)row["Value"];
                    ce.ClipboardName = string.Concat("Switch.", (string)row["Value"]);
                    ce.FieldType = FieldType.ItemSelection;
                    // The item selection dialog for each state column is filtered to variable
                    // items of the data access system.
                    ce.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, SystemTypes.DataAccess, NodeTypes.Variable, true, "Item");
                    ce.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, node.SystemType, node.NodeType, true, PDBNamesHelper.Instance.DataAccessSystem.MultiplexerElement.StateItem.ClipboardName, -1);

                    configDictionary.Add(ce);

                    columnName.Add((int)row["ID"], columnNameTemp);
                }

                // Reads every multiplexer item row without a filter; only the entries belonging to
                // this node's outputs are used below.
                var mappingItemsValues = GetMultiplexerStateItemValues();


                //Outputs Lesen
                foreach (DataRow outRow in muxMapping.Rows)
                {
                    // One outputs query runs for each multiplexer, with a Reset before each one,
                    // so the number of queries grows with the number of multiplexers.
                    _parentScriptEngine.Reset();
                    string commandString3 = @"SELECT * FROM TpdbMultiplexOuts WHERE TpdbMultiplexOuts.ParentID = " + outRow["ID"].ToString();
                    string[] CommandsOut = { "DATAREADER | " + commandString3 + " | @DataMuxOuts" };
                    if (_parentScriptEngine.Command(CommandsOut))
                    {
                        foreach (DataRow outMuxRow in ((DataTable)_parentScriptEngine.GetParameterValue("@DataMuxOuts")).Rows)
                        {
                            //Datenzeilen setzen
                            var row = editorTableMux.NewRow();
                            int id = (int)outMuxRow["ID"];
                            row["ID"] = id;
                            // ParentID is the owning multiplexer's ID, not the current node's, and
                            // the row filter later relies on this.
                            row["ParentID"] = outRow["ID"];
                            row["Item"] = (string)outMuxRow["Item"];
                            row["PlugInOptions"] = outMuxRow["PlugInOptions"];
                            row["PlugInSourceProjectID"] = outMuxRow["PlugInSourceProjectID"];

                            // State values are copied only for outputs of the current node.
                            // Outputs of other multiplexers keep empty state cells.
                            if ((int)outRow["ID"] == (int)node.DBParameters["ID"].Value)
                            {
                                if (mappingItemsValues.ContainsKey(id))
                                {
                                    foreach (int key in mappingItemsValues[id].Keys)
                                    {
                                        if (columnName.ContainsKey(key) && editorTableMux.Columns.Contains(columnName[key]))
                                            row[columnName[key]] = mappingItemsValues[id][key];
                                    }
                                }
                            }
                            // Rows of other multiplexers are added as well, so the Item uniqueness
                            // check also covers them.
                            editorTableMux.Rows.Add(row);
                        }
                    }
                }
            }

            // A null table means the first Command failed, so the caller keeps its original table.
            if (editorTableMux == null)
                return editorTable;
            // The filter limits the default view to rows whose ParentID equals this node's ID,
            // hiding the other multiplexers' outputs that are still in the table.
            editorTableMux.DefaultView.RowFilter = "ParentID = " + strParentID;

            // Loaded rows become Unchanged before the configuration and plug-in data are attached,
            // as in the adapter editor.
            editorTableMux.AcceptChanges();

            editorTable = editorTableMux;
            editorTable.Configuration = configDictionary;
            _parentScriptEngine.PlugInHelper.AddPlugInFlagsToEditorTable(node, editorTable, true);
            _parentScriptEngine.PlugInHelper.AddPlugInSourceProjectsToEditorTable(_parentScriptEngine.GetPlugInDataTableSourceProjects(), editorTable);
            editorTable.AcceptChanges();
            editorTable.Functions = EditFunctions.AddSymbol | EditFunctions.InsertSymbol | EditFunctions.DeleteSymbols | EditFunctions.BeginEditing;
            editorTable.Symbol = "ItemMultiplexer";
            editorTable.Caption = _resTexts.GetText("MultiplexerElement.Caption");
            editorTable.CaptionItems = _resTexts.GetText("MultiplexerElement.Caption");
            // The add-row service is tied to the Item column, which is the only visible fixed
            // column here.
            editorTable.CreateAddRowService(_resTexts.GetText("MultiplexerElement.New"), "Item");
            return editorTable;
        }

        /// <summary>
        /// Returns every multiplexer item as a map from output ID to another map from state ID to
        /// item text. Nothing is filtered by node, and a failed Command yields an empty map.
        /// </summary>
        private Dictionary<int, Dictionary<int, string>> GetMultiplexerStateItemValues()
        {
            var items = new Dictionary<int, Dictionary<int, string>>();

            _parentScriptEngine.Reset();

            string commandString2 = @"SELECT * FROM TpdbMultiplexItems";
            string[] Commands = { "DATAREADER | " + commandString2 + " | @DataMuxItems" };

            if (_parentScriptEngine.Command(Commands))
            {
                DataTable itementries = (DataTable)_parentScriptEngine.GetParameterValue("@DataMuxItems");

                items = new Dictionary<int, Dictionary<int, string>>();

                foreach (DataRow entry in itementries.Rows)
                {
                    if (!items.ContainsKey((int)entry["OutID"]))
                        items.Add((int)entry["OutID"], new Dictionary<int, string>());

                    // A duplicate output and state pair makes Dictionary.Add throw
                    // ArgumentException.
                    items[(int)entry["OutID"]].Add((int)entry["StateID"], entry["Item"].ToString());
                }
            }
            return items;
        }
        
        /// <summary>
        /// Method IsChannelSupportedStructures
        /// </summary>
        /// <param name="node"></param>
        /// <returns>bool</returns>
        private bool IsChannelSupportedStructures(Node node)
        {
            // Node types other than the three checked below are treated as supporting structures.
            bool isSupported = true;
            string progID = string.Empty;
            // Recipe nodes are looked up by their ProgID parameter with the driver channel type.
            if (node.NodeType == NodeTypes.DSystemRecipe)
            {
                // A missing, absent or DBNull parameter leaves progID as the empty string, and
                // that empty string is still passed to DevicesHelper2.
                if (node.DBParameters != null
                    && node.DBParameters.Contains("ProgID")
                    && node.DBParameters["ProgID"].Value != DBNull.Value)
                {
                    progID = (string)node.DBParameters["ProgID"].Value;
                }
                isSupported = DevicesHelper2.IsChannelSupportedStructures(MelveLor.Development.DeviceDescriptions.ChannelTypes.Driver, progID);
            }
            else if (node.NodeType == NodeTypes.DSystemOPC)
            {
                // OPC nodes use their OpcServerName parameter as the ID, with the VWOPC channel
                // type.
                if (node.DBParameters != null
                    && node.DBParameters.Contains("OpcServerName")
                    && node.DBParameters["OpcServerName"].Value != DBNull.Value)
                {
                    progID = (string)node.DBParameters["OpcServerName"].Value;
                }
                isSupported = DevicesHelper2.IsChannelSupportedStructures(MelveLor.Development.DeviceDescriptions.ChannelTypes.VWOPC, progID);
            }
            else if (node.NodeType == NodeTypes.DSystemLMServices)
            {
                // LMServices nodes also read OpcServerName but pass the VWOPCUA channel type.
                if (node.DBParameters != null
                    && node.DBParameters.Contains("OpcServerName")
                    && node.DBParameters["OpcServerName"].Value != DBNull.Value)
                {
                    progID = (string)node.DBParameters["OpcServerName"].Value;
                }
                isSupported = DevicesHelper2.IsChannelSupportedStructures(MelveLor.Development.DeviceDescriptions.ChannelTypes.VWOPCUA, progID);
            }
            // The result decides whether GetDataTypesEnumeration adds struct definitions; it is
            // used only when those caches are rebuilt.
            return isSupported;
        }


        /// <summary>
        /// Method SetSubGroups
        /// </summary>
        /// <param name="node">owning Node</param>
        /// <param name="groups">definition of the children</param>
        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            // The engine is reset once before the chosen setter runs, even when groups is null.
            _parentScriptEngine.Reset();
            // A null table writes nothing. Node types not listed in the switch are ignored as
            // well.
            if (groups != null)
            {
                switch (node.NodeType)
                {
                    case NodeTypes.DSystemChannelCollection:
                        SetChannelsDataTable(node, groups);
                        break;
                    case NodeTypes.DChannelOPC:
                        SetGroupsDataTable(node, groups);
                        // The cache is cleared after the write, so the next request reloads groups
                        // that include the changes.
                        SetVariableGroupsEnumurationDirty();
                        break;
                    case NodeTypes.DUnitClass:
                    case NodeTypes.DUnitClassData:
                        SetUnitClassesDataTable(node, groups);
                        // Both the Unit class data type and its data subtype write unit classes
                        // and clear both unit class lists.
                        SetUnitClassesEnumurationDirty();
                        break;
                    case NodeTypes.DStructDef:
                        SetStructuresDataTable(node, groups);
                        // Changing struct definitions clears the data type lists, whose struct
                        // entries are built from TpdbStructDefs.
                        SetDataTypesEnumurationDirty();
                        break;
                    case NodeTypes.DAdapterElement:
                        // Adapter and multiplexer writes clear no cache, because their editor
                        // tables are rebuilt from the database on every call.
                        SetItemAdaptorsDataTable(node, groups);
                        break;
                    case NodeTypes.DMultiplexer:
                        SetMultiplexersDataTable(node, groups);
                        break;

                }
            }
        }
        #endregion

    }
}
