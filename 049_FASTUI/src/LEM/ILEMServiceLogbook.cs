using System.Threading.Tasks;

namespace FAST.UI.LEM;

/// <summary>
/// Contract for the logbook state machine driven through controller variables. Each Reset method
/// clears one user-action flag so the next request on that flag can be seen.
/// </summary>
public interface ILEMServiceLogbook
{
    /// <summary>
    ///     Read variable from S3 'lemCheckLogbookVariable' and 'LemCurrentAlarmState'
    ///     and follow the LEM-Logbook-Info-/ -Alarm-State machine to make sure the LEM-Alarm-Handling works.
    /// </summary>
    /// <returns>Task&lt;bool&gt; true, if successful, otherwise false</returns>
    Task<bool> CheckLEMLogbookVariable();

    /// <summary>
    ///     Writes the provided parameters to the S3 variables 'lanrovelLogbookEntry', 'lanrovelLogbookEntryLength'
    ///     and 'lanrovelLogbookState' and updates LEM-Logbook-State-machine.
    /// </summary>
    /// <param name="jsonLogbook">New LEM-Logbook as JSON to be set in S3</param>
    /// <param name="lengthLogbookEntries">Number of new LEM-Logbook-Entries in JSON 'jsonLogbook'</param>
    /// <param name="numberOfLogbookEntries">Number of sum of existing LEM-Logbook-Entries and new LEM-Logbook-Entries</param>
    /// <returns>Task&lt;bool&gt; true, if successful, otherwise false</returns>
    Task<bool> WriteLEMLogbookVariablesAsync(string jsonLogbook, int lengthLogbookEntries, uint numberOfLogbookEntries);

    /// <summary>
    ///     Writes the value false to the S3 variable 'lanrovelLogbookUserActions.bUpdateLogbook'.
    /// </summary>
    /// <returns>Task&lt;bool&gt; true, if successful, otherwise false</returns>
    Task<bool> ResetLEMUpdateLogbookVariableAsync();

    /// <summary>
    ///     Writes the value false to the S3 variable 'lanrovelLogbookUserActions.bDeleteLogbook'.
    /// </summary>
    /// <returns>Task&lt;bool&gt; true, if successful, otherwise false</returns>
    Task<bool> ResetLEMDeleteLogbookVariableAsync();

    /// <summary>
    ///     Writes the value false to the S3 variable 'lanrovelLogbookUserActions.bRequestLogbook'.
    /// </summary>
    /// <returns>Task&lt;bool&gt; true, if successful, otherwise false</returns>
    Task<bool> ResetLEMRequestLogbookFilterVariableAsync();

    /// <summary>
    ///     Writes the value false to the S3 variable 'lanrovelLogbookUserActions.bRequestLogbook'.
    /// </summary>
    /// <returns>Task&lt;bool&gt; true, if successful, otherwise false</returns>
    Task<bool> ResetLEMRequestLogbookTriggerVariableAsync();

    /// <summary>
    ///     Writes the value empty to the S3 variable 'lanrovelLogbookInstanceId'.
    /// </summary>
    /// <returns>Task&lt;bool&gt; true, if successful, otherwise false</returns>
    Task<bool> ResetLMHInstanceIdVariableAsync();
}
