/*
 * Factory that holds one set of TCP connection settings and turns them into a channel-manager
 * transport and into client streams. The transport gets the retry counts, the timeouts and this
 * factory itself. Each CreateStream call yields a new, unconnected ChannelManagerStreamTcp
 * carrying the host, the port and the TLS options.
 */
using System;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace RaldeRen.Communication.TransportChannels.Tcp
{
	internal class ChannelManagerTransportFactoryTcp : IChannelManagerTransportFactory
	{
		/// <summary>
		/// The timeouts and retry limits go only to the transport; the stream takes the host, port
		/// and TLS fields.
		/// </summary>
		private readonly TimeSpan connectTimeout;
		private readonly string hostname;
		private readonly int maxInitialConnects;
		private readonly int maxReconnects;
		private readonly int port;
		private readonly bool useSsl;
		private readonly TimeSpan sendCommandTimeout;
		private readonly X509Certificate certificate;
		private readonly SslProtocols enabledSslProtocols;
		private readonly bool checkCertificateRevocation;
		private readonly Func<X509Certificate, X509Chain, SslPolicyErrors, bool> remoteCertificateValidationCallback;

		/// <summary>
		/// Shorthand for a server on the local machine.
		/// </summary>
		public ChannelManagerTransportFactoryTcp (int port, bool useSsl) : this ("localhost", port, useSsl)
		{
		}

		/// <summary>
		/// Takes the retry counts and timeouts from CommunicationSettings.Default, with no client
		/// certificate, TLS 1.2 and no revocation check.
		/// </summary>
		public ChannelManagerTransportFactoryTcp (string hostname, int port, bool useSsl) :
			this (
				hostname,
				port,
				CommunicationSettings.Default.MaxInitialConnects,
				CommunicationSettings.Default.MaxReconnects,
				CommunicationSettings.Default.ConnectTimeout,
				CommunicationSettings.Default.SendCommandTimeout,
				useSsl,
				null)
		{
		}

		public ChannelManagerTransportFactoryTcp (
			string hostname,
			int port,
			int maxInitialConnects,
			int maxReconnects,
			TimeSpan connectTimeout,
			TimeSpan sendCommandTimeout,
			bool useSsl,
			X509Certificate certificate,
			SslProtocols enabledSslProtocols = SslProtocols.Tls12,
			bool checkCertificateRevocation = false,
			Func<X509Certificate, X509Chain, SslPolicyErrors, bool> remoteCertificateValidationCallback = null)
		{
			this.hostname = hostname;
			this.port = port;
			this.maxInitialConnects = maxInitialConnects;
			this.maxReconnects = maxReconnects;
			this.connectTimeout = connectTimeout;
			this.sendCommandTimeout = sendCommandTimeout;
			this.useSsl = useSsl;
			this.certificate = certificate;
			this.enabledSslProtocols = enabledSslProtocols;
			this.checkCertificateRevocation = checkCertificateRevocation;
			this.remoteCertificateValidationCallback = remoteCertificateValidationCallback;
		}

		public IChannelManagerTransport CreateChannelManagerTransport (IChannelManagerCallbackTransport callback)
		{
			return new ChannelManagerTransport (callback, this, maxInitialConnects, maxReconnects, connectTimeout, sendCommandTimeout);
		}

		public ITransportClientStream CreateStream ()
		{
			// Each call returns a separate object that holds no connection until its Connect is
			// called.
			return new ChannelManagerStreamTcp (hostname, port, useSsl, certificate, enabledSslProtocols, checkCertificateRevocation, remoteCertificateValidationCallback);
		}
	}
}
