/*
 * Runs one WebSocket session and the gateway connection bound to it. WebGatewaySession creates and
 * registers a WebGatewayConnection through WebGatewayService, then runs a send loop that drains an
 * unbounded channel onto the socket and a receive loop that reassembles frames into UTF-8 text.
 * Each received text goes to WebGatewayConnection.OnMessageReceived, which hands it to its
 * MessageHandler, and replies flow back through SendMessage into the channel. Closing through the
 * handler, Dispose or CloseAllSessions cancels the session token, which ends both loops and leads
 * to the connection being removed and disposed.
 */
using RaldeRen.Diagnostics;
using RaldeRen.Runtime.Shared;
using RaldeRen.WebGateway.AspNetCore;
using RaldeRen.WebGateway.Diagnostics;
using RaldeRen.WebGateway.Handler;
using RaldeRen.WebGateway.Serialization;
using RaldeRen.WebGateway.Services;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace RaldeRen.WebGateway
{
	public class WebGatewayConnection : IEquatable<WebGatewayConnection>, IDisposable
	{
		/// <summary>
		/// Shared across instances; Interlocked.Increment gives each connection its own Id, the
		/// first being 1, and Equals compares only that Id.
		/// </summary>
		private static int instanceCounter = 0;

		private volatile bool isClosed = false;
		private Action<string> sendMessageAction;
		private readonly Action closeConnectionAction;
		private MessageHandler messageHandler;

		public int Id { get; }
		public WebGatewayConnectionInfo ConnectionInfo { get; set; }
		/// <summary>
		/// The exclusive scheduler of the pair runs at most one task at a time and is used to
		/// serialize attach and detach messages.
		/// </summary>
		private readonly TaskFactory exclusiveTaskFactory = new TaskFactory( new ConcurrentExclusiveSchedulerPair( TaskScheduler.Default, 1 ).ExclusiveScheduler );

		internal WebGatewayConnection( Action<string> sendMessageAction, Action closeConnectionAction, WebGatewayServiceConfig config, IJsonSerializer serializer, string webClientIp, WebGatewayOptions options )
		{
			Guard.ThrowIfArgumentNull( nameof( sendMessageAction ), sendMessageAction );
			Guard.ThrowIfArgumentNull( nameof( closeConnectionAction ), closeConnectionAction );

			Id = Interlocked.Increment( ref instanceCounter );
			// Outgoing messages are dropped once the connection is closed, so the handler can keep
			// calling SendMessage during shutdown.
			this.sendMessageAction = msg =>
			{
				if( !isClosed )
				{
					sendMessageAction( msg );
				}
			};
			this.closeConnectionAction = closeConnectionAction;
			// The handler sends through SendMessage, so its output also passes the closed check
			// above.
			this.messageHandler = new MessageHandler( SendMessage, config, serializer, webClientIp, options );
			this.messageHandler.ConnectionCloseRequested += HandleConnectionCloseRequested;
		}

		private void HandleConnectionCloseRequested( object sender, string closeReason )
		{
			Close( closeReason );
		}

		/// <summary>
		/// Only the first call acts. The trace level is Warning when a reason is given and Info for
		/// a null or blank one, as from Dispose, and the close callback runs before the handler is
		/// stopped.
		/// </summary>
		public void Close( string closeReason )
		{
			if( isClosed )
				return;

			isClosed = true;

			DebugTrace.WriteLine( string.IsNullOrWhiteSpace( closeReason ) ? DebugTraceLevel.Info : DebugTraceLevel.Warning, "WebGateway", WebGatewayTraceGroups.Error,
				$"Closing connection.. (reason='{closeReason}', client IP:Port={ConnectionInfo?.ClientIPAddress}, ID={Id})" );
			closeConnectionAction?.Invoke();
			messageHandler?.Stop();
		}

		public void SendMessage( string message )
		{
			sendMessageAction?.Invoke( message );
		}

		#region IDisposable..
		/// <summary>
		/// Nulling the handler and the send action makes later OnMessageReceived calls return early
		/// and turns SendMessage into a no-op.
		/// </summary>
		public void Dispose()
		{
			Close( null );
			if( messageHandler != null )
			{
				messageHandler.Dispose();
				messageHandler = null;
			}

			sendMessageAction = null;
		}
		#endregion

		/// <summary>
		/// The receive loop invokes this without awaiting it, so handling one message can overlap
		/// receiving and handling the next.
		/// </summary>
		internal async Task OnMessageReceived( string message )
		{
			if( messageHandler == null || isClosed )
			{
				return;
			}

			try
			{
				// Für QDetachItems und QAttachItems bestimmte Reihenfolge bei der Verarbeitung sicherstellen
				// CountDown Latch reicht nicht aus, weil die Attach Task auch noch laufen muss, wenn der eigentliche Websocket (Session) bereits geschlossen wird
				// Kein Auswirkungen auf die anderen Nachrichten, die laufen parallel
				if( message.Contains( "QDetachItems" ) || message.Contains( "QAttachItems" ) )
				{
					// The match is a plain substring test on the raw text. The lambda blocks on
					// the async handler so the exclusive slot stays taken until handling
					// completes; HideScheduler keeps code inside the handler from inheriting the
					// exclusive scheduler as TaskScheduler.Current.
					await exclusiveTaskFactory.StartNew(
						() => messageHandler.HandleMessageAsync( message ).GetAwaiter().GetResult(),
						TaskCreationOptions.HideScheduler | TaskCreationOptions.RunContinuationsAsynchronously )
						.ConfigureAwait( false );
				}
				else
					await Task.Run( async () => await messageHandler.HandleMessageAsync( message ) );
			}
			catch( Exception ex )
			{
				// if connection was just closed meanwhile, do not trace an error!
				if( !isClosed )
				{
					DebugTrace.WriteLine( DebugTraceLevel.Warning, "WebGateway", WebGatewayTraceGroups.Error, $"Exception caught in WebGatewayConnection.OnMessageReceived: {ex}" );
					Console.WriteLine( $"Exception caught in WebGatewayConnection.OnMessageReceived: {ex}" );
				}
			}
		}

		#region IEquatable implementation
		public bool Equals( WebGatewayConnection other )
		{
			return Id == other.Id;
		}
		#endregion
	}

	public class WebGatewaySession
	{
		private const string TraceModuleName = "WebGateway";
		private readonly WebGatewayService webGatewayService;

		public WebGatewaySession( WebGatewayService webGatewayService )
		{
			this.webGatewayService = webGatewayService;
		}

		/// <summary>
		/// Disposed by the using declaration in HandleSessionAsync, so each session object serves a
		/// single socket; cancelling it ends both loops.
		/// </summary>
		private readonly CancellationTokenSource sessionCancellationTokenSource = new CancellationTokenSource();

		public async Task HandleSessionAsync( WebSocket webSocket, System.Net.IPAddress remoteIpAddress, int remotePort, WebGatewayOptions options )
		{
			// Registering first lets CloseAllSessions reach the session for its whole run, and the
			// finally block removes it even if setup or a loop throws.
			AllSessions.TryAdd( this, 0 );

			try
			{
				// Queue: eingehende Nachrichten kommen asynchron an (von der Anwendung) → Buffering hilft gegen Backpressure
				var sendQueue = Channel.CreateUnbounded<string>( new UnboundedChannelOptions { SingleReader = true, SingleWriter = false } );

				using var cts = sessionCancellationTokenSource;
				var webGatewayConnection = webGatewayService.CreateConnectionObject(
					sendMessageAction: msg =>
					{
						// TryWrite on an unbounded channel succeeds unless the writer was
						// completed, in which case the message is dropped.
						sendQueue.Writer.TryWrite( msg );
					},
					closeAction: () =>
					{
						// Cancel can throw ObjectDisposedException once the source has been
						// disposed, so any exception here is ignored.
						try
						{
							cts.Cancel();
						}
						catch { }
					},
					webClientIp: remoteIpAddress.ToString(),
					remotePort: remotePort,
					options );

				// Registration raises ConnectionOpened before either loop starts.
				webGatewayService.AddConnection( webGatewayConnection );
				int sessionId = webGatewayConnection.Id;
			
				// 2) Starte einen dedizierten Send-Loop-Task: sendet alles, was in der Queue im FIFO steht
				var sendLoop = Task.Run( () => RunSendLoopAsync( sendQueue, webSocket, sessionId, cts.Token ), cts.Token );
			
				// 3) Starte Receive-Loop in diesem Task (blockiert bis Close)
				await RunReceiveLoopAsync( webSocket, onReceived: msg => webGatewayConnection.OnMessageReceived( msg ), sessionId, cts.Token )
					.ConfigureAwait( false );
			
				// 4) Receive-Loop endet → signalisiere Kanal-Ende + brich Sender ab
				try
				{
					cts.Cancel();
				}
				catch( ObjectDisposedException ) { }
				// Completing the writer makes later TryWrite calls from the connection fail, so
				// messages produced during teardown are discarded.
				sendQueue.Writer.TryComplete();
			
				// 5) Socket abbrechen, falls noch nicht geschlossen
				if( webSocket.State != WebSocketState.Closed )
				{
					webSocket.Abort();
				}
				
				// Removal disposes the connection, which runs its close callback and stops the
				// message handler.
				webGatewayService.RemoveConnection( webGatewayConnection );
				DebugTrace.WriteLine( DebugTraceLevel.Info, TraceModuleName, WebGatewayTraceGroups.Session, $"Session {sessionId} ended" );
			}
			finally
			{
				AllSessions.TryRemove( this, out _ );
			}
		}

		/// <summary>
		/// Reads into a 4096-byte buffer and concatenates fragments until EndOfMessage, so a
		/// 10000-byte message arrives as 4096 + 4096 + 1808 bytes. It is then decoded once as
		/// UTF-8, which keeps multi-byte characters from splitting across fragments.
		/// </summary>
		private static async Task RunReceiveLoopAsync( WebSocket webSocket, Action<string> onReceived, int sessionId, CancellationToken ct )
		{
			using var trackContext = DebugTrace.GetTracker( TraceModuleName, WebGatewayTraceGroups.Session, $"Session {sessionId}: receive loop" );

			try
			{
				var buffer = new byte[4096];
				while( webSocket.State == WebSocketState.Open && !ct.IsCancellationRequested )
				{
					var message = new List<byte>();
					WebSocketReceiveResult result = null;

					do
					{
						result = await webSocket.ReceiveAsync( new ArraySegment<byte>( buffer ), ct ).ConfigureAwait( false );

						// Acknowledging the peer's close frame moves the socket out of the Open
						// state, so the outer loop ends.
						if( webSocket.State == WebSocketState.CloseReceived && result.MessageType == WebSocketMessageType.Close )
						{
							await webSocket.CloseOutputAsync( WebSocketCloseStatus.NormalClosure, "Acknowledge Close frame", ct ).ConfigureAwait( false );
							DebugTrace.WriteLine( DebugTraceLevel.Info, TraceModuleName, WebGatewayTraceGroups.Session, $"Session {sessionId}: close ack sent" );
							break;
						}

						message.AddRange( new ArraySegment<byte>( buffer, 0, result.Count ) );
					}
					while( !result.EndOfMessage );

					// Stops before dispatching if the session was cancelled while reading.
					ct.ThrowIfCancellationRequested();
					var text = Encoding.UTF8.GetString( message.ToArray(), 0, message.Count );
					onReceived( text );
				}
			}
			catch( OperationCanceledException )
			{
				// expected when session closes
			}
			catch( Exception ex )
			{
				// Other errors, such as a dropped connection, end the loop after tracing, and the
				// caller proceeds with teardown.
				DebugTrace.WriteLine( DebugTraceLevel.Info, TraceModuleName, WebGatewayTraceGroups.Session, $"Session {sessionId}: exception occurred in receive loop: {ex}" );
			}
		}

		/// <summary>
		/// This loop is the channel's only reader and the only caller of SendAsync, so sends never
		/// overlap and go out in queue order, each as one complete text frame.
		/// </summary>
		private static async Task RunSendLoopAsync( Channel<string> sendQueue, WebSocket webSocket, int sessionId, CancellationToken ct )
		{
			using var trackContext = DebugTrace.GetTracker( TraceModuleName, WebGatewayTraceGroups.Session, $"Session {sessionId}: send loop" );

			while( !ct.IsCancellationRequested )
			{
				try
				{
					while( await sendQueue.Reader.WaitToReadAsync( ct ).ConfigureAwait( false ) )
					{
						var msg = await sendQueue.Reader.ReadAsync( ct ).ConfigureAwait( false );
						var bytes = new ArraySegment<byte>( Encoding.UTF8.GetBytes( msg ) );
						await webSocket.SendAsync( bytes, WebSocketMessageType.Text, true, ct ).ConfigureAwait( false );
					}
				}
				catch( OperationCanceledException )
				{
					// expected when session closes
				}
				catch( Exception ex )
				{
					DebugTrace.WriteLine( DebugTraceLevel.Info, TraceModuleName, WebGatewayTraceGroups.Session, $"Session {sessionId}: exception occurred in send loop: {ex}" );
					// Non-cancellation errors are rethrown after tracing, which ends the loop and
					// faults its task.
					throw;
				}
			}
		}

		private static Task CloseWebSocketAsync( WebSocket ws )
		{
			var state = ws.State;
			bool wasOpen = state == WebSocketState.Open
						   || state == WebSocketState.CloseReceived
						   || state == WebSocketState.CloseSent;

			if( wasOpen )
				return ws.CloseAsync( WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None );

			return Task.CompletedTask;
		}

		private void CloseSession()
		{
			sessionCancellationTokenSource.Cancel();
			sessionCancellationTokenSource.Dispose();
		}

		/// <summary>
		/// Works on a snapshot of the keys, so sessions that remove themselves meanwhile do not
		/// disturb the iteration.
		/// </summary>
		public static void CloseAllSessions()
		{
			var sessions = AllSessions.Keys.ToArray();
			foreach( var s in sessions )
				s.CloseSession();
		}

		/// <summary>
		/// Used as a concurrent set of running sessions; the byte value carries no meaning.
		/// </summary>
		private static readonly ConcurrentDictionary<WebGatewaySession, byte> AllSessions = new ConcurrentDictionary<WebGatewaySession, byte>();
	}
}
