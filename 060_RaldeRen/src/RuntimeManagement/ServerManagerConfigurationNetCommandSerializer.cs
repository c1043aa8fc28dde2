/*
 * Adds to the known type cache the configuration records, enums and event args that
 * ServerManagerConfigurationProxy sends and receives through its commands and its
 * ConfigurationChanged event. Unlike the project registration and project manager serializers, it
 * derives from NetCommandSerializer.
 */
using RaldeRen.Communication.NetCommand.Commands;
using static RaldeRen.Runtime.Shared.DirectoryUtil;
using RaldeRen.WebGateway;

namespace RaldeRen.RuntimeManagement
{
	#region ServerManagerConfigurationNetCommandSerializer
	/// <summary>
	/// Represents the ServerManagerConfigurationNetCommandSerializer.
	/// </summary>
	public class ServerManagerConfigurationNetCommandSerializer : NetCommandSerializer
	{
		protected override void OnAddInterfaceTypes(KnownTypeCache typeCache)
		{
			typeCache.AddType<RemServerManagerInfo>();
			typeCache.AddType<RemServerManagerConfiguration>();
			typeCache.AddType<RemTcpEndpointConfiguration>();
			typeCache.AddType<RemProjectsSearchDirectoryConfiguration>();
			typeCache.AddType<RemSpecialFolderValue>();
			typeCache.AddType<RemProjectSearchPath>();
			typeCache.AddType<SpecialFolder>();
			// Registered so that ConfigurationChanged notifications can carry their arguments.
			typeCache.AddType<RemConfigurationChangedEventArgs>();
			typeCache.AddType<RemServerManagerRuntimeHandling>();
			typeCache.AddType<RemWebGatewayConfiguration>();
			typeCache.AddType<WebGatewayMode>();
			typeCache.AddType<RemWebServerConfiguration>();
			typeCache.AddType<RemTcpEndpointConfiguration2>();
		}
	}
	#endregion
}
