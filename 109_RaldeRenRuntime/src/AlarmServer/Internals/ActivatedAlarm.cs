/*
 * ActivatedAlarm tracks one alarm occurrence as ActiveStates flag bits and moves it through
 * activation, deactivation, acknowledgement and clearing. Every change is mirrored to an optional
 * PLC state variable, to the alarm server through SendActivatedAlarmChange, to storage handlers
 * and, for activate, deactivate and acknowledge, to the logging service. The state-changing
 * methods take stateChangeAsyncLock, update bits and timestamps, take a StorableAlarmState
 * snapshot and notify the server inside the lock. After releasing it they write the state variable
 * through RefreshStateAsync and pass the snapshot to SaveAlarmAsync. The set and activate methods
 * call StartAsync on first use to connect the state and acknowledge variables.
 * RemoveIfClearedAsync ends the lifecycle once toClear has been set, releasing connections and
 * removing the alarm from the server's ActivatedAlarms.
 */
namespace RaldeRen.Runtime.AlarmServer.Internals
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;

	using RaldeRen.Async;
	using RaldeRen.Diagnostics;
	using RaldeRen.ProjectFileModel;
	using RaldeRen.ProjectFileModel.Internals;
	using RaldeRen.RemoteService;
	using RaldeRen.Runtime.Filter;
	using RaldeRen.Runtime.Internals;
	using RaldeRen.Runtime.Internals.Extensions;
	using RaldeRen.Runtime.LanguageServer;
	using RaldeRen.Runtime.Parameter;
	using RaldeRen.Runtime.StorageHandler;
	using RaldeRen.Runtime.VariableServer;
	using RaldeRen.SystemLogging;

	/// <summary>
	/// IsBitAlarm, OnGetStorableAlarmState and OnEventValueChanged are virtual, so derived alarm
	/// kinds can change how a snapshot is built and how event values drive activation.
	/// </summary>
	class ActivatedAlarm
	{
		/// <summary>
		/// Serializes all state transitions. An async lock is needed because the transitions await
		/// StartAsync, parameter conversion, localization and SendActivatedAlarmChange while
		/// holding it, and a C# lock statement cannot contain an await.
		/// </summary>
		private readonly AsyncLock stateChangeAsyncLock = new AsyncLock();

		/// <summary>
		/// Guards only the alarm field. It is taken synchronously in GetAlarmInstance, Attach and
		/// RemoveIfClearedAsync and is never held across an await.
		/// </summary>
		private readonly object alarmLock = new object();

		/// <summary>
		/// Built lazily on the first snapshot taken without an attached instance, then reused so
		/// every stored state of a custom alarm shares one definition object.
		/// </summary>
		private StorableBitAlarmDefinition storableCustomAlarmDefinition;
		/// <summary>
		/// Set to true by SetInitialState, SetStateAsync and ActivateAsync right after their first
		/// StartAsync call, always while stateChangeAsyncLock is held, so the variable connections
		/// are made only once.
		/// </summary>
		private bool isStarted;
		private ExecutingUserInfo stateChangeInfo;
		private AlarmInstance alarm;
		/// <summary>
		/// Caches the looked-up text for non-bit alarms. A null or empty value counts as not
		/// cached, so the lookup is repeated until it yields text.
		/// </summary>
		private string localizedText;
		private string localizedName;
		/// <summary>
		/// Marks the alarm for removal by RemoveIfClearedAsync. DeactivateAsync and
		/// AcknowledgeAsync set it. It is volatile because OnEventValueChanged and ToClear read it
		/// without taking stateChangeAsyncLock.
		/// </summary>
		private volatile bool toClear;

		/// <summary>
		/// Stays true until Attach receives a non-null AlarmInstance.
		/// </summary>
		public bool IsCustomAlarm { get; private set; } = true;

		/// <summary>
		/// Numeric values written to the state variable when the group is not in single-bit mode.
		/// The values 1, 2, 5 and 6 equal the ActiveStates combinations Activated, Inactivated,
		/// Activated|Acknowledged and Inactivated|Acknowledged. This lets RefreshStateAsync cast
		/// StateBits directly. Reactivated (3) is never produced by that cast; RefreshStateAsync
		/// assigns it explicitly.
		/// </summary>
		public enum StatusVariableState
		{
            Cleared = 0,  // If no bits are set -> cleared
            Active = 1,
			Inactive = 2,
			Reactivated = 3,
			ActiveAcknowledged = 5,
			AcknowledgedInactive = 6,
		}

		/// <summary>
		/// A new alarm starts with no state bits and a zero counter. StateChangeInfo stays null
		/// until the first transition assigns it.
		/// </summary>
		internal ActivatedAlarm()
		{
			this.ActivationCounter = 0;
			this.StateBits = ActiveStates.Cleared;
		}

		/// <summary>
		/// Connects the configured state and acknowledge variables through the parent's
		/// StateConnectionManager. A null or empty name skips that connection. Callers hold
		/// stateChangeAsyncLock and set isStarted afterwards, so a failed connection is not retried
		/// later.
		/// </summary>
		public async Task StartAsync()
		{
			if (!string.IsNullOrEmpty(this.StateVariableFullName))
			{
				// Non-single modes connect to a range of bits starting at StateVariableBitNumber;
				// single mode connects one bit. This matches RefreshStateAsync, which writes a
				// long in non-single mode and a bool otherwise.
				if (this.AlarmGroup.StateVariableBitMode != StateBitMode.Single)
				{
					this.StateVariableCallbackHandler = await ValueChangeCallbackHandler.AddBitRangeConnectionAsync(
						this.Parent.StateConnectionManager,
						this.StateVariableFullName,
						this.StateVariableBitNumber,
						3).ConfigureAwait(false);
				}
				else
				{
					this.StateVariableCallbackHandler = await ValueChangeCallbackHandler.AddBitConnectionAsync(
						this.Parent.StateConnectionManager,
						this.StateVariableFullName,
						this.StateVariableBitNumber).ConfigureAwait(false);
				}

				// Only a handler that exists and reports itself invalid is traced. A null handler
				// passes silently, and the invalid handler is kept, so RefreshStateAsync later
				// skips writing to it.
				if (this.StateVariableCallbackHandler?.IsValid == false)
				{
					AlarmServer.TraceSource.WriteLine(
						DebugTraceLevel.Warning,
						AlarmSystemTraceGroups.Start,
						"State variable '" + this.StateVariableFullName + "' of alarm '" + this.GetFullName()
						+ "' is unknown");
				}
			}

			if (!string.IsNullOrEmpty(this.AcknowledgeVariableAcknowledgeFullName))
			{
				// Subscribes VariableAcknowledge_StateChange, so setting the PLC acknowledge bit
				// acknowledges the alarm.
				this.AcknowledgeVariableCallbackHandler =
					await ValueChangeCallbackHandler.AddBitConnectionAsync(
						this.Parent.StateConnectionManager,
						this.AcknowledgeVariableAcknowledgeFullName,
						this.AcknowledgeVariableBitNumber,
						this.VariableAcknowledge_StateChange)
						.ConfigureAwait(false);

				if (this.AcknowledgeVariableCallbackHandler?.IsValid == false)
				{
					AlarmServer.TraceSource.WriteLine(
						DebugTraceLevel.Warning,
						AlarmSystemTraceGroups.Start,
						"Acknowledge variable '" + this.AcknowledgeVariableAcknowledgeFullName + "'  of alarm '"
						+ this.GetFullName() + "' is unknown");
				}
			}
		}

		/// <summary>
		/// Acts only on a rising edge. A change from false to true acknowledges; a repeated true or
		/// a change to false does nothing. A null change info makes the StateChangeInfo setter fall
		/// back to ServerSideConstants.UserInfo.
		/// </summary>
		private async Task VariableAcknowledge_StateChange(VariableValueChange<bool> e)
		{
			if (e.Value && e.Value != e.PreviousValue)
			{
				await this.AcknowledgeAsync(e.Timestamp, null, null).ConfigureAwait(false);

				// When configured, the acknowledge bit is written back to false whether or not
				// AcknowledgeAsync changed anything. If that write comes back as a change, the
				// false value fails the edge test above.
				if (this.ResetAcknowledgementVariable && this.AcknowledgeVariableCallbackHandler != null)
				{
					await this.AcknowledgeVariableCallbackHandler.SetValueAsync(false, RemChangeSources.Process)
						.ConfigureAwait(false);
				}
			}
		}

		/// <summary>
		/// Restores the alarm from a RemAlarmStateInfo. Unlike the other setters, it reads
		/// previousState inside the lock. userInfo must not be null, because its Lcid is read
		/// directly for parameter conversion.
		/// </summary>
		public async Task<bool> SetInitialState(
			RemAlarmStateInfo alarmStateInfo,
			ExecutingUserInfo userInfo,
			bool skipHistoricalEntries)
		{
			var alarmInstance = this.GetAlarmInstance();
			StorableAlarmState storableState = null;
			AlarmStates previousState;

			using (await this.stateChangeAsyncLock.LockAsync().ConfigureAwait(false))
			{
				previousState = this.State;
				this.StateChangeInfo = userInfo;

				if (!this.isStarted)
				{
					await this.StartAsync().ConfigureAwait(false);
					this.isStarted = true;
				}

				// The activation index always comes from ActivatedAlarmFactory, not from the
				// incoming info.
				this.ActivationIndex = ActivatedAlarmFactory.GetNextActivationIndex();
				this.StateBits = alarmStateInfo.State.ToActiveStates();
				this.ActivationTime = alarmStateInfo.Timestamp;

				RemParameterValue[] parameters = null;
				// Only RemNewAlarm and RemActiveCustomAlarm carry acknowledge and deactivation
				// times. For other info types those two times keep their current values. If the
				// object is both a RemNewAlarm and a RemCustomAlarm, the custom alarm's parameters
				// win, because they are assigned last.
				if (alarmStateInfo is RemNewAlarm remAlarm)
				{
					this.AcknowledgeTime = remAlarm.AcknowledgeTime;
					this.DeactivationTime = remAlarm.DeactivationTime;
					parameters = remAlarm.ParameterValues;
				}

				if (alarmStateInfo is RemCustomAlarm remCustomAlarm)
				{
					if (alarmStateInfo is RemActiveCustomAlarm activeCustomAlarm)
					{
						this.AcknowledgeTime = activeCustomAlarm.AcknowledgeTime;
						this.DeactivationTime = activeCustomAlarm.DeactivationTime;
					}

					parameters = remCustomAlarm.ParameterValues;
				}

				// The counter is incremented on every restore, so an alarm restored twice has a
				// count of 2.
				this.ActivationCounter++;
				this.AttachedParameterValues = await this.Parameters.ToParameterValueCollectionAsync(
					                               parameters,
					                               this.Parent.AlarmServer.LocalizationValuesService,
					                               userInfo.Lcid).ConfigureAwait(false);

				// The snapshot is taken inside the lock so it matches the bits just set. Skipping
				// it also skips the later save.
				if (!skipHistoricalEntries)
				{
					storableState = await this.GetStorableStateAsync(alarmInstance).ConfigureAwait(false);
				}

				// The server receives the incoming info object unchanged, not one rebuilt by
				// ToRemAlarmStateInfo.
				await this.Parent.AlarmServer.SendActivatedAlarmChange(this, alarmStateInfo).ConfigureAwait(false);
			}

			// Passing true forces RefreshStateAsync to write the state variable even if the
			// numeric state did not change.
			await this.RefreshStateAsync(previousState, true).ConfigureAwait(false);

			// With skipHistoricalEntries the result is always true; otherwise it is whatever
			// SaveAlarmAsync returns.
			var result = true;
			if (!skipHistoricalEntries)
			{
				result = await this.SaveAlarmAsync(storableState).ConfigureAwait(false);
			}

			return result;
		}

		/// <summary>
		/// Sets the state of the alarm.
		/// </summary>
		/// <param name="newState">The new state.</param>
		/// <param name="timeStamp">The timestamp.</param>
		/// <param name="stateChangeInfo">The state change information.</param>
		/// <param name="skipHistoricalEntries">if set to <c>true</c> [skip historical entries].</param>
		/// <returns>Returns whether or not the saving of the alarm was successful.</returns>
		public async Task<bool> SetStateAsync(
			RemAlarmStates newState,
			DateTime timeStamp,
			ExecutingUserInfo stateChangeInfo,
			bool skipHistoricalEntries)
		{
			var alarmInstance = this.GetAlarmInstance();
			var previousState = this.State;
			StorableAlarmState storableState = null;

			using (await this.stateChangeAsyncLock.LockAsync().ConfigureAwait(false))
			{
				this.StateChangeInfo = stateChangeInfo;

				if (!this.isStarted)
				{
					await this.StartAsync().ConfigureAwait(false);
					this.isStarted = true;
				}

				// StateBits is replaced as a whole before the switch. An unknown newState throws
				// from inside the using block, so the lock is released, but StateBits already
				// holds the converted value.
				this.StateBits = newState.ToActiveStates();

				// Only the timestamp that matches the new state is recorded. For example,
				// ActiveAck and InactiveAck both set AcknowledgeTime, while Cleared and ForceStop
				// leave every timestamp unchanged.
				switch (newState)
				{
					case RemAlarmStates.Active:
						this.ActivationTime = timeStamp;
						break;
					case RemAlarmStates.Inactive:
						this.DeactivationTime = timeStamp;
						break;
					case RemAlarmStates.ActiveAck:
					case RemAlarmStates.InactiveAck:
						this.AcknowledgeTime = timeStamp;
						break;
					case RemAlarmStates.Cleared:
					case RemAlarmStates.ForceStop:
						break;
					default:
						throw new ArgumentOutOfRangeException(nameof(newState), newState, null);
				}

				if (!skipHistoricalEntries)
				{
					storableState = await this.GetStorableStateAsync(alarmInstance).ConfigureAwait(false);
				}

				await this.Parent.AlarmServer.SendActivatedAlarmChange(this, this.ToRemAlarmStateInfo())
					.ConfigureAwait(false);
			}

			await this.RefreshStateAsync(previousState, true).ConfigureAwait(false);

			var result = true;
			if (!skipHistoricalEntries)
			{
				result = await this.SaveAlarmAsync(storableState).ConfigureAwait(false);
			}

			return result;
		}

		/// <summary>
		/// Entry point for event-driven activation. It passes no change info and no parameters,
		/// ignores MustBeActivatedByValue and discards the save result.
		/// </summary>
		public async Task ActivateAsync(DateTime timestamp, uint activationIndex, bool firstValidEventValue = false)
		{
            await this.ActivateAsync(timestamp, null, activationIndex, firstValidEventValue, null).ConfigureAwait(false);
		}

		public async Task<bool> ActivateAsync(
			DateTime timestamp,
			ExecutingUserInfo changeInfo,
			uint activationIndex,
			IEnumerable<RemParameterValue> parameters)
        {
            // Alarms whose attached instance requires activation by value refuse this
            // client-facing call. They can only be activated through the event-driven overload or
            // OnEventValueChanged.
            if (this.MustBeActivatedByValue)
            {
                return false;
            }

            return await this.ActivateAsync(timestamp, changeInfo, activationIndex, false, parameters).ConfigureAwait(false);
        }

		/// <summary>
		/// Shared activation path. It returns false without changes if the Activated bit is already
		/// set, so a repeated activation neither bumps the counter nor saves or logs anything.
		/// StateChangeInfo is still assigned before that check.
		/// </summary>
		private async Task<bool> ActivateAsync(
			DateTime timestamp,
			ExecutingUserInfo changeInfo,
			uint activationIndex,
			bool firstValidEventValue,
			IEnumerable<RemParameterValue> parameters)
		{
			var previousState = this.State;
			var alarmInstance = this.GetAlarmInstance();
			StorableAlarmState storableState = null;

            using (await this.stateChangeAsyncLock.LockAsync().ConfigureAwait(false))
            {
                this.StateChangeInfo = changeInfo;

                if (this.StateBits.HasFlag(ActiveStates.Activated))
                {
                    return false;
                }

                if (!this.isStarted)
                {
                    await this.StartAsync().ConfigureAwait(false);
                    this.isStarted = true;
                }

                this.ActivationIndex = activationIndex;
                // Replaces all bits, which drops Inactivated and Acknowledged. For example, an
                // inactive acknowledged alarm (6) becomes Activated (1), and its acknowledge and
                // deactivation times are reset to MinValue.
                this.StateBits = ActiveStates.Activated;
                // A MinValue timestamp stands for "not given" and is replaced by the current time.
                // The replaced value is also the one written to the log.
                if (timestamp == DateTime.MinValue)
                {
                    timestamp = FastDateTime.Now;
                }

                this.ActivationTime = timestamp;
                this.AcknowledgeTime = DateTime.MinValue;
                this.DeactivationTime = DateTime.MinValue;
                this.ActivationCounter++;
                this.AttachedParameterValues = await this.Parameters.ToParameterValueCollectionAsync(
                    parameters?.ToArray(),
                    this.Parent.AlarmServer.LocalizationValuesService,
                    changeInfo?.Lcid ?? 0).ConfigureAwait(false);

                var newStorableState = await this.GetStorableStateAsync(alarmInstance).ConfigureAwait(false);
                storableState = newStorableState;
                await this.Parent.AlarmServer.SendActivatedAlarmChange(this, this.ToRemAlarmStateInfo())
                    .ConfigureAwait(false);
            }

			// The state variable is written only after the lock is released. firstValidEventValue
			// can force the write even when the numeric state matches the previous one.
			await this.RefreshStateAsync(previousState, firstValidEventValue).ConfigureAwait(false);
			var res = await this.SaveAlarmAsync(storableState).ConfigureAwait(false);
            // The log entry is built from the snapshot taken under the lock, so transitions that
            // happen meanwhile do not change the logged values.
            await this.Parent.AlarmServer.Log.InvokeAsync(
                this.Class.LoggingCategoryName,
				async (log) =>
                {
                    var alarmText = new TextParameter()
                    {
                        Lcid = storableState.AlarmTexts.Lcid,
                        LocalizedText = storableState.AlarmTexts.LocalizedText,
                        LocalizableText = this.LocalizableAlarmText,
                        ParameterValues = storableState.ParameterValues,
                    };
                    var alarmName = new TextParameter()
                    {
                        Lcid = storableState.AlarmTexts.Lcid,
                        LocalizedText = storableState.AlarmTexts.LocalizedName,
                        LocalizableText = this.LocalizableAlarmName,
                    };
                    var alarmGroupName = new TextParameter()
                    {
                        Lcid = storableState.AlarmTexts.Lcid,
                        LocalizedText = storableState.AlarmTexts.LocalizedParentName,
                        LocalizableText = this.AlarmGroup.LocalizableName,
                    };
                    var alarmStateName = new TextParameter()
                    {
                        Lcid = storableState.AlarmTexts.Lcid,
                        LocalizedText = storableState.AlarmTexts.LocalizedStateText,
                        LocalizableText = this.GetLocalizableStateText(storableState.State),
                    };

                    log.AlarmActivated(
                        storableState.Machine,
                        storableState.User,
                        timestamp,
                        storableState.GetStorableAlarmDefinition().Name,
                        HistoricalAlarmsExtension.GetAlarmGroup(storableState).FullName,
                        storableState.State,
                        storableState.ActivationCounter,
                        storableState.ActivationOrder,
                        storableState.ActivationTime,
                        storableState.DeactivationTime,
                        storableState.AcknowledgeTime,
                        HistoricalAlarmsExtension.GetPriority(storableState),
                        this.Class.AcknowledgeType.ToRemAcknowledgeMode(),
                        alarmText,
                        alarmName,
                        alarmGroupName,
                        alarmStateName);
                }).ConfigureAwait(false);
			return res;
		}

		/// <summary>
		/// Deactivates the alarm.
		/// </summary>
		/// <param name="timestamp">The timestamp.</param>
		/// <param name="changeInfo">The change information.</param>
		/// <returns>Returns whether or not the saving of the alarm was successful.</returns>
		public async Task<bool> DeactivateAsync(DateTime timestamp, ExecutingUserInfo changeInfo)
		{
			// previousState is read before the lock and compared after the bits change, to detect
			// a transition that changed nothing.
			var previousState = this.State;
			var alarmInstance = this.GetAlarmInstance();
			StorableAlarmState storableState = null;

			using (await this.stateChangeAsyncLock.LockAsync().ConfigureAwait(false))
			{
				// An alarm that is already inactive returns false without saving or logging.
				if (this.StateBits.HasFlag(ActiveStates.Inactivated))
				{
					AlarmServer.TraceSource.TraceInformation(
						AlarmSystemTraceGroups.AlarmstateChanges,
						$"No state changes on deactivate alarm (current state:{previousState}. No changes to store.");
					return false;
				}

				this.StateChangeInfo = changeInfo;

				// How bits and toClear change depends on the class's acknowledge type. With
				// Acknowledge, Active (1) becomes Inactivated (2) and stays for acknowledgement,
				// while ActiveAcknowledged (5) also becomes 2 but is marked toClear.
				// AcknowledgePlc and Indirect always mark toClear. AcknowledgeSystem keeps the
				// Acknowledged bit, so 5 becomes 6, and leaves toClear untouched.
				switch (this.Class.AcknowledgeType)
				{
					case AcknowledgeType.Acknowledge:
						this.toClear = this.StateBits.HasFlag(ActiveStates.Acknowledged);
						this.StateBits = ActiveStates.Inactivated;
						break;

					case AcknowledgeType.AcknowledgePlc:
					case AcknowledgeType.Indirect:
						this.toClear = true;
						this.StateBits = ActiveStates.Inactivated;
						break;
					case AcknowledgeType.AcknowledgeSystem:
						this.StateBits &= ~ActiveStates.Activated;
						this.StateBits |= ActiveStates.Inactivated;
						break;
				}

				// Reached only when AcknowledgeType matched none of the cases. Every listed case
				// adds Inactivated to bits that lacked it, which always changes State.
				if (this.State == previousState)
				{
					AlarmServer.TraceSource.TraceInformation(
						AlarmSystemTraceGroups.AlarmstateChanges,
						$"No state changes on deactivate alarm (current state:{previousState}. No changes to store.");
					return false;
				}

				if (timestamp == DateTime.MinValue)
				{
					timestamp = FastDateTime.Now;
				}

				// The deactivation time is set only after the no-change checks, so a rejected call
				// leaves it untouched.
				this.DeactivationTime = timestamp;
				StorableAlarmState newStorableState = await this.GetStorableStateAsync(alarmInstance).ConfigureAwait(false);
				storableState = newStorableState;
				await this.Parent.AlarmServer.SendActivatedAlarmChange(this, this.ToRemAlarmStateInfo()).ConfigureAwait(false);
			}

			await this.RefreshStateAsync(previousState, false).ConfigureAwait(false);
			var res = await this.SaveAlarmAsync(storableState).ConfigureAwait(false);
            await this.Parent.AlarmServer.Log.InvokeAsync(
                this.Class.LoggingCategoryName,
                async (log) =>
                {
                    var alarmText = new TextParameter()
                    {
                        Lcid = storableState.AlarmTexts.Lcid,
                        LocalizedText = storableState.AlarmTexts.LocalizedText,
                        LocalizableText = this.LocalizableAlarmText,
                        ParameterValues = storableState.ParameterValues,
                    };
                    var alarmName = new TextParameter()
                    {
                        Lcid = storableState.AlarmTexts.Lcid,
                        LocalizedText = storableState.AlarmTexts.LocalizedName,
                        LocalizableText = this.LocalizableAlarmName,
                    };
                    var alarmGroupName = new TextParameter()
                    {
                        Lcid = storableState.AlarmTexts.Lcid,
                        LocalizedText = storableState.AlarmTexts.LocalizedParentName,
                        LocalizableText = this.AlarmGroup.LocalizableName,
                    };
                    var alarmStateName = new TextParameter()
                    {
                        Lcid = storableState.AlarmTexts.Lcid,
                        LocalizedText = storableState.AlarmTexts.LocalizedStateText,
                        LocalizableText = this.GetLocalizableStateText(storableState.State),
                    };

                    log.AlarmDeactivated(
                        storableState.Machine,
                        storableState.User,
                        timestamp,
                        storableState.GetStorableAlarmDefinition().Name,
                        HistoricalAlarmsExtension.GetAlarmGroup(storableState).FullName,
                        storableState.State,
                        storableState.ActivationCounter,
                        storableState.ActivationOrder,
                        storableState.ActivationTime,
                        storableState.DeactivationTime,
                        storableState.AcknowledgeTime,
                        HistoricalAlarmsExtension.GetPriority(storableState),
                        this.Class.AcknowledgeType.ToRemAcknowledgeMode(),
                        alarmText,
                        alarmName,
                        alarmGroupName,
                        alarmStateName,
                        this.ToClear);
                }).ConfigureAwait(false);
			return res;
		}

		/// <summary>
		/// Acknowledges the alarm.
		/// </summary>
		/// <param name="timestamp">The timestamp.</param>
		/// <param name="alarmText">The alarm text.</param>
		/// <param name="changeInfo">The state change information.</param>
		/// <returns>Returns a value indicating whether or not the saving of the alarm was successful.</returns>
		public async Task<bool> AcknowledgeAsync(DateTime timestamp, string alarmText, ExecutingUserInfo changeInfo)
		{
			var alarmInstance = this.GetAlarmInstance();
			// Computed before the lock from the attached instance. The event bit is reset only for
			// Indirect bit alarms whose event variable handle is valid.
			var resetBitOnAcknowledge = this.Class.AcknowledgeType
				== AcknowledgeType.Indirect
				&& this.IsBitAlarm
				&& alarmInstance?.EventVariableHandle?.IsValid == true;
			var previousState = this.State;
			StorableAlarmState storableState = null;

			using (await this.stateChangeAsyncLock.LockAsync().ConfigureAwait(false))
			{
				// An acknowledged alarm is normally rejected. Under AcknowledgeSystem only the
				// ActiveAcknowledged state blocks, so an acknowledged but no longer active alarm
				// can be acknowledged again, which refreshes AcknowledgeTime.
				if (this.State == AlarmStates.ActiveAcknowledged || (this.StateBits.HasFlag(ActiveStates.Acknowledged)
						&& this.Class.AcknowledgeType != AcknowledgeType.AcknowledgeSystem))
				{
					return false;
				}

				this.StateChangeInfo = changeInfo;

				var isActive = this.StateBits.HasFlag(ActiveStates.Activated);

				if (timestamp == DateTime.MinValue)
				{
					timestamp = FastDateTime.Now;
				}

				// An active Indirect alarm is treated as ended by acknowledgement: its
				// deactivation time is set and it is marked toClear while the Activated bit stays.
				// Any inactive alarm is marked toClear. An active alarm of another type keeps
				// toClear as it was, so for example an Acknowledge-type alarm at 5 is marked later
				// by DeactivateAsync.
				if (isActive)
				{
					if (this.Class.AcknowledgeType == AcknowledgeType.Indirect)
					{
						this.DeactivationTime = timestamp;
						this.toClear = true;
					}
				}
				else
				{
					this.toClear = true;
				}

				// The Acknowledged flag is ORed in, so Inactivated (2) becomes 6 and Activated (1)
				// becomes 5.
				this.StateBits |= ActiveStates.Acknowledged;
				this.AcknowledgeTime = timestamp;

				StorableAlarmState newStorableState = await this.GetStorableStateAsync(alarmInstance).ConfigureAwait(false);
				storableState = newStorableState;
				await this.Parent.AlarmServer.SendActivatedAlarmChange(this, this.ToRemAlarmStateInfo()).ConfigureAwait(false);
			}

			await this.RefreshStateAsync(previousState, false).ConfigureAwait(false);
			// Runs after the state variable refresh and outside the lock. It writes the event
			// variable's bit with the LowActive value.
			if (resetBitOnAcknowledge)
			{
				await this.Parent.StateConnectionManager.SetBitAsync(
					alarmInstance.AlarmDefinition.EventVariableFullName,
					alarmInstance.AlarmDefinition.EventVariableBitNumber,
					this.LowActive,
					RemChangeSources.Process).ConfigureAwait(false);
			}

			var res = await this.SaveAlarmAsync(storableState).ConfigureAwait(false);
            await this.Parent.AlarmServer.Log.InvokeAsync(
                this.Class.LoggingCategoryName,
                async (log) =>
                {
					// Takes a new snapshot only when none was taken under the lock.
					storableState = storableState ?? await this.GetStorableStateAsync(alarmInstance).ConfigureAwait(false);
                    var alarmText = new TextParameter()
                    {
                        Lcid = storableState.AlarmTexts.Lcid,
                        LocalizedText = storableState.AlarmTexts.LocalizedText,
                        LocalizableText = this.LocalizableAlarmText,
                        ParameterValues = storableState.ParameterValues,
                    };
                    var alarmName = new TextParameter()
                    {
                        Lcid = storableState.AlarmTexts.Lcid,
                        LocalizedText = storableState.AlarmTexts.LocalizedName,
                        LocalizableText = this.LocalizableAlarmName,
                    };
                    var alarmGroupName = new TextParameter()
                    {
                        Lcid = storableState.AlarmTexts.Lcid,
                        LocalizedText = storableState.AlarmTexts.LocalizedParentName,
                        LocalizableText = this.AlarmGroup.LocalizableName,
                    };
                    var alarmStateName = new TextParameter()
                    {
                        Lcid = storableState.AlarmTexts.Lcid,
                        LocalizedText = storableState.AlarmTexts.LocalizedStateText,
                        LocalizableText = this.GetLocalizableStateText(storableState.State),
                    };

                    log.AlarmAcknowledged(
                        storableState.Machine,
                        storableState.User,
                        timestamp,
                        storableState.GetStorableAlarmDefinition().Name,
                        HistoricalAlarmsExtension.GetAlarmGroup(storableState).FullName,
                        storableState.State,
                        storableState.ActivationCounter,
                        storableState.ActivationOrder,
                        storableState.ActivationTime,
                        storableState.DeactivationTime,
                        storableState.AcknowledgeTime,
                        HistoricalAlarmsExtension.GetPriority(storableState),
                        this.Class.AcknowledgeType.ToRemAcknowledgeMode(),
                        alarmText,
                        alarmName,
                        alarmGroupName,
                        alarmStateName,
                        this.ToClear);
                }).ConfigureAwait(false);
			return res;
		}

		/// <summary>
		/// Removes only the Acknowledged bit, for example 5 becomes 1. AcknowledgePlc alarms and
		/// unacknowledged alarms are left as they are. Nothing is saved or logged, and
		/// StateChangeInfo is not changed.
		/// </summary>
		internal async Task ResetAcknowledgedAsync(ExecutingUserInfo clientInfo)
		{
			AlarmStates previousState;

			using (await this.stateChangeAsyncLock.LockAsync().ConfigureAwait(false))
			{
				previousState = this.State;
				if (this.Class.AcknowledgeType == AcknowledgeType.AcknowledgePlc
					|| !this.StateBits.HasFlag(ActiveStates.Acknowledged))
				{
					return;
				}

				this.StateBits &= ~ActiveStates.Acknowledged;
				await this.Parent.AlarmServer.SendActivatedAlarmChange(this, this.ToRemAlarmStateInfo())
					.ConfigureAwait(false);
			}

			await this.RefreshStateAsync(previousState, false).ConfigureAwait(false);
		}

		/// <summary>
		/// Returns the cleared state info only when the alarm was marked toClear; otherwise it
		/// returns null, even when forceStop removes the alarm.
		/// </summary>
		internal async Task<RemAlarmStateInfo> RemoveIfClearedAsync(bool forceStop)
		{
			var alarmInstance = this.GetAlarmInstance();
			RemAlarmStateInfo result = null;
			StorableAlarmState storableState = null;

			using (await this.stateChangeAsyncLock.LockAsync().ConfigureAwait(false))
			{
				if (this.toClear)
				{
					// Both variable connections are released before the bits are cleared. This
					// method does not call RefreshStateAsync, so the state variable is not written
					// with the cleared state.
					await (this.StateVariableCallbackHandler?.ReleaseConnectionAsync() ?? Task.CompletedTask)
						.ConfigureAwait(false);
					await (this.AcknowledgeVariableCallbackHandler?.ReleaseConnectionAsync() ?? Task.CompletedTask)
						.ConfigureAwait(false);

					this.StateBits = ActiveStates.Cleared;

					result = this.ToRemAlarmStateInfo();

					storableState = await this.GetStorableStateAsync(alarmInstance).ConfigureAwait(false);
				}

				// forceStop removes the alarm from the server and detaches its instance even when
				// it was not marked toClear, but it stores no cleared state.
				if (this.toClear | forceStop)
				{
					this.Parent.AlarmServer.ActivatedAlarms.Remove(this);
					alarmInstance?.RemoveFromInstance(this);
					lock (this.alarmLock)
					{
						this.alarm = null;
					}
				}

				// Resetting toClear under the lock means a single marking causes at most one
				// clear.
				this.toClear = false;
			}

			// The cleared state is saved only when a snapshot was taken, that is, only on the
			// toClear path.
			if (storableState != null)
			{
				await this.SaveAlarmAsync(storableState).ConfigureAwait(false);
			}

			return result;
		}

		/// <summary>
		/// Returns a completed null task when the parent, alarm server or language server is
		/// missing, so callers can await it unconditionally.
		/// </summary>
		private Task<string> GetLocalizedAlarmTextFormatAsync(int lcid, string localizableKey)
		{
			if (this.Parent != null
				&& this.Parent.AlarmServer != null
				&& this.Parent.AlarmServer.LanguageServer != null)
			{
				return this.Parent.AlarmServer.LanguageServer.GetLocalizedFormatAsync(lcid, localizableKey);
			}

			return Task.FromResult<string>(null);
		}

		/// <summary>
		/// Maps a stored RemAlarmStates value to the class's localizable state text; ForceStop and
		/// any other value give an empty string.
		/// </summary>
		private string GetLocalizableStateText(RemAlarmStates state)
		{
			switch (state)
			{
				case RemAlarmStates.Active:
					return this.Class.LocalizableTextActive;
				case RemAlarmStates.Inactive:
					return this.Class.LocalizableTextInactive;
				case RemAlarmStates.ActiveAck:
					return this.Class.LocalizableTextActiveAcknowledged;
				case RemAlarmStates.InactiveAck:
					return this.Class.LocalizableTextAcknowledgedInactive;
				case RemAlarmStates.Cleared:
					return this.Class.LocalizableTextCleared;
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Uses the alarm's current State rather than a stored one. States without a case give an
		/// empty string without calling the language server.
		/// </summary>
		private Task<string> GetLocalizedStateTextFormatAsync(int lcid)
		{
			var textToTranslate = string.Empty;
			switch (this.State)
			{
				case AlarmStates.Active:
					textToTranslate = this.Class.LocalizableTextActive;
					break;
				case AlarmStates.Inactive:
					textToTranslate = this.Class.LocalizableTextInactive;
					break;
				case AlarmStates.ActiveAcknowledged:
					textToTranslate = this.Class.LocalizableTextActiveAcknowledged;
					break;
				case AlarmStates.AcknowledgedInactive:
					textToTranslate = this.Class.LocalizableTextAcknowledgedInactive;
					break;
				case AlarmStates.Cleared:
					textToTranslate = this.Class.LocalizableTextCleared;
					break;

				default:
					return Task.FromResult(string.Empty);
			}

			return this.GetLocalizedAlarmTextFormatAsync(lcid, textToTranslate);
		}

		/// <summary>
		/// Builds the snapshot that is saved and logged. The lcid is the change info's Lcid when
		/// that info exists and is non-zero, otherwise the system lcid. For example, a change info
		/// with Lcid 0 yields SystemLcid.
		/// </summary>
		private async Task<StorableAlarmState> GetStorableStateAsync(AlarmInstance alarmInstance)
		{
			var localizationValuesService = this.Parent.AlarmServer.LocalizationValuesService;
			var languageServer = this.Parent.AlarmServer.ObjectService.GetObject<ILanguageServer>();
			var lcid = this.StateChangeInfo != null
				&& this.StateChangeInfo.Lcid != default(int) ? this.StateChangeInfo.Lcid
				: this.Parent.AlarmServer.SystemLcid;

			// All attached parameter values are converted concurrently and awaited together. With
			// no attached values, an empty task sequence gives an empty result.
			var stateWithParameters = await (this.AttachedParameterValues?
				.Select(async item => await item.ToStoreableParameterValueAsync(
					lcid,
					localizationValuesService,
					languageServer).ConfigureAwait(false))
				?? Enumerable.Empty<Task<RemLocalizedTextParameterValue>>()).WhenAll().ConfigureAwait(false);
			// The definition part comes from the overridable OnGetStorableAlarmState; the runtime
			// fields are copied from this alarm afterwards.
			var storableAlarm = this.OnGetStorableAlarmState(alarmInstance);
			storableAlarm.ActivationCounter = this.ActivationCounter;
			storableAlarm.AcknowledgeTime = this.AcknowledgeTime.ToDateTimeOffsetOrNull();
			storableAlarm.DeactivationTime = this.DeactivationTime.ToDateTimeOffsetOrNull();
			storableAlarm.ActivationTime = this.ActivationTime.ToDateTimeOffset();
			storableAlarm.State = this.State.ToRemAlarmState();
			storableAlarm.Machine = this.StateChangeInfo?.MachineName;
			storableAlarm.User = this.StateChangeInfo?.UserName;
			storableAlarm.ParameterValues = stateWithParameters?.ToArray();
			// The localized texts are fetched one after another with the same lcid that was used
			// for the parameters.
			storableAlarm.AlarmTexts = new RemLocalizedAlarmTexts
			{
				Lcid = lcid,
				LocalizedText = await this.GetLocalizedAlarmTextFormatAsync(lcid, this.LocalizableAlarmText).ConfigureAwait(false),
				LocalizedName = await this.GetLocalizedAlarmTextFormatAsync(lcid, this.LocalizableAlarmName).ConfigureAwait(false),
				LocalizedClassName = await this.GetLocalizedAlarmTextFormatAsync(lcid, this.Class.LocalizableName).ConfigureAwait(false),
				LocalizedParentName = await this.GetLocalizedAlarmTextFormatAsync(lcid, this.AlarmGroup.LocalizableName).ConfigureAwait(false),
				LocalizedStateText = await this.GetLocalizedStateTextFormatAsync(lcid).ConfigureAwait(false),
			};

			return storableAlarm;
		}

		/// <summary>
		/// Without an attached instance the alarm is custom, and the cached definition built from
		/// this alarm's own class, group, name and priority is used, with BitNumber set to -1. An
		/// attached definition that is not of type Bit yields null.
		/// </summary>
		public virtual StorableAlarmState OnGetStorableAlarmState(AlarmInstance alarmInstance)
		{
            if (alarmInstance == null)
            {
                return new StorableBitAlarmState
                {
                    AlarmDefinition = this.storableCustomAlarmDefinition ??
                        (this.storableCustomAlarmDefinition = new StorableBitAlarmDefinition
                        {
                            ClassDefinition = this.Parent.AlarmServer.GetStorableClassDefinition(this.Class),
                            GroupDefinition = this.Parent.GetStorableAlarmGroupDefinition(),
                            Name = this.Name,
                            BitNumber = -1,
                            Priority = this.Priority,
                        }),
                };
            }

			if (alarmInstance.AlarmDefinition.Type != AlarmType.Bit)
			{
				return null;
			}

			return new StorableBitAlarmState
			{
				AlarmDefinition = alarmInstance.GetStorableAlarmDefinition(),
			};
		}

		/// <summary>
		/// Refreshes the state of the alarm variable.
		/// </summary>
		/// <returns>Sends the new state to the plc.</returns>
		/// <remarks>Does not consider the activation operator modifier.</remarks>
		protected async Task RefreshStateAsync(AlarmStates previousState, bool firstValidEventValue)
		{
			// Convert alarm state to variableState.
			var newAlarmVariableState = StatusVariableState.Cleared;

			if (this.AlarmGroup.StateVariableBitMode == StateBitMode.Single)
			{
				// In single-bit mode all state bits are taken, so any state change is seen; the
				// result need not be a named StatusVariableState member, only its non-zero-ness
				// matters for the bool write below.
				newAlarmVariableState = (StatusVariableState)this.StateBits;
			}
			else
			{
				newAlarmVariableState = (StatusVariableState)this.StateBits;
			}

			// previousState is compared with the new value as a plain integer after the same cast,
			// for example AlarmStates 1 against StatusVariableState 1.
			var previousAlarmVariableState = (StatusVariableState)previousState;

			// If the state has changed since the last write to the plc, update the plc.
			if (previousAlarmVariableState != newAlarmVariableState || firstValidEventValue)
			{
				try
				{
					// A missing or invalid handler means nothing is written, and the parent is
					// still refreshed below.
					if (this.StateVariableCallbackHandler?.IsValid == true)
					{
						if (this.AlarmGroup.StateVariableBitMode != StateBitMode.Single
							&& this.StateVariableCallbackHandler is IValueChangeCallbackHandler<long> numberValueChange)
						{
							// Set the alarm state as a long
							// Fix state if alarm is starting alive after a cold start
							// then workspace does not take accout of needed reactivation (state 3)
							if (newAlarmVariableState == StatusVariableState.Active
								&& this.ActivationCounter > 1)
							{
								newAlarmVariableState = StatusVariableState.Reactivated;
							}

							await numberValueChange
								.SetValueAsync((long)newAlarmVariableState, RemChangeSources.Process)
								.ConfigureAwait(false);
						}
						else if (this.StateVariableCallbackHandler is IValueChangeCallbackHandler<bool> boolValueChange)
						{
							// In bool mode any non-zero bit combination writes true, and only
							// Cleared (0) writes false.
							await boolValueChange.SetValueAsync(
								(uint)this.StateBits != 0,
								RemChangeSources.Process).ConfigureAwait(false);
						}
					}
				}
				catch (Exception ex)
				{
					// Write failures are traced and not rethrown, so the transition still
					// completes and is saved.
					AlarmServer.TraceSource.Write(ex);
				}
			}

			// The parent group is refreshed after every call, whether or not this alarm's variable
			// was written. The returned task is not awaited.
			this.Parent?.RefreshStateAsync(firstValidEventValue);
		}

        /// <summary>
        /// Returns a one-element array with the server's default handler name, or the system
        /// default when the parent is missing or the server returns null.
        /// </summary>
        private string[] GetStorageHandlerNames()
        {
            return new[]
            {
                this.Parent?.AlarmServer.GetDefaultStorageHandlerName() ?? AlarmSystem.GetDefaultStorageHandlerName()
            };
        }

		/// <summary>
		/// Each filter returns true, and so does the final path, because the actual save runs in
		/// the background through SendAlarmToStorage. The result therefore does not report whether
		/// storage succeeded.
		/// </summary>
		private async Task<bool> SaveAlarmAsync(StorableAlarmState storableState)
		{
			using (AlarmServer.TraceSource.GetTracker(AlarmSystemTraceGroups.SaveAlarms, "ActivatedAlarm.SaveAlarmAsync"))
			{
				if (!this.Class.Save)
				{
					return true;
				}

				// Per-state configuration switches decide what is stored. For example, an Active
				// snapshot is skipped when SaveAlarmStateActive is false. States not listed, such
				// as ForceStop, pass this filter.
				if ((storableState.State == RemAlarmStates.Active
						&& !this.AlarmConfig.SaveAlarmStateActive)
					|| (storableState.State == RemAlarmStates.InactiveAck
						&& !this.AlarmConfig.SaveAlarmStateInactiveAcknowledged)
					|| (storableState.State == RemAlarmStates.ActiveAck
						&& !this.AlarmConfig.SaveAlarmStateActiveAcknowledged)
					|| (storableState.State == RemAlarmStates.Cleared
						&& !this.AlarmConfig.SaveAlarmStateCleared)
					|| (storableState.State == RemAlarmStates.Inactive
						&& !this.AlarmConfig.SaveAlarmStateInactive))
				{
					return true;
				}

				var storageHandlerNames = this.GetStorageHandlerNames();
				if (storageHandlerNames.IsNullOrEmpty())
				{
					return true;
				}

				// Null names and names the server cannot resolve to a handler are dropped. If none
				// remain, nothing is stored.
				var storageHandlers = storageHandlerNames.Where(shn => shn != null)
					.Select(shn => new { shn, sh = this.Parent.AlarmServer.GetStorageHandler(shn) })
					.Where(a => a.sh != null).Select(a => a.sh).ToArray();
				if (storageHandlers.Length == 0)
				{
					return true;
				}

				this.SendAlarmToStorage(storageHandlers, storableState);
				return true;
			}
		}

		private void SendAlarmToStorage(
			IEnumerable<IAlarmsStorageHandler> storageHandlers,
			StorableAlarmState alarmToStore)
		{
            // Starts the saves to all handlers in parallel without waiting for them. Failures are
            // routed to the trace source through HandleErrors instead of reaching the caller.
            Task.Run(() => storageHandlers.Select(storageHandler => storageHandler.SaveAlarmAsync(alarmToStore)).WhenAll())
				.HandleErrors(AlarmServer.TraceSource);
		}

		protected virtual bool IsBitAlarm => true;

		/// <summary>
		/// The same integer as StateBits reinterpreted as AlarmStates; RefreshStateAsync and the
		/// logging code rely on this correspondence.
		/// </summary>
		public AlarmStates State => (AlarmStates)this.StateBits;

		public ActiveStates StateBits { get; private set; }

		public int ActivationCounter { get; private set; }

		public DateTime ActivationTime { get; private set; }

		public uint ActivationIndex { get; private set; }

		public uint AlarmId { get; set; }

		public int HistoricalId { get; set; }

		[Flags]
		public enum ActiveStates : int
		{
			Cleared = 0,
			Activated = 1,
			Inactivated = 2,
			Acknowledged = 4,
		}

		[Flags]
		public enum GroupStates : int
		{
			Inactivated = 1,
			Acknowledged = 2,
			Activated = 4,
		}

		public DateTime DeactivationTime { get; private set; }

		public DateTime AcknowledgeTime { get; private set; }

		public ExecutingUserInfo StateChangeInfo
		{
			get
			{
				return this.stateChangeInfo;
			}

			// A null assignment is replaced by ServerSideConstants.UserInfo, so after the first
			// transition StateChangeInfo is never null.
			private set
			{
				this.stateChangeInfo = value ?? ServerSideConstants.UserInfo;
			}
		}

		public string LocalizableAlarmName { get; internal set; }

		public string LocalizableAlarmText { get; internal set; }

		public string Name { get; set; }

		public AlarmClass Class { get; set; }

		internal bool ResetAcknowledgementVariable => this.Parent.AlarmSystem.Config.ResetAcknowledgementVariable;

		/// <summary>
		/// Reads under alarmLock so callers see the instance most recently set by Attach or cleared
		/// by RemoveIfClearedAsync.
		/// </summary>
		private AlarmInstance GetAlarmInstance()
		{
			lock (this.alarmLock)
			{
				return this.alarm;
			}
		}

		internal bool LowActive { get; set; }

		public int Priority { get; internal set; }

		internal AlarmGroupInstance Parent { get; set; }

		/// <summary>
		/// Requires Parent to be set; StartAsync, RefreshStateAsync and the snapshot code all go
		/// through it.
		/// </summary>
		public AlarmGroup AlarmGroup => this.Parent.GroupDefinition;

		internal RemParameter[] AttachedRemParameters { get; set; }

		internal ParameterCollection AttachedParameters { get; set; }

		public RemParameterValueCollection AttachedParameterValues { get; private set; }

		internal string StateVariableFullName { get; set; }

		internal int StateVariableBitNumber { get; set; }

		internal string AcknowledgeVariableAcknowledgeFullName { get; set; }

		internal int AcknowledgeVariableBitNumber { get; set; }

		protected IValueChangeCallbackHandler StateVariableCallbackHandler { get; private set; }

		protected IValueChangeCallbackHandler<bool> AcknowledgeVariableCallbackHandler { get; private set; }

		public bool ToClear => this.toClear;

		/// <summary>
		/// Joins the group's full name and the alarm name with a dot, for example group "A.B" and
		/// name "X" give "A.B.X".
		/// </summary>
		internal string GetFullName()
		{
			return this.AlarmGroup.GetFullName() + "." + this.Name;
		}

		internal Task<bool> HandleEventValueChanged(
			bool activation,
			uint activationIndex,
			long value,
			DateTime timestamp)
		{
			return this.OnEventValueChanged(activation, activationIndex, value, timestamp);
		}

		/// <summary>
		/// Handles the event value changed.
		/// </summary>
		/// <param name="activation">Whether or not the alarm should be activated.</param>
		/// <param name="value">The current value.</param>
		/// <param name="timestamp">The time of the change.</param>
		/// <remarks>Activation operators do not consider when the variable values change.</remarks>
		protected virtual async Task<bool> OnEventValueChanged(bool activation, uint activationIndex, long value, DateTime timestamp)
		{
			if (this.toClear)
			{
				return false;
			}

			if (activation)
			{
				await this.ActivateAsync(timestamp, null, activationIndex, false, null).ConfigureAwait(false);
			}
			else
			{
				await this.DeactivateAsync(timestamp, null).ConfigureAwait(false);
			}

			return true;
		}

		public IEnumerable<IParameter> Parameters
		{
			get
			{
				// Exactly one of the two parameter sources must be set to get a result. When both
				// or neither are set, null is returned.
				if (this.AttachedParameters == null
					&& this.AttachedRemParameters != null)
				{
					return this.AttachedRemParameters;
				}

				if (this.AttachedRemParameters == null
					&& this.AttachedParameters != null)
				{
					return this.AttachedParameters;
				}

				return null;
			}
		}

		public IEnumerable<RemParameterValue> ParameterValues => this.AttachedParameterValues;

		private AlarmConfig AlarmConfig
		{
			// Reads the configuration through AlarmServer.System, while
			// ResetAcknowledgementVariable reads it through Parent.AlarmSystem.
			get
			{
				return this.Parent.AlarmServer.System.Config;
			}
		}

		public bool MustBeActivatedByValue { get; private set; }

		protected string GetLocalizedText(AlarmInstance alarmInstance)
		{
			// Bit alarms always delegate to the attached instance and get null without one. Other
			// alarms look up the system text once and cache it in the field.
			if (this.IsBitAlarm)
			{
				return alarmInstance?.GetLocalizedText();
			}

			if (!string.IsNullOrEmpty(this.localizedText))
			{
				return this.localizedText;
			}

			this.localizedText = this.Parent.AlarmServer.LanguageServer?.GetLocalizedSystemFormat(
				this.LocalizableAlarmText);
			return this.localizedText;
		}

		protected string GetLocalizedName(AlarmInstance alarmInstance)
		{
			// Same rule as GetLocalizedText, using the alarm name and the localizedName cache.
			if (this.IsBitAlarm)
			{
				return alarmInstance?.GetLocalizedName();
			}

			if (!string.IsNullOrEmpty(this.localizedName))
			{
				return this.localizedName;
			}

			this.localizedName = this.Parent.AlarmServer.LanguageServer?.GetLocalizedSystemFormat(
				this.LocalizableAlarmName);
			return this.localizedName;
		}

		/// <summary>
		/// Passing null detaches the instance, which makes the alarm custom and clears
		/// MustBeActivatedByValue. Only the field assignment happens under alarmLock.
		/// </summary>
		public void Attach(AlarmInstance alarmInstance)
		{
			lock (this.alarmLock)
			{
				this.alarm = alarmInstance;
			}

			this.MustBeActivatedByValue = alarmInstance?.MustBeActivatedByValue == true;

			this.IsCustomAlarm = alarmInstance == null;
		}

		/// <summary>
		/// Maps a historical column to this alarm's live value. Timestamp returns the activation
		/// time, and any column not listed returns null.
		/// </summary>
		public object GetColumnValue(HistoricalAlarmColumns column)
		{
			switch (column)
			{
				case HistoricalAlarmColumns.Type:
					// This column needs an attached instance; custom alarms have none and give null.
					return this.GetAlarmInstance()?.AlarmDefinition.Type.ToString();
				case HistoricalAlarmColumns.ClassName:
					return this.Class.Name;
				case HistoricalAlarmColumns.GroupFullName:
					return this.AlarmGroup.GetFullName();
				case HistoricalAlarmColumns.Name:
					return this.Name;
				case HistoricalAlarmColumns.AcknowledgeMode:
					return this.Class.AcknowledgeType;
				case HistoricalAlarmColumns.Priority:
					return this.Priority;
				case HistoricalAlarmColumns.Timestamp:
					return this.ActivationTime;
				case HistoricalAlarmColumns.User:
					return this.StateChangeInfo.UserName;
				case HistoricalAlarmColumns.Machine:
					return this.StateChangeInfo.MachineName;
				case HistoricalAlarmColumns.State:
					return this.State;
				case HistoricalAlarmColumns.ActivationCount:
					return this.ActivationCounter;
				default:
					return null;
			}
		}
	}
}
