/*
 * Sets up DebugTrace once per process. It tries a local channel connection first and uses console
 * tracing if that fails.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.Diagnostics;

namespace RaldeRen.ServerManager.Controlling
{
    internal static class ServerManagerControlHost
    {
        private static LocalChannelClient localChannelClient;

        internal static async Task SetUpLocalDebugTraceAsync(string appName)
        {
            // Only the first call creates a client. Later calls do nothing, even when that first
            // call ended with console tracing.
            if (localChannelClient == null)
            {
                localChannelClient = new LocalChannelClient(Guid.NewGuid(), CommunicationSettings.Default, appName);
                try
                {
                    // Because of ConfigureAwait(false), DebugTrace.Initialize may run on a
                    // thread-pool thread and not on the caller's context.
                    await localChannelClient.ConnectAsync(CancellationToken.None).ConfigureAwait(false);
                    DebugTrace.Initialize(appName, localChannelClient);
                }
                catch (Exception)
                {
                    DebugTrace.Initialize(appName, new ConsoleDebugTrace());
                }
            }
        }
    }
}
