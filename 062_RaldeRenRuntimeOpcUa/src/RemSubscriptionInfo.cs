/*
 * Holds a snapshot of one subscription, identified by the pair of session id and subscription Id.
 * Publishing interval, monitored item count and next sequence number play no part in equality or
 * hashing.
 */
using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.OpcUa
{
    public class RemSubscriptionInfo
    {
        [Order(9)]
        public RemNodeId SessionId { get; set; }
        [Order(11)]
        public uint Id { get; set; }
        [Order(13)]
        public double PublishingInterval { get; set; }
        [Order(15)]
        public int MonitoredItemCount { get; set; }
        [Order(17)]
        public uint NextSequenceNumber { get; set; }

        protected bool Equals(RemSubscriptionInfo other)
        {
            // Static object.Equals tolerates a null SessionId on either side.
            return Equals(SessionId, other.SessionId) && Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((RemSubscriptionInfo)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Overflow wraps in unchecked, and casting Id to int maps values above
                // int.MaxValue to negatives, e.g. 4294967295 becomes -1; with a null SessionId and
                // Id 5 the hash is 0 * 397 ^ 5 = 5.
                return ((SessionId != null ? SessionId.GetHashCode() : 0) * 397) ^ (int)Id;
            }
        }

        public static bool operator ==(RemSubscriptionInfo left, RemSubscriptionInfo right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(RemSubscriptionInfo left, RemSubscriptionInfo right)
        {
            return !Equals(left, right);
        }
    }
}
