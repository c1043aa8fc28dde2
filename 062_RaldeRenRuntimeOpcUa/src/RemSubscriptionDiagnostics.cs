using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.OpcUa
{
    /// <summary>
    /// A diagnostics information for a subscription.
    /// </summary>
    public class RemSubscriptionDiagnostics
    {
        /// <summary>
        /// Session identifier of session running this subscription.
        /// </summary>
        [Order(7)]
        public RemNodeId SessionId { get; set; }

        /// <summary>
        /// Unique identifier for subscription.
        /// </summary>
        [Order(9)]
        public uint SubscriptionId { get; set; }

        /// <summary>
        /// Relative priority assigned to the subscription.
        /// </summary>
        [Order(11)]
        public byte Priority { get; set; }

        /// <summary>
        /// Publishing interval (in [ms]).
        /// </summary>
        [Order(13)]
        public double PublishingInterval { get; set; }

        /// <summary>
        /// Keepalive interval in [number of publishing intervals].
        /// </summary>
        [Order(15)]
        public uint MaxKeepAliveCount { get; set; }

        /// <summary>
        /// Lifetime in [number of publishing intervals].
        /// </summary>
        [Order(17)]
        public uint MaxLifetimeCount { get; set; }

        /// <summary>
        /// Maximum number of notification messages sent per publish.
        /// </summary>
        [Order(19)]
        public uint MaxNotificationsPerPublish { get; set; }

        /// <summary>
        /// Defines whether the publishing is enabled for this subscription.
        /// </summary>
        [Order(21)]
        public bool PublishingEnabled { get; set; }

        /// <summary>
        /// Number of Modify calls invoked for this subscription.
        /// </summary>
        [Order(23)]
        public uint ModifyCount { get; set; }

        /// <summary>
        /// Number of enable publishing calls invoked for this subscription.
        /// </summary>
        [Order(25)]
        public uint EnableCount { get; set; }

        /// <summary>
        /// Number of disable publishing calls invoked for this subscription.
        /// </summary>
        [Order(27)]
        public uint DisableCount { get; set; }

        /// <summary>
        /// The number of Republish service requests received and processed for
        /// this Subscription.
        /// </summary>
        [Order(29)]
        public uint RepublishRequestCount { get; set; }

        /// <summary>
        /// The number of times a request to republish a NotificationMessage
        /// from the retransmission queue failed with 
        /// Bad_MessageNotAvailable.
        /// </summary>
        [Order(31)]
        public uint RepublishMessageRequestCount { get; set; }

        /// <summary>
        /// The number of NotificationMessages that have been republished for 
        /// this Subscription.
        /// </summary>
        [Order(33)]
        public uint RepublishMessageCount { get; set; }

        /// <summary>
        /// The number of TransferSubscriptions service requests received and 
        /// processed.
        /// </summary>
        [Order(35)]
        public uint TransferRequestCount { get; set; }

        /// <summary>
        /// The total number of Subscriptions that have been transferred to 
        /// another Session.
        /// </summary>
        [Order(37)]
        public uint TransferredToAltClientCount { get; set; }

        /// <summary>
        /// The total number of Subscriptions that been transferred to another
        /// Session because the Server transferred the Subscription in the 
        /// CreateSession service because the
        /// client's identity was the same for the old and new Session.
        /// </summary>
        [Order(39)]
        public uint TransferredToSameClientCount { get; set; }

        /// <summary>
        /// The number of PublishTimer timeouts.
        /// </summary>
        [Order(41)]
        public uint PublishRequestCount { get; set; }

        /// <summary>
        /// The number of DataChangeNotifications that have been produced for
        /// this Subscription.
        /// </summary>
        [Order(43)]
        public uint DataChangeNotificationsCount { get; set; }

        /// <summary>
        /// The number of EventNotifications that have been produced for this
        /// Subscription.
        /// </summary>
        [Order(45)]
        public uint EventNotificationsCount { get; set; }

        /// <summary>
        /// The number of Notifications that have been produced for this 
        /// Subscription.
        /// </summary>
        [Order(47)]
        public uint NotificationsCount { get; set; }

        /// <summary>
        /// The number of times the PublishingTimer expired without a Subscription
        /// having a Publish request available.
        /// </summary>
        [Order(49)]
        public uint LatePublishRequestCount { get; set; }

        /// <summary>
        /// The current keep alive count.
        /// </summary>
        [Order(51)]
        public uint CurrentKeepAliveCount { get; set; }

        /// <summary>
        /// The current lifetime count.
        /// </summary>
        [Order(53)]
        public uint CurrentLifetimeCount { get; set; }

        /// <summary>
        /// The number of unacknowledged NotificationMessages (that is,
        /// messages waiting for acknowledgment in the retransmission queue).
        /// </summary>
        [Order(55)]
        public uint UnacknowledgedMessageCount { get; set; }

        /// <summary>
        /// The number of NotificationMessages that have been discarded 
        /// (sent but not acknowledged).
        /// </summary>
        [Order(57)]
        public uint DiscardedMessageCount { get; set; }

        /// <summary>
        /// The number of MonitoredItems in this subscription.
        /// </summary>
        [Order(59)]
        public uint MonitoredItemCount { get; set; }

        /// <summary>
        /// The number of disabled MonitoredItems for this subscription.
        /// </summary>
        [Order(61)]
        public uint DisabledMonitoredItemCount { get; set; }

        /// <summary>
        /// The sum of the overflow counts of MonitoredItems.
        /// </summary>
        [Order(63)]
        public uint MonitoringQueueOverflowCount { get; set; }

        /// <summary>
        /// The sequence number that will be assigned to next NotificationMessage.
        /// </summary>
        [Order(65)]
        public uint NextSequenceNumber { get; set; }

        /// <summary>
        /// The sum of the EventQueueOverFlow counts for all MonitoredItems.
        /// </summary>
        [Order(67)]
        public uint EventQueueOverFlowCount { get; set; }
    }
}
