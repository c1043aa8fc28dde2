using System;
using System.Threading.Tasks;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.RemoteService;
using System.Collections.Generic;

namespace RaldeRen.Runtime.AlarmServer
{
	/// <summary>
	/// This interface consiste a interface for a alarm server which is directly used by the local
	/// or a remote client.
	/// </summary>
	public interface IAlarmServer : IServerWithStorageHandler
	{
		#region Alarm methods

		/// <summary>
		/// This method returns all active alarms on the server.
		/// </summary>
		/// <returns>A list of active alarms in the server.</returns>
		Task<RemAlarmStateInfo[]> GetActiveAlarmsAsync();

		/// <summary>
		/// This method creates a new custom alarm.
		/// </summary>
		/// <param name="userInfo">The current execution user.</param>
		/// <param name="alarmDefinition">The alarm definition.</param>
		/// <returns>The alarm id of the new alarm.</returns>
		Task<uint> CreateAlarmAsync(ExecutingUserInfo userInfo, RemCustomAlarm alarmDefinition);

		/// <summary>
		/// This method acknowledges an existing alarm on the server.
		/// </summary>
		/// <param name="alarmFullName">The full name of the alarm which should be acknowledged.</param>
		/// <param name="timestamp">The timestamp of the acknowledgement alarm information.</param>
		/// <param name="alarmText">An alarm comment or note.</param>
		/// <param name="userInfo">The current execution user.</param>
		/// <returns>True if the alarm was acknowledged, false otherwise.</returns>
		Task<bool> AcknowledgeAlarmAsync(string alarmFullName, DateTime timestamp, string alarmText, ExecutingUserInfo userInfo);

		/// <summary>
		/// This method acknowledges an existing alarm on the server.
		/// </summary>
		/// <param name="id">The alarm id of the alarm which should be acknowledged.</param>
		/// <param name="timestamp">The timestamp of the acknowledgement alarm information.</param>
		/// <param name="alarmText">An alarm comment or note.</param>
		/// <param name="userInfo">The current execution user.</param>
		/// <returns>True if the alarm was acknowledged, false otherwise.</returns>
		Task<bool> AcknowledgeAlarmAsync(uint id, DateTime timestamp, string alarmText, ExecutingUserInfo userInfo);

		/// <summary>
		/// This method acknowledges all existing alarms on the server if it matches the given filter clauses.
		/// </summary>
		/// <param name="userInfo">The current execution user.</param>
		/// <param name="timestamp">The timestamp of the acknowledgement alarm information.</param>
		/// <param name="filterClauses">The filter clauses to acknowledge the specified alarms.</param>
		/// <returns>True if the alarm was acknowledged, false otherwise.</returns>
		Task<bool> AcknowledgeAlarmsAsync(ExecutingUserInfo userInfo, DateTime timestamp, RemClause[] filterClauses);

		/// <summary>
		/// This method sets an existing alarm on the server.
		/// </summary>
		/// <param name="alarmFullName">The full name of the alarm which should be set.</param>
		/// <param name="timestamp">The timestamp of the new alarm information.</param>
		/// <param name="userInfo">The current execution user.</param>
		/// <param name="parameters">The new parameter values.</param>
		/// <returns>True if the alarm was set, false otherwise.</returns>
		Task<bool> SetAlarmAsync(string alarmFullName, DateTime timestamp, ExecutingUserInfo userInfo, IEnumerable<RemParameterValue> parameters);

		/// <summary>
		/// This method sets an existing alarm on the server.
		/// </summary>
		/// <param name="ID">The ID of the alarm which should be set.</param>
		/// <param name="timestamp">The timestamp of the new alarm information.</param>
		/// <param name="userInfo">The current execution user.</param>
		/// <param name="parameters">The new parameter values.</param>
		/// <returns>True if the alarm was set, false otherwise.</returns>
		Task<bool> SetAlarmAsync(uint ID, DateTime timestamp, ExecutingUserInfo userInfo, IEnumerable<RemParameterValue> parameters);

		/// <summary>
		/// This method deactivates an existing alarm on the server. Alarms with the VariableActivated cannot be
		/// deactivated via this method.
		/// </summary>
		/// <param name="alarmFullName">The full name of the alarm which should be deactivated.</param>
		/// <param name="timestamp">The timestamp of the deactivated alarm information.</param>
		/// <param name="userInfo">The current execution user.</param>
		/// <returns>True if the alarm was deactivated, false otherwise.</returns>
		Task<bool> ClearAlarmAsync(string alarmFullName, DateTime timestamp, ExecutingUserInfo userInfo);

