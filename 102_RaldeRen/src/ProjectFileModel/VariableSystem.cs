using System;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.ProjectFileModel
{
  /// <summary>
  /// Encapsulates user variables, channels and structures.
  /// </summary>
  public class VariableSystem : SystemBase
  {
    private ChannelCollection channels;
    private VariableGroupCollection variableGroups;
    private UnitClassCollection unitClasses;
    private MultiplexerCollection multiplexers;
    private StructureCollection structureDefinitions;
    private VariableAdaptorCollection variableAdaptors;
    private VariableValueTrackingCollection trackVariableValues;
    private VariableConfig config;

    /// <summary>
    /// Config starts non-null so callers can read settings before any project data is assigned.
    /// </summary>
    public VariableSystem()
    {
      this.Config = new VariableConfig();
    }

    /// <summary>
    /// Channels configured in the project.
    /// </summary>
    public ChannelCollection Channels
    {
      // Each collection is created on first access with this system as parent, so an untouched
      // branch costs nothing and never returns null.
      get { return this.channels ?? (this.channels = new ChannelCollection(this)); }
    }

    /// <summary>
    /// Variable groups that are created in the RaldeRen system dialog.
    /// </summary>
    public VariableGroupCollection VariableGroups
    {
      get { return this.variableGroups ?? (this.variableGroups = new VariableGroupCollection(this)); }
    }

    /// <summary>
    /// Unit classes configured in the project.
    /// </summary>
    public UnitClassCollection UnitClasses
    {
      get { return this.unitClasses ?? (this.unitClasses = new UnitClassCollection(this)); }
    }

    /// <summary>
    /// Multiplexers for variables configured in the project.
    /// </summary>
    public MultiplexerCollection Multiplexers
    {
      get { return this.multiplexers ?? (this.multiplexers = new MultiplexerCollection(this)); }
    }

    /// <summary>
    /// Structures configured in the project.
    /// </summary>
    public StructureCollection StructureDefinitions
    {
      get { return this.structureDefinitions ?? (this.structureDefinitions = new StructureCollection(this)); }
    }

    /// <summary>
    /// Variable adaptors configured in the project.
    /// </summary>
    public VariableAdaptorCollection VariableAdaptors
    {
      get { return this.variableAdaptors ?? (this.variableAdaptors = new VariableAdaptorCollection(this)); }
    }

    /// <summary>
    /// Variable tracking configurations for variables.
    /// </summary>
    public VariableValueTrackingCollection VariableValueTrackings
    {
      get { return this.trackVariableValues ?? (this.trackVariableValues = new VariableValueTrackingCollection(this)); }
    }

    /// <summary>
    /// Variable settings made in the project. 
    /// </summary>
    public VariableConfig Config
    {
      get
      {
        return this.config;
      }
      // Assigning null is allowed; the null-conditional skips parent wiring, and Config then reads
      // back null.
      set
      {
        this.config = value;
        this.config?.SetParent(this, "Config");
      }
    }

    /// <summary>
    /// Checks whether there exists at least one variable tracking configuration for one variable.
    /// </summary>
    public bool HasTrackingEntries
    {
      // Reads the backing field, not the property, so asking this does not create an empty
      // tracking collection as a side effect.
      get { return this.trackVariableValues != null && this.trackVariableValues.Count > 0; }
    }

    public override bool TryGetHierarchicalItemByLocalizableName(string localizableKey, out IHierarchicalItem hierarchicalItem)
    {
      hierarchicalItem = null;

      var relevantKey = "@ItemSystem";
      if (!localizableKey.StartsWith(relevantKey))
      {
        return false;
      }

      // Group.Item1 is the channel name and Item2 the variable name; a matching prefix with an
      // unknown channel or variable returns false without trying the structure prefix.
      if (localizableKey.TryGetGroupAndName("@ItemSystem.Variables.", out var group))
      {
        if (this.Channels.TryGetValue(group.Item1, out var channelWithName) 
          && channelWithName.Variables.TryGetValue(group.Item2, out var variableWIthName))
        {
          hierarchicalItem = variableWIthName;
          return true;
        }

        return false;
      }

      // Structure keys use the overload taking true, unlike variable keys; Item1 names the
      // structure and Item2 its member.
      if (localizableKey.TryGetGroupAndName("@ItemSystem.Structures.", true, out group))
      {
        if (this.StructureDefinitions.TryGetValue(group.Item1, out var structureWithName)
          && structureWithName.Members.TryGetValue(group.Item2, out var structureMemberWithName))
        {
          hierarchicalItem = structureMemberWithName;
          return true;
        }

        return false;
      }

      return false;
    }
  }
}
