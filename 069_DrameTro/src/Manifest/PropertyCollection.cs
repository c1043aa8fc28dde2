using System.Collections.Generic;

namespace DrameTro.Manifest
{
  /// <summary>
  /// Named string properties of a package manifest or module.
  /// </summary>
  public class PropertyCollection : Dictionary<string, string>
  {
    /// <summary>
    /// Determines whether a property of that name exists.
    /// </summary>
    public bool Contains(string key)
    {
      return ContainsKey(key);
    }
  }
}