		/// <summary>
		/// This method deactivates an existing alarm on the server. Alarms with the VariableActivated cannot be
		/// deactivated via this method.
		/// </summary>
		/// <param name="Id">The alarm id of the alarm which should be deactivated.</param>
		/// <param name="timestamp">The timestamp of the deactivated alarm information.</param>
		/// <param name="userInfo">The current execution user.</param>
		/// <returns>True if the alarm was deactivated, false otherwise.</returns>
		Task<bool> ClearAlarmAsync(uint Id, DateTime timestamp, ExecutingUserInfo userInfo);

		/// <summary>
		/// This method deactivates all existing alarms on the server. Alarms with the VariableActivated cannot be
		/// deactivated via this method.
		/// </summary>
		/// <param name="userInfo">The current execution user.</param>
		/// <param name="timestamp">The timestamp of the deactivated alarm information.</param>
		/// <param name="filterClauses">The filter clauses to deactivate the specified alarms.</param>
		/// <returns>True if the alarm was deactivated, false otherwise.</returns>
		Task<bool> ClearAlarmsAsync(ExecutingUserInfo userInfo, DateTime timestamp, RemClause[] filterClauses);

		/// <summary>
		/// Resets acknowledged alarm state on the server if it matches the given filter clauses.
		/// </summary>
		/// <param name="userInfo">The current execution user.</param>
		/// <param name="filterClauses">The filter clauses to select the specified alarms.</param>
		Task ResetAcknowledgedAlarmsAsync(ExecutingUserInfo userInfo, RemClause[] filterClauses);

		#endregion

		#region Dictionary methods

		/// <summary>
		/// This method returns the alarm class definitions on the server.
		/// </summary>
		/// <returns>A list of alarm class definitions in the server.</returns>
		RemAlarmClass[] GetAlarmClasses();

		/// <summary>
		/// This method returns the alarm definitions on the server.
		/// </summary>
		/// <returns>A list of alarm definitions in the server.</returns>
		RemAlarmDef[] GetAlarmDefs();

		/// <summary>
		/// This method returns the alarm groups.
		/// </summary>
		/// <returns>A list of alarm groups in the server.</returns>
		RemAlarmGroup[] GetAlarmGroups();

		#endregion

		#region Change handling methods

		/// <summary>
		/// This method updates the result state of an alarm on the server.
		/// </summary>
		/// <param name="activatedAlarms">A list of alarm states of alarms which should be updated.</param>
		/// <param name="userInfo">The current execution user.</param>
		/// <param name="skipHistoricalEntries">For performance reason it is possible to skip historical entries.</param>
		/// <returns>A list of alarm states which could not be updated on the server.</returns>
		Task<RemActivatedAlarmsResult> SetActivatedAlarmsAsync(RemAlarmStateInfo[] activatedAlarms, ExecutingUserInfo userInfo, bool skipHistoricalEntries);

		/// <summary>
		/// This method changes an activated alarm state on the server.
		/// </summary>
		/// <param name="alarmChanges">The alarm changes which should be update on the server.</param>
		/// <param name="userInfo">The current execution user.</param>
		/// <param name="skipHistoricalEntries">For performance reason it is possible to skip historical entries.</param>
		/// <returns>A list of alarms which could not be updated on the server.</returns>
		Task<RemChangedAlarmsResult> ChangeActivatedAlarmsAsync(RemAlarmStateInfo[] alarmChanges, ExecutingUserInfo userInfo, bool skipHistoricalEntries);

		/// <summary>
		/// This method registers a callback function to receive alarm state changed informations on the client side.
		/// </summary>
		/// <param name="clientId">The clients id</param>
		/// <param name="registeredValuesChanged">The callback function for receiving changed values.</param>
		Task RegisterChangeHandlerAsync(string clientId, Action<RemAlarmStateInfo[]> registeredValuesChanged);

		/// <summary>
		/// This method unregisters a callback function to cancel alarm state informations on the client side.
		/// </summary>
		/// <param name="clientId">The clients id</param>
		Task UnregisterChangeHandlerAsync(string clientId);

		#endregion
	}
}
