/*
 * Connects a client to the channel manager on the same machine. The transport follows from the
 * process and the platform: in-process when a ChannelManagerHost exists, otherwise named pipes or
 * loopback TCP, never with SSL.
 */
using System;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using RaldeRen.Communication.TransportChannels.NamedPipes;
using RaldeRen.Communication.TransportChannels.Tcp;
using RaldeRen.Communication.TransportChannels.Local;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Communication
{
	public class LocalChannelClient : AsyncChannelClient
	{
		#region public static properties

		/// <summary>
		/// True once any ChannelManagerHost constructor has stored a non-null manager; the static
		/// property is shared by the whole process.
		/// </summary>
		public static bool IsInProc => ChannelManagerHost.SingletonInstance != null;

		#endregion

		#region private static methods

		private static IChannelManagerTransportFactory GetCommunicationTransport(CommunicationSettings settings)
		{
			if (IsInProc)
			{
				return new ChannelManagerTransportFactoryLocal();
			}

			// On cross-platform systems UseNamedPipes is ignored, and TCP falls back to port 7100
			// when no port is set.
			if (!RaldeRen.RuntimeManagement.OperatingSystemExtensions.IsCrossPlatform(Environment.OSVersion))
			{
				// PERFORMANCE TUNNING
				// Use Named Pipes!
				var tcpPort = settings.LocalTcpPort;
				if (tcpPort == null || settings.UseNamedPipes)
				{
					// Named-Pipes is used as default
					return new ChannelManagerTransportFactoryNamedPipes(
						Constants.DefaultPipeName,
						settings.MaxInitialConnects,
						settings.MaxReconnects,
						settings.ConnectTimeout,
						settings.SendCommandTimeout);
				}
				else
				{
					// Use TCP Sockets!
					return new ChannelManagerTransportFactoryTcp(
					"127.0.0.1",
					(int)tcpPort,
					settings.MaxInitialConnects,
					settings.MaxReconnects,
					settings.ConnectTimeout,
					settings.SendCommandTimeout,
					useSsl: false,
					certificate: null);
				}

			}
			else
			{
				// cross-platform, use TCP
				return new ChannelManagerTransportFactoryTcp(
					"127.0.0.1",
					settings.LocalTcpPort ?? Constants.DefaultTcpPort,
					settings.MaxInitialConnects,
					settings.MaxReconnects,
					settings.ConnectTimeout,
					settings.SendCommandTimeout,
					useSsl: false,
					certificate: null);
			}
		}

		#endregion

		#region constructors

		/// <summary>
		/// Uses a fresh Guid and an empty alias for the client.
		/// </summary>
		public LocalChannelClient(CommunicationSettings settings)
			: base(GetCommunicationTransport(settings), Guid.NewGuid(), false, String.Empty, settings.OrderedRequests)
		{
		}

		public LocalChannelClient(Guid guid, CommunicationSettings settings, string alias)
			: base(GetCommunicationTransport(settings), guid, false, alias, settings.OrderedRequests)
		{
		}

		#endregion
	}
}
