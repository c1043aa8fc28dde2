using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.Alarm
{
	public static class RemTypeConversionExtensions
	{
		/// <summary>
		/// Casts by underlying number, so both enums must share their values.
		/// </summary>
		public static AlarmState ToAlarmState(this RemAlarmStates alarmState)
		{
			return (AlarmState)alarmState;
		}
	}
}
