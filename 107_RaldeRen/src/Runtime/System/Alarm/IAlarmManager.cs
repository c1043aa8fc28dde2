/*
 * Contract for the alarm subsystem, which is started and suspended through ISystemManager. It
 * looks up alarm definitions, classes and groups, returns current, active or historical alarms,
 * raises events on activation and change, and acknowledges, clears or sets alarms. Acknowledge and
 * clear each have forms that take a name, a numeric id, a group, a class, or nothing for all
 * alarms. SetAlarmAsync takes only a name. Historical alarms come back as a whole array or as a
 * stream, and both are selected by an array of RemClause.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.Runtime.System.AspNetCore;

namespace RaldeRen.Runtime.System.Alarm
{
  public interface IAlarmManager : ISystemManager
  {
    IEnumerable<string> ClassNames { get; }
    IEnumerable<string> GroupFullNames { get; }
    Task<IReadOnlyCollection<RaldeRen.RemoteService.RemAlarmDef>> GetAlarmDefinitionsAsync();
    Task<IEnumerable<AlarmClass>> GetClassesAsync();
    Task<AlarmGroup[]> GetGroupsAsync();
    Task<AlarmClass> GetClassAsync(string className);
    Task<AlarmGroup> GetGroupAsync(string groupName);
    Task<RemoteService.RemAlarmDef> GetAlarmDefinitionAsync(uint alarmId);
    Task<string> GetLocalizedParam1Async(uint alarmId);

    /// <summary>
    /// With no arguments this applies no filter and uses NewestFaultOnTop ordering.
    /// </summary>
    Task<CurrentAlarms> GetCurrentAlarmsAsync(AlarmFilter filter = null, AlarmSortMode sortMode = AlarmSortMode.NewestFaultOnTop);

    event EventHandler<AlarmActivatedEventArgs> AlarmActivated;
    event EventHandler<AlarmChangedEventArgs> AlarmChanged;
    Task<AlarmItem[]> GetActiveAlarmsAsync();
    Task<HistoricalAlarmItem[]> GetHistoricalAlarmsAsync(RaldeRen.RemoteService.RemClause[] filter);
    Task<Communication.NetCommand.IReadOnlyStream<HistoricalAlarmItem>> GetHistoricalAlarmsStreamAsync(RaldeRen.RemoteService.RemClause[] filter);


    Task<bool> AcknowledgeAlarmAsync(string alarmName);
    Task<bool> AcknowledgeAlarmAsync(uint alarmId);
    Task<bool> AcknowledgeAlarmsAsync();
    Task<bool> AcknowledgeAlarmGroupAsync(string groupName);
    Task<bool> AcknowledgeAlarmClassAsync(string className);

    Task<bool> ClearAlarmAsync(string alarmName);
    Task<bool> ClearAlarmAsync(uint alarmId);
    Task<bool> ClearAlarmsAsync();
    Task<bool> ClearAlarmGroupAsync(string fullGroupName);
    Task<bool> ClearAlarmClassAsync(string className);
    Task<bool> SetAlarmAsync(string alarmName);
  }
}
