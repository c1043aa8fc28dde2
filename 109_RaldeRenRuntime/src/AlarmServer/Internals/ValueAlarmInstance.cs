/*
 * Maps the whole integer value of a variable to one assignment of a value alarm type. The
 * constructor looks up the type in ValueAlarmTypes and traces an error for each assignment whose
 * value is zero, because zero means no alarm. On a change, FireVariableEventChangedAsync is called
 * first. If it does not handle the change and the value is non-zero, the assignment whose Value
 * matches is chosen. If none matches, the default assignment is chosen. The chosen assignment is
 * created, registered and activated.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Driver;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.RuntimeFile;
using RaldeRen.Runtime.VariableServer;

namespace RaldeRen.Runtime.AlarmServer.Internals
{
	#region Alarm instance

	internal class ValueAlarmInstance : StructureAlarmInstance
	{
		#region Ctor

		internal ValueAlarmInstance(Alarm alarm, AlarmGroupInstance alarmGroup, AlarmSystem system)
			: base(alarm, alarmGroup, system)
		{
			ValueAlarmType = system.ValueAlarmTypes.GetValueOrDefault(alarm.TypeName);
			// Such zero-valued assignments can never activate, because
			// OnVariableEventStateChangeAsync returns early on 0.
			foreach(var item in ValueAlarmType.Values.Where(v => v != null && v.Value == 0))
			{
				RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource.TraceError(AlarmSystemTraceGroups.Initialization, $"Value zero is not a valid numeric alarm value. Found in numeric alarm '{item.Parent.Name}' by assignment '{item.Name}'.");
			}
		}
		#endregion

		#region internal properties

		internal ValueAlarmType ValueAlarmType { get; private set; }

		#endregion

		#region private and internal methods

		protected override Task<ActivatedAlarm> OnCreateCustomActivatedAlarmAsync(string alarmName)
		{
			if(!ValueAlarmType.Values.TryGetValue(alarmName, out ValueAlarm item))
			{
				return Task.FromResult<ActivatedAlarm>(null);
			}

			return ActivatedAlarmFactory.CreateNewActivatedValueAlarmAsync(this, item);
		}

		protected override async Task OnVariableEventStateChangeAsync(long value, long previousValue, DateTime timestamp, uint activationIndex, bool firstValidEventValue)
		{
			// True means an existing alarm took the change, so no new alarm is created.
			if(await FireVariableEventChangedAsync(value, activationIndex, timestamp).ConfigureAwait(false))
			{
				return;
			}

			// Zero means no alarm; for example, a change from 5 to 0 creates nothing here. The
			// SingleOrDefault below throws if two assignments share the same value.
			if(value == 0)
			{
				return;
			}

			// Select an item of the valueAlarmType.
			var valueAlarmItem = ValueAlarmType.Values.SingleOrDefault(item => item.Value == value);
			// If no valueAlarmItem could be selected, try to select the default alarm of the group.
			if(valueAlarmItem == null)
			{
				// Example: with assignments for 3 and 5 only, the value 7 falls back to
				// DefaultAssignment, if one is named.
				if(!string.IsNullOrEmpty(((AlarmTypeBase)ValueAlarmType).DefaultAssignment))
				{
					// This gives null if the default name is not a key in Values, and then no
					// alarm is activated.
					valueAlarmItem = ValueAlarmType.Values.GetValueOrDefault(ValueAlarmType.DefaultAssignment);
				}
			}

			// Activate an alarm if an item exists.
			if(valueAlarmItem != null)
			{
				// The new alarm is added to ActivatedAlarms before ActivateAsync runs.
				var newAlarm = await ActivatedAlarmFactory.CreateNewActivatedValueAlarmAsync(this, valueAlarmItem).ConfigureAwait(false);
				Parent.AlarmServer.ActivatedAlarms.Add(newAlarm);
				await newAlarm.ActivateAsync(timestamp, activationIndex, firstValidEventValue).ConfigureAwait(false);
			}
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
			Justification = "This loop can not be split.")]
		internal override void AddStatusVariables(ConcurrentDictionary<string, int> statusVariables)
		{
			foreach(var item in ValueAlarmType.Values)
			{
				// Add status variable of value item.
				var stateVariableFullname = ValueAlarmType.StateVariableMode.GetStringByMode(AlarmDefinition.StateVariableFullName, item.StateVariableFullName);
				// An empty name means the assignment has no status variable. TryAdd ignores
				// duplicate names and adds each new one with value 0.
				if(!string.IsNullOrEmpty(stateVariableFullname))
				{
					statusVariables.TryAdd(stateVariableFullname, 0);
				}
			}
		}

		#endregion
	}

	#endregion
}
