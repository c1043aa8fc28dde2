using System;

namespace Lanrovel.Engineering.Adapter
{
    /// <summary>
    /// Provides tracing for a sender.
    /// </summary>
    public interface ITraceAdapter
    {
        /// <summary>
        /// Tracing is chosen from the sender object or its type.
        /// </summary>
        ITracing GetTracing(object sender);

        ITracing GetTracing(Type senderType);
    }
}
