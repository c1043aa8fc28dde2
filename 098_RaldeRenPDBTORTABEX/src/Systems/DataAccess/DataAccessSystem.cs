using NewPdbStructure = RaldeRen.ProjectFileModel;
using NewPdbSystem = RaldeRen.ProjectFileModel.VariableSystem;

namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess
{
  using System.Linq;
  using System.Reflection;
  using RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper;
  using MelveLor.PDB;
  using MelveLor.PDB.Helper;
  using MelveLor.Development.Services;

  /// <summary>
  ///  Class for managing the DataAccess system.
  ///  Handles add, remove DataAccess entries
  /// </summary>
  public class DataAccessSystem : SystemBase, ISystem
  {
    #region Support

    internal const string ROOTNODE_KEY = "MainDataAccess";
    #endregion Support

    #region Fields

    private readonly DBConnectTORTABEX dbConnect;
    private DataAccessSystemHelper dataAccessSystemHelper;

    #endregion Fields

    #region Constructors

    /// <summary>
    ///  Constructor.
    /// </summary>
    /// <param name="dbConnect"></param>
    public DataAccessSystem(DBConnectTORTABEX dbConnect)
    {
      // Kept for project info, the project file and saving; the null-conditional checks in
      // ProjectFileCreateSystemData guard a missing ProjectInfo, but the resource lookup above it
      // does not.
      this.dbConnect = dbConnect;
      // language resources
      this._resTexts = new ResourceHelper("Resources.DataAccess", dbConnect.ProjectInfo.LCID);

      // create root system node
      this._systemRoot = new RootNode(this.SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
      this._systemRoot.Symbol = "ItemCommunication closed";
      this._systemRoot.SymbolSelected = "ItemCommunication open";

      // The helper needs this instance and the resource texts, so it is created after both are set
      // up and before system data is created.
      this.dataAccessSystemHelper = new DataAccessSystemHelper(this, this._resTexts);

      // Runs on every construction; it does nothing unless the project type matches and the
      // include flag is set.
      this.ProjectFileCreateSystemData();
    }

    #endregion Constructors

    #region Properties

    internal DBConnectTORTABEX DBConnect
    {
      get
      {
        return this.dbConnect;
      }
    }

    internal DataAccessSystemHelper DataAccessSystemHelper
    {
      get
      {
        return this.dataAccessSystemHelper;
      }
    }

    #endregion Properties

    #region Methods

    internal void RemoveVariableGroupReferences(string variableGroupName)
    {
      // Removing a variable group moves its variables to the "Standard" group instead of leaving
      // them without a group.
      this.ChangeVariableGroupReferences(this.dataAccessSystemHelper.NewPdbVariableSystem.Channels, variableGroupName, "Standard");
    }

    internal void ChangeVariableGroupReferences(string oldVariableGroupName, string newVariableGroupName)
    {
      // GlobalFunctions.IsChangeReferenceAllowed decides whether a rename is propagated; the
      // remove methods bypass this check and always rewrite.
      if (GlobalFunctions.IsChangeReferenceAllowed(oldVariableGroupName, newVariableGroupName))
      {
        this.ChangeVariableGroupReferences(this.dataAccessSystemHelper.NewPdbVariableSystem.Channels, oldVariableGroupName, newVariableGroupName);
      }
    }

    internal void RemoveUnitClassReferences(string unitClassName)
    {
      // Unit classes are referenced both by channel variables and by structure members, so both
      // collections must be updated; an empty name clears the reference.
      this.ChangeUnitClassReferences(this.dataAccessSystemHelper.NewPdbVariableSystem.Channels, unitClassName, string.Empty);
      this.ChangeUnitClassReferences(this.dataAccessSystemHelper.NewPdbVariableSystem.StructureDefinitions, unitClassName, string.Empty);
    }

    internal void ChangeUnitClassReferences(string oldUnitClassName, string newUnitClassName)
    {
      if (GlobalFunctions.IsChangeReferenceAllowed(oldUnitClassName, newUnitClassName))
      {
        this.ChangeUnitClassReferences(this.dataAccessSystemHelper.NewPdbVariableSystem.Channels, oldUnitClassName, newUnitClassName);
        this.ChangeUnitClassReferences(this.dataAccessSystemHelper.NewPdbVariableSystem.StructureDefinitions, oldUnitClassName, newUnitClassName);
      }
    }

    internal void RemoveStructureReferences(string structureName)
    {
      // Structure references are cleared in channel variables and in the members of other
      // structures, so nested structure types do not keep pointing at a removed name.
      this.ChangeStructureReferences(this.DataAccessSystemHelper.NewPdbVariableSystem.Channels, structureName, string.Empty);
      this.ChangeStructureReferences(this.DataAccessSystemHelper.NewPdbVariableSystem.StructureDefinitions, structureName, string.Empty);
    }

    internal void ChangeStructureReferences(string oldStructureName, string newStructureName)
    {
      if (GlobalFunctions.IsChangeReferenceAllowed(oldStructureName, newStructureName))
      {
        this.ChangeStructureReferences(this.DataAccessSystemHelper.NewPdbVariableSystem.Channels, oldStructureName, newStructureName);
        this.ChangeStructureReferences(this.DataAccessSystemHelper.NewPdbVariableSystem.StructureDefinitions, oldStructureName, newStructureName);
      }
    }

    /// <summary>
    ///  Gets a value specifying this system.
    /// </summary>
    public override SystemTypes SystemType
    {
      get
      {
        return SystemTypes.Channel;
      }
    }

    /// <summary>
    ///  Creates the internal data structure.
    ///  Supports lazy initialization.
    /// </summary>
    public override void InitializeGroups()
    {
      // Lazy initialization: the helper is initialized at most once, on the first tree or table
      // operation.
      if (this._initialized)
      {
        return;
      }

      this.dataAccessSystemHelper.Initialize();

      this._initialized = true;
    }

    /// <summary>
    ///  Adds a new group at the given node.
    /// </summary>
    /// <param name="parentkey">the key of the target node</param>
    /// <returns>the new node</returns>
    public override Node AddNode(string parentkey)
    {
      // Tree edits need the helper's data structure, so initialization is forced before
      // delegating.
      this.InitializeGroups();

      return this.dataAccessSystemHelper.AddNode(parentkey);
    }

    /// <summary>
    ///  Removes a node from the system.
    /// </summary>
    /// <param name="key">the key of the node</param>
    /// <returns><c>true</c> in case of success; otherwise <c>false</c></returns>
    public override bool RemoveNode(string key)
    {
      this.InitializeGroups();

      return this.dataAccessSystemHelper.RemoveNode(key);
    }

    /// <summary>
    ///  Gives access to all childs of the given node.
    /// </summary>
    /// <param name="node">Node of the system</param>
    /// <returns>A table covering all childs of the given node</returns>
    protected override EditorTable GetElements(Node node)
    {
      // The table getters and setters delegate straight to the helper and do not call
      // InitializeGroups themselves.
      return this.dataAccessSystemHelper.GetItemEditorTableFromProjectFile(node);
    }

    /// <summary>
    ///  Gives access to all parameters of the given node.
    /// </summary>
    /// <param name="node">Node of the system</param>
    /// <returns>A table covering parameters of the given node</returns>
    protected override EditorTable GetParameter(Node node)
    {
      return this.dataAccessSystemHelper.GetParameterEditorTableFromProjectFile(node);
    }

    /// <summary>
    ///  Gives access to all groups of the given node.
    /// </summary>
    /// <param name="node">Node of the system</param>
    /// <returns>A table covering groups of the given node</returns>
    protected override EditorTable GetSubGroups(Node node)
    {
      return this.dataAccessSystemHelper.GetSubGroupEditorTableFromProjectFile(node);
    }

    /// <summary>
    ///  Sets the children of a node in the system.
    /// </summary>
    /// <param name="node">the target edit node</param>
    /// <param name="elements">the table containing the changed children</param>
    protected override void SetElements(Node node, EditorTable elements)
    {
      this.dataAccessSystemHelper.SetItemEditorTableToProjectFile(node, elements);
    }

    /// <summary>
    ///  Sets the parameter of a node in the system.
    /// </summary>
    /// <param name="node">the target edit node</param>
    /// <param name="parameter">the table containing the parameter</param>
    protected override void SetParameter(Node node, EditorTable parameter)
    {
      this.dataAccessSystemHelper.SetParameterEditorTableToProjectFile(node, parameter);
    }

    /// <summary>
    ///  Sets the children of a node in the system.
    /// </summary>
    /// <param name="node">the target edit node</param>
    /// <param name="groups">the table containing the groups</param>
    protected override void SetSubGroups(Node node, EditorTable groups)
    {
      this.dataAccessSystemHelper.SetSubGroupEditorTableToProjectFile(node, groups);
    }

    /// <summary>
    /// Adds any missing built-in system variables to the Standard channel, only for SybeRen and
    /// LibraryModule projects and only while IncludeVariableSystemData is set. The project file is
    /// saved only when the variable count changed, so an up-to-date project is not rewritten on
    /// every load.
    /// </summary>
    private void ProjectFileCreateSystemData()
    {
      // Any other project type, or a missing ProjectInfo, skips creation of system variables
      // entirely.
      if ((this.dbConnect?.ProjectInfo?.ProjectType == MelveLor.PDB.ProjectTypes.SybeRen) ||
          (this.dbConnect?.ProjectInfo?.ProjectType == MelveLor.PDB.ProjectTypes.LibraryModule))
      {
        try
        {
          if (this.dbConnect.IncludeVariableSystemData)
          {
            // Only the first channel of type Standard receives the system variables; a missing
            // system, channel collection or Standard channel yields null and skips creation.
            NewPdbStructure.VariableCollection variables = this.dbConnect.ProjectFile?.GetSystem<NewPdbSystem>()?.
              Channels?.FirstOrDefault(x => x.ChannelType == NewPdbStructure.ChannelType.Standard)?.Variables;
            if (variables != null)
            {
              // The count before creation is the only change signal; if the factory replaced
              // variables without changing the total, no save would happen.
              int count = variables.ElementCount;
              NewPdbStructure.SystemObjectFactory.CreateSystemVariables(this.dbConnect.ProjectFile);
              if (variables.ElementCount != count)
              {
                this.dbConnect.Save();
              }

              // Cleared only when the Standard channel's variable collection was found, so a
              // project without one is checked again on the next construction. If the factory or
              // Save throws, the flag stays set and the error is only logged.
              this.dbConnect.IncludeVariableSystemData = false;
            }
          }
        }
        catch (System.Exception ex)
        {
          // Failures are logged and not rethrown, so constructing the system never fails because
          // of system-variable creation.
          ErrLog.Log(MethodBase.GetCurrentMethod(), "Function 'NewPdb.SystemObjectFactory.CreateSystemVariables' call is failed!", ex);
        }
      }
    }

    /// <summary>
    /// Exact, case-sensitive name match; variables referencing other structures are left unchanged.
    /// A null or empty collection is a no-op.
    /// </summary>
    private void ChangeStructureReferences(NewPdbStructure.ChannelCollection channels, string oldStructureName, string newStructureName)
    {
      if (channels != null && channels.Count > 0)
      {
        foreach (NewPdbStructure.Channel channel in channels)
        {
          channel.Variables.ForEach(variable =>
          {
            if (variable.VariableStructureName == oldStructureName)
            {
              variable.VariableStructureName = newStructureName;
            }
          });
        }
      }
    }

    private void ChangeStructureReferences(NewPdbStructure.StructureCollection structures, string oldStructureName, string newStructureName)
    {
      if (structures != null && structures.Count > 0)
      {
        foreach (NewPdbStructure.Structure structure in structures)
        {
          structure.Members.ForEach(member =>
          {
            if (member.VariableStructureName == oldStructureName)
            {
              member.VariableStructureName = newStructureName;
            }
          });
        }
      }
    }

    private void ChangeUnitClassReferences(NewPdbStructure.ChannelCollection channels, string oldUnitClassName, string newUnitClassName)
    {
      if (channels != null && channels.Count > 0)
      {
        foreach (NewPdbStructure.Channel channel in channels)
        {
          channel.Variables.ForEach(variable =>
          {
            // Display and process unit class names are checked independently, so a variable using
            // the same class for both has both updated.
            if (variable.UnitClassDisplayName == oldUnitClassName)
            {
              variable.UnitClassDisplayName = newUnitClassName;
            }

            if (variable.UnitClassProcessName == oldUnitClassName)
            {
              variable.UnitClassProcessName = newUnitClassName;
            }
          });
        }
      }
    }

    private void ChangeUnitClassReferences(NewPdbStructure.StructureCollection structures, string oldUnitClassName, string newUnitClassName)
    {
      if (structures != null && structures.Count > 0)
      {
        foreach (NewPdbStructure.Structure structure in structures)
        {
          structure.Members.ForEach(member =>
          {
            if (member.UnitClassDisplayName == oldUnitClassName)
            {
              member.UnitClassDisplayName = newUnitClassName;
            }

            if (member.UnitClassProcessName == oldUnitClassName)
            {
              member.UnitClassProcessName = newUnitClassName;
            }
          });
        }
      }
    }

    private void ChangeVariableGroupReferences(NewPdbStructure.ChannelCollection channels, string oldVariableGroupName, string newVariableGroupName)
    {
      if (channels != null && channels.Count > 0)
      {
        foreach (NewPdbStructure.Channel channel in channels)
        {
          channel.Variables.ForEach(variable =>
          {
            // Exact match on the group name; with newVariableGroupName "Standard" this reassigns
            // every variable of a removed group.
            if (variable.GroupName == oldVariableGroupName)
            {
              variable.GroupName = newVariableGroupName;
            }
          });
        }
      }
    }

    #endregion Methods
  }
}
