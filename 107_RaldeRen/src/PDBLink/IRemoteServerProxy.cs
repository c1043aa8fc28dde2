/*
 * Extends IServerProxy with disconnect and reconnect events, the server's machine and port, a
 * system-started hook, and an asynchronous status query that yields PDBProjectServerStatus.
 */
using System;
using System.Threading.Tasks;

namespace RaldeRen.PDBLink
{
    internal interface IRemoteServerProxy : IServerProxy
    {
        event EventHandler<DisconnectedEventArgs> Disconnected;
        event EventHandler<EventArgs> Reconnected;

        string ServerMachine { get; }
        int ServerPort { get; }

        void HandleSystemStarted();
        Task<PDBProjectServerStatus> GetStatusAsync();
    }
}
