/*
 * Handles a log-on request: deserializes the message into QLogOn, awaits the user management
 * handler and sends the RLogOn it returns.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Commands.UserManagement;
using RaldeRen.WebGateway.Handler;

namespace RaldeRen.WebGateway.Callers
{
    internal class CallLogOn : CallerBase
    {
        private readonly UserManagementHandler userManagementHandler;

        public CallLogOn(ICommandHandler commandHandler, UserManagementHandler userManagementHandler) : base(commandHandler)
        {
            this.userManagementHandler = userManagementHandler;
        }

        public override async Task ProcessAsync(string msg)
        {
            // No IsAuthorized check is made before this call, unlike the one-way Caller<TCmd>.
            var cmd = commandHandler.Serializer.Deserialize<QLogOn>(msg);

            RLogOn responseCmd = await userManagementHandler.LogOnAsync(cmd).ConfigureAwait(false);

            commandHandler.SendCommand(responseCmd);
        }
    }
}
