/*
 * Represents a sent command that returns no value, exposed as an IAsyncAction. GetResults blocks
 * through the base wait until a response, an error or the timeout arrives. The base class calls
 * OnCompleted while holding completedLock, which raises the single stored Completed handler. The
 * response payload is ignored; only the status and any error carried by the response matter.
 */
using System;
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Communication.NetCommand
{
    public class AsyncNetCommandAction<TCmd> : AsyncNetCommandBase<TCmd>, IAsyncAction
    {
        public AsyncNetCommandAction(uint id, TCmd command) : base(id, command)
        {
        }

        public AsyncNetCommandAction(uint id, TCmd command, int timeout) : base(id, command, timeout)
        {
        }

        public AsyncNetCommandAction(uint id, TCmd command, TimeSpan timeout) : base(id, command, timeout)
        {
        }

        public void GetResults()
        {
            WaitForResult();
        }

        private AsyncActionCompletedHandler completed;
        public AsyncActionCompletedHandler Completed
        {
            get
            {
                lock (this.completedLock)
                {
                    return this.completed;
                }
            }
            // A handler assigned after completion is invoked at once instead of stored, so a late
            // subscriber still gets the final status. Holding the lock means this check cannot
            // interleave with OnCompleted. Assigning replaces any earlier handler rather than
            // adding to it.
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
        /// The base class already holds completedLock when it calls this; the lock is re-entrant on
        /// the same thread. The handler runs inside that lock.
        /// </summary>
        protected override void OnCompleted()
        {
            lock (this.completedLock)
            {
                this.completed?.Invoke(this, this.Status);
            }
        }

        protected override void OnSetResponse(NetCommandGeneric<TCmd> netCommandGeneric)
        {
            //no op
        }
    }
}
