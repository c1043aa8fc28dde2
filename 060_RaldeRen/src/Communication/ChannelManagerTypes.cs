using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Security.Principal;
using RaldeRen.Communication.Authorization;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication
{
	/// <summary>
	/// Event arguments for the <see cref="ChannelManager.SubscribersChanged"/> event indicating
	/// that a client has subscribed or unsubscribed from this channel manager's events.
	/// </summary>
	public class SubscribersChangedEventArgs : EventArgs
	{
		#region public properties

		/// <summary>
		/// Information about the client who has subscribed or unsubscribed from this channel manager's events.
		/// </summary>
		public ClientInfo Client { get; internal set; }

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a new instance of the SubscribersChangedEventArgs class.
		/// </summary>
		public SubscribersChangedEventArgs()
		{
		}
		#endregion
	}

	/// <summary>
	/// Event arguments for the <see cref="ChannelManager.ConnectionStateChanged"/> event indicating
	/// that a client connection has been initiated or closed.
	/// </summary>
	public class ConnectionStateChangedEventArgs : EventArgs
	{
		#region public properties

		/// <summary>
		/// Information about the client whose connection state has changed.
		/// </summary>
		public ClientInfo Client { get; internal set; }

		/// <summary>
		/// The new and current connection state.
		/// </summary>
		public ConnectionState NewState { get; internal set; }

		/// <summary>
		/// The old and obsolete connection state.
		/// </summary>
		public ConnectionState OldState { get; internal set; }

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a new instance of the ConnectionStateChangedEventArgs class.
		/// </summary>
		public ConnectionStateChangedEventArgs()
		{
		}
		#endregion
	}

	/// <summary>
	/// Event arguments for the <see cref="ChannelManager.ChannelRegistered"/> event indicating
	/// that a new channel has been created.
	/// </summary>
	public class ChannelRegisteredEventArgs : EventArgs
	{
		#region public properties

		/// <summary>
		/// Returns the channel's URI.
		/// </summary>
		public ChannelInfo Channel { get; set; }

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a new instance of the ChannelRegisteredEventArgs class with default values.
		/// </summary>
		public ChannelRegisteredEventArgs()
		{
		}
		#endregion
	}

	/// <summary>
	/// Event arguments for the <see cref="ChannelManager.ChannelUnregistered"/> event indicating
	/// that a channel has been removed and is no longer accessible.
	/// </summary>
	public class ChannelUnregisteredEventArgs : EventArgs
	{
		#region public properties

		/// <summary>
		/// Returns the channel's URI.
		/// </summary>
		public ChannelInfo Channel { get; set; }

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a new instance of the ChannelUnregisteredEventArgs class with default values.
		/// </summary>
		public ChannelUnregisteredEventArgs()
		{
		}
		#endregion
	}

	/// <summary>
	/// Event arguments for the <see cref="ChannelManager.ClientConnected"/> event indicating
	/// that a new client has connected to the channel manager.
	/// </summary>
	public class ClientConnectedEventArgs : EventArgs
	{
		#region public properties

		/// <summary>
		/// Returns information about the client that has connected.
		/// </summary>
		public ClientInfo Client { get; set; }

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a new instance of the ClientConnectedEventArgs class with default values.
		/// </summary>
		public ClientConnectedEventArgs()
		{
		}
		#endregion
	}

	/// <summary>
	/// Event arguments for the <see cref="ChannelManager.ClientJoined"/> event indicating
	/// that a client has joined a channel as a recipient of byte stream data.
	/// </summary>
	public class ClientJoinedEventArgs : EventArgs
	{
		#region public properties

		/// <summary>
		/// Returns the URI of the channel that this client has joined and of which it receives data.
		/// </summary>
		public ChannelInfo Channel { get; set; }

		/// <summary>
		/// The client that joined the channel.
		/// </summary>
		public ClientInfo Client { get; set;}

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a new instance of the ClientJoinedEventArgs class with default values.
		/// </summary>
		public ClientJoinedEventArgs()
		{
		}
		#endregion
	}

	/// <summary>
	/// <para>
	/// Event arguments for the <see cref="ChannelManager.ChannelBytesPosted"/> event indicating
	/// that a client sent data to a channel.
	/// </para>
	/// <para>
	/// If the <see cref="Target"/> equals <see cref="ChannelInfo.AllChannelsUri"/>,
	/// the data was sent to all channels.
	/// </para>
	/// </summary>
	public class ChannelBytesPostedEventArgs : EventArgs
	{
		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ChannelBytesPostedEventArgs"/> class.
		/// </summary>
		/// <param name="target">The target. This is either the URI of the target channel or <see cref="ChannelInfo.AllChannelsUri"/>.</param>
		/// <param name="client">Information about the client sent the data.</param>
		/// <param name="data">The data.</param>
		public ChannelBytesPostedEventArgs(Uri target, ClientInfo client, byte[] data)
		{
			// The data array is stored by reference, not copied, so every subscriber sees the same
			// bytes.
			Target = target;
			Client = client;
			Data = data;
		}

		#endregion

		#region public properties

		/// <summary>
		/// Returns the URI the data was sent to.
		/// </summary>
		/// <remarks>The data was sent to all channels if this is <see cref="ChannelInfo.AllChannelsUri"/>.</remarks>
		public Uri Target { get; }

		/// <summary>
		/// Returns information about the client sending the data.
		/// </summary>
		public ClientInfo Client { get; }

		/// <summary>
		/// Returns the bytes sent to the channel.
		/// </summary>
		/// <remarks>
		/// Do not modify This! The data is shared at multiple locations!
		/// </remarks>
		public byte[] Data { get; }

		#endregion
	}

	#region class ClientLeftEventArgs

	/// <summary>
	/// Event arguments for the <see cref="ChannelManager.ClientLeft"/> event indicating
	/// that a client has left a channel as a recipient of byte stream data.
	/// </summary>
	public class ClientLeftEventArgs : EventArgs
	{
		#region public properties

		/// <summary>
		/// Returns the URI of the channel that this client has joined and of which it receives data.
		/// </summary>
		public ChannelInfo Channel { get; set; }

		/// <summary>
		/// The client that left the channel.
		/// </summary>
		public ClientInfo Client { get; set; }

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a new instance of the ClientLeftEventArgs class with default values.
		/// </summary>
		public ClientLeftEventArgs()
		{
		}
		#endregion
	}

	#endregion

	/// <summary>
	/// Event arguments for the <see cref="ChannelManager.ClientDisconnected"/> event indicating
	/// that a client has disconnected from the channel manager.
	/// </summary>
	public class ClientDisconnectedEventArgs : EventArgs
	{
		#region public properties

		/// <summary>
		/// The client that disconnected.
		/// </summary>
		public ClientInfo Client { get; set; }

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a new instance of the ClientDisconnectedEventArgs class with default values.
		/// </summary>
		public ClientDisconnectedEventArgs()
		{
		}
		#endregion
	}

	#region class ChannelManagerHost

	/// <summary>
	/// Owns the set of transport endpoints and starts or stops them together; endpoints added while
	/// started are started at once.
	/// </summary>
	public class ChannelManagerHost
	{
		#region fields

		/// <summary>
		/// Endpoints in the order they were added; Start and Stop walk this list in that order.
		/// </summary>
		private readonly List<ITransportChannelEndpoint> endpoints = [];

		private bool started;

		#endregion

		#region constructors

		/// <summary>
		/// Creates a fresh ChannelManager and publishes it through the static SingletonInstance.
		/// </summary>
		public ChannelManagerHost() : this(new ChannelManager())
		{
		}

		/// <summary>
		/// Every construction overwrites the static SingletonInstance, so the last host created
		/// wins for the whole process.
		/// </summary>
		public ChannelManagerHost(ChannelManager singletonInstance)
		{
			SingletonInstance = singletonInstance;
		}

		#endregion

		#region public properties

		/// <summary>
		/// LocalChannelClient.IsInProc treats a non-null value here as "the hub runs in this
		/// process".
		/// </summary>
		public static ChannelManager SingletonInstance { get; private set; }

		#endregion

		#region public methods

		/// <summary>
		/// An endpoint added after Start is started immediately so it matches the host state;
		/// adding the same endpoint twice stores it twice.
		/// </summary>
		public void AddTransportChannelEndpoint(ITransportChannelEndpoint endpoint)
		{
			endpoints.Add(endpoint);
			if (started)
			{
				endpoint.Start();
			}
		}

		public void RemoveTransportChannelEndpoint(ITransportChannelEndpoint endpoint)
		{
			// Stop is only called if the endpoint was actually in the list and the host is
			// running, so an unknown endpoint is ignored.
			if (endpoints.Remove(endpoint) && started)
			{
				endpoint.Stop();
			}
		}

		/// <summary>
		/// started is set only after every endpoint started; if one Start throws, later endpoints
		/// stay stopped and the flag stays false.
		/// </summary>
		public void Start()
		{
			foreach (ITransportChannelEndpoint transport in endpoints)
			{
				transport.Start();
			}
			started = true;
		}

		public void Stop()
		{
			// The flag is cleared before stopping, so an endpoint added during or after Stop is
			// not started.
			started = false;
			foreach (ITransportChannelEndpoint transport in endpoints)
			{
				transport.Stop();
			}
		}

		#endregion
	}

	#endregion

	#region class ClientInfo

	/// <summary>
	/// Describes one connected client; the authorization state is guarded by userInfoLock because
	/// it changes after construction.
	/// </summary>
	public class ClientInfo
	{
		#region fields

		private readonly object userInfoLock = new();

		private RaldeRen.Communication.Authorization.AuthorizationRoles roles;

		private Uri clientUri;

		private bool isAuthorized;

		#endregion

		#region constructors

		/// <summary>
		/// Used when the fields are filled in by internal code rather than from a transport object.
		/// </summary>
		internal ClientInfo()
		{
		}

		/// <summary>
		/// Copies only the identity fields; authorization, URI and connection state start at their
		/// defaults until set separately.
		/// </summary>
		internal ClientInfo(ClientInfoTransport transportInfo)
		{
			Id = transportInfo.Id;
			Started = transportInfo.Started;
			Alias = transportInfo.Alias;
			UserName = transportInfo.UserName;
			OSVersion = transportInfo.OSVersion;
			MachineName = transportInfo.MachineName;
			UserDomainName = transportInfo.UserDomainName;
			DotNetVersion = transportInfo.DotNetVersion;
		}

		#endregion

		#region public properties

		public Guid Id { get; internal set; }

		public DateTime Started { get; internal set; }

		public string Alias { get; internal set; }


		public string UserName { get; internal set; }

		public string OSVersion { get; internal set; }

		public string MachineName { get; internal set; }

		public string UserDomainName { get; internal set; }

		public string DotNetVersion { get; internal set; }

		/// <summary>
		/// Read under the lock so it is consistent with the roles written together in
		/// UpdateAuthorization.
		/// </summary>
		public bool IsAuthorized
		{
			get
			{
				lock (userInfoLock)
				{
					return isAuthorized;
				}
			}
		}

		public RaldeRen.Communication.Authorization.AuthorizationRoles AuthorizationRoles
		{
			get
			{
				lock (userInfoLock)
				{
					return roles;
				}
			}
		}

		public Uri Uri
		{
			get
			{
				lock (userInfoLock)
				{
					return clientUri;
				}
			}
		}

		public ConnectionState ConnectionState { get; internal set; }

		#endregion

		#region internal methods

		/// <summary>
		/// Updates all three values atomically; a null URL keeps the previous client URI instead of
		/// clearing it.
		/// </summary>
		internal void UpdateAuthorization(RaldeRen.Communication.Authorization.AuthorizationRoles r, Uri clientUrl, bool authorized)
		{
			lock (userInfoLock)
			{
				isAuthorized = authorized;
				if (clientUrl != null)
				{
					clientUri = clientUrl;
				}
				// Roles are dropped to none whenever the client is not authorized, so an
				// unauthorized client never reports roles.
				roles = authorized ? r : 0;
			}
		}

		#endregion

		#region public methods

		public override string ToString()
		{
			return $"ClientInfo:{Alias}({Id})";
		}

		#endregion

		#region internal methods

		/// <summary>
		/// Builds a new transport object from the current identity fields; authorization is not
		/// included.
		/// </summary>
		internal ClientInfoTransport ToTransport()
		{
			return new ClientInfoTransport
			{
				Id = Id,
				Started = Started,
				Alias = Alias,
				UserName = UserName,
				OSVersion = OSVersion,
				MachineName = MachineName,
				UserDomainName = UserDomainName,
				DotNetVersion = DotNetVersion
			};
		}

		internal InitialClientInfoTransport ToInitialTransport()
		{
			return new InitialClientInfoTransport
			{
				Id = Id,
				Started = Started,
				Alias = Alias,
				UserName = UserName,
				OSVersion = OSVersion,
				MachineName = MachineName,
				UserDomainName = UserDomainName,
				DotNetVersion = DotNetVersion
			};
		}

		#endregion

		#region public methods

		/// <summary>
		/// Snapshots the authorization fields under one lock so the returned object never mixes old
		/// and new values.
		/// </summary>
		public RaldeRen.Communication.Authorization.IUserInfo ToIUserInfo(bool isAuthorizationRequired)
		{
			lock (userInfoLock)
			{
				return new UserInfo
				{
					IsAuthorizationRequired = isAuthorizationRequired,
					MachineName = MachineName,
					ClientUri = clientUri,
					Roles = roles,
					IsAuthorized = isAuthorized,
					UserName = UserName
				};
			}
		}

		#endregion

		#region nested class UserInfo

		private class UserInfo : RaldeRen.Communication.Authorization.IUserInfo
		{
			#region public properties

			public bool IsAuthorizationRequired { get; set; }

			public Uri ClientUri { get; set; }

			public RaldeRen.Communication.Authorization.AuthorizationRoles Roles { get; set; }

			public bool IsAuthorized { get; set; }

			public string MachineName { get; set; }

			public string UserName { get; set; }

			#endregion
		}

		#endregion
	}

	#endregion
}
