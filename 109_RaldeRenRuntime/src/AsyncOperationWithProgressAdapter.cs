/*
 * Wraps a Task, and optionally a Progress<T>, as an IAsyncOperationWithProgress. AttachTask must
 * be called before any other member is used, because Status, Exception, GetResults and the
 * Completed setter all read the stored task. Progress reports are passed on to the Progress
 * handler. When the task ends, a continuation removes the progress subscription and raises
 * Completed with the mapped status.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.Communication;

namespace RaldeRen.Runtime
{
    public class AsyncOperationWithProgressAdapter<TRes, TProgress> : IAsyncOperationWithProgress<TRes, TProgress>
    {
        private Task<TRes> theTask;
        private Progress<TProgress> theProgress;
        internal void AttachTask(Task<TRes> task)
        {
            theTask = task;
            // ContinueWith with default options runs after success, fault or cancellation, so
            // Completed is raised in every one of these cases.
            theTask.ContinueWith(OnContinueWith);
        }

        internal void AttachTask(Task<TRes> task, Progress<TProgress> progress)
        {
            theTask = task;
            theProgress = progress;
            theProgress.ProgressChanged += TheProgress_ProgressChanged;
            theTask.ContinueWith(OnContinueWith);
        }

        private void TheProgress_ProgressChanged(object sender, TProgress e)
        {
            OnProgressChanged(e);
        }
        public void OnProgressChanged(TProgress progressData)
        {
            Progress?.Invoke(this, progressData);
        }

        public AsyncStatus Status
        {
            get
            {
                // The checks run in this order. Any unfinished state, such as Created,
                // WaitingForActivation or Running, maps to Started.
                if (theTask.Status == TaskStatus.RanToCompletion) return AsyncStatus.Completed;
                if (theTask.IsFaulted) return AsyncStatus.Error;
                if (theTask.IsCanceled) return AsyncStatus.Canceled;

                return AsyncStatus.Started;
            }
        }

        public Exception Exception => theTask.Exception;

        internal void OnContinueWith(Task<TRes> thisTask)
        {
            // Unsubscribing here stops the adapter from passing on progress reports once the task
            // has finished.
            if (theProgress != null)
                theProgress.ProgressChanged -= TheProgress_ProgressChanged;

            Completed?.Invoke(this, Status);
        }

        public TRes GetResults()
        {
            // Result blocks until the task finishes, and it throws an AggregateException if the
            // task faulted.
            return theTask.Result;
        }

        private AsyncOperationWithProgressCompletedHandler<TRes, TProgress> completed;
        public AsyncOperationWithProgressCompletedHandler<TRes, TProgress> Completed
        {
            get => completed;
            set
            {
                // A handler set after the task has finished is invoked at once, because the
                // continuation has already run.
                if (theTask.IsCompleted && value != null)
                    value.Invoke(this, this.Status);
                completed = value;
            }
        }

        public AsyncOperationProgressHandler<TRes, TProgress> Progress { get; set; }
    }
}
