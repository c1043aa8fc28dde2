/*
 * Wraps an alarm diagnostics proxy so callers get this namespace's own types. Each query runs
 * through Task.Run, awaits the proxy and, where needed, converts its results with
 * ToDiagnosticAlarm or ToDiagnosticAlarmStatistics. The proxy's statistics notifications are
 * passed on as this class's AlarmStatisticsChanged event, with converted arguments.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace RaldeRen.ServerManager.Controlling
{
    public class RuntimeAlarmDiagnostic
    {
        readonly RuntimeManagement.Diagnostics.IAlarmDiagnosticsAsync alarmDiagnostics;

        public event EventHandler<DiagnosticAlarmStatisticsChangedEventArgs> AlarmStatisticsChanged;

        /// <summary>
        /// The proxy is subscribed to here, so a null proxy fails at construction with a
        /// NullReferenceException.
        /// </summary>
        public RuntimeAlarmDiagnostic(RuntimeManagement.Diagnostics.IAlarmDiagnosticsAsync proxy)
        {
            this.alarmDiagnostics = proxy;

            alarmDiagnostics.AlarmStatisticsChanged += delegate (Object sender, RuntimeManagement.Diagnostics.DiagnosticAlarmStatisticsChangedEventArgs args)
            {
                // This wrapper is the sender of the re-raised event. With no subscribers, the
                // null-conditional call skips both the invoke and the argument conversion.
                AlarmStatisticsChanged?.Invoke(this, args.ToDiagnosticAlarmStatisticsChangedEventArgs());
            };

        }

        public Task<string[]> GetCurrentActiveAlarmClassesAsync()
        {
            // Task.Run unwraps the proxy's task, so the returned task completes with the proxy's
            // array or carries its exception.
            return Task.Run(() =>
            {
                return alarmDiagnostics.GetCurrentActiveAlarmClassesAsync();
            });
        }

        public Task<string[]> GetCurrentActiveAlarmGroupsAsync()
        {
            return Task.Run(() =>
            {
                return alarmDiagnostics.GetCurrentActiveAlarmGroupsAsync();
            });
        }

        public Task<DiagnosticAlarm[]> GetCurrentActiveAlarmsAsync(string groupName)
        {
            return Task.Run(async () =>
            {
                // Each alarm is converted one by one. A null array from the proxy makes Select
                // throw, which faults the task.
                return (await alarmDiagnostics.GetCurrentActiveAlarmsAsync(groupName)).Select(x => x.ToDiagnosticAlarm()).ToArray();
            });
        }

        public Task<DiagnosticAlarmStatistics> GetAlarmStatisticsAsync()
        {
            return Task.Run(async () =>
            {
                return (await alarmDiagnostics.GetAlarmStatisticsAsync()).ToDiagnosticAlarmStatistics();
            });
        }



    }

    public class DiagnosticAlarm
    {
    }

    /// <summary>
    /// Counter snapshot that GetAlarmStatisticsAsync returns and that the change event carries.
    /// </summary>
    public class DiagnosticAlarmStatistics
    {
        public int CurrentAlarms { get; set; }
        public int CurrentActiveAcknowledged { get; set; }
        public int DeactivatedWithoutAcknowledge { get; set; }
        public int ActiveAcknowledged { get; set; }
        public int OverallNewAlarms { get; set; }
    }

    public class DiagnosticAlarmStatisticsChangedEventArgs : EventArgs
    {
        public DiagnosticAlarmStatistics AlarmStatistics { get; set; }

        public DiagnosticAlarmStatisticsChangeCause ChangeCause { get; set; }
    }




}
