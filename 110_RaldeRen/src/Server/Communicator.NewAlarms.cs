using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Server.Interop;

namespace RaldeRen.Server
{
    public partial class Communicator
    {
        /// <summary>
        /// Hands the alarms of one OnNewAlarm3 callback to the registered alarm handler: each one
        /// is turned into its state info by the custom-alarm cache, with its class and group
        /// resolved from the caches (an unknown group gives an empty group name).
        /// </summary>
        private async Task SendNewAlarms(ALARM_TRANSFER_3[] alarms)
        {
            var texts = new TextParameterCollection(this, 0);
            var newAlarms = new List<RemAlarmStateInfo>(alarms.Length);
            foreach (var alarm in alarms)
            {
                Caches.AlarmClasses.TryGetValue(alarm.lClassID, out var alarmClass);
                newAlarms.Add(await Caches.CustomAlarms.AlarmTransferToRemAlarmAsync(alarm, texts, alarmClass, GroupIdToFullName(alarm.lGroup)).ConfigureAwait(false));
            }

            registeredAlarmsChanged?.Invoke(newAlarms.ToArray());
        }
    }
}
