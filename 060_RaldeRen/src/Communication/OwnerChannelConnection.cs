using System;
using RaldeRen.Communication.Authorization;
using RaldeRen.Communication.Diagnostics;
using RaldeRen.Diagnostics;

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
				try
				{
					await Client.AuthorizationInfo.SetChannelAuthenticationAsync(ChannelUri, roles, toArray, local)
					.ConfigureAwait(false);
				}
				catch (Exception ex)
				{
					// The channel stays registered without the roles; no caller can observe this
					// failure, so it is traced.
					ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Exception, ChannelManagerTraceGroups.Connection, ex.ToString());
				}
			}
		}
	}
}
