/*
 * Handles a get-current-alarms request through the generic request/response caller, then registers
 * the alarm handler for change events.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Commands.Alarms;
using RaldeRen.WebGateway.Commands.Project;
using RaldeRen.WebGateway.Commands.UserManagement;
using RaldeRen.WebGateway.Handler;

namespace RaldeRen.WebGateway.Callers
{
    internal class CallGetCurrentAlarms : Caller<QGetCurrentAlarms, RGetCurrentAlarms>
    {
        private readonly AlarmHandler alarmHandler;

        public CallGetCurrentAlarms(ICommandHandler commandHandler, AlarmHandler alarmHandler) : base(commandHandler, alarmHandler.GetCurrentAlarmsAsync)
        {
            this.alarmHandler = alarmHandler;
        }
        public override async Task ProcessAsync(string msg)
        {
            await base.ProcessAsync(msg).ConfigureAwait(false);

            // Runs only after the base call has deserialized the request, awaited the handler and
            // sent the response, so the current list goes out before change events are registered;
            // if the base call throws, no registration happens.
            alarmHandler.RegisterChangeEvents();
        }
    }
}
