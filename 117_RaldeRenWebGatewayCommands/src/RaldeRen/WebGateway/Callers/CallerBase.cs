/*
 * Abstract root of the callers: holds the command handler that subclasses use to deserialize and
 * send commands, and requires a ProcessAsync that handles one raw message string.
 */
using System.Threading.Tasks;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Commands.UserManagement;
using RaldeRen.WebGateway.Handler;

namespace RaldeRen.WebGateway.Callers
{
    internal abstract class CallerBase
    {
        protected readonly ICommandHandler commandHandler;

        public abstract Task ProcessAsync(string msg);

        protected CallerBase(ICommandHandler commandHandler)
        {
            this.commandHandler = commandHandler;
        }
    }
}
