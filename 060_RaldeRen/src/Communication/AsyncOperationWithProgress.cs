/*
 * Runs a caller-supplied function asynchronously and exposes it as an IAsyncOperationWithProgress.
 * The constructor starts the function at once through BeginInvokeExt and gives it a progress
 * callback, which forwards each report to whatever Progress handler is set at that moment. When
 * the function ends, the completion callback records any exception and sets Status to Completed or
 * Error under completedLock. It then calls the stored Completed handler. Because the Completed
 * setter takes the same lock, a handler assigned either before or after completion is still
 * called.
 */
namespace RaldeRen.Communication
{
    using System;
    using RaldeRen.CFInteroperability;

    public class AsyncOperationWithProgress<TResult, TProgress> : IAsyncOperationWithProgress<TResult, TProgress>
    {
        private readonly Func<Action<TProgress>, TResult> function;
        private readonly IAsyncResult asyncResult;
        private readonly object completedLock = new object();

        /// <summary>
        /// Volatile because Status is read from other threads without taking completedLock; only
        /// the completion callback writes it.
        /// </summary>
        private volatile AsyncStatus status;
        private volatile Exception exception;

        private AsyncOperationWithProgressCompletedHandler<TResult, TProgress> completed;
        private volatile AsyncOperationProgressHandler<TResult, TProgress> progress;
        public AsyncStatus Status => this.status;
        public Exception Exception => this.exception;

        public AsyncOperationWithProgress(Func<Action<TProgress>, TResult> function)
        {
            if (function == null)
            {
                throw new ArgumentNullException("function");
            }
            this.function = function;
            Action<TProgress> progress = pr =>
            {
                // Progress is read once into a local, so if another thread clears the handler
                // between the null check and the call, no NullReferenceException occurs.
                AsyncOperationProgressHandler<TResult, TProgress> asyncOperationProgressHandler = Progress;
                if (asyncOperationProgressHandler != null)
                {
                    asyncOperationProgressHandler(this, pr);
                }
            };
            // The progress action travels in the argument array. The lambda is the completion
            // callback, which runs once the function has returned or thrown.
            this.asyncResult = this.function.BeginInvokeExt((IAsyncResult ar) =>
            {
                try
                {
                    this.function.EndInvokeExt(ar);
                }
                catch (Exception e)
                {
                    // A failure of the function is kept rather than rethrown, so it surfaces only
                    // through Exception and an Error status.
                    this.exception = e;
                }
                // Status is written under the same lock the Completed setter holds. A handler is
                // therefore either already stored here or invoked directly by the setter, and none
                // is lost in between.
                lock (this.completedLock)
                {
                    this.status = ((this.exception != null) ? AsyncStatus.Error : AsyncStatus.Completed);
                    if (this.completed != null)
                    {
                        try
                        {
                            this.completed(this, status);
                        }
                        catch (Exception exception2)
                        {
                            // A throwing Completed handler turns the operation into Error even if
                            // the function succeeded. If both failed, both exceptions are kept in
                            // an AggregateException.
                            this.exception = ((this.exception != null) ? new AggregateException(new[] { this.exception, exception2 }) : exception2);
                            status = AsyncStatus.Error;
                        }
                    }
                }
            }, null, new object[] { progress });
        }

        /// <summary>
        /// Ends the invocation and casts the value to TResult. Any exception, including the
        /// function's own failure, yields default(TResult), so callers must check Status or
        /// Exception to tell a failure from a default result.
        /// </summary>
        public TResult GetResults()
        {
            try
            {
                return (TResult)function.EndInvokeExt(asyncResult);
            }
            catch
            {
                return default(TResult);
            }
        }
        #region IAsyncOperationWithProgress<TResult,TProgress> Members

        public AsyncOperationWithProgressCompletedHandler<TResult, TProgress> Completed
        {
            get
            {
                lock (this.completedLock)
                {
                    return this.completed;
                }
            }
            set
            {
                lock (this.completedLock)
                {
                    // Once the operation has left Started, the handler is invoked at once with the
                    // current status and is not stored; a null value is ignored.
                    if (this.status != AsyncStatus.Started)
                    {
                        value?.Invoke(this, this.status);
                    }
                    else
                    {
                        this.completed = value;
                    }
                }
            }
        }

        public AsyncOperationProgressHandler<TResult, TProgress> Progress
        {
            get
            {
                return this.progress;
            }
            set
            {
                this.progress = value;
            }
        }

        #endregion
    }
}
