/*
 * Represents a sent command that returns a TResult and can report intermediate TProgress values.
 * The final response goes through the base SetResponse, which calls OnSetResponse to store
 * parameter 0 as the result. Progress messages arrive separately through SetProgress, which raises
 * the Progress handler directly without taking completedLock. Completion, waiting and timeout
 * behave as in the other base-derived types. GetResults returns default(TResult) when the request
 * failed.
 */
using System;
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Communication.NetCommand
{
    public class AsyncNetCommandOperationWithProgress<TCmd, TResult, TProgress> : AsyncNetCommandBase<TCmd>, IAsyncOperationWithProgress<TResult, TProgress>, IAsyncNetCommandProgress<TCmd>
    {
        public AsyncNetCommandOperationWithProgress(uint id, TCmd command) : base(id, command)
        {
        }

        public AsyncNetCommandOperationWithProgress(uint id, TCmd command, int timeout) : base(id, command, timeout)
        {
        }

        public AsyncNetCommandOperationWithProgress(uint id, TCmd command, TimeSpan timeout) : base(id, command, timeout)
        {
        }

        private TResult result;

        public TResult GetResults()
        {
            this.WaitForResult();
            return this.result;
        }

        private AsyncOperationWithProgressCompletedHandler<TResult, TProgress> completed;
        public AsyncOperationWithProgressCompletedHandler<TResult, TProgress> Completed
        {
            get
            {
                lock (this.completedLock)
                {
                    return this.completed;
                }
            }
            // A handler assigned after completion is invoked immediately with the final status
            // instead of being stored.
            set
            {
                lock (this.completedLock)
                {
                    if (this.IsCompleted)
                    {
                        value?.Invoke(this, this.Status);
                    }
                    else
                    {
                        this.completed = value;
                    }
                }
            }
        }

        /// <summary>
        /// This is a plain auto-property with no lock, read on every SetProgress call.
        /// </summary>
        public AsyncOperationProgressHandler<TResult, TProgress> Progress { get; set; }

        protected override void OnCompleted()
        {
            lock (this.completedLock)
            {
                this.completed?.Invoke(this, this.Status);
            }
        }

        protected override void OnSetResponse(NetCommandGeneric<TCmd> netCommandGeneric)
        {
            this.result = netCommandGeneric.GetTypedParameter<TResult>(0);
        }

        /// <summary>
        /// Messages that are not generic commands are silently dropped. Progress is still reported
        /// after completion, because the status is not checked here.
        /// </summary>
        public void SetProgress(NetCommandBase<TCmd> responseCommand)
        {
            if (responseCommand is NetCommandGeneric<TCmd> progressResponse)
            {
                var result = progressResponse.GetTypedParameter<TProgress>(0);
                this.Progress?.Invoke(this, result);
            }
        }
    }
}
