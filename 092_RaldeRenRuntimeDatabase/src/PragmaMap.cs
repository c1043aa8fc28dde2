using System;
using System.Collections.Generic;

namespace RaldeRen.Runtime.Database
{
#nullable enable
  /// <summary>
  /// The PRAGMA name and value type of each setting.
  /// </summary>
  public class PragmaMap : Dictionary<PropNames, PragmaMap.Item>
  {
    public class Item
    {
      public Item(string pragmaName, Type type)
      {
        PragmaName = pragmaName;
        Type = type;
      }

      public string PragmaName { get; }

      public Type Type { get; }
    }

    public void Add(PropNames propName, string pragmaName, Type type)
    {
      Add(propName, new Item(pragmaName, type));
    }

    /// <summary>
    /// The setting named by its <see cref="PropNames"/> name or its PRAGMA name, in any case; null for another name.
    /// </summary>
    public PropNames? GetPropName(string propertyName)
    {
      if (string.IsNullOrEmpty(propertyName))
      {
        return null;
      }
      foreach (var entry in this)
      {
        if (string.Equals(entry.Key.ToString(), propertyName, StringComparison.OrdinalIgnoreCase)
            || string.Equals(entry.Value.PragmaName, propertyName, StringComparison.OrdinalIgnoreCase))
        {
          return entry.Key;
        }
      }
      return null;
    }

    /// <summary>
    /// Whether the value has the setting's type.
    /// </summary>
    public bool Validate(PropNames propName, object value)
    {
      return TryGetValue(propName, out var item) && item.Type.IsInstanceOfType(value);
    }

    public Item? GetItem(PropNames propName)
    {
      return TryGetValue(propName, out var item) ? item : null;
    }
  }
#nullable restore
}
