using System.Threading.Tasks;
using RaldeRen.ProjectServerExtension.Alarm;

namespace RaldeRen.ProjectServerExtension.Runtime
{
    /// <summary>
    /// This interface will passed to the <see cref="ExtensionManager.ServerExtensionLoadedAsync(IExtensionContext)"/> method as single parameter. 
    /// RaldeRen allows to set/queue alarms from the extensions and to get notified about the alarm which changed its activation state in RaldeRen. 
    /// </summary>
    public interface IExtendedAlarmHandling
    {
        /// <summary>
        /// This service will be called on startup in RaldeRen. 
        /// It provides all alarms which are already active in RaldeRen before the server extension engine was started.
        /// </summary>
        /// <param name="activeAlarms">this array of alarms are still be active (e.g. after restart of the server extension engine)</param>
        /// <param name="skipHistoricalEntries">this alarms could be skipped (for example rising egde of already active alarms)</param>
        /// <returns>if an alarm has extended data then RaldeRen has to apply the FO (Object) to all parameters (see <seealso cref="AlarmStateParameterInfo.ExtendedDataCreated"/>) </returns>
        /// <remarks>This method will be called for all extensions.</remarks>
        Task<ActivatedAlarmsResult> SetActivatedAlarmsAsync(ActiveAlarm[] activeAlarms, bool skipHistoricalEntries);

        /// <summary>
        /// This service provides all alarms which changed there activation state.
        /// </summary>
        /// <param name="alarmChanges">Array with alarm changes</param>
        /// <param name="skipHistoricalEntries">this alarms could be skipped(for example neg edge of already inactive alarms)</param>
        /// <returns>returns options in each <see cref="AlarmStateInfo"></see></returns>
        /// <remarks>This method will be called for all extensions.</remarks>
        Task<ChangedAlarmsResult> ChangeActivatedAlarmsAsync(AlarmStateInfo[] alarmChanges, bool skipHistoricalEntries);

    }
}
