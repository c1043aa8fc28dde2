/*
 * Supplies the channel manager with transports and streams for the local connection, using connect
 * and timeout limits fixed when the factory is built. The parameterless constructor copies the
 * defaults from CommunicationSettings; the other takes explicit values.
 * CreateChannelManagerTransport hands these limits and the factory itself to each new transport,
 * while CreateStream wraps LocalClientStream.
 */
using System;

using RaldeRen.Communication.NetCommand;

// Description: Expands the ChannelManagerTransportFactory in SostransChannels.
// This work around is necessary because ITransportClientStream does not know the LocalClientStream.
namespace RaldeRen.Communication.TransportChannels.Local
{
    public class ChannelManagerTransportFactoryLocal : IChannelManagerTransportFactory
    {
        private readonly Int32 maxInitialConnects;
        private readonly Int32 maxReconnects;
        private readonly TimeSpan connectTimeout;
        private readonly TimeSpan sendCommandTimeout;

        /// <summary>
        /// The defaults are value types copied into readonly fields, so later changes to the
        /// settings do not reach an existing factory.
        /// </summary>
        public ChannelManagerTransportFactoryLocal()
            : this(CommunicationSettings.Default.MaxInitialConnects,
            CommunicationSettings.Default.MaxReconnects,
            CommunicationSettings.Default.ConnectTimeout,
            CommunicationSettings.Default.SendCommandTimeout)
        {
        }

        public ChannelManagerTransportFactoryLocal(Int32 maxInitialConnects, Int32 maxReconnects, TimeSpan connectTimeout, TimeSpan sendCommandTimeout)
        {
            this.maxInitialConnects = maxInitialConnects;
            this.maxReconnects = maxReconnects;
            this.connectTimeout= connectTimeout;
            this.sendCommandTimeout = sendCommandTimeout;
        }

        #region IChannelManagerTransportFactory Members
        public IChannelManagerTransport CreateChannelManagerTransport(IChannelManagerCallbackTransport callback)
        {
            // Each call builds a new transport that shares this factory and its stored limits.
            ChannelManagerTransport transport = new ChannelManagerTransport(callback, this, maxInitialConnects, maxReconnects, connectTimeout, sendCommandTimeout);
            return transport;
        }

        // EncapsulateLocalClientStream!
        public ITransportClientStream CreateStream()
        {
            // The wrapper starts unconnected: IsConnected stays false until its Connect call
            // succeeds.
            return new ChannelManagerStreamLocal();
        }
        #endregion // IChannelManagerTransportFactory
    }
}
