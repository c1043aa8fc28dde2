/*
 * An abstract TCP server that accepts clients, optionally wraps each in an SslStream, and reads
 * NetCommand frames in a separate async loop per client. Each request is answered with the command
 * that OnRequestCommandReceived returns, and event commands go to OnEventCommandReceived. The
 * shared state is connectedClients, a list of (client, stream) pairs, plus the listening flag;
 * both are changed only under the list's SyncRoot lock. StartListening must run first: it creates
 * the command factory that every read loop uses and starts the accept chain, in which each accept
 * callback starts the next one while listening is true. BroadcastEvent and SendEvent push events
 * to registered clients. Any write failure unregisters and closes that client.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication.Diagnostics;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.TransportChannels.Tcp
{
    /// <summary>
    /// Abstract base class for a tcp server
    /// </summary>
    public abstract class NetCommandTcpServerBase
    {
        /// <summary>
        /// Null means plain TCP. Otherwise, every accepted client is wrapped in an SslStream and
        /// this certificate authenticates the server.
        /// </summary>
        private readonly X509Certificate certificate;
        private readonly bool clientCertificateRequired;
        private readonly SslProtocols enabledSslProtocols;
        private readonly bool checkCertificateRevocation;
        /// <summary>
        /// Set by StartListening and read by every client read loop.
        /// </summary>
        private INetCommandFactory commandFactory;
        /// <summary>
        /// The stream in each pair is the SslStream when TLS is used, otherwise the raw network
        /// stream. Lookups use Tuple equality, so a new pair built from the same client and stream
        /// objects matches the stored one.
        /// </summary>
        private readonly List<Tuple<TcpClient, Stream>> connectedClients = new List<Tuple<TcpClient, Stream>>();
        private readonly TcpListener tcpListener;
        /// <summary>
        /// Read by the accept callback and cleared by StopListening, both under the same lock, so
        /// no new accept is started after a stop.
        /// </summary>
        private bool listening;

        protected abstract INetCommandFactory OnCreateCommandFactory();

        internal NetCommandTcpServerBase(int serverPort, X509Certificate certificate = null,
            bool clientCertificateRequired = false,
            SslProtocols enabledSslProtocols = SslProtocols.Tls12,
            bool checkCertificateRevocation = false)
        {
            this.certificate = certificate;
            this.clientCertificateRequired = clientCertificateRequired;
            this.enabledSslProtocols = enabledSslProtocols;
            this.checkCertificateRevocation = checkCertificateRevocation;

            // IPAddress.Any accepts connections on every local interface. Nothing listens until
            // StartListening is called.
            tcpListener = new TcpListener(IPAddress.Any, serverPort);
        }

        internal NetCommandTcpServerBase(IPAddress serverAddress, int serverPort, X509Certificate certificate = null,
            bool clientCertificateRequired = false,
            SslProtocols enabledSslProtocols = SslProtocols.Tls12,
            bool checkCertificateRevocation = false)
        {
            if (serverAddress == null)
            {
                throw new ArgumentNullException("serverAddress");
            }

            this.certificate = certificate;
            this.clientCertificateRequired = clientCertificateRequired;
            this.enabledSslProtocols = enabledSslProtocols;
            this.checkCertificateRevocation = checkCertificateRevocation;

            tcpListener = new TcpListener(serverAddress, serverPort);
        }


        /// <summary>
        /// Matches on the remote IP and port. Returns null when nothing matches; SingleOrDefault
        /// throws InvalidOperationException if more than one pair matches.
        /// </summary>
        public Tuple<TcpClient, Stream> FindClient(IPAddress clientAddress, int clientPort)
        {
            lock (((System.Collections.ICollection)connectedClients).SyncRoot)
            {
                return connectedClients.SingleOrDefault(cl =>
                {
                    var ep = (IPEndPoint)cl.Item1.Client.RemoteEndPoint;

                    return ep.Address.Equals(clientAddress) && ep.Port == clientPort;
                });
            }
        }

        /// <summary>
        /// Start listening for connection requests
        /// </summary>
        public void StartListening()
        {
            if (tcpListener == null)
            {
                throw new InvalidOperationException("tcpListener is null");
            }

            // Created before the listener starts, so the first accepted client already has a
            // factory to read with.
            commandFactory = OnCreateCommandFactory();
            tcpListener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.IpTimeToLive, true);

            lock (((System.Collections.ICollection)connectedClients).SyncRoot)
            {
                // Starting the listener and setting the flag as one locked step keeps the accept
                // callback from seeing a started listener with listening still false.
                tcpListener.Start();
                listening = true;
            }

            // Only the first accept is started here; every later one is started from the finally
            // block of the accept callback.
            tcpListener.BeginAcceptTcpClient(OnClientConnected, null);
            var certificateInformation = certificate != null ? "(Ssl enabled)" : string.Empty;
            ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection,
                $"Tcp server started {certificateInformation} listening on endpoint {tcpListener.LocalEndpoint}");
        }

        /// <summary>
        /// Stop listening for additional connection requests
        /// </summary>
        public void StopListening()
        {
            if (tcpListener == null)
            {
                throw new InvalidOperationException("tcpListener is null");
            }

            lock (((System.Collections.ICollection)connectedClients).SyncRoot)
            {
                // The flag is cleared before Stop. A pending accept then fails into the callback,
                // and its finally block sees false and does not start a new accept.
                listening = false;
                tcpListener.Stop();

                foreach (var client in connectedClients)
                {
                    // Closing each stream makes that client's pending read fail, which ends its
                    // read loop.
                    client.Item2.Close();
                    client.Item1.Close();
                }

                // After the list is cleared, the OnClientDisconnected calls made by the ending
                // read loops find no entry, so they close nothing more and raise no
                // ClientDisconnected event.
                connectedClients.Clear();
            }
        }

        private void OnClientConnected(IAsyncResult ar)
        {
            try
            {
                var client = tcpListener.EndAcceptTcpClient(ar);

                // Turns off Nagle batching so small command frames are sent without delay.
                client.NoDelay = true;

                // The task is not awaited: the callback returns at once and the client's loop runs
                // on by itself, catching its own exceptions.
                OnProcessClientAsync(client).ConfigureAwait(false);
            }
            catch (SocketException)
            {
                // Stop() called while AcceptTcpClient was blocking
                return;
            }
            catch (ObjectDisposedException)
            {
                // Stop() and Dispose() was called while AcceptTcpClient was blocking
                return;
            }
            catch (InvalidOperationException)
            {
                return;
            }
            finally
            {
                // Runs after both success and the early returns, so one failed accept does not end
                // the accept chain while the server is still listening.
                lock (((System.Collections.ICollection)connectedClients).SyncRoot)
                {
                    if (listening)
                    {
                        tcpListener.BeginAcceptTcpClient(OnClientConnected, null);
                    }
                }
            }
        }

        protected virtual void OnClientConnected(TcpClient client, Stream stream)
        {
            lock (((System.Collections.ICollection)connectedClients).SyncRoot)
            {
                var clientTuple = Tuple.Create(client, stream);

                // The same pair is never added twice, and the ClientConnected event fires only
                // when a pair is actually added.
                if (!connectedClients.Contains(clientTuple))
                {
                    connectedClients.Add(clientTuple);
                    ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational,
                        ChannelManagerTraceGroups.Connection,
                        string.Format(CultureInfo.InvariantCulture, "Client connected: Tcp | RemoteEndPoint={0}",
                            client.Client.RemoteEndPoint));

                    // Copying to a local means the null check and the call use the same delegate.
                    // Handlers run while the list lock is held, so a slow handler delays other
                    // connects, disconnects and sends.
                    var eventHandler = ClientConnected;
                    eventHandler?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        protected virtual bool OnCertificateValidationCallback(TcpClient client,
            X509Certificate2 certificate,
            X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            // Example: with no client certificate required, RemoteCertificateNotAvailable alone
            // passes. The same flag combined with RemoteCertificateChainErrors does not equal that
            // single value, so the certificate is rejected. When a certificate is required, only
            // None passes.
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }

            return !clientCertificateRequired && sslPolicyErrors == SslPolicyErrors.RemoteCertificateNotAvailable;
        }

        /// <summary>
        /// Processes incoming connection requests. Initiate authentication, if required and switch to asynchronous
        /// communication mode.
        /// </summary>
        /// <param name="client">Client connection instance</param>
        private async Task OnProcessClientAsync(TcpClient client)
        {
            // With leaveInnerStreamOpen set to false, closing the SslStream also closes the
            // network stream. The callback turns the peer certificate into an X509Certificate2, or
            // passes null when the peer sent none.
            Stream stream = certificate == null
                ? client.GetStream()
                : new SslStream(client.GetStream(), false,
                    (o, x509, c, ssl) => OnCertificateValidationCallback(client,
                        x509 != null ? new X509Certificate2(x509) : null, c, ssl));

            try
            {
                // authentication if required
                if (stream is SslStream sslStream)
                {
                    // A failed handshake throws, for example when the validation callback returns
                    // false. The catch-all then ends the method and the finally block closes the
                    // connection, before the client was ever registered or announced.
                    await sslStream.AuthenticateAsServerAsync(certificate, clientCertificateRequired,
                        enabledSslProtocols, checkCertificateRevocation).ConfigureAwait(false);

                    // Display the properties and settings for the authenticated stream.
                    DisplaySecurityLevel(sslStream);
                    DisplaySecurityServices(sslStream);
                    DisplayCertificateInformation(sslStream);
                    DisplayStreamProperties(sslStream);
                }

                // Registration happens only after authentication, so broadcasts never reach a
                // stream that has not finished its handshake.
                OnClientConnected(client, stream);

                // Commands from one client are read and handled one at a time, so its responses go
                // out in the order of its requests.
                while (client.Connected)
                {
                    var receivedCommand = await NetCommandHelper.ReadNetCommandAsync(commandFactory, stream, CancellationToken.None).ConfigureAwait(false);

                    // A null command or header is taken as the end of the connection.
                    if (receivedCommand == null || receivedCommand.Header == null)
                    {
                        // The finally block calls OnClientDisconnected again. By then the pair is
                        // gone, so that second call does nothing.
                        OnClientDisconnected(client, stream);
                        return;
                    }

                    // If this call drops the client after a write error, the client is closed and
                    // Connected becomes false, which ends the loop.
                    OnCommandReceived(client, stream, receivedCommand);
                }
            }
            catch (IOException)
            {
                //Read command failed or client disconnected while writing the response
                return;
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (InvalidOperationException)
            {
                return;
            }
            catch
            {
                // Any other exception, such as a handshake failure or a null response from an
                // override, ends this client's loop without reporting it.
                return;
            }
            finally
            {
                // Covers every exit path. Closing a stream or client that is already closed again
                // has no further effect.
                OnClientDisconnected(client, stream);
                stream.Close();
                client.Close();
            }
        }

        /// <summary>
        /// This method and the next three only write trace output about the negotiated TLS session;
        /// they run once per authenticated client.
        /// </summary>
        private static void DisplaySecurityLevel(SslStream stream)
        {
            ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection,
                "Hash: {0} strength {1}", stream.HashAlgorithm, stream.HashStrength);
            ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection,
                "Key exchange: {0} strength {1}", stream.KeyExchangeAlgorithm, stream.KeyExchangeStrength);
            ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection,
                "Protocol: {0}", stream.SslProtocol);
        }

        private static void DisplaySecurityServices(SslStream stream)
        {
            ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection,
                "Is authenticated: {0} as server? {1}", stream.IsAuthenticated, stream.IsServer);
            ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection,
                "IsSigned: {0}", stream.IsSigned);
            ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection,
                "Is Encrypted: {0}", stream.IsEncrypted);
        }

        private static void DisplayStreamProperties(SslStream stream)
        {
            ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection,
                "Can read: {0}, write {1}", stream.CanRead, stream.CanWrite);
            ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection,
                "Can timeout: {0}", stream.CanTimeout);
        }

        private static void DisplayCertificateInformation(SslStream stream)
        {
            ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection,
                "Certificate revocation list checked: {0}", stream.CheckCertRevocationStatus);

            X509Certificate localCertificate = stream.LocalCertificate;

            if (stream.LocalCertificate != null)
            {
                ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection,
                    "Local cert was issued to {0} and is valid from {1} until {2}.",
                    localCertificate.Subject,
                    localCertificate.GetEffectiveDateString(),
                    localCertificate.GetExpirationDateString());
            }
            else
            {
                ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection,
                    "Local certificate is null.");
            }

            X509Certificate remoteCertificate = stream.RemoteCertificate;

            if (remoteCertificate != null)
            {
                ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection,
                    "Remote cert was issued to {0} and is valid from {1} until {2}.",
                    remoteCertificate.Subject,
                    remoteCertificate.GetEffectiveDateString(),
                    remoteCertificate.GetExpirationDateString());
            }
            else
            {
                ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTraceGroups.Connection,
                    "Remote certificate is null.");
            }
        }

        private void OnCommandReceived(TcpClient client, Stream clientStream, INetCommand receivedCommand)
        {
            try
            {
                // For requests, the measured time covers both the handler and writing the
                // response.
                var sw = Stopwatch.StartNew();

                if (receivedCommand.Header.CommandDirection == CommandDirection.Request)
                {
                    var respondCommand = OnRequestCommandReceived(client, clientStream, receivedCommand);
                    // Copying the RequestId lets the client pair this response with its request.
                    respondCommand.Header.RequestId = receivedCommand.Header.RequestId;

                    // Written directly on the client's stream, with no lock on the list.
                    NetCommandHelper.WriteNetCommand(respondCommand, clientStream);
                    sw.Stop();

                    ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Verbose,
                        ChannelManagerTraceGroups.Transfer,
                        string.Format(CultureInfo.InvariantCulture,
                            "NetCommandServerTcpBase.OnRequestCommandReceived: LocalEndPoint={0}, RemoteEndPoint={1}, Duration={2} ms, RequestCommand={3}, ResponseCommand={4}",
                            client.Client.LocalEndPoint, client.Client.RemoteEndPoint,
                            sw.ElapsedMilliseconds, receivedCommand, respondCommand));
                }
                else if (receivedCommand.Header.CommandDirection == CommandDirection.Response)
                {
                    // Caught below, so a client that sends a response command is disconnected.
                    throw new InvalidOperationException("server cannot receive responses");
                }
                else if (receivedCommand.Header.CommandDirection == CommandDirection.Event)
                {
                    // Events get no reply. A direction not handled by any branch is ignored
                    // without a trace.
                    OnEventCommandReceived(client, clientStream, receivedCommand);
                    sw.Stop();

                    ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Verbose,
                        ChannelManagerTraceGroups.Transfer,
                        string.Format(CultureInfo.InvariantCulture,
                            "NetCommandServerTcpBase.OnEventCommandReceived: LocalEndPoint={0}, RemoteEndPoint={1}, Duration={2} ms, EventCommand={3}",
                            client.Client.LocalEndPoint, client.Client.RemoteEndPoint,
                            sw.ElapsedMilliseconds, receivedCommand));
                }
            }
            catch (IOException)
            {
                //RequestCommand failed or client disconnected while writing the response
                OnClientDisconnected(client, clientStream);
            }
            catch (ObjectDisposedException)
            {
                OnClientDisconnected(client, clientStream);
            }
            catch (InvalidOperationException)
            {
                OnClientDisconnected(client, clientStream);
            }
        }

        protected virtual INetCommand OnRequestCommandReceived(TcpClient client, Stream stream, INetCommand command)
        {
            // Unless a subclass overrides this, every request is answered with an "Unknown
            // Request" error response, using codes 0 and 0.
            return command.CreateErrorResponse(0u, 0u, "Unknown Request");
        }

        protected virtual void OnEventCommandReceived(TcpClient client, Stream stream, INetCommand command)
        {
        }

        public event EventHandler<EventArgs> ClientConnected;

        /// <summary>
        /// Only a registered pair is closed and announced. Repeated calls for the same pair, and
        /// calls for pairs removed by StopListening, do nothing, so the catch blocks and the
        /// finally block can all call this.
        /// </summary>
        protected virtual void OnClientDisconnected(TcpClient client, Stream stream)
        {
            if (client == null)
            {
                throw new ArgumentNullException("client");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            lock (((System.Collections.ICollection)connectedClients).SyncRoot)
            {
                var clientTuple = Tuple.Create(client, stream);

                if (connectedClients.Contains(clientTuple))
                {
                    ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Informational,
                        ChannelManagerTraceGroups.Connection,
                        string.Format(CultureInfo.InvariantCulture, "Client disconnected: Tcp | RemoteEndPoint={0}",
                            client.Client.RemoteEndPoint));

                    connectedClients.Remove(clientTuple);
                    stream.Close();
                    client.Close();

                    var eventHandler = ClientDisconnected;
                    eventHandler?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler<EventArgs> ClientDisconnected;

        /// <summary>
        /// Rejects null and non-event commands before anything is sent.
        /// </summary>
        public void BroadcastEvent(INetCommand eventCommand)
        {
            if (eventCommand == null)
            {
                throw new ArgumentNullException("eventCommand");
            }

            if (eventCommand.Header.CommandDirection != CommandDirection.Event)
            {
                throw new InvalidOperationException("CommandDirection != CommandDirection.Event");
            }

            lock (((System.Collections.ICollection)connectedClients).SyncRoot)
            {
                // Iterates over a copy because a failed write calls OnClientDisconnected, which
                // removes the pair from the live list during the loop. The lock can be re-entered
                // by the same thread, so that nested call does not block.
                foreach (Tuple<TcpClient, Stream> client in connectedClients.ToList())
                {
                    try
                    {
                        NetCommandHelper.WriteNetCommand(eventCommand, client.Item2);
                    }
                    catch (IOException)
                    {
                        // A failing client is dropped and the broadcast goes on to the remaining
                        // clients.
                        OnClientDisconnected(client.Item1, client.Item2);
                    }
                    catch (ObjectDisposedException)
                    {
                        OnClientDisconnected(client.Item1, client.Item2);
                    }
                    catch (InvalidOperationException)
                    {
                        OnClientDisconnected(client.Item1, client.Item2);
                    }
                }
            }
        }

        public void SendEvent(IPAddress clientAddress, int clientPort, INetCommand eventCommand)
        {
            if (clientAddress == null)
            {
                throw new ArgumentNullException("clientAddress");
            }

            // The lookup takes the lock but the send that follows does not, so the client can
            // disconnect in between; in that case the write error path runs.
            Tuple<TcpClient, Stream> clientTuple = FindClient(clientAddress, clientPort);
            if (clientTuple?.Item1 == null)
            {
                throw new InvalidOperationException($"Couldn't find client. Address={clientAddress}:{clientPort}");
            }

            SendEvent(clientTuple.Item1, clientTuple.Item2, eventCommand);
        }

        /// <summary>
        /// Write failures are not passed to the caller: the client is dropped and the method
        /// returns normally.
        /// </summary>
        public void SendEvent(TcpClient client, Stream clientStream, INetCommand eventCommand)
        {
            if (client == null)
            {
                throw new ArgumentNullException("client");
            }

            if (clientStream == null)
            {
                throw new ArgumentNullException("clientStream");
            }

            if (eventCommand == null)
            {
                throw new ArgumentNullException("eventCommand");
            }

            if (eventCommand.Header.CommandDirection != CommandDirection.Event)
            {
                throw new InvalidOperationException("CommandDirection != CommandDirection.Event");
            }

            try
            {
                NetCommandHelper.WriteNetCommand(eventCommand, clientStream);
            }
            catch (IOException)
            {
                OnClientDisconnected(client, clientStream);
            }
            catch (ObjectDisposedException)
            {
                OnClientDisconnected(client, clientStream);
            }
            catch (InvalidOperationException)
            {
                OnClientDisconnected(client, clientStream);
            }
        }
    }
}
