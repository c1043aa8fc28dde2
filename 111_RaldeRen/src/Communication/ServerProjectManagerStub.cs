using RaldeRen.Communication.NetCommand;
using RaldeRen.RuntimeManagement;
namespace RaldeRen.Communication
{
    /// <summary>
    /// Forwards project change and shutdown-request events. LoadProject is registered as a task that
    /// returns load information.
    /// </summary>
    public class ServerProjectManagerStub : AsyncNetCommandServiceServer<ServerProjectManagerNetCommandSerializer, IServerProjectManager, ServerProjectManagerCommand>
    {
        #region Construction - Destruction
        public ServerProjectManagerStub(IServerProjectManager server) : base(server)
        {
            RegisterEventHandler<RemServerRuntimeProjectChangedEventArgs>(ServerProjectManagerCommand.ServerProjectChanged);
            RegisterEventHandler<System.EventArgs>(ServerProjectManagerCommand.ShutdownRequested);
            RegisterTask<RemLoadProjectInformation>(ServerProjectManagerCommand.LoadProject);
        }
        #endregion
    }
}
