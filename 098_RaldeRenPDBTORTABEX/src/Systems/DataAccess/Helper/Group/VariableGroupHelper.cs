namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Group
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using RaldeRen.Global;
  using RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Variable;
  using RaldeRen.ProjectFileModel;
  using RaldeRen.ProjectFileModel.Internals;
  using MelveLor.PDB;
  using MelveLor.PDB.Collections;
  using Node = MelveLor.PDB.Node;

  /// <summary>
  /// Helppper for variable groups.
  /// </summary>
  internal class VariableGroupHelper : GroupsHelper<DataAccessSystemHelper>
  {
    /// <summary>
    /// The key for the viewnode will be stored outside the flat nodes, so the number must be saved.
    /// </summary>
    private static int keyIndexForViewNode = 0;

    /// <summary>
    /// Instance of DataAccessSystemHelper.
    /// </summary>
    private DataAccessSystemHelper dataAccessSystemHelper;

    /// <summary>
    /// The definition helper.
    /// </summary>
    private GroupDefinitionHelper groupDefinitionHelper;

    /// <summary>
    /// The variable helper.
    /// </summary>
    private VariableHelper variableHelper;

    /// <summary>
    /// Initializes a new instance of the <see cref="VariableGroupHelper"/> class. 
    /// Constructor.
    /// </summary>
    ///
    /// <param name="dataAccessSystemHelper">The data access system helper.</param>
    internal VariableGroupHelper(DataAccessSystemHelper dataAccessSystemHelper)
      : base(dataAccessSystemHelper)
    {
      this.dataAccessSystemHelper = dataAccessSystemHelper;

      this.groupDefinitionHelper = new GroupDefinitionHelper(this.dataAccessSystemHelper);
      this.variableHelper = new VariableHelper(this.dataAccessSystemHelper);
    }

    /// <summary>
    /// Add channel to groups.
    /// </summary>
    /// 
    /// <param name="channelName">The name of the channel to be added.</param>
    internal void AddChannel(string channelName)
    {
      // Channel changes are mirrored into every group that has a node under the "Groups" node;
      // when that node does not exist nothing is done.
      var variableNode = this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes["Groups"];

      if (variableNode != null)
      {
        foreach (VariableGroup group in this.dataAccessSystemHelper.NewPdbVariableSystem.VariableGroups)
        {
          Node groupNode = GlobalFunctions.FindViewNodeByName(variableNode, group.Name, true);
          // A channel that the group already shows is not added twice.
          if (groupNode != null && GlobalFunctions.FindViewNodeByName(groupNode, channelName, true) == null)
          {
            this.groupDefinitionHelper.AddNewChannel(groupNode, group.Name, channelName, true);
          }
        }
      }
    }

    /// <summary>
    /// Rename channel to groups.
    /// </summary>
    /// 
    /// <param name="oldChannelName">The name of the channel to be renamed.</param>
    /// <param name="newChannelName">The new name of the channel to be renamed.</param>
    internal void RenameChannel(string oldChannelName, string newChannelName)
    {
      var variableNode = this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes["Groups"];

      if (variableNode != null)
      {
        foreach (VariableGroup group in this.dataAccessSystemHelper.NewPdbVariableSystem.VariableGroups)
        {
          Node groupNode = GlobalFunctions.FindViewNodeByName(variableNode, group.Name, true);
          // Only groups that show the old channel name are renamed; others are left alone.
          if (groupNode != null && GlobalFunctions.FindViewNodeByName(groupNode, oldChannelName, true) != null)
          {
            this.groupDefinitionHelper.RenameChannel(groupNode, group.Name, oldChannelName, newChannelName, true);
          }
        }
      }
    }

    /// <summary>
    /// Remove channel from groups.
    /// </summary>
    /// 
    /// <param name="channelName">The name of the channel to be removed.</param>
    internal void RemoveChannel(string channelName)
    {
      var variableNode = this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes["Groups"];

      if (variableNode != null)
      {
        foreach (VariableGroup group in this.dataAccessSystemHelper.NewPdbVariableSystem.VariableGroups)
        {
          Node groupNode = GlobalFunctions.FindViewNodeByName(variableNode, group.Name, true);
          if (groupNode != null && GlobalFunctions.FindViewNodeByName(groupNode, channelName, true) != null)
          {
            this.groupDefinitionHelper.RemoveChannel(groupNode, channelName, true);
          }
        }
      }
    }
    #region Methods inherited from GroupsHelper

    /// <summary>
    /// Initializes the dataset referencing variable configuration and creates view nodes for groups and channels, if not already existing.
    /// </summary>
    /// 
    /// <param name="viewNodeParent">Parent node of the new Groupnode.</param>
    internal override void Initialize(Node viewNodeParent)
    {
      foreach (VariableGroup group in this.dataAccessSystemHelper.NewPdbVariableSystem.VariableGroups)
      {
        this.groupDefinitionHelper.AddViewNode(viewNodeParent, group, false);
      }
    }

    /// <summary>
    /// Creates a new view node.
    /// </summary>
    ///
    /// <param name="viewNodeParent">Parent node of the new node.</param>
    /// 
    /// <returns>A new view node.</returns>
    internal override Node CreateNewViewNode(Node viewNodeParent)
    {
      return this.groupDefinitionHelper.AddDefinition(viewNodeParent, this.dataAccessSystemHelper.NewPdbVariableSystem.VariableGroups, new VariableGroup(), false);
    }

    /// <summary>
    /// Removes a view node.
    /// </summary>
    ///
    /// <param name="viewNodeDelete">The view node to be removed.</param>
    /// 
    /// <returns>True/False.</returns>
    internal override bool RemoveViewNode(Node viewNodeDelete)
    {
      return this.groupDefinitionHelper.RemoveDefinition(viewNodeDelete, this.dataAccessSystemHelper.NewPdbVariableSystem.VariableGroups, false);
    }

    /// <summary>
    /// Gets the parameter (group) data for parameter catogory.
    /// </summary>
    /// <param name="viewNode">The view node.</param>
    /// <returns>The parameter (group) data.</returns>
    internal override EditorTable GetParameterForView(Node viewNode)
    {
      VariableGroup group = GlobalFunctions.GetHierarchicalItemFromViewNode(this.dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as VariableGroup;

      var parameter = this.groupDefinitionHelper.GetDefinition(viewNode, group);

      if (parameter != null)
      {
        // Accepting changes after filling marks the loaded rows as unchanged, so only later user
        // edits show up as added, modified or deleted rows.
        parameter.ParentNode = viewNode;
        parameter.AcceptChanges();
        parameter.EndInit();
      }

      return parameter;
    }

    /// <summary>
    /// Sets the parameter (group) data for parameter catogory.
    /// </summary>
    /// <param name="viewNode">The view node.</param>
    /// <param name="editorTable">The editor table data.</param>
    internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
    {
      EditorTableHelper editorTableHelper = new RaldeRen.PDB.TORTABEX.EditorTableHelper(editorTable, GlobalFunctions.COLUMN_NAME_NAME);

      // Only an edit of exactly one row is applied; with none or several rows nothing is changed.
      if (editorTableHelper != null && editorTableHelper.ModifiedRows.Count == 1)
      {
        DataRowInfoModified dataRowInfoModified = editorTableHelper.ModifiedRows[0];
        Node parentNode = this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes[viewNode.ParentKey];
        // A single edited row gets a fresh dictionary, so no dummy name from another batch is
        // reused. The parent node is looked up because names are resolved among the siblings.
        this.groupDefinitionHelper.ModifyDefinition(parentNode, this.dataAccessSystemHelper.NewPdbVariableSystem.VariableGroups, dataRowInfoModified, new Dictionary<string, VariableGroup>());

        editorTable.AcceptChanges();
      }
    }

    /// <summary>
    /// Gets the data of variable definitions for variable groups and channels.
    /// </summary>
    ///
    /// <param name="viewNode">The view node.</param>
    /// 
    /// <returns>The editor table with the data of variable definitions.</returns>
    internal override EditorTable GetGroupsForView(Node viewNode)
    {
      EditorTable editorTable = null;

      // Group nodes and channel nodes inside a group are edited through the variable helper; every
      // other node shows the list of all groups.
      if (viewNode.NodeType == NodeTypes.SelectableVariableNode || viewNode.NodeType == NodeTypes.VariableNode)
      {
        if (this.variableHelper != null)
        {
          editorTable = this.variableHelper.GetItemsForView(viewNode);
        }
      }
      else
      {
        editorTable = this.groupDefinitionHelper.GetDefinitions(viewNode, this.dataAccessSystemHelper.NewPdbVariableSystem.VariableGroups);
        if (editorTable != null)
        {
          // The parent node and the accepted state are set only after all rows are in, for the
          // same reason as for a single group.
          editorTable.ParentNode = viewNode;
          editorTable.AcceptChanges();
          editorTable.EndInit();
        }
      }

      return editorTable;
    }

    /// <summary>
    /// Sets the data of the variable group definitions for the variable datapoint.
    /// </summary>
    /// <param name="viewNode">The view node.</param>
    /// <param name="editorTable">The data table with the view informations.</param>
    internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
    {
      // The same node types as in GetGroupsForView decide whether variables or group definitions
      // are written.
      if (viewNode.NodeType == NodeTypes.SelectableVariableNode || viewNode.NodeType == NodeTypes.VariableNode)
      {
        if (this.variableHelper != null)
        {
          this.variableHelper.SetItemsFromView(viewNode, editorTable);
        }
      }
      else
      {
        // Deletes run before modifications and modifications before adds, so a removed or
        // renamed name is free again before it is reused by a new or renamed row.
        EditorTableHelper editorTableHelper = new RaldeRen.PDB.TORTABEX.EditorTableHelper(editorTable, GlobalFunctions.COLUMN_NAME_NAME);

        this.groupDefinitionHelper.RemoveDefinitions(viewNode, this.dataAccessSystemHelper.NewPdbVariableSystem.VariableGroups, editorTableHelper);
        this.groupDefinitionHelper.ModifyDefinitions(viewNode, this.dataAccessSystemHelper.NewPdbVariableSystem.VariableGroups, editorTableHelper);
        this.groupDefinitionHelper.AddDefinitions(viewNode, this.dataAccessSystemHelper.NewPdbVariableSystem.VariableGroups, editorTableHelper);

        editorTable.AcceptChanges();
      }
    }

    #endregion

    /// <summary>
    /// Variable group definition helper.
    /// </summary>
    internal class GroupDefinitionHelper : GroupDefinitionHelper<DataAccessSystemHelper, VariableGroup, VariableGroupCollection>
    {
      /// <summary>
      /// Systemgroup standard.
      /// </summary>
      internal const string SYSTEMGROUP_STANDARD = "Standard";

      /// <summary>
      /// Instance of DataAccessSystemHelper.
      /// </summary>
      private DataAccessSystemHelper dataAccessSystemHelper;

      /// <summary>
      /// The variable defaults.
      /// </summary>
      private VariableGroup variableGroupDefaultValues = new VariableGroup();

      /// <summary>
      /// Initializes a new instance of the <see cref="GroupDefinitionHelper"/> class. 
      /// Constructor.
      /// </summary>
      ///
      /// <param name="dataAccessSystemHelper">The data access system helper.</param>
      internal GroupDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper)
        : base(dataAccessSystemHelper)
      {
        this.dataAccessSystemHelper = dataAccessSystemHelper;
      }

      /// <summary>
      /// Gets definitions from selected variable node.
      /// </summary>
      /// <param name="viewNode">The view node.</param>
      /// <param name="definitionParent">Parent collection of the definitions.</param>
      /// <returns>The editor table containing the definitions.</returns>
      internal override EditorTable GetDefinitions(Node viewNode, VariableGroupCollection definitionParent)
      {
        EditorTable editorTable = GetEditorTable(viewNode);

        if (editorTable != null)
        {
          foreach (VariableGroup definition in definitionParent)
          {
            this.CreateNewDataRow(editorTable, definition);
          }
        }

        return editorTable;
      }

      /// <summary>
      /// Gets definition from selected variable node.
      /// </summary>
      /// <param name="viewNode">The view node.</param>
      /// <param name="definition">The definition itself.</param>
      /// <returns>The editor table containing the definition.</returns>
      internal override EditorTable GetDefinition(Node viewNode, VariableGroup definition)
      {
        EditorTable editorTable = GetEditorTable(viewNode);

        if (editorTable != null)
        {
          this.CreateNewDataRow(editorTable, definition);
        }

        return editorTable;
      }

      /// <summary>
      /// Sets definitions for selected parent variable node.
      /// </summary>
      /// <param name="viewNodeParent">Parent of the selected variable node.</param>
      /// <param name="definitionParent">Parent collection of the definitions.</param>
      /// <param name="editorTableHelper">The editor table helper.</param>
      internal override void AddDefinitions(Node viewNodeParent, VariableGroupCollection definitionParent, EditorTableHelper editorTableHelper)
      {
        foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
        {
          VariableGroup definition = new VariableGroup();

          this.WriteInObject(definition, dataRowInfo, null);

          this.AddDefinition(viewNodeParent, definitionParent, definition, true);
        }
      }

      /// <summary>
      /// Adds a new definition.
      /// </summary>
      /// <param name="viewNodeParent">The parent view node.</param>
      /// <param name="definitionParent">The parent definition.</param>
      /// <param name="definition">The definition itselft.</param>
      /// <param name="withEvent">Indicates, if before/after events are to be triggered.</param>
      /// <returns>The new view node.</returns>
      internal override Node AddDefinition(Node viewNodeParent, VariableGroupCollection definitionParent, VariableGroup definition, bool withEvent)
      {
        if (definitionParent != null)
        {
          // A new group without a name gets a unique default name built from the localized "new
          // group" text before it joins the collection.
          if (string.IsNullOrEmpty(definition.Name))
          {
            definition.Name = this.GetObjectDefaultName(definitionParent, this.dataAccessSystemHelper.ResTexts.GetText("Group.New"));
          }

          // The definition is added to the collection before its node is created, so the node's
          // hierarchical key is taken from a group that already belongs to the collection.
          definitionParent.Add(definition);

          Node newViewNode = this.AddViewNode(viewNodeParent, definition, withEvent);

          return newViewNode;
        }

        return null;
      }

      /// <summary>
      /// Removes definitions for selected parent variable node.
      /// </summary>
      /// <param name="viewNodeParent">Parent of the selected variable node.</param>
      /// <param name="definitionParent">Parent collection of the definitions.</param>
      /// <param name="editorTableHelper">The editor table helper.</param>
      internal override void RemoveDefinitions(Node viewNodeParent, VariableGroupCollection definitionParent, EditorTableHelper editorTableHelper)
      {
        foreach (DataRowInfo dataRowInfo in editorTableHelper.DeletedRows)
        {
          var viewNode = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfo.Name, true);

          if (!this.RemoveDefinition(viewNode, definitionParent, true))
          {
            // A failed delete, for instance of the standard group or of a name not in the
            // collection, restores the row so the grid matches the data again.
            dataRowInfo.DataRow.RejectChanges();
          }
        }
      }

      /// <summary>
      /// Removes a definition.
      /// </summary>
      /// <param name="viewNodeDelete">The view node to delete.</param>
      /// <param name="definitionParent">The parent definition.</param>
      /// <param name="withEvent">Indicates, if before/after events are to be triggered.</param>
      /// <returns>Indicator if removing was successful.</returns>
      internal override bool RemoveDefinition(Node viewNodeDelete, VariableGroupCollection definitionParent, bool withEvent)
      {
        // The standard group is never removed. The definition is found by the node's text, which
        // must therefore equal the group name.
        if (viewNodeDelete != null && definitionParent != null &&
          !this.IsStandardGroup(viewNodeDelete.Text))
        {
          var definition = definitionParent.GetNamedElement(viewNodeDelete.Text) as VariableGroup;

          if (definition != null)
          {
            // The group is taken out of the collection before the event is raised, and its node is
            // removed only after the event, so listeners can still read the node by its key.
            definitionParent.Remove(definition);

            if (withEvent)
            {
              this.dataAccessSystemHelper.DataAccessSystem.OnBeforeNodeDeleted(new NodeEventArgs(SystemTypes.DataAccessSystem, viewNodeDelete.Key));
            }

            this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.RemoveSubNode(viewNodeDelete);

            // Remove all references to this group
            this.dataAccessSystemHelper.DataAccessSystem.RemoveVariableGroupReferences(definition.Name);

            return true;
          }
        }

        return false;
      }
      
      /// <summary>
      /// Modifies definitions for selected parent variable node.
      /// </summary>
      /// <param name="viewNodeParent">Parent of the selected variable node.</param>
      /// <param name="definitionParent">Parent collection of the definitions.</param>
      /// <param name="editorTableHelper">The editor table helper.</param>
      internal override void ModifyDefinitions(Node viewNodeParent, VariableGroupCollection definitionParent, EditorTableHelper editorTableHelper)
      {
        // One dictionary is shared by all modified rows of the batch, so a group parked under a
        // dummy name by one row can be picked up again by a later row.
        Dictionary<string, VariableGroup> dummyNameDefintions = new Dictionary<string, VariableGroup>();
        foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
        {
          this.ModifyDefinition(viewNodeParent, definitionParent, dataRowInfoModified, dummyNameDefintions);
        }
      }

      /// <summary>
      /// Modifies a definition.
      /// </summary>
      /// <param name="viewNodeParent">The parent view node.</param>
      /// <param name="definitionParent">The parent definition.</param>
      /// <param name="dataRowInfoModified">Modified datarow information.</param>
      /// <param name="dummyNameDefintions">Dummy name definition infomrations.</param>
      internal override void ModifyDefinition(Node viewNodeParent, VariableGroupCollection definitionParent, DataRowInfoModified dataRowInfoModified, Dictionary<string, VariableGroup> dummyNameDefintions)
      {
        // The lookup uses the name before the edit, because the view node still carries that name
        // until the edit is written back.
        Node viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.OldName, true);
        if (viewNodeEdit == null)
        {
          return;
        }

        // The standard group may keep its name only; a rename is undone on the row and none of its
        // other edits are written either.
        if (this.IsStandardGroup(dataRowInfoModified.OldName) && (dataRowInfoModified.Name != dataRowInfoModified.OldName))
        {
          dataRowInfoModified.DataRow.RejectChanges();
          return;
        }

        Node viewNodeExisting = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.Name, true);
        // A name that already belongs to another group node stops the edit here; nothing is
        // written for this row.
        if (GlobalFunctions.IsNameExisting(viewNodeExisting, viewNodeEdit, dataRowInfoModified))
        {
          return;
        }
        
        VariableGroup newPdbVariableEdit = null;
        VariableGroup newPdbVariableExisting = null;

        if (viewNodeEdit != null)
        {
          newPdbVariableEdit = definitionParent.GetNamedElement(dataRowInfoModified.OldName) as VariableGroup;
        }

        if (viewNodeExisting != null)
        {
          newPdbVariableExisting = definitionParent.GetNamedElement(dataRowInfoModified.Name) as VariableGroup;
        }

        // Renames within one batch can swap names, for example A to B while B goes to A. The group
        // that already holds the new name is first moved to a dummy name and parked in
        // dummyNameDefintions under its real name, so that names stay unique at every step.
        if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
        {
          // Coordinates modified with the other view nodes. This is done by dummy names.
          // Compine back old name and begin again with real change of name 
          // after all names are unique (dummy names or completly new names)
          if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
          {
            newPdbVariableEdit = dummyNameDefintions[dataRowInfoModified.OldName];
            viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, newPdbVariableEdit.Name, true);
            dummyNameDefintions.Remove(dataRowInfoModified.OldName);
          }
          if (newPdbVariableExisting != null)
          {
            // Save data of waiting change of name
            dummyNameDefintions.Add(newPdbVariableExisting.Name, newPdbVariableExisting);

            // Modify changed name of waiting change to dummy
            this.ModifyDefinition(newPdbVariableExisting, viewNodeExisting, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
          }
        }

        // For the standard group and for a plain edit without rename this writes all columns of
        // the row into the group and refreshes its node.
        this.ModifyDefinition(newPdbVariableEdit, viewNodeEdit, dataRowInfoModified, null);
      }

      /// <summary>
      /// Gets the editor table.
      /// </summary>
      /// <param name="viewNode">The view node.</param>
      /// <returns>The editor table.</returns>
      internal override EditorTable GetEditorTable(Node viewNode)
      {
        EditorTable editorTable = new EditorTable();
        editorTable.BeginInit();

        editorTable.Configuration = GetConfiguration(viewNode);
        editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.GroupNode";
        editorTable.Functions = EditFunctions.Copy | EditFunctions.NewButton | EditFunctions.ModifyButton | EditFunctions.DeleteButton;
        editorTable.Symbol = "ItemGroup";
        editorTable.Caption = this.dataAccessSystemHelper.ResTexts.GetText("Groups.Caption");
        editorTable.CaptionItems = this.dataAccessSystemHelper.ResTexts.GetText("Group.Caption");

        editorTable.CreateAddRowService(this.dataAccessSystemHelper.ResTexts.GetText("Group.New"), GlobalFunctions.COLUMN_NAME_NAME);

        // The hidden auto-increment column is the primary key, so rows stay identifiable while
        // their names are being edited.
        editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement(GlobalFunctions.COLUMN_NAME_UNIQUE_DATAROW) };
        editorTable.Columns.Add(GlobalFunctions.COLUMN_NAME_NAME, this.variableGroupDefaultValues.Name, true);
        editorTable.Columns.Add("Enabled", this.variableGroupDefaultValues.Enabled);
        editorTable.Columns.Add("Comment", this.variableGroupDefaultValues.Comment);
        editorTable.Columns.Add("ActiveMode", this.variableGroupDefaultValues.ActivationMode);
        editorTable.Columns.Add("Activation", this.variableGroupDefaultValues.ControlVariableFullName);
        // The deadband is stored as a double in the group but the column is filled with a float
        // default.
        editorTable.Columns.Add("PercentDeadband", Convert.ToSingle(this.variableGroupDefaultValues.PercentDeadband));
        editorTable.Columns.Add("TimeBias", this.variableGroupDefaultValues.TimeBias);
        editorTable.Columns.Add("UpdateRate", this.variableGroupDefaultValues.UpdateRate);
        editorTable.Columns.Add("AsyncWrite", this.variableGroupDefaultValues.AsyncWrite);
        editorTable.Columns.Add("AsyncRead", this.variableGroupDefaultValues.AsyncRead);
        // The group keeps read and write access as booleans, while the grid shows them as an
        // access mode; true maps to asynchronous.
        editorTable.Columns.Add("ReadMode", this.variableGroupDefaultValues.AsyncRead ? AccessMode.Asynchronous : AccessMode.Synchronous);
        editorTable.Columns.Add("WriteMode", this.variableGroupDefaultValues.AsyncWrite ? AccessMode.Asynchronous : AccessMode.Synchronous);

        return editorTable;
      }

      /// <summary>
      /// Initializes the configuration.
      /// </summary>
      /// <param name="viewNode">The target node.</param>
      /// <returns>The configuration.</returns>
      internal override ConfigurationDictionary GetConfiguration(Node viewNode)
      {
        ConfigurationDictionary configurationDictionary = new ConfigurationDictionary(this.dataAccessSystemHelper.ResTexts);

        configurationDictionary.AddInvisibleConfigurationEntry(GlobalFunctions.COLUMN_NAME_UNIQUE_DATAROW);

        ConfigurationEntry configurationEntry;
        configurationEntry = configurationDictionary.AddVisibleConfigurationEntry(GlobalFunctions.COLUMN_NAME_NAME, FieldType.Text, "Group.Parameter.Name");
        configurationEntry.FrozenColumnIndex = 1;
        configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Full, SystemTypes.DataAccessSystem, viewNode.NodeType, false, configurationEntry.ClipboardName, -1);

        configurationDictionary.AddVisibleConfigurationEntry("Comment", FieldType.Text, "Group.Parameter.Comment");

        configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("ActiveMode", FieldType.Enumeration, "Group.Parameter.ActivationMode");
        configurationEntry.Visible = false;
        // The activation mode list leaves out value 2, and the fourth text entry is shown with
        // value 4, so the offered values are 0, 1 and 4.
        for (int enumValue = 0; enumValue < 4; enumValue++)
        {
          if (enumValue != 2)
          {
            if (enumValue == 3)
            {
              configurationEntry.EnumerationValues.Add(new EnumerationValue(4, this.dataAccessSystemHelper.ResTexts.GetText("Group.Parameter.ActiveMode.EnumValue." + enumValue.ToString())));
            }
            else
            {
              configurationEntry.EnumerationValues.Add(new EnumerationValue(enumValue, this.dataAccessSystemHelper.ResTexts.GetText("Group.Parameter.ActiveMode.EnumValue." + enumValue.ToString())));
            }
          }
        }

        configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("Activation", FieldType.Text, "Group.Parameter.ControlObject");
        configurationEntry.Visible = false;

        configurationDictionary.AddVisibleConfigurationEntry("Enabled", FieldType.Boolean, "Group.Parameter.DefinitionActive");
        configurationDictionary.AddVisibleConfigurationEntry("PercentDeadband", FieldType.SByte, "Group.Parameter.Hysteresis");
        configurationDictionary.AddVisibleConfigurationEntry("CreateDeadband", FieldType.Boolean, "Group.Parameter.Hysteresis");
        
        configurationDictionary.AddInvisibleConfigurationEntry("AsyncRead");
        configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("ReadMode", FieldType.Enumeration, "Group.Parameter.ReadAccess");
        // One list entry is made for each access mode from synchronous to asynchronous, each with
        // its own localized text.
        for (int enumValue = (int)AccessMode.Synchronous;
            enumValue <= (int)AccessMode.Asynchronous;
            enumValue++)
        {
          configurationEntry.EnumerationValues.Add(new EnumerationValue(enumValue, this.dataAccessSystemHelper.ResTexts.GetText("Group.Parameter.Access.EnumValue." + enumValue.ToString())));
        }

        configurationDictionary.AddInvisibleConfigurationEntry("AsyncWrite");
        configurationEntry = configurationDictionary.AddVisibleConfigurationEntry("WriteMode", FieldType.Enumeration, "Group.Parameter.WriteAccess");
        for (int enumValue = (int)AccessMode.Synchronous;
            enumValue <= (int)AccessMode.Asynchronous;
            enumValue++)
        {
          configurationEntry.EnumerationValues.Add(new EnumerationValue(enumValue, this.dataAccessSystemHelper.ResTexts.GetText("Group.Parameter.Access.EnumValue." + enumValue.ToString())));
        }

        configurationDictionary.AddVisibleConfigurationEntry("UpdateRate", FieldType.Int, "Group.Parameter.ScanTime");
        configurationDictionary.AddVisibleConfigurationEntry("TimeBias", FieldType.Text, "Group.Parameter.TimeZoneDifference");

        return configurationDictionary;
      }

      /// <summary>
      /// Adds a new view node.
      /// </summary>
      /// <param name="viewNodeParent">The parent view node.</param>
      /// <param name="definition">The definition itselft.</param>
      /// <param name="withEvent">Indicates, if before/after events are to be triggered.</param>
      /// <returns>The new view node.</returns>
      internal override Node AddViewNode(Node viewNodeParent, VariableGroup definition, bool withEvent)
      {
        Node viewNode = this.CreateNewViewNode(viewNodeParent, definition);

        this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.AddSubNode(viewNode);

        if (withEvent)
        {
          this.dataAccessSystemHelper.DataAccessSystem.OnAfterNodeAdded(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
        }

        // COM and internal channels get no node below a group; every other channel gets one.
        foreach (Channel channelDefinition in this.dataAccessSystemHelper.NewPdbVariableSystem.Channels)
        {
          if ((channelDefinition.ChannelType != ChannelType.COM) && (channelDefinition.ChannelType != ChannelType.Intern))
          {
            this.AddNewChannel(viewNode, definition.Name, channelDefinition.Name, withEvent);
          }
        }

        return viewNode;
      }

      /// <summary>
      /// Creates a new view node.
      /// </summary>
      /// <param name="viewNodeParent">The parent view node.</param>
      /// <param name="definition">The definition itselft.</param>
      /// <returns>The udpated view node.</returns>
      internal override Node CreateNewViewNode(Node viewNodeParent, VariableGroup definition)
      {
        Node viewNode = null;

        // The key counter is static and only grows, so keys stay unique across all instances of
        // the helper for the life of the process, for example VariableGroup0, VariableGroup1 and
        // so on.
        viewNode = new Node(this.dataAccessSystemHelper.DataAccessSystem.SystemType, NodeTypes.VariableNode, definition.Name, "VariableGroup" + (keyIndexForViewNode++).ToString(), viewNodeParent.Key);
        viewNode.Symbol = "ItemGroup";
        viewNode.SymbolSelected = "ItemGroup";

        // The standard group's node cannot be deleted or renamed, and an order number of -100
        // places it ahead of the other groups.
        if (definition.Name.ToLowerInvariant() == SYSTEMGROUP_STANDARD.ToLowerInvariant())
        {
          viewNode.Functions = EditFunctions.None;
          viewNode.OrderNum = -100;
        }
        else
        {
          viewNode.Functions = EditFunctions.DeleteButton | EditFunctions.RenameButton;
        }

        viewNode.DBParameters.Add(GlobalFunctions.COLUMN_NAME_NAME, new DBParameter(definition.Name));
        viewNode.DBParameters.Add(GlobalFunctions.COLUMN_NAME_HIERARCHICAL_ITEM_KEY, new DBParameter(definition.GetHierarchicalItemKey()));

        viewNode.ApplyChanges();
        return viewNode;
      }

      /// <summary>
      /// Create dataRow from definition.
      /// </summary>
      /// <param name="editorTable">The data table to add dataRow.</param>
      /// <param name="definition">The definition.</param>
      internal override void CreateNewDataRow(EditorTable editorTable, VariableGroup definition)
      {
        DataRow dataRow = editorTable.NewRow();
        this.WriteInDataRow(definition, dataRow);
        editorTable.Rows.Add(dataRow);
      }

      /// <summary>
      /// Write definition in dataRow.
      /// </summary>
      /// <param name="definition">The definition.</param>
      /// <param name="dataRow">The dataRow.</param>
      internal override void WriteInDataRow(VariableGroup definition, DataRow dataRow)
      {
        if (definition != null && dataRow != null)
        {
          dataRow[GlobalFunctions.COLUMN_NAME_NAME] = definition.Name;
          dataRow["ReadMode"] = definition.AsyncRead ? AccessMode.Asynchronous : AccessMode.Synchronous;
          dataRow["WriteMode"] = definition.AsyncWrite ? AccessMode.Asynchronous : AccessMode.Synchronous;
          dataRow["Comment"] = definition.Comment;
          dataRow["Enabled"] = definition.Enabled;
          dataRow["PercentDeadband"] = definition.PercentDeadband;
          dataRow["TimeBias"] = definition.TimeBias;
          dataRow["UpdateRate"] = definition.UpdateRate;
          dataRow["ActiveMode"] = definition.ActivationMode;

          // The activation column holds the control variable for internal conditional activation
          // and the activation name for object conditional activation; any other mode shows an
          // empty text.
          if (definition.ActivationMode == VariableGroupActivationMode.InternalConditional)
          {
            dataRow["Activation"] = definition.ControlVariableFullName;
          }
          else if (definition.ActivationMode == VariableGroupActivationMode.OPCObjectConditional)
          {
            dataRow["Activation"] = definition.ActivationName;
          }
          else
          {
            dataRow["Activation"] = string.Empty;
          }
        }
      }

      /// <summary>
      /// Writes dataRow in definition.
      /// </summary>
      /// <param name="definition">The definition.</param>
      /// <param name="dataRowInfo">The dataRow.</param>
      /// <param name="dummyName">Name of the dummy.</param>
      internal override void WriteInObject(VariableGroup definition, DataRowInfo dataRowInfo, object dummyName)
      {
        if ((definition != null) && (dataRowInfo != null) && (dataRowInfo.DataRow != null))
        {
          string oldName = null;
          string newName = null;
          // A dummy name wins over the name in the row and is used only while names are being
          // swapped.
          if (dummyName != null)
          {
            oldName = definition.Name;
            newName = (string)dummyName;
            definition.Name = (string)dummyName;
          }
          else if (definition.Name != (string)dataRowInfo.GetValue(GlobalFunctions.COLUMN_NAME_NAME, this.variableGroupDefaultValues.Name))
          {
            oldName = definition.Name;
            newName = dataRowInfo.Name;
            definition.Name = (string)dataRowInfo.GetValue(GlobalFunctions.COLUMN_NAME_NAME, string.Empty);
          }

          definition.Comment = (string)dataRowInfo.GetValue("Comment", this.variableGroupDefaultValues.Comment);
          AccessMode accessMode = this.variableGroupDefaultValues.AsyncRead ? AccessMode.Asynchronous : AccessMode.Synchronous;
          definition.AsyncRead = ((AccessMode)dataRowInfo.GetValue("ReadMode", accessMode) == AccessMode.Asynchronous);
          accessMode = this.variableGroupDefaultValues.AsyncWrite ? AccessMode.Asynchronous : AccessMode.Synchronous;
          definition.AsyncWrite = ((AccessMode)dataRowInfo.GetValue("WriteMode", accessMode) == AccessMode.Asynchronous);
          definition.Comment = (string)dataRowInfo.GetValue("Comment", this.variableGroupDefaultValues.Comment);
          definition.Enabled = (bool)dataRowInfo.GetValue("Enabled", this.variableGroupDefaultValues.Enabled);
          definition.ActivationMode = (VariableGroupActivationMode)dataRowInfo.GetValue("ActiveMode", this.variableGroupDefaultValues.ActivationMode);
          // Only the field that matches the activation mode is taken from the activation column;
          // the other one is cleared.
          definition.ControlVariableFullName = (definition.ActivationMode == VariableGroupActivationMode.InternalConditional) ? (string)dataRowInfo.GetValue("Activation", this.variableGroupDefaultValues.ControlVariableFullName) : string.Empty;
          definition.ActivationName = (definition.ActivationMode == VariableGroupActivationMode.OPCObjectConditional) ? (string)dataRowInfo.GetValue("Activation", this.variableGroupDefaultValues.ActivationName) : string.Empty;
          definition.TimeBias = (int)dataRowInfo.GetValue("TimeBias", this.variableGroupDefaultValues.TimeBias);
          definition.UpdateRate = (int)dataRowInfo.GetValue("UpdateRate", this.variableGroupDefaultValues.UpdateRate);
          definition.PercentDeadband = Convert.ToDouble(dataRowInfo.GetValue("PercentDeadband", this.variableGroupDefaultValues.PercentDeadband));

          // References to the group are moved to its new name, so the dummy step and the final
          // rename each update them once.
          this.dataAccessSystemHelper.DataAccessSystem.ChangeVariableGroupReferences(oldName, newName);
        }
      }

      /// <summary>
      /// Gets the object default name.
      /// </summary>
      /// <param name="definitionParent">The definition parent.</param>
      /// <param name="defaultPrefix">The value containing the default prefix.</param>
      /// <returns>The object default name.</returns>
      internal override string GetObjectDefaultName(VariableGroupCollection definitionParent, string defaultPrefix)
      {
        return GlobalFunctions.GetObjectDefaultName(definitionParent, defaultPrefix);
      }

      /// <summary>
      /// Add channel to selected group node.
      /// </summary>
      /// <param name="viewNodeParent">The parent view node.</param>
      /// <param name="groupName">Name of the group.</param>
      /// <param name="channelName">Name of the channel.</param>
      /// <param name="withEvent">Indicates, if before/after events are to be triggered.</param>
      internal void AddNewChannel(Node viewNodeParent, string groupName, string channelName, bool withEvent)
      {
        Node viewNode = this.CreateNewChannelViewNode(viewNodeParent, groupName, channelName);

        if (viewNode != null)
        {
          this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.AddSubNode(viewNode);
          if (withEvent)
          {
            this.dataAccessSystemHelper.DataAccessSystem.OnAfterNodeAdded(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
          }
        }
      }

      /// <summary>
      /// Rename channel to selected group node.
      /// </summary>
      /// <param name="viewNodeParent">The parent view node.</param>
      /// <param name="groupName">Name of the group.</param>
      /// <param name="oldChannelName">Name of the channel.</param>
      /// <param name="newChannelName">New name of the channel.</param>
      /// <param name="withEvent">Indicates, if before/after events are to be triggered.</param>
      internal void RenameChannel(Node viewNodeParent, string groupName, string oldChannelName, string newChannelName, bool withEvent)
      {
        Node viewNode = GlobalFunctions.FindViewNodeByName(viewNodeParent, oldChannelName, true);
        if (viewNode != null)
        {
          // Both the node text and its name parameter are changed, because lookups by name go
          // through the node text.
          viewNode.Text = newChannelName;
          viewNode.DBParameters[GlobalFunctions.COLUMN_NAME_NAME] = new DBParameter(newChannelName);
          viewNode.ApplyChanges();

          if (withEvent)
          {
            this.dataAccessSystemHelper.DataAccessSystem.OnAfterNodeUpdated(new NodeEventArgs(viewNodeParent.SystemType, viewNode.Key));
          }
        }
      }

      /// <summary>
      /// Removes channel from selected group node.
      /// </summary>
      /// <param name="viewNodeParent">The parent view node.</param>
      /// <param name="channelName">Name of the channel.</param>
      /// <param name="withEvent">Indicates, if before/after events are to be triggered.</param>
      internal void RemoveChannel(Node viewNodeParent, string channelName, bool withEvent)
      {
        Node viewNode = GlobalFunctions.FindViewNodeByName(viewNodeParent, channelName, true);
        if (viewNode != null)
        {
          if (withEvent)
          {
            this.dataAccessSystemHelper.DataAccessSystem.OnBeforeNodeDeleted(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
          }

          this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.RemoveSubNode(viewNode);
        }
      }

      /// <summary>
      /// Modifies definition.
      /// </summary>
      /// <param name="newPdbVariableGroup">The variable group which should be modified.</param>
      /// <param name="viewNodeEdit">The view node to be edited.</param>
      /// <param name="dataRowInfoModified">Modified datarow information.</param>
      /// <param name="dummyName">Name of the dummy.</param>
      private void ModifyDefinition(VariableGroup newPdbVariableGroup, Node viewNodeEdit, DataRowInfoModified dataRowInfoModified, object dummyName)
      {
        // The object is written first, so the node text, name parameter and hierarchical key all
        // take the name the group ends up with, dummy or real.
        this.WriteInObject(newPdbVariableGroup, dataRowInfoModified, dummyName);

        viewNodeEdit.Text = newPdbVariableGroup.Name;
        viewNodeEdit.DBParameters[GlobalFunctions.COLUMN_NAME_NAME] = new DBParameter(newPdbVariableGroup.Name);
        viewNodeEdit.DBParameters[GlobalFunctions.COLUMN_NAME_HIERARCHICAL_ITEM_KEY] = new DBParameter(newPdbVariableGroup.GetHierarchicalItemKey());

        viewNodeEdit.ApplyChanges();

        this.dataAccessSystemHelper.DataAccessSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.DataAccessSystem, viewNodeEdit.Key));
      }

      /// <summary>
      /// Indicator if group is a system group.
      /// </summary>
      /// <param name="groupName">Name of the group to be checked.</param>
      /// <returns>Indicator if group is a system group.</returns>
      private bool IsStandardGroup(string groupName)
      {
        // The standard group is matched case-insensitively, so "standard" or "STANDARD" is
        // protected as well. A null groupName throws here; callers pass a node text or a row's old
        // name.
        if (groupName.ToLowerInvariant() == SYSTEMGROUP_STANDARD.ToLowerInvariant())
        {
          return true;
        }

        return false;
      }

      /// <summary>
      /// Creates a new view node for channel in group.
      /// </summary>
      /// <param name="viewNodeParent">The parent view node.</param>
      /// <param name="groupName">Name of the group.</param>
      /// <param name="channelName">Name of the channel.</param>
      /// <returns>The new view node.</returns>
      private Node CreateNewChannelViewNode(Node viewNodeParent, string groupName, string channelName)
      {
        // The channel key joins the channel name, the group node key and the shared counter, for
        // example Group|Chan1|VariableGroup3|7, so the same channel under different groups never
        // gets the same key.
        Node viewNode = new Node(viewNodeParent.SystemType, NodeTypes.SelectableVariableNode, channelName, "Group|" + channelName + "|" + viewNodeParent.Key + "|" + (keyIndexForViewNode++).ToString(), viewNodeParent.Key);
        viewNode.Symbol = "ItemGroup";
        viewNode.DBParameters.Add(GlobalFunctions.COLUMN_NAME_NAME, new DBParameter(channelName));
        viewNode.DBParameters.Add("GroupName", new DBParameter(groupName));
        // Channel nodes below a group offer no edit functions; they are created, renamed and
        // removed only in step with the channel list.
        viewNode.Functions = EditFunctions.None;
        viewNode.ApplyChanges();

        return viewNode;
      }
    }
  }
}
