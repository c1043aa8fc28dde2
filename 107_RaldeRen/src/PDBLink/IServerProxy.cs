/*
 * Describes one server connection: its name, adapter, project configuration and connection state.
 * It also has calls to attach or detach runtime event forwarding, connect to the alarm server,
 * create the runtime connection and prepare shutdown.
 */
using System.Threading.Tasks;
using RaldeRen.Runtime;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.PDBLink
{
    internal interface IServerProxy
    {
        string Name { get; }
        IServerAdapter Server { get; }
        ServerProjectConfig Configuration { get; }
        bool EventsAreAttached { get; }

        void AttachToRuntimeEvents(IPDBLinkEventForwarder eventForwarder);
        void DetachFromRuntimeEvents();
        Task ConnectToAlarmServerAsync();
        void PrepareShutdown();
        Task<bool> CreateRuntimeConnectionAsync(LocalServerManagerProxy localServerManagerProxy, System.Threading.CancellationToken ct);
        bool IsConnected { get; }
    }
}
