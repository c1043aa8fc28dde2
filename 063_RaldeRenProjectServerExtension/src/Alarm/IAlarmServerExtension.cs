using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.ProjectServerExtension.Runtime;

namespace RaldeRen.ProjectServerExtension.Alarm
{
    /// <summary>
    /// The enum describes the result of the <see cref="IAlarmServerExtension.AcknowledgeAlarmsAsync(System.Collections.Generic.IEnumerable{AlarmWithId})"/> service.
    /// </summary>
    public enum ChangedAlarmResult
    {
        /// <summary>
        /// The activation id is invalid
        /// </summary>
        InvalidId,
        /// <summary>
        /// Alarm hasn't state which is valid for ackknowledge or clear
        /// </summary>
        InvalidState,
        /// <summary>
        /// Error not covert by availble enum values
        /// </summary>
        UnknownError,
        /// <summary>
        /// Ok
        /// </summary>
        Succeeded
    }


    /// <summary>
    /// This interface declares all services provided by SybeRen to handle alarms.
    /// This interface will passed to the <see cref="ExtensionManager.ServerExtensionLoadedAsync(IExtensionContext)"/> method as single parameter. 
    /// RaldeRen allows to set/queue alarms from the extensions
    /// </summary>
    /// <remarks>
    /// The server extensions can set and handled alarms by SybeRen.
    /// </remarks>
    public interface IAlarmServerExtension : IExtension
    {
        /// <summary>
        /// Add the the alarm to queue to set the alarm state active.
        /// </summary>
        /// <param name="alarms">The alarms to be set the state active.</param>
        /// <returns>Returns the results for each alarm input. If the alarm <see cref="AlarmWithName.Class"/> doesn't exist then this alarm be skipped because RaldeRen can't say if the alarm is in the right state.</returns>
        Task<AlarmResults> SetAlarmsByNameAsync(IEnumerable<AlarmWithName> alarms);

        /// <summary>
        /// Add the the alarm to queue to set the alarm state active.<para>
        /// Hint: This service will be called before history data is sent for current alarms (see also <see cref="IExtendedAlarmHandling.SetActivatedAlarmsAsync"/>).</para>
        /// </summary>
        /// <param name="alarms">The alarms to be set the state active.</param>
        /// <returns>Returns the results for each alarm input. If the alarm <see cref="AlarmWithId.ClassId"/> doesn't exist then this alarm will be skipped because RaldeRen can't say if the alarm is in the right state.</returns>
        Task<AlarmResults> SetAlarmsAsync(IEnumerable<AlarmWithId> alarms);

        /// <summary>
        /// Add the alarm to a queue to set the state of these alarms to acknowledged. 
        /// </summary>
        /// <param name="alarms">The alarms to be acknowledged.</param>
        /// <returns>Returns the results for each alarm input.</returns>
        Task<AlarmResults> AcknowledgeAlarmsAsync(IEnumerable<AlarmWithId> alarms);

        /// <summary>
        /// Add the alarm to a queue to set the state of these alarms to inactive.
        /// </summary>
        /// <param name="alarms">The alarms to be set inactive.</param>
        /// <returns>Returns the results for each alarm input.</returns>
        Task<AlarmResults> ClearAlarmsAsync(IEnumerable<AlarmWithId> alarms);

    }
}
