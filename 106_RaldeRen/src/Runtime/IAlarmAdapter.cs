/*
 * Asynchronous alarm operations a runtime adapter offers to clients: reading active alarms, alarm
 * definitions, classes and groups; raising, acknowledging and clearing alarms by name, by id or by
 * filter; reporting batches of activated or changed alarms; managing notes in archive files;
 * querying history; and registering a per-client callback for alarm state changes. Every member
 * takes the calling client's information as its first argument.
 */
using System.Threading.Tasks;

using RaldeRen.RuntimeManagement;
using RaldeRen.RemoteService;
using System;
using RaldeRen.Communication.NetCommand;


namespace RaldeRen.Runtime
{
	public interface IAlarmAdapter
	{
        Task<IReadOnlyStream<RemAlarmStateInfo>> GetActiveAlarmsAsync(RemClientInformation clientInfo);

        Task<uint> CreateAlarmAsync(RemClientInformation clientInfo, RemCustomAlarm customAlarm);

        Task<bool> SetAlarmAsync(RemClientInformation clientInfo, string alarmName, DateTime timestamp, RemParameterValue[] parameters);

        Task<bool> SetAlarmByIdAsync(RemClientInformation clientInfo, uint alarmId, DateTime timestamp, RemParameterValue[] parameters);

        /// <summary>
        /// Batch forms: each takes an array of alarm state infos and a skipHistoricalEntries
        /// switch, and returns a result object instead of a bool.
        /// </summary>
        Task<RemActivatedAlarmsResult> SetActivatedAlarmsAsync(RemClientInformation clientInfo, RemAlarmStateInfo[] activatedAlarms, bool skipHistoricalEntries);

        Task<RemChangedAlarmsResult> ChangeActivatedAlarmsAsync(RemClientInformation clientInfo, RemAlarmStateInfo[] alarmChanges, bool skipHistoricalEntries);

        Task<bool> AcknowledgeAlarmAsync(RemClientInformation clientInfo, string alarmName, string alarmText, DateTime timestamp);

        Task<bool> AcknowledgeAlarmByIdAsync(RemClientInformation clientInfo, uint alarmId, string alarmText, DateTime timestamp);

        /// <summary>
        /// Filters are RemClause arrays, the form WhereClauseExtensions.ToRemClause produces from
        /// runtime clauses.
        /// </summary>
        Task<bool> AcknowledgeAlarmsAsync(RemClientInformation clientInfo, DateTime timestamp, RemClause[] filterClauses);

        Task ResetAcknowledgedAlarmsAsync(RemClientInformation clientInfo, RemClause[] filterClauses);

        Task<bool> ClearAlarmAsync(RemClientInformation clientInfo, string alarmName, DateTime timestamp);

        Task<bool> ClearAlarmByIdAsync(RemClientInformation clientInfo, uint alarmId, DateTime timestamp);

        Task<bool> ClearAlarmsAsync(RemClientInformation clientInfo, DateTime dtTimestamp, RemClause[] filterClauses);

        Task<IReadOnlyStream<RemAlarmClass>> GetAlarmClassesAsync(RemClientInformation clientInfo);

        Task<IReadOnlyStream<RemAlarmDef>> GetAlarmDefsAsync(RemClientInformation clientInfo);

        Task<IReadOnlyStream<RemAlarmGroup>> GetAlarmGroupsAsync(RemClientInformation clientInfo);

        Task<RemHistoricalNote[]> GetAlarmFileNotesAsync(RemClientInformation clientInfo, string filename, RemClause[] dataFilter);

        /// <summary>
        /// Notes are addressed by archive file name; adding ties a note to a historical alarm id
        /// and timestamp, while change and remove identify it by nNoteID.
        /// </summary>
        Task<int> AddAlarmNoteAsync(RemClientInformation clientInfo, string strFilename, int nHistoricalAlarmID, DateTimeOffset dtTimestamp, string strNote);

        Task<bool> ChangeAlarmNoteAsync(RemClientInformation clientInfo, string strFilename, int nNoteID, string strNote);

        Task<bool> RemoveAlarmNoteAsync(RemClientInformation clientInfo, string strFilename, int nNoteID);

        /// <summary>
        /// History comes back as a dynamic read-only stream, unlike the plain streams the
        /// definition queries return.
        /// </summary>
        Task<IDynamicReadOnlyStream<RemStoredAlarm>> GetHistoricalAlarmsAsync(RemClientInformation clientInfo, RemClause[] dataFilter);

        /// <summary>
        /// The only synchronous member: registering returns nothing to await, while unregistering
        /// is asynchronous.
        /// </summary>
        void RegisterAlarmsChangeHandler(RemClientInformation clientInfo, Action<RemAlarmStateInfo[]> registeredValuesChanged);

        Task UnregisterAlarmsChangeHandlerAsync(RemClientInformation clientInfo);
    }
}
