/*
 * Callback-style asynchronous actions and their bridge to tasks. AsyncAction runs a delegate on
 * the thread pool and records the final status and exception when the task ends; AsyncEventAction
 * finishes when its event handler is first called. Both guard their Completed handler and final
 * status with one lock, so a handler set before the end is called by the finishing code, and a
 * handler set later is called by the setter. AsTask attaches such a handler and turns the reported
 * status into the outcome of a task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.Communication
{
    /// <summary>
    /// Runs the supplied action on the thread pool as soon as the object is built. A Completed
    /// handler set after the end is called at once with the final status.
    /// </summary>
    public class AsyncAction : IAsyncAction
    {
        private readonly Task task;
        private readonly object completedLock = new object();
        private AsyncActionCompletedHandler completed;
        private volatile AsyncStatus status;
        private volatile Exception exception;

        public AsyncAction(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            // The continuation runs on any outcome and keeps only the first inner exception, so a
            // faulted action ends as Error and any other ending as Completed.
            task = Task.Run(action);
            task.ContinueWith(t => OnFinished(t.Exception?.InnerException), TaskScheduler.Default);
        }

        public AsyncStatus Status => status;

        public Exception Exception => exception;

        /// <summary>
        /// Blocks until the action has run; its exception is thrown here.
        /// </summary>
        public void GetResults()
        {
            // GetAwaiter rethrows the action's own exception instead of wrapping it in an
            // AggregateException.
            task.GetAwaiter().GetResult();
        }

        public AsyncActionCompletedHandler Completed
        {
            get
            {
                lock (completedLock)
                {
                    return completed;
                }
            }
            set
            {
                // Shares the lock with OnFinished: a handler is either stored before the final
                // status is written, and then called by OnFinished, or it sees that status and is
                // called here, but not both.
                lock (completedLock)
                {
                    if (status != AsyncStatus.Started)
                    {
                        // A late handler is called but not stored, so the getter keeps returning
                        // the earlier value.
                        value?.Invoke(this, status);
                    }
                    else
                    {
                        completed = value;
                    }
                }
            }
        }

        private void OnFinished(Exception e)
        {
            lock (completedLock)
            {
                // Exception is written before status, so a reader that sees Error also finds the
                // exception.
                exception = e;
                status = e == null ? AsyncStatus.Completed : AsyncStatus.Error;
                completed?.Invoke(this, status);
            }
        }
    }

    /// <summary>
    /// An action that completes when the event it is attached to (through EventCallback) is raised
    /// for the first time; the delegate given to the constructor then runs once, e.g. to detach
    /// EventCallback again.
    /// </summary>
    public class AsyncEventAction<TEventArgs> : IAsyncAction
        where TEventArgs : EventArgs
    {
        private readonly Action<AsyncEventAction<TEventArgs>> onEventRaised;
        /// <summary>
        /// Lets GetResults block until OnEvent has run the delegate and set the final status.
        /// </summary>
        private readonly ManualResetEventSlim raised = new ManualResetEventSlim(false);
        private readonly object completedLock = new object();
        private AsyncActionCompletedHandler completed;
        private volatile AsyncStatus status;
        private volatile Exception exception;
        /// <summary>
        /// 0 until the first event; Interlocked.Exchange turns it to 1, so only the first call of
        /// EventCallback does any work.
        /// </summary>
        private int fired;

        public AsyncEventAction(Action<AsyncEventAction<TEventArgs>> onEventRaised)
        {
            this.onEventRaised = onEventRaised;
            // The handler delegate is created once, so the same instance can be attached to the
            // event and later detached.
            EventCallback = OnEvent;
        }

        public EventHandler<TEventArgs> EventCallback { get; }

        /// <summary>
        /// Arguments of the event that completed this action.
        /// </summary>
        public TEventArgs EventArgs { get; private set; }

        public AsyncStatus Status => status;

        public Exception Exception => exception;

        /// <summary>
        /// Blocks until the event has been raised.
        /// </summary>
        public void GetResults()
        {
            raised.Wait();
            if (exception != null)
            {
                // This is the exception the constructor's delegate threw while the event was being
                // handled.
                throw exception;
            }
        }

        public AsyncActionCompletedHandler Completed
        {
            get
            {
                lock (completedLock)
                {
                    return completed;
                }
            }
            set
            {
                lock (completedLock)
                {
                    if (status != AsyncStatus.Started)
                    {
                        value?.Invoke(this, status);
                    }
                    else
                    {
                        completed = value;
                    }
                }
            }
        }

        private void OnEvent(object sender, TEventArgs e)
        {
            if (Interlocked.Exchange(ref fired, 1) != 0)
            {
                return;
            }
            // EventArgs is stored before the delegate runs, so the delegate can read it.
            EventArgs = e;
            // A throwing delegate does not escape into the code that raised the event; the
            // exception is kept and turns the status into Error.
            try
            {
                onEventRaised?.Invoke(this);
            }
            catch (Exception x)
            {
                exception = x;
            }
            lock (completedLock)
            {
                status = exception == null ? AsyncStatus.Completed : AsyncStatus.Error;
                // raised is set before the handler runs, so a Completed handler that calls
                // GetResults does not block.
                raised.Set();
                completed?.Invoke(this, status);
            }
        }
    }

    /// <summary>
    /// Bridges the callback-style async results of this namespace to tasks.
    /// </summary>
    public static class AsyncInfoExtensions
    {
        public static Task AsTask(this IAsyncAction asyncAction)
        {
            if (asyncAction == null)
            {
                throw new ArgumentNullException(nameof(asyncAction));
            }
            // Continuations run asynchronously because both action classes above call the
            // Completed handler while holding their lock.
            var tcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            // For the two classes above, setting Completed after the action has ended calls this
            // handler at once, so an action that has already finished still completes the task.
            asyncAction.Completed = (info, status) =>
            {
                switch (status)
                {
                    case AsyncStatus.Completed:
                        tcs.TrySetResult(null);
                        break;
                    case AsyncStatus.Canceled:
                        tcs.TrySetCanceled();
                        break;
                    default:
                        // Error and any other status end up here; a missing exception is replaced
                        // by a generic one, so the task never faults without a reason.
                        tcs.TrySetException(info.Exception ?? new InvalidOperationException("The asynchronous action failed."));
                        break;
                }
            };
            return tcs.Task;
        }

        public static Task<TResult> AsTask<TResult>(this IAsyncOperation<TResult> asyncOperation)
        {
            if (asyncOperation == null)
            {
                throw new ArgumentNullException(nameof(asyncOperation));
            }
            var tcs = new TaskCompletionSource<TResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            asyncOperation.Completed = (info, status) =>
            {
                switch (status)
                {
                    case AsyncStatus.Completed:
                        // GetResults may itself throw; that exception then faults the task instead
                        // of escaping into the handler.
                        try
                        {
                            tcs.TrySetResult(info.GetResults());
                        }
                        catch (Exception e)
                        {
                            tcs.TrySetException(e);
                        }
                        break;
                    case AsyncStatus.Canceled:
                        tcs.TrySetCanceled();
                        break;
                    default:
                        tcs.TrySetException(info.Exception ?? new InvalidOperationException("The asynchronous operation failed."));
                        break;
                }
            };
            return tcs.Task;
        }

        /// <summary>
        /// Same mapping as for IAsyncOperation; progress reports are not forwarded to the task.
        /// </summary>
        public static Task<TResult> AsTask<TResult, TProgress>(this IAsyncOperationWithProgress<TResult, TProgress> asyncOperation)
        {
            if (asyncOperation == null)
            {
                throw new ArgumentNullException(nameof(asyncOperation));
            }
            var tcs = new TaskCompletionSource<TResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            asyncOperation.Completed = (info, status) =>
            {
                switch (status)
                {
                    case AsyncStatus.Completed:
                        try
                        {
                            tcs.TrySetResult(info.GetResults());
                        }
                        catch (Exception e)
                        {
                            tcs.TrySetException(e);
                        }
                        break;
                    case AsyncStatus.Canceled:
                        tcs.TrySetCanceled();
                        break;
                    default:
                        tcs.TrySetException(info.Exception ?? new InvalidOperationException("The asynchronous operation failed."));
                        break;
                }
            };
            return tcs.Task;
        }
    }
}
