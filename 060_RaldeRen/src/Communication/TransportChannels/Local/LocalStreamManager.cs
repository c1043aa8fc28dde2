/*
 * Pairs in-process client streams with server streams that are waiting for a connection, by
 * crossing their write and receive streams. Connect publishes a client stream and signals a
 * background thread. BeginWaitForConnection publishes a single pending server result. The
 * background thread starts when the first server stream registers. It reads both slots under
 * serverLock, wires the streams together, completes the server result and then releases the
 * client. Unregistering the last server stream sets closeEvent, which stops the thread and fails
 * any Connect still waiting.
 */
using System;
using System.Collections;
using System.Threading;

namespace RaldeRen.Communication.TransportChannels.Local;

internal class LocalStreamManager
{
    /// <summary>
    /// Set by the background thread after a pairing; being auto-reset, each Set releases one
    /// waiting Connect.
    /// </summary>
    private readonly AutoResetEvent clientConnectedEvent = new(false);
    /// <summary>
    /// Set by Connect to wake the background thread; each Set allows one pairing attempt.
    /// </summary>
    private readonly AutoResetEvent clientConnectingEvent = new(false);
    /// <summary>
    /// Serializes Connect, so the background thread is offered only one client at a time.
    /// </summary>
    private readonly object clientLock = new();
    /// <summary>
    /// Manual-reset, so once set it stays signaled for both the loop and any waiting Connect until
    /// the thread restarts and resets it.
    /// </summary>
    private readonly ManualResetEvent closeEvent = new(false);
    private readonly ArrayList localServerStreams = ArrayList.Synchronized(new ArrayList());
    /// <summary>
    /// Guards currentClientStream and currentWaitingResult as seen by the background thread.
    /// </summary>
    private readonly object serverLock = new();
    private static LocalStreamManager instance;
    private LocalClientStream currentClientStream;
    private WaitForConnectionAsyncResult currentWaitingResult;
    private Thread processConnectingClientsThread;

    public static LocalStreamManager Instance => instance ??= new LocalStreamManager();

    public void Connect(LocalClientStream localClientStream, int timeout)
    {
        lock (this.clientLock)
        {
            try
            {
                lock (this.serverLock)
                {
                    this.currentClientStream = localClientStream;
                }

                this.clientConnectingEvent.Set();
                // Index 0 means closing and index 1 means a server accepted. WaitTimeout results
                // when no server has a pending BeginWaitForConnection within timeout milliseconds.
                int index = WaitHandle.WaitAny(new WaitHandle[] { this.closeEvent, this.clientConnectedEvent }, timeout);
                if (index == WaitHandle.WaitTimeout)
                {
                    throw new TimeoutException("ConnectTimeout");
                }

                if (index == 0)
                {
                    throw new ObjectDisposedException(string.Empty);
                }
            }
            finally
            {
                // Clearing the slot in finally stops a timed-out or failed client from being
                // paired later.
                lock (this.serverLock)
                {
                    this.currentClientStream = null;
                }
            }
        }
    }

    internal IAsyncResult BeginWaitForConnection(LocalServerStream localServerStream, AsyncCallback callback, object state)
    {
        lock (this.serverLock)
        {
            // Replaces any earlier pending result, so only the most recent server call can be
            // paired.
            this.currentWaitingResult = new WaitForConnectionAsyncResult { LocalServerStream = localServerStream };
            // Runs on completion and empties the slot, so the same result cannot be paired with a
            // second client.
            this.currentWaitingResult.InternalCallback = delegate
            {
                lock (this.serverLock)
                {
                    this.currentWaitingResult = null;
                }
            };
            this.currentWaitingResult.UserCallback = callback;
            this.currentWaitingResult.AsyncState = state;
            return this.currentWaitingResult;
        }
    }

    internal void EndWaitForConnection(LocalServerStream localServerStream, IAsyncResult ar)
    {
        var result = ar as WaitForConnectionAsyncResult;
        if (result != null)
        {
            result.End();
        }
    }

