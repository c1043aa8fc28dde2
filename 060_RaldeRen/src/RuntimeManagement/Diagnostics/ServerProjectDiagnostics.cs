using System;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
   /// <summary>
   /// Provides access to domain independent diagnostic information of a <c>ServerProject</c>.
   /// </summary>
   public class ServerProjectDiagnosticsProxy : AsyncNetCommandServiceClient<ServerProjectDiagnosticsNetCommandSerializer, IServerProjectDiagnostics, ServerProjectDiagnosticsCommand>, IServerProjectDiagnostics, IVariablesDiagnostics, IDataAccessDiagnostics, IAlarmDiagnostics, IDeviceDriverDiagnostics
   {
      /// <summary>
      /// The constructor.
      /// </summary>
      /// <param name="runtimeId">The runtime id.</param>
      public ServerProjectDiagnosticsProxy(Guid runtimeId)
      {
         // The id selects the remote runtime. GetChannelUri uses it, so it has to be set before
         // the first command.
         RuntimeId = runtimeId;
      }

      /// <summary>
      /// Gets the runtime id.
      /// </summary>
      /// <value>The runtime id.</value>
      public Guid RuntimeId { get; private set; }

      /// <summary>
      /// Contains the URI of the communication channel.
      /// </summary>
      protected override Uri GetChannelUri()
      {
         // Each runtime id gives its own service endpoint for IServerProjectDiagnostics.
         return ServiceUri.Create<IServerProjectDiagnostics>(RuntimeId);
      }

      /// <summary>
      /// Occurs when [alarm statistics changed].
      /// </summary>
      public event EventHandler<DiagnosticAlarmStatisticsChangedEventArgs> AlarmStatisticsChanged
      {
         // Subscriptions go through the base client under the command key rather than a local
         // delegate field. The add and remove keys must match, or the handler is never detached.
         add { AddEventHandler<DiagnosticAlarmStatisticsChangedEventArgs>(ServerProjectDiagnosticsCommand.AlarmStatisticsChanged, value); }
         remove { RemoveEventHandler<DiagnosticAlarmStatisticsChangedEventArgs>(ServerProjectDiagnosticsCommand.AlarmStatisticsChanged, value); }
      }

      /// <summary>
      /// Occurs when the <see cref="DiagnosticGroupInfo"/> of a variable has changed, e. g. by <see cref="ForceActiveState(string,bool)"/>.
      /// </summary>
      public event EventHandler<DiagnosticGroupInfoChangedEventArgs> GroupInfoChanged
      {
         // Add and remove use the same command key, so a handler is detached from the subscription
         // it was attached to.
         add { AddEventHandler<DiagnosticGroupInfoChangedEventArgs>(ServerProjectDiagnosticsCommand.GroupInfoChanged, value); }
         remove { RemoveEventHandler<DiagnosticGroupInfoChangedEventArgs>(ServerProjectDiagnosticsCommand.GroupInfoChanged, value); }
      }

      /// <summary>
      /// Occurs when a variable, specifed by <see cref="AddValueChangeListener(String)"/>, has changed.
      /// </summary>
      public event EventHandler<DiagnosticValueChangedEventArgs> VariableValueChanged
      {
         // This fires only for variables registered with AddValueChangeListener.
         add { AddEventHandler<DiagnosticValueChangedEventArgs>(ServerProjectDiagnosticsCommand.VariableValueChanged, value); }
         remove { RemoveEventHandler<DiagnosticValueChangedEventArgs>(ServerProjectDiagnosticsCommand.VariableValueChanged, value); }
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.AddDriverItemStateChangedCallback(string,Action{DriverItemStateChangeSource})"/>
      /// </summary>
      public DiagnosticChannelSuccess AddDriverItemStateChangedCallback(string channelName, Action<DriverItemStateChangeSource> callbackAction)
      {
         // The callback is passed through the callback overload of the send method, so the base
         // client can route later notifications to it.
         return SendCommandWithCallback(ServerProjectDiagnosticsCommand.AddDriverItemStateChangedCallback, callbackAction, channelName)
             .GetReturnValue<DiagnosticChannelSuccess>();
      }
      /// <summary>
      /// Provides the safe implementation to <see cref="IServerProjectDiagnostics.AddDriverItemStateChangedCallback(string,Action)"/>
      /// </summary>
      public DiagnosticChannelSuccess AddDriverItemStateChangedCallback(string channelName, Action callbackAction)
      {
         // This overload wraps the parameterless action and registers it through the callback
         // overload above, so the base client can route later notifications to it.
         return AddDriverItemStateChangedCallback(channelName, source => callbackAction());
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.AddDriverResultsInfoChangedCallback"/>
      /// </summary>
      public DiagnosticChannelSuccess AddDriverResultsInfoChangedCallback(string channelName, Action<DriverGetResultsInfoChanged> callbackAction)
      {
         return SendCommandWithCallback(ServerProjectDiagnosticsCommand.AddDriverResultsInfoChangedCallback, callbackAction, channelName)
             .GetReturnValue<DiagnosticChannelSuccess>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.AddGroupInfoChangeListener(string)"/>
      /// </summary>
      public DiagnosticValueSuccess AddGroupInfoChangeListener(string groupName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.AddGroupInfoChangeListener, groupName)
             .GetReturnValue<DiagnosticValueSuccess>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.AddValueChangeListener(String)"/>
      /// </summary>
      public DiagnosticValueSuccess AddValueChangeListener(string variableName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.AddValueChangeListener, variableName)
             .GetReturnValue<DiagnosticValueSuccess>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.ForceActiveState(string,bool)"/>
      /// </summary>
      public DiagnosticValueSuccess ForceActiveState(string variableName, bool activate)
      {
         // The forced state stays until RemoveForceState is called for the same variable.
         return SendCommand(ServerProjectDiagnosticsCommand.ForceActiveState, variableName, activate)
             .GetReturnValue<DiagnosticValueSuccess>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetActiveVariableNames"/>
      /// </summary>
      public string[] GetActiveVariableNames(string channelName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetActiveVariableNames, channelName)
             .GetReturnValue<string[]>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetAlarmStatistics"/>
      /// </summary>
      public DiagnosticAlarmStatistics GetAlarmStatistics()
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetAlarmStatistics)
            .GetReturnValue<DiagnosticAlarmStatistics>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetCacheValue"/>
      /// </summary>
      public DiagnosticReadableValue GetCacheValue(string variableName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetCacheValue, variableName)
             .GetReturnValue<DiagnosticReadableValue>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetChannel"/>
      /// </summary>
      public DiagnosticChannelDefinition GetChannel(string channelName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetChannel, channelName)
             .GetReturnValue<DiagnosticChannelDefinition>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetChannelNames"/>
      /// </summary>
      public string[] GetChannelNames()
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetChannelNames)
             .GetReturnValue<string[]>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetCurrentActiveAlarmClasses"/>
      /// </summary>
      public string[] GetCurrentActiveAlarmClasses()
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetCurrentActiveAlarmClasses)
             .GetReturnValue<string[]>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetCurrentActiveAlarmGroups"/>
      /// </summary>
      public string[] GetCurrentActiveAlarmGroups()
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetCurrentActiveAlarmGroups)
             .GetReturnValue<string[]>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetCurrentActiveAlarms"/>
      /// </summary>
      public DiagnosticAlarms[] GetCurrentActiveAlarms(string groupName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetCurrentActiveAlarms, groupName)
             .GetReturnValue<DiagnosticAlarms[]>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetDriverAccessInfo"/>
      /// </summary>
      public DriverDiagnosticAccessInfo GetDriverAccessInfo(string channelName, Int32 serverHandle)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetDriverAccessInfo, channelName, serverHandle)
             .GetReturnValue<DriverDiagnosticAccessInfo>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetDriverAllItems"/>
      /// </summary>
      public DriverHierarchicalItemInfo[] GetDriverAllItems(string channelName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetDriverAllItems, channelName)
             .GetReturnValue<DriverHierarchicalItemInfo[]>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetDriverCommunicationElementItems"/>
      /// </summary>
      public DriverHierarchicalItemInfo[] GetDriverCommunicationElementItems(string channelName, string selectedCommunicationElement)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetDriverCommunicationElementItems, channelName, selectedCommunicationElement)
             .GetReturnValue<DriverHierarchicalItemInfo[]>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetDriverGroupInfo"/>
      /// </summary>
      public DriverDiagnosticGroupInfo GetDriverGroupInfo(string channelName, string groupName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetDriverGroupInfo, channelName, groupName)
             .GetReturnValue<DriverDiagnosticGroupInfo>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetDriverGroupItems"/>
      /// </summary>
      public DriverHierarchicalItemInfo[] GetDriverGroupItems(string channelName, string groupName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetDriverGroupItems, channelName, groupName)
             .GetReturnValue<DriverHierarchicalItemInfo[]>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetDriverGroupNames"/>
      /// </summary>
      public string[] GetDriverGroupNames(string channelName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetDriverGroupNames, channelName)
             .GetReturnValue<string[]>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetDriverInfo"/>
      /// </summary>
      public DiagnosticDriverInfo GetDriverInfo(String channelName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetDriverInfo, channelName)
             .GetReturnValue<DiagnosticDriverInfo>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetDriverReadDataInfos"/>
      /// </summary>
      public DriverReadDataItemInfo[] GetDriverReadDataInfos(string channelName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetDriverReadDataInfos, channelName)
             .GetReturnValue<DriverReadDataItemInfo[]>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetGroup"/>
      /// </summary>
      public DiagnosticGroupInfo GetGroup(string groupName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetGroup, groupName)
             .GetReturnValue<DiagnosticGroupInfo>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetGroupNames"/>
      /// </summary>
      public string[] GetGroupNames()
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetGroupNames)
             .GetReturnValue<string[]>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetInterfaceNames"/>
      /// </summary>
      public string[] GetInterfaceNames()
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetInterfaceNames)
             .GetReturnValue<string[]>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetServerModuleInfo"/>
      /// </summary>
      public DiagnosticServerModuleInfo GetServerModuleInfo(string serverModuleName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetServerModuleInfo, serverModuleName)
             .GetReturnValue<DiagnosticServerModuleInfo>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetServerModuleNames"/>
      /// </summary>
      public string[] GetServerModuleNames()
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetServerModuleNames)
             .GetReturnValue<string[]>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetStructure"/>
      /// </summary>
      public DiagnosticStructureDefinition GetStructure(string structureName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetStructure, structureName)
             .GetReturnValue<DiagnosticStructureDefinition>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetStructureNames"/>
      /// </summary>
      public string[] GetStructureNames()
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetStructureNames)
             .GetReturnValue<string[]>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetVariable"/>
      /// </summary>
      public DiagnosticVariableDefinition GetVariable(string variableName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetVariable, variableName)
             .GetReturnValue<DiagnosticVariableDefinition>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.GetVariableNames"/>
      /// </summary>
      public string[] GetVariableNames(DiagnosticVariablesFilter filter)
      {
         // The filter is sent whole, so its type has to be registered with the serializer below.
         return SendCommand(ServerProjectDiagnosticsCommand.GetVariableNames, filter)
             .GetReturnValue<string[]>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.LogDriverDiagnosticSnapshot"/>
      /// </summary>
      public void LogDriverDiagnosticSnapshot(string channelName, DriverDiagnosticView diagnosticView, int[] readItems, string groupName)
      {
         // No result is read, so a failure on the remote side is not reported back through this
         // method.
         SendCommand(ServerProjectDiagnosticsCommand.LogDriverDiagnosticSnapshot, channelName, diagnosticView, readItems, groupName);
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.RemoveDriverItemStateChangedCallback"/>
      /// </summary>
      public DiagnosticChannelSuccess RemoveDriverItemStateChangedCallback(string channelName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.RemoveDriverItemStateChangedCallback, channelName)
             .GetReturnValue<DiagnosticChannelSuccess>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.RemoveDriverResultsInfoChangedCallback"/>
      /// </summary>
      public DiagnosticChannelSuccess RemoveDriverResultsInfoChangedCallback(string channelName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.RemoveDriverResultsInfoChangedCallback, channelName)
             .GetReturnValue<DiagnosticChannelSuccess>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.RemoveForceState"/>
      /// </summary>
      public DiagnosticValueSuccess RemoveForceState(string variableName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.RemoveForceState, variableName)
             .GetReturnValue<DiagnosticValueSuccess>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.RemoveGroupInfoChangeListener(string)"/>
      /// </summary>
      public DiagnosticValueSuccess RemoveGroupInfoChangeListener(string groupName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.RemoveGroupInfoChangeListener, groupName)
             .GetReturnValue<DiagnosticValueSuccess>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.RemoveValueChangeListener(String)"/>
      /// </summary>
      public DiagnosticValueSuccess RemoveValueChangeListener(string variableName)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.RemoveValueChangeListener, variableName)
             .GetReturnValue<DiagnosticValueSuccess>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IServerProjectDiagnostics.SetCacheValue"/>
      /// </summary>
      public DiagnosticValueSuccess SetCacheValue(DiagnosticWritableValue variableValue)
      {
         return SendCommand(ServerProjectDiagnosticsCommand.SetCacheValue, variableValue)
             .GetReturnValue<DiagnosticValueSuccess>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IVariablesDiagnostics.GetVariableTrackingConfigurations"/>
      /// </summary>
      /// <returns>An array of the configuration of each Variable</returns>
      public VariableTrackingConfiguration[] GetVariableTrackingConfigurations()
      {
         return SendCommand(ServerProjectDiagnosticsCommand.GetVariableTrackingConfigurations)
             .GetReturnValue<VariableTrackingConfiguration[]>();
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IVariablesDiagnostics.AddVariableTrackingConfigurations(VariableTrackingConfiguration[])"/>
      /// </summary>
      /// <param name="trackingConfiguration">The configuration of the variable to track or don't track</param>
      public void AddVariableTrackingConfigurations(VariableTrackingConfiguration[] trackingConfiguration)
      {
         // The cast to object makes the array one argument. Without it the array would bind to a
         // params object[] and its elements would be sent as separate arguments.
         SendCommand(ServerProjectDiagnosticsCommand.AddVariableTrackingConfigurations, (object)trackingConfiguration);
      }

      /// <summary>
      /// Provides the default implementation to <see cref="IVariablesDiagnostics.RemoveVariableTrackingConfigurations(string[])"/>
      /// </summary>
      /// <param name="variableFullNames">The variable names to remove from the tracking configuration</param>
      public void RemoveVariableTrackingConfigurations(string[] variableFullNames)
      {
         // Wrapping the array in an object[] sends it as a single argument, for the same reason as
         // the cast above.
         SendCommand(ServerProjectDiagnosticsCommand.RemoveVariableTrackingConfigurations, new object[] { variableFullNames });
      }
   }

   /// <summary>
   /// Registers every type sent across the channel. A new argument or return type must be added
   /// here or it cannot be serialized.
   /// </summary>
   public class ServerProjectDiagnosticsNetCommandSerializer : AsyncNetCommandSerializer
   {
      protected override void OnAddInterfaceTypes(NetCommandSerializer.KnownTypeCache typeCache)
      {
         typeCache.AddType<DiagnosticValueChangedEventArgs>();
         typeCache.AddType<DiagnosticReadableValue>();
         typeCache.AddType<DiagnosticGroupInfoChangedEventArgs>();
         typeCache.AddType<DiagnosticGroupInfo>();
         typeCache.AddType<DiagnosticAlarmStatisticsChangedEventArgs>();
         typeCache.AddType<DiagnosticAlarmStatistics>();
         typeCache.AddType<DiagnosticAlarmStatisticsChangeCause>();
         typeCache.AddType<DiagnosticServerModuleInfo>();
         typeCache.AddType<DiagnosticVariablesFilter>();
         typeCache.AddType<DiagnosticVariableDefinition>();
         typeCache.AddType<DiagnosticAccessRights>();
         typeCache.AddType<DiagnosticChannelDefinition>();
         typeCache.AddType<DiagnosticDriverInfo>();
         typeCache.AddType<DiagnosticStructureDefinition>();
         typeCache.AddType<DiagnosticValueSuccess>();
         typeCache.AddType<DiagnosticWritableValue>();
         typeCache.AddType<DiagnosticAlarms>();
         typeCache.AddType<DiagnosticChannelSuccess>();
         typeCache.AddType<DriverDiagnosticAccessInfo>();
         typeCache.AddType<DriverHierarchicalItemInfo>();
         typeCache.AddType<DriverDiagnosticGroupInfo>();
         typeCache.AddType<DriverReadDataItemInfo>();
         typeCache.AddType<DriverDiagnosticView>();
         // Enum types such as TypeCode are registered as well, because they travel inside variable
         // definitions and filters.
         typeCache.AddType<TypeCode>();
         typeCache.AddType<VariableTrackingConfiguration>();
         typeCache.AddType<TrackingConfigurations>();
         typeCache.AddType<DiagnosticArrayInfo>();
         typeCache.AddType<DiagnosticArrayDimension>();
         typeCache.AddType<DiagnosticValuesChangedEventArgs>();
         typeCache.AddType<DiagnosticValueChange>();
      }
   }
}
