/*
 * Builds named-pipe transports for the channel manager. The pipe name, the initial-connect and
 * reconnect counts, and the connect and send-command timeouts are fixed at construction. When they
 * are not given, they fall back to Constants.DefaultPipeName and CommunicationSettings.Default.
 * CreateChannelManagerTransport hands these settings, together with this factory, to a
 * ChannelManagerTransport. Each CreateStream call returns a new, not yet connected, pipe stream
 * for the stored name.
 */
using System;

namespace RaldeRen.Communication.TransportChannels.NamedPipes
{
    internal class ChannelManagerTransportFactoryNamedPipes : IChannelManagerTransportFactory
    {
        private readonly string pipeName;
        private readonly int maxInitialConnects;
        private readonly int maxReconnects;
        private readonly TimeSpan connectTimeout;
        private readonly TimeSpan sendCommandTimeout;

        public ChannelManagerTransportFactoryNamedPipes() : this(Constants.DefaultPipeName)
        {
        }

        /// <summary>
        /// The settings are read from CommunicationSettings.Default at the moment of construction,
        /// not on each transport creation.
        /// </summary>
        public ChannelManagerTransportFactoryNamedPipes(string pipeName) : this(pipeName,
            CommunicationSettings.Default.MaxInitialConnects,
            CommunicationSettings.Default.MaxReconnects, CommunicationSettings.Default.ConnectTimeout,
            CommunicationSettings.Default.SendCommandTimeout)
        {
            
        }

        public ChannelManagerTransportFactoryNamedPipes(string pipeName, int maxInitialConnects, int maxReconnects,
            TimeSpan connectTimeout, TimeSpan sendCommandTimeout)
        {
            this.pipeName = pipeName;

            this.maxInitialConnects = maxInitialConnects;
            this.maxReconnects = maxReconnects;
            this.connectTimeout = connectTimeout;
            this.sendCommandTimeout = sendCommandTimeout;
        }

        public IChannelManagerTransport CreateChannelManagerTransport(IChannelManagerCallbackTransport callback)
        {
            // This factory is passed in along with the settings, so the transport keeps a
            // reference that can reach CreateStream.
            return new ChannelManagerTransport(callback, this, this.maxInitialConnects, this.maxReconnects,
                this.connectTimeout, this.sendCommandTimeout);
        }

        public ITransportClientStream CreateStream()
        {
            // A fresh instance every time, each with its own connection awaiter, so a Close on one
            // stream does not stop Wait on another.
            return new ChannelManagerStreamNamedPipe(pipeName);
        }
    }
}
