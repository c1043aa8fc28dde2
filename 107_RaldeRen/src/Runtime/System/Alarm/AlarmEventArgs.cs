/*
 * Event data exposing the given alarm array through a read-only property.
 */
using System;

namespace RaldeRen.Runtime.System.Alarm
{
	public class AlarmEventArgs : EventArgs
	{				
		public AlarmEventArgs(AlarmItem[] alarmItems)
		{
			Alarms = alarmItems;
		}

		public AlarmItem[] Alarms { get; }
	}
}
