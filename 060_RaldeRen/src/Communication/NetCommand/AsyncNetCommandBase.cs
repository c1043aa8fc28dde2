/*
 * Holds the shared state of a pending network request: its request id, command, status, exception
 * and timeout, all guarded by completedLock. The receiving side finishes a request through
 * SetResponse or SetErrorResponse. Each of them records the outcome, signals any thread blocked in
 * WaitForResult and calls the subclass hook OnCompleted, all inside the same lock. SetResponse
 * lets the subclass OnSetResponse read the result, then reads the status and a serialized
 * exception from the last two response parameters. Subclasses call WaitForResult from GetResults
 * to block until the outcome arrives or the timeout expires.
 */
using System;
using RaldeRen.Diagnostics;
using RaldeRen.Communication.NetCommand.Commands;
using System.Threading;

namespace RaldeRen.Communication.NetCommand
{
    public abstract class AsyncNetCommandBase<TCmd> : IAsyncNetCommand<TCmd>
    {
        public uint RequestId { get; private set; }
        public TCmd Command { get; private set; }
        public AsyncStatus Status { get; private set; }
        public Exception Exception { get; private set; }
        public TimeSpan Timeout { get; private set; }

        /// <summary>
        /// A span of -1 ms, which WaitOne treats as an infinite wait.
        /// </summary>
        public static readonly TimeSpan TimeoutInfinite = new TimeSpan(0, 0, 0, 0, -1);

        /// <summary>
        /// Set only by WaitForResult. It stays null while no thread is waiting, so the completion
        /// paths check it before signalling.
        /// </summary>
        internal ManualResetEvent asyncWaitHandle;
        protected readonly object completedLock = new();

        internal AsyncNetCommandBase(uint requestID, TCmd command) : this(requestID, command, TimeoutInfinite)
        {
        }

        /// <summary>
        /// The timeout is given in milliseconds, so -1 gives the same infinite wait as
        /// TimeoutInfinite.
        /// </summary>
        internal AsyncNetCommandBase(uint requestID, TCmd command, int timeout) : this(requestID, command, new TimeSpan(0, 0, 0, 0, timeout))
        {
        }

        internal AsyncNetCommandBase(uint requestID, TCmd command, TimeSpan Timeout)
        {
            this.RequestId = requestID;
            this.Command = command;
            this.Status = AsyncStatus.Started;
            this.Timeout = Timeout;
        }

        /// <summary>
        /// Any status other than Started, whether success, error or timeout, counts as completed.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                lock (this.completedLock)
                {
                    return this.Status != AsyncStatus.Started;
                }
            }
        }

        /// <summary>
        /// Unlike SetResponse, this does not check the current status, so it overwrites an outcome
        /// that was already recorded and raises OnCompleted again.
        /// </summary>
        public void SetErrorResponse(Exception ex)
        {
            lock (this.completedLock)
            {
                this.Exception = ex;
                this.Status = AsyncStatus.Error;

                if (this.asyncWaitHandle is not null)
                {
                    this.asyncWaitHandle.Set();
                }

                this.OnCompleted();
            }
        }

        public void SetResponse(NetCommandBase<TCmd> responseCommand)
        {
            lock (this.completedLock)
            {
                // Only the first outcome is kept. Responses that arrive after completion, or after
                // a timeout has set Error, are ignored.
                if (this.Status == AsyncStatus.Started)
                {
                    if (responseCommand is ErrorResponseCommand<TCmd> errorResponseCommand)
                    {
                        this.Exception = new ApplicationException(errorResponseCommand.ErrorMessage);
                        this.Status = AsyncStatus.Error;
                    }
                    else
                    {
                        try
                        {
                            if (responseCommand is not NetCommandGeneric<TCmd> responseCmd)
                            {
                                this.Exception = new ArgumentException("No Generic NetCommandRecieve");
                                this.Status = AsyncStatus.Error;
                            }
                            else
                            {
                                // The subclass reads the result first, so a result that fails to
                                // convert throws into the catch below and becomes an Error status.
                                // The status sits second-to-last and the exception XML last. For
                                // example, 3 parameters give a result at 0, the status at 1 and
                                // the XML at 2.
                                this.OnSetResponse(responseCmd);
                                var index = responseCmd.Parameters.Length - 2;
                                this.Status = responseCmd.GetTypedParameter<AsyncStatus>(index);
                                if (this.Status == AsyncStatus.Error)
                                {
                                    this.Exception = responseCmd.GetTypedParameter<string>(index + 1).XmlToException();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            this.Exception = ex;
                            this.Status = AsyncStatus.Error;
                        }
                    }

                    if (this.asyncWaitHandle is not null)
                    {
                        this.asyncWaitHandle.Set();
                    }

                    this.OnCompleted();
                }
            }
        }

        protected abstract void OnCompleted();
        protected abstract void OnSetResponse(NetCommandGeneric<TCmd> netCommandGeneric);

        /// <summary>
        /// When the request is already complete this returns at once without allocating a handle.
        /// </summary>
        protected void WaitForResult()
        {
            if (!this.IsCompleted)
            {
                lock (this.completedLock)
                {
                    // The handle starts signalled if a response slipped in between the IsCompleted
                    // check and taking the lock, so WaitOne returns immediately instead of timing
                    // out.
                    this.asyncWaitHandle = new ManualResetEvent(this.Status != AsyncStatus.Started);
                }

                using (this.asyncWaitHandle)
                {
                    // On timeout the request is marked Error with a TimeoutException, so a later
                    // SetResponse is ignored. OnCompleted is not raised on this path.
                    if (this.asyncWaitHandle is not null && !this.asyncWaitHandle.WaitOne(this.Timeout))
                    {
                        string message = string.Format("Timout ({1}) waiting for result expired. Cmd:{0} (id:{2}),  ", this.Command, this.Timeout, this.RequestId);
                        NetCommandsTraceSource.Instance.WriteLine(DebugTraceLevel.Exception, NetCommandsTraceGroups.Transfer, message);
                        lock (this.completedLock)
                        {
                            this.Exception = new TimeoutException(message);
                            this.Status = AsyncStatus.Error;
                        }
                    }
                }
            }
        }
    }
}
