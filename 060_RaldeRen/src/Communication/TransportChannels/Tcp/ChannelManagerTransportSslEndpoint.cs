/*
 * A TLS endpoint that records a client URI taken from each accepted client certificate and passes
 * it on when that client connects to the ChannelManagerHost singleton. During the handshake,
 * OnCertificateValidationCallback runs either the caller's validator or the base check. If the
 * result is valid and the certificate carries a "URI" subject alternative name, it stores that
 * value keyed by the TcpClient. OnClientConnectToHost later looks the value up, and
 * OnClientDisconnected drops it. The dictionary is therefore only filled between a successful
 * handshake and the disconnect of that client.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using RaldeRen.Runtime.Security;

namespace RaldeRen.Communication.TransportChannels.Tcp
{
    public class ChannelManagerTransportSslEndpoint : ChannelManagerTransportTcpEndpoint, ITransportChannelEndpoint
    {
        /// <summary>
        /// Null in the constructors that take no callback, or when null is passed; the base
        /// validation is used then.
        /// </summary>
        private readonly Func<TcpClient, X509Certificate2, X509Chain, SslPolicyErrors, bool> remoteCertificateValidationCallback;
        
        /// <summary>
        /// A concurrent dictionary, because the handshake, connect and disconnect of different
        /// clients can run on different threads.
        /// </summary>
        private readonly ConcurrentDictionary<TcpClient, Uri> connectedClientUris =
            new ConcurrentDictionary<TcpClient, Uri>();

        public ChannelManagerTransportSslEndpoint(int serverPort, X509Certificate certificate,
            Func<TcpClient, X509Certificate2, X509Chain, SslPolicyErrors, bool> certificateValidationCallback = null)
            : base(serverPort, certificate)
        {
            this.remoteCertificateValidationCallback = certificateValidationCallback;
        }

        public ChannelManagerTransportSslEndpoint(int serverPort, X509Certificate certificate,
            Func<TcpClient, X509Certificate2, X509Chain, SslPolicyErrors, bool> certificateValidationCallback,
            bool clientCertificateRequired,
            SslProtocols enabledSslProtocols,
            bool checkCertificateRevocation)
            : base(serverPort, certificate, clientCertificateRequired, enabledSslProtocols, checkCertificateRevocation)
        {
            this.remoteCertificateValidationCallback = certificateValidationCallback;
        }

        public ChannelManagerTransportSslEndpoint(IPAddress serverAddress, int serverPort, X509Certificate certificate)
            : base(serverAddress, serverPort, certificate)
        {
        }

        public ChannelManagerTransportSslEndpoint(IPAddress serverAddress, int serverPort, X509Certificate certificate,
            bool clientCertificateRequired,
            SslProtocols enabledSslProtocols,
            bool checkCertificateRevocation)
            : base(serverAddress, serverPort, certificate, clientCertificateRequired, enabledSslProtocols,
                checkCertificateRevocation)
        {
        }

        protected override void OnClientDisconnected(TcpClient client, System.IO.Stream stream)
        {
            // The entry is removed before the base handling, so the map never holds a client after
            // it disconnects.
            connectedClientUris.TryRemove(client, out _);
            base.OnClientDisconnected(client, stream);
        }

        protected override void OnClientConnectToHost(ChannelManager channelManager, TcpClient tcpClient,
            ClientInfoTransport clientInfo, IChannelManagerCallback callback)
        {
            Uri clientUri;

            // Clients whose certificate had no URI entry, or that sent no certificate, connect
            // with a null URI.
            clientUri = connectedClientUris.TryGetValue(tcpClient, out var u) ? u : null;

            ChannelManagerHost.SingletonInstance.Connect(clientInfo, callback, clientUri);
        }

        protected override bool OnCertificateValidationCallback(TcpClient client, X509Certificate2 certificate, X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            // A custom callback replaces the base check completely; it is not combined with it.
            bool valid = remoteCertificateValidationCallback == null
                ? base.OnCertificateValidationCallback(client, certificate, chain, sslPolicyErrors)
                : remoteCertificateValidationCallback(client, certificate, chain, sslPolicyErrors);

            // A rejected certificate never stores a URI, and neither does a missing one.
            if (valid && certificate != null)
            {
                if (certificate.GetSubjectAlternativeNames().TryGetValue("URI", out var clientUri))
                {
                    // If the same client validates again, the stored URI is replaced with the new
                    // value.
                    connectedClientUris.AddOrUpdate(client, new Uri(clientUri), (c, u) => { return new Uri(clientUri); });
                }
            }
            return valid;
        }
    }
}
