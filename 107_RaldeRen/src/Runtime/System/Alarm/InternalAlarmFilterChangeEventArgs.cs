/*
 * Event arguments whose only payload is a settable FilterChangeMode value.
 */
using System;
namespace RaldeRen.Runtime.System.Alarm
{
	internal class InternalAlarmFilterChangeEventArgs : EventArgs
	{
		public FilterChangeMode FilterChangeMode { get; set; }
	}
}
