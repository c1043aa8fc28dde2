/*
 * Keeps alarm items indexed by their ID and applies remote state changes to them. AddOrReplace
 * swaps in a newer item for the same ID, and Update writes the change's timestamp to the time
 * field that fits the new state, then copies state, user and machine.
 */
using System.Collections.ObjectModel;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.Alarm
{
	internal class AlarmItemCache : KeyedCollection<uint, AlarmItem>
	{
		protected override uint GetKeyForItem(AlarmItem alarmItem)
		{
			alarmItem.ID.ToString();
			return alarmItem.ID;
		}

		public void AddOrReplace(AlarmItem alarmItem)
		{
			alarmItem.ID.ToString();
			// Remove comes first because KeyedCollection throws on a duplicate key; Remove on an
			// absent ID just returns false.
			Remove(alarmItem.ID);
			Add(alarmItem);
		}

		public AlarmItem Update(uint key, RemAlarmStateInfo alarmChange)
		{
			// Returns null for a null change or an unknown key, so callers must check the result.
			if ((alarmChange == null) || (!Contains(key)))
				return null;

			AlarmItem alarm = this[key];
			switch (alarmChange.State)
			{
                case RemAlarmStates.Active:
					alarm.ActivationTime = alarmChange.Timestamp;
					break;
                case RemAlarmStates.ActiveAck:
					alarm.AcknowledgeTime = alarmChange.Timestamp;
					break;
                case RemAlarmStates.Inactive:
					alarm.DeactivationTime = alarmChange.Timestamp;
					break;
                case RemAlarmStates.InactiveAck:
					// An InactiveAck on an already inactive alarm counts as an acknowledgement; coming
					// from another state it marks the deactivation.
					if ((alarm.AlarmState == AlarmState.InactiveAck) || (alarm.AlarmState == AlarmState.Inactive))
						alarm.AcknowledgeTime = alarmChange.Timestamp;
					else
						alarm.DeactivationTime = alarmChange.Timestamp;
					break;
                case RemAlarmStates.Cleared:
					// Cleared refreshes the deactivation time only when the alarm was already
					// deactivated after its latest activation.
					if (alarm.DeactivationTime > alarm.ActivationTime)
						alarm.DeactivationTime = alarmChange.Timestamp;
					break;
                case RemAlarmStates.ActiveInactive:
                    break;
			}

			// The state is assigned after the switch because the InactiveAck branch reads the
			// previous state.
			alarm.AlarmState = alarmChange.State.ToAlarmState();
			alarm.User = alarmChange.User;
			alarm.Machine = alarmChange.Machine;

			return alarm;
		}
	}
}
