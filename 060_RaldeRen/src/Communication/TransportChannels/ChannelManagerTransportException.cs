/*
 * An Exception subclass with no members of its own; each constructor forwards its optional message
 * and inner exception to the base class.
 */
using System;

namespace RaldeRen.Communication.TransportChannels
{
    public class ChannelManagerTransportException : Exception
    {
        #region Constructors

        public ChannelManagerTransportException()
        {
        }

        public ChannelManagerTransportException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The wrapped exception becomes InnerException, so the underlying failure and its stack
        /// trace stay reachable.
        /// </summary>
        public ChannelManagerTransportException(string message, Exception exception)
            : base(message, exception)
        {
        }

        #endregion
    }
}
