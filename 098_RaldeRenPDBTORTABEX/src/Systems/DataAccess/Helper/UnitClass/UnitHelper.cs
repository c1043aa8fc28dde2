/*
 * Maps the units of one unit class in the project file model to and from an editor table shown for
 * a view node. GetItemsForView resolves the unit class from the view node, has the inner helper
 * build the columns and one row per unit, then marks the rows unchanged and ends initialisation.
 * SetItemsFromView wraps the edited table in an EditorTableHelper keyed on SwitchID and writes
 * deletions, modifications and additions back into the unit class in that order before accepting
 * the table's changes. The inner helper keeps a default Unit whose values seed column defaults and
 * fill in missing cells when rows are read back. The x and y values travel through the table as
 * invariant-culture strings.
 */
using System.Linq;
using RaldeRen.PDB.TORTABEX;
using RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper;
using MelveLor.PDB;

namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.UnitClass
{
  class UnitHelper : ItemsHelper<DataAccessSystemHelper>
  {
    private DataAccessSystemHelper dataAccessSystemHelper;
    /// <summary>
    /// Created once in the constructor and used for both loading and saving, so both directions
    /// share the same default unit values.
    /// </summary>
    private ItemDefinitionHelper itemDefinitionHelper;

    internal UnitHelper(DataAccessSystemHelper dataAccessSystemHelper)
      : base(dataAccessSystemHelper)
    {
      this.dataAccessSystemHelper = dataAccessSystemHelper;
      this.itemDefinitionHelper = new ItemDefinitionHelper(this.dataAccessSystemHelper);
    }

    internal override EditorTable GetItemsForView(Node viewNode)
    {
      // If the node does not resolve to a UnitClass, the cast gives null and GetDefinitions
      // returns a table with columns but no rows.
      RaldeRen.ProjectFileModel.UnitClass newpdbUnitClass = GlobalFunctions.GetHierarchicalItemFromViewNode(
        dataAccessSystemHelper.DataAccessSystem.DBConnect, 
        viewNode) 
      as RaldeRen.ProjectFileModel.UnitClass;

      EditorTable newPdbEditorTable = this.itemDefinitionHelper.GetDefinitions(viewNode, newpdbUnitClass);

      if (newPdbEditorTable != null)
      {
        newPdbEditorTable.ParentNode = viewNode;
        // Accepting here marks the loaded rows as unchanged, so only later user edits show up as
        // added, modified or deleted rows when saving; EndInit closes the BeginInit started in
        // GetEditorTable.
        newPdbEditorTable.AcceptChanges();
        newPdbEditorTable.EndInit();
      }
      return newPdbEditorTable;
    }

    internal override void SetItemsFromView(Node viewNode, EditorTable editorTable)
    {
      // The helper is built on the SwitchID column, which is why the steps below look units up
      // with a row's ID and OldID as switch ids.
      EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "SwitchID");

      RaldeRen.ProjectFileModel.UnitClass unitClassRoot = GlobalFunctions.GetHierarchicalItemFromViewNode(
        dataAccessSystemHelper.DataAccessSystem.DBConnect,
        viewNode) as RaldeRen.ProjectFileModel.UnitClass;


      // Removal and modification run before adding so that a switch id freed by a deleted or
      // changed row can be taken by a new row in the same save.
      this.itemDefinitionHelper.RemoveDefinitions(viewNode, unitClassRoot, editorTableHelper);
      // A fresh dictionary per save holds units moved aside under a dummy name while a modified
      // row takes their switch id; it is shared by every modified row of this pass and then
      // dropped.
      this.itemDefinitionHelper.ModifyDefinitions(viewNode, unitClassRoot, editorTableHelper,
        new System.Collections.Generic.Dictionary<string, RaldeRen.ProjectFileModel.Unit>());
      this.itemDefinitionHelper.AddDefinitions(viewNode, unitClassRoot, editorTableHelper);

      // Resetting row states after writing back means the next save sees only edits made after
      // this one.
      editorTable.AcceptChanges();
    }

    #region Inner Class (ItemDefinitionHelper)
    internal class ItemDefinitionHelper : ItemDefinitionHelper<DataAccessSystemHelper, RaldeRen.ProjectFileModel.Unit, RaldeRen.ProjectFileModel.UnitClass>
    {
      private DataAccessSystemHelper dataAccessSystemHelper;

      /// <summary>
      /// A freshly constructed Unit whose property values serve as column defaults in
      /// GetEditorTable and as fallbacks for missing cells in WriteInObject.
      /// </summary>
      private RaldeRen.ProjectFileModel.Unit unitDefaultValues = new RaldeRen.ProjectFileModel.Unit();

      internal ItemDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper)
        : base(dataAccessSystemHelper)
      {
        this.dataAccessSystemHelper = dataAccessSystemHelper;
      }

      internal override EditorTable GetDefinitions(Node viewNode, RaldeRen.ProjectFileModel.UnitClass definitionParent)
      {
        EditorTable editorTable = this.GetEditorTable(viewNode);

        // With a null unit class the table still comes back, with its columns and no rows.
        if (editorTable != null && definitionParent != null)
        {
          foreach (RaldeRen.ProjectFileModel.Unit unit in definitionParent.Units)
          {
            this.CreateNewDataRow(editorTable, unit);
          }
        }
        return editorTable;
      }

      internal override void AddDefinitions(Node viewNodeParent, RaldeRen.ProjectFileModel.UnitClass definitionParent,
        EditorTableHelper editorTableHelper)
      {
        if (definitionParent != null)
        {
          foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
          {
            // An added row whose switch id already exists in Units is skipped; for example, adding
            // a row with SwitchID 5 while unit 5 exists changes nothing.
            if (!definitionParent.Units.Contains(dataRowInfo.ID))
            {
              RaldeRen.ProjectFileModel.Unit unit = new RaldeRen.ProjectFileModel.Unit();
              // The switch id is set before the unit joins Units and falls back to 0 when the cell
              // is empty; WriteInObject then fills the other fields and leaves this switch id
              // alone, since it already matches the row.
              unit.SwitchId = (int)dataRowInfo.GetValue("SwitchID", 0);
              definitionParent.Units.Add(unit);

              this.WriteInObject(unit, dataRowInfo, null);
            }
          }
        }
      }

      internal override void RemoveDefinitions(Node viewNodeParent, RaldeRen.ProjectFileModel.UnitClass definitionParent,
        EditorTableHelper editorTableHelper)
      {
        if (editorTableHelper.DeletedRows.Count > 0 && definitionParent != null)
        {
          System.Collections.Generic.List<int> keyList = new System.Collections.Generic.List<int>();           
          // Switch ids of deleted rows are gathered first and removed together in one RemoveByKeys
          // call; rows whose id is not in Units, or whose lookup gives no Unit, are skipped.
          foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
          {
            if (definitionParent.Units.Contains(dataRowInfo.ID))
            {
              RaldeRen.ProjectFileModel.Unit unit = definitionParent.Units.GetNamedElement(dataRowInfo.ID.ToString()) as RaldeRen.ProjectFileModel.Unit;
              if (unit != null)
              {                 
                keyList.Add(unit.SwitchId);
              }
            }
          }

          if (keyList.Count > 0)
          {
            definitionParent.Units.RemoveByKeys(keyList);
          }
        }
      }

      internal override void ModifyDefinitions(Node viewNodeParent, RaldeRen.ProjectFileModel.UnitClass definitionParent,
        EditorTableHelper editorTableHelper,
        System.Collections.Generic.Dictionary<string, RaldeRen.ProjectFileModel.Unit> dummyNameDefintions)
      {
        if (editorTableHelper.ModifiedRows.Count > 0 && definitionParent != null)
        {
          System.Collections.Generic.List<string> listRemoveTextKeys = new System.Collections.Generic.List<string>();

          foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
          {
            // Rows are handled one at a time in ModifiedRows order, and that order matters because
            // a unit parked by one row can be picked up by a later row.
            this.ModifyDefinition(definitionParent, dataRowInfoModified, listRemoveTextKeys, dummyNameDefintions);
          }
        }
      }

      internal override EditorTable GetEditorTable(Node viewNode)
      {
        EditorTable editorTable = new EditorTable();		
        // Initialisation stays open here; UnitHelper.GetItemsForView calls EndInit after the rows
        // are loaded.
        editorTable.BeginInit();
        editorTable.Configuration = this.GetConfiguration(viewNode);
        editorTable.Functions = EditFunctions.AllCommands;
        // The DataAccessUnitsVD node type gets the VD property object; every other node type gets
        // the LD one.
        editorTable.PropertyObjectTypeName = (viewNode.NodeType == NodeTypes.DataAccessUnitsVD) ? "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessUnitVD" : "MelveLor.PDB.Development.PropertyPages.PropertyObjects.DataAccessUnitLD";
        editorTable.Symbol = "ItemUnit";
        editorTable.Caption = this.dataAccessSystemHelper.ResTexts.GetText("Units.Caption");
        editorTable.CaptionItems = this.dataAccessSystemHelper.ResTexts.GetText("Unit.Caption");
        editorTable.CreateAddRowService(string.Empty, "SwitchID");
            
        // A hidden auto-increment column is the primary key, so a row keeps its identity while the
        // user edits its SwitchID.
        editorTable.PrimaryKey = new System.Data.DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };

        // The unique constraint rejects a second row with a switch id already in the table.
        editorTable.Columns.Add("SwitchID", typeof(int)).Unique = true;
        
        editorTable.Columns.Add<string>("PhysicalUnitText", this.unitDefaultValues.UnitText, false);          

        editorTable.Columns.Add<int>("DecPointDisp", this.unitDefaultValues.DecimalPoint, false);          

        // The double values are stored as invariant-culture strings, so 1.5 becomes "1.5" and
        // never "1,5" under another UI culture; WriteInObject parses them back with the same
        // culture.
        editorTable.Columns.Add<string>("x1", 
          System.Convert.ToString(this.unitDefaultValues.X1, System.Globalization.CultureInfo.InvariantCulture), false);

        editorTable.Columns.Add<string>("x2", 
          System.Convert.ToString(this.unitDefaultValues.X2, System.Globalization.CultureInfo.InvariantCulture), false);

        editorTable.Columns.Add<string>("y1", 
          System.Convert.ToString(this.unitDefaultValues.Y1, System.Globalization.CultureInfo.InvariantCulture), false);
        
        editorTable.Columns.Add<string>("y2",
          System.Convert.ToString(this.unitDefaultValues.Y2, System.Globalization.CultureInfo.InvariantCulture), false);

        return editorTable;
      }

      internal override MelveLor.PDB.Collections.ConfigurationDictionary GetConfiguration(Node viewNode)
      {
        MelveLor.PDB.Collections.ConfigurationDictionary config = new MelveLor.PDB.Collections.ConfigurationDictionary(dataAccessSystemHelper.ResTexts);
        
        config.AddInvisibleConfigurationEntry("UniqueDataRow");

        MelveLor.PDB.Collections.ConfigurationEntry configEntry;
        // For DataAccessUnitsVD nodes SwitchID is a free integer column with invalid inputs loaded
        // for this system and node type; for other nodes it is picked from a list.
        if (viewNode.NodeType == NodeTypes.DataAccessUnitsVD)
        {
          configEntry = config.AddVisibleConfigurationEntry("SwitchID", MelveLor.PDB.Collections.FieldType.Int, "Unit.Column.SwitchID");
          configEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PrTableInvalidInputs,
            viewNode.SystemType, viewNode.NodeType, true, configEntry.ClipboardName, -1);
        }
        else
        {
          configEntry = config.AddVisibleConfigurationEntry("SwitchID", MelveLor.PDB.Collections.FieldType.Enumeration, "Unit.Column.SwitchID");
          
          // Only locales whose LCID matches a language of the language system are offered; with a
          // single configured language of Lcid 1031, that one locale is the only choice.
          foreach (MelveLor.PDB.Collections.EnumerationValue locale in MelveLor.PDB.Helper.LanguageHelper.GetLocalesEnumeration())
          {
            if (dataAccessSystemHelper.NewPdbLanguageSystem.Languages.FirstOrDefault(x => x.Lcid == (int)locale.Value) != null)
            {
              configEntry.EnumerationValues.Add(locale);
            }
          }
        }
        configEntry.FrozenColumnIndex = 1;
        
        config.AddVisibleConfigurationEntry("PhysicalUnitText", MelveLor.PDB.Collections.FieldType.String, "Unit.Column.PhysicalUnitText");
        config.AddVisibleConfigurationEntry("DecPointDisp", MelveLor.PDB.Collections.FieldType.Int, "Unit.Column.DecPointDisp");
        // These entries declare Double for editing even though the table columns underneath hold
        // strings.
        config.AddVisibleConfigurationEntry("x1", MelveLor.PDB.Collections.FieldType.Double, "Unit.Column.x1");
        config.AddVisibleConfigurationEntry("x2", MelveLor.PDB.Collections.FieldType.Double, "Unit.Column.x2");
        config.AddVisibleConfigurationEntry("y1", MelveLor.PDB.Collections.FieldType.Double, "Unit.Column.y1");
        config.AddVisibleConfigurationEntry("y2", MelveLor.PDB.Collections.FieldType.Double, "Unit.Column.y2");
        return config;
      }

      internal override void CreateNewDataRow(EditorTable editorTable, RaldeRen.ProjectFileModel.Unit definition)
      {      
        // NewRow starts with the column defaults, WriteInDataRow overwrites them from the unit,
        // and only then is the row added to the table.
        var newTableRow = editorTable.NewRow();
        this.WriteInDataRow(definition, newTableRow);
        editorTable.Rows.Add(newTableRow);
      }

      internal override void WriteInDataRow(RaldeRen.ProjectFileModel.Unit definition, System.Data.DataRow dataRow)
      {
        if (definition != null && dataRow != null)
        {
          dataRow["SwitchID"] = definition.SwitchId;
          dataRow["PhysicalUnitText"] = definition.UnitText;
          dataRow["DecPointDisp"] = definition.DecimalPoint;
          dataRow["x1"] = System.Convert.ToString(definition.X1, System.Globalization.CultureInfo.InvariantCulture);
          dataRow["x2"] = System.Convert.ToString(definition.X2, System.Globalization.CultureInfo.InvariantCulture);
          dataRow["y1"] = System.Convert.ToString(definition.Y1, System.Globalization.CultureInfo.InvariantCulture);
          dataRow["y2"] = System.Convert.ToString(definition.Y2, System.Globalization.CultureInfo.InvariantCulture);
        }
      }

      /// <summary>
      /// A non-null dummyName forces the switch id to that value, which ModifyDefinition uses to
      /// park a unit; otherwise the switch id is written only when it differs from the row's value,
      /// and every other field is always overwritten from the row.
      /// </summary>
      internal override void WriteInObject(RaldeRen.ProjectFileModel.Unit definition, DataRowInfo dataRowInfo, object dummyName)
      {
        if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
        {
          if (dummyName != null)
          {
            definition.SwitchId = (int)dummyName;
          }
          else if (definition.SwitchId != (int)dataRowInfo.GetValue("SwitchID", this.unitDefaultValues.SwitchId))
          {
            definition.SwitchId = (int)dataRowInfo.GetValue("SwitchID", this.unitDefaultValues.SwitchId);
          }

          definition.UnitText = (string)dataRowInfo.GetValue("PhysicalUnitText", this.unitDefaultValues.UnitText);
          definition.DecimalPoint = (int)dataRowInfo.GetValue("DecPointDisp", this.unitDefaultValues.DecimalPoint);
          // Text cells are parsed with the invariant culture; when a cell is missing the default
          // double is converted directly.
          definition.X1 = System.Convert.ToDouble(dataRowInfo.GetValue("x1", this.unitDefaultValues.X1), System.Globalization.CultureInfo.InvariantCulture);
          definition.X2 = System.Convert.ToDouble(dataRowInfo.GetValue("x2", this.unitDefaultValues.X2), System.Globalization.CultureInfo.InvariantCulture);
          definition.Y1 = System.Convert.ToDouble(dataRowInfo.GetValue("y1", this.unitDefaultValues.Y1), System.Globalization.CultureInfo.InvariantCulture);
          definition.Y2 = System.Convert.ToDouble(dataRowInfo.GetValue("y2", this.unitDefaultValues.Y2), System.Globalization.CultureInfo.InvariantCulture);
        }
      }

      /// <summary>
      /// Example: a row changed from SwitchID 3 to 5 while unit 5 exists; unit 5 is parked in the
      /// dictionary under "5" and given a dummy name, then unit 3 takes switch id 5; if a later row
      /// changes 5 to 3, the parked unit is taken from the dictionary and becomes 3, completing the
      /// swap.
      /// </summary>
      private void ModifyDefinition(RaldeRen.ProjectFileModel.UnitClass newPdbUnitClass,
        DataRowInfoModified dataRowInfoModified, System.Collections.Generic.List<string> listRemoveTextKeys,
        System.Collections.Generic.Dictionary<string, RaldeRen.ProjectFileModel.Unit> dummyNameDefintions)
      {
        // A modified row whose old switch id is not in Units is ignored.
        if (newPdbUnitClass.Units.Contains(dataRowInfoModified.OldID))
        {
          RaldeRen.ProjectFileModel.Unit unit = newPdbUnitClass.Units.GetNamedElement(dataRowInfoModified.OldID.ToString(
            System.Globalization.CultureInfo.InvariantCulture)) as RaldeRen.ProjectFileModel.Unit;

          RaldeRen.ProjectFileModel.Unit unitDummy = null;
          if (dataRowInfoModified.ID != dataRowInfoModified.OldID)
          {
            // If the unit under the old id was parked earlier in this pass, the parked unit is the
            // one renamed.
            string oldIdKey = dataRowInfoModified.OldID.ToString();
            if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(oldIdKey))
            {
              unit = dummyNameDefintions[oldIdKey];
              dummyNameDefintions.Remove(oldIdKey);
            }
            if (newPdbUnitClass.Units.Contains(dataRowInfoModified.ID))
            {
              unitDummy = newPdbUnitClass.Units.GetNamedElement(dataRowInfoModified.ID.ToString(
                System.Globalization.CultureInfo.InvariantCulture)) as RaldeRen.ProjectFileModel.Unit;
              
              // The key is the parked unit's switch id before it is renamed, which equals the
              // row's new ID, so a later row with that OldID finds it.
              dummyNameDefintions.Add(unitDummy.SwitchId.ToString(), unitDummy);
              this.WriteInObject(unitDummy, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
            }
          }

          // The renamed or directly edited unit takes every value of the row, including its new
          // switch id.
          this.WriteInObject(unit, dataRowInfoModified, null);
         }
      }
    }
    #endregion
  }
}
