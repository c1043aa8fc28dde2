/*
 * Handles a run-project request: records the web client's protocol version on the shared command
 * handler, traces it, starts the project and sends the response tagged with the request's ID.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Commands.Project;
using RaldeRen.WebGateway.Diagnostics;
using RaldeRen.WebGateway.Handler;

namespace RaldeRen.WebGateway.Callers
{
    internal class CallRunProject : CallerBase
    {
        private readonly ProjectHandler projectHandler;

        public CallRunProject(ICommandHandler commandHandler, ProjectHandler projectHandler) : base(commandHandler)
        {
            this.projectHandler = projectHandler;
        }

        public override async Task ProcessAsync(string msg)
        {
            var cmd = commandHandler.Serializer.Deserialize<QRunProject>(msg);

            // Set before the project starts, so the trace below and any code run during
            // StartProjectAsync that reads the command handler see this client's version.
            commandHandler.WebClientProtocolVersion = cmd.WebClientProtocolVersion;

            DebugTrace.WriteLine(DebugTraceLevel.Info, "WebGateway", WebGatewayTraceGroups.Processing, $"Web-client protocol version: {commandHandler.WebClientProtocolVersion}");

            RRunProject responseCmd = await projectHandler.StartProjectAsync(cmd).ConfigureAwait(false);
            // Copied from the request so the client can pair the response with the request that
            // caused it.
            responseCmd.RequestID = cmd.RequestID;

            commandHandler.SendCommand(responseCmd);
        }
    }
}
