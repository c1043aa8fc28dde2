/*
 * Client-side proxy for IProjectRegistration. Each method sends one ProjectRegistrationCommand
 * with its arguments through SendCommand and reads the reply back as the interface's return type
 * with GetReturnValue. The ProjectConfigurationChanged event keeps no delegate list of its own:
 * add and remove pass the handler to the base client, keyed by the matching command.
 */
using RaldeRen.Communication.NetCommand;

namespace RaldeRen.RuntimeManagement
{
	#region ProjectRegistrationProxy
	/// <summary>
	/// Represents the ProjectRegistrationProxy.
	/// </summary>
	public class ProjectRegistrationProxy : NetCommandServiceClient<ProjectRegistrationNetCommandSerializer, IProjectRegistration, ProjectRegistrationCommand>, IProjectRegistration
	{
		public RegisterProjectSuccess RegisterProject(RemProjectRegistration registration)
		{
			var returnValue = SendCommand(ProjectRegistrationCommand.RegisterProject, registration);
			// The reply is read as RegisterProjectSuccess, one of the types
			// ProjectRegistrationNetCommandSerializer adds to its type cache.
			return returnValue.GetReturnValue<RegisterProjectSuccess>();
		}

		public RemRegisteredProjectConfiguration GetProjectConfiguration(string name, string version)
		{
			var returnValue = SendCommand(ProjectRegistrationCommand.GetProjectConfiguration, name, version);
			return returnValue.GetReturnValue<RemRegisteredProjectConfiguration>();
		}

		public UnregisterProjectSuccess UnregisterProject(string name, string version)
		{
			var returnValue = SendCommand(ProjectRegistrationCommand.UnregisterProject, name, version);
			return returnValue.GetReturnValue<UnregisterProjectSuccess>();
		}

		public RemRegisteredProjectConfiguration[] GetProjectConfigurations()
		{
			var returnValue = SendCommand(ProjectRegistrationCommand.GetProjectConfigurations);
			// The reply is read as an array of configurations. This call takes no arguments,
			// unlike the single-project lookup.
			return returnValue.GetReturnValue<RemRegisteredProjectConfiguration[]>();
		}

		public event EventHandler<ProjectRegistrationChangedEventArgs> ProjectConfigurationChanged
		{
			add
			{
				this.AddEventHandler(ProjectRegistrationCommand.ProjectConfigurationChanged, value);
			}
			remove
			{
				this.RemoveEventHandler(ProjectRegistrationCommand.ProjectConfigurationChanged, value);
			}
		}

	}
	#endregion
}
