/*
 * Synchronous contract for alarm diagnostics. It lists the active alarm classes and groups and
 * returns the active alarms of one named group. It also gives alarm statistics on request and
 * raises an event when they change.
 */
using System.Reflection;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.RuntimeManagement.Diagnostics;

public interface IAlarmDiagnostics
{
    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    string[] GetCurrentActiveAlarmClasses();

    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    string[] GetCurrentActiveAlarmGroups();

    [Obfuscation(ApplyToMembers = false, Feature = "renaming")]
    DiagnosticAlarms[] GetCurrentActiveAlarms(string groupName);

    DiagnosticAlarmStatistics GetAlarmStatistics();

    /// <summary>
    /// Uses the same event args type as IAlarmDiagnosticsAsync.AlarmStatisticsChanged, so one
    /// handler fits both.
    /// </summary>
    event EventHandler<DiagnosticAlarmStatisticsChangedEventArgs> AlarmStatisticsChanged;
}
