/*
 * Server stub that exposes an IServerManagerConfiguration over the command channel. Its only
 * addition is registering the configuration-changed event command so clients receive it.
 */
using RaldeRen.Communication.NetCommand;
using RaldeRen.RuntimeManagement;
namespace RaldeRen.Communication
{
    internal class ServerManagerConfigurationStub : NetCommandServiceServer<ServerManagerConfigurationNetCommandSerializer, IServerManagerConfiguration, ServerManagerConfigurationCommand>
    {
        #region Construction - Destruction
        public ServerManagerConfigurationStub(IServerManagerConfiguration server) : base(server)
        {
            RegisterEventHandler<RemConfigurationChangedEventArgs>(ServerManagerConfigurationCommand.ConfigurationChanged);
        }
        #endregion
    }
}
