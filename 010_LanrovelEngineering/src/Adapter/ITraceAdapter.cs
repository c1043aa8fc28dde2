using System;

namespace Lanrovel.Engineering.Adapter
{
    /// <summary>
    /// Provides access to a tracing resource of specific module.
    /// </summary>
    public interface ITraceAdapter
    {
        /// <summary>
        /// Gets the tracing.
        /// </summary>
        /// <param name="sender">Object that requests the tracing resource.</param>
        /// <returns>
        /// Tracing resource.
        /// </returns>
        ITracing GetTracing(object sender);

        /// <summary>
        /// Gets the tracing.
        /// </summary>
        /// <param name="senderType">Type of the sender.</param>
        /// <returns>
        /// Tracing resource.
        /// </returns>
        ITracing GetTracing(Type senderType);
    }
}
