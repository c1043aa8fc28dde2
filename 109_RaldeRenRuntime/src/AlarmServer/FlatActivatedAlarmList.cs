using RaldeRen.Runtime.AlarmServer.Internals;
using RaldeRen.Runtime.Internals;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.Runtime.AlarmServer
{
	internal class FlatActivatedAlarmList : IEnumerable<ActivatedAlarm>
	{
		private readonly FlatAlarmInstanceList flatAlarmInstances;
		private readonly ConcurrentDictionary<uint, ActivatedAlarm> flatActivatedAlarms = new ConcurrentDictionary<uint, ActivatedAlarm>();

		public FlatActivatedAlarmList(FlatAlarmInstanceList flatAlarmInstances)
		{
			this.flatAlarmInstances = flatAlarmInstances;
		}

		public bool Contains(uint alarmId)
		{
			return flatActivatedAlarms.ContainsKey(alarmId);
		}

		public bool Add(ActivatedAlarm item)
		{
			/* NOTE: The alarm id is VERY important for maintaining historical lists.
			 * To avoid the need of storing an additional pseudo key (id of active alarm or
			 * a pair of id and time), 2 different versions of an alarm may not share the same id. */
			if (item.AlarmId == 0)
				item.AlarmId = ActivatedAlarmFactory.GetGivenOrNewAlarmId(item.GetFullName());

			// A duplicate id is rejected and traced; the existing entry stays in place.
			if (!flatActivatedAlarms.TryAdd(item.AlarmId, item))
			{
				RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource.TraceError(AlarmSystemTraceGroups.CreateAlarm,
					$"Cannot add alarm '{item.GetFullName()}'(Id:{item.AlarmId}) to activated alarm list.");
				return false;
			}
			return true;
		}

		public void Remove(ActivatedAlarm item)
		{
			ActivatedAlarm removedValue;
			// Removing an alarm that is not present is traced, not thrown.
			if (!flatActivatedAlarms.TryRemove(item.AlarmId, out removedValue))
			{
				RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource.TraceError(AlarmSystemTraceGroups.CreateAlarm,
					$"Cannot remove alarm '{item.GetFullName()}'(Id:{item.AlarmId}) from activated alarm list.");
			}
		}

		public bool TryGetValue(UInt32 alarmId, out ActivatedAlarm activatedAlarm)
		{
			return flatActivatedAlarms.TryGetValue(alarmId, out activatedAlarm);
		}

		/// <summary>
		/// Under contention the factory may run more than once, but only one result is stored.
		/// </summary>
		public ActivatedAlarm GetOrAdd(UInt32 alarmId, Func<uint, ActivatedAlarm> activatedAlarmFactory)
		{
			return flatActivatedAlarms.GetOrAdd(alarmId, activatedAlarmFactory);
		}

		/// <summary>
		/// Tries to get the stored alarm instance for the given alarm name.
		/// </summary>
		public bool TryGetValue(string alarmName, out ActivatedAlarm activatedAlarm)
		{
			UInt32 alarmId;
			// Project-defined alarms are looked up first; server-created custom alarms resolve
			// their id through the factory.
			if (flatAlarmInstances.Contains(alarmName))
				alarmId = flatAlarmInstances[alarmName].Id;
			else if (!ActivatedAlarmFactory.TryGetAlarmId(alarmName, out alarmId) /* for server-side created custom alarms */)
			{
				activatedAlarm = null;
				return false;
			}
			return flatActivatedAlarms.TryGetValue(alarmId, out activatedAlarm);
		}

		#region Implementation of IEnumerable<Alarm>

		public IEnumerator<ActivatedAlarm> GetEnumerator()
		{
			// Enumerates a point-in-time view safe against concurrent changes.
			return flatActivatedAlarms.Values.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

		public int Count => flatActivatedAlarms.Count;
	}
}
