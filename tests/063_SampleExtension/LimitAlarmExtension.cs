using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectServerExtension.Alarm;
using RaldeRen.ProjectServerExtension.Base;
using RaldeRen.ProjectServerExtension.Provider;
using RaldeRen.ProjectServerExtension.Runtime;

namespace Sample.Extension
{
    /// <summary>
    /// Reads the alarm name from its section "Sample" of the project configuration when it is
    /// initialised, raises that alarm in the running project when started and clears it when stopped.
    /// </summary>
    public class LimitAlarmExtension : ProjectServerExtension
    {
        private string alarmName;
        private uint alarmId;

        [Import]
        public IExtendedAlarmHandling AlarmHandling { get; set; }

        protected override Task OnInitializeAsync(IConfigurationProvider configuration, CancellationToken cancellation)
        {
            alarmName = (string)configuration.GetValue("Sample", "Alarm");
            return Task.CompletedTask;
        }

        protected override async Task OnStartAsync(CancellationToken cancellation)
        {
            var result = await AlarmHandling.SetActivatedAlarmsAsync(new[] { new ActiveAlarm { GroupFullName = "Sample", Name = alarmName, State = AlarmState.Active, Timestamp = DateTime.UtcNow } }, false);
            alarmId = result.Alarms[0].Id;
        }

        protected override Task OnStopAsync(CancellationToken cancellation) =>
            AlarmHandling.ChangeActivatedAlarmsAsync(new[] { new AlarmStateInfo { Id = alarmId, Cleared = true, Timestamp = DateTime.UtcNow } }, false);

        protected override Task OnExitAsync(CancellationToken cancellation) => Task.CompletedTask;
    }
}
