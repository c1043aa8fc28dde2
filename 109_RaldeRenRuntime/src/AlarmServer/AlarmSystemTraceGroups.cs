using System;

namespace RaldeRen.Runtime.AlarmServer
{
	/// <summary>
	/// Defines all alarm system log switches.
	/// </summary>
	[Flags]
	public enum AlarmSystemTraceGroups : uint
	{
		/// <summary>
		/// trace the system start mechanism of the alarm system
		/// </summary>
		Start = 0x00000100,
		/// <summary>
		/// trace the system stop mechanism of the alarm system
		/// </summary>
		Stop = 0x00000200,
		/// <summary>
		/// trace the system suspending mechanism of the alarm system
		/// </summary>
		Suspend = 0x00000400,
		/// <summary>
		/// trace the system resume mechanism of the alarm system
		/// </summary>
		Resume = 0x00000800,
		/// <summary>
		/// trace the system transfer project mechanism of the alarm system
		/// </summary>
		Transfer = 0x00001000,
		/// <summary>
		/// trace the initialization mechanism of the alarm system
		/// </summary>
		Initialization = 0x00010000,
		/// <summary>
		/// trace the new values that we will recognized as alarms
		/// </summary>
		NewValues = 0x00020000,
		/// <summary>
		/// trace all new alarms
		/// </summary>
		SendNewAlarms = 0x00040000,
		/// <summary>
		/// trace all changed alarm items
		/// </summary>
		SendChangedAlarms = 0x00100000,
		/// <summary>
		/// trace alarm state changes of an alarm
		/// </summary>
		AlarmstateChanges = 0x00200000,
		/// <summary>
		/// trace group state changes of an alarm
		/// </summary>
		GroupstateChanges = 0x00400000,
		/// <summary>
		/// trace the deactivation process of an alarm state
		/// </summary>
		DeActiveAlarms = 0x01000000,
		/// <summary>
		/// trace all function calls of the alarm system
		/// </summary>
		FunctionCalls = 0x02000000,
		/// <summary>
		/// trace the all function calls like the "this.Ticker ()" call and external calls from the client via the channel interface
		/// </summary>
		AlarmTicker = 0x04000000,
		/// <summary>
		/// trace the whole process of alarm item saving
		/// </summary>
		SaveAlarms = 0x08000000,
		/// <summary>
		/// trace the refresh alarm process
		/// </summary>
		RefreshState = 0x10000000,
		/// <summary>
		/// trace the process of starting an alarm assignment function on an alarm state
		/// </summary>
		CallAlarmFunction = 0x20000000,
		/// <summary>
		/// Reports errors that ocurred when executing an event handler for alarm state changes.
		/// </summary>
		StateChangeHandlerError = 0x40000000,
		/// <summary>
		/// trace the creation of new alarm instances.
		/// </summary>
		CreateAlarm = 0x80000000
	}
}
