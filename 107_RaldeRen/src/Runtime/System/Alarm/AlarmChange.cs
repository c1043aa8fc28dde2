using System;

using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.Alarm
{
	public class AlarmChange
	{
		public AlarmItem Alarm { get; private set; }
		
		/// <summary>
		/// Settable after construction, unlike Alarm.
		/// </summary>
		public RemAlarmStates State { get; set; }

		/// <summary>
		/// The time the state change took place.
		/// </summary>
		public DateTime Timestamp { get; set; }

		/// <summary>
		/// Only available for ActiveAck, InactiveAck and Cleared states.
		/// </summary>
		public string User { get; set; }

		public string Machine { get; set; }

		/// <summary>
		/// Copies the state details from the remote record and links them to the local alarm item.
		/// </summary>
		internal AlarmChange(RemAlarmStateInfo alarmChange, AlarmItem changedAlarm)
		{
			State = alarmChange.State;
			Timestamp = alarmChange.Timestamp;
			User = alarmChange.User;
			Machine = alarmChange.Machine;
			Alarm = changedAlarm;
		}
	}
}
