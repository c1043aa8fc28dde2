/*
 * Manages the structure definitions of the data access system's variable system as tree view nodes
 * and as EditorTable rows. StructureHelper is the entry point: it builds the nodes on Initialize
 * and moves edits between the structure collection and the tables, delegating each step to its
 * nested GroupDefinitionHelper. That helper writes row values into Structure objects and keeps
 * view nodes, structure text nodes, language keys and structure references in step with each add,
 * rename and delete, raising node events when asked. A rename onto a name that is already taken
 * parks the other structure under a dummy name, so two names can be swapped within one save.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Structure
{
  using System.Collections.Generic;
  using System.Data;
  using RaldeRen.ProjectFileModel;
  using RaldeRen.ProjectFileModel.Internals;
  using MelveLor.PDB;
  using MelveLor.PDB.Collections;
  using Node = MelveLor.PDB.Node;

  internal class StructureHelper : GroupsHelper<DataAccessSystemHelper>
  {
    /// <summary>
    /// Static, so one counter is shared by every instance and is never reset; CreateNewViewNode
    /// appends it to "Structure" to form node keys, e.g. "Structure0", then "Structure1".
    /// </summary>
    private static int keyIndexForViewNode = 0;
    private DataAccessSystemHelper dataAccessSystemHelper;
    private GroupDefinitionHelper groupDefinitionHelper;

    internal StructureHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
    {
      this.dataAccessSystemHelper = dataAccessSystemHelper;
      this.groupDefinitionHelper = new GroupDefinitionHelper(this.dataAccessSystemHelper);
    }

    /// <summary>
    /// Builds one view node per existing structure under the given parent, passing false so no
    /// after-added event fires while the tree is first filled.
    /// </summary>
    internal override void Initialize(Node viewNodeParent)
    {
      foreach (Structure newPdbStructure in this.dataAccessSystemHelper.NewPdbVariableSystem.StructureDefinitions)
      {
        this.groupDefinitionHelper.AddViewNode(viewNodeParent, newPdbStructure, false);
      }
    }

    /// <summary>
    /// Adds a new Structure to the collection; AddDefinition fills an empty name from the
    /// "Structure.New" text, so the node gets a default name. Returns null when the collection is
    /// null.
    /// </summary>
    internal override Node CreateNewViewNode(Node viewNodeParent)
    {
      return this.groupDefinitionHelper.AddDefinition(viewNodeParent, this.dataAccessSystemHelper.NewPdbVariableSystem.StructureDefinitions, new Structure(), false);
    }

    /// <summary>
    /// Removes the structure whose name equals the node's text, without the before-deleted event;
    /// returns false when no such structure exists.
    /// </summary>
    internal override bool RemoveViewNode(Node viewNodeDelete)
    {
      return this.groupDefinitionHelper.RemoveDefinition(viewNodeDelete, this.dataAccessSystemHelper.NewPdbVariableSystem.StructureDefinitions, false);
    }

    /// <summary>
    /// If the node does not resolve to a Structure, the cast yields null and WriteInDataRow skips
    /// it, so the table still gets one row that keeps the column defaults.
    /// </summary>
    internal override EditorTable GetParameterForView(Node viewNode)
    {
      Structure structure = GlobalFunctions.GetHierarchicalItemFromViewNode(this.dataAccessSystemHelper.DataAccessSystem.DBConnect, viewNode) as Structure;
      EditorTable editorTable = this.groupDefinitionHelper.GetDefinition(viewNode, structure);
      if (editorTable != null)
      {
        editorTable.ParentNode = viewNode;
        // AcceptChanges marks the loaded rows as unchanged, so only later user edits count as
        // added, modified or deleted; EndInit closes the BeginInit opened in GetEditorTable.
        editorTable.AcceptChanges();
        editorTable.EndInit();
      }

      return editorTable;
    }

    internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
    {
      EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");

      if (editorTableHelper != null)
      {
        // Only a single modified row is applied; with zero or several modified rows nothing is
        // written and the table keeps its pending changes.
        if (editorTableHelper.ModifiedRows.Count == 1)
        {
          // Names are looked up below the parent, so the parent node is fetched from FlatNodes by
          // this node's ParentKey; with a fresh dictionary a colliding structure can be parked
          // under a dummy name but is not renamed back within this call.
          Node parentNode = this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.FlatNodes[viewNode.ParentKey];
          this.groupDefinitionHelper.ModifyDefinition(parentNode, this.dataAccessSystemHelper.NewPdbVariableSystem.StructureDefinitions, editorTableHelper.ModifiedRows[0], new Dictionary<string, Structure>());
          editorTable.AcceptChanges();
        }
      }
    }

    internal override EditorTable GetGroupsForView(Node viewNode)
    {
      // One row per structure, in collection order.
      EditorTable editorTable = this.groupDefinitionHelper.GetDefinitions(viewNode, this.dataAccessSystemHelper.NewPdbVariableSystem.StructureDefinitions);
      if (editorTable != null)
      {
        editorTable.ParentNode = viewNode;
        editorTable.AcceptChanges();
        editorTable.EndInit();
      }

      return editorTable;
    }

    internal override void SetGroupsFromView(Node viewNode, EditorTable editorTable)
    {
      EditorTableHelper editorTableHelper = new EditorTableHelper(editorTable, "Name");

      // Deletions run first so a deleted name is free again when added rows reuse it; renames run
      // before the additions, so an added row can also reuse a name a rename freed.
      this.groupDefinitionHelper.RemoveDefinitions(viewNode, this.dataAccessSystemHelper.NewPdbVariableSystem.StructureDefinitions, editorTableHelper);
      this.groupDefinitionHelper.ModifyDefinitions(viewNode, this.dataAccessSystemHelper.NewPdbVariableSystem.StructureDefinitions, editorTableHelper);
      this.groupDefinitionHelper.AddDefinitions(viewNode, this.dataAccessSystemHelper.NewPdbVariableSystem.StructureDefinitions, editorTableHelper);

      // Marks the applied edits as unchanged so the next save sees only new ones.
      editorTable.AcceptChanges();
    }

    internal class GroupDefinitionHelper : RaldeRen.PDB.TORTABEX.GroupDefinitionHelper<DataAccessSystemHelper, Structure, StructureCollection>
    {
      /// <summary>
      /// A fresh Structure whose property values serve as column defaults in GetEditorTable and as
      /// fallbacks when WriteInObject reads a row.
      /// </summary>
      private Structure structureDefaultValues = new Structure();

      private DataAccessSystemHelper dataAccessSystemHelper;

      internal GroupDefinitionHelper(DataAccessSystemHelper dataAccessSystemHelper) : base(dataAccessSystemHelper)
      {
        this.dataAccessSystemHelper = dataAccessSystemHelper;
      }

      internal override EditorTable GetDefinitions(Node viewNode, StructureCollection definitionParent)
      {
        EditorTable editorTable = this.GetEditorTable(viewNode);

        if (editorTable != null)
        {
          foreach (Structure definition in definitionParent)
          {
            this.CreateNewDataRow(editorTable, definition);
          }
        }

        return editorTable;
      }

      internal override EditorTable GetDefinition(Node viewNode, Structure definition)
      {
        EditorTable editorTable = this.GetEditorTable(viewNode);

        if (editorTable != null)
        {
          this.CreateNewDataRow(editorTable, definition);
        }

        return editorTable;
      }

      /// <summary>
      /// Each added row becomes a new Structure filled from the row and is then added with the
      /// after-added event.
      /// </summary>
      internal override void AddDefinitions(Node viewNodeParent, StructureCollection definitionParent, EditorTableHelper editorTableHelper)
      {
        foreach (DataRowInfo dataRowInfo in editorTableHelper.AddedRows)
        {
          Structure newPdbStructure = new Structure();
          this.WriteInObject(newPdbStructure, dataRowInfo, null);
          this.AddDefinition(viewNodeParent, definitionParent, newPdbStructure, true);
        }
      }

      /// <summary>
      /// With a null collection nothing is added and null is returned. An empty or null name is
      /// replaced by GlobalFunctions.GetObjectDefaultName built from the "Structure.New" resource
      /// text; the structure is then added to the collection, gets its structure text node and
      /// finally its view node.
      /// </summary>
      internal override Node AddDefinition(Node viewNodeParent, StructureCollection definitionParent, Structure definition, bool withEvent)
      {
        if (definitionParent != null)
        {
          if (string.IsNullOrEmpty(definition.Name))
          {
            definition.Name = this.GetObjectDefaultName(definitionParent, this.dataAccessSystemHelper.ResTexts.GetText("Structure.New"));
          }

          definitionParent.Add(definition);
          this.dataAccessSystemHelper.AddStructureTextNode(definition, true);

          return this.AddViewNode(viewNodeParent, definition, withEvent);
        }

        return null;
      }

      internal override void RemoveDefinitions(Node viewNodeParent, StructureCollection definitionParent, EditorTableHelper editorTableHelper)
      {
        foreach (DataRowInfo deletedRow in editorTableHelper.DeletedRows)
        {
          // A deleted row whose name has no view node under the parent yields null here, and
          // RemoveDefinition then returns false without changing anything.
          this.RemoveDefinition(GlobalFunctions.FindViewNodeByName(viewNodeParent, deletedRow.Name, true), definitionParent, true);
        }
      }

      /// <summary>
      /// Finds the structure by the node text and tears it down in this order: its structure text
      /// node, its members' localized texts, its collection entry, the optional before-deleted
      /// event, the view node, then the references to its name. Returns true only when the
      /// structure was found.
      /// </summary>
      internal override bool RemoveDefinition(Node viewNodeDelete, StructureCollection definitionParent, bool withEvent)
      {
        if ((viewNodeDelete != null) && (definitionParent != null))
        {
          Structure structure = definitionParent.GetNamedElement(viewNodeDelete.Text) as Structure;

          if (structure != null)
          {
            this.dataAccessSystemHelper.RemoveStructureTextNode(structure);
            GlobalFunctions.RemoveLocalizedTexts(this.dataAccessSystemHelper.NewPdbLanguageSystem.Languages, this.GetStructureMemberLocalizableNames(structure));
            definitionParent.Remove(structure);

            if (withEvent)
            {
              // Raised while the view node is still in the tree, just before RemoveSubNode.
              this.dataAccessSystemHelper.DataAccessSystem.OnBeforeNodeDeleted(new NodeEventArgs(MelveLor.PDB.SystemTypes.PDB, viewNodeDelete.Key));
            }

            this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.RemoveSubNode(viewNodeDelete);

            this.dataAccessSystemHelper.DataAccessSystem.RemoveStructureReferences(structure.Name);
            return true;
          }
        }

        return false;
      }

      internal override void ModifyDefinitions(Node viewNodeParent, StructureCollection definitionParent, EditorTableHelper editorTableHelper)
      {
        // One dictionary is shared by all modified rows so a structure parked under a dummy name
        // by one row can be taken back by a later row. Example, swapping A and B: row A→B parks B
        // under a dummy name and renames A to B; row B→A then finds "B" in the dictionary, takes
        // the parked structure and its node, and renames it to A.
        Dictionary<string, Structure> dummyNameDefintions = new Dictionary<string, Structure>();
        foreach (DataRowInfoModified dataRowInfoModified in editorTableHelper.ModifiedRows)
        {
          ModifyDefinition(viewNodeParent, definitionParent, dataRowInfoModified, dummyNameDefintions);
        }
      }

      internal override void ModifyDefinition(Node viewNodeParent, StructureCollection definitionParent, DataRowInfoModified dataRowInfoModified, Dictionary<string, Structure> dummyNameDefintions)
      {
        // Rows whose old name has no view node are skipped.
        Node viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.OldName, true);
        if (viewNodeEdit == null)
        {
          return;
        }

        Node viewNodeExisting = GlobalFunctions.FindViewNodeByName(viewNodeParent, dataRowInfoModified.Name, true);
        // When IsNameExisting reports the target name as taken, the row is skipped unchanged.
        if (GlobalFunctions.IsNameExisting(viewNodeExisting, viewNodeEdit, dataRowInfoModified))
        {
          return;
        }

        Structure structureEdit = null, structureExisting = null;

        if (viewNodeEdit != null)
        {
          structureEdit = definitionParent.GetNamedElement(dataRowInfoModified.OldName) as Structure;
        }

        if (viewNodeExisting != null)
        {
          structureExisting = definitionParent.GetNamedElement(dataRowInfoModified.Name) as Structure;
        }

        // change column name
        if (dataRowInfoModified.Name != dataRowInfoModified.OldName)
        {
          // edit value may be parked, take it from dummy
          if (dummyNameDefintions != null && dummyNameDefintions.ContainsKey(dataRowInfoModified.OldName))
          {
            // A lookup by OldName would now find the structure renamed onto this name, so the
            // parked structure and its node, found by its dummy name, replace it.
            structureEdit = dummyNameDefintions[dataRowInfoModified.OldName];
            viewNodeEdit = GlobalFunctions.FindViewNodeByName(viewNodeParent, structureEdit.Name, true);
            dummyNameDefintions.Remove(dataRowInfoModified.OldName);
          }
          if (structureExisting != null)
          {
            // put existing value to dummy
            dummyNameDefintions.Add(structureExisting.Name, structureExisting);
            // set new edit name
            this.ModifyDefinition(structureExisting, viewNodeExisting, dataRowInfoModified, GlobalFunctions.CreateNewDummyName());
          }
        }

        // Null as dummy name makes WriteInObject take the name from the row.
        this.ModifyDefinition(structureEdit, viewNodeEdit, dataRowInfoModified, null);
      }

      /// <summary>
      /// BeginInit is left open here; GetParameterForView and GetGroupsForView call EndInit after
      /// loading rows.
      /// </summary>
      internal override EditorTable GetEditorTable(Node viewNode)
      {
        EditorTable editorTable = new EditorTable();

        editorTable.BeginInit();
        editorTable.Configuration = this.GetConfiguration(viewNode);
        editorTable.PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.StructureNode";
        editorTable.Functions = EditFunctions.Undo | EditFunctions.Redo | EditFunctions.New | EditFunctions.Delete | EditFunctions.Rename;
        editorTable.Symbol = "ItemStructure";
        editorTable.Caption = dataAccessSystemHelper.ResTexts.GetText("Structures.Caption");
        editorTable.CaptionItems = dataAccessSystemHelper.ResTexts.GetText("Structures.Caption");
        editorTable.CreateAddRowService(this.dataAccessSystemHelper.ResTexts.GetText("Structure.New"), "Name");

        // The auto-increment "UniqueDataRow" column is the primary key, so row identity does not
        // depend on the editable Name.
        editorTable.PrimaryKey = new DataColumn[] { editorTable.Columns.AddAutoIncrement("UniqueDataRow") };
        editorTable.Columns.Add<string>("Name", this.structureDefaultValues.Name, true);
        // ID is not stored on the Structure; WriteInDataRow derives it from the name via
        // DataTypeHelper.GetStructureDataType.
        editorTable.Columns.Add<int>("ID", 0, false);
        editorTable.Columns.Add<bool>("OrderByOffset", this.structureDefaultValues.OrderByOffset, false);
        editorTable.Columns.Add<string>("Comment", this.structureDefaultValues.Comment, false);

        return editorTable;
      }

      internal override ConfigurationDictionary GetConfiguration(Node viewNode)
      {
        ConfigurationDictionary configuration = new ConfigurationDictionary(dataAccessSystemHelper.ResTexts);
        // UniqueDataRow and ID stay hidden; Name gets FrozenColumnIndex 1 and the invalid-input
        // set for PDB structure nodes.
        configuration.AddInvisibleConfigurationEntry("UniqueDataRow");
        configuration.AddInvisibleConfigurationEntry("ID");
        ConfigurationEntry configurationEntry = configuration.AddVisibleConfigurationEntry("Name", FieldType.VisText, "Structure.Parameter.Name");
        configurationEntry.FrozenColumnIndex = 1;
        configurationEntry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.Variables, MelveLor.PDB.SystemTypes.PDB, MelveLor.PDB.NodeTypes.PdbStructure, false, configurationEntry.ClipboardName, -1);

        configuration.AddVisibleConfigurationEntry("Comment", FieldType.VisText, "Structure.Parameter.Comment");
        configuration.AddVisibleConfigurationEntry("OrderByOffset", FieldType.Logical, "Structure.Parameter.OrderByOffset");

        return configuration;
      }

      /// <summary>
      /// Creates the node, adds it to SystemRoot, and raises the after-added event only when
      /// withEvent is true.
      /// </summary>
      internal override Node AddViewNode(Node viewNodeParent, Structure definition, bool withEvent)
      {
        Node viewNode = this.CreateNewViewNode(viewNodeParent, definition);
        this.dataAccessSystemHelper.DataAccessSystem.SystemRoot.AddSubNode(viewNode);

        if (withEvent)
        {
          this.dataAccessSystemHelper.DataAccessSystem.OnAfterNodeAdded(new NodeEventArgs(viewNode.SystemType, viewNode.Key));
        }

        return viewNode;
      }

      internal override Node CreateNewViewNode(Node viewNodeParent, Structure definition)
      {
        // Node text is the structure name, the key is "Structure" plus the shared counter, and the
        // parent key links it under viewNodeParent.
        Node viewNode = new Node(this.dataAccessSystemHelper.DataAccessSystem.SystemType, NodeTypes.PdbStructure, definition.Name, "Structure" + (keyIndexForViewNode++).ToString(), viewNodeParent.Key);

        viewNode.Symbol = "ItemStructure";
        viewNode.SymbolSelected = "ItemStructure";
        viewNode.Functions = EditFunctions.Rename | EditFunctions.Delete;

        // The private ModifyDefinition sets these two parameters again on every rename.
        viewNode.DBParameters["Name"] = new DBParameter(definition.Name);
        viewNode.DBParameters["HierarchicalItemKey"] = new DBParameter(definition.GetHierarchicalItemKey());

        viewNode.ApplyChanges();

        return viewNode;
      }

      /// <summary>
      /// With a null definition the row is still added but keeps the column defaults.
      /// </summary>
      internal override void CreateNewDataRow(EditorTable editorTable, Structure definition)
      {
        DataRow dataRow = editorTable.NewRow();
        this.WriteInDataRow(definition, dataRow);

        editorTable.Rows.Add(dataRow);
      }

      internal override void WriteInDataRow(Structure definition, DataRow dataRow)
      {
        if ((definition != null) && (dataRow != null))
        {
          dataRow["Name"] = definition.Name;
          dataRow["ID"] = DataTypeHelper.GetStructureDataType(definition.Name);
          dataRow["OrderByOffset"] = definition.OrderByOffset;
          dataRow["Comment"] = definition.Comment;
        }
      }

      /// <summary>
      /// With a non-null dummyName the structure takes that name and the row's Name is ignored;
      /// otherwise it is renamed only when the row's Name differs from its current one. Members'
      /// LocalizableName values are captured before the rename so matching language keys can be
      /// renamed afterwards. OrderByOffset and Comment are copied whenever the null checks pass,
      /// falling back to the defaults. ChangeStructureReferences gets the old and new names, both
      /// null when no rename happened.
      /// </summary>
      internal override void WriteInObject(Structure definition, DataRowInfo dataRowInfo, object dummyName)
      {
        if ((definition != null) && (dataRowInfo != null) && (dataRowInfo.DataRow != null))
        {
          Dictionary<StructureMember, string> oldStructurMemberLocalizableNames = null;
          string newStructureName = null, oldStructureName = null;
          if (dummyName != null)
          {
            // save properties before rename as dummy name
            oldStructureName = definition.Name;
            newStructureName = (string)dummyName;
            oldStructurMemberLocalizableNames = this.GetStructureOldMemberLocalizableNames(definition);


            definition.Name = (string) dummyName;
          }
          else
          {
            if (definition.Name != (string)dataRowInfo.GetValue("Name", this.structureDefaultValues.Name))
            {
              oldStructureName = definition.Name;
              newStructureName = dataRowInfo.Name;
              oldStructurMemberLocalizableNames = this.GetStructureOldMemberLocalizableNames(definition);

              definition.Name = (string) dataRowInfo.GetValue("Name", "");
            }
          }
          definition.OrderByOffset = (bool) dataRowInfo.GetValue("OrderByOffset", this.structureDefaultValues.OrderByOffset);
          definition.Comment = (string) dataRowInfo.GetValue("Comment", this.structureDefaultValues.Comment);

          SetStructureNewMemeberLocalizableNames(definition, oldStructurMemberLocalizableNames);

          dataAccessSystemHelper.DataAccessSystem.ChangeStructureReferences(oldStructureName, newStructureName);
        }
      }

      internal override string GetObjectDefaultName(StructureCollection definitionParent, string defaultPrefix)
      {
        return GlobalFunctions.GetObjectDefaultName(definitionParent, defaultPrefix);
      }

      private void ModifyDefinition(Structure newPdbStructure, Node viewNodeEdit, DataRowInfoModified dataRowInfoModified, object dummyName)
      {
        // The hierarchical key is read before WriteInObject renames the structure, since the
        // language system's text-group node is renamed from this old key to the new one.
        string oldStructureName = newPdbStructure.GetHierarchicalItemKey();

        this.WriteInObject(newPdbStructure, dataRowInfoModified, dummyName);

        dataAccessSystemHelper.DataAccessSystem.DBConnect.GetLanguageSystemHelper().TextGroupHelper.groupDefinitionHelper.RenameSystemViewNode(oldStructureName, newPdbStructure.GetHierarchicalItemKey(), newPdbStructure.Name, newPdbStructure.Name);

        // Node text, parameters and the after-updated event follow the rename, so the tree and
        // listeners see the new name.
        viewNodeEdit.Text = newPdbStructure.Name;
        viewNodeEdit.DBParameters["Name"] = new DBParameter(newPdbStructure.Name);
        viewNodeEdit.DBParameters["HierarchicalItemKey"] = new DBParameter(newPdbStructure.GetHierarchicalItemKey());
        viewNodeEdit.ApplyChanges();
        dataAccessSystemHelper.DataAccessSystem.OnAfterNodeUpdated(new NodeEventArgs(SystemTypes.PDB, viewNodeEdit.Key));
      }

      /// <summary>
      /// Returns the members' LocalizableName values, or an empty list when the structure or its
      /// Members is null; RemoveDefinition passes them to RemoveLocalizedTexts.
      /// </summary>
      private List<string> GetStructureMemberLocalizableNames(Structure definition)
      {
        List<string> localizableNames = new List<string>();
        var structureMembers = definition?.Members;
        if (structureMembers != null)
        {
          foreach (var member in structureMembers.Values)
          {
            localizableNames.Add(member.LocalizableName);
          }
        }

        return localizableNames;
      }

      /// <summary>
      /// Keyed by the member object rather than a name, so after a rename each member can be paired
      /// with its own earlier LocalizableName.
      /// </summary>
      private Dictionary<StructureMember, string> GetStructureOldMemberLocalizableNames(Structure definition)
      {
        Dictionary<StructureMember, string> localizableNames = new Dictionary<StructureMember, string>();
        var structureMembers = definition?.Members;
        if (structureMembers != null)
        {
          foreach (var member in structureMembers.Values)
          {
            localizableNames.Add(member, member.LocalizableName);
          }
        }

        return localizableNames;
      }

      /// <summary>
      /// For each member present in the map, renames the language keys from the stored
      /// LocalizableName to its current one; does nothing when the map is null, as when
      /// WriteInObject did not rename.
      /// </summary>
      private void SetStructureNewMemeberLocalizableNames(Structure definition, Dictionary<StructureMember, string> oldStructurMemberLocalizableNames)
      {
        if (definition != null && oldStructurMemberLocalizableNames != null)
        {
          var structureMembers = definition.Members;
          if (structureMembers != null)
          {
            foreach (var member in structureMembers.Values)
            {
              if (oldStructurMemberLocalizableNames.ContainsKey(member))
              {
                GlobalFunctions.RenameLanguageKeys(dataAccessSystemHelper.NewPdbLanguageSystem.Languages, oldStructurMemberLocalizableNames[member], member.LocalizableName);
              }
            }
          }
        }
      }
    }
  }
}
