/*
 * Shows the outputs of one multiplexer as an editable table and writes the user's edits back to
 * the project tables. Each output becomes one row with an Item column and one text column per
 * state of the multiplexer; each state cell holds the item assigned to that output for that state.
 * Reading runs from GetItemsForView through the nested helper's TryToGetDefinitions, which builds
 * the empty table and then fills it from the outs and items tables. Writing runs through
 * TryToSetDefinitions, which deletes, then adds, then modifies. Both paths build a fresh lookup
 * from output ID to state ID to item row on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Multiplexer
{
  /// <summary>
  /// Ties a multiplexer view node to its editor table and hands all row work to the nested
  /// ItemDefinitionHelper created in the constructor.
  /// </summary>
  internal class MultiplexerItemHelper : ItemsHelper<DataAccessSystemHelper>
  {
    private readonly DataAccessSystemHelper dataAccessSystemHelper;

    /// <summary>
    /// One instance per helper; it keeps the table handles it looked up when it was created.
    /// </summary>
    private readonly ItemDefinitionHelper definitionHelper;

    public MultiplexerItemHelper(DataAccessSystemHelper systemHelper)
      : base(systemHelper)
    {
      dataAccessSystemHelper = systemHelper;
      definitionHelper = new ItemDefinitionHelper(systemHelper);
    }

    /// <summary>
    /// Accepting changes makes the loaded rows count as unchanged, so later edits show up as added,
    /// modified or deleted rows. EndInit closes the BeginInit opened in GetEditorTable. When no
    /// table was built, the result is null.
    /// </summary>
    internal override EditorTable GetItemsForView(Node viewNode)
    {
      EditorTable items = definitionHelper.TryToGetDefinitions(viewNode);
      if (items != null)
      {
        items.ParentNode = viewNode;
        items.AcceptChanges();
        items.EndInit();
        return items;
      }
      return null;
    }

    /// <summary>
    /// Expects a table obtained from GetItemsForView, whose rows carry their linked outs rows.
    /// </summary>
    internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
    {
      definitionHelper.TryToSetDefinitions(viewNode, editorTable);
    }

    /// <summary>
    /// Maps rows of the multiplex outs table to editor rows, and rows of the multiplex items table
    /// to the per-state cells of those rows. States come from the multiplex states table, filtered
    /// by the parent multiplexer of the view node.
    /// </summary>
    private class ItemDefinitionHelper : PDB.Access.Systems.ItemDefinitionHelper<DataAccessSystemHelper, Row<TpdbMultiplexOutsColumns>>
    {
      private readonly DataAccessSystemHelper dataAccessSystemHelper;

      /// <summary>
      /// Handles to the three project tables. The constructor looks them up once from the project
      /// file's table container, and they are reused for every read and write.
      /// </summary>
      private readonly TpdbMultiplexItems tpdbMultiplexItems;

      private readonly TpdbMultiplexOuts tpdbMultiplexOuts;

      private readonly TpdbMultiplexStates tpdbMultiplexStates;

      private readonly string definitionDefaultPrefix;

      /// <summary>
      /// Resolves the multiplexer row behind a view node. Its ID is the ParentID of the states and
      /// of the outputs shown.
      /// </summary>
      private readonly DefinitionViewNodeHelper<Row<TpdbMultiplexColumns>> definitionViewNodeHelper
          = new DefinitionViewNodeHelper<Row<TpdbMultiplexColumns>>();

      /// <summary>
      /// Links each editor row to its outs row: SetDefinition stores the link, GetDefinition reads
      /// it back, and AddRequiredColumnsToEditorTable adds the columns this needs.
      /// </summary>
      private readonly DefinitionDataRowInfoHelper<Row<TpdbMultiplexOutsColumns>> definitionDataRowInfoHelper
          = new DefinitionDataRowInfoHelper<Row<TpdbMultiplexOutsColumns>>();

      public ItemDefinitionHelper(DataAccessSystemHelper systemHelper)
          : base(systemHelper)
      {
        dataAccessSystemHelper = systemHelper;
        tpdbMultiplexItems = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbMultiplexItems>();
        tpdbMultiplexOuts = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbMultiplexOuts>();
        tpdbMultiplexStates = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TpdbMultiplexStates>();
        definitionDefaultPrefix = dataAccessSystemHelper.ResTexts.GetText("ItemMultiplexer.New");
      }

      internal override EditorTable GetDefinitions(Node viewNode)
      {
        throw new NotImplementedException();
      }

      /// <summary>
      /// Builds the table with its columns, then adds one row per non-deleted outs row. The lookup
      /// is built once here, so filling each cell is a dictionary lookup rather than a scan of the
      /// items table. Every outs row is loaded, not only this multiplexer's; the ParentID row
      /// filter set in GetEditorTable hides the others in the default view.
      /// </summary>
      internal EditorTable TryToGetDefinitions(Node viewNode)
      {
        EditorTable items = GetEditorTable(viewNode);
        if (items != null && tpdbMultiplexItems != null)
        {
          Dictionary<int, Dictionary<int, Row<TpdbMultiplexItemsColumns>>> multiplexItems = GetOutItemToMultiplexItems();
          foreach (Row<TpdbMultiplexOutsColumns> multiplexOut in tpdbMultiplexOuts.Rows)
          {
            CreateNewDataRow(viewNode, items, multiplexOut, multiplexItems);
          }
        }
        dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.AddPlugInFlagsToEditorTable(viewNode, items, true);
        dataAccessSystemHelper.DataAccessSystem.ProjectEngine.AddPlugInSourceProjectsToEditorTable(items);
        return items;
      }

      /// <summary>
      /// The lookup and the state list are taken once, before any change, and shared by all three
      /// steps. AcceptChanges at the end marks the applied edits as done, so a later call sees only
      /// new edits.
      /// </summary>
      internal void TryToSetDefinitions(Node viewNode, EditorTable editorTable)
      {
        dataAccessSystemHelper.DataAccessSystem.ProjectEngine.PlugInHelper.SetPlugInFlagsToOptions(viewNode, editorTable);
        EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Item");
        // The lookup is built before AddDefinitions creates new outputs. Their IDs are not in it,
        // so WriteInModelDefinition creates fresh item rows for every state of each new output.
        var multiplexItems = GetOutItemToMultiplexItems();
        var states = GetMultiplexStates(definitionViewNodeHelper.GetDefinition(viewNode));
        RemoveDefinitions(editorTableHelper);
        AddDefinitions(viewNode, editorTableHelper, multiplexItems, states);
        ModifyDefinitions(editorTableHelper, multiplexItems, states);
        editorTable.AcceptChanges();
      }

      /// <summary>
      /// Each added editor row first gets a new outs row linked to it. Then its Item, state cells
      /// and plug-in values are written.
      /// </summary>
      private void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper, Dictionary<int, Dictionary<int, Row<TpdbMultiplexItemsColumns>>> multiplexItems, List<Row<TpdbMultiplexStatesColumns>> states)
      {
        foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
        {
          Row<TpdbMultiplexOutsColumns> multiplexOut = CreateNewMultiplexerOutItem(viewNode, dataRowInfo);
          WriteInModelDefinition(multiplexOut, dataRowInfo, multiplexItems, states);
        }
      }

      /// <summary>
      /// A modified row with no linked outs row is skipped.
      /// </summary>
      private void ModifyDefinitions(EditorTableHelper editorTableHelper, Dictionary<int, Dictionary<int, Row<TpdbMultiplexItemsColumns>>> multiplexItems, List<Row<TpdbMultiplexStatesColumns>> states)
      {
        foreach (DataRowInfoModified dataRowInfo in editorTableHelper.ModifiedRows)
        {
          Row<TpdbMultiplexOutsColumns> multiplexOut = definitionDataRowInfoHelper.GetDefinition(dataRowInfo);
          if (multiplexOut != null)
          {
            WriteInModelDefinition(multiplexOut, dataRowInfo, multiplexItems, states);
          }
        }
      }

      /// <summary>
      /// The outs rows are collected first and deleted afterwards in one pass.
      /// </summary>
      private void RemoveDefinitions(EditorTableHelper editorTableHelper)
      {
        var multiplexerOutToRemove = new List<Row<TpdbMultiplexOutsColumns>>();
        foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
        {
          multiplexerOutToRemove.Add(definitionDataRowInfoHelper.GetDefinition(dataRowInfo));
        }
        DeleteMultiplexOuts(multiplexerOutToRemove);
      }

      /// <summary>
      /// Copies one editor row into its outs row and its item rows. A missing cell value falls back
      /// to the column default, which is an empty string for state columns. Example: states Off (ID
      /// 4) and On (ID 5), and output 9 with only an Off item. The lookup entry for 9 holds key 4,
      /// so the Off item's Item is overwritten, and a new item is created and linked for On. An
      /// output absent from the lookup gets a new item for every state.
      /// </summary>
      private void WriteInModelDefinition(Row<TpdbMultiplexOutsColumns> multiplexOut, DataRowInfo dataRowInfo, Dictionary<int, Dictionary<int, Row<TpdbMultiplexItemsColumns>>> multiplexItems, List<Row<TpdbMultiplexStatesColumns>> states)
      {
        multiplexOut[TpdbMultiplexOutsColumns.Item] = dataRowInfo.GetValue("Item", dataRowInfo.DataRow.Table.Columns["Item"].DefaultValue);
        multiplexOut[TpdbMultiplexOutsColumns.DataTypeDefaultItem] = dataRowInfo.GetValue("DataTypeDefaultItem", dataRowInfo.DataRow.Table.Columns["DataTypeDefaultItem"].DefaultValue);
        if (multiplexItems.ContainsKey((int)multiplexOut[TpdbMultiplexOutsColumns.ID]))
        {
          Dictionary<int, Row<TpdbMultiplexItemsColumns>> multiplexItemsForOract = multiplexItems[(int)multiplexOut[TpdbMultiplexOutsColumns.ID]];
          foreach (Row<TpdbMultiplexStatesColumns> state in states)
          {
            string stateColumnName = GetStateColumnName((string)state[TpdbMultiplexStatesColumns.Value]);
            if (multiplexItemsForOract.ContainsKey((int)state[TpdbMultiplexStatesColumns.ID]))
            {
              multiplexItemsForOract[(int)state[TpdbMultiplexStatesColumns.ID]][TpdbMultiplexItemsColumns.Item] = dataRowInfo.GetValue(stateColumnName, dataRowInfo.DataRow.Table.Columns[stateColumnName].DefaultValue);
            }
            else
            {
              CreateNewMultiplexItem(dataRowInfo, multiplexOut, state);
            }
          }
        }
        else
        {
          foreach (Row<TpdbMultiplexStatesColumns> state in states)
          {
            CreateNewMultiplexItem(dataRowInfo, multiplexOut, state);
          }
        }
        // The value is cast to int, so the cell must hold an int; GetEditorTable adds this column
        // with 0.
        multiplexOut[TpdbMultiplexOutsColumns.PlugInOptions] = (int)dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
        multiplexOut[TpdbMultiplexOutsColumns.PlugInSourceProjectID] = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
      }

      /// <summary>
      /// The new item starts with ActiveState 0 and the cell text as its Item. After AddRow it is
      /// linked to both its output and its state, which is how GetOutItemToMultiplexItems later
      /// files it by OutID and StateID.
      /// </summary>
      private void CreateNewMultiplexItem(DataRowInfo dataRowInfo, Row<TpdbMultiplexOutsColumns> multiplexOut, Row<TpdbMultiplexStatesColumns> state)
      {
        Row<TpdbMultiplexItemsColumns> multiplexerItem = tpdbMultiplexItems.NewRow();
        multiplexerItem[TpdbMultiplexItemsColumns.ActiveState] = 0;
        string stateColumnName = GetStateColumnName((string)state[TpdbMultiplexStatesColumns.Value]);
        multiplexerItem[TpdbMultiplexItemsColumns.Item] = dataRowInfo.GetValue(stateColumnName,
                                                                                    dataRowInfo.DataRow.Table.Columns[stateColumnName].DefaultValue);
        tpdbMultiplexItems.AddRow(multiplexerItem, false);
        multiplexOut.Table.SetRelationShipToFirstMatch(multiplexOut, multiplexerItem);
        state.Table.SetRelationShipToFirstMatch(state, multiplexerItem);
      }

      internal override void AddDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
      {
        throw new NotImplementedException();
      }
      internal override void RemoveDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
      {
        throw new NotImplementedException();
      }
      internal override void ModifyDefinitions(Node viewNode, EditorTableHelper editorTableHelper)
      {
        throw new NotImplementedException();
      }

      /// <summary>
      /// Returns a table still in its init phase; GetItemsForView ends it. Columns are added in
      /// order: the link columns, DataTypeDefaultItem, a unique Item column, one string column per
      /// state (named by GetStateColumnName), the plug-in columns and ParentID. Item uniqueness
      /// covers every row of the table, including rows that the filter hides.
      /// </summary>
      internal override EditorTable GetEditorTable(Node viewNode)
      {
        EditorTable editorTable = new EditorTable();
        editorTable.BeginInit();
        editorTable.Configuration = GetConfiguration(viewNode);
        editorTable.Functions = EditFunctions.All;
        editorTable.Symbol = "ItemAdapter";
        editorTable.Caption = dataAccessSystemHelper.ResTexts.GetText("MultiplexerElement.Caption");
        editorTable.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("MultiplexerElement.Caption");
        editorTable.CreateAddRowService(dataAccessSystemHelper.ResTexts.GetText("MultiplexerElement.New"), "Item");
        definitionDataRowInfoHelper.AddRequiredColumnsToEditorTable(editorTable);
        editorTable.Columns.Add("DataTypeDefaultItem", "2", false);
        editorTable.Columns.Add("Item", typeof(string)).Unique = true;
        Row<TpdbMultiplexColumns> parentMultiplexer = definitionViewNodeHelper.GetDefinition(viewNode);
        foreach (Row<TpdbMultiplexStatesColumns> state in GetMultiplexStates(parentMultiplexer))
        {
          string stateColumnName = GetStateColumnName((string)state[TpdbMultiplexStatesColumns.Value]);
          // This empty default is what WriteInModelDefinition and CreateNewMultiplexItem fall back
          // to when a state cell has no value.
          editorTable.Columns.Add(new System.Data.DataColumn(stateColumnName, typeof(string)) { DefaultValue = "" });
        }
        editorTable.Columns.Add("PlugInOptions", 0, false);
        editorTable.Columns.Add("PlugInSourceProjectID", typeof(int));
        editorTable.Columns.Add("ParentID", (int)parentMultiplexer[TpdbMultiplexColumns.ID], false);
        // Shows only this multiplexer's outputs. For example, ID 12 gives the filter "ParentID =
        // 12".
        editorTable.DefaultView.RowFilter = String.Concat("ParentID", " = ", ((int)parentMultiplexer[TpdbMultiplexColumns.ID]));
        return editorTable;
      }
      /// <summary>
      /// Describes the columns to the editor. ParentID and DataTypeDefaultItem are hidden, and Item
      /// is visible and frozen. Then comes one visible entry per state, in the same order as the
      /// state columns of GetEditorTable. The Item entry and every state entry each get an
      /// illegal-names input check.
      /// </summary>
      internal override ConfigurationDictionary GetConfiguration(Node viewNode)
      {
        ConfigurationDictionary configs = new ConfigurationDictionary(dataAccessSystemHelper.ResTexts);
        configs.AddInvisibleConfigurationEntry("ParentID");
        configs.AddInvisibleConfigurationEntry("DataTypeDefaultItem");
        ConfigurationEntry configEntry = configs.AddVisibleConfigurationEntry("Item", FieldType.ID, "ItemAdaptorElement.Column.OutItem");
        configEntry.FrozenColumnIndex = 1;
        configEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.IllegalNames, viewNode.SystemType
                                                                  , viewNode.NodeType, true, configEntry.ClipboardName, -1);

        foreach (Row<TpdbMultiplexStatesColumns> state in GetMultiplexStates(definitionViewNodeHelper.GetDefinition(viewNode)))
        {
          configEntry = new ConfigurationEntry();
          // The key must equal the column name used in GetEditorTable, and the caption shows the
          // bare state value. For example, a state "On" gets the key "TpdbMultiplexItems.On" and
          // the clipboard name "Switch.On".
          configEntry.Key = GetStateColumnName((string)state[TpdbMultiplexStatesColumns.Value]);
          configEntry.Visible = true;
          configEntry.Caption = (string)state[TpdbMultiplexStatesColumns.Value];
          configEntry.ClipboardName = "Switch." + (string)state[TpdbMultiplexStatesColumns.Value];
          configEntry.FieldType = FieldType.SimpleAction;
          configEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.IllegalNames
                  , viewNode.SystemType
                  , viewNode.NodeType
                  , true
                  , PDBNamesHelper.Instance.DataAccessSystem.MultiplexerElement.StateItem.ClipboardName
                  , -1);
          configs.Add(configEntry);
        }
        return configs;
      }

      internal override void CreateNewDataRow(Node viewNode, EditorTable editorTable, Row<TpdbMultiplexOutsColumns> multiplexOut)
      {
        throw new NotImplementedException();
      }
      internal override void WriteInDataRow(Node viewNode, Row<TpdbMultiplexOutsColumns> multiplexOut, System.Data.DataRow dataRow)
      {
        throw new NotImplementedException();
      }
      /// <summary>
      /// Has the same effect as the private overload, but works without a prebuilt lookup. For each
      /// state it scans the items table for the row that has both this state and this output, and
      /// creates a linked item when none matches. Each state therefore costs one full scan of the
      /// items table.
      /// </summary>
      internal override void WriteInModelDefinition(Node viewNode, Row<TpdbMultiplexOutsColumns> multiplexOut, DataRowInfo dataRowInfo)
      {
        multiplexOut[TpdbMultiplexOutsColumns.Item] = dataRowInfo.GetValue("Item", dataRowInfo.DataRow.Table.Columns["Item"].DefaultValue);
        multiplexOut[TpdbMultiplexOutsColumns.DataTypeDefaultItem] = dataRowInfo.GetValue("DataTypeDefaultItem", dataRowInfo.DataRow.Table.Columns["DataTypeDefaultItem"].DefaultValue);
        foreach (Row<TpdbMultiplexStatesColumns> state in GetMultiplexStates(definitionViewNodeHelper.GetDefinition(viewNode)))
        {
          string stateColumnName = GetStateColumnName((string)state[TpdbMultiplexStatesColumns.Value]);
          Row<TpdbMultiplexItemsColumns> multiplexerItem = tpdbMultiplexItems.Rows.FirstOrDefault(x => (int)x[TpdbMultiplexItemsColumns.StateID] == (int)state[TpdbMultiplexStatesColumns.ID]
                                                                      && (int)x[TpdbMultiplexItemsColumns.OutID] == (int)multiplexOut[TpdbMultiplexOutsColumns.ID]);
          if (multiplexerItem == null)
          {
            multiplexerItem = tpdbMultiplexItems.NewRow();
            multiplexerItem[TpdbMultiplexItemsColumns.ActiveState] = 0;
            multiplexerItem[TpdbMultiplexItemsColumns.Item] = dataRowInfo.GetValue(stateColumnName, dataRowInfo.DataRow.Table.Columns[stateColumnName].DefaultValue);
            tpdbMultiplexItems.AddRow(multiplexerItem, false);
            multiplexOut.Table.SetRelationShipToFirstMatch(multiplexOut, multiplexerItem);
            state.Table.SetRelationShipToFirstMatch(state, multiplexerItem);
          }
          else
          {
            multiplexerItem[TpdbMultiplexItemsColumns.Item] = dataRowInfo.GetValue(stateColumnName,
                                                                                        dataRowInfo.DataRow.Table.Columns[stateColumnName].DefaultValue);
          }
        }
        multiplexOut[TpdbMultiplexOutsColumns.PlugInOptions] = (int)dataRowInfo.GetValue("PlugInOptions", dataRowInfo.DataRow.Table.Columns["PlugInOptions"].DefaultValue);
        multiplexOut[TpdbMultiplexOutsColumns.PlugInSourceProjectID] = dataAccessSystemHelper.DataAccessSystem.ProjectEngine.GetPlugInSourceProjectsProjectID(dataRowInfo);
      }
      /// <summary>
      /// A deleted outs row gets no editor row. Any other row is linked to its outs row, filled,
      /// and then added to the table.
      /// </summary>
      private void CreateNewDataRow(Node viewNode, EditorTable editorTable, Row<TpdbMultiplexOutsColumns> multiplexOut, Dictionary<int, Dictionary<int, Row<TpdbMultiplexItemsColumns>>> multiplexItems)
      {
        if (multiplexOut.State != RowState.Deleted)
        {
          System.Data.DataRow dataRow = definitionDataRowInfoHelper.NewDataRow(editorTable, multiplexOut);
          WriteInDataRow(viewNode, multiplexOut, dataRow, multiplexItems);
          editorTable.Rows.Add(dataRow);
        }
      }

      /// <summary>
      /// Fills one editor row. A state that has no item for this output, or an output missing from
      /// the lookup, shows an empty string, the same as the column default. The state list is read
      /// again for each row.
      /// </summary>
      private void WriteInDataRow(Node viewNode, Row<TpdbMultiplexOutsColumns> multiplexerOut, System.Data.DataRow dataRow, Dictionary<int, Dictionary<int, Row<TpdbMultiplexItemsColumns>>> multiplexItems)
      {
        if (multiplexerOut != null && dataRow != null)
        {
          dataRow["ModelDefinition"] = multiplexerOut;
          dataRow["ParentID"] = (int)multiplexerOut[TpdbMultiplexOutsColumns.ParentID];
          dataRow["Item"] = multiplexerOut[TpdbMultiplexOutsColumns.Item];
          foreach (Row<TpdbMultiplexStatesColumns> state in GetMultiplexStates(definitionViewNodeHelper.GetDefinition(viewNode)))
          {
            string stateColumnName = GetStateColumnName((string)state[TpdbMultiplexStatesColumns.Value]);
            if (multiplexItems.ContainsKey((int)multiplexerOut[TpdbMultiplexOutsColumns.ID]))
            {
              Dictionary<int, Row<TpdbMultiplexItemsColumns>> multiplexItemsForOract = multiplexItems[(int)multiplexerOut[TpdbMultiplexOutsColumns.ID]];
              if (multiplexItemsForOract.ContainsKey((int)state[TpdbMultiplexStatesColumns.ID]))
              {
                dataRow[stateColumnName] = multiplexItemsForOract[(int)state[TpdbMultiplexStatesColumns.ID]][TpdbMultiplexItemsColumns.Item];
              }
              else
              {
                dataRow[stateColumnName] = String.Empty;
              }
            }
            else
            {
              dataRow[stateColumnName] = String.Empty;
            }
          }
          dataRow["PlugInOptions"] = multiplexerOut[TpdbMultiplexOutsColumns.PlugInOptions];
          dataRow["PlugInSourceProjectID"] = multiplexerOut[TpdbMultiplexOutsColumns.PlugInSourceProjectID];
        }
      }

      /// <summary>
      /// Builds output ID to (state ID to item row) in two passes. The first pass adds an empty
      /// inner map per non-deleted output; the second files each non-deleted item under its OutID
      /// and StateID. Items whose output is deleted or absent are dropped. Example: outputs 9 and
      /// 10 with items (9, 4) and (9, 5) give {9: {4, 5}, 10: {}}. A second item with the same
      /// output and state makes Dictionary.Add throw.
      /// </summary>
      private Dictionary<int, Dictionary<int, Row<TpdbMultiplexItemsColumns>>> GetOutItemToMultiplexItems()
      {
        Dictionary<int, Dictionary<int, Row<TpdbMultiplexItemsColumns>>> multiplexItems = new Dictionary<int, Dictionary<int, Row<TpdbMultiplexItemsColumns>>>();
        foreach (Row<TpdbMultiplexOutsColumns> multiplexOut in tpdbMultiplexOuts.Rows)
        {
          if (multiplexOut.State != RowState.Deleted)
          {
            multiplexItems.Add((int)multiplexOut[TpdbMultiplexOutsColumns.ID], new Dictionary<int, Row<TpdbMultiplexItemsColumns>>());
          }
        }
        foreach (Row<TpdbMultiplexItemsColumns> multiplexItem in tpdbMultiplexItems.Rows)
        {
          if (multiplexItem.State != RowState.Deleted)
          {
            int outRef = (int)multiplexItem[TpdbMultiplexItemsColumns.OutID];
            if (multiplexItems.ContainsKey(outRef))
            {
              multiplexItems[outRef].Add((int)multiplexItem[TpdbMultiplexItemsColumns.StateID], multiplexItem);
            }
          }
        }
        return multiplexItems;
      }

      /// <summary>
      /// The new output starts with PlugInOptions 0 and the editor row's name as its Item;
      /// WriteInModelDefinition then overwrites Item with the cell value. It is added, linked to
      /// the multiplexer behind the view node, and linked back to the editor row.
      /// </summary>
      private Row<TpdbMultiplexOutsColumns> CreateNewMultiplexerOutItem(Node viewNode, DataRowInfo dataRowInfo)
      {
        Row<TpdbMultiplexOutsColumns> multiplexerOut = tpdbMultiplexOuts.NewRow();
        multiplexerOut[TpdbMultiplexOutsColumns.PlugInOptions] = 0;
        multiplexerOut[TpdbMultiplexOutsColumns.Item] = dataRowInfo.Name;
        tpdbMultiplexOuts.AddRow(multiplexerOut, false);
        Row<TpdbMultiplexColumns> multiplexer = definitionViewNodeHelper.GetDefinition(viewNode);
        multiplexer.Table.SetRelationShipToFirstMatch(multiplexer, multiplexerOut);
        definitionDataRowInfoHelper.SetDefinition(dataRowInfo, multiplexerOut);
        return multiplexerOut;
      }

      private void DeleteMultiplexOuts(List<Row<TpdbMultiplexOutsColumns>> multiplexerOutsToDelete)
      {
        foreach (Row<TpdbMultiplexOutsColumns> multiplexerOut in multiplexerOutsToDelete)
        {
          // GetAwaiter().GetResult() blocks until each delete finishes before the next one starts.
          tpdbMultiplexOuts.DeleteRowAsync(multiplexerOut).GetAwaiter().GetResult();
        }
      }

      /// <summary>
      /// Keeps the non-deleted states whose ParentID is the multiplexer's ID, in table row order.
      /// That order sets the order of the state columns and of their configuration entries.
      /// </summary>
      private List<Row<TpdbMultiplexStatesColumns>> GetMultiplexStates(Row<TpdbMultiplexColumns> multiplexer)
      {
        return tpdbMultiplexStates.Rows
            .Where(x => (int)x[TpdbMultiplexStatesColumns.ParentID] == (int)multiplexer[TpdbMultiplexColumns.ID])
            .Where(y => y.State != RowState.Deleted)
            .ToList();
      }

      /// <summary>
      /// The prefix keeps state columns apart from fixed columns: a state named Item becomes
      /// "TpdbMultiplexItems.Item" rather than clashing with the Item column.
      /// </summary>
      private string GetStateColumnName(string stateName)
      {
        return "TpdbMultiplexItems." + stateName;
      }

    }
  }
}
