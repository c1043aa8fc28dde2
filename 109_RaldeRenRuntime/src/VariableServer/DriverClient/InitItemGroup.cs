using VD = RaldeRen.Driver;

namespace RaldeRen.Runtime.VariableServer.DriverClient
{
  /// <summary> 
  /// Represents an item value. 
  /// </summary> 
  public class InitItemGroup : VD.IItemGroup
  {
    /// <summary>
    /// Defaults: empty name, no items, inactive, update rate 1000.
    /// </summary>
    public InitItemGroup()
    {
      this.Name = string.Empty;
      // Items stays null until the caller assigns the group members.
      this.Items = null;
      this.UpdateRate = 1000;
      this.Active = false;
    }

    /// <summary> 
    /// Gets or sets a value indicating whether the item will be Activated. 
    /// </summary> 
    public System.Boolean Active
    {
      get;
      set;
    }

    /// <summary> 
    /// Gets or sets the items of the group 
    /// </summary> 
    public RaldeRen.Driver.IInitItem[] Items
    {
      get;
      set;
    }

    /// <summary>
    /// Name of the group 
    /// </summary>
    public System.String Name
    {
      get;
      set;
    }

    /// <summary>
    /// Updaterate of the group 
    /// </summary>
    public System.Int32 UpdateRate
    {
      get;
      set;
    }
  }
}
