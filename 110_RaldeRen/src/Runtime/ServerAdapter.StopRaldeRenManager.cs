/*
 * Handles a manager process that is still running at system startup, as part of ServerAdapter. It
 * looks up the CfgAccess and manager processes and does nothing when no CfgAccess process is
 * found. When the registry asks for termination, CfgAccess is shut down within the timeout, and if
 * it had to be killed, the manager is killed too. Otherwise the code only waits for CfgAccess to
 * exit and warns when it does not. Every exception is traced as a warning and never reaches the
 * caller.
 */
using System;
using System.Configuration;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;
using RaldeRen.ProcessManagement;
using RaldeRen.ProjectServerExtension.Runtime;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Shared;
using RaldeRen.Server;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// Represents the server side access interface of the runtime adapter. 
    /// </summary>
#pragma warning disable 612, 618
    public partial class ServerAdapter : IExtensionsTest, IServerAdapterDebugTrace, IMdbServerAdapter, IOwnerChannelCallback, IDisposable, IExtendedAlarmHandling
#pragma warning restore 612, 618
    {
        /// <summary>
        /// These process names are handed to EmbeddedProcess.GetRunningAsync together with the 7.3
        /// registry keys.
        /// </summary>
        private const string RalderenManagerProcessName = "RaldeRen.Manager";
        private const string RaldeRenCfgAccessProcessName = "RaldeRen.CfgAccess";

        private async Task StopRaldeRenManager()
        {
            var registryKeys = new TorrerelRegistryKeys("7.3");

            // ConfigureAwait(false) lets the continuations run on any thread instead of the
            // captured context.
            var (cfgAccess, manager) = await EmbeddedProcess.GetRunningAsync(registryKeys, RalderenManagerProcessName, RaldeRenCfgAccessProcessName).ConfigureAwait(continueOnCapturedContext: false);
            if (cfgAccess == null)
            {
                return;
            }

            try
            {
                // The timeout comes from the registry first, then the WaitForRaldeRenManagerToExit
                // app setting, then 20 seconds. For example, with no registry value and a setting
                // of "45", the wait is 45 seconds.
                var timeout = TimeSpan.FromSeconds(registryKeys.GetWaitForRaldeRenManagerToExit() ?? (int.TryParse(ConfigurationManager.AppSettings["WaitForRaldeRenManagerToExit"], out var value) ? value : 20));

                if (registryKeys.GetTerminateRunningManager())
                {
                    TraceSource.WriteLine(DebugTraceLevel.Hint, RuntimeAdapterTraceGroups.SystemStartup,
                        $"RaldeRen.Manager is still running. Waiting {timeout} for exit.");
                    // Only a Killed status also kills the manager process, which may be absent,
                    // hence the null check.
                    if ((await cfgAccess.ShutdownAsync(timeout).ConfigureAwait(continueOnCapturedContext: false)) == ProcessStatus.Killed)
                    {
                        TraceSource.WriteLine(DebugTraceLevel.Warning, RuntimeAdapterTraceGroups.SystemStartup,
                            $"RaldeRen.Manager was still running. Process was killed!");

                        manager?.Kill();
                    }
                    else
                    {
                        TraceSource.WriteLine(DebugTraceLevel.Hint, RuntimeAdapterTraceGroups.SystemStartup,
                            $"RaldeRen.Manager has exit.");
                    }
                }
                else
                {
                    // Without the termination setting nothing is stopped; after the timeout the
                    // process is left running and only a warning is traced.
                    if (!await cfgAccess.WaitForExitAsync(timeout).ConfigureAwait(continueOnCapturedContext: false))
                    {
                        TraceSource.WriteLine(DebugTraceLevel.Warning, RuntimeAdapterTraceGroups.SystemStartup,
                            $"RaldeRen.Manager is still running. Project start may fail!");
                    }
                }
            }
            catch (Exception ex)
            {
                TraceSource.WriteLine(DebugTraceLevel.Warning, RuntimeAdapterTraceGroups.SystemStartup,
                 $"Exception Terminating RaldeRen Manager! {ex}");
            }
        }
    }
}
