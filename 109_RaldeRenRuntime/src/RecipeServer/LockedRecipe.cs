/*
 * Pairs a client id with an async manual-reset event that starts unset and a counter that starts
 * at 1. The counter is changed only through interlocked increment and decrement, which return the
 * new value.
 */
namespace RaldeRen.Runtime.RecipeServer
{
    using System;
    using System.Threading;
    using RaldeRen.Async;

    internal class LockedRecipe
    {
        private volatile int count = 1;

        public LockedRecipe(Guid clientId)
        {
            this.ClientId = clientId;
        }

        public Guid ClientId { get; }

        public AsyncManualResetEvent Lock { get; } = new AsyncManualResetEvent(false);

        public int Count
        {
            get { return this.count; }
        }

        public int DecrementCount()
        {
            return Interlocked.Decrement(ref this.count);
        }

        public int IncrementCount()
        {
            return Interlocked.Increment(ref this.count);
        }
    }
}