    private void ProcessConnectingClients()
    {
        // Reset at each start, so a close left over from an earlier thread run does not end this
        // one at once.
        this.closeEvent.Reset();
        // WaitAny returns 0 for closeEvent, which ends the loop; 1 means a client has announced
        // itself.
        while (!this.closeEvent.WaitOne(0) && WaitHandle.WaitAny(new WaitHandle[] { this.closeEvent, this.clientConnectingEvent }) != 0)
        {
            WaitForConnectionAsyncResult ar;
            LocalClientStream clientStream;
            lock (this.serverLock)
            {
                ar = this.currentWaitingResult;
                clientStream = this.currentClientStream;
            }

            // If either side is missing, the signal is used up without pairing, and Connect keeps
            // waiting until its timeout.
            if (clientStream != null && ar != null)
            {
                var serverStream = ar.LocalServerStream;
                // Crossed wiring: whatever the server writes reaches the client's ReceiveStream,
                // and the reverse.
                serverStream.WriteStream = clientStream.ReceiveStream;
                clientStream.WriteStream = serverStream.ReceiveStream;

                // Completed runs the server callbacks on this thread before clientConnectedEvent
                // releases Connect.
                ar.Completed();
                this.clientConnectedEvent.Set();
            }
        }
    }

    internal void RegisterServerStream(LocalServerStream localServerStream)
    {
        this.localServerStreams.Add(localServerStream);
        // Only the first registration starts the thread; later ones just join the list.
        if (this.processConnectingClientsThread == null)
        {
            this.processConnectingClientsThread = new Thread(this.ProcessConnectingClients);
            this.processConnectingClientsThread.Name = nameof(this.ProcessConnectingClients);
            this.processConnectingClientsThread.IsBackground = true;
            this.processConnectingClientsThread.Start();
        }
    }

    internal void UnregisterServerStream(LocalServerStream localServerStream)
    {
        // Cancel fires the user callback, and End then throws ObjectDisposedException for that
        // result.
        if (this.currentWaitingResult != null && this.currentWaitingResult.LocalServerStream == localServerStream)
        {
            this.currentWaitingResult.Cancel();
            this.currentWaitingResult = null;
        }

        this.localServerStreams.Remove(localServerStream);
        if (this.localServerStreams.Count == 0)
        {
            // Join waits for the loop to exit before the field is cleared, so a later registration
            // starts a fresh thread.
            this.closeEvent.Set();
            if (this.processConnectingClientsThread != null)
            {
                this.processConnectingClientsThread.Join();
                this.processConnectingClientsThread = null;
            }
        }
    }

    private class WaitForConnectionAsyncResult : IAsyncResult
    {
        private readonly object thisLock = new();

        private ManualResetEvent asyncWaitHandle;

        private bool isCanceled;

        public LocalServerStream LocalServerStream { get; set; }

        public Action InternalCallback { get; set; }

        public AsyncCallback UserCallback { get; set; }

        public object AsyncState { get; internal set; }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                lock (this.thisLock)
                {
                    if (this.asyncWaitHandle == null)
                    {
                        // Created with the current completion state, so a handle made after
                        // Completed is already signaled and End returns without blocking.
                        this.asyncWaitHandle = new ManualResetEvent(this.IsCompleted);
                    }

                    return this.asyncWaitHandle;
                }
            }
        }

        public bool CompletedSynchronously => false;

        public bool IsCompleted { get; private set; }

        internal void End()
        {
            if (this.isCanceled)
            {
                throw new ObjectDisposedException(string.Empty, "local server stream closed");
            }

            if (!this.IsCompleted)
            {
                this.AsyncWaitHandle.WaitOne();
                lock (this.thisLock)
                {
                    if (this.asyncWaitHandle != null)
                    {
                        // Closed once the wait is over; a later read of AsyncWaitHandle makes a
                        // new handle that is already signaled.
                        this.asyncWaitHandle.Close();
                        this.asyncWaitHandle = null;
                    }
                }
            }
        }

        internal void Completed()
        {
            Action action;
            AsyncCallback callback;
            lock (this.thisLock)
            {
                this.IsCompleted = true;
                if (this.asyncWaitHandle != null)
                {
                    this.asyncWaitHandle.Set();
                }

                // Callbacks are copied under the lock and invoked outside it, so InternalCallback
                // can take serverLock without holding thisLock.
                action = this.InternalCallback;
                callback = this.UserCallback;
            }

            if (action != null)
            {
                action();
            }

            if (callback != null)
            {
                callback(this);
            }
        }

        public void Cancel()
        {
            AsyncCallback callback;
            lock (this.thisLock)
            {
                // Once this is set, End throws instead of waiting.
                this.isCanceled = true;
                if (this.asyncWaitHandle != null)
                {
                    this.asyncWaitHandle.Close();
                    this.asyncWaitHandle = null;
                }

                callback = this.UserCallback;
            }

            if (callback != null)
            {
                callback(this);
            }
        }
    }
}
