using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;

namespace RaldeRen.RuntimeManagement
{
	#region RuntimeServerManagerProxy
	/// <summary>
	/// Represents the RuntimeServerManagerProxy.
	/// </summary>
	public class RuntimeServerManagerProxy : AsyncNetCommandServiceClient<ServerProjectManagerNetCommandSerializer, IRuntimeServerManager, ServerProjectManagerCommand>, IRuntimeServerManager
	{
		/// <summary>
		/// Connects the given client info with this project.
		/// </summary>
		/// <param name="clientInformation">The client information.</param>
		/// <param name="projectDirectory">The project directory.</param>
		/// <returns>This project's runtime Id.</returns>
		public Guid AttachSingleProject(RemClientInformation clientInformation, string projectDirectory)
		{
			// The runtime id returned here is the one that DetachSingleProject and the other calls
			// expect.
			var returnValue = SendCommand(ServerProjectManagerCommand.AttachSingleProject, clientInformation, projectDirectory);
			return returnValue.GetReturnValue<Guid>();
		}

		/// <summary>
		/// Disconnects the atached client info from  project.
		/// </summary>
		/// <param name="runtimeId">The runtime id.</param>
		/// <param name="clientInformation">The client information that was used to attach to the project.</param>
		public void DetachSingleProject(Guid runtimeId, RemClientInformation clientInformation)
		{
			// Pass the same client information that was used to attach.
			SendCommand(ServerProjectManagerCommand.DetachSingleProject, runtimeId, clientInformation);
		}

		/// <summary>
		/// Gets the information about the server project.
		/// </summary>
		/// <param name="runtimeId">The runtime id.</param>
		/// <returns>The <see cref="RemServerProjectInfo"/>.</returns>
		public RemServerProjectInfo GetServerProjectInfo(Guid runtimeId)
		{
			var returnValue = SendCommand(ServerProjectManagerCommand.GetServerProjectInfo, runtimeId);
			return returnValue.GetReturnValue<RemServerProjectInfo>();
		}

		/// <summary>
		/// Sets the server project status.
		/// </summary>
		/// <param name="runtimeId">The runtime id.</param>
		/// <param name="status">The status.</param>
		public void SetProjectStatus(Guid runtimeId, RemServerProjectStatus status)
		{
			// The status is sent with the runtime id of the project it applies to.
			SendCommand(ServerProjectManagerCommand.SetProjectStatus, runtimeId, status);
		}

		/// <summary>
		/// Sets the project's runtime handling.
		/// </summary>
		/// <param name="runtimeId">The runtime id.</param>
		/// <param name="runtimeHandling">The runtime handling.</param>
		public void SetRuntimeHandling(Guid runtimeId, RemServerManagerRuntimeHandling runtimeHandling)
		{
			// The runtime handling setting applies only to the runtime with the given id.
			SendCommand(ServerProjectManagerCommand.SetRuntimeHandling, runtimeId, runtimeHandling);
		}
	}
	#endregion
}
