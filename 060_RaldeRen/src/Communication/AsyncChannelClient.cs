using System;
using RaldeRen.Communication.TransportChannels;

namespace RaldeRen.Communication
{
    /// <summary>
    /// Same like ChannelClient but with additional async function AsyncConnect.
    /// </summary>
    public class AsyncChannelClient : ChannelClient
    {
        /// <summary>
        /// Constructor. Overload of ChannelClient.
        /// </summary>
        /// <param name="transportFactory">Interface to create specific transport channels.</param>
        /// <param name="enablePing">Enable pinging the server.</param>
        public AsyncChannelClient(IChannelManagerTransportFactory transportFactory, bool enablePing)
            : base(transportFactory, enablePing)
        {
        }

        /// <summary>
        /// Constructor. Overload of ChannelClient.
        /// </summary>
        /// <param name="transportFactory">Interface to create specific transport channels.</param>
        /// <param name="guid">Runtime id for ReflectionCallback.</param>
        /// <param name="enablePing">Enable pinging the server.</param>
        /// <param name="alias">-</param>
        public AsyncChannelClient(IChannelManagerTransportFactory transportFactory, Guid guid, bool enablePing, string alias)
            : base(transportFactory, guid, enablePing, alias)
        {
        }

        /// <summary>
        /// Constructor. Overload of ChannelClient.
        /// </summary>
        /// <param name="transportFactory">Interface to create specific transport channels.</param>
        /// <param name="guid">Runtime id for ReflectionCallback.</param>
        /// <param name="enablePing">Enable pinging the server.</param>
        /// <param name="alias">-</param>
        /// <param name="orderedRequests">Obtain a guard mutex so that only one request can be sent at a time</param>
        public AsyncChannelClient(IChannelManagerTransportFactory transportFactory, Guid guid, bool enablePing, string alias, bool orderedRequests)
            : base(transportFactory, guid, enablePing, alias, orderedRequests)
        {
        }

        /// <summary>
        /// Async version of method Connect()
        /// </summary>
        /// <returns>IAsyncAction</returns>
        [Obsolete("This method should no longer be used. Please use ConnectAsync instead. ", true)]
        public IAsyncAction AsyncConnect()
        {
            // The action is built before connecting because its EventCallback has to be attached
            // to Connected first.
            AsyncEventAction<TransportConnectionStateChangedEventArgs> asyncAction = new(action =>
            {
                // This delegate removes the handler again, so that once it is run, later Connected
                // events no longer reach this action.
                Connected -= action.EventCallback;
            });

            // Subscribe before calling Connect, so a Connected event raised while Connect is still
            // running is not missed.
            Connected += asyncAction.EventCallback;

            // Connect to server.
            Connect();

            // Returned right after Connect is started. Callers of this method get a compile error,
            // because it is marked obsolete as an error.
            return asyncAction;
        }
    }
}
