/*
 * Gives a driver an event log and debug trace sink bound to its channel, writing through
 * DebugTrace under the channel name. Drivers register text templates by key with AddLogText, and
 * Log calls look a key up to choose the registered text. The channel's trace-flag module is
 * registered once, on the first SetDebugTraceGroupsConfig or the first log or trace call, so a
 * driver's flag list takes effect only if it is supplied before any logging.
 */
using System;
using System.Collections.Concurrent;

using RaldeRen.Diagnostics;

using VR = RaldeRen.Driver;

namespace RaldeRen.Runtime.VariableServer.DriverClient
{
  /// <summary>
  /// Diagnostic logging for drivers 
  /// </summary>
  public class DriverEventLog : VR.IApplicationEventLog, VR.Diagnostic.IDriverDebugTrace
  {
    private readonly DataChannelObject driverClient;
    private readonly ConcurrentDictionary<string, string> traceTextCollection;
    private DebugTraceGroupsConfigList debugTraceGroupsConfigList;
    private readonly object configLock = new object();

    internal DriverEventLog(DataChannelObject cli)
    {
      this.driverClient = cli;
      // With a channel, texts are shared through its channel manager's collection. Without one,
      // this instance keeps a private collection.
      this.traceTextCollection = this.driverClient?.ChannelManager.DriverTraceTextCollection ?? new ConcurrentDictionary<string, string>();
    }

    /// <summary>
    /// Get the Name of the Channel
    /// </summary>
    System.String VR.IApplicationEventLog.Channel
    {
      // Empty when no channel object was given, and that empty name is then used as the trace
      // module name.
      get { return this.ChannelName; }
    }

    /// <summary>
    /// Get the name of the driver the remote server is calling.
    /// </summary>
    System.String VR.IApplicationEventLog.Driver
    {
      get
      {
        if (this.driverClient != null)
        {
          return this.driverClient.DriverName;
        }

        return String.Empty;
      }
    }

    /// <summary> 
    /// Gets the local machine code characters 
    /// </summary> 
    System.Int32 VR.IApplicationEventLog.SystemLCID
    {
      get
      {
        return 1033;
      }
    }

    internal string ChannelName
    {
      get
      {
        if (this.driverClient != null)
        {
          return this.driverClient.Name;
        }

        return String.Empty;
      }
    }

    /// <summary>
    /// The first call wins. Later calls, even with a non-null list, return without changes. A null
    /// list registers a module without flags.
    /// </summary>
    public void SetDebugTraceGroupsConfig(System.Collections.Generic.IEnumerable<VR.Diagnostic.DriverDebugTraceFlagInfo> debugTraceFlagInfoList)
    {
      lock (this.configLock)
      {
        if (this.debugTraceGroupsConfigList != null)
        {
          return;
        }

        this.debugTraceGroupsConfigList = new DebugTraceGroupsConfigList(new DriverChannelGroupsConfig(this.ChannelName, debugTraceFlagInfoList));
        DebugTrace.AddTraceModule(this.debugTraceGroupsConfigList);
      }
    }

    void VR.IApplicationEventLog.AddLogText(string strTextIndex, string strLogText)
    {
      // TryAdd keeps the first text for a key, and a repeated key only produces a verbose trace
      // line.
      if (this.traceTextCollection.TryAdd(strTextIndex, strLogText))
      {
        RaldeRen.Runtime.Internals.RuntimeServerAsync<RaldeRen.ProjectFileModel.VariableSystem, VariableServerTraceGroups>.TraceSource.TraceVerbose(VariableServerTraceGroups.InitDriver, "{2} - AddLogText key:{0}, text:{1}", strTextIndex, strLogText, this.ChannelName);
      }
      else
      {
        RaldeRen.Runtime.Internals.RuntimeServerAsync<RaldeRen.ProjectFileModel.VariableSystem, VariableServerTraceGroups>.TraceSource.TraceVerbose(VariableServerTraceGroups.InitDriver, "{1} - Text exists key:{0}", strTextIndex, this.ChannelName);
      }
    }

    void VR.IApplicationEventLog.Log(VR.EventCategory category, System.String logText, System.Object param1, System.Object param2, System.Object param3)
    {
      // These overloads pack their parameters into an array. Only the parameterless overload
      // passes null, which selects the unformatted branch of UsingLogText.
      this.UsingLogText(category, logText, new[] { param1, param2, param3 });
    }

