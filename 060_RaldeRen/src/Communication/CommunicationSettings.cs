/*
 * Bundles the connection, timeout, transport-choice and SSL options that LocalChannelClient and
 * TcpChannelClient read when they build their transport factories. Being a struct, it is copied on
 * every assignment, so changing a copy taken from Default leaves Default itself untouched.
 */
using System;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using RaldeRen.RuntimeManagement;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Communication
{
	#region struct CommunicationSettings

	/// <summary>
	/// Parameter for several client and host configurations.
	/// </summary>
	public struct CommunicationSettings
	{
		#region constructors

		/// <summary>
		/// Runs for new() and object initializers, but not for default(CommunicationSettings) or
		/// array elements, which keep EnabledSslProtocols at SslProtocols.None.
		/// </summary>
		public CommunicationSettings()
		{
			EnabledSslProtocols = SslProtocols.Tls12;
		}

		#endregion

		#region public properties

		public int MaxInitialConnects { readonly get; set; }

		public int MaxReconnects { readonly get; set; }

		public TimeSpan ConnectTimeout { readonly get; set; }

		public TimeSpan SendCommandTimeout { readonly get; set; }

		public bool OrderedRequests { readonly get; set; }

		/// <summary>
		/// Null leaves the local transport to LocalChannelClient's defaults: named pipes on
		/// non-cross-platform systems, port 7100 otherwise.
		/// </summary>
		public int? LocalTcpPort { readonly get; set; }

		public bool UseNamedPipes { readonly get; set; }

		public bool UseSsl { readonly get; set; }

		public X509Certificate Certificate { readonly get; set; }

		public SslProtocols EnabledSslProtocols { readonly get; set; }

		public bool CheckCertificateRevocation { readonly get; set; }

		public Func<X509Certificate, System.Security.Cryptography.X509Certificates.X509Chain, System.Net.Security.SslPolicyErrors, bool>? RemoteCertificateValidationCallback { readonly get; set; }

		#endregion

		#region public static properties

		/// <summary>
		/// Gets the default settings for retrieving live data.
		/// </summary>
		public static CommunicationSettings Default { get; } = new()
		{
			MaxInitialConnects = TorrerelRegistryKeys.GetMaxInitialConnects(-1),
			MaxReconnects = TorrerelRegistryKeys.GetMaxReconnects(-1),
			ConnectTimeout = TorrerelRegistryKeys.GetConnectionTimeout(Constants.DefaultConnectTimeout),
			SendCommandTimeout = TorrerelRegistryKeys.GetSendCommandTimeout(Constants.DefaultCommandTimeout),
			LocalTcpPort = TorrerelRegistryKeys.GetLocalTcpPort(),
			UseNamedPipes = TorrerelRegistryKeys.GetUseNamedPipes()
		};
		#endregion
	}
	#endregion
}
