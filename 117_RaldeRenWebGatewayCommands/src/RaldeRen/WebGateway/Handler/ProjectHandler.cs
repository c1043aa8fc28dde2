/*
 * Starts a runtime project for one web client and reports its status back. StartProjectAsync
 * allows one start attempt per handler and records the RequestID. On success it registers the
 * runtime client under that RequestID in the shared RuntimeSystemProvider table, and Dispose
 * removes that same key. Runtime status changes, subscribed in the constructor, are forwarded as
 * commands tagged with the recorded RequestID, which is null until a start is attempted.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using RaldeRen.Communication;
using RaldeRen.Diagnostics;
using RaldeRen.RuntimeManagement;
using RaldeRen.Runtime.System;
using RaldeRen.Runtime.System.AspNetCore;
using RaldeRen.WebGateway.Commands.Project;
using RaldeRen.WebGateway.Diagnostics;

namespace RaldeRen.WebGateway.Handler
{
    internal class ProjectHandler : HandlerBase, IDisposable
    {
        private readonly string webClientIp;

        private bool runProjectAlreadyCalled;
        private string runRequestId;

        public ProjectHandler(ICommandHandler commandHandler, ServerRuntimeClient vwClient, string webClientIp)
            : base(commandHandler, vwClient)
        {
            this.webClientIp = webClientIp;

            raldeRenClient.RuntimeStatusChanged += HandleRuntimeStatusChanged;
        }

        public RGetProjectInfo GetProjectInfo(QGetProjectInfo cmd)
        {
            // Every field except RequestID is a fixed value; the runtime client is not queried.
            RGetProjectInfo result = new RGetProjectInfo
            {
                RequestID = cmd.RequestID,
                Alias = "Alias",
                ProjectName = "trallapipp",
                IsServerConnected = true,
                ServerName = "RaldeRenServer"
            };
            return result;
        }

        public async Task<RRunProject> StartProjectAsync(QRunProject qrp)
        {
            DebugTrace.WriteLine(DebugTraceLevel.Information, "WebGateway", WebGatewayTraceGroups.Handler, "starting project '{0}'", qrp.ProjectName);

            // On a repeat call, success is reported only when a project with the same name is
            // already running; any other repeat is refused, even if the first attempt failed.
            if (runProjectAlreadyCalled)
            {
                if (raldeRenClient.ProjectName == qrp.ProjectName && raldeRenClient.IsRunning)
                {
                    DebugTrace.WriteLine(DebugTraceLevel.Verbose, "WebGateway", WebGatewayTraceGroups.Handler, "runproject-cmd('{0}') already executed before; already running", qrp.ProjectName);

                    return new RRunProject
                    {
                        Succeeded = true,
                        Result = "project already running",
                    };
                }

                DebugTrace.WriteLine(DebugTraceLevel.Verbose, "WebGateway", WebGatewayTraceGroups.Handler, "runproject-cmd('{0}') already executed before in current session; ignoring", qrp.ProjectName);

                return new RRunProject
                {
                    Succeeded = false,
                    Result = "RunProject already called in this session => ignoring command",
                };
            }

            // Set before starting, so a start that fails or times out still blocks later
            // RunProject commands on this handler.
            runProjectAlreadyCalled = true;
            runRequestId = qrp.RequestID;

            RemProjectStartInfo startInfo = null;
            bool? timeout = false;

            try
            {
                // The token cancels after qrp.Timeout seconds, so a value of 30 gives the start 30
                // seconds; the cancellation surfaces as an OperationCanceledException and is
                // caught below.
                using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(qrp.Timeout)))
                {
                    startInfo = await raldeRenClient.StartWithWebAccessModeAsync(qrp.ProjectName, qrp.RuntimeVersion, webClientIp, qrp.IsViewer, null, Constants.DefaultTcpPort, cts.Token).ConfigureAwait(false);
                }

                if (startInfo.StartProjectSucceeded() && qrp.InitialLCID > 0)
                {
                    // The language is changed only after a successful start with a positive LCID;
                    // without a LanguageManager an already completed task is awaited and nothing
                    // changes.
                    await (raldeRenClient.LanguageManager?.ChangeLanguageAsync(qrp.InitialLCID) ?? Task.CompletedTask).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                // TaskCanceledException derives from OperationCanceledException, so it also counts
                // as a timeout; any other exception is only traced.
                if (e is OperationCanceledException)
                {
                    timeout = true;
                }

                DebugTrace.WriteLine(DebugTraceLevel.Error, "WebGateway", WebGatewayTraceGroups.Handler, e.ToString());
            }

            bool startProjectSucceeded = startInfo.StartProjectSucceeded();
            // Result holds the start's Success value whenever start info came back, even if the
            // language change then threw. With no start info it reads 'starting project timed out'
            // after a cancellation and 'exception occurred' otherwise.
            string result = startInfo != null ? startInfo.Success.ToString() : (timeout == true ? "starting project timed out" : "exception occurred");

            string debugMessage = "RunProject " + (startProjectSucceeded ? "succeeded" : "failed") + " (result: " + result + ", requestId: " + runRequestId + ")";
            DebugTrace.WriteLine(DebugTraceLevel.Verbose, "WebGateway", WebGatewayTraceGroups.Handler, debugMessage);

            if (startProjectSucceeded)
            {
                // The key is the same RequestID stored in runRequestId, so Dispose can remove it.
                RuntimeSystemProvider.ServerRuntimeClientsByGuid.TryAdd(qrp.RequestID, raldeRenClient);
            }

            return new RRunProject
            {
                Succeeded = startProjectSucceeded,
                Result = result,
                RuntimeStatus = startInfo?.Status.ToString()
            };
        }

        /// <summary>
        /// Runs on each runtime status change; before any start attempt the command's RequestID is
        /// null.
        /// </summary>
        private void HandleRuntimeStatusChanged(object sender, RemServerRuntimeStatus status)
        {
            var cmd = new ProjectRuntimeStatus()
            {
                RequestID = runRequestId,
                ProjectName = raldeRenClient.ProjectName,
                RuntimeStatus = status.ToString()
            };
            commandHandler.SendCommand(cmd);
        }

        public void Dispose()
        {
            // A null runRequestId means no start was attempted, so nothing was registered.
            if (runRequestId == null)
            {
                return;
            }

            RuntimeSystemProvider.ServerRuntimeClientsByGuid.TryRemove(runRequestId, out _);
        }
    }
}
