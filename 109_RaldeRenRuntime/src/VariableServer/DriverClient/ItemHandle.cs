using VD = RaldeRen.Driver;

namespace RaldeRen.Runtime.VariableServer.DriverClient
{
  /// <summary>
  /// Locates a value within an item; Item and Member start at 0 and ArrayIndexes stays null until
  /// set.
  /// </summary>
  internal class ItemHandle : VD.IItemHandle
  {
    internal ItemHandle()
    {
      this.Member = 0;
      this.Item = 0;
    }

    public System.Int32[] ArrayIndexes { get; set; }

    /// <summary>
    /// Gets or sets the arrayindex for an array items of a structure
    /// </summary>
    public System.Int32 Item { get; set; }

    /// <summary>
    /// Gets or sets the index in the members for a structured item
    /// </summary>
    public System.Int32 Member { get; set; }
  }
}
