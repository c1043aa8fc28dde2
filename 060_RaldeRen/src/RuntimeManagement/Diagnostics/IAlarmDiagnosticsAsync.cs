/*
 * Task-returning counterpart of IAlarmDiagnostics: each query there has a twin here with an Async
 * suffix and the same parameters, and the result is wrapped in a Task.
 */
using System.Reflection;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.RuntimeManagement.Diagnostics;

public interface IAlarmDiagnosticsAsync
{
    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    Task<string[]> GetCurrentActiveAlarmClassesAsync();

    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    Task<string[]> GetCurrentActiveAlarmGroupsAsync();

    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    Task<DiagnosticAlarms[]> GetCurrentActiveAlarmsAsync(string groupName);

    Task<DiagnosticAlarmStatistics> GetAlarmStatisticsAsync();

    /// <summary>
    /// The event stays a plain event with the same args type as the synchronous interface, because
    /// events are not awaited.
    /// </summary>
    event EventHandler<DiagnosticAlarmStatisticsChangedEventArgs> AlarmStatisticsChanged;
}
