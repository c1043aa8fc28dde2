namespace RaldeRen.Runtime.VariableServer
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using RaldeRen.Runtime.Shared;

    /// <summary>
    /// Collects results from several driver channels and completes once every channel that was
    /// asked to read has reported back.
    /// </summary>
    public abstract class AsyncDriverOperation<T> : IAsyncDriverOperation
    {
        private readonly HashSet<DataChannelObject> dataChannelObjectsCompleted = new HashSet<DataChannelObject>();
        private readonly HashSet<DataChannelObject> dataChannelObjectsToRead = new HashSet<DataChannelObject>();
        private readonly object syncRoot = new object();
        private bool channelsRegistered;
        private bool completionRequested;
        /// <summary>
        /// Continuations run asynchronously so that code awaiting the result does not run inside
        /// the channel callback that completes it.
        /// </summary>
        private readonly TaskCompletionSource<T> taskCompletionSource = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);

        protected abstract T GetCollectedResultData();

        public Guid OperationId { get; set; }

        protected async Task<T> Start(Func<Guid, Task<DataChannelObject[]>> startAndGetCookieFunc, CancellationToken cancellationToken)
        {
            Guard.ThrowIfArgumentNull("getStartAndGetCookieFunc", startAndGetCookieFunc);

            // set the operation id
            OperationId = Guid.NewGuid();

            // cancel and register all callback
            if (cancellationToken != CancellationToken.None)
            {
                // Cancellation ends the wait; TrySetCanceled has no effect if a result is already
                // set.
                cancellationToken.Register(() => this.taskCompletionSource.TrySetCanceled());
            }

            // start the actual operation
            var channelObject = await startAndGetCookieFunc(OperationId).ConfigureAwait(false);
            if (channelObject == null)
            {
                // A null channel array fails the operation right away.
                this.taskCompletionSource.SetException(new ApplicationException("Async Request Failed"));
            }
            else
            {
                bool allCompleted;
                lock (this.syncRoot)
                {
                    foreach (var dataChannelObject in channelObject.Where(dco => dco != null))
                    {
                        this.dataChannelObjectsToRead.Add(dataChannelObject);
                    }

                    this.channelsRegistered = true;
                    // With no channel to read, no channel will complete, so the result is ready now.
                    allCompleted = (this.completionRequested || this.dataChannelObjectsToRead.Count == 0) && this.AllChannelsCompleted();
                }

                if (allCompleted)
                {
                    this.SetCollectedResult();
                }
            }

            return await this.taskCompletionSource.Task.ConfigureAwait(false);
        }

        protected void CompleteChannel(DataChannelObject channel, Action action)
        {
            action();

            bool allCompleted;
            lock (this.syncRoot)
            {
                if (channel != null && !this.dataChannelObjectsCompleted.Contains(channel))
                {
                    this.dataChannelObjectsCompleted.Add(channel);
                }

                this.completionRequested = true;

                // Until Start has registered the channels to read, Start makes this check itself.
                // With no channels to read, the first completion call is enough to finish the
                // operation.
                allCompleted = this.channelsRegistered && this.AllChannelsCompleted();
            }

            if (allCompleted)
            {
                this.SetCollectedResult();
            }
        }

        /// <summary>
        /// Called under syncRoot. True when every channel to read has completed, and also when
        /// there is none.
        /// </summary>
        private bool AllChannelsCompleted()
        {
            return this.dataChannelObjectsToRead.All(this.dataChannelObjectsCompleted.Contains);
        }

        private void SetCollectedResult()
        {
            try
            {
                // An exception while building the result is passed to the awaiting caller
                // instead of escaping into the channel callback or Start.
                this.taskCompletionSource.TrySetResult(GetCollectedResultData());
            }
            catch (Exception e)
            {
                this.taskCompletionSource.TrySetException(e);
            }
        }
    }
}
