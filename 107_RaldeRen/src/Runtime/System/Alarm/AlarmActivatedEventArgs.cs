/*
 * Event data carrying a ticket number and the alarms it reports.
 */
using System;

namespace RaldeRen.Runtime.System.Alarm
{
	public class AlarmActivatedEventArgs : EventArgs
	{
		public int Ticket { get; set; }

		public AlarmItem[] Alarms { get; set; }
	}
}
