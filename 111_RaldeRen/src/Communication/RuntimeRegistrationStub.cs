/*
 * Server stub that exposes an IProjectRegistration over the command channel. Its only addition is
 * registering the project-configuration-changed event command for clients.
 */
using RaldeRen.Communication.NetCommand;
using RaldeRen.RuntimeManagement;
namespace RaldeRen.Communication
{
    public class RuntimeRegistrationStub : NetCommandServiceServer<ProjectRegistrationNetCommandSerializer, IProjectRegistration, ProjectRegistrationCommand>
    {
        #region Construction - Destruction
        public RuntimeRegistrationStub(IProjectRegistration server) : base(server)
        {
            RegisterEventHandler<ProjectRegistrationChangedEventArgs>(ProjectRegistrationCommand.ProjectConfigurationChanged);
        }
        #endregion
    }
}
