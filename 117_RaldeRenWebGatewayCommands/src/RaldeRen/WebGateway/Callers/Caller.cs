/*
 * Provides the two generic dispatch shapes that bind a serialized message to a handler delegate.
 * The request/response form deserializes, awaits the delegate, stamps the request ID on the result
 * and sends it; the one-way form first checks authorization for the command type and sends
 * nothing.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Handler;

namespace RaldeRen.WebGateway.Callers
{
    internal class Caller<TRequestCmd, TResponseCmd> : CallerBase
        where TRequestCmd : IRequestCommand
        where TResponseCmd : IResponseCommand, new()
    {
        private readonly Func<TRequestCmd, Task<TResponseCmd>> asyncFunc;

        public Caller(ICommandHandler commandHandler, Func<TRequestCmd, Task<TResponseCmd>> asyncFunc) : base(commandHandler)
        {
            this.asyncFunc = asyncFunc;
        }

        public override async Task ProcessAsync(string msg)
        {
            var cmd = commandHandler.Serializer.Deserialize<TRequestCmd>(msg);

            TResponseCmd responseCmd = await asyncFunc(cmd).ConfigureAwait(false);

            // The ID is copied after the delegate returns, overwriting whatever the delegate set,
            // so the client can match the reply to its request.
            responseCmd.RequestID = cmd.RequestID;
            commandHandler.SendCommand(responseCmd);
        }
    }

    internal class Caller<TCmd> : CallerBase where TCmd : ICommand
    {
        private readonly Func<TCmd, Task> asyncFunc;

        public Caller(ICommandHandler commandHandler, Func<TCmd, Task> asyncFunc) : base(commandHandler)
        {
            this.asyncFunc = asyncFunc;
        }

        public override async Task ProcessAsync(string msg)
        {
            // Checked before deserializing, so an unauthorized message is never parsed; it is
            // dropped with only a warning trace, and this method sends no reply.
            if (commandHandler.IsAuthorized<TCmd>())
            {
                var cmd = commandHandler.Serializer.Deserialize<TCmd>(msg);
                await this.asyncFunc(cmd).ConfigureAwait(false);
            }
            else
            {
                DebugTrace.WriteLine(DebugTraceLevel.Warning, "WebGateway", "not authorized to process command '{0}'", typeof(TCmd).Name);
            }
        }
    }
}
