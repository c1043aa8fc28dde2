/*
 * Server side of the channel-manager transport over TCP: it accepts net commands from clients and
 * routes them to the process-wide ChannelManagerHost instance. A Connect request stores a callback
 * entry for the TCP client. The host then reaches that client through the entry, which writes
 * events back on the same stream. Ping requests, other requests and events are handled against the
 * host, and failures while handling requests come back as error responses. When a TCP client
 * disconnects, its entry is removed and the host disconnects that client id.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Communication.TransportChannels.Tcp
{
	/// <summary>
	/// ChannelManagerTransport server endpoint; uses the TCP transport protocol.
	/// </summary>
	public class ChannelManagerTransportTcpEndpoint : NetCommandTcpServerBase, ITransportChannelEndpoint
	{
		#region class members

		/// <summary>
		/// Maps each TCP client to its callback entry; only clients that sent Connect have one, and
		/// the Connect handler first removes entries carrying the same client id.
		/// </summary>
		private readonly ConcurrentDictionary<TcpClient, ClientCallbackEntry> connectedCallbacks = new ConcurrentDictionary<TcpClient, ClientCallbackEntry> ();
		/// <summary>
		/// One serializer serves both the command factory and every outgoing event.
		/// </summary>
		private readonly ChannelManagerTransportNetCommandSerializer serializer = new ChannelManagerTransportNetCommandSerializer ();

		#endregion
		#region constructors /destructors

		/// <summary>
		/// The public constructors pass no certificate; the certificate-taking ones are protected,
		/// for subclasses.
		/// </summary>
		public ChannelManagerTransportTcpEndpoint (int serverPort) : base (serverPort, null, false, SslProtocols.Tls12, false)
		{
		}

		public ChannelManagerTransportTcpEndpoint (IPAddress serverAddress, int serverPort) : base (serverAddress, serverPort, null, false, SslProtocols.Tls12, false)
		{
		}

		protected ChannelManagerTransportTcpEndpoint (
			int serverPort,
			X509Certificate certificate) : base (serverPort, certificate, false, SslProtocols.Tls12, false)
		{
		}

		protected ChannelManagerTransportTcpEndpoint (
			int serverPort,
			X509Certificate certificate,
			bool clientCertificateRequired,
			SslProtocols enabledSslProtocols = SslProtocols.Tls12,
			bool checkCertificateRevocation = false) : base (serverPort, certificate, clientCertificateRequired, enabledSslProtocols, checkCertificateRevocation)
		{
		}

		protected ChannelManagerTransportTcpEndpoint (
			IPAddress serverAddress,
			int serverPort,
			X509Certificate certificate) : base (serverAddress, serverPort, certificate, false, SslProtocols.Tls12, false)
		{
		}

		protected ChannelManagerTransportTcpEndpoint (
			IPAddress serverAddress,
			int serverPort,
			X509Certificate certificate,
			bool clientCertificateRequired,
			SslProtocols enabledSslProtocols = SslProtocols.Tls12,
			bool checkCertificateRevocation = false) : base (serverAddress, serverPort, certificate, clientCertificateRequired, enabledSslProtocols, checkCertificateRevocation)
		{
		}

		#endregion
		#region methods

		public void Start ()
		{
			StartListening ();
		}

		public void Stop ()
		{
			StopListening ();
		}

		protected override INetCommandFactory OnCreateCommandFactory ()
		{
			// Incoming commands are decoded as ChannelManagerTransportCommands with the shared
			// serializer.
			return new NetCommandFactory<ChannelManagerTransportCommands> (serializer);
		}

		protected override void OnClientConnected (TcpClient client, Stream stream)
		{
			base.OnClientConnected (client, stream);
		}

		protected override void OnClientDisconnected (TcpClient client, Stream stream)
		{
			// A client that never sent Connect has no entry, so nothing is reported to the host
			// for it.
			if (connectedCallbacks.TryRemove (client, out ClientCallbackEntry callback))
				ChannelManagerHost.SingletonInstance.Disconnect (callback.ClientInfo.Id);

			base.OnClientDisconnected (client, stream);
		}

		protected override INetCommand OnRequestCommandReceived (TcpClient client, Stream stream, INetCommand command)
		{
			if (command is INetCommandGeneric genericCommand)
			{
				try
				{
					// Requests with another header type fall through to the base handler.
					if (genericCommand.Header is NetCommandHeader<ChannelManagerTransportCommands> cmdHeader)
					{
						if (cmdHeader.Command == ChannelManagerTransportCommands.Connect)
						{
							var clientInfo = genericCommand.GetTypedParameter<ClientInfoTransport> (0);
							//maybe the client was previously connected without a disconnect occurring, so remove it before connecting.
							foreach (var kv in connectedCallbacks)
							{
								if (kv.Value.ClientInfo.Id == clientInfo.Id)
								{
									if (connectedCallbacks.TryRemove(kv.Key, out ClientCallbackEntry callback))
										ChannelManagerHost.SingletonInstance.Disconnect (clientInfo.Id);
								}
							}

							// GetOrAdd keeps an existing entry if this socket already has one; the
							// entry stores the header's command version for later events.
							var callbackChannel = connectedCallbacks.GetOrAdd (client, s => new ClientCallbackEntry () { Client=client, Stream = stream, ClientInfo = clientInfo, EndPoint = this, SupportedCommandVersion= cmdHeader.CommandVersion });
							OnClientConnectToHost (ChannelManagerHost.SingletonInstance, client, clientInfo, callbackChannel);
							// Client connected, return the same because no results are defined for the Connect command
							return new NetCommandGeneric<ChannelManagerTransportCommands>(cmdHeader.Command, CommandDirection.Response, new object[] { }, genericCommand.Serializer, CommandFrameVersion.V1, cmdHeader.CommandVersion);
						}
						else if (cmdHeader.Command== ChannelManagerTransportCommands.Ping)
						{
							// A Ping from a socket without an entry still gets a void response;
							// the host only hears pings from connected clients.
							if (connectedCallbacks.TryGetValue(client, out ClientCallbackEntry callback))
							{
								ChannelManagerHost.SingletonInstance.Ping(callback.ClientInfo);
							}
							// return the same because no results are defined for the Ping command
							return genericCommand.CreateVoidResponse();
						}
						else
						{
							// handle and call reflected method at ChannelManagerHost
							var handler = new GenericCommandHandler<ChannelManager> (ChannelManagerHost.SingletonInstance, genericCommand);
							// Commands the reflected handler can't map fall through to the base
							// handler below.
							if (handler.CanHandleCommand)
							{
								return handler.Invoke ();
							}
						}
					}
				}
				catch (System.Reflection.TargetInvocationException ex)
				{
					// Errors thrown inside the invoked host method arrive wrapped; the response
					// carries the inner exception's HResult, or 0 when there is none, with the
					// wrapper's message.
					return genericCommand.CreateErrorResponse (0, (uint)(ex.InnerException?.HResult ?? 0), "Error handling command. Message=" + ex.Message);
				}
				catch (System.Exception ex)
				{
					// Any other failure, such as a bad Connect parameter, becomes an error
					// response with its HResult cast to uint, so -1 becomes 0xFFFFFFFF.
					return genericCommand.CreateErrorResponse (0, (uint)ex.HResult, "Error handling command. Message=" + ex.Message);
				}
			}

			return base.OnRequestCommandReceived (client, stream, command);
		}

		/// <summary>
		/// Subclasses can override this to act on a connect, for example to check the client,
		/// before registering it with the host or in place of registering it.
		/// </summary>
		protected virtual void OnClientConnectToHost (ChannelManager channelManager, TcpClient tcpClient, ClientInfoTransport client, IChannelManagerCallback callback)
		{
			channelManager.Connect(client, callback);
		}

		protected override void OnEventCommandReceived (TcpClient client, Stream stream, INetCommand command)
		{
			if (command is INetCommandGeneric genericCommand)
			{
				// Events expect no reply, so any handler exception is dropped, and the base
				// handler runs in every case.
				try
				{
					if (genericCommand.Header is NetCommandHeader<ChannelManagerTransportCommands> cmdHeader)
					{
						var handler = new GenericCommandHandler<ChannelManager> (ChannelManagerHost.SingletonInstance, genericCommand);
						if (handler.CanHandleCommand)
						{
							handler.Invoke ();
						}
					}
				}
				catch (System.Exception)
				{
				}
			}
			base.OnEventCommandReceived (client, stream, command);
		}

		#endregion
		#region ClientCallbackEntry

		/// <summary>
		/// The host receives this entry as the client's callback; each notification becomes an
		/// event command written to that client's own stream.
		/// </summary>
		private class ClientCallbackEntry : IChannelManagerCallback
		{
			public ClientInfoTransport ClientInfo { get; set; }
			public TcpClient Client { get; set; }
			public Stream Stream { get; set; }
			public ChannelManagerTransportTcpEndpoint EndPoint { get; set; }
			/// <summary>
			/// Set from the Connect header, so events are framed with the version the client used;
			/// V1 otherwise.
			/// </summary>
			public CommandVersion SupportedCommandVersion { get; set; } = CommandVersion.V1;

			public void OnChannelRegistered (ChannelRegisteredEventArgsTransport e)
			{
				SendEvent (ChannelManagerTransportCommands.OnChannelRegistered, e);
			}
			public void OnChannelUnregistered (ChannelUnregisteredEventArgsTransport e)
			{
				SendEvent (ChannelManagerTransportCommands.OnChannelUnregistered, e);
			}
			public void OnClientJoined (ClientJoinedEventArgsTransport e)
			{
				SendEvent (ChannelManagerTransportCommands.OnClientJoined, e);
			}
			public void OnClientLeft (ClientLeftEventArgsTransport e)
			{
				SendEvent (ChannelManagerTransportCommands.OnClientLeft, e);
			}
			public void OnClientConnected (ClientConnectedEventArgsTransport e)
			{
				SendEvent (ChannelManagerTransportCommands.OnClientConnected, e);
			}
			public void OnClientDisconnected (ClientDisconnectedEventArgsTransport e)
			{
				SendEvent (ChannelManagerTransportCommands.OnClientDisconnected, e);
			}
			public void OnBytesPosted (System.Uri uri, System.Guid sender, SendOrPostBytesDataTransport data)
			{
				SendEvent (ChannelManagerTransportCommands.OnBytesPosted, uri, sender, data);
			}
			public void OnPing()
			{
				SendEvent(ChannelManagerTransportCommands.OnPing);
			}

			/// <summary>
			/// Parameters go out in the order given; OnBytesPosted, for example, sends uri, sender,
			/// then data.
			/// </summary>
			private void SendEvent (ChannelManagerTransportCommands command, params object[] parameter)
			{
				NetCommandGeneric<ChannelManagerTransportCommands> commandOut = new NetCommandGeneric<ChannelManagerTransportCommands> (
					command, CommandDirection.Event, parameter, EndPoint.serializer, CommandFrameVersion.V1, SupportedCommandVersion);
				EndPoint.SendEvent (Client, Stream, commandOut);
			}
		}

		#endregion
	}
}
