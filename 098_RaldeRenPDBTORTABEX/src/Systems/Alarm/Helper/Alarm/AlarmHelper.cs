/*
 * Maps the alarms of one alarm group in the project file model onto an editable table for a view
 * node, and writes that table's edits back into the group. AlarmHelper resolves the group from the
 * view node and hands all work to its nested ItemDefinitionHelper. On read, GetEditorTable and
 * GetConfiguration build the table's schema, one row per alarm is filled, and the table accepts
 * its changes. On save, deleted, modified and added rows are applied in that order, and the table
 * accepts its changes again. Besides the alarm objects, the language system's localized texts and
 * free-parameter values are stored under keys taken from each alarm, so they are removed, renamed
 * or rewritten together with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MelveLor.PDB;
using RaldeRen.ProjectFileModel;

using System.Data;
using MelveLor.PDB.Collections;
using MelveLor.Development;

namespace RaldeRen.PDB.TORTABEX.Systems.Alarm.Helper.Alarm
{
    using AlarmGroup = RaldeRen.ProjectFileModel.AlarmGroup;
  /// <summary>
  /// Keeps the alarm system helper it was built with and creates a single ItemDefinitionHelper from
  /// it, so reading and saving go through the same definition helper instance.
  /// </summary>
  internal class AlarmHelper : ItemsHelper<AlarmSystemHelper>
  {
    private AlarmSystemHelper alarmSystemHelper = null;
    private ItemDefinitionHelper itemDefinitionHelper = null;

    internal AlarmHelper(AlarmSystemHelper alarmSystemHelper)
      : base(alarmSystemHelper)
    {
      this.alarmSystemHelper = alarmSystemHelper;
      // Created once per AlarmHelper, so its default-values alarm is shared by every read and save
      // made through this helper.
      this.itemDefinitionHelper = new ItemDefinitionHelper(this.alarmSystemHelper);
    }

    internal override MelveLor.PDB.EditorTable GetItemsForView(MelveLor.PDB.Node viewNode)
    {
      // The resolved item is cast with 'as', so anything that is not an AlarmGroup gives null;
      // GetDefinitions then returns a fully configured table with no rows.
      AlarmGroup newPdbAlarmGroup = GlobalFunctions.GetHierarchicalItemFromViewNode(this.alarmSystemHelper.AlarmSystem.DBConnect, viewNode) as AlarmGroup;

      MelveLor.PDB.EditorTable editorTable = this.itemDefinitionHelper.GetDefinitions(viewNode, newPdbAlarmGroup);

      if (editorTable != null)
      {
        // ParentNode is set only after the rows are filled; a null table from GetDefinitions skips
        // all of this and is returned as null.
        editorTable.ParentNode = viewNode;

        // Accepting here marks the rows loaded from the model as Unchanged, so only later edits
        // carry an Added, Modified or Deleted state; without it every existing alarm would look
        // newly added on the next save.
        editorTable.AcceptChanges();
        // Closes the BeginInit that GetEditorTable opened on this table before its columns were
        // built.
        editorTable.EndInit();
      }
      return editorTable;
    }

    internal override void SetItemsFromView(MelveLor.PDB.Node viewNode, MelveLor.PDB.EditorTable editorTable)
    {
      // Resolved the same way as on read; a null group makes each of the three definition calls
      // below do nothing, because each one checks the group for null, while the table still
      // accepts its changes.
      AlarmGroup newPdbAlarmGroup = GlobalFunctions.GetHierarchicalItemFromViewNode(this.alarmSystemHelper.AlarmSystem.DBConnect, viewNode) as AlarmGroup;

      // The helper is built over the Name column; the definition methods look alarms up in the
      // group by the Name it reports for each row, and by OldName for modified rows.
      EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");

      this.itemDefinitionHelper.RemoveDefinitions(viewNode, newPdbAlarmGroup, editorTableHelper);
      // Removals and modifications run before additions so that a name freed by a deleted or
      // renamed row can be reused by an added row in the same save. AddDefinitions skips any name
      // that still exists in the group.
      // A fresh dictionary is passed for each save. It holds alarms parked under temporary names
      // while renames that swap or shift names are resolved, so it must not carry entries from an
      // earlier save.
      this.itemDefinitionHelper.ModifyDefinitions(viewNode, newPdbAlarmGroup, editorTableHelper, new Dictionary<string, RaldeRen.ProjectFileModel.Alarm>());
      this.itemDefinitionHelper.AddDefinitions(viewNode, newPdbAlarmGroup, editorTableHelper);

      // Resets every row state after the model is updated, so the same additions, changes and
      // deletions are not applied again on the next save.
      editorTable.AcceptChanges();
    }

    /// <summary>
    /// Converts single Alarm objects to table rows and back, and builds the table's columns and
    /// configuration entries. Its alarmDefaultValues instance supplies both the column defaults and
    /// the fallback values used when a cell yields nothing.
    /// </summary>
    internal class ItemDefinitionHelper : ItemDefinitionHelper<AlarmSystemHelper, RaldeRen.ProjectFileModel.Alarm, AlarmGroup>
    {
      private AlarmSystemHelper alarmSystemHelper;
      /// <summary>
      /// A freshly constructed alarm that is never added to any group here; only its property
      /// values are read, as defaults and fallbacks.
      /// </summary>
      private RaldeRen.ProjectFileModel.Alarm alarmDefaultValues = new RaldeRen.ProjectFileModel.Alarm();

      internal ItemDefinitionHelper(AlarmSystemHelper alarmSystemHelper)
        : base(alarmSystemHelper)
      {
        this.alarmSystemHelper = alarmSystemHelper;
      }

      /// <summary>
      /// Builds the empty schema first, then adds one row per alarm in the group's order. The
      /// second loop then overwrites the Type text that WriteInDataRow wrote with a value derived
      /// from the whole row.
      /// </summary>
      internal override MelveLor.PDB.EditorTable GetDefinitions(MelveLor.PDB.Node viewNode, AlarmGroup definitionParent)
      {
        MelveLor.PDB.EditorTable editorTable = this.GetEditorTable(viewNode);

        if (editorTable != null && definitionParent != null)
        {
          foreach (RaldeRen.ProjectFileModel.Alarm alarms in definitionParent.Alarms)
          {
            this.CreateNewDataRow(editorTable, alarms);
          }

          foreach (DataRow dataRow in editorTable.Rows)
          {
            dataRow["Type"] = MelveLor.PDB.AlarmEditorTable.GetAlarmType(dataRow);
          }
        }
        return editorTable;
      }

      /// <summary>
      /// Each added row whose name is not yet in the group becomes a new alarm. Rows whose name
      /// already exists are skipped, so duplicates in one save collapse to the first one: two added
      /// rows both named "M1" give one alarm M1, built from the first row, and the second row is
      /// dropped.
      /// </summary>
      internal override void AddDefinitions(MelveLor.PDB.Node viewNodeParent, AlarmGroup definitionParent, EditorTableHelper editorTableHelper)
      {
        if (definitionParent != null)
        {
          foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
          {
            if (!definitionParent.Alarms.Contains(dataRowInfo.Name))
            {
              RaldeRen.ProjectFileModel.Alarm newPdbAlarm = new RaldeRen.ProjectFileModel.Alarm();
              // The Name cell falls back to an empty string. When the name already matches the
              // row's Name, WriteInObject's rename branch is skipped, so a new alarm does not move
              // texts from earlier keys; an empty name still enters that branch.
              newPdbAlarm.Name = (string)dataRowInfo.GetValue("Name", "");

              definitionParent.Alarms.Add(newPdbAlarm);

              this.WriteInObject(newPdbAlarm, dataRowInfo, null);
            }
          }
        }
      }

      /// <summary>
      /// Does nothing without deleted rows or without a group. Deleted rows whose name is not in
      /// the group are ignored. All keys are gathered first, and the language cleanup then runs
      /// once per key list after the loop.
      /// </summary>
      internal override void RemoveDefinitions(MelveLor.PDB.Node viewNodeParent, AlarmGroup definitionParent, EditorTableHelper editorTableHelper)
      {
        if (editorTableHelper.DeletedRows.Count > 0 && definitionParent != null)
        {
          RaldeRen.ProjectFileModel.Alarm alarm = null;
          List<string> localizableNames = new List<string>();
          List<string> localizableTextNames = new List<string>();
          List<string> alarmFreeParameterLocalizableValueKeys = new List<string>();
          foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
          {
            if (definitionParent.Alarms.Contains(dataRowInfo.Name))
            {
              // The localizable keys and free-parameter value keys are read while the alarm still
              // exists; once it is removed from the group they can no longer be reached from here.
              alarm = definitionParent.Alarms[dataRowInfo.Name];
              localizableNames.Add(alarm.LocalizableName);
              localizableTextNames.Add(alarm.LocalizableText);
              alarmFreeParameterLocalizableValueKeys.AddRange(FreeParametersHelper.GetRemoveLocalizedValueKeys(alarm.AttachedParameters));
              definitionParent.Alarms.Remove(alarm);
            }
          }
          // Removes the free-parameter values of the deleted alarms from the language system, then
          // their localized names and texts, so no text stays behind under the key of an alarm
          // that is gone.
          FreeParametersHelper.RemoveLocalizableValueKeys(this.alarmSystemHelper.NewPdbLanguageSystem.Languages, alarmFreeParameterLocalizableValueKeys);

          GlobalFunctions.RemoveLocalizedTexts(this.alarmSystemHelper.NewPdbLanguageSystem.Languages, localizableNames);
          GlobalFunctions.RemoveLocalizedTexts(this.alarmSystemHelper.NewPdbLanguageSystem.Languages, localizableTextNames);
        }
      }

      /// <summary>
      /// Rows are applied one by one in the order the helper lists them. The same dictionary is
      /// passed to each call, so an alarm parked by one row can be reclaimed by a later row in the
      /// same save.
      /// </summary>
      internal override void ModifyDefinitions(MelveLor.PDB.Node viewNodeParent, AlarmGroup definitionParent, EditorTableHelper editorTableHelper, Dictionary<string, RaldeRen.ProjectFileModel.Alarm> dummyNameDefintions)
      {
        if (editorTableHelper.ModifiedRows.Count > 0 && definitionParent != null)
        {
          foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
          {
            this.ModifyDefinition(definitionParent, dataRowInfoModified, dummyNameDefintions);
          }
        }
      }

      /// <summary>
      /// Builds a fresh table holding columns and configuration but no rows. The free-parameter
      /// columns are added only when the alarm system defines attached parameters.
      /// </summary>
      internal override MelveLor.PDB.EditorTable GetEditorTable(MelveLor.PDB.Node viewNode)
      {
        EditorTable editorTable = new EditorTable();

        // Left open on purpose; AlarmHelper.GetItemsForView closes it with EndInit after the rows
        // have been loaded.
        editorTable.BeginInit();

        editorTable.Configuration = this.GetConfiguration(viewNode);

        editorTable.Functions = EditFunctions.Add | EditFunctions.Change | EditFunctions.Delete | EditFunctions.MULTISELECT;
        editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.AlarmDataRowObject";
        editorTable.Symbol = "AlarmGroup";
        editorTable.Caption = this.alarmSystemHelper.ResTexts.GetText("Messages.Caption");
        editorTable.CaptionItems = this.alarmSystemHelper.ResTexts.GetText("Message.Caption");

        editorTable.CreateAddRowService(this.alarmSystemHelper.ResTexts.GetText("Message.New"), "Name");

        // The key is an auto-increment column rather than Name, so two rows with the same name are
        // not rejected by the table's key constraint; AddDefinitions and ModifyDefinition deal
        // with name clashes instead.
        editorTable.PrimaryKey = new DataColumn[] {
          editorTable.Columns.AddAutoIncrement("UniqueDataRow")
        };

        editorTable.Columns.Add("Name", this.alarmDefaultValues.Name, true);
        editorTable.Columns.Add("TypeName", this.alarmDefaultValues.TypeName);
        editorTable.Columns.Add("Type", MelveLor.PDB.AlarmEditorTable.GetATypeParenthesis("Bit"));
        editorTable.Columns.Add("AType", "Bit");

        // Lets the name and text helpers add their own localized columns and configuration entries
        // to this table; WriteInDataRow and WriteInObject later read and write those columns
        // through the same helpers.
        this.alarmSystemHelper.AlarmSystem.DBConnect.LocalizedNameHelper.SetConfigurationEntries(editorTable, editorTable.Configuration);
        this.alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper.SetConfigurationEntries(editorTable, editorTable.Configuration);

        editorTable.Columns.Add("Comment", this.alarmDefaultValues.Comment);
        editorTable.Columns.Add("ClassID", this.alarmDefaultValues.ClassName);
        editorTable.Columns.Add("Enabled", this.alarmDefaultValues.Enabled);
        editorTable.Columns.Add("LowActive", this.alarmDefaultValues.LowActive);
        editorTable.Columns.Add("Parameter1", this.alarmSystemHelper.Parameter1DeafaultValue);
        editorTable.Columns.Add("Parameter2", this.alarmSystemHelper.Parameter2DeafaultValue);
        editorTable.Columns.Add("Priority", this.alarmDefaultValues.Priority);
        editorTable.Columns.Add("VarAck", this.alarmDefaultValues.AcknowledgeVariableFullName);
        // The bit numbers are stored as int, so the (int) casts in WriteInObject can unbox them; a
        // column of another numeric type would make those casts throw InvalidCastException.
        editorTable.Columns.Add("VarAckBitno", Convert.ToInt32(this.alarmDefaultValues.AcknowledgeVariableBitNumber));
        editorTable.Columns.Add("VarEvent", this.alarmDefaultValues.EventVariableFullName);
        editorTable.Columns.Add("VarEventBitNo", Convert.ToInt32(this.alarmDefaultValues.EventVariableBitNumber));
        editorTable.Columns.Add("VarState", this.alarmDefaultValues.StateVariableFullName);
        editorTable.Columns.Add("VarStateBitNo", Convert.ToInt32(this.alarmDefaultValues.StateVariableBitNumber));

        // DefaultValue holds one list instance, which every row that took the default would share.
        editorTable.Columns.Add("ParamNames", typeof(List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>)).DefaultValue = new List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>();
        // Gives each new row its own empty list, so editing the parameter names of one row does
        // not change those of another.
        editorTable.TableNewRow += (sender, e) => { e.Row["ParamNames"] = new List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>(); };

        // Without attached parameters, no AlarmFreeParameterLocalizables column exists;
        // WriteFreeParametersInDataRow checks the same count and does nothing.
        if (this.alarmSystemHelper.NewPdAlarmSystem.AttachedParameters.Count > 0)
        {
          editorTable.Columns.Add("AlarmFreeParameterLocalizables", typeof(List<AlarmFreeParameterLocalizable>)).DefaultValue = new List<AlarmFreeParameterLocalizable>();

          // The column's default is an empty list, while this invisible configuration entry gets a
          // filled template as its default: one entry per parameter, with one DBNull value per
          // text language.
          ConfigurationEntry scheduleFreeParameterLocalizableConfigurationEntry = editorTable.Configuration.AddInvisibleConfigurationEntry("AlarmFreeParameterLocalizables");
          List<AlarmFreeParameterLocalizable> resultList = new List<AlarmFreeParameterLocalizable>();
          scheduleFreeParameterLocalizableConfigurationEntry.DefaultValue = resultList;

          foreach (ParameterBase parameter in this.alarmSystemHelper.NewPdAlarmSystem.AttachedParameters)
          {
            // Each attached parameter is read as a FixedValueParameter for its TypeName, Value and
            // Comment.
            RaldeRen.ProjectFileModel.FixedValueParameter fixedValueParameter = parameter as RaldeRen.ProjectFileModel.FixedValueParameter;

            FreeParameterDataTypes freeParameterDataType = FreeParameterConverter.ChangeType(fixedValueParameter.TypeName);

            AlarmFreeParameterLocalizable alarmFreeParameterLocalizable = new AlarmFreeParameterLocalizable(parameter.Name, freeParameterDataType);
            resultList.Add(alarmFreeParameterLocalizable);
            // Item2 of each text language is the language id stored with each value, and the same
            // id that WriteFreeParametersInDataRow compares to Lcid.
            foreach (System.Tuple<string, int> language in this.alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages)
            {
              alarmFreeParameterLocalizable.AddValue(language.Item2, DBNull.Value);
            }

            // The column is named after the parameter, so a parameter name equal to an existing
            // column such as Name or Comment makes Columns.Add throw DuplicateNameException.
            string columnName = parameter.Name;
            editorTable.Columns.Add(columnName, FreeParameterConverter.ToSystemType(freeParameterDataType));

            FreeParameterConfigurationEntry freeParameterConfigurationEntry = new FreeParameterConfigurationEntry();
            freeParameterConfigurationEntry.Key = columnName;
            freeParameterConfigurationEntry.Visible = true;
            freeParameterConfigurationEntry.FieldType = FreeParameterConverter.ToFieldType(freeParameterDataType);
            // The caption shows the parameter name in square brackets; for example, a parameter
            // named Area appears as [Area].
            freeParameterConfigurationEntry.Caption = "[" + columnName + "]";
            freeParameterConfigurationEntry.ClipboardName = columnName;
            editorTable.Configuration.Add(freeParameterConfigurationEntry);

            int typeID = 0;
            // The parameter's Value must hold a boxed int for this cast to succeed.
            int defaultLCID = (int)fixedValueParameter.Value;
            freeParameterConfigurationEntry.FreeParameter = new FreeParameter(typeID);
            freeParameterConfigurationEntry.FreeParameter.Name = columnName;
            freeParameterConfigurationEntry.FreeParameter.DefaultLCID = defaultLCID;
            freeParameterConfigurationEntry.FreeParameter.DataType = freeParameterDataType;
            freeParameterConfigurationEntry.FreeParameter.Comment = fixedValueParameter.Comment;
          }
        }
        return editorTable;
      }

      /// <summary>
      /// Declares, through resource keys, the caption and field type of each column, and which
      /// columns stay hidden. The hidden helper entries are UniqueDataRow, AType, TypeName,
      /// ParamNames, AlarmTypeID, BitBlockTypeNames and ValueTypeNames.
      /// </summary>
      internal override MelveLor.PDB.Collections.ConfigurationDictionary GetConfiguration(MelveLor.PDB.Node viewNode)
      {
        MelveLor.PDB.Collections.ConfigurationDictionary configurationDictionary = new MelveLor.PDB.Collections.ConfigurationDictionary(this.alarmSystemHelper.ResTexts);

        configurationDictionary.AddInvisibleConfigurationEntry("UniqueDataRow");
        configurationDictionary.AddInvisibleConfigurationEntry("AType");
        configurationDictionary.AddInvisibleConfigurationEntry("TypeName");
        configurationDictionary.AddInvisibleConfigurationEntry("ParamNames", "Message.Column.TextParameters");


        ConfigurationEntry nameColumnConfigurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Name", FieldType.Text, "Message.Column.Name");
        nameColumnConfigurationEntry.FrozenColumnIndex = 1;
        // The name column gets its invalid inputs from the alarm file type and from the view
        // node's system and node type.
        nameColumnConfigurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Alarm, viewNode.SystemType, viewNode.NodeType, true, nameColumnConfigurationEntry.ClipboardName);
        configurationDictionary.AddVisibleConfigurationEntry("Comment", FieldType.Text, "Message.Column.Comment");

        ConfigurationEntry classIDConfigurationEntry = configurationDictionary.AddVisibleConfigurationEntry("ClassID", FieldType.ComboBox, "Message.Column.ClassID");
        // The alarm system helper fills the choices of the class combo box.
        this.alarmSystemHelper.SetMessageClasses(classIDConfigurationEntry);

        ConfigurationEntry priorityConfigurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Priority", FieldType.Integer, "Message.Column.Priority");

        ConfigurationEntry lowActiveConfigurationEntry = configurationDictionary.AddVisibleConfigurationEntry("LowActive", FieldType.Boolean, "Message.Column.LowActive");
        configurationDictionary.AddVisibleConfigurationEntry("Enabled", FieldType.Boolean, "Message.Column.Enabled");

        configurationDictionary.AddVisibleConfigurationEntry("Parameter1", FieldType.TextMemo, "Message.Column.Parameter1");
        configurationDictionary.AddVisibleConfigurationEntry("Parameter2", FieldType.Integer, "Message.Column.Parameter2");

        ConfigurationEntry varEventConfigurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarEvent", FieldType.VariableName, "Message.Column.VarEvent");
        // BitNumberColumn must match the column name from GetEditorTable exactly, including its
        // casing: this entry uses "VarEventBitNo", while the acknowledge entry below uses
        // "VarAckBitno".
        varEventConfigurationEntry.BitNumberColumn = "VarEventBitNo";
        // Each variable column gets a selection filter built from the project type, the basic
        // provider and the view node's system and node type.
        varEventConfigurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(this.alarmSystemHelper.AlarmSystem.DBConnect.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Basic, viewNode.SystemType, viewNode.NodeType, true, varEventConfigurationEntry.ClipboardName);
        configurationDictionary.AddVisibleConfigurationEntry("VarEventBitNo", FieldType.Integer, "Message.Column.VarEventBitNo");

        ConfigurationEntry varStateConfigurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarState", FieldType.VariableName, "Message.Column.VarState");
        varStateConfigurationEntry.BitNumberColumn = "VarStateBitNo";
        varStateConfigurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(this.alarmSystemHelper.AlarmSystem.DBConnect.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Basic, viewNode.SystemType, viewNode.NodeType, true, varStateConfigurationEntry.ClipboardName);
        configurationDictionary.AddVisibleConfigurationEntry("VarStateBitNo", FieldType.Integer, "Message.Column.VarStateBitNo");

        ConfigurationEntry varAckConfigurationEntry = configurationDictionary.AddVisibleConfigurationEntry("VarAck", FieldType.VariableName, "Message.Column.VarAck");
        varAckConfigurationEntry.BitNumberColumn = "VarAckBitno";
        varAckConfigurationEntry.ItemSelectionDialogFilter = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(this.alarmSystemHelper.AlarmSystem.DBConnect.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.Basic, viewNode.SystemType, viewNode.NodeType, true, varAckConfigurationEntry.ClipboardName);
        configurationDictionary.AddVisibleConfigurationEntry("VarAckBitno", FieldType.Integer, "Message.Column.VarAckBitno");

        ConfigurationEntry alarmTypeConfigurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Type", FieldType.AlarmType, "Message.Column.Type");
        // AlarmTypeID, and the two type-name entries below, exist only in the configuration;
        // GetEditorTable adds no column with these names.
        configurationDictionary.AddInvisibleConfigurationEntry("AlarmTypeID");

        ConfigurationEntry bitBlockTypeNamesConfigurationEntry = configurationDictionary.AddInvisibleConfigurationEntry("BitBlockTypeNames");
        // The bit-block type names are listed sorted by name, each name serving as both value and
        // text.
        foreach (BitBlockAlarmType bitBlockAlarmType in this.alarmSystemHelper.NewPdAlarmSystem.BitBlockAlarmTypes.OrderBy(x => x.Name))
        {
          bitBlockTypeNamesConfigurationEntry.EnumerationValues.Add(new EnumerationValue(bitBlockAlarmType.Name, bitBlockAlarmType.Name));
        }

        ConfigurationEntry valueTypeNamesConfigurationEntry = configurationDictionary.AddInvisibleConfigurationEntry("ValueTypeNames");
        // The value alarm type names are listed the same way, sorted by name.
        foreach (ValueAlarmType valueAlarmType in this.alarmSystemHelper.NewPdAlarmSystem.ValueAlarmTypes.OrderBy(x => x.Name))
        {
          valueTypeNamesConfigurationEntry.EnumerationValues.Add(new EnumerationValue(valueAlarmType.Name, valueAlarmType.Name));
        }
        return configurationDictionary;
      }

      /// <summary>
      /// NewRow raises TableNewRow, which gives ParamNames its own list before WriteInDataRow
      /// replaces it. The row is added to the table only after it has been fully filled.
      /// </summary>
      internal override void CreateNewDataRow(MelveLor.PDB.EditorTable editorTable, RaldeRen.ProjectFileModel.Alarm definition)
      {
        DataRow dataRow = editorTable.NewRow();
        this.WriteInDataRow(definition, dataRow);
        editorTable.Rows.Add(dataRow);
      }

      /// <summary>
      /// Does nothing if either argument is null. Type and AType are both derived from the alarm's
      /// Type through the alarm system helper. Free parameters are written last, because they need
      /// the row's table to look up configuration entries.
      /// </summary>
      internal override void WriteInDataRow(RaldeRen.ProjectFileModel.Alarm definition, DataRow dataRow)
      {
        if (definition != null && dataRow != null)
        {
          dataRow["Name"] = definition.Name;
          dataRow["Type"] = MelveLor.PDB.AlarmEditorTable.GetAlarmType(this.alarmSystemHelper.GetAlarmType(definition.Type), definition.TypeName);
          dataRow["AType"] = this.alarmSystemHelper.GetAlarmType(definition.Type);
          dataRow["TypeName"] = definition.TypeName;
          dataRow["ClassID"] = definition.ClassName;
          dataRow["Comment"] = definition.Comment;
          dataRow["Enabled"] = definition.Enabled;

          // Writes the localized name for each text language, then the localized text, each
          // through its own helper and key.
          GlobalFunctions.SetDataRowTexts(dataRow, this.alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, this.alarmSystemHelper.AlarmSystem.DBConnect.LocalizedNameHelper, this.alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName);
          GlobalFunctions.SetDataRowTexts(dataRow, this.alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, this.alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper, this.alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableText);
          // Replaces the per-row list set by TableNewRow with the text parameters attached to this
          // alarm.
          dataRow["ParamNames"] = AttachedParameterHelper.GetTextAttachedParameters(definition.AttachedParameters);

          dataRow["LowActive"] = definition.LowActive;
          dataRow["Priority"] = definition.Priority;
          dataRow["VarAck"] = definition.AcknowledgeVariableFullName;
          dataRow["VarAckBitno"] = definition.AcknowledgeVariableBitNumber;
          dataRow["VarEvent"] = definition.EventVariableFullName;
          dataRow["VarEventBitNo"] = definition.EventVariableBitNumber;
          dataRow["VarState"] = definition.StateVariableFullName;
          dataRow["VarStateBitNo"] = definition.StateVariableBitNumber;

          // Parameter1 and Parameter2 are read from the attached parameters, with the alarm
          // system's defaults used where they are missing.
          AttachedParameterHelper.WriteParameter1InDataRow(definition.AttachedParameters, dataRow, this.alarmSystemHelper.Parameter1DeafaultValue);

          AttachedParameterHelper.WriteParameter2InDataRow(definition.AttachedParameters, dataRow, this.alarmSystemHelper.Parameter2DeafaultValue);

          this.WriteFreeParametersInDataRow(definition, dataRow);
        }
      }

      /// <summary>
      /// Order matters here: the old keys are captured, then Name is set, then the scalar
      /// properties are read from the cells, then the keys are renamed, and finally the texts and
      /// free parameters from the row are written.
      /// </summary>
      internal override void WriteInObject(RaldeRen.ProjectFileModel.Alarm definition, DataRowInfo dataRowInfo, object dummyName)
      {
        if (definition != null && dataRowInfo != null && dataRowInfo.DataRow != null)
        {
          string oldLocalizableName = null;
          string oldLocalizableText = null;
          Dictionary<string, RaldeRen.ProjectFileModel.LocalizableValueParameter> renameLocalizedValueKeys = null;

          // The localizable keys and free-parameter value keys are read before Name is assigned,
          // so that texts stored under the old keys can be moved afterwards.
          if (string.IsNullOrEmpty(definition.Name) || definition.Name != dataRowInfo.Name)
          {
            oldLocalizableName = definition.LocalizableName;
            oldLocalizableText = definition.LocalizableText;
            renameLocalizedValueKeys = FreeParametersHelper.GetRenameLocalizedValueKeys(definition.AttachedParameters);
            definition.Name = dataRowInfo.Name;
          }

          // The Type cell is parsed into an AType and an ATypeName; when the cell yields nothing,
          // the fallback is the type text of the default alarm.
          AlarmTypes alarmType = MelveLor.PDB.AlarmEditorTable.GetAlarmType((string)dataRowInfo.GetValue("Type", this.alarmSystemHelper.GetAlarmType(this.alarmDefaultValues.Type)));
          definition.Type = this.alarmSystemHelper.GetAlarmType(alarmType.AType);
          definition.TypeName = alarmType.ATypeName;


          // Each cell falls back to the matching property of the default alarm. The casts require
          // the cell to hold exactly that type; for example, Priority must hold an int.
          definition.ClassName = (string)dataRowInfo.GetValue("ClassID", this.alarmDefaultValues.ClassName);
          definition.Comment = (string)dataRowInfo.GetValue("Comment", this.alarmDefaultValues.Comment);
          definition.Enabled = (bool)dataRowInfo.GetValue("Enabled", this.alarmDefaultValues.Enabled);

          definition.LowActive = (bool)dataRowInfo.GetValue("LowActive", this.alarmDefaultValues.LowActive);
          definition.Priority = (int)dataRowInfo.GetValue("Priority", this.alarmDefaultValues.Priority);

          definition.AcknowledgeVariableFullName = (string)dataRowInfo.GetValue("VarAck", this.alarmDefaultValues.AcknowledgeVariableFullName);
          definition.AcknowledgeVariableBitNumber = (int)dataRowInfo.GetValue("VarAckBitno", this.alarmDefaultValues.AcknowledgeVariableBitNumber);

          definition.EventVariableFullName = (string)dataRowInfo.GetValue("VarEvent", this.alarmDefaultValues.EventVariableFullName);
          definition.EventVariableBitNumber = (int)dataRowInfo.GetValue("VarEventBitNo", this.alarmDefaultValues.EventVariableBitNumber);

          definition.StateVariableFullName = (string)dataRowInfo.GetValue("VarState", this.alarmDefaultValues.StateVariableFullName);
          definition.StateVariableBitNumber = (int)dataRowInfo.GetValue("VarStateBitNo", this.alarmDefaultValues.StateVariableBitNumber);

          AttachedParameterHelper.SetParameter1ValueInObject(definition.AttachedParameters, dataRowInfo, this.alarmSystemHelper.Parameter1DeafaultValue);
          AttachedParameterHelper.SetParameter2ValueInObject(definition.AttachedParameters, dataRowInfo, this.alarmSystemHelper.Parameter2DeafaultValue);

          // The old keys are non-null only when the name changed. The rename runs before
          // SetDefinitionTexts, so the texts move to the new keys first and the row's values are
          // then written under those new keys.
          if (oldLocalizableName != null)
          {
            GlobalFunctions.RenameLanguageKeys(this.alarmSystemHelper.NewPdbLanguageSystem.Languages, oldLocalizableName, definition.LocalizableName);
          }
          if (oldLocalizableText != null)
          {
            GlobalFunctions.RenameLanguageKeys(this.alarmSystemHelper.NewPdbLanguageSystem.Languages, oldLocalizableText, definition.LocalizableText);
          }

          GlobalFunctions.SetDefinitionTexts(this.alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, this.alarmSystemHelper.AlarmSystem.DBConnect.LocalizedTextsHelper, this.alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableText, dataRowInfo.DataRow);
          GlobalFunctions.SetDefinitionTexts(this.alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages, this.alarmSystemHelper.AlarmSystem.DBConnect.LocalizedNameHelper, this.alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem, definition.LocalizableName, dataRowInfo.DataRow);

          // ParamNames is read with a null fallback, and 'as' turns any other type into null
          // before the text parameters are set.
          AttachedParameterHelper.SetTextAttachedParameters(dataRowInfo.GetValue("ParamNames", null) as List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>, definition.AttachedParameters);

          // Moves the free-parameter values from the keys captured before Name changed. This must
          // happen before WriteFreeParametersInObject, so the row's edits are written under the
          // current keys.
          FreeParametersHelper.RenameLocalizableValueKeys(this.alarmSystemHelper.NewPdbLanguageSystem.Languages, renameLocalizedValueKeys);

          this.WriteFreeParametersInObject(definition, dataRowInfo);
        }
      }

      /// <summary>
      /// A row whose OldName is not in the group is ignored. An unchanged name is written straight
      /// back. A rename onto a name held by another alarm parks that alarm first. Shift example:
      /// rows A→B and B→C, with C free. Row one parks the old B, stores it under "B" and renames A
      /// to B. Row two takes the parked alarm back from "B" and renames it to C.
      /// </summary>
      private void ModifyDefinition(AlarmGroup newPdbAlarmGroup, DataRowInfoModified dataRowInfoModified, Dictionary<string, RaldeRen.ProjectFileModel.Alarm> dummyNameDefintions)
      {
        if (newPdbAlarmGroup.Alarms.Contains(dataRowInfoModified.OldName))
        {
          RaldeRen.ProjectFileModel.Alarm newPdbAlarm = newPdbAlarmGroup.Alarms[dataRowInfoModified.OldName];

          RaldeRen.ProjectFileModel.Alarm dummyPdbAlarm = null;
          if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
          {
            // If another row earlier in this save parked this row's real alarm under a temporary
            // name, that alarm is taken back here and removed from the map. Example: rows A→B
            // and B→A. Row one parks the old B under a temporary name and stores it under key
            // "B", then renames A to B. Row two finds "B" (the former A), takes the parked alarm
            // and renames it to A.
            if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
            {
              newPdbAlarm = dummyNameDefintions[dataRowInfoModified.OldName];
              dummyNameDefintions.Remove(dataRowInfoModified.OldName);
            }
            if (newPdbAlarmGroup.Alarms.Contains(dataRowInfoModified.Name))
            {
              dummyPdbAlarm = newPdbAlarmGroup.Alarms[dataRowInfoModified.Name];
              // The alarm is stored under its real name before parking, because ParkUnderDummyName
              // changes that name.
              dummyNameDefintions.Add(dummyPdbAlarm.Name, dummyPdbAlarm);
              this.ParkUnderDummyName(dummyPdbAlarm);
            }
          }

          // Since Name differs from the alarm's current name here, WriteInObject renames it and
          // moves its keys along with it.
          this.WriteInObject(newPdbAlarm, dataRowInfoModified, null);
        }
      }

      // Parks an alarm under a new temporary name. Only its name changes; its texts and
      // free-parameter values move to the new keys and its own values stay.
      private void ParkUnderDummyName(RaldeRen.ProjectFileModel.Alarm alarm)
      {
        // The keys are read before Name changes, as in WriteInObject, so the renames below know
        // where the texts are stored now.
        string oldLocalizableName = alarm.LocalizableName;
        string oldLocalizableText = alarm.LocalizableText;
        Dictionary<string, RaldeRen.ProjectFileModel.LocalizableValueParameter> renameLocalizedValueKeys = FreeParametersHelper.GetRenameLocalizedValueKeys(alarm.AttachedParameters);
        alarm.Name = GlobalFunctions.CreateNewDummyName();
        GlobalFunctions.RenameLanguageKeys(this.alarmSystemHelper.NewPdbLanguageSystem.Languages, oldLocalizableName, alarm.LocalizableName);
        GlobalFunctions.RenameLanguageKeys(this.alarmSystemHelper.NewPdbLanguageSystem.Languages, oldLocalizableText, alarm.LocalizableText);
        FreeParametersHelper.RenameLocalizableValueKeys(this.alarmSystemHelper.NewPdbLanguageSystem.Languages, renameLocalizedValueKeys);
      }

      /// <summary>
      /// Fills the row's free-parameter list with one entry per system parameter that has a
      /// configuration entry. Each entry gets one value per text language found in the language
      /// system: DBNull when the alarm lacks the parameter or the language lacks its key.
      /// </summary>
      private void WriteFreeParametersInDataRow(RaldeRen.ProjectFileModel.Alarm definition, DataRow dataRow)
      {
        MelveLor.PDB.EditorTable editorTable = dataRow.Table as EditorTable;
        if (editorTable != null && this.alarmSystemHelper.NewPdAlarmSystem.AttachedParameters.Count > 0)
        {

          List<AlarmFreeParameterLocalizable> alarmFreeParameterLocalizables = new List<AlarmFreeParameterLocalizable>();
          // The list is put into the row before it is filled; because it is the same instance, the
          // entries added below show up in the row.
          dataRow["AlarmFreeParameterLocalizables"] = alarmFreeParameterLocalizables;
          foreach (ParameterBase parameter in this.alarmSystemHelper.NewPdAlarmSystem.AttachedParameters)
          {
            ConfigurationEntry configurationEntry = editorTable.Configuration[parameter.Name];
            if (configurationEntry != null)
            {
              // The data type is taken from the configuration entry's field type, which
              // GetEditorTable set from the parameter's type.
              FreeParameterDataTypes freeParameterDataType = FreeParameterConverter.FromFieldType(configurationEntry.FieldType);
              AlarmFreeParameterLocalizable alarmFreeParameterLocalizable = new AlarmFreeParameterLocalizable(parameter.Name, freeParameterDataType);
              alarmFreeParameterLocalizables?.Add(alarmFreeParameterLocalizable);

              RaldeRen.ProjectFileModel.LocalizableValueParameter localizableValueParameter = null;
              if (definition.AttachedParameters.Contains(parameter.Name))
              {
                localizableValueParameter = definition.AttachedParameters[parameter.Name] as RaldeRen.ProjectFileModel.LocalizableValueParameter;
              }

              foreach (System.Tuple<string, int> language in this.alarmSystemHelper.AlarmSystem.DBConnect.TextsLanguages)
              {
                // A text language with no matching language in the language system gets no value
                // at all for this parameter.
                RaldeRen.ProjectFileModel.Language newPdbLanguage = this.alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem.Languages.FirstOrDefault(x => x.Lcid == language.Item2);
                if (newPdbLanguage != null)
                {
                  if (localizableValueParameter != null)
                  {
                    if (freeParameterDataType == FreeParameterDataTypes.Text ||
                        freeParameterDataType == FreeParameterDataTypes.TextMemo ||
                        freeParameterDataType == FreeParameterDataTypes.Temporary)
                    {
                      if (newPdbLanguage.LocalizedValues.ContainsKey(localizableValueParameter.ValueKey))
                      {
                        RaldeRen.ProjectFileModel.LocalizedValue localizedValue = newPdbLanguage.LocalizedValues[localizableValueParameter.ValueKey] as RaldeRen.ProjectFileModel.LocalizedValue;
                        alarmFreeParameterLocalizable.AddValue(language.Item2, localizedValue?.Value);

                        // Only the value of the language whose Item1 equals DevelopmentLCID goes
                        // into the parameter's visible cell; all other languages live only in the
                        // list.
                        if (language.Item1 == this.alarmSystemHelper.AlarmSystem.DBConnect.DevelopmentLCID)
                        {
                          dataRow[parameter.Name] = localizedValue?.Value;
                        }
                      }
                      else
                      {
                        alarmFreeParameterLocalizable.AddValue(language.Item2, DBNull.Value);
                      }
                    }
                    else if (freeParameterDataType == FreeParameterDataTypes.Bitmap ||
                             freeParameterDataType == FreeParameterDataTypes.Icon)
                    {
                      // Bitmap and Icon values are read as content values instead of text values.
                      if (newPdbLanguage.LocalizedValues.ContainsKey(localizableValueParameter.ValueKey))
                      {
                        RaldeRen.ProjectFileModel.LocalizedContentValue localizedContentValue = newPdbLanguage.LocalizedValues[localizableValueParameter.ValueKey] as RaldeRen.ProjectFileModel.LocalizedContentValue;
                        alarmFreeParameterLocalizable.AddValue(language.Item2, localizedContentValue?.Value);

                        if (language.Item1 == this.alarmSystemHelper.AlarmSystem.DBConnect.DevelopmentLCID)
                        {
                          dataRow[parameter.Name] = localizedContentValue?.Value;
                        }
                      }
                      else
                      {
                        alarmFreeParameterLocalizable.AddValue(language.Item2, DBNull.Value);
                      }
                    }
                  }
                  else
                  {
                    alarmFreeParameterLocalizable.AddValue(language.Item2, DBNull.Value);
                  }
                }
              }
            }
          }
        }
      }

      /// <summary>
      /// For each language value that changed, or for every value when the row is newly added, an
      /// empty value deletes the stored localized value and any other value is written. The
      /// parameter itself is dropped only when no value was kept. For example, with two languages,
      /// clearing both deletes both values and removes the parameter; clearing one and leaving the
      /// other unchanged keeps the parameter.
      /// </summary>
      private void WriteFreeParametersInObject(RaldeRen.ProjectFileModel.Alarm definition, DataRowInfo dataRowInfo)
      {
        if (dataRowInfo.GetValue("AlarmFreeParameterLocalizables", null) != null)
        {
          List<AlarmFreeParameterLocalizable> alarmFreeParameterLocalizables = dataRowInfo.GetValue("AlarmFreeParameterLocalizables", null) as List<AlarmFreeParameterLocalizable>;
          if (alarmFreeParameterLocalizables != null)
          {
            foreach (AlarmFreeParameterLocalizable scheduleFreeParameterLocalizable in alarmFreeParameterLocalizables)
            {
              bool removeParameter = true;

              foreach (AlarmFreeParameterLocalizableValue alarmFreeParameterLocalizableValue in scheduleFreeParameterLocalizable.Values)
              {
                // Values of an added row are written even if unchanged, because nothing has been
                // stored for them yet.
                if (alarmFreeParameterLocalizableValue.IsChanged() || dataRowInfo.DataRow.RowState == DataRowState.Added)
                {
                  RaldeRen.ProjectFileModel.Language newPdbLanguage = this.alarmSystemHelper.AlarmSystem.DBConnect.GetLanguageSystemHelper().NewPdbLanguageSystem.Languages.FirstOrDefault(x => x.Lcid == alarmFreeParameterLocalizableValue.LCID);
                  if (newPdbLanguage != null)
                  {
                    if (alarmFreeParameterLocalizableValue.Value == null ||
                        alarmFreeParameterLocalizableValue.Value == System.DBNull.Value)
                    {
                      if (definition.AttachedParameters.Contains(scheduleFreeParameterLocalizable.Name))
                      {
                        RaldeRen.ProjectFileModel.LocalizableValueParameter oldPdbLocalizableValueParameter = definition.AttachedParameters[scheduleFreeParameterLocalizable.Name] as RaldeRen.ProjectFileModel.LocalizableValueParameter;
                        // Values are deleted only when the parameter has a ValueKey and this
                        // language holds a value under it.
                        if (oldPdbLocalizableValueParameter?.ValueKey != null && newPdbLanguage.LocalizedValues.ContainsKey(oldPdbLocalizableValueParameter.ValueKey))
                        {
                          newPdbLanguage.LocalizedValues.Remove(oldPdbLocalizableValueParameter.ValueKey);
                        }
                      }
                    }
                    else
                    {
                      removeParameter = false;

                      FreeParametersHelper.WriteLocalizableValue(newPdbLanguage, definition.AttachedParameters, scheduleFreeParameterLocalizable.Name, alarmFreeParameterLocalizableValue.Value, this.alarmSystemHelper.AlarmSystem.DBConnect.ProjectFile.ContentDirectory, scheduleFreeParameterLocalizable.DataType);
                    }
                  }
                }
                else
                {
                  // An untouched value counts as kept, so the parameter must not be removed.
                  removeParameter = false;
                }
              }

              // Removal also requires that the alarm still has this parameter attached.
              if (removeParameter && definition.AttachedParameters.Contains(scheduleFreeParameterLocalizable.Name))
              {
                definition.AttachedParameters.RemoveNamedElement(scheduleFreeParameterLocalizable.Name);
              }
            }
          }
        }
      }
    }
  }
}
