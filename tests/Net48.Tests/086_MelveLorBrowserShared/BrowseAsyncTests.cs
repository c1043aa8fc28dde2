using System;
using System.Threading;
using MelveLor.Browser.Shared;
using MelveLor.Sample.Brw;
using Xunit;

namespace Net48.Tests.BrowserShared
{
    public class BrowseAsyncTests
    {
        /// <summary>
        /// A browse dialog that starts the next browse from its BrowseCompleted handler: the browser is
        /// free again by then. The context here runs each post at once, so the handler runs before the
        /// worker thread goes on.
        /// </summary>
        [Fact]
        public void BrowseCompletedHandlerCanStartTheNextBrowse()
        {
            var browser = new Browser();
            var completed = 0;
            Exception second = null;
            var done = new ManualResetEventSlim();
            browser.BrowseCompleted += (s, e) =>
            {
                if (Interlocked.Increment(ref completed) == 1)
                {
                    try { browser.BrowseAsync(null, false); }
                    catch (Exception ex) { second = ex; done.Set(); }
                }
                else
                {
                    done.Set();
                }
            };

            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new InlineContext());
            try { browser.BrowseAsync(null, false); }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }

            Assert.True(done.Wait(TimeSpan.FromSeconds(10)), "no browse completed");
            Assert.Null(second);
            Assert.Equal(2, completed);
        }

        private class InlineContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => d(state);
        }
    }
}
