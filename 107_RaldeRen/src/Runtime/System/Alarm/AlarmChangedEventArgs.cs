/*
 * Event data holding the array of alarm state changes exactly as passed to the constructor.
 */
using System;

namespace RaldeRen.Runtime.System.Alarm
{
	public class AlarmChangedEventArgs : EventArgs
	{
		public AlarmChange[] AlarmChanges { get; set; }

		public AlarmChangedEventArgs(AlarmChange[] alarmChanges)
		{
			AlarmChanges = alarmChanges;
		}
	}
}
