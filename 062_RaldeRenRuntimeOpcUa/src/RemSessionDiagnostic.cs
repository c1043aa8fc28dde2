using System;

using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.OpcUa
{
    /// <summary>
    /// A diagnostics information for a session running the given subscription.
    /// </summary>
    public class RemSessionDiagnostic
    {
        /// <summary>
        /// An internal node id representing this session.
        /// </summary>
        [Order(8)]
        public RemNodeId SessionId { get; set; }

        /// <summary>
        /// A name of the session.
        /// </summary>
        [Order(10)]
        public string SessionName { get; set; }

        /// <summary>
        /// A description of the client.
        /// </summary>
        [Order(12)]
        public RemApplicationDescription ClientDescription { get; set; }

        /// <summary>
        /// A URI of the server.
        /// </summary>
        [Order(14)]
        public string ServerUri { get; set; }

        /// <summary>
        /// An endpoint which describes the session.
        /// </summary>
        [Order(16)]
        public string EndpointUrl { get; set; }

        /// <summary>
        /// The list of localres IDs supported by the endpoint.
        /// </summary>
        [Order(18)]
        public uint[] LocaleIds { get; set; }

        /// <summary>
        /// An actual value of a session inactivity timeout before the session
        /// would be terminated.
        /// </summary>
        [Order(20)]
        public double ActualSessionTimeout { get; set; }

        /// <summary>
        /// A maximum size od any response message.
        /// </summary>
        [Order(22)]
        public uint MaxResponseMessageSize { get; set; }

        /// <summary>
        /// A time when the session was created.
        /// </summary>
        [Order(24)]
        public DateTime ClientConnectionTime { get; set; }

        /// <summary>
        /// A time the last request was made.
        /// </summary>
        [Order(26)]
        public DateTime ClientLastContactTime { get; set; }

        /// <summary>
        /// A number of subscriptions owned by the session.
        /// </summary>
        [Order(28)]
        public uint CurrentSubscriptionsCount { get; set; }

        /// <summary>
        /// A number of monitored item owned by the session.
        /// </summary>
        [Order(30)]
        public uint CurrentMonitoredItemsCount { get; set; }

        /// <summary>
        /// A number of publish reuqest awaiting to be processed.
        /// </summary>
        [Order(32)]
        public uint CurrentPublishRequestsInQueue { get; set; }

        /// <summary>
        /// A number of all requests in queue being to be processed.
        /// </summary>
        [Order(34)]
        public uint TotalRequestCount { get; set; }

        /// <summary>
        /// A number of all requests in queue being discarded without being 
        /// processed due to an unauthorized request.
        /// </summary>
        [Order(36)]
        public uint UnauthorizedRequestCount { get; set; }

        /// <summary>
        /// A number of read requests processed.
        /// </summary>
        [Order(38)]
        public uint ReadCount { get; set; }

        /// <summary>
        /// A number of history read requests processed.
        /// </summary>
        [Order(40)]
        public uint HistoryReadCount { get; set; }

        /// <summary>
        /// A number of write requests processed.
        /// </summary>
        [Order(42)]
        public uint WriteCount { get; set; }

        /// <summary>
        /// A number of history update requests processed.
        /// </summary>
        [Order(44)]
        public uint HistoryUpdateCount { get; set; }

        /// <summary>
        /// A number of call requests processed.
        /// </summary>
        [Order(46)]
        public uint CallCount { get; set; }

        /// <summary>
        /// A number of create monitored items requests processed.
        /// </summary>
        [Order(48)]
        public uint CreateMonitoredItemsCount { get; set; }

        /// <summary>
        /// A number of modify monitored items requests processed.
        /// </summary>
        [Order(50)]
        public uint ModifyMonitoredItemsCount { get; set; }

        /// <summary>
        /// A number of set monitoring mode interval requests processed.
        /// </summary>
        [Order(52)]
        public uint SetMonitoringModeCount { get; set; }

        /// <summary>
        /// A number of set triggering requests processed.
        /// </summary>
        [Order(54)]
        public uint SetTriggeringCount { get; set; }

        /// <summary>
        /// A number of delete monitored items requests processed.
        /// </summary>
        [Order(56)]
        public uint DeleteMonitoredItemsCount { get; set; }

        /// <summary>
        /// A number of create subscription requests processed.
        /// </summary>
        [Order(58)]
        public uint CreateSubscriptionCount { get; set; }

        /// <summary>
        /// A number of modify subscription requests processed.
        /// </summary>
        [Order(60)]
        public uint ModifySubscriptionCount { get; set; }

        /// <summary>
        /// A number of set publishing mode requests processed.
        /// </summary>
        [Order(62)]
        public uint SetPublishingModeCount { get; set; }

        /// <summary>
        /// A number of publish requests processed.
        /// </summary>
        [Order(64)]
        public uint PublishCount { get; set; }

        /// <summary>
        /// A number of republish requests processed.
        /// </summary>
        [Order(66)]
        public uint RepublishCount { get; set; }

        /// <summary>
        /// A number of transfer subscriptions requests processed.
        /// </summary>
        [Order(68)]
        public uint TransferSubscriptionsCount { get; set; }

        /// <summary>
        /// A number of delete subscriptions requests processed.
        /// </summary>
        [Order(70)]
        public uint DeleteSubscriptionsCount { get; set; }

        /// <summary>
        /// A number of add nodes requests processed.
        /// </summary>
        [Order(72)]
        public uint AddNodesCount { get; set; }

        /// <summary>
        /// A number of add references requests processed.
        /// </summary>
        [Order(74)]
        public uint AddReferencesCount { get; set; }

        /// <summary>
        /// A number of delete nodes requests processed.
        /// </summary>
        [Order(76)]
        public uint DeleteNodesCount { get; set; }

        /// <summary>
        /// A number of delete references requests processed.
        /// </summary>
        [Order(78)]
        public uint DeleteReferencesCount { get; set; }

        /// <summary>
        /// A number of browse requests processed.
        /// </summary>
        [Order(80)]
        public uint BrowseCount { get; set; }

        /// <summary>
        /// A number of browse next requests processed.
        /// </summary>
        [Order(82)]
        public uint BrowseNextCount { get; set; }

        /// <summary>
        /// A number of translate browse paths to node ids requests processed.
        /// </summary>
        [Order(84)]
        public uint TranslateBrowsePathsToNodeIdsCount { get; set; }

        /// <summary>
        /// A number of query first requests processed.
        /// </summary>
        [Order(86)]
        public uint QueryFirstCount { get; set; }

        /// <summary>
        /// A number of query next requests processed.
        /// </summary>
        [Order(88)]
        public uint QueryNextCount { get; set; }

        /// <summary>
        /// A number of register nodes requests processed.
        /// </summary>
        [Order(90)]
        public uint RegisterNodesCount { get; set; }

        /// <summary>
        /// A number of unregister nodes requests processed.
        /// </summary>
        [Order(92)]
        public uint UnregisterNodesCount { get; set; }
    }
}
