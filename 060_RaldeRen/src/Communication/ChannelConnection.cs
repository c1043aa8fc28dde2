/*
 * Represents one channel URI for a ChannelClient. Its send, post, broadcast and join operations
 * all delegate to that client with ChannelUri filled in, and ChannelClient calls the protected On
 * methods to raise this object's events for the same URI. ChannelInfo and the joined and
 * registered checks are looked up on the client each time they are read, not cached. Subclasses
 * can override the On methods to change how events and incoming bytes are handled.
 */
namespace RaldeRen.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using RaldeRen.Communication.TransportChannels;

    public class ChannelConnection
    {
        public Uri ChannelUri { get; private set; }

        public ChannelInfo ChannelInfo => Client?.GetChannelInfo(ChannelUri);

        /// <summary>
        /// Handler for sent bytes. Its return value becomes the result of ChannelClient.OnBytesSent
        /// when it is nonempty.
        /// </summary>
        public Func<Uri, ClientInfo, byte[], byte[]> BytesSent;

        public ChannelClient Client { get; private set; }

        internal ChannelConnection(Uri channelUri, ChannelClient client)
        {
            this.ChannelUri = channelUri;
            this.Client = client;
        }

        /// <summary>
        /// True when this client's id appears among the channel's subscribers; a null subscriber
        /// list counts as not joined.
        /// </summary>
        public bool IsJoined
        {
            get
            {
                var channelClients = Client.GetSubscribers(ChannelUri);
                return channelClients != null && channelClients.Any(ch => ch.Id == Client.ClientInfo.Id);
            }
        }

        public bool IsRegistered => Client.GetChannelInfo(ChannelUri) != null;

        public void Join()
        {
            Client.JoinChannel(ChannelUri);
        }

        public void Leave()
        {
            Client.LeaveChannel(ChannelUri);
        }

        public event EventHandler<TransportConnectionStateChangedEventArgs> Connected;
        protected internal virtual void OnAssociatedClientConnected(TransportConnectionStateChangedEventArgs e)
        {
            // After a connect, a channel that is still registered but no longer lists this client
            // is joined again before handlers are told.
            if (IsRegistered && !IsJoined)
            {
                Join();
            }
            Connected?.Invoke(this, e);
        }

        public event EventHandler<TransportConnectionStateChangedEventArgs> Disconnected;

        protected internal virtual void OnAssociatedClientDisconnected(TransportConnectionStateChangedEventArgs e)
        {
            Disconnected?.Invoke(this, e);
        }

        public event EventHandler<EventArgs> Registered;
        protected internal virtual void OnRegistered(EventArgs e)
        {
            Registered?.Invoke(this, e);
        }

        public event EventHandler<EventArgs> Unregistered;
        protected internal virtual void OnUnregistered(EventArgs e)
        {
            Unregistered?.Invoke(this, e);
        }

        public IAsyncResult BeginSendBytes(ClientInfo receiver, byte[] bytes, AsyncCallback callback, object state) => Client.BeginSendBytes(ChannelUri, receiver, bytes, callback, state);

        public byte[] EndSendBytes(IAsyncResult asyncResult) => Client.EndSendBytes(asyncResult);

        public byte[] SendBytes(ClientInfo receiver, byte[] bytes) => Client.SendBytes(ChannelUri, receiver, bytes);

        /// <summary>
        /// The overloads without a trace flag pass true.
        /// </summary>
        public void PostBytes(ClientInfo receiver, byte[] bytes) => Client.PostBytes(ChannelUri, receiver, bytes, true);

        public void PostBytes(ClientInfo receiver, byte[] bytes, bool trace) => Client.PostBytes(ChannelUri, receiver, bytes, trace);

        public void BroadcastBytes(byte[] bytes) => Client.BroadcastBytes(ChannelUri, bytes, true);

        public void BroadcastBytes(byte[] bytes, bool trace) => Client.BroadcastBytes(ChannelUri, bytes, trace);

        internal void MulticastBytes(IEnumerable<ClientInfo> receivers, byte[] bytes) => MulticastBytes(receivers, bytes, true);

        internal void MulticastBytes(IEnumerable<ClientInfo> receivers, byte[] bytes, bool trace) => Client.MulticastBytes(ChannelUri, receivers, bytes, trace);

        public ClientInfo[] GetChannelClientInfos() => Client.GetSubscribers(ChannelUri);

        /// <summary>
        /// Without a BytesSent handler an empty array is returned, which ChannelClient treats as no
        /// reply and passes on to its base class.
        /// </summary>
        protected internal virtual byte[] OnBytesSent(Uri uri, ClientInfo channelClientInfo, byte[] bytes) => BytesSent != null ? BytesSent(uri, channelClientInfo, bytes) : new byte[0];

        /// <summary>
        /// When set, BytesPosted replaces BytesPostedEvent: the event is raised only while the
        /// delegate is null.
        /// </summary>
        public Action<Uri, ClientInfo, byte[]> BytesPosted;
        public event EventHandler<ChannelBytesPostedEventArgs> BytesPostedEvent;
        protected internal virtual void OnBytesPosted(Uri uri, ClientInfo channelClientInfo, byte[] bytes)
        {
            if (BytesPosted != null)
            {
                BytesPosted(uri, channelClientInfo, bytes);
            }
            else
            {
                BytesPostedEvent?.Invoke(this, new ChannelBytesPostedEventArgs(uri, channelClientInfo, bytes));
            }
        }

        public event EventHandler<ClientJoinedEventArgs> ClientJoined;

        protected internal virtual void OnClientJoined(ClientJoinedEventArgs e)
        {
            ClientJoined?.Invoke(this, e);
        }

        public event EventHandler<ClientLeftEventArgs> ClientLeft;

        protected internal virtual void OnClientLeft(ClientLeftEventArgs e)
        {
            ClientLeft?.Invoke(this, e);
        }
    }
}
