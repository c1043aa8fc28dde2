/*
 * Holds the command handler and runtime client shared by derived handlers, and gives them an
 * overridable hook for communication status changes.
 */
using RaldeRen.Runtime.System;
using System.Threading.Tasks;

namespace RaldeRen.WebGateway.Handler
{
    internal abstract class HandlerBase
    {
        protected readonly ICommandHandler commandHandler;
        protected readonly ServerRuntimeClient raldeRenClient;

        protected HandlerBase(ICommandHandler commandHandler, ServerRuntimeClient raldeRenClient)
        {
            this.commandHandler = commandHandler;

            this.raldeRenClient = raldeRenClient;
        }

        /// <summary>
        /// By default the suspended flag is ignored and the call completes at once; derived
        /// handlers override this to react.
        /// </summary>
        public virtual Task OnCommunicationStatusChangedAsync(bool suspended)
        {
            return Task.CompletedTask;
        }
    }
}
