/*
 * Represents one alarm group at runtime as a node in a tree of subgroups and alarm instances.
 * StartAsync binds the group's acknowledge and deactivation bit variables, then starts its alarms
 * and subgroups; StopAsync undoes this. On a refresh, the state bits and highest priority are
 * gathered from subgroups and from this group's activated alarms, written to the configured state
 * and priority variables, and then the parent is refreshed, so changes climb towards the root.
 * Acknowledge, clear and disable walk downwards instead, and each recursion stops at depth 100.
 * State bits and maximum priority are shared across threads under stateLock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RemoteService;
using System.Linq;
using System.Collections.Generic;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.Runtime.AlarmServer.Internals
{

	/// <summary>
	/// Subgroups are keyed by their definition name, so adding two subgroups with the same name
	/// under one parent makes KeyedCollection throw ArgumentException.
	/// </summary>
	internal class AlarmGroupInstanceList : KeyedCollection<string, AlarmGroupInstance>
	{
		protected override string GetKeyForItem(AlarmGroupInstance item)
		{
			return item.GroupDefinition.Name;
		}
	}

	internal class AlarmGroupInstance
	{
		/// <summary>
		/// disabled is set when a disable comes down from an ancestor (deepCount above 0), and
		/// parentDisabled when it comes from this group's own deactivation variable (deepCount 0).
		/// DisableAsync uses both flags to decide whether a request changes anything.
		/// </summary>
		private bool disabled = false;
		private bool parentDisabled = false;

		private IValueChangeCallbackHandler<bool> acknowledgeVariableCallbackHandler;
		private IValueChangeCallbackHandler deactivationVariableCallbackHandler;

		/// <summary>
		/// Runs RefreshStateAsync with the requested depth and flag. The pause comes from
		/// RefreshGroupStatePause, or is 10 when the server, system or config is missing.
		/// </summary>
		private readonly ThrottledTaskHandler<(int, bool)> refreshTask;

		internal uint Id { get; set; }
		internal AlarmServer AlarmServer { get; }
		internal AlarmSystem AlarmSystem => AlarmServer.System;
		internal IVariableConnectionManager StateConnectionManager => AlarmServer.StateVariableConnectionManager;

		internal AlarmGroupInstance Parent { get; }
		internal AlarmGroup GroupDefinition { get; }
		internal AlarmGroupInstanceList Groups { get; }
		internal AlarmInstanceList Alarms { get; }

		private string stateVariableFormattedName;
		private StorableAlarmGroupDefinition storableAlarmGroupDefinition;

		/// <summary>
		/// Takes a snapshot of the server-wide activated alarms that belong to this group and are
		/// not marked for clearing; null entries are skipped.
		/// </summary>
		internal ActivatedAlarm[] GetFilteredActivatedAlarms()
		{
			return AlarmServer.ActivatedAlarms.Where(itm => itm?.Parent == this && !itm.ToClear).ToArray();
		}

		private readonly object stateLock = new object();
		private ActivatedAlarm.GroupStates stateBits;
		internal ActivatedAlarm.GroupStates StateBits { get { lock (stateLock) { return stateBits; } } }

		/// <summary>
		/// -1 means no subgroup or activated alarm contributed a priority.
		/// </summary>
		private int maxPriority;

		internal AlarmGroupInstance(AlarmGroup group, AlarmGroupInstance alarmGroupInstance, AlarmServer alarmServer)
		{
			Guard.ThrowIfArgumentNull(nameof(group), group);
			Guard.ThrowIfArgumentNull("alarmSystem", alarmServer);

			Groups = new AlarmGroupInstanceList();
			Alarms = new AlarmInstanceList();
			GroupDefinition = group;
			Parent = alarmGroupInstance;
			AlarmServer = alarmServer;
			maxPriority = -1;

			refreshTask = new ThrottledTaskHandler<(int depth, bool firstValidEventValue)>(RefreshStateAsync, 0, alarmServer?.System?.Config?.RefreshGroupStatePause ?? 10);
		}

		/// <summary>
		/// The acknowledge and deactivation connections are made before the alarms start. An
		/// unknown variable only logs a warning and the invalid handler is kept. A failure in one
		/// alarm or subgroup is logged and does not stop the others.
		/// </summary>
		internal async Task StartAsync()
		{
			if (!string.IsNullOrEmpty(GroupDefinition.DeactivationVariableFullName))
			{
				deactivationVariableCallbackHandler = await ValueChangeCallbackHandler.AddBitConnectionAsync(StateConnectionManager, GroupDefinition.DeactivationVariableFullName, GroupDefinition.DeactivationVariableBitNo, VariableDeactivation_StateChanged).ConfigureAwait(false);
				if (deactivationVariableCallbackHandler?.IsValid == false)
				{
					RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Warning, AlarmSystemTraceGroups.Start, "Deactivation variable '" + GroupDefinition.DeactivationVariableFullName + "'  of alarm group '" + GroupDefinition.GetFullName() + "' is unknown");
				}
			}

			if (!string.IsNullOrEmpty(GroupDefinition.AcknowledgeVariableFullName))
			{
				acknowledgeVariableCallbackHandler = await ValueChangeCallbackHandler.AddBitConnectionAsync(StateConnectionManager, GroupDefinition.AcknowledgeVariableFullName, GroupDefinition.AcknowledgeVariableBitNo, VariableAcknowledge_StateChanged).ConfigureAwait(false);
				if (acknowledgeVariableCallbackHandler?.IsValid == false)
				{
					RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Warning, AlarmSystemTraceGroups.Start, "Acknowledge variable '" + GroupDefinition.AcknowledgeVariableFullName + "'  of alarm group '" + GroupDefinition.GetFullName() + "' is unknown");
				}
			}

			foreach (AlarmInstance alarm in Alarms)
			{
				try
				{
					await alarm.StartAsync().ConfigureAwait(false);
				}
				catch (Exception e)
				{
					RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource.Write(e);
				}
			}

			foreach (AlarmGroupInstance subGroup in Groups)
			{
				try
				{
					await subGroup.StartAsync().ConfigureAwait(false);
				}
				catch (Exception e)
				{
					RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource.Write(e);
				}
			}
		}

		/// <summary>
		/// Activated alarms are removed first, then alarms and subgroups stop, and the variable
		/// connections are released last. Nothing here catches exceptions, so a failure ends the
		/// stop at that point.
		/// </summary>
		internal async Task StopAsync()
		{
			foreach (ActivatedAlarm alarm in GetFilteredActivatedAlarms())
			{
				await alarm.RemoveIfClearedAsync(true).ConfigureAwait(false);
			}

			foreach (AlarmInstance alarm in Alarms)
			{
				await alarm.StopAsync().ConfigureAwait(false);
			}

			foreach (AlarmGroupInstance subGroup in Groups)
			{
				await subGroup.StopAsync().ConfigureAwait(false);
			}

			if (acknowledgeVariableCallbackHandler != null)
			{
				await acknowledgeVariableCallbackHandler.ReleaseConnectionAsync().ConfigureAwait(false);
			}

			if (deactivationVariableCallbackHandler != null)
			{
				await deactivationVariableCallbackHandler.ReleaseConnectionAsync().ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Stores the new state and reports whether any bit differs. In SideBySide mode only the
		/// GroupStates.Inactivated bits are kept, so a change limited to other bits counts as no
		/// change.
		/// </summary>
		private bool StateHasChanged(ActivatedAlarm.GroupStates internalState)
		{
			if (GroupDefinition.StateVariableBitMode == StateBitMode.SideBySide)
			{
				internalState &= ActivatedAlarm.GroupStates.Inactivated;
			}
			lock (stateLock)
			{
				ActivatedAlarm.GroupStates oldState = StateBits;
				stateBits = internalState;

				return (oldState ^ internalState) != 0;
			}
		}

		/// <summary>
		/// Stores the new maximum and reports whether it differs. Reading MaxPriority inside the
		/// lock works because Monitor locks are reentrant.
		/// </summary>
		private bool PriorityHasChanged(int prio)
		{
			lock (stateLock)
			{
				int oldPrio = MaxPriority;
				maxPriority = prio;

				return oldPrio != prio;
			}
		}

		/// <summary>
		/// depth counts how many parent hops this refresh has already made.
		/// </summary>
		internal void RefreshStateAsync(bool firstValidEventValue, int depth = 0)
		{
			refreshTask.Run((depth, firstValidEventValue));
		}

		/// <summary>
		/// Builds and caches the address of the state bits: in Range mode three bits starting at
		/// StateVariableBitNo, otherwise that single bit. Returns null without caching when no
		/// state variable is configured.
		/// </summary>
		public string StateVariableFormattedName
		{
			get
			{
				if (stateVariableFormattedName != null) return stateVariableFormattedName;
				if (string.IsNullOrEmpty(GroupDefinition.StateVariableFullName)) return null;
				VariableAddressInfo info = new VariableAddressInfo(GroupDefinition.StateVariableFullName);

				if (GroupDefinition.StateVariableBitMode == StateBitMode.Range)
				{
					info.SetBitRange(GroupDefinition.StateVariableBitNo, 3);
				}
				else
				{
					info.SetBitNo(GroupDefinition.StateVariableBitNo);
				}
				stateVariableFormattedName = info.FormattedName;
				return stateVariableFormattedName;
			}
		}

		/// <summary>
		/// Depth 100 bounds the walk up the parent chain. Subgroup bits are ORed together and
		/// priorities take the maximum; for example, subgroups at 3 and 5 plus an alarm at 7 give
		/// 7.
		/// </summary>
		private async Task RefreshStateAsync((int depth, bool firstValidEventValue) p)
		{
			if (p.depth >= 100) return;
			ActivatedAlarm.GroupStates internalState = 0;
			int internalPriority = -1;
			foreach (AlarmGroupInstance subGroup in Groups)
			{
				internalState |= subGroup.StateBits;
				internalPriority = Math.Max(internalPriority, subGroup.MaxPriority);
			}
			foreach (ActivatedAlarm alarm in GetFilteredActivatedAlarms())
			{
				internalPriority = Math.Max(internalPriority, alarm.Priority);
				// Only these three exact combinations map to group bits; any other alarm state
				// adds its priority but no state bit.
				switch (alarm.StateBits)
				{
					case ActivatedAlarm.ActiveStates.Inactivated:
						internalState |= ActivatedAlarm.GroupStates.Inactivated;
						break;
					case ActivatedAlarm.ActiveStates.Activated:
						internalState |= ActivatedAlarm.GroupStates.Activated;
						break;
					case ActivatedAlarm.ActiveStates.Activated | ActivatedAlarm.ActiveStates.Acknowledged:
						internalState |= ActivatedAlarm.GroupStates.Acknowledged;
						break;
				}
			}
			
			// firstValidEventValue forces a write even when the state is unchanged. StateHasChanged
			// runs first, so the stored bits are updated on that pass too.
			if (StateHasChanged(internalState) || p.firstValidEventValue)
			{
				// Write errors are logged at Info and swallowed, so the priority write and the
				// parent refresh still run.
				if (!string.IsNullOrEmpty(GroupDefinition.StateVariableFullName))
				{
                    try
                    {
                        RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource.TraceVerbose(AlarmSystemTraceGroups.RefreshState, $"Set state variable '{StateVariableFormattedName}' of alarm group '{GroupDefinition.GetFullName()}' to {internalState} ");
                        await StateConnectionManager.SetValueAsync(StateVariableFormattedName, internalState, RaldeRen.RemoteService.RemChangeSources.System).ConfigureAwait(false);
					}
					catch (Exception e)
					{
						RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Info, AlarmSystemTraceGroups.RefreshState, e.ToString());
					}
				}
			}

			// As with the state above, a forced write still stores the new maximum.
			if (PriorityHasChanged(internalPriority) || p.firstValidEventValue)
			{
				if (!string.IsNullOrEmpty(GroupDefinition.PriorityVariableFullName))
				{
					try
					{
						await StateConnectionManager.SetValueAsync(GroupDefinition.PriorityVariableFullName, internalPriority, RaldeRen.RemoteService.RemChangeSources.System).ConfigureAwait(false);
					}
					catch (Exception e)
					{
						RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Info, AlarmSystemTraceGroups.RefreshState, e.ToString());
					}
				}
			}

			// The parent is refreshed with the same flag and one more level of depth, so a forced
			// write reaches every ancestor too.
			if (Parent != null) Parent.RefreshStateAsync(p.firstValidEventValue, p.depth + 1);
		}

		public int MaxPriority { get { lock (stateLock) return maxPriority; } }

		/// <summary>
		/// deepCount 0 means the call came from this group's own deactivation variable, and higher
		/// values mean it was passed down from an ancestor. A disable is ignored when either flag
		/// is already set, so an already disabled subtree is not walked again. Enabling from the
		/// own variable goes ahead only if parentDisabled is set and disabled is not. Enabling from
		/// an ancestor goes ahead only if disabled is set and parentDisabled is not, so a group
		/// whose own variable still disables it stays disabled.
		/// </summary>
		internal async Task DisableAsync(bool disable, int deepCount)
		{
			if (deepCount >= 100)
			{
				return;
			}

			if (disable)
			{
				if (parentDisabled || disabled)
				{
					return;
				}
			}
			else
			{
				if (deepCount == 0)
				{
					if (disabled || !parentDisabled)
					{
						return;
					}
				}
				else
				{
					if (!disabled || parentDisabled)
					{
						return;
					}
				}
			}

			// The acknowledge connection is dropped while disabled and rebuilt on enable; groups
			// without one configured skip this step.
			if (acknowledgeVariableCallbackHandler != null)
			{
				if (disable)
				{
					await acknowledgeVariableCallbackHandler.ReleaseConnectionAsync().ConfigureAwait(false);
				}
				else
				{
					acknowledgeVariableCallbackHandler = await ValueChangeCallbackHandler.AddBitConnectionAsync(StateConnectionManager, GroupDefinition.AcknowledgeVariableFullName, GroupDefinition.AcknowledgeVariableBitNo, VariableAcknowledge_StateChanged).ConfigureAwait(false);
				}
			}

			foreach (AlarmGroupInstance subGroup in Groups)
			{
				await subGroup.DisableAsync(disable, deepCount + 1).ConfigureAwait(false);
			}

			foreach (AlarmInstance alarm in Alarms)
			{
				alarm.Disable(disable);
			}

			// The flag is set only after children and alarms were handled, so an exception there
			// leaves it unchanged.
			if (deepCount == 0)
			{
				parentDisabled = disable;
			}
			else
			{
				disabled = disable;
			}
		}

		private async Task VariableAcknowledge_StateChanged(VariableValueChange<bool> valueChange)
		{
			// Only a true value acknowledges. The false written back by the reset below arrives
			// here again and is ignored.
			if (valueChange.Value)
			{
				await AcknowledgeAsync(valueChange.Timestamp, null, 0).ConfigureAwait(false);

				// acknowledged with variable event, do we need to reset the variable yet?
				if (AlarmSystem.Config.ResetAcknowledgementVariable)
				{
					await acknowledgeVariableCallbackHandler.SetValueAsync(false, RaldeRen.RemoteService.RemChangeSources.System).ConfigureAwait(false); // this will trigger a new event
				}
			}
		}

		/// <summary>
		/// true disables the subtree and false enables it again, starting at depth 0.
		/// </summary>
		internal async Task VariableDeactivation_StateChanged(VariableValueChange<bool> e)
		{
			await DisableAsync(e.Value, 0).ConfigureAwait(false);
		}

		/// <summary>
		/// Subgroups are acknowledged concurrently first, then this group's own activated alarms.
		/// Alarms whose class requires SingleAcknowledge are skipped, so they must be acknowledged
		/// one by one.
		/// </summary>
		internal async Task AcknowledgeAsync(DateTime timestamp, ExecutingUserInfo changeInfo, int recursionDeep)
		{
			if (recursionDeep >= 100)
			{
				return;
			}

			await Groups.Select(subGroup => subGroup.AcknowledgeAsync(timestamp, changeInfo, recursionDeep + 1)).WhenAll().ConfigureAwait(false);

			await GetFilteredActivatedAlarms().Where(a => !a.Class.SingleAcknowledge).Select(alarm => alarm.AcknowledgeAsync(timestamp, null, changeInfo)).WhenAll().ConfigureAwait(false);
		}

		/// <summary>
		/// Works like AcknowledgeAsync but deactivates the alarms, again skipping SingleAcknowledge
		/// classes.
		/// </summary>
		internal async Task ClearAsync(DateTime timestamp, int nDeep)
		{
			if (nDeep >= 100)
			{
				return;
			}
			await ClearAllAsync(timestamp, nDeep).WhenAll().ConfigureAwait(false);
		}

		/// <summary>
		/// As an iterator, this starts each subgroup clear and deactivation only as the sequence is
		/// enumerated.
		/// </summary>
		private IEnumerable<Task> ClearAllAsync(DateTime timestamp, int nDeep)
		{
			foreach (AlarmGroupInstance subGroup in Groups)
			{
				yield return subGroup.ClearAsync(timestamp, nDeep + 1);
			}

			foreach (ActivatedAlarm alarm in GetFilteredActivatedAlarms().Where(a => !a.Class.SingleAcknowledge))
			{
				yield return alarm.DeactivateAsync(timestamp, null);
			}
		}

		/// <summary>
		/// Collects the current state and priority values of the whole subtree. TryAdd keeps the
		/// first value for a name, and this group adds its own before its alarms and subgroups, so
		/// its values win on shared names.
		/// </summary>
		internal void AddStatusVariables(ConcurrentDictionary<string, int> statusVariables)
		{
			if (!string.IsNullOrEmpty(StateVariableFormattedName))
			{
				statusVariables.TryAdd(StateVariableFormattedName, (int)StateBits);
			}

			if (!string.IsNullOrEmpty(GroupDefinition.PriorityVariableFullName))
			{
				statusVariables.TryAdd(GroupDefinition.PriorityVariableFullName, MaxPriority);
			}

			foreach (AlarmInstance instance in Alarms)
			{
				instance.AddStatusVariables(statusVariables);
			}

			foreach (AlarmGroupInstance groupInstance in Groups)
			{
				groupInstance.AddStatusVariables(statusVariables);
			}
		}

		/// <summary>
		/// Built once and cached, so the full name and localized name are not recomputed on later
		/// calls.
		/// </summary>
		public StorableAlarmGroupDefinition GetStorableAlarmGroupDefinition() =>
			storableAlarmGroupDefinition ?? (storableAlarmGroupDefinition = new()
			{
				FullName = GroupDefinition.GetFullName(),
				LocalizedName = GetLocalizedName()
			});

		/// <summary>
		/// Returns null when no language server is available.
		/// </summary>
		internal string GetLocalizedName()
		{
			int sysLcid = AlarmServer.SystemLcid;
			ILanguageServer languageServer = AlarmServer.LanguageServer;
			return languageServer?.GetLocalizedSystemFormat(GroupDefinition.LocalizableName);
		}
	}
}
