using System;
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.PowerFail
{
    /// <summary>
    /// This class works together with the cleanup task, which is executed on powerfail.
    /// A call to PowerFailCleanup.Execute waits until every WritingFileOperation is finished.
    /// </summary>
    public class PendingFileOperation
    {
        /// <summary>
        /// These fields are volatile so that a flag set on one thread is seen by the power fail
        /// handler on another without taking the lock.
        /// </summary>
        private volatile bool safeState;
        private volatile bool pendingWritingOperation;
        private TaskCompletionSource<bool> powerfailExecuted;
        private CancellationTokenSource cancellation;

        public IDisposable Enter()
        {
            // Once in safe state, no new write may start; the caller gets a TaskCanceledException.
            if (this.safeState)
                throw new TaskCanceledException("System is in safe state.");

            // Only one flag and one token source exist, so one operation is tracked at a time.
            // Each Enter replaces the token source.
            this.pendingWritingOperation = true;

            lock (this)
            {
                this.cancellation = new CancellationTokenSource();
            }

            // Disposing the token calls Leave, so a using block around the write pairs Enter and
            // Leave.
            return new DisposableToken(this);
        }

        public CancellationToken PowerfailToken
        {
            get
            {
                // cancellation is null before Enter and after Leave, so read this only inside an
                // Enter/Leave pair.
                return this.cancellation.Token;
            }
        }

        public void Leave()
        {
            try
            {
                lock (this)
                {
                    // This wakes a pending EnterSafeStateAsync. It is null when nobody waits.
                    this.powerfailExecuted?.TrySetResult(true);
                    this.cancellation.Dispose();
                }
            }
            catch
            {
                //We cannot do anything about it.
            }

            // The fields are reset in a second lock, even when the block above threw, for example
            // on a second Leave where cancellation is already null. A waiter registered in between
            // is woken before its source is dropped.
            lock (this)
            {
                this.cancellation = null;
                this.pendingWritingOperation = false;
                this.powerfailExecuted?.TrySetResult(true);
                this.powerfailExecuted = null;
            }
        }

        public async Task<bool> EnterSafeStateAsync(bool withCancellation)
        {
            if (withCancellation)
            {
                // With cancellation, safe state is set before waiting, so Enter fails at once
                // while the running write is cancelled.
                this.safeState = true;
            }

            bool result = true;
            if (this.pendingWritingOperation && this.cancellation != null)
            {
                // Wait for end of file operation
                try
                {
                    Task<bool> executedTask;
                    lock (this)
                    {
                        // RunContinuationsAsynchronously keeps the waiter's continuation off the
                        // thread calling Leave, which completes this source while holding the
                        // lock.
                        this.powerfailExecuted = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                        if (!this.pendingWritingOperation || this.cancellation == null)
                        {
                            this.powerfailExecuted.TrySetResult(true);
                        }
                        if (withCancellation)
                        {
                            // Cancel(true) runs token callbacks on this thread inside the lock.
                            // The first callback exception stops the rest and is swallowed below.
                            this.cancellation?.Cancel(true);
                        }

                        executedTask = this.powerfailExecuted.Task;
                    }

                    result = await executedTask.ConfigureAwait(false);
                }
                catch
                {
                    //We cannot do anything about it.
                }
            }

            // Without cancellation, the running write finishes normally and safe state is only set
            // afterwards.
            if (!withCancellation)
            {
                this.safeState = true;
            }

            return result;
        }

        public void ThrowExceptionOnSafeState()
        {
            if (this.safeState)
                throw new TaskCanceledException("System is in safe state.");
        }


        private class DisposableToken : IDisposable
        {
            private readonly PendingFileOperation pendingFileOperation;

            internal DisposableToken(PendingFileOperation fileOperation)
            {
                this.pendingFileOperation = fileOperation;
            }

            public void Dispose()
            {
                this.pendingFileOperation?.Leave();
            }
        }
    }
}
