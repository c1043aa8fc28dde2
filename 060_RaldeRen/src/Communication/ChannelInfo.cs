/*
 * Describes a registered channel: its URI, owning client, unregister mode and the list of
 * subscribed clients. Subscribers are kept in a private list guarded by the list's SyncRoot. Reads
 * return a copy, and adding or removing raises an event only when the list actually changes.
 * Equality compares URIs, and compares owners too only when both sides name one.
 */
namespace RaldeRen.Communication
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class ChannelInfo
    {
        public Uri ChannelUri { get; private set; }
        public ClientInfo Owner { get; internal set; }
        public ChannelUnregisterMode UnregisterMode { get; internal set; }
        public IEnumerable<ClientInfo> Subscribers
        {
            get
            {
                lock (((ICollection)subscribers).SyncRoot)
                {
                    // A copy is returned so callers can enumerate it while other threads change
                    // the list.
                    return subscribers.ToArray();
                }
            }
        }

        public event EventHandler<SubscribersChangedEventArgs> SubscriberAdded;
        internal void AddSubscriber(ClientInfo subscriber)
        {
            lock (((ICollection)subscribers).SyncRoot)
            {
                // Duplicates are ignored. The event fires inside the lock, so handlers run while
                // it is held.
                if (!subscribers.Contains(subscriber))
                {
                    subscribers.Add(subscriber);
                    SubscriberAdded?.Invoke(this, new SubscribersChangedEventArgs { Client = subscriber });
                }
            }
        }

        public event EventHandler<SubscribersChangedEventArgs> SubscriberRemoved;

        internal void RemoveSubscriber(ClientInfo subscriber)
        {
            lock (((ICollection)subscribers).SyncRoot)
            {
                // Removing a client that is not subscribed does nothing and raises no event.
                if (subscribers.Contains(subscriber))
                {
                    subscribers.Remove(subscriber);
                    SubscriberRemoved?.Invoke(this, new SubscribersChangedEventArgs { Client = subscriber });
                }
            }
        }

        internal ChannelInfo(Uri channelUri) : this(channelUri, null)
        { }

        private readonly List<ClientInfo> subscribers = new List<ClientInfo>();

        internal ChannelInfo(Uri channelUri, ClientInfo owner)
        {
            this.ChannelUri = channelUri;
            this.Owner = owner;
            // New channels default to being unregistered when their last client leaves.
            UnregisterMode = ChannelUnregisterMode.OnLastClientLeft;
        }

        internal ChannelInfoTransport ToTransport()
        {
            // Needs Owner to be set; with no owner, Owner.Id throws.
            return new ChannelInfoTransport { ChannelUri = ChannelUri, Owner = Owner.Id };
        }

        public override bool Equals(object obj)
        {
            Uri channelUri = null;
            Guid clientGuid = Guid.Empty;

            if (!(obj is ChannelInfo channelInfo))
            {
                if (obj is ChannelInfoTransport channelInfoTransport)
                {
                    channelUri = channelInfoTransport.ChannelUri;
                    clientGuid = channelInfoTransport.Owner;
                }
            }
            else
            {
                channelUri = channelInfo.ChannelUri;
                if (channelInfo.Owner != null)
                {
                    clientGuid = channelInfo.Owner.Id;
                }
            }

            // Owners are compared only when both sides have one. For example, (uri A, owner X)
            // equals (A, no owner) and (A, X) but not (A, owner Y). Any other object type leaves
            // channelUri null and compares unequal.
            if (Owner != null && clientGuid != Guid.Empty)
            {
                return Owner.Id.Equals(clientGuid) && ChannelUri.Equals(channelUri);
            }
            return ChannelUri.Equals(channelUri);
        }

        public override int GetHashCode()
        {
            // The owner is left out, since an info without an owner equals one with the same URI.
            return ChannelUri.GetHashCode();
        }
    }
}
