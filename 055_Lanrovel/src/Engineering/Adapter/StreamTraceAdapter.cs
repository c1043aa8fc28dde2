using System.IO;

namespace Lanrovel.Engineering.Adapter
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Wrapper for system trace mechanisms.
    /// </summary>
    public class StreamTraceAdapter : TracingBase, ITraceAdapter, IDisposable
    {
        /// <summary>
        /// Trace or debug stream
        /// </summary>
        private StreamWriter stream;

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamTraceAdapter"/> class.
        /// </summary>
        /// <param name="stream">the stream.</param>
        public StreamTraceAdapter(StreamWriter stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="StreamTraceAdapter"/> class.
        /// </summary>
        ~StreamTraceAdapter()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            // The null check makes a repeated Dispose a no-op.
            if (stream != null)
            {
                stream.Close();
                stream = null;
            }
        }

        /// <summary>
        /// Gets the tracing object for this sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <returns>
        /// The tracing object for this sender.
        /// </returns>
        public ITracing GetTracing(object sender)
        {
            // Every sender gets this same instance, so all callers share one stream.
            return this;
        }

        /// <summary>
        /// Gets the tracing object for this sender type.
        /// </summary>
        /// <param name="senderType">Type of the sender.</param>
        /// <returns>
        /// The tracing object for this sender type.
        /// </returns>
        public ITracing GetTracing(Type senderType)
        {
            return this;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            
            // The stream is already closed, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        protected override void WriteOutputLine(string text)
        {
            // After disposal the writer is null and trace lines are dropped without error.
            if (stream == null)
                return;

            // Locking on the writer serializes writes, so lines from different threads do not
            // interleave. Flushing after each line pushes it to the stream at once.
            lock (stream)
            {
                stream.WriteLine(text);
                stream.Flush();
            }
        }
    }
}
