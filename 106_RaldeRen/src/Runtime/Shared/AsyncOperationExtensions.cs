/*
 * Turns completion and progress notifications of IAsyncOperation objects into plain callbacks. The
 * callbacks receive the result, either the exception or a caller-supplied int ticket, and a
 * success flag. Each CompleteHelper builds a helper, points the operation's Completed (and
 * Progress) at it and returns the helper. The helpers derive from MarshalByRefObject, so when
 * handed across an application domain boundary they are reached through a proxy rather than
 * copied.
 */
using System;
using RaldeRen.Communication;
using RaldeRen.Diagnostics;

namespace RaldeRen.Runtime.Shared
{
    public class AsyncOperationCompletedHelperBase<TResult> : MarshalByRefObject
    {
        public Action<TResult, Exception, bool> OnAsyncOperationCompletedAction;

        public void AttachCompletedHandler(IAsyncOperation<TResult> asyncOperation)
        {
            Guard.ThrowIfArgumentNull("asyncOperation", asyncOperation);
            // Assigns rather than adds, so whatever Completed held before is replaced.
            asyncOperation.Completed = OnAsyncOperationCompleted;
        }

        public void OnAsyncOperationCompleted(IAsyncOperation<TResult> asyncOperation, AsyncStatus asyncStatus)
        {
            using (new DebugFunctionInOut("OnAsyncOperationCompleted", typeof(EventArgs)))
            {
                // Completed passes GetResults with success true; Error passes the operation's
                // exception with a default result; Canceled passes neither. Any other status
                // causes no callback at all.
                if (asyncStatus == AsyncStatus.Completed)
                {
                    OnHandleAsyncOperationCompleted(asyncOperation.GetResults(), null, true);
                }
                else if (asyncStatus == AsyncStatus.Error)
                {
                    OnHandleAsyncOperationCompleted(default(TResult), asyncOperation.Exception, false);
                }
                else if (asyncStatus == AsyncStatus.Canceled)
                {
                    OnHandleAsyncOperationCompleted(default(TResult), null, false);
                }
            }
        }

        protected virtual void OnHandleAsyncOperationCompleted(TResult result, Exception exception, bool success)
        {
            if (OnAsyncOperationCompletedAction == null)
            {
                // Throws, naming the runtime type, when neither an override nor
                // OnAsyncOperationCompletedAction supplies a handler.
                throw new NotImplementedException("OnHandleAsyncOperationCompleted by " + GetType().Name);
            }
            OnAsyncOperationCompletedAction(result, exception, success);
        }
    }

    public static class AsyncOperationExtensions
    {
        public static MarshalByRefObject CompleteHelper<TResult>(this IAsyncOperation<TResult> asyncOperation, Action<TResult, Exception, bool> completedAction)
        {
            AsyncOperationCompletedHelperBase<TResult> asyncOperationCompletedHelper = new AsyncOperationCompletedHelperBase<TResult>
            {
                OnAsyncOperationCompletedAction = delegate(TResult res, Exception ex, bool success)
                {
                    // The exception is passed through unchanged, so a canceled operation arrives
                    // with a null exception and success false.
                    completedAction(res, ex, success);
                }
            };
            asyncOperationCompletedHelper.AttachCompletedHandler(asyncOperation);
            return asyncOperationCompletedHelper;
        }

        public static MarshalByRefObject CompleteHelper<TResult>(this IAsyncOperation<TResult> asyncOperation, int ticket, Action<TResult, int, bool> completedAction)
        {
            AsyncOperationCompletedHelperBase<TResult> asyncOperationCompletedHelper = new AsyncOperationCompletedHelperBase<TResult>
            {
                OnAsyncOperationCompletedAction = delegate(TResult res, Exception ex, bool success)
                {
                    // The exception is dropped; only the ticket and the success flag tell the
                    // caller what happened.
                    completedAction(res, ticket, success);
                }
            };
            asyncOperationCompletedHelper.AttachCompletedHandler(asyncOperation);
            return asyncOperationCompletedHelper;
        }

