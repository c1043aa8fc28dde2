/*
 * Keeps a filtered, sorted list of active alarms for one server runtime client and keeps it
 * current. MakeFilterRules turns the filter settings into lookup tables of alarm classes and
 * groups. Refresh then reloads the active alarms through the filter predicates, sorts them and
 * raises the init event. Alarm-manager activation and change events are filtered the same way and
 * applied one by one, raising NewAlarm, ChangeAlarm or ClearAlarm. Setting Filter or SortMode
 * rebuilds the tables and reloads, and the tables must be built before any reload because the
 * class and group predicates read them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using RaldeRen.Runtime.System.Alarm;

namespace RaldeRen.Runtime.System.Alarm
{
	public class CurrentAlarms
	{
		private readonly IServerRuntimeClient client;
		private string[] serverNames;
		private AlarmFilter filter;
		private AlarmSortMode sortMode;

		/// <summary> Occures when a new alarms are to be inserted in the current collection. </summary>
		public event EventHandler<AlarmEventArgs> NewAlarm;
		/// <summary> Occures when current alarms are to be changed. </summary>
		public event EventHandler<AlarmEventArgs> ChangeAlarm;
		/// <summary> Occures when current alarms are to be cleared (removed from the current collection). </summary>
		public event EventHandler<AlarmEventArgs> ClearAlarm;
		/// <summary> Occures when current alarms initially loaded. </summary>
		private event EventHandler<AlarmEventArgs> _initAlarm;		
		/// <summary> Occures when current alarms initially (or again) loaded. </summary>
		public event EventHandler<AlarmEventArgs> InitAlarm
		{
			// Adding a handler clears the list and reloads it at once, so the new subscriber gets
			// a snapshot straight away; every subscriber already attached is invoked again as
			// well.
			add
			{
				_initAlarm += value;
				InternalClearAll();
				this.Refresh();
			}
			remove
			{
				_initAlarm -= value;
			}
		}
		
		/// <summary>
		/// These map resolved class and group instances to the filter name that produced them; an
		/// empty table turns that predicate off.
		/// </summary>
		private readonly Dictionary<AlarmClass, string> desiredClasses = new Dictionary<AlarmClass, string>();
		private readonly Dictionary<AlarmGroup, string> desiredGroups = new Dictionary<AlarmGroup, string>();
		private readonly AlarmCollection alarms = new AlarmCollection();
		public AlarmCollection Alarms => alarms;

		internal CurrentAlarms(AlarmSortMode sortMode, AlarmFilter filter, IServerRuntimeClient client)
		{
			this.client = client;
			this.sortMode = sortMode;
			this.filter = filter;
			AttachAlarmEventHandlers();
			this.MakeFilterRules();
			this.Refresh();
		}

		private void Refresh()
		{
			alarms.Clear();
			// The list is cleared before the fetch; with no active alarms the method returns
			// before raising the init event, so subscribers are not told the list is empty.
			var currentAlarms = client.AlarmManager.GetActiveAlarmsAsync().Result;
			if (currentAlarms.IsNullOrEmpty())
				return;
			var filteredAlarms =
				from a in currentAlarms
				where IsInDesiredPriorityRange(a)
				where IsInDesiredClasses(a)
				where IsInDesiredGroups(a)
				where IsInDesiredServer(a)
				where IsInDesiredStates(a)
				select a;
			// Each matching alarm is passed to AddFirst in comparer order, then a snapshot array
			// is sent to the init subscribers.
			foreach (var alarmInstance in filteredAlarms.OrderBy(a => a, CurrentAlarmsSortComparers.GetComparer(sortMode)))
			{
				this.InternalAddAlarm(alarmInstance);
			}
			var initAlarms = this.alarms.ToArray();
			this._initAlarm?.Invoke(this, new AlarmEventArgs(initAlarms));
		}

		private void MakeFilterRules()
		{
			this.desiredClasses.Clear();
			this.desiredGroups.Clear();
			// A null filter only empties the tables, so every class and group passes; serverNames
			// keeps whatever value it had before.
			if (this.filter == null)
				return;
			// With no desired servers a single empty server name is used. With servers "A;B" and
			// classes "C1", BuildAddress("A","C1") and BuildAddress("B","C1") are both resolved.
			this.serverNames = string.IsNullOrEmpty(this.filter.DesiredServers) ? new[] { "" } : this.filter.DesiredServers.Split(';');
			if (!string.IsNullOrEmpty(this.filter.DesiredClasses))
				SortFilterElements(this.filter.DesiredClasses.Split(';'), this.serverNames,
					(serverName, fullClassName)
						=> this.client.AlarmManager.GetClassAsync(Helper.ServerTools.BuildAddress(serverName, fullClassName)).Result,
					this.desiredClasses);
			if (!string.IsNullOrEmpty(this.filter.DesiredGroups))
				SortFilterElements(this.filter.DesiredGroups.Split(';'), this.serverNames,
					(server, grpName)
						=> this.client.AlarmManager.GetGroupAsync(Helper.ServerTools.BuildAddress(server, grpName)).Result,
					this.desiredGroups);
		}

		private static void SortFilterElements<T>(IEnumerable<string> names, string[] serverNames, Func<string, string, T> getInstance, Dictionary<T, string> desiredElements) where T : class
		{
			foreach (var name in names)
			{
				// A name that already has a server part, or a missing server list, is resolved
				// once with an empty server; any other name is resolved once per server. Null
				// results are skipped, and an instance already present keeps the first name that
				// produced it.
				if (serverNames == null || serverNames.Length == 0 || Helper.ServerTools.HasServerPart(name))
				{
					var instanceWithServer = getInstance(string.Empty, name);
					if (instanceWithServer != null && !desiredElements.ContainsKey(instanceWithServer))
						desiredElements.Add(instanceWithServer, name);
				} else
				{
					foreach (var serverName in serverNames)
					{
						var instance = getInstance(serverName, name);
						if (instance != null && !desiredElements.ContainsKey(instance))
							desiredElements.Add(instance, name);
					}
				}
			}
		}
		
		internal bool IsInDesiredPriorityRange(AlarmItem alarm)
		{
			if (filter == null)
				return true;
			// A negative bound turns that side off, and both bounds are inclusive. With
			// MinPriority 2 and MaxPriority -1, priority 1 is rejected and 500 passes.
			if (filter.MinPriority >= 0 && alarm.Priority < filter.MinPriority)
				return false;
			if (filter.MaxPriority >= 0 && alarm.Priority > filter.MaxPriority)
				return false;
			return true;
		}

		internal bool IsInDesiredServer(AlarmItem alarm)
		{
			return true;
		}

		internal bool IsInDesiredClasses(AlarmItem alarm)
		{
			if (desiredClasses.Count == 0)
				return true;
			
			// contains full class name (class + server)
			return desiredClasses.ContainsKey(alarm.Class);
		}

		internal bool IsInDesiredGroups(AlarmItem alarm)
		{
			if (desiredGroups.Count == 0)
				return true;

			if (desiredGroups.ContainsKey(alarm.Group))
				return true;

			// check more narrow group; e.g. 'lvl1' instead of 'lvl1.lvl2'  
			var groupTrees = alarm.Group.GroupTree.Split('.');
			// Prefixes of the alarm's group tree are compared with the stored filter names. For
			// "lvl1.lvl2.lvl3" the checks are "lvl1", "lvl1.lvl2" and "lvl1.lvl2.lvl3", returning
			// on the first match.
			var grpLvl = "";
			foreach(var grpLvlGrpTree in groupTrees)
			{
				if (grpLvl.Length != 0)
					grpLvl += ".";
				grpLvl += grpLvlGrpTree;
				foreach (var desAlarmGroup in desiredGroups.Values)
					if (desAlarmGroup == grpLvl)
						return true;
			}
			return false;
		}

		internal bool IsInDesiredStates(AlarmItem alarm)
		{
			if (filter == null || filter.DesiredStates == AlarmState.None)
				return true;
			// DesiredStates is used as flags: an alarm passes if it shares any bit, and None lets
			// every alarm pass.
			return (filter.DesiredStates & alarm.AlarmState) != 0;
		}

		private void HandleAlarmActivated(object sender, AlarmActivatedEventArgs e)
		{
			if (e.Alarms.IsNullOrEmpty())
				return;
			// Activations must pass all five predicates, state included; nothing is raised when
			// none pass.
			var filteredAlarms = (from a in e.Alarms
								  where IsInDesiredPriorityRange(a)
								  where IsInDesiredClasses(a)
								  where IsInDesiredGroups(a)
								  where IsInDesiredServer(a)
								  where IsInDesiredStates(a)
								  select a).ToArray();
			if (filteredAlarms.Length != 0)
			{
				foreach (var alarm in filteredAlarms)
				{
					this.InternalAddAlarm(alarm);
				}
				this.NewAlarm?.Invoke(this, new AlarmEventArgs(filteredAlarms));
			}
		}

		private void HandleAlarmChanged(object sender, AlarmChangedEventArgs e)
		{
			if (e.AlarmChanges.IsNullOrEmpty())
				return;
			// The state predicate is left out here because it decides below whether an alarm
			// counts as cleared or changed.
			var alarmInstances = (from c in e.AlarmChanges select c.Alarm)
				.Where(IsInDesiredPriorityRange)
				.Where(IsInDesiredServer)
				.Where(IsInDesiredClasses)
				.Where(IsInDesiredGroups)
				.ToArray();
			var clearedAlarms = new List<AlarmItem>();
			var changedAlarms = new List<AlarmItem>();
			foreach (var alarmInstance in alarmInstances)
			{
				// A change into Cleared, or into a state outside DesiredStates, removes the alarm
				// and reports it through ClearAlarm; every other alarm is updated and reported
				// through ChangeAlarm. Clear events are raised before change events.
				if (alarmInstance.AlarmState == AlarmState.Cleared || !this.IsInDesiredStates(alarmInstance))
				{
					var alarm = this.InternalClearAlarm(alarmInstance);
					clearedAlarms.Add(alarm);
				}
				else
				{
					this.InternalChangeAlarm(alarmInstance);
					changedAlarms.Add(alarmInstance);
				}
			}

			if (clearedAlarms.Count > 0)
				this.ClearAlarm?.Invoke(this, new AlarmEventArgs(clearedAlarms.ToArray()));
			if (changedAlarms.Count > 0)
				this.ChangeAlarm?.Invoke(this, new AlarmEventArgs(changedAlarms.ToArray()));
		}

		private AlarmItem InternalAddAlarm(AlarmItem alarm)
		{
			this.alarms.AddFirst(alarm);
			return alarm;
		}

		private void InternalChangeAlarm(AlarmItem alarmItem)
		{
			// A reactivated alarm (counter above 1 and state Active) is removed by ID and added
			// again instead of being updated in place.
			if (alarmItem.ActivationCounter > 1 && alarmItem.AlarmState == AlarmState.Active)
			{
				this.InternalClearAlarm(alarmItem);
				this.InternalAddAlarm(alarmItem);
				return;
			}

			// An alarm already listed under this ID is told its state changed; an alarm not yet
			// listed is added.
			var existingCurrentAlarmItem = this.alarms[alarmItem.ID];
			if (existingCurrentAlarmItem != null)
			{
				existingCurrentAlarmItem.Value.OnAlarmStateChanged();
				return;
			}
			this.InternalAddAlarm(alarmItem);
		}

		private AlarmItem InternalClearAlarm(AlarmItem alarmItem)
		{
			// Removal is by ID, so the instance passed in does not have to be the stored one.
			this.alarms.Remove(alarmItem.ID);
			return alarmItem;
		}
		
		private void InternalClearAll()
		{
			this.alarms.Clear();
		}

		private void AttachAlarmEventHandlers()
		{
			this.client.AlarmManager.AlarmActivated += this.HandleAlarmActivated;
			this.client.AlarmManager.AlarmChanged += this.HandleAlarmChanged;
		}

		/// <summary> 
		/// Gets the sort mode for determining the order of <see cref="CurrentAlarms"/>-instances. 
		/// <para/> Changing the <c>SortMode</c> refreshes the current alarms. 
		/// </summary>
		public AlarmSortMode SortMode
		{
			get { return sortMode; }
			set
			{
				this.sortMode = value;
				this.MakeFilterRules();
				this.Refresh();
			}
		}

		/// <summary> Applies the filtering specifications when determining the <see cref="CurrentAlarms"/> of interest. </summary>
		/// <remarks>Changing the <c>Filter</c> refreshes the <c>CurrentAlarms</c>.</remarks>
		public AlarmFilter Filter
		{
			get { return filter; }
			// Every assignment, even of the same filter, rebuilds the tables and reloads the list.
			set
			{
				this.filter = value;
				this.MakeFilterRules();
				this.Refresh();
			}
		}
	}
}
