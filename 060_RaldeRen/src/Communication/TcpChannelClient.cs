/*
 * Creates channel clients that reach a channel manager over TCP at a given host and port, passing
 * every transport option, SSL included, from CommunicationSettings to
 * ChannelManagerTransportFactoryTcp.
 */
using System;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using RaldeRen.Communication.TransportChannels.Tcp;

namespace RaldeRen.Communication
{
	public class TcpChannelClient : AsyncChannelClient
	{
		#region constructors
		/// <summary>
		/// Each instance gets a fresh Guid; the SSL flag, certificate, protocols, revocation check
		/// and validation callback all come from settings.
		/// </summary>
		public TcpChannelClient(string hostname, int port, CommunicationSettings settings, string alias)
			: base(new ChannelManagerTransportFactoryTcp(hostname, port,
					settings.MaxInitialConnects, settings.MaxReconnects, settings.ConnectTimeout, settings.SendCommandTimeout,
					settings.UseSsl, settings.Certificate, settings.EnabledSslProtocols, settings.CheckCertificateRevocation, settings.RemoteCertificateValidationCallback), 
				   Guid.NewGuid(), true, alias, settings.OrderedRequests)
		{
		}

		/// <summary>
		/// Marked as an error, so any call fails to compile; its body passes only the SSL flag and
		/// certificate, leaving out protocols, revocation and callback.
		/// </summary>
		[Obsolete("This constructor is obsolete. Configure SSL via CommunicationSettings instead.", true)]
		public TcpChannelClient(string hostname, int port, CommunicationSettings settings, string alias, bool useSsl, X509Certificate certificate)
			: base(new ChannelManagerTransportFactoryTcp(hostname, port,
					settings.MaxInitialConnects, settings.MaxReconnects, settings.ConnectTimeout, settings.SendCommandTimeout,
					useSsl, certificate),
				Guid.NewGuid(), true, alias, settings.OrderedRequests)
		{
		}


		/// <summary>
		/// Same as the first constructor, except that the caller supplies the client's Guid instead
		/// of a new one.
		/// </summary>
		public TcpChannelClient(Guid guid, string hostname, int port, CommunicationSettings settings, string alias)
			: base(new ChannelManagerTransportFactoryTcp(hostname, port,
					settings.MaxInitialConnects, settings.MaxReconnects, settings.ConnectTimeout, settings.SendCommandTimeout,
					settings.UseSsl, settings.Certificate, settings.EnabledSslProtocols, settings.CheckCertificateRevocation, settings.RemoteCertificateValidationCallback), 
				    guid, true, alias, settings.OrderedRequests)
		{
		}

		/// <summary>
		/// A compile-time error like the other obsolete overload, here with a Guid supplied by the
		/// caller.
		/// </summary>
		[Obsolete("This constructor is obsolete. Configure SSL via CommunicationSettings instead.", true)]
		public TcpChannelClient(Guid guid, string hostname, int port, CommunicationSettings settings, string alias, bool useSsl, X509Certificate certificate)
		: base(new ChannelManagerTransportFactoryTcp(hostname, port,
				settings.MaxInitialConnects, settings.MaxReconnects, settings.ConnectTimeout, settings.SendCommandTimeout,
				useSsl, certificate),
			guid, true, alias, settings.OrderedRequests)
		{
		}
		#endregion
	}
}
