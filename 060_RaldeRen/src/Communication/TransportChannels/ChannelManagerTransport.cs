/*
 * Keeps one client connection to a channel manager host and turns channel, client and byte
 * operations into request or event commands on it. Connecting runs a retry loop that builds a
 * stream and a StreamListener. The listener's task reads commands and hands them to
 * OnCommandReceived, which wakes the blocked SendCommandAwaiter whose request matches a response,
 * answers host requests with an error, and passes events to the callback, mostly through a
 * FifoExecution queue. Failure paths lead into OnDisconnected, which tears the connection down,
 * raises ConnectionStateChanged and, unless the user asked for it, starts a new connect loop.
 * clientStream and listener are shared between threads under thisLock. Connect sets the frame and
 * command versions the other commands carry, so until it runs they use the fields' default values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;

using RaldeRen.Async;
using RaldeRen.CFInteroperability;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.TransportChannels
{
        /// <summary>
        /// Implements IChannelManagerTransport over a stream from the injected factory. Request
        /// operations block the caller until a response arrives or sendCommandTimeout passes. The
        /// Post, Broadcast and Multicast operations only write an event and return.
        /// </summary>
        internal class ChannelManagerTransport : IChannelManagerTransport
        {
                /// <summary>
                /// Stores the retry limits and timeouts without connecting; no stream exists until
                /// ConnectAsync. A value of -1 for maxInitialConnects or maxReconnects removes that
                /// limit, as CheckKeepConnectionAlive shows.
                /// </summary>
                public ChannelManagerTransport( IChannelManagerCallbackTransport callback, IChannelManagerTransportFactory factory, int maxInitialConnects, int maxReconnects, TimeSpan connectTimeout, TimeSpan sendCommandTimeout )
                {
                        this.callback = callback;
                        this.factory = factory;
                        this.maxInitialConnects = maxInitialConnects;
                        this.maxReconnects = maxReconnects;
                        this.connectTimeout = connectTimeout;
                        this.sendCommandTimeout = sendCommandTimeout;

                        // The serializer field initializer runs before this constructor body, so
                        // the command factory receives the instance rather than null.
                        this.commandFactory = new NetCommandFactory<ChannelManagerTransportCommands>( this.serializer );
                        traceSource.WriteLine( DebugTraceLevel.Verbose, ChannelManagerTransportTraceGroups.ObjectGeneration, $"ChannelManagerTransport created. Type: {factory.GetType().Name}, Configuration: [maxInitialConnects: {maxInitialConnects}, maxReconnects: {maxReconnects}, connectTimeout: {connectTimeout}, sendCommandTimeout: {sendCommandTimeout}]" );
                }

                #region IChannelManagerTransport
                /// <summary>
                /// True only while the stream reports connected and the listener task is still
                /// running. A listener that ended after a read failure makes this false even if the
                /// stream object still says connected. Both fields are read under thisLock so they
                /// come from the same connection.
                /// </summary>
                public bool IsConnected
                {
                        get
                        {
                                lock ( this.thisLock )
                                {
                                        return this.clientStream != null &&
                                               this.clientStream.IsConnected &&
                                               this.listener != null &&
                                               this.listener.IsListening;
                                }
                        }
                }

                /// <summary>
                /// Does nothing unless the state is Disconnected, so a call while Connected returns
                /// at once. Otherwise it resets both attempt counters and marks the coming attempts
                /// as initial ones, so maxInitialConnects applies rather than maxReconnects.
                /// Exceptions from the retry loop reach the caller, such as the AggregateException
                /// after the last failed try or OperationCanceledException.
                /// </summary>
                public async Task ConnectAsync( CancellationToken ct )
                {
                        using ( traceSource.GetTracker( ChannelManagerTransportTraceGroups.Connection, $"Connect: CurrentConnectionState: {this.ConnectionState}" ) )
                        {
                                if ( this.ConnectionState == TransportConnectionState.Disconnected )
                                {
                                        this.isInitialConnect = true;
                                        this.keepConnectionAlive = true;
                                        this.initialConnectCount = 0;
                                        this.reconnectCount = 0;

                                        await StartConnectTask( ct ).ConfigureAwait( false );
                                }
                        }
                }

                /// <summary>
                /// Clearing keepConnectionAlive first makes CheckKeepConnectionAlive return false,
                /// so a running retry loop stops after its current try. Cancelling cancelConnect
                /// ends its 5 second wait early. Passing the DisconnectByUser cause is what keeps
                /// OnDisconnected from starting a new connect loop.
                /// </summary>
                public void Disconnect()
                {
                        using ( traceSource.GetTracker( ChannelManagerTransportTraceGroups.Connection, "Disconnect" ) )
                        {
                                this.keepConnectionAlive = false;
                                this.cancelConnect?.Cancel();
                                InternalDisconnect();
                                OnDisconnected( TransportConnectionStateChangedCause.DisconnectByUser );
                        }
                }

                /// <summary>
                /// Pattern shared by the query methods below: build a Request command with the
                /// arguments in parameter order, block in SendCommand, then read the typed return
                /// value. A null result means SendCommand gave back no generic response, for
                /// instance after it found the stream already gone.
                /// </summary>
                public ChannelInfoTransport GetChannel( Uri uri )
                {
                        var command = new NetCommandGeneric<ChannelManagerTransportCommands>( ChannelManagerTransportCommands.GetChannel,
                                                                                              CommandDirection.Request,
                                                                                              new object[] { uri },
                                                                                              this.serializer,
                                                                                              this.supportedFrameVersion, this.supportedCommandVersion );

                        if ( SendCommand( command ) is INetCommandGeneric response )
                        {
                                return response.GetReturnValue<ChannelInfoTransport>();
                        }

                        return null;
                }

                /// <summary>
                /// Sends an empty parameter array. Null is returned instead of an empty array when
                /// no generic response comes back.
                /// </summary>
                public ChannelInfoTransport[] GetChannels()
                {
                        var command = new NetCommandGeneric<ChannelManagerTransportCommands>( ChannelManagerTransportCommands.GetChannels,
                                                                                              CommandDirection.Request,
                                                                                              new object[] { },
                                                                                              this.serializer,
                                                                                              this.supportedFrameVersion, this.supportedCommandVersion );

                        if ( SendCommand( command ) is INetCommandGeneric response )
                        {
                                return response.GetReturnValue<ChannelInfoTransport[]>();
                        }

                        return null;
                }

                public ClientInfoTransport[] GetClients()
                {
                        var command = new NetCommandGeneric<ChannelManagerTransportCommands>( ChannelManagerTransportCommands.GetClients,
                                                                                              CommandDirection.Request,
                                                                                              new object[] { },
                                                                                              this.serializer,
                                                                                              this.supportedFrameVersion, this.supportedCommandVersion );

                        if ( SendCommand( command ) is INetCommandGeneric response )
                        {
                                return response.GetReturnValue<ClientInfoTransport[]>();
                        }

                        return null;
                }

                /// <summary>
                /// Sends the channel Uri as the only parameter and reads the subscribers as an
                /// array of ClientInfoTransport.
                /// </summary>
                public ClientInfoTransport[] GetSubscribers( Uri uri )
                {
                        var command = new NetCommandGeneric<ChannelManagerTransportCommands>( ChannelManagerTransportCommands.GetSubscribers,
                                                                                              CommandDirection.Request,
                                                                                              new object[] { uri },
                                                                                              this.serializer,
                                                                                              this.supportedFrameVersion, this.supportedCommandVersion );

                        if ( SendCommand( command ) is INetCommandGeneric response )
                        {
                                return response.GetReturnValue<ClientInfoTransport[]>();
                        }

                        return null;
                }

                /// <summary>
                /// Version negotiation: the request always goes out with frame V1 and command V2,
                /// whatever the current fields hold, and the response header decides the command
                /// version used afterwards. Example: a response header with CommandVersion V2 makes
                /// later commands carry V2, while a null response or header falls back to V1. The
                /// frame version is set to V1 in both cases.
                /// </summary>
                public void Connect( ClientInfoTransport client )
                {
                        var command = new NetCommandGeneric<ChannelManagerTransportCommands>( ChannelManagerTransportCommands.Connect,
                                                                                              CommandDirection.Request,
                                                                                              new object[] { client },
                                                                                              this.serializer,
                                                                                              CommandFrameVersion.V1, CommandVersion.V2 );

                        var response = SendCommand( command );
                        this.supportedCommandVersion = response?.Header?.CommandVersion ?? CommandVersion.V1;
                        this.supportedFrameVersion = CommandFrameVersion.V1;
                }

                /// <summary>
                /// Sends the client's Guid to the host. Unlike Disconnect() it leaves this
                /// transport's own connection open. The response is discarded, but an error
                /// response still throws from SendCommand.
                /// </summary>
                public void Disconnect( Guid client )
                {
                        var command = new NetCommandGeneric<ChannelManagerTransportCommands>( ChannelManagerTransportCommands.Disconnect,
                                                                                              CommandDirection.Request,
                                                                                              new object[] { client },
                                                                                              this.serializer,
                                                                                              this.supportedFrameVersion, this.supportedCommandVersion );

                        SendCommand( command );
                }

                /// <summary>
                /// Parameters are positional, uri first and then client; the receiving side reads
                /// them by index, as OnEventCommandReceived does here.
                /// </summary>
                public void JoinChannel( Uri uri, Guid client )
                {
                        var command = new NetCommandGeneric<ChannelManagerTransportCommands>( ChannelManagerTransportCommands.JoinChannel,
                                                                                              CommandDirection.Request,
                                                                                              new object[] { uri, client },
                                                                                              this.serializer,
                                                                                              this.supportedFrameVersion, this.supportedCommandVersion );

                        SendCommand( command );
                }

                public void LeaveChannel( Uri uri, Guid client )
                {
                        var command = new NetCommandGeneric<ChannelManagerTransportCommands>( ChannelManagerTransportCommands.LeaveChannel,
                                                                                              CommandDirection.Request,
                                                                                              new object[] { uri, client },
                                                                                              this.serializer,
                                                                                              this.supportedFrameVersion, this.supportedCommandVersion );

                        SendCommand( command );
                }

                /// <summary>
                /// Sends uri, owner and unregisterMode as positional parameters. Success is shown
                /// only by the absence of an exception.
                /// </summary>
                public void RegisterChannel( Uri uri, Guid owner, ChannelUnregisterMode unregisterMode )
                {
                        var command = new NetCommandGeneric<ChannelManagerTransportCommands>( ChannelManagerTransportCommands.RegisterChannel,
                                                                                              CommandDirection.Request,
                                                                                              new object[] { uri, owner, unregisterMode },
                                                                                              this.serializer,
                                                                                              this.supportedFrameVersion, this.supportedCommandVersion );

                        SendCommand( command );
                }

                public void UnregisterChannel( Uri uri )
                {
                        var command = new NetCommandGeneric<ChannelManagerTransportCommands>( ChannelManagerTransportCommands.UnregisterChannel,
                                                                                              CommandDirection.Request,
                                                                                              new object[] { uri },
                                                                                              this.serializer,
                                                                                              this.supportedFrameVersion, this.supportedCommandVersion );

                        SendCommand( command );
                }

                /// <summary>
                /// Events use CommandDirection.Event and go through PostCommand, so no awaiter is
                /// created and nothing waits for the host. A write failure is reported as a
                /// TransportFailure disconnect, not as an exception to the caller.
                /// </summary>
                public void PostBytes( Uri uri, Guid sender, Guid receiver, SendOrPostBytesDataTransport data )
                {
                        var command = new NetCommandGeneric<ChannelManagerTransportCommands>( ChannelManagerTransportCommands.PostBytes,
                                                                                              CommandDirection.Event,
                                                                                              new object[] { uri, sender, receiver, data },
                                                                                              this.serializer,
                                                                                              this.supportedFrameVersion, this.supportedCommandVersion );

                        PostCommand( command );
                }

                /// <summary>
                /// Same event path as PostBytes but without a receiver, so the parameter array has
                /// three entries.
                /// </summary>
                public void BroadcastBytes( Uri uri, Guid sender, SendOrPostBytesDataTransport data )
                {
                        var command = new NetCommandGeneric<ChannelManagerTransportCommands>( ChannelManagerTransportCommands.BroadcastBytes,
                                                                                              CommandDirection.Event,
                                                                                              new object[] { uri, sender, data },
                                                                                              this.serializer,
                                                                                              this.supportedFrameVersion, this.supportedCommandVersion );

                        PostCommand( command );
                }

                /// <summary>
                /// The receiver array travels as one parameter at index 2. Its contents are not
                /// checked here, so an empty or null array is passed on as given.
                /// </summary>
                public void MulticastBytes( Uri uri, Guid sender, Guid[] recievers, SendOrPostBytesDataTransport data )
                {
                        var command = new NetCommandGeneric<ChannelManagerTransportCommands>( ChannelManagerTransportCommands.MulticastBytes,
                                                                                              CommandDirection.Event,
                                                                                              new object[] { uri, sender, recievers, data },
                                                                                              this.serializer,
                                                                                              this.supportedFrameVersion, this.supportedCommandVersion );

                        PostCommand( command );
                }

                /// <summary>
                /// Uses the Request direction, so the call blocks until the host answers. A missing
                /// answer surfaces as the SendCommandAwaiter exception for abort, timeout or no
                /// response.
                /// </summary>
                public void Ping()
                {
                        var command = new NetCommandGeneric<ChannelManagerTransportCommands>( ChannelManagerTransportCommands.Ping,
                                                                                              CommandDirection.Request,
                                                                                              new object[] { },
                                                                                              this.serializer,
                                                                                              this.supportedFrameVersion, this.supportedCommandVersion );

                        SendCommand( command );
                }

                /// <summary>
                /// Raised only from ChangeConnectionStateAsync, and only when the state actually
                /// changes. Handlers run synchronously on the thread that caused the change, which
                /// can be the task the listener starts for its disconnect handling.
                /// </summary>
                public event EventHandler<TransportConnectionStateChangedEventArgs> ConnectionStateChanged;
                /// <summary>
                /// Written only by ChangeConnectionStateAsync. ConnectAsync reads it to decide
                /// whether to start connecting.
                /// </summary>
                public TransportConnectionState ConnectionState { get; private set; }
                #endregion

                #region Asynchronous
                /// <summary>
                /// Runs PostBytes through the static postBytesFunc delegate with BeginInvokeExt,
                /// passing this instance as the delegate's first argument, so one static delegate
                /// serves every instance. Pair each call with EndPostBytes on the returned
                /// IAsyncResult.
                /// </summary>
                public IAsyncResult BeginPostBytes( Uri uri, Guid sender, Guid receiver, SendOrPostBytesDataTransport data, AsyncCallback callback, object state )
                {
                        return postBytesFunc.BeginInvokeExt( callback, state, this, uri, sender, receiver, data );
                }

                public void EndPostBytes( IAsyncResult asyncResult )
                {
                        postBytesFunc.EndInvokeExt( asyncResult );
                }
                #endregion

                /// <summary>
                /// One connect attempt. The counter is raised before the attempt, so failed tries
                /// count toward the limit. Example: with maxInitialConnects 3, the third call sets
                /// initialConnectCount to 3, and CheckKeepConnectionAlive then returns false.
                /// Interlocked is used because ConnectAsync and StartConnectTask also write these
                /// volatile counters.
                /// </summary>
                private Task InternalConnectAsync()
                {
                        using ( traceSource.GetTracker( ChannelManagerTransportTraceGroups.Connection, "InternalConnect" ) )
                        {
                                if ( this.isInitialConnect )
                                {
                                        Interlocked.Increment( ref this.initialConnectCount );
                                }
                                else
                                {
                                        Interlocked.Increment( ref this.reconnectCount );
                                }

                                var stream = this.factory.CreateStream();
                                // Connect takes milliseconds as an int, so a 10 second
                                // connectTimeout becomes 10000. If it throws, nothing is stored,
                                // and the retry lambda's catch runs InternalDisconnect before
                                // rethrowing.
                                stream.Connect( (int)this.connectTimeout.TotalMilliseconds );

                                // The listener starts reading in its constructor, so it is stored
                                // together with its stream under thisLock. IsConnected and
                                // SendCommand read both fields under the same lock.
                                lock ( this.thisLock )
                                {
                                        this.clientStream = stream;
                                        this.listener = new StreamListener( this.commandFactory, stream, OnCommandReceived, OnDisconnected );
                                }

                                // The returned task completes only after the
                                // ConnectionStateChanged handlers and their deferral are done and
                                // isInitialConnect has been cleared.
                                return OnConnectedAsync();
                        }
                }

                /// <summary>
                /// Tears down the current connection without raising events and may run repeatedly.
                /// A second call finds both fields null and only aborts awaiters and clears the
                /// queue.
                /// </summary>
                private void InternalDisconnect()
                {
                        using ( traceSource.GetTracker( ChannelManagerTransportTraceGroups.Connection, "InternalDisconnect" ) )
                        {
                                // Awaiters are aborted first, so threads blocked in
                                // SendCommandAwaiter.SendCommand wake at once with the aborted
                                // exception instead of waiting out sendCommandTimeout. Enumerating
                                // the synchronized ArrayList needs SyncRoot held explicitly, and
                                // Add and Remove wait on that lock in the meantime.
                                lock ( this.sendCommandAwaiters.SyncRoot )
                                {
                                        foreach ( SendCommandAwaiter awaiter in this.sendCommandAwaiters )
                                        {
                                                awaiter.Abort();
                                        }
                                }

                                StreamListener currentListener;
                                ITransportClientStream currentClientStream;

                                // The fields are swapped out under thisLock, and the listener and
                                // stream are stopped outside it. Other threads see nulls at once,
                                // and thisLock is not held during Stop and Close.
                                lock ( this.thisLock )
                                {
                                        currentListener = this.listener;
                                        this.listener = null;

                                        currentClientStream = this.clientStream;
                                        this.clientStream = null;
                                }

                                currentListener?.Stop();

                                if ( currentClientStream != null )
                                {
                                        currentClientStream.Close();
                                }

                                // Pending event callbacks from the dropped connection are
                                // discarded. One that is already running is not interrupted.
                                this.eventQueue?.Clear();
                        }
                }

                /// <summary>
                /// Raises ConnectionStateChanged only when newState differs from the current state,
                /// so repeated OnDisconnected calls from the listener, SendCommand and PostCommand
                /// produce a single Disconnected event. The counters and isInitialConnect are
                /// copied into the event args at that moment.
                /// </summary>
                private async Task ChangeConnectionStateAsync( TransportConnectionState newState, TransportConnectionStateChangedCause cause )
                {
                        using ( traceSource.GetTracker( ChannelManagerTransportTraceGroups.Connection, $"ChangeConnectionState newState: {newState}, Cause: {cause}" ) )
                        {
                                if ( this.ConnectionState != newState )
                                {
                                        TransportConnectionState oldState = this.ConnectionState;
                                        this.ConnectionState = newState;
                                        var e = new TransportConnectionStateChangedEventArgs()
                                        {
                                                OldState = oldState,
                                                NewState = newState,
                                                Cause = cause,
                                                InitialConnectCount = this.initialConnectCount,
                                                ReconnectCount = this.reconnectCount,
                                                IsInitialConnect = this.isInitialConnect
                                        };

                                        ConnectionStateChanged?.Invoke( this, e);

                                        // The caller resumes only after the task from DeferAsync
                                        // completes. OnConnectedAsync therefore clears
                                        // isInitialConnect, and OnDisconnected starts
                                        // reconnecting, only after that point.
                                        await e.DeferAsync().ConfigureAwait(false);
                                }
                        }
                }

                /// <summary>
                /// Runs the retry loop for one connect sequence and returns quietly if
                /// CheckKeepConnectionAlive already says no, for instance after Disconnect. Each
                /// call cancels the previous cancelConnect, so an older loop stops at its next
                /// check, while the new one waits on connectingLock until the older one has
                /// released it.
                /// </summary>
                private async Task StartConnectTask( CancellationToken ct )
                {
                        using ( traceSource.GetTracker( ChannelManagerTransportTraceGroups.Connection, "StartConnectTask" ) )
                        {
                                if ( !CheckKeepConnectionAlive() )
                                {
                                        traceSource.WriteLine( DebugTraceLevel.Informational, ChannelManagerTransportTraceGroups.Connection, "StartConnectTask: KeepConnectionAlive = false" );
                                        return;
                                }

                                CancellationToken token;
                                // The linked token fires when either this sequence's cancelConnect
                                // or the caller's ct is cancelled. reconnectCount is reset here,
                                // so each reconnect sequence gets a fresh maxReconnects budget;
                                // initialConnectCount is reset only by ConnectAsync.
                                lock ( this.thisLock )
                                {
                                        this.cancelConnect?.Cancel();
                                        this.cancelConnect = new CancellationTokenSource();
                                        this.reconnectCount = 0;
                                        token = CancellationTokenSource.CreateLinkedTokenSource( this.cancelConnect.Token, ct ).Token;
                                }

                                // Only one retry loop holds connectingLock at a time, so two loops
                                // never create streams at the same time.
                                using ( await this.connectingLock.LockAsync().ConfigureAwait(false) )
                                {
                                        await RetryWhile(
                                                async () =>
                                                {
                                                        using( traceSource.GetTracker( ChannelManagerTransportTraceGroups.Connection, "StartConnectTask: ConnectTask running" ) )
                                                        {
                                                                // Each try starts by clearing any leftover stream
                                                                // and listener, including one left by a failed
                                                                // earlier try.
                                                                if ( !token.IsCancellationRequested )
                                                                {
                                                                        InternalDisconnect();
                                                                }

                                                                try
                                                                {
                                                                        if ( !token.IsCancellationRequested )
                                                                        {
                                                                                await InternalConnectAsync().ConfigureAwait(false);
                                                                        }

                                                                        // If this try did not connect and no attempts
                                                                        // remain, cancelling cancelConnect also cancels the
                                                                        // linked token. StartConnectTask then ends with
                                                                        // OperationCanceledException from its final check
                                                                        // rather than returning as if connected.
                                                                        bool isConnected = IsConnected;
                                                                        bool keepAlive = CheckKeepConnectionAlive();
                                                                        if ( !isConnected && !keepAlive )
                                                                        {
                                                                                this.cancelConnect?.Cancel();
                                                                        }

                                                                        traceSource.WriteLine( DebugTraceLevel.Informational, ChannelManagerTransportTraceGroups.Connection, $"StartConnectTask: ConnectTask stopped IsConnected: {isConnected}, KeepAlive: {keepAlive}, Canceled: {token.IsCancellationRequested}" );
                                                                }
                                                                catch
                                                                {
                                                                        // A failed try is cleaned up before its exception
                                                                        // goes back to RetryWhile, which records it and
                                                                        // decides whether to try again.
                                                                        InternalDisconnect();
                                                                        throw;
                                                                }
                                                        }
                                                },
                                                () =>
                                                {
                                                        // Another try is made only while not connected,
                                                        // attempts remain, and neither cancellation source
                                                        // has fired.
                                                        return !IsConnected && CheckKeepConnectionAlive() && !token.IsCancellationRequested;
                                                },
                                                () =>
                                                {
                                                        return IsConnected;
                                                },
                                                token).ConfigureAwait(false);

                                        // Reached after RetryWhile returns without throwing. If
                                        // the sequence was cancelled, for example by Disconnect or
                                        // a newer StartConnectTask, the caller gets
                                        // OperationCanceledException instead of a normal return.
                                        token.ThrowIfCancellationRequested();
                                }
                        }
                }

                /// <summary>
                /// Executes the specified action, and, if this action throws an exception, the action gets retried for as long
                /// as the specified predicate function allows it to retry. If more than one try has been performed, the try
                /// that took place just before the execution of the predicate will be the one to have its exception rethrown.
                /// </summary>
                /// <param name="action">The action to execute.</param>
                /// <param name="shouldRetry">A predicate function that determines whether to continue retrying.</param>
                /// <param name="wasSuccessful">A function that determines whether the action has been completed successfully.</param>
                /// <param name="ct">A cancellation token to be passed to the task running this action.</param>
                /// <returns>A task that represents the execution of the action.</returns>
                private static async Task RetryWhile( Func<Task> action, Func<bool> shouldRetry, Func<bool> wasSuccessful, CancellationToken ct )
                {
                        // Every failed try's exception is kept, and all of them are thrown
                        // together in an AggregateException when the loop ends without success.
                        // Example: with maxInitialConnects 2 and both tries throwing IOException,
                        // the first try sets initialConnectCount to 1, shouldRetry is true and a
                        // wait follows. The second sets it to 2, shouldRetry is false, and an
                        // AggregateException holding both IOExceptions is thrown.
                        List<Exception> exceptions = new List<Exception>();

                        while ( !wasSuccessful() && shouldRetry() )
                        {
                                try
                                {
                                        // Task.Run with an already cancelled ct yields a cancelled
                                        // task, and that exception is recorded like any other
                                        // failure. An AuthenticationException is rethrown at once
                                        // by the catch below, which ends all retries.
                                        await Task.Run(action, ct).ConfigureAwait(false);
                                }
                                catch ( AuthenticationException ) { throw; }
                                catch ( Exception e )
                                {
                                        exceptions.Add( e );
                                }

                                // The conditions are checked again first, so no wait follows the
                                // last try. The wait lasts 5000 ms or ends early when ct is
                                // cancelled, through the cancelled delay or through the
                                // registration that completes the TaskCompletionSource. WhenAny
                                // does not throw for the cancelled delay, so cancellation ends the
                                // wait without an exception here.
                                if ( !wasSuccessful() && shouldRetry() )
                                {
                                        var taskCompletionSource = new TaskCompletionSource<bool>();
                                        using ( ct.Register( state => ((TaskCompletionSource<bool>)state).SetResult( true ), taskCompletionSource ) )
                                                await Task.WhenAny( Task.Delay( 5000, ct ), taskCompletionSource.Task ).ConfigureAwait( false );
                                }
                        }

                        // A loop that ends through cancellation or the attempt limit with no
                        // recorded failure returns normally, and StartConnectTask then checks the
                        // token itself.
                        if ( exceptions.Count > 0 && !wasSuccessful() )
                        {
                                throw new AggregateException( exceptions );
                        }
                }

                /// <summary>
                /// Decides whether another attempt is allowed. A false keepConnectionAlive, set by
                /// Disconnect, overrides both limits. isInitialConnect selects which counter and
                /// limit apply, and -1 means unlimited. Example: maxReconnects 2 with
                /// reconnectCount 1 allows another try; with reconnectCount 2 it does not.
                /// </summary>
                private bool CheckKeepConnectionAlive()
                {
                        if ( !this.keepConnectionAlive )
                        {
                                return false;
                        }

                        if ( this.isInitialConnect )
                        {
                                return this.maxInitialConnects == -1 ||
                                       this.initialConnectCount < this.maxInitialConnects;
                        }
                        else
                        {
                                return this.maxReconnects == -1 ||
                                       this.reconnectCount < this.maxReconnects;
                        }
                }

                /// <summary>
                /// Clearing isInitialConnect after the Connected event makes that event report
                /// IsInitialConnect true for the first connection. Later attempts then count
                /// against maxReconnects.
                /// </summary>
                protected virtual async Task OnConnectedAsync()
                {
                        await ChangeConnectionStateAsync( TransportConnectionState.Connected, TransportConnectionStateChangedCause.ConnectionEstablished ).ConfigureAwait(false);
                        this.isInitialConnect = false;
                }

                /// <summary>
                /// Common exit for connection loss, called by the listener, SendCommand,
                /// PostCommand, OnCommandReceived and Disconnect. The connection is torn down
                /// before the state event is raised, so handlers already see IsConnected false.
                /// </summary>
                protected virtual async void OnDisconnected( TransportConnectionStateChangedCause cause )
                {
                        InternalDisconnect();
                        await ChangeConnectionStateAsync( TransportConnectionState.Disconnected, cause ).ConfigureAwait(false);

                        // Any cause except DisconnectByUser starts a reconnect sequence with no
                        // external token. That sequence ends on success, when
                        // CheckKeepConnectionAlive fails, or when cancelConnect is cancelled. Its
                        // exceptions are discarded here because nothing awaits this method.
                        if ( cause != TransportConnectionStateChangedCause.DisconnectByUser )
                        {
                                try
                                {
                                        await StartConnectTask( CancellationToken.None ).ConfigureAwait(false);
                                }
                                catch
                                {
                                }
                        }
                }

                /// <summary>
                /// Runs on the listener task for each command read. Anything it throws ends the
                /// listener loop, and the listener turns it into a TransportFailure disconnect.
                /// </summary>
                private void OnCommandReceived( INetCommand command )
                {
                        if (command is null || command.Header is null) // clean disconnect, no exception is thrown
                        {
                                OnDisconnected(TransportConnectionStateChangedCause.ClosedByHost);
                                traceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTransportTraceGroups.Commands, $"OnCommandReceived: ClosedByHost. Command: {command}");
                            return;
                        }

                        Stream? stream;
                        // The stream is read under thisLock. Null means InternalDisconnect has
                        // already run, and the command is dropped.
                        lock (this.thisLock)
                        {
                                stream = this.clientStream?.UnderlyingStream;
                        }
                        if (stream is null)
                        {
                                traceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTransportTraceGroups.Commands, $"OnCommandReceived: Stream already closed. Command: {command}");
                                return;
                        }

                        switch (command.Header.CommandDirection)
                        {
                                // This side handles no requests from the host. Every request gets
                                // an error response carrying the request's RequestId.
                                case CommandDirection.Request:
                                        INetCommand errorResponse = command.CreateErrorResponse(0, 0, "Unknown Request");
                                        errorResponse.Header!.RequestId = command.Header.RequestId;
                                        NetCommandHelper.WriteNetCommand(errorResponse, stream);
                                        traceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTransportTraceGroups.Commands, "OnCommandReceived: Unknown Request");
                                    break;
                                case CommandDirection.Response:
                                        // The lock keeps awaiters from being added or removed
                                        // during the search. The first awaiter whose RequestId
                                        // matches takes the response and is woken. An unmatched
                                        // response, such as one that arrives after its sender
                                        // timed out and was removed, is only traced.
                                        lock (this.sendCommandAwaiters.SyncRoot)
                                        {
                                                bool found = false;
                                                foreach (SendCommandAwaiter awaiter in this.sendCommandAwaiters)
                                                {
                                                        if (awaiter.CheckIsResonse(command))
                                                        {
                                                                found = true;
                                                                break;
                                                        }
                                                }

                                                if (!found)
                                                {
                                                        traceSource.WriteLine(DebugTraceLevel.Informational, ChannelManagerTransportTraceGroups.Commands, $"OnCommandReceived: No SendBytesAwaiter for RequestId={command.Header.RequestId}");
                                                }
                                        }

                                        break;
                                case CommandDirection.Event:
                                        OnEventCommandReceived(command);

                                        break;
                                default:
                                        // Throwing here ends the listener loop, which reports
                                        // TransportFailure.
                                        throw new ArgumentOutOfRangeException();
                        }
                }

                /// <summary>
                /// Non-generic commands are ignored. An OnBytesPosted event whose data type is
                /// SendResponse goes straight to callback.OnBytesPosted on the listener task, ahead
                /// of any events still queued. Every other generic event is queued on eventQueue
                /// and handled in arrival order on the thread pool.
                /// </summary>
                private void OnEventCommandReceived( INetCommand command )
                {
                        if ( command is INetCommandGeneric genericCommand )
                        {
                                if ( genericCommand.Header is NetCommandHeader<ChannelManagerTransportCommands> header &&
                                     header.Command == ChannelManagerTransportCommands.OnBytesPosted )
                                {
                                        // Parameters are read by position: 0 is the channel Uri, 1
                                        // the client Guid, and 2 the data.
                                        var channelUri = genericCommand.GetTypedParameter<Uri>( 0 );
                                        var client = genericCommand.GetTypedParameter<Guid>( 1 );
                                        var data = genericCommand.GetTypedParameter<SendOrPostBytesDataTransport>( 2 );

                                        if ( data.Type == SendOrPostBytesDataType.SendResponse )
                                        {
                                                callback.OnBytesPosted( channelUri, client, data );
                                                return;
                                        }
                                }

                                // GenericCommandHandler resolves the command against the callback,
                                // and commands it cannot handle are skipped. Handler exceptions
                                // are swallowed inside the work item, so none reach
                                // ProcessQueuedItems.
                                this.eventQueue.QueueUserWorkItem( state =>
                                {
                                        try
                                        {
                                                var handler = new GenericCommandHandler<IChannelManagerCallback>( callback, genericCommand );
                                                if ( handler.CanHandleCommand )
                                                {
                                                        handler.Invoke();
                                                }
                                        }
                                        catch ( Exception )
                                        {
                                        }
                                } );
                        }
                }

                /// <summary>
                /// Synchronous request path that blocks the calling thread until the matching
                /// response arrives, the timeout passes, or InternalDisconnect aborts the wait. It
                /// throws ChannelManagerTransportException when not connected, passes on the
                /// awaiter's exceptions for abort, timeout or no response, and throws the host's
                /// error as converted by ToException.
                /// </summary>
                private INetCommand SendCommand( INetCommand command )
                {
                        if ( !this.IsConnected )
                        {
                                throw new ChannelManagerTransportException( "transport isn't connected" );
                        }

                        Stream? stream = null;
                        // The stream may be cleared between the IsConnected check and this read.
                        // In that case the method returns null without sending.
                        lock ( this.thisLock )
                        {
                                if ( this.clientStream != null )
                                {
                                        stream = this.clientStream.UnderlyingStream;
                                }
                        }

                        if ( stream is null )
                        {
                                return null;
                        }

                        // The awaiter is registered before the write, so OnCommandReceived can
                        // find it even if the response arrives before WaitOne starts. The finally
                        // removes and disposes it on every exit path, so the list holds only
                        // requests still in flight.
                        var awaiter = new SendCommandAwaiter( stream, this.sendCommandTimeout );
                        this.sendCommandAwaiters.Add( awaiter );
                        INetCommand response;
                        try
                        {
                                response = awaiter.SendCommand( command );
                        }
                        finally
                        {
                                this.sendCommandAwaiters.Remove( awaiter );
                                awaiter.Dispose();
                        }

                        // A null response is treated as a lost connection.
                        if ( response == null )
                        {
                                OnDisconnected( TransportConnectionStateChangedCause.TransportFailure );
                                return null;
                        }

                        // Error responses from the host become exceptions here, so callers of the
                        // typed methods never receive an IErrorResponseCommand.
                        if ( response is IErrorResponseCommand errorCommand )
                        {
                                throw errorCommand.ToException();
                        }

                        return response;
                }

                /// <summary>
                /// Write-only path for Event commands. It validates the command, writes it and
                /// never waits for a reply.
                /// </summary>
                private void PostCommand( INetCommand command )
                {
                        if ( !this.IsConnected )
                        {
                                throw new ChannelManagerTransportException( "transport isn't connected" );
                        }

                        if ( command == null )
                        {
                                throw new ArgumentNullException( nameof( command ) );
                        }

                        if ( command.Header == null )
                        {
                                throw new ArgumentNullException( nameof( command ), "the command header is null" );
                        }

                        // Only Event commands are accepted, since a response to anything else
                        // would find no awaiter.
                        if ( command.Header.CommandDirection != CommandDirection.Event )
                        {
                                throw new ArgumentNullException( nameof( command ), "only CommandDirection == CommandDirection.Event can be posted" );
                        }

                        try
                        {
                                Stream? stream = null;
                                lock ( this.thisLock )
                                {
                                        if ( this.clientStream != null )
                                        {
                                                stream = this.clientStream.UnderlyingStream;
                                        }
                                }

                                if ( stream is null )
                                {
                                        return;
                                }

                                NetCommandHelper.WriteNetCommand(command, stream);
                        }
                        catch ( IOException )
                        {
                                // Write failures become a TransportFailure disconnect and are not
                                // rethrown. The posting caller returns normally and learns of the
                                // failure only through ConnectionStateChanged.
                                OnDisconnected( TransportConnectionStateChangedCause.TransportFailure );
                        }
                        catch ( ObjectDisposedException )
                        {
                                OnDisconnected( TransportConnectionStateChangedCause.TransportFailure );
                        }
                }

                #region Nested Types
                /// <summary>
                /// One-shot waiter for a single request. SendCommand writes and blocks on
                /// sendCommandCompleted, and it is released by CheckIsResonse on the listener task
                /// or by Abort from InternalDisconnect. The outer SendCommand creates one per call
                /// and disposes it.
                /// </summary>
                private class SendCommandAwaiter : IDisposable
                {
                        public SendCommandAwaiter( Stream stream, TimeSpan sendCommandTimeout )
                        {
                                if ( stream == null )
                                {
                                        throw new ArgumentNullException( nameof( stream ) );
                                }

                                this.stream = stream;
                                this.sendCommandTimeout = sendCommandTimeout;
                        }

                        public void Dispose()
                        {
                                this.sendCommandCompleted.Close();
                        }

                        /// <summary>
                        /// Outcomes are checked in a fixed order, aborted first, then timeout, then
                        /// missing response, each throwing ChannelManagerTransportException.
                        /// Example: if the write throws IOException, WaitOne never runs, timeout
                        /// stays false and the response stays null, so the caller gets the
                        /// no-response exception.
                        /// </summary>
                        public INetCommand? SendCommand( INetCommand command )
                        {
                                if ( command == null )
                                {
                                        throw new ArgumentNullException( nameof( command ) );
                                }

                                // Tells an attached debugger that this thread is about to wait on
                                // work done by another thread.
                                Debugger.NotifyOfCrossThreadDependency();
                                // The id is stored before the write, so a response that arrives
                                // immediately already matches in CheckIsResonse.
                                this.currentSendCommandId = command.Header!.RequestId;
                                var stopWatch = Stopwatch.StartNew();
                                bool timeout = false;

                                try
                                {
                                        NetCommandHelper.WriteNetCommand(command, this.stream);
                                        // False means sendCommandTimeout passed without the event
                                        // being set. Abort also sets the event, which is why
                                        // isAborted is checked separately below.
                                        timeout = !this.sendCommandCompleted.WaitOne( this.sendCommandTimeout );
                                }
                                catch ( IOException )
                                {
                                        // this.stream may be closed from a different thread
                                }
                                catch ( ObjectDisposedException )
                                {
                                        // this.stream may be closed from a different thread
                                }

                                INetCommand? response = this.currentSendCommandResponse;

                                if ( response is null || timeout || this.isAborted )
                                {
#pragma warning disable CA1416 // Checkt die Plattformkompatibilität
                                        traceSource.WriteLine( DebugTraceLevel.Error, ChannelManagerTransportTraceGroups.Commands, $"SendCommandAwaiter.SendCommand: HashCode={this.stream.GetHashCode()}, Duration={stopWatch.ElapsedMilliseconds} ms, Request={command}, Response={response}, Timeout={timeout}, Canceled={this.isAborted}" );
#pragma warning restore CA1416 // Checkt die Plattformkompatibilität
                                }

                                if ( this.isAborted )
                                {
                                        throw new ChannelManagerTransportException( "The commmand '" + command.Header?.CommandName + "' was aborted" );
                                }

                                if ( timeout )
                                {
                                        throw new ChannelManagerTransportException( $"Awaiting response for command '{command.Header?.CommandName}' timed out after {this.sendCommandTimeout}" );
                                }

                                if ( response is null )
                                {
                                        throw new ChannelManagerTransportException( "No response received for command '" + command.Header?.CommandName + "'" );
                                }

                                // Clearing the field drops the reference; each awaiter serves a
                                // single request.
                                this.currentSendCommandResponse = null;
                                return response;
                        }

                        /// <summary>
                        /// Called from OnCommandReceived while SyncRoot is held. A RequestId
                        /// mismatch leaves the awaiter untouched. A match stores the response
                        /// before setting the event, so the waiting thread reads it after waking.
                        /// </summary>
                        public bool CheckIsResonse( INetCommand responseCommand )
                        {
                                if ( responseCommand == null )
                                {
                                        throw new ArgumentNullException( nameof( responseCommand ) );
                                }

                                if ( responseCommand.Header!.RequestId != this.currentSendCommandId )
                                {
                                        return false;
                                }

                                this.currentSendCommandResponse = responseCommand;
                                this.sendCommandCompleted.Set();
                                return true;
                        }

                        /// <summary>
                        /// Marks the request aborted and wakes the waiter. The IsClosed check and
                        /// the ObjectDisposedException catch cover an awaiter that the outer
                        /// SendCommand is disposing at the same time.
                        /// </summary>
                        public void Abort()
                        {
                                this.isAborted = true;
                                try
                                {
                                        if ( !this.sendCommandCompleted.SafeWaitHandle.IsClosed )
                                        {
                                                this.sendCommandCompleted.Set();
                                        }
                                }
                                catch ( ObjectDisposedException )
                                {
                                }
                        }

                        private readonly TimeSpan sendCommandTimeout;
                        private readonly Stream stream;
                        private readonly ManualResetEvent sendCommandCompleted = new ManualResetEvent( false );
                        /// <summary>
                        /// Request id of the command being awaited, compared with the RequestId of
                        /// incoming responses.
                        /// </summary>
                        private uint currentSendCommandId;
                        /// <summary>
                        /// Volatile because the listener task writes it and the sending thread
                        /// reads it.
                        /// </summary>
                        private volatile INetCommand? currentSendCommandResponse;
                        private bool isAborted;
                }

                /// <summary>
                /// Owns the background read loop for one stream. The loop starts in the constructor
                /// and runs until a read fails, the stream ends, or Stop cancels stopEvent.
                /// </summary>
                private class StreamListener
                {
                        public StreamListener( INetCommandFactory commandFactory, ITransportClientStream stream, Action<INetCommand> onCommandReceived, Action<TransportConnectionStateChangedCause> onDisconnected )
                        {
                                // The token source is created before the argument checks, and a
                                // failed check throws before any task starts.
                                this.stopEvent = new CancellationTokenSource();

                                if ( commandFactory == null )
                                {
                                        throw new ArgumentNullException( nameof( commandFactory ) );
                                }

                                if ( stream == null || stream.UnderlyingStream == null )
                                {
                                        throw new ArgumentNullException( nameof( stream ) );
                                }

                                if ( onCommandReceived == null )
                                {
                                        throw new ArgumentNullException( nameof( onCommandReceived ) );
                                }

                                if ( onDisconnected == null )
                                {
                                        throw new ArgumentNullException( nameof( onDisconnected ) );
                                }

#pragma warning disable CA1416 // Checkt die Plattformkompatibilität
                                // Each command read is passed to onCommandReceived on this task,
                                // one at a time, so commands are handled in the order received.
                                this.listenerTask = Task.Run(async() =>
                                {
                                        while (!this.stopEvent.IsCancellationRequested)
                                        {
                                                INetCommand? command;
                                                try
                                                {
                                                        command = await NetCommandHelper.ReadNetCommandAsync(   commandFactory,
                                                                                                        stream.UnderlyingStream,
                                                                                                        this.stopEvent.Token).ConfigureAwait(false);
                                                        // A null read means the stream ended. It is reported
                                                        // as ClosedByHost and the loop ends.
                                                        if (command is null)
                                                        {
                                                                // onDisconnected runs on its own task rather than
                                                                // inline, so this loop ends without waiting for the
                                                                // disconnect handling, which calls Stop on this same
                                                                // listener.
                                                                Task.Run(() => onDisconnected(TransportConnectionStateChangedCause.ClosedByHost));
                                                                break;
                                                        }

                                                        onCommandReceived(command);
                                                }
                                                catch (IOException)
                                                {
                                                        // The loop ends after a failure; disconnect handling
                                                        // runs once on its own task.
                                                        Task.Run(() => onDisconnected(TransportConnectionStateChangedCause.TransportFailure));
                                                        break;
                                                }
                                                catch (ObjectDisposedException)
                                                {
                                                        // ObjectDisposedException, and any other exception
                                                        // below, are reported as TransportFailure, the same
                                                        // way as an IOException.
                                                        Task.Run(() => onDisconnected(TransportConnectionStateChangedCause.TransportFailure));
                                                        break;
                                                }
                                                catch (Exception)
                                                {
                                                        Task.Run(() => onDisconnected(TransportConnectionStateChangedCause.TransportFailure));
                                                        break;
                                                }
                                        }
                                }, this.stopEvent.Token);
#pragma warning restore CA1416 // Checkt die Plattformkompatibilität
                        }

                        /// <summary>
                        /// False once the task finishes for any reason, which also makes the outer
                        /// IsConnected false. MethodImplOptions.Synchronized locks this instance,
                        /// the same lock Stop uses.
                        /// </summary>
                        public bool IsListening
                        {
                                [MethodImpl( MethodImplOptions.Synchronized )]
                                get { return this.listenerTask != null && !this.listenerTask.IsCompleted; }
                        }

                        /// <summary>
                        /// Returns at once if the task has already finished, so stopEvent is
                        /// cancelled and disposed only while the loop is still running.
                        /// </summary>
                        [MethodImpl( MethodImplOptions.Synchronized )]
                        public void Stop()
                        {
                                if ( !this.IsListening )
                                {
                                        return;
                                }

                                this.stopEvent?.Cancel();
                                this.stopEvent?.Dispose();
                        }

                        private readonly Task listenerTask;
                        private CancellationTokenSource stopEvent;
                }

                /// <summary>
                /// Runs queued callbacks one after another on the thread pool in queue order, with
                /// at most one ProcessQueuedItems loop active at a time.
                /// </summary>
                private class FifoExecution
                {
                        public void QueueUserWorkItem( WaitCallback callback )
                        {
                                QueueUserWorkItem( callback, null );
                        }

                        public void QueueUserWorkItem( WaitCallback callback, object state )
                        {
                                // The caller's ExecutionContext is captured here and restored
                                // around the callback, because UnsafeQueueUserWorkItem does not
                                // flow it. Capture returns null when flow is suppressed, and
                                // Execute then calls the callback directly.
                                var workItem = new WorkItem
                                {
                                        Callback = callback,
                                        State = state,
                                        Context = ExecutionContext.Capture(),
                                };

                                lock ( this.workItems )
                                {
                                        this.workItems.Enqueue( workItem );

                                        // delegateQueuedOrRunning is read and written under the
                                        // queue lock, so only one processing loop is scheduled;
                                        // later items join the queue that the running loop drains.
                                        if ( !this.delegateQueuedOrRunning )
                                        {
                                                this.delegateQueuedOrRunning = true;
#pragma warning disable CA1416 // Checkt die Plattformkompatibilität
                                                ThreadPool.UnsafeQueueUserWorkItem( ProcessQueuedItems, null );
#pragma warning restore CA1416 // Checkt die Plattformkompatibilität
                                        }
                                }
                        }

                        /// <summary>
                        /// Drops pending items only. A running loop then finds the queue empty,
                        /// clears the flag and exits.
                        /// </summary>
                        public void Clear()
                        {
                                lock ( this.workItems )
                                {
                                        this.workItems.Clear();
                                }
                        }

                        /// <summary>
                        /// Dequeues under the lock but runs each item outside it, so new items can
                        /// be queued while one runs. The flag is cleared under the same lock that
                        /// enqueueing takes, so an item added right after the last dequeue is
                        /// either seen by this loop or schedules a new one.
                        /// </summary>
                        private void ProcessQueuedItems( object ignored )
                        {
                                while ( true )
                                {
                                        WorkItem item;

                                        lock ( this.workItems )
                                        {
                                                if ( this.workItems.Count == 0 )
                                                {
                                                        this.delegateQueuedOrRunning = false;
                                                        break;
                                                }

                                                item = this.workItems.Dequeue();
                                        }

                                        try
                                        {
                                                item.Execute();
                                        }
                                        catch
                                        {
#pragma warning disable CA1416 // Checkt die Plattformkompatibilität
                                                // If an item throws, a fresh loop is scheduled
                                                // before the exception propagates. The flag stays
                                                // true, and the new loop keeps draining the queue.
                                                ThreadPool.UnsafeQueueUserWorkItem( ProcessQueuedItems, null );
#pragma warning restore CA1416 // Checkt die Plattformkompatibilität
                                                throw;
                                        }
                                }
                        }

                        private readonly Queue<WorkItem> workItems = new Queue<WorkItem>();
                        private bool delegateQueuedOrRunning = false;

                        /// <summary>
                        /// Holds one callback together with its state and the context captured when
                        /// it was queued.
                        /// </summary>
                        private class WorkItem
                        {
                                public void Execute()
                                {
                                        if ( this.Context != null )
                                        {
                                                ExecutionContext.Run( this.Context, s =>
                                                {
                                                        var item = (WorkItem)s;
                                                        item.Callback( item.State );
                                                }, this );
                                        }
                                        else
                                        {
                                                this.Callback( this.State );
                                        }
                                }

                                public WaitCallback Callback;
                                public object State;
                                public ExecutionContext Context;
                        }
                }
                #endregion

                /// <summary>
                /// A value of -1 in either limit disables it, as CheckKeepConnectionAlive shows.
                /// </summary>
                private volatile int maxInitialConnects;
                private volatile int maxReconnects;

                /// <summary>
                /// Guards listener and clientStream, and the replacement of cancelConnect in
                /// StartConnectTask.
                /// </summary>
                private readonly object thisLock = new object();
                private readonly IChannelManagerCallbackTransport callback;
                private StreamListener listener;
                private ITransportClientStream? clientStream;
                private readonly NetCommandFactory<ChannelManagerTransportCommands> commandFactory;
                private readonly IChannelManagerTransportFactory factory;
                private readonly TimeSpan connectTimeout;
                private readonly TimeSpan sendCommandTimeout;
                /// <summary>
                /// Serializes event callbacks from the host; every InternalDisconnect clears it.
                /// </summary>
                private readonly FifoExecution eventQueue = new FifoExecution();
                private readonly AsyncLock connectingLock = new AsyncLock();
                /// <summary>
                /// Awaiters of requests still in flight. The synchronized wrapper locks SyncRoot
                /// for Add and Remove, and both enumerations in this class take SyncRoot
                /// themselves.
                /// </summary>
                private readonly ArrayList sendCommandAwaiters = ArrayList.Synchronized( new ArrayList() );
                private static readonly ChannelManagerTransportTraceSource traceSource = new ChannelManagerTransportTraceSource();

                /// <summary>
                /// Attempt counters, raised before each attempt in InternalConnectAsync and
                /// reported in the state event args.
                /// </summary>
                private volatile int initialConnectCount;
                private volatile int reconnectCount;

                /// <summary>
                /// Selects which counter and limit apply. It stays true until the first Connected
                /// event has been handled, and ConnectAsync sets it again.
                /// </summary>
                private volatile bool isInitialConnect = true;
                /// <summary>
                /// Cleared only by Disconnect and set again by ConnectAsync. While it is false,
                /// CheckKeepConnectionAlive allows no attempt.
                /// </summary>
                private volatile bool keepConnectionAlive = true;

                /// <summary>
                /// Cancels the current connect sequence. Each StartConnectTask replaces it, and
                /// Disconnect cancels it.
                /// </summary>
                private CancellationTokenSource cancelConnect;

                private readonly ChannelManagerTransportNetCommandSerializer serializer = new ChannelManagerTransportNetCommandSerializer();
                /// <summary>
                /// Versions carried by every command except Connect. Connect sets them; before that
                /// they hold their default enum values.
                /// </summary>
                private CommandFrameVersion supportedFrameVersion;
                private CommandVersion supportedCommandVersion;

                private static readonly Action<ChannelManagerTransport, Uri, Guid, Guid, SendOrPostBytesDataTransport> postBytesFunc = ( a, uri, sender, receiver, data ) => a.PostBytes( uri, sender, receiver, data );
        }
}
