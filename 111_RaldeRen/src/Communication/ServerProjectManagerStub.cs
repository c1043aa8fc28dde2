using RaldeRen.Communication.NetCommand;
using RaldeRen.RuntimeManagement;
namespace RaldeRen.Communication
{
    /// <summary>
    /// Forwards project change and read-clear events. LoadProjectAsync is registered as a task that
    /// returns load information.
    /// </summary>
    public class ServerProjectManagerStub : AsyncNetCommandServiceServer<ServerProjectManagerNetCommandSerializer, IServerProjectManager, ServerProjectManagerCommand>
    {
        #region Construction - Destruction
        public ServerProjectManagerStub(IServerProjectManager server) : base(server)
        {
            RegisterEventHandler<RemServerRuntimeProjectChangedEventArgs>(ServerProjectManagerCommand.ServerRuntimeProjectChanged);
            RegisterEventHandler<System.EventArgs>(ServerProjectManagerCommand.ServerReadClearCompleted);
            RegisterTask<RemLoadProjectInformation>(ServerProjectManagerCommand.LoadProjectAsync);
        }
        #endregion
    }
}
