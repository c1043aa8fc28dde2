/*
 * Handles a log-off request by delegating to the user management handler.
 */
using System.Threading.Tasks;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Commands.UserManagement;
using RaldeRen.WebGateway.Handler;

namespace RaldeRen.WebGateway.Callers
{
    internal class CallLogOff : CallerBase
    {
        private UserManagementHandler userManagementHandler;

        public CallLogOff(ICommandHandler commandHandler, UserManagementHandler userManagementHandler) : base(commandHandler)
        {
            this.userManagementHandler = userManagementHandler;
        }

        public override Task ProcessAsync(string msg)
        {
            // The message text is ignored and nothing is sent back from here; the handler's task
            // is returned directly rather than awaited.
            return userManagementHandler.LogOffAsync();
        }
    }
}