    void VR.IApplicationEventLog.Log(VR.EventCategory category, System.String logText, System.Object param1, System.Object param2)
    {
      this.UsingLogText(category, logText, new[] { param1, param2 });
    }

    void VR.IApplicationEventLog.Log(VR.EventCategory category, System.String logText, System.Object param1)
    {
      this.UsingLogText(category, logText, new[] { param1 });
    }

    void VR.IApplicationEventLog.Log(VR.EventCategory category, System.String logText)
    {
      this.UsingLogText(category, logText, null);
    }

    bool VR.Diagnostic.IDriverDebugTrace.CheckToLog(VR.EventCategory category)
    {
      // The category is not consulted. The check is always at Info level for the channel.
      this.EnsureDebugTraceGroupsConfigIsSet();
      return DebugTrace.CheckToTrace(DebugTraceLevel.Info, this.ChannelName);
    }

    bool VR.Diagnostic.IDriverDebugTrace.CheckToTrace(System.Enum traceGroup)
    {
      this.EnsureDebugTraceGroupsConfigIsSet();
      return DebugTrace.CheckToTrace(DebugTraceLevel.Info, this.ChannelName, traceGroup);
    }

    IDisposable VR.Diagnostic.IDriverDebugTrace.GetDurationTracker(System.Enum traceGroup, string logText)
    {
      // The tracker calls do not register the flag module, unlike the log and trace calls.
      return DebugTrace.GetDurationTracker(this.ChannelName, traceGroup, logText);
    }

    IDisposable VR.Diagnostic.IDriverDebugTrace.GetTracker(System.Enum traceGroup, string logText)
    {
      return DebugTrace.GetTracker(this.ChannelName, traceGroup, logText);
    }

    void VR.Diagnostic.IDriverDebugTrace.Trace(System.Enum traceGroup, string logText, object[] parameters)
    {
      this.EnsureDebugTraceGroupsConfigIsSet();
      DebugTrace.WriteLine(DebugTraceLevel.Info, this.ChannelName, traceGroup, logText, parameters);
    }

    void VR.Diagnostic.IDriverDebugTrace.Trace(System.Enum traceGroup, string logText, object param1)
    {
      this.EnsureDebugTraceGroupsConfigIsSet();
      DebugTrace.WriteLine(DebugTraceLevel.Info, this.ChannelName, traceGroup, logText, param1);
    }

    void VR.Diagnostic.IDriverDebugTrace.Trace(System.Enum traceGroup, string logText)
    {
      this.EnsureDebugTraceGroupsConfigIsSet();
      DebugTrace.WriteLine(DebugTraceLevel.Info, this.ChannelName, traceGroup, logText);
    }

    private void EnsureDebugTraceGroupsConfigIsSet()
    {
      // Passing null registers the flag-free module only when nothing was registered yet.
      this.SetDebugTraceGroupsConfig(null);
    }

    private void UsingLogText(VR.EventCategory category, System.String logText, System.Object[] textParameters)
    {
      this.EnsureDebugTraceGroupsConfigIsSet();

      // logText is treated as a key first. For example, after AddLogText("E1", "Value {0}"),
      // Log(cat, "E1", 42) passes "Value {0}" with the parameter 42.
      if (this.traceTextCollection.TryGetValue(logText, out var traceText))
      {
        if (textParameters != null)
        {
          DebugTrace.WriteLine(category.ToTraceLevel(), this.ChannelName, traceText, textParameters);
        }
        else
        {
          DebugTrace.WriteLine(category.ToTraceLevel(), this.ChannelName, traceText);
        }
      }
      else
      {
        // An unregistered key is written as-is and any parameters are dropped.
        DebugTrace.WriteLine(category.ToTraceLevel(), this.ChannelName, logText);
      }
    }
  }

  internal static class EventCategoryExtensions
  {
    public static DebugTraceLevel ToTraceLevel(this VR.EventCategory eventCategory)
    {
      switch (eventCategory)
      {
        case VR.EventCategory.Fatal:
        // 078's EventCategory has no Major and Normal members (they mapped to Verbose as well).
          return DebugTraceLevel.Verbose;
        case VR.EventCategory.Error:
          return DebugTraceLevel.Warning;
        case VR.EventCategory.Warning:
          return DebugTraceLevel.Error;
        default:
          // Categories not listed here map to Off.
          return DebugTraceLevel.Off;
      }
    }
  }
}
