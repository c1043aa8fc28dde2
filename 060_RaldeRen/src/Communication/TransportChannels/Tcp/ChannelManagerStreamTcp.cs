/*
 * Client-side TCP stream for the channel-manager transport. Connect opens a TCP connection within
 * a timeout, can wrap it in TLS and authenticate against the server address, and exposes the
 * result through UnderlyingStream. Close disposes the stream and the client, and a later Connect
 * then builds a fresh TcpClient. Connection settings are fixed at construction; only the client
 * and the stream change.
 */
using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace RaldeRen.Communication.TransportChannels.Tcp
{
	internal class ChannelManagerStreamTcp : ITransportClientStream
	{
		#region constructors/destructors

		public ChannelManagerStreamTcp (
			string serverAddress,
			int serverPort,
			bool useSsl = false,
			X509Certificate certificate = null,
			SslProtocols enabledSslProtocols = SslProtocols.Tls12,
			bool checkCertificateRevocation = false,
			Func<X509Certificate, X509Chain, SslPolicyErrors, bool> remoteCertificateValidationCallback = null)
		{
			this.serverAddress = serverAddress;
			this.serverPort = serverPort;
			this.useSsl = useSsl;
			this.certificate = certificate;
			this.enabledSslProtocols = enabledSslProtocols;
			this.checkCertificateRevocation = checkCertificateRevocation;
			this.remoteCertificateValidationCallback = remoteCertificateValidationCallback;
		}

		#endregion
		#region fields

		private Stream networkStream;
		private TcpClient tcpClient;

		private readonly string serverAddress;
		private readonly int serverPort;
		private readonly bool useSsl;
		private readonly X509Certificate certificate;
		private readonly SslProtocols enabledSslProtocols;
		private readonly bool checkCertificateRevocation;
		private readonly Func<X509Certificate, X509Chain, SslPolicyErrors, bool> remoteCertificateValidationCallback;

		#endregion
		#region properties

		public bool IsConnected
		{
			get
			{
				// Reports the socket's last known state, so it reads false before Connect, after
				// Close and after a timed-out attempt.
				return tcpClient != null && tcpClient.Client != null && tcpClient.Client.Connected;
			}
		}

		#endregion
		#region methods

		public void Connect (int millisecondsTimeout)
		{
			if (serverAddress == null)
				throw new InvalidOperationException ("ServerAddress is null.");

			// A client left over from an earlier call is reused; after a timeout or Close it is
			// null and a new one is created.
			if (tcpClient == null)
			{
				tcpClient = new TcpClient ();
				//trying to get rid of 200ms delay
				tcpClient.NoDelay = true;
			}

			var ar = tcpClient.BeginConnect (serverAddress, serverPort, null, null);
			try
			{
				if (!ar.AsyncWaitHandle.WaitOne (millisecondsTimeout))
				{
					// The client is closed and cleared so that a retry starts with a new socket
					// rather than one still mid-connect.
					tcpClient.Close ();
					tcpClient = null;
					throw new TimeoutException ("ConnectTimeout");
				}
			}
			finally
			{
				var handle = ar.AsyncWaitHandle;
				if (handle != null)
					handle.Close ();
			}
			// Completes the connect and rethrows any socket error, such as a refused connection,
			// to the caller.
			tcpClient.EndConnect (ar);

			// With leaveInnerStreamOpen false, closing the SslStream also closes the network
			// stream beneath it.
			Stream stream = useSsl ? new SslStream (tcpClient.GetStream (), leaveInnerStreamOpen: false, userCertificateValidationCallback: OnCertificateValidation) : (Stream)tcpClient.GetStream ();

			if (stream is SslStream sslStream)
			{
				var clientCertificates = certificate != null ? new X509CertificateCollection (new[] { certificate }) : new X509CertificateCollection ();
				// The server address is the target host, so the certificate name check compares
				// against it.
				sslStream.AuthenticateAsClient (serverAddress, clientCertificates, enabledSslProtocols, checkCertificateRevocation);
			}

			networkStream = stream;
		}

		private bool OnCertificateValidation (object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			// A supplied callback decides alone; without one, the server certificate passes only
			// when there are no policy errors.
			return remoteCertificateValidationCallback?.Invoke (cert, chain, sslPolicyErrors) ?? sslPolicyErrors == SslPolicyErrors.None;
		}

		public void Close ()
		{
			if (networkStream != null)
			{
				networkStream.Close ();
				networkStream = null;
			}

			if (tcpClient != null)
			{
				tcpClient.Close ();
				tcpClient = null;
			}
		}

		public Stream UnderlyingStream
		{
			get
			{
				return networkStream;
			}
		}

		#endregion
	}
}
