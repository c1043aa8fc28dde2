using System;
using RaldeRen.Communication.Authorization;

namespace RaldeRen.Communication
{
	/// <summary>
	/// This connection ensures the client is owner of the channel.
	/// </summary>
	public class OwnerChannelConnection : ChannelConnection
	{
		internal OwnerChannelConnection(Uri channelUri, ChannelClient client) : base(channelUri, client)
		{
		}
		public void Register(ChannelUnregisterMode unregisterMode)
		{
			Client.RegisterChannel(ChannelUri, unregisterMode);
		}

		public void Unregister()
		{
			Client.UnregisterChannel(ChannelUri);
		}

		/// <summary>
		/// async void: callers cannot await completion or catch a failure of the authentication
		/// call.
		/// </summary>
		public async void RegisterWithAuthorization(ChannelUnregisterMode unregisterMode, AuthorizationRoles roles, Uri[] toArray, bool local)
		{
			// Registers first, so the channel exists even when no AuthorizationInfo is present or
			// setting the roles fails.
			Client.RegisterChannel(ChannelUri, unregisterMode);
			if (Client.AuthorizationInfo != null)
			{
				await Client.AuthorizationInfo.SetChannelAuthenticationAsync(ChannelUri, roles, toArray, local)
				.ConfigureAwait(false);
			}
		}
	}
}