        public static MarshalByRefObject CompleteHelper<TResult>(this IAsyncOperation<TResult> asyncOperation, int ticket, Action<TResult, int> completedAction, Action<Exception, int> exceptionAction)
        {
            AsyncOperationCompletedHelperBase<TResult> asyncOperationCompletedHelper = new AsyncOperationCompletedHelperBase<TResult>
            {
                OnAsyncOperationCompletedAction = delegate(TResult result, Exception exception, bool success)
                {
                    if (success)
                    {
                        completedAction(result, ticket);
                    }
                    else
                    {
                        // Cancellation also lands here with a null exception, because the base
                        // reports it as success false with no exception.
                        exceptionAction(exception, ticket);
                    }
                }
            };
            asyncOperationCompletedHelper.AttachCompletedHandler(asyncOperation);
            return asyncOperationCompletedHelper;
        }

        public static MarshalByRefObject CompleteHelper<TResult, TProgress>(this IAsyncOperationWithProgress<TResult, TProgress> asyncOperation, int ticket, Action<TProgress, int> progressAction, Action<TResult, int, bool> completedAction)
        {
            AsyncOperationWithProgressCompletedHelper<TResult, TProgress> asyncOperationWithProgressCompletedHelper = new AsyncOperationWithProgressCompletedHelper<TResult, TProgress>
            {
                OnCompletedAction = delegate(TResult res, bool success)
                {
                    completedAction(res, ticket, success);
                },
                OnProgressAction = ((progressAction == null) ? ((Action<TProgress>)null) : new Action<TProgress>(delegate(TProgress progress)
                {
                    progressAction(progress, ticket);
                }))
            };
            asyncOperationWithProgressCompletedHelper.AttachHandler(asyncOperation);
            return asyncOperationWithProgressCompletedHelper;
        }
    }
    /// <summary>
    /// Sends results to completedAction and failures to exceptionAction, both tagged with the
    /// ticket, and never throws for a missing handler as the base does.
    /// </summary>
    public class AsyncOperationCompletedExceptionHelper<TResult> : AsyncOperationCompletedHelperBase<TResult>
    {
        private Action<TResult, int> completedAction;

        private Action<Exception, int> exceptionAction;

        protected int? ticket;

        public AsyncOperationCompletedExceptionHelper(int ticket, IAsyncOperation<TResult> asyncOperation, Action<TResult, int> completedAction, Action<Exception, int> exceptionAction)
        {
            this.completedAction = completedAction;
            this.exceptionAction = exceptionAction;
            this.ticket = ticket;
            asyncOperation.Completed = OnAsyncOperationCompleted;
            AttachCompletedHandler(asyncOperation);
        }

        protected override void OnHandleAsyncOperationCompleted(TResult result, Exception exception, bool success)
        {
            // Nothing is called when ticket is null or either action is null; the constructor
            // always sets ticket, but the field is protected and a subclass can clear it.
            if (ticket.HasValue && completedAction != null && exceptionAction != null)
            {
                if (success)
                {
                    completedAction(result, ticket.Value);
                }
                else
                {
                    exceptionAction(exception, ticket.Value);
                }
            }
        }
    }
    public class AsyncOperationWithProgressCompletedHelper<TResult, TProgress> : MarshalByRefObject
    {
        public Action<TResult, bool> OnCompletedAction;

        public Action<TProgress> OnProgressAction;

        public void AttachHandler(IAsyncOperationWithProgress<TResult, TProgress> asyncOperation)
        {
            Guard.ThrowIfArgumentNull("asyncOperation", asyncOperation);
            // Assigns both Progress and Completed, replacing any handlers they held.
            asyncOperation.Progress = OnAsyncOperationProgress;
            asyncOperation.Completed = OnAsyncOperationCompleted;
        }

        public void OnAsyncOperationProgress(IAsyncOperationWithProgress<TResult, TProgress> asyncOperation, TProgress progressInfo)
        {
            if (OnProgressAction != null)
            {
                OnProgressAction(progressInfo);
            }
        }

        /// <summary>
        /// Any status other than Completed, including Error and Canceled, reports a default result
        /// with success false, and the exception is not passed on.
        /// </summary>
        public void OnAsyncOperationCompleted(IAsyncOperationWithProgress<TResult, TProgress> asyncOperation, AsyncStatus asyncStatus)
        {
            if (OnCompletedAction != null)
            {
                if (asyncStatus == AsyncStatus.Completed)
                {
                    OnCompletedAction(asyncOperation.GetResults(), true);
                }
                else
                {
                    OnCompletedAction(default(TResult), false);
                }
            }
        }
    }
}
