/*
 * Represents a sent command that returns a TRes value, exposed as IAsyncOperation<TRes>. When a
 * response arrives, the base class calls OnSetResponse, which stores the first response parameter
 * as the result. GetResults blocks in the base wait and then returns that field. If the request
 * ended with an error or timeout, the field still holds default(TRes).
 */
using System;
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Communication.NetCommand
{
    public class AsyncNetCommandOperation<TCmd, TRes> : AsyncNetCommandBase<TCmd>, IAsyncOperation<TRes>
    {
        public AsyncNetCommandOperation(uint id, TCmd command) : base(id, command)
        {
        }

        public AsyncNetCommandOperation(uint id, TCmd command, int timeout) : base(id, command, timeout)
        {
        }

        public AsyncNetCommandOperation(uint id, TCmd command, TimeSpan timeout) : base(id, command, timeout)
        {
        }

        private TRes result;

        public TRes GetResults()
        {
            WaitForResult();
            return this.result;
        }

        private AsyncOperationCompletedHandler<TRes> completed;
        public AsyncOperationCompletedHandler<TRes> Completed
        {
            get
            {
                lock (this.completedLock)
                {
                    return this.completed;
                }
            }
            // A handler assigned after completion runs immediately; otherwise it replaces the
            // stored handler.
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
        /// This runs inside the completedLock already held by the base SetResponse and
        /// SetErrorResponse.
        /// </summary>
        protected override void OnCompleted()
        {
            this.completed?.Invoke(this, this.Status);
        }

        protected override void OnSetResponse(NetCommandGeneric<TCmd> netCommandGeneric)
        {
            // This throws if parameter 0 cannot be cast to TRes, and the base class turns that
            // into an Error status.
            this.result = netCommandGeneric.GetTypedParameter<TRes>(0);
        }
    }
}
