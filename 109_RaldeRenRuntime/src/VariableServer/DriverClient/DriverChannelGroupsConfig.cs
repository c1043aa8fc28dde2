/*
 * Describes the named trace flags of one driver channel as a collection keyed by flag name,
 * exposed through IDebugTraceFlagInfoList. DebugTrace registers it as a module after it is wrapped
 * in DebugTraceGroupsConfigList.
 */
using System.Collections.Generic;

using RaldeRen.Diagnostics;

using VR = RaldeRen.Driver;

namespace RaldeRen.Runtime.VariableServer.DriverClient
{
  internal class DriverChannelGroupsConfig : System.Collections.ObjectModel.KeyedCollection<string, DebugTraceFlagInfo>, IDebugTraceFlagInfoList
  {
    /// <summary>
    /// Registers a module under the channel name with no flags.
    /// </summary>
    public static void AddAsInternal(string channelName)
    {
      DebugTrace.AddTraceModule(
        new DebugTraceGroupsConfigList(new DriverChannelGroupsConfig(channelName, null)));
    }

    public DriverChannelGroupsConfig(
      string channelName,
      IEnumerable<VR.Diagnostic.DriverDebugTraceFlagInfo> debugTraceFlagInfoList)
    {
      this.ModuleName = channelName;

      // A null list gives an empty collection, used when no flag definitions are supplied.
      if (debugTraceFlagInfoList == null)
      {
        return;
      }

      foreach (var driverFlag in debugTraceFlagInfoList)
      {
        // KeyedCollection.Add throws on a duplicate Name, so the driver's flag names must be
        // unique.
        this.Add(new DebugTraceFlagInfo()
                   { Name = driverFlag.Name, BitOffset = driverFlag.BitOffset });
      }
    }
    public string ModuleName { get; private set; }

    protected override string GetKeyForItem(DebugTraceFlagInfo item)
    {
      return item.Name;
    }

    /// <summary>
    /// These explicit members delegate to the keyed lookup, and the indexer throws
    /// KeyNotFoundException for an unknown name.
    /// </summary>
    bool IDebugTraceFlagInfoList.Contains(string key)
    {
      return this.Contains(key);
    }

    DebugTraceFlagInfo IDebugTraceFlagInfoList.this[string key]
    {
      get
      {
        return this[key];
      }
    }
  }
}
