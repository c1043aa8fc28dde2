/*
 * Works out one timestamp for a historical alarm state. It uses the time that matches the current
 * state when that time is set, and otherwise the latest of the activation, acknowledge and
 * deactivation times. FastDateTimeOffset wraps FastDateTime.Now in a DateTimeOffset.
 */
using System;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.StorageHandler
{
    public static class FastDateTimeOffset
    {
        public static DateTimeOffset Now => new DateTimeOffset(FastDateTime.Now);
    }

    public static class HistoricalAlarmStateExtension
    {
        public static DateTimeOffset GetTimestamp(this HistoricalAlarmState alarmState)
        {
            switch (alarmState.State)
            {
                case RemAlarmStates.Active:
                case RemAlarmStates.ActiveInactive:
                    return alarmState.ActivationTime;
                case RemAlarmStates.ActiveAck:
                    if (alarmState.AcknowledgeTime != null)
                    {
                        return alarmState.AcknowledgeTime.Value;
                    }

                    break;
                case RemAlarmStates.Inactive:
                case RemAlarmStates.Cleared:
                    if (alarmState.DeactivationTime != null)
                    {
                        return alarmState.DeactivationTime.Value;
                    }

                    break;
            }

            // This fallback covers ActiveAck without an acknowledge time, Inactive or Cleared
            // without a deactivation time, and any other state. For example, activation 10:00,
            // acknowledge 10:05 and no deactivation give 10:05.
            var max = alarmState.ActivationTime;
            if (alarmState.AcknowledgeTime != null && alarmState.AcknowledgeTime > max)
            {
                max = alarmState.AcknowledgeTime.Value;
            }

            if (alarmState.DeactivationTime != null && alarmState.DeactivationTime > max)
            {
                max = alarmState.DeactivationTime.Value;
            }

            return max;
        }
    }
}
