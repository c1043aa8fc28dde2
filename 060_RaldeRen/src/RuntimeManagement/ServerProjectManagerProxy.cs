using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;

namespace RaldeRen.RuntimeManagement
{
	#region ServerProjectManagerProxy
	/// <summary>
	/// Represents the ServerProjectManagerProxy.
	/// </summary>
	public class ServerProjectManagerProxy : AsyncNetCommandServiceClient<ServerProjectManagerNetCommandSerializer, IServerProjectManager, ServerProjectManagerCommand>, IServerProjectManager
	{
		/// <summary>
		/// Raised when the server project changed (started, stopped)
		/// </summary>
		/// <remarks>
		/// Use the <see cref="NetCommandClient.AddEventHandler(System.Int32,object)">AddEventHandler</see> method to register a handler.
		/// </remarks>
		public event EventHandler<RemServerRuntimeProjectChangedEventArgs> ServerProjectChanged
		{
			// Subscriptions go to the remote side under the ServerProjectChanged command id.
			add
			{
				this.AddEventHandler(ServerProjectManagerCommand.ServerProjectChanged, value);
			}
			remove
			{
				this.RemoveEventHandler(ServerProjectManagerCommand.ServerProjectChanged, value);
			}
		}

		/// <summary>
		/// Adds or removes the shutdown requested.
		/// </summary>
		/// <remarks>
		/// Use the <see cref="NetCommandClient.AddEventHandler(System.Int32,object)">AddEventHandler</see> method to register a handler.
		/// </remarks>
		public event EventHandler<EventArgs> ShutdownRequested
		{
			// The ShutdownRequested event uses its own command id, separate from the project
			// change notifications.
			add
			{
				this.AddEventHandler(ServerProjectManagerCommand.ShutdownRequested, value);
			}
			remove
			{
				this.RemoveEventHandler(ServerProjectManagerCommand.ShutdownRequested, value);
			}
		}

		/// <summary>
		/// Gets the server projects.
		/// </summary>
		/// <returns>The server projects.</returns>
		public RemServerRuntimeProject[] GetServerProjects()
		{
			var returnValue = SendCommand(ServerProjectManagerCommand.GetServerProjects);
			return returnValue.GetReturnValue<RemServerRuntimeProject[]>();
		}

		/// <summary>
		/// Returns a Task for the same LoadProject command that the obsolete LoadProject method
		/// sends.
		/// </summary>
		public Task<RemLoadProjectInformation> LoadProjectAsync(RemClientInformation client, string version, string projectName)
		{
			return this.SendTask<RemLoadProjectInformation>(ServerProjectManagerCommand.LoadProject, client, version, projectName);
		}

		/// <summary>
		/// Shuts down this instance.
		/// </summary>
		/// <returns><see langword="true"/> on success; otherwise, <see langword="false"/>.</returns>
		public bool Shutdown()
		{
			var returnValue = SendCommand(ServerProjectManagerCommand.Shutdown);
			return returnValue.GetReturnValue<bool>();
		}

		/// <summary>
		/// Starts the server project (asynchronously).
		/// </summary>
		/// <param name="client">The client information.</param>
		/// <param name="version">The version.</param>
		/// <param name="projectName">Name of the project.</param>
		/// <returns>An <see cref="IAsyncOperation{RemLoadProjectInformation}"/> instance.</returns>
		[Obsolete("Use ServerProjectManagerProxy.LoadProjectAsync")]
		public IAsyncOperation<RemLoadProjectInformation> LoadProject(RemClientInformation client, string version, string projectName)
		{
			// Sends the same command as LoadProjectAsync but wraps the result in an
			// IAsyncOperation.
			return this.SendAsyncOperation<RemLoadProjectInformation>(ServerProjectManagerCommand.LoadProject, client, version, projectName);
		}

		/// <summary>
		/// Unloads the project.
		/// </summary>
		/// <param name="client">The client.</param>
		/// <param name="projectKey">The project key.</param>
		public void UnloadProject(RemClientInformation client, string projectKey)
		{
			// The project is identified by its key here, while loading identifies it by name and
			// version.
			SendCommand(ServerProjectManagerCommand.UnloadProject, client, projectKey);
		}
	}
	#endregion
}
