using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;

namespace RaldeRen.Runtime.Database
{
#nullable enable
  public class Pragmas : ConcurrentDictionary<PropNames, PropItem>
  {
    private readonly static PragmaMap pragmaMap = new()
    {
      { PropNames.CacheSize,   "cache_size",   typeof(int) },
      { PropNames.JournalMode, "journal_mode", typeof(JournalModes) },
      { PropNames.SyncMode,    "main.synchronous",    typeof(SyncModes) },
      { PropNames.TempStore,   "temp_store",   typeof(TempStores) }
    };

    private static Pragmas? instance = null;

    private Pragmas() : base() { }

    public static Pragmas Instance
    {
      // The first access creates the shared instance, and every later access returns that same
      // object.
      get { return instance ??= new Pragmas(); }
    }

    public bool Add(string propertyName, object value)
    {
      var propName = pragmaMap.GetPropName(propertyName);
      if (!propName.HasValue || !pragmaMap.Validate(propName.Value, value))
      {
        return false;
      }
      // On update the factory builds a fresh item holding the new value, so the last valid Add for
      // a property wins.
      _ = this.AddOrUpdate(propName.Value,
                    new PropItem { PropName = propName.Value, Value = value },
                    (name, item) => new PropItem { PropName = name, Value = value });
      return true;
    }

    public Type? GetValueType(string propertyName)
    {
      var prop = pragmaMap.GetPropName(propertyName);
      if (!prop.HasValue)
      {
        return null;
      }
      return pragmaMap[prop.Value].Type;
    }

    public void ExecPragmaStatements(DbConnection? connection)
    {
      var statements = GetStatements();
      if (statements.Length > 0)
      {
        try
        {
          // A null or unopened connection runs nothing. The empty catch also ends the loop
          // silently at the first failing statement.
          if (connection != null && connection.State == ConnectionState.Open)
          {
            foreach (var statement in statements)
            {
              using var cmd = connection.CreateCommand();
              cmd.CommandText = statement;
              _ = cmd.ExecuteNonQuery();
            }
          }
        }
        catch { }
      }
    }

    private string[] GetStatements()
    {
      var statements = new System.Collections.Generic.List<string>();
      foreach (var value in this.Values)
      {
        var str = FormatStatement(value);
        if (!string.IsNullOrEmpty(str))
        {
          statements.Add(str);
        }
      }
      return statements.ToArray();
    }

    private static string? FormatStatement(PropItem item)
    {
      var mapItem = pragmaMap.GetItem(item.PropName);
      return mapItem is null ? null : $"PRAGMA {mapItem.PragmaName} = {item.Value};";
    }
  }
#nullable restore
}
