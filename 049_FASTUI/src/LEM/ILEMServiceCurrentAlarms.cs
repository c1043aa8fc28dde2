using System.Collections.Generic;
using System.Threading.Tasks;
using static FAST.UI.LEM.Contracts.LEM;
using FAST.UI.Logbook.Contracts;

namespace FAST.UI.LEM;

/// <summary>
/// Contract for keeping the controller variable 'lemCurrentAlarms' in step with the alarms known to
/// this service. Registering and unregistering the watch are expected to be called as a pair.
/// </summary>
public interface ILEMServiceCurrentAlarms
{
    /// <summary>
    ///     Writes all provided current LEM-alarms  to the S3 variable 'lemCurrentAlarms' to clear them. 
    /// </summary>
    /// <param name="currentAlarms">List of alarms to be set in S3.</param>
    /// <returns>'true', if successful, otherwise 'false'.</returns>
    Task<bool> ClearLEMAllCurrentAlarmsAsync(IEnumerable<LEMComponent> currentAlarms);

    /// <summary>
    ///     Writes all provided current LEM-alarms to the S3 variable 'lemCurrentAlarms', if not same as current alarms in S3 
    ///     Also writes new occurred LEM-alarms to S3 variable 'lanrovelLogbookEntry'."
    /// </summary>
    /// <param name="currentAlarms">List of alarms to be set in S3.</param>
    /// <param name="_lemLogbookEntries">List of LEM-Logbook-Entries from this session.</param>
    /// <returns>'true', if successful, otherwise 'false'.</returns>
    Task<bool> SetLEMCurrentAlarmsAsync(IEnumerable<LEMComponent> currentAlarms, IList<ILogbookEntry> _lemLogbookEntries);

    /// <summary>
    ///     Sets the provided alarms in the S3 variable 'lemCurrentAlarms'.
    /// </summary>
    /// <param name="jsonCurrentAlarms">Current LEM-Alarms as JSON to be set in S3.</param>
    /// <param name="numberOfCurrentAlarms">Number of current alarms provided in 'alarms'.</param>
    /// <returns>'true', if successful, otherwise 'false'.</returns>
    Task<bool> WriteLEMCurrentAlarmsVariableAsync(string jsonCurrentAlarms, int numberOfCurrentAlarms);

    /// <summary>
    ///     Starts the S3 watch on variable 'lemCurrentAlarms'.
    /// </summary>
    /// <returns>Task</returns>
    Task RegisterLEMCurrentAlarmChangedAsync();

    /// <summary>
    ///     Stops the S3 watch on variable 'lemCurrentAlarms'.
    /// </summary>
    /// <returns>Task</returns>
    Task UnregisterLEMCurrentAlarmChangedAsync();
}
