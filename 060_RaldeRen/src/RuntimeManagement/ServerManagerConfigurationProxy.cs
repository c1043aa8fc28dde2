using RaldeRen.Communication.NetCommand;
using RaldeRen.WebGateway;

namespace RaldeRen.RuntimeManagement
{
	#region ServerManagerConfigurationProxy
	/// <summary>
	/// Represents the ServerManagerConfigurationProxy.
	/// </summary>
	public class ServerManagerConfigurationProxy : NetCommandServiceClient<ServerManagerConfigurationNetCommandSerializer, IServerConfiguration, ServerManagerConfigurationCommand>, IServerConfiguration, IServerManagerConfiguration, INotifyConfigurationChange
	{
        /// <summary>
        /// Gets the Channel Uri.
        /// </summary>
        /// <returns>The Uri string.</returns>
        protected override Uri GetChannelUri()
		{
			// Connects through the IServerManagerConfiguration uri even though the proxy's
			// contract type is IServerConfiguration.
			return ServiceUri.Create<IServerManagerConfiguration>();
		}

		/// <summary>
		/// Gets the server manager information .
		/// </summary>
		/// <returns>The server manager information.</returns>
		public RemServerManagerInfo GetInfo()
		{
			var returnValue = SendCommand(ServerManagerConfigurationCommand.GetInfo);
			return returnValue.GetReturnValue<RemServerManagerInfo>();
		}

		/// <summary>
		/// Gets the absolute path.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="specialFolderValues">The special folder values.</param>
		/// <returns>The absolute path.</returns>
		public string[] GetAbsolutePaths(string path, IEnumerable<RemSpecialFolderValue> specialFolderValues)
		{
			// The special folder values travel with the request, and the server returns its
			// resolved paths as an array.
			var returnValue = SendCommand(ServerManagerConfigurationCommand.GetAbsolutePaths, path, specialFolderValues);
			return returnValue.GetReturnValue<string[]>();
		}

		/// <summary>
		/// Gets the environment values for all supported special folders.
		/// </summary>
		/// <returns>The special folders.</returns>
		public RemSpecialFolderValue[] GetEnvironmentDirectories()
		{
			// Returns the special folder values from the server's environment, not the client's.
			var returnValue = SendCommand(ServerManagerConfigurationCommand.GetEnvironmentDirectories);
			return returnValue.GetReturnValue<RemSpecialFolderValue[]>();
		}

		/// <summary>
		/// Updates the configuration (reloads the configuration from registry/filesystem)
		/// </summary>
		public void UpdateConfiguration()
		{
			// This call has no return value; the server reloads its configuration from storage.
			SendCommand(ServerManagerConfigurationCommand.UpdateConfiguration);
		}

		/// <summary>
		/// Gets the server manager configuration.
		/// </summary>
		/// <returns>The server manager configuration.</returns>
		public RemServerManagerConfiguration GetServerManagerConfiguration()
		{
			var returnValue = SendCommand(ServerManagerConfigurationCommand.GetServerManagerConfiguration);
			return returnValue.GetReturnValue<RemServerManagerConfiguration>();
		}

		/// <summary>
		/// Sets the server manager configuration.
		/// </summary>
		/// <param name="configuration">The configuration.</param>
		public void SetServerManagerConfiguration(RemServerManagerConfiguration configuration)
		{
			// Sends the whole configuration object; nothing is merged on the client side.
			SendCommand(ServerManagerConfigurationCommand.SetServerManagerConfiguration, configuration);
		}

		/// <summary>
		/// Gets the Tcp endpoint configuration.
		/// </summary>
		/// <returns>The tcp endpoint configuration.</returns>
		public RemTcpEndpointConfiguration GetTcpEndpointConfiguration()
		{
			var returnValue = SendCommand(ServerManagerConfigurationCommand.GetTcpEndpointConfiguration);
			return returnValue.GetReturnValue<RemTcpEndpointConfiguration>();
		}

		/// <summary>
		/// Sets the Tcp endpoint configuration.
		/// </summary>
		/// <param name="configuration">The configuration.</param>
		public void SetTcpEndpointConfiguration(RemTcpEndpointConfiguration configuration)
		{
			// Sends only the original endpoint type; the second endpoint type is registered but
			// has no setter here.
			SendCommand(ServerManagerConfigurationCommand.SetTcpEndpointConfiguration, configuration);
		}

		/// <summary>
		/// Gets the projects search directory configuration.
		/// </summary>
		/// <returns>The projects search directory configuration.</returns>
		public RemProjectsSearchDirectoryConfiguration GetProjectsSearchDirectoryConfiguration()
		{
			var returnValue = SendCommand(ServerManagerConfigurationCommand.GetProjectsSearchDirectoryConfiguration);
			return returnValue.GetReturnValue<RemProjectsSearchDirectoryConfiguration>();
		}

		/// <summary>
		/// Sets the projects search directory configuration.
		/// </summary>
		/// <param name="configuration">The configuration.</param>
		public void SetProjectsSearchDirectoryConfiguration(RemProjectsSearchDirectoryConfiguration configuration)
		{
			// Sends the complete search directory configuration for the server to apply.
			SendCommand(ServerManagerConfigurationCommand.SetProjectsSearchDirectoryConfiguration, configuration);
		}

		/// <summary>
		/// Gets the Web Gateway configuration.
		/// </summary>
		/// <returns>The Web Gateway configuration.</returns>
		public RemWebGatewayConfiguration GetWebGatewayConfiguration()
		{
			var returnValue = SendCommand(ServerManagerConfigurationCommand.GetWebGatewayConfiguration);
			return returnValue.GetReturnValue<RemWebGatewayConfiguration>();
		}


		/// <summary>
		/// Sets the Web Gateway configuration.
		/// </summary>
		/// <param name="configuration">The configuration.</param>
		public void SetWebGatewayConfiguration(RemWebGatewayConfiguration configuration)
		{
			// Sends the complete Web Gateway configuration for the server to apply.
			SendCommand(ServerManagerConfigurationCommand.SetWebGatewayConfiguration, configuration);
		}

		/// <summary>
		/// Represents the handler that is registered to receive configuration changes. Use the <see cref="NetCommandClient.AddEventHandler(System.Int32,object)">AddEventHandler</see> method to register a handler.
		/// </summary>
		public event EventHandler<RemConfigurationChangedEventArgs> ConfigurationChanged
		{
			add
			{
				// Registers the handler remotely under the ConfigurationChanged command id.
				this.AddEventHandler(ServerManagerConfigurationCommand.ConfigurationChanged, value);
			}
			remove
			{
				this.RemoveEventHandler(ServerManagerConfigurationCommand.ConfigurationChanged, value);
			}
		}
	}
	#endregion
}
