// Stand-in for UnifiedAutomation.UaClient.Session and Subscription (Unified Automation OPC UA .NET
// SDK client library, not available here), with the members 013's client calls. Connect opens a
// connection to the server stand-in and creates a session there; Browse, Read, Write and Call are
// answered by the server's address space.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnifiedAutomation.UaBase;

namespace UnifiedAutomation.UaClient
{
    public class Session : IDisposable
    {
        private UaChannel m_channel;
        private ServerConnectionStatus m_status = ServerConnectionStatus.Disconnected;
        private readonly string m_reverseConnectUrl;

        public Session(ApplicationInstanceBase application) : this(application, null) { }

        public Session(ApplicationInstanceBase application, string reverseConnectUrl)
        {
            Application = application ?? ApplicationInstanceBase.Default;
            m_reverseConnectUrl = reverseConnectUrl;
        }

        public ApplicationInstanceBase Application { get; }
        public bool UseDnsNameAndPortFromDiscoveryUrl { get; set; }
        public bool AllowInsecureCredentials { get; set; }
        public string SessionName { get; set; }
        /// <summary>
        /// SessionTimeout is never sent to the server in this stub, and no watchdog or automatic
        /// reconnect runs. The status therefore only moves among Disconnected, Connecting,
        /// NewSessionCreated and Connected. The SDK's Session also reports states such as watchdog
        /// timeouts and automatic session recreation.
        /// </summary>
        public int SessionTimeout { get; set; }
        public UserIdentity UserIdentity { get; set; }
        public NamespaceTable NamespaceUris { get; private set; } = new NamespaceTable();
        public EndpointDescription EndpointDescription { get; private set; }
        public ServerConnectionStatus ConnectionStatus => m_status;
        public List<IncomingReverseConnectionGroup> IncomingReverseConnections => Application.ReverseConnectManager.Groups;

        public event ServerConnectionStatusUpdateEventHandler ConnectionStatusUpdate;

        internal object[] Invoke(string service, params object[] args)
        {
            if (m_channel == null) throw new StatusException(StatusCodes.BadNotConnected, "The session is not connected.");
            return m_channel.Invoke(service, args);
        }

        private void SetStatus(ServerConnectionStatus status)
        {
            var previous = m_status;
            m_status = status;
            ConnectionStatusUpdate?.Invoke(this, new ServerConnectionStatusUpdateEventArgs { PreviousStatus = previous, Status = status });
        }

        /// <summary>Connects to the server at the URL; with Best the most secure endpoint it offers is chosen.</summary>
        public void Connect(string discoveryUrl, SecuritySelection securitySelection)
        {
            EndpointDescription endpoint;
            using (var discovery = new Discovery(Application))
            {
                var endpoints = discovery.GetEndpoints(discoveryUrl);
                endpoint = securitySelection == SecuritySelection.Best
                    ? endpoints.OrderByDescending(e => e.SecurityLevel).FirstOrDefault()
                    : endpoints.FirstOrDefault(e => e.SecurityMode == MessageSecurityMode.None);
            }
            if (endpoint == null) throw new StatusException(StatusCodes.BadNotSupported, "The server offers no matching endpoint.");
            if (UseDnsNameAndPortFromDiscoveryUrl) endpoint.EndpointUrl = discoveryUrl;
            Connect(endpoint, null);
        }

        public void Connect(EndpointDescription endpoint, RequestSettings settings)
        {
            if (m_channel != null) Disconnect();
            SetStatus(ServerConnectionStatus.Connecting);
            try
            {
                // In this stub the channel is a plain TCP stream, and the endpoint's security mode
                // is only passed as a number to CreateSession. The SDK instead opens a secure
                // channel that signs and encrypts messages as the chosen endpoint's security
                // policy requires.
                m_channel = new UaChannel(endpoint.EndpointUrl);
                var identity = UserIdentity ?? new UserIdentity();
                object[] results = m_channel.Invoke("CreateSession", SessionName ?? "", (int)endpoint.SecurityMode, (int)identity.IdentityType, identity.UserName ?? "", identity.Password ?? "");
                NamespaceUris = new NamespaceTable(((object[])results[0]).Cast<string>());
                EndpointDescription = endpoint;
            }
            catch
            {
                m_channel?.Dispose();
                m_channel = null;
                SetStatus(ServerConnectionStatus.Disconnected);
                throw;
            }
            SetStatus(ServerConnectionStatus.NewSessionCreated);
            SetStatus(ServerConnectionStatus.Connected);
        }

        /// <summary>Reverse connect waits for the server to dial this client; the server stand-in does not.</summary>
        public void ReverseConnect(string discoveryUrl, SecuritySelection securitySelection)
        {
            throw new StatusException(StatusCodes.BadNotSupported, "No reverse connection from " + discoveryUrl + " on " + m_reverseConnectUrl + ".");
        }

        public void ReverseConnect(EndpointDescription endpoint, RequestSettings settings)
        {
            throw new StatusException(StatusCodes.BadNotSupported, "No reverse connection from " + endpoint?.EndpointUrl + " on " + m_reverseConnectUrl + ".");
        }

        public void Disconnect() => Disconnect(SubscriptionCleanupPolicy.Delete);

        public void Disconnect(SubscriptionCleanupPolicy policy)
        {
            if (m_channel == null) return;
            try
            {
                m_channel.Invoke("CloseSession", policy != SubscriptionCleanupPolicy.Keep && policy != SubscriptionCleanupPolicy.TransferSubscrption);
            }
            finally
            {
                m_channel.Dispose();
                m_channel = null;
                SetStatus(ServerConnectionStatus.Disconnected);
            }
        }

        /// <summary>Activates the session again with the current UserIdentity.</summary>
        public void ChangeUser()
        {
            var identity = UserIdentity ?? new UserIdentity();
            Invoke("ActivateSession", (int)identity.IdentityType, identity.UserName ?? "", identity.Password ?? "");
        }

        // ---- browse ----

        public List<ReferenceDescription> Browse(NodeId nodeId, out byte[] continuationPoint)
        {
            return Browse(nodeId, new BrowseContext(), null, out continuationPoint);
        }

        public List<ReferenceDescription> Browse(NodeId nodeId, BrowseContext context, RequestSettings settings, out byte[] continuationPoint)
        {
            context = context ?? new BrowseContext();
            object[] results = Invoke("Browse", nodeId, (int)context.BrowseDirection, context.ReferenceTypeId, context.IncludeSubtypes, context.NodeClassMask, context.MaxReferencesToReturn);
            continuationPoint = (byte[])results[1];
            return ToReferences((object[])results[0]);
        }

        public List<ReferenceDescription> BrowseNext(ref byte[] continuationPoint)
        {
            object[] results = Invoke("BrowseNext", continuationPoint, false);
            continuationPoint = (byte[])results[1];
            return ToReferences((object[])results[0]);
        }

        public void ReleaseBrowseContinuationPoint(byte[] continuationPoint)
        {
            Invoke("BrowseNext", continuationPoint, true);
        }

        public IAsyncResult BeginBrowse(NodeId nodeId, BrowseContext context, AsyncCallback callback, object userData)
        {
            return Begin(() =>
            {
                var references = Browse(nodeId, context, null, out byte[] cp);
                return Tuple.Create(references, cp);
            }, callback, userData);
        }

        public List<ReferenceDescription> EndBrowse(IAsyncResult result, out byte[] continuationPoint)
        {
            var value = End<Tuple<List<ReferenceDescription>, byte[]>>(result);
            continuationPoint = value.Item2;
            return value.Item1;
        }

        private static List<ReferenceDescription> ToReferences(object[] references)
        {
            return references.Cast<object[]>().Select(r => new ReferenceDescription
            {
                NodeId = (NodeId)r[0],
                BrowseName = (QualifiedName)r[1],
                DisplayName = (LocalizedText)r[2],
                NodeClass = (NodeClass)(int)r[3],
                IsForward = (bool)r[4],
                ReferenceTypeId = (NodeId)r[5]
            }).ToList();
        }

        /// <summary>Follows each path from its starting node by the browse names of its elements.</summary>
        public List<BrowsePathResult> TranslateBrowsePath(List<BrowsePath> browsePaths)
        {
            // In this stub each path is resolved on the client by repeated Browse and BrowseNext
            // calls, not by one TranslateBrowsePathsToNodeIds request as in the SDK. A Browse the
            // server rejects throws for the whole list instead of giving just that path a bad
            // status.
            var results = new List<BrowsePathResult>();
            foreach (var path in browsePaths)
            {
                var current = new List<NodeId> { path.StartingNode };
                foreach (var element in path.RelativePath.Elements)
                {
                    var next = new List<NodeId>();
                    foreach (var node in current)
                    {
                        var context = new BrowseContext
                        {
                            BrowseDirection = element.IsInverse ? BrowseDirection.Inverse : BrowseDirection.Forward,
                            ReferenceTypeId = element.ReferenceTypeId,
                            IncludeSubtypes = element.IncludeSubtypes
                        };
                        var references = Browse(node, context, null, out byte[] cp);
                        while (cp != null) references.AddRange(BrowseNext(ref cp));
                        next.AddRange(references.Where(r => Equals(r.BrowseName, element.TargetName)).Select(r => (NodeId)r.NodeId));
                    }
                    current = next;
                }
                results.Add(new BrowsePathResult
                {
                    StatusCode = current.Count > 0 ? StatusCodes.Good : 0x806F0000, // BadNoMatch
                    Targets = current.Select(n => new BrowsePathTarget { TargetId = n }).ToList()
                });
            }
            return results;
        }

        // ---- read / write ----

        public List<DataValue> Read(IList<ReadValueId> nodesToRead)
        {
            object[] request = nodesToRead.Select(n => (object)new object[] { n.NodeId, n.AttributeId, n.IndexRange }).ToArray();
            object[] results = Invoke("Read", (object)request);
            return ((object[])results[0]).Cast<object[]>().Select(v => new DataValue
            {
                StatusCode = (uint)v[0],
                WrappedValue = new Variant(v[1]),
                SourceTimestamp = (DateTime)v[2],
                ServerTimestamp = (DateTime)v[3]
            }).ToList();
        }

        public IAsyncResult BeginRead(IList<ReadValueId> nodesToRead, double maxAge, AsyncCallback callback, object userData)
        {
            // maxAge is ignored in this stub and never reaches the server. The SDK passes it with
            // the Read request so the server may answer from a cached value.
            return Begin(() => Read(nodesToRead), callback, userData);
        }

        public List<DataValue> EndRead(IAsyncResult result) => End<List<DataValue>>(result);

        public List<StatusCode> Write(IList<WriteValue> nodesToWrite)
        {
            object[] request = nodesToWrite.Select(n => (object)new object[] { n.NodeId, n.AttributeId, n.IndexRange, n.Value?.WrappedValue?.Value }).ToArray();
            object[] results = Invoke("Write", (object)request);
            return ((object[])results[0]).Select(s => new StatusCode((uint)s)).ToList();
        }

        public IAsyncResult BeginWrite(IList<WriteValue> nodesToWrite, AsyncCallback callback, object userData)
        {
            return Begin(() => Write(nodesToWrite), callback, userData);
        }

        public List<StatusCode> EndWrite(IAsyncResult result) => End<List<StatusCode>>(result);

        // ---- methods ----

        public StatusCode Call(NodeId objectId, NodeId methodId, List<Variant> inputArguments, out List<StatusCode> inputArgumentResults, out List<Variant> outputArguments)
        {
            object[] results = Invoke("Call", objectId, methodId, (object)(inputArguments ?? new List<Variant>()).Select(v => v?.Value).ToArray());
            inputArgumentResults = ((object[])results[1]).Select(s => new StatusCode((uint)s)).ToList();
            outputArguments = ((object[])results[2]).Select(v => new Variant(v)).ToList();
            return (uint)results[0];
        }

        public List<CallMethodResult> CallList(List<CallMethodRequest> methodsToCall, RequestSettings settings)
        {
            var results = new List<CallMethodResult>();
            foreach (var request in methodsToCall)
            {
                // This stub sends one Call request per method, so a request the server rejects
                // throws and loses the results already gathered. The SDK sends the whole list in a
                // single Call service request.
                var status = Call(request.ObjectId, request.MethodId, request.InputArguments, out var inputResults, out var outputs);
                var result = new CallMethodResult { StatusCode = status, InputArgumentResults = inputResults };
                result.OutputArguments.AddRange(outputs);
                results.Add(result);
            }
            return results;
        }

        // ---- register nodes ----

        public List<NodeId> RegisterNodes(IList<NodeId> nodesToRegister, RequestSettings settings)
        {
            object[] results = Invoke("RegisterNodes", (object)nodesToRegister.Cast<object>().ToArray());
            return ((object[])results[0]).Cast<NodeId>().ToList();
        }

        public IAsyncResult BeginRegisterNodes(IList<NodeId> nodesToRegister, RequestSettings settings, AsyncCallback callback, object userData)
        {
            return Begin(() => RegisterNodes(nodesToRegister, settings), callback, userData);
        }

        public List<NodeId> EndRegisterNodes(IAsyncResult result) => End<List<NodeId>>(result);

        public void UnregisterNodes(IList<NodeId> nodesToUnregister, RequestSettings settings)
        {
            Invoke("UnregisterNodes", (object)nodesToUnregister.Cast<object>().ToArray());
        }

        // ---- history ----

        public List<HistoryDataReadResult> HistoryReadRaw(HistoryReadValueIdCollection nodesToRead, ReadRawModifiedDetails details)
        {
            return HistoryReadRaw(nodesToRead, details, TimestampsToReturn.Source, null);
        }

        public List<HistoryDataReadResult> HistoryReadRaw(HistoryReadValueIdCollection nodesToRead, ReadRawModifiedDetails details, TimestampsToReturn timestamps, RequestSettings settings)
        {
            object[] results = Invoke("HistoryReadRaw", (object)nodesToRead.Select(n => (object)new object[] { n.NodeId, n.ContinuationPoint }).ToArray(),
                details.StartTime, details.EndTime, details.NumValuesPerNode, details.IsReadModified, details.ReturnBounds, (int)timestamps);
            return ((object[])results[0]).Cast<object[]>().Select(r =>
            {
                var values = new DataValueCollection();
                values.AddRange(((object[])r[2]).Cast<object[]>().Select(v => new DataValue { StatusCode = (uint)v[0], WrappedValue = new Variant(v[1]), SourceTimestamp = (DateTime)v[2], ServerTimestamp = (DateTime)v[3] }));
                return new HistoryDataReadResult { StatusCode = (uint)r[0], ContinuationPoint = (byte[])r[1], DataValues = values };
            }).ToList();
        }

        public List<HistoryEventReadResult> HistoryReadEvent(IList<HistoryReadValueId> nodesToRead, ReadEventDetails details)
        {
            object[] results = Invoke("HistoryReadEvent", (object)nodesToRead.Select(n => (object)new object[] { n.NodeId, n.ContinuationPoint }).ToArray(),
                details.StartTime, details.EndTime, details.NumValuesPerNode,
                (object)(details.Filter?.SelectClauses ?? new SimpleAttributeOperandCollection()).Select(s => (object)string.Join("/", s.BrowsePath.Select(q => q.Name))).ToArray());
            return ((object[])results[0]).Cast<object[]>().Select(r =>
            {
                var result = new HistoryEventReadResult { StatusCode = (uint)r[0], ContinuationPoint = (byte[])r[1] };
                foreach (object[] fields in ((object[])r[2]).Cast<object[]>())
                {
                    var list = new HistoryEventFieldList();
                    list.EventFields.AddRange(fields.Select(f => new Variant(f)));
                    result.Events.Add(list);
                }
                return result;
            }).ToList();
        }

        public void ReleaseHistoryContinuationPoints(IList<HistoryReadValueId> nodesToRelease)
        {
            Invoke("ReleaseHistoryContinuationPoints", (object)(nodesToRelease ?? new List<HistoryReadValueId>()).Select(n => (object)n.ContinuationPoint).ToArray());
        }

        public List<HistoryDataUpdateResult> HistoryUpdateData(List<UpdateDataDetails> operations)
        {
            object[] results = Invoke("HistoryUpdateData", (object)operations.Select(o => (object)new object[]
            {
                o.NodeId, (int)o.PerformInsertReplace, o.UpdateValues.Select(v => (object)new object[] { v.Value, v.SourceTimestamp, v.ServerTimestamp }).ToArray()
            }).ToArray());
            return ((object[])results[0]).Select(s => new HistoryDataUpdateResult { StatusCode = (uint)s }).ToList();
        }

        // ---- subscriptions ----

        public StatusCode TransferSingleSubscription(Subscription subscription)
        {
            object[] results = Invoke("TransferSubscriptions", (object)new object[] { subscription.SubscriptionId });
            subscription.Session = this;
            return (uint)((object[])results[0])[0];
        }

        // ---- helpers ----

        private static IAsyncResult Begin<T>(Func<T> work, AsyncCallback callback, object userData)
        {
            var source = new TaskCompletionSource<T>(userData);
            Task.Run(() =>
            {
                try { source.SetResult(work()); }
                catch (Exception e) { source.SetException(e); }
                callback?.Invoke(source.Task);
            });
            return source.Task;
        }

        private static T End<T>(IAsyncResult result)
        {
            try
            {
                return ((Task<T>)result).GetAwaiter().GetResult();
            }
            catch (AggregateException e) when (e.InnerException != null)
            {
                throw e.InnerException;
            }
        }

        public void Dispose()
        {
            m_channel?.Dispose();
            m_channel = null;
            m_status = ServerConnectionStatus.Disconnected;
        }
    }

    // ---- subscription classes ----

    public class MonitoredItem
    {
        protected MonitoredItem(NodeId nodeId) { NodeId = nodeId; }

        public NodeId NodeId { get; set; }
        public uint AttributeId { get; set; } = Attributes.Value;
        public object UserData { get; set; }
        public double SamplingInterval { get; set; } = -1;
        public uint QueueSize { get; set; } = 1;
        public uint CurrentQueueSize { get; internal set; }
        internal uint MonitoredItemId { get; set; }
    }

    public class DataMonitoredItem : MonitoredItem
    {
        public DataMonitoredItem(NodeId nodeId) : base(nodeId) { }

        public double Deadband { get; set; }
        public DeadbandType DeadbandType { get; set; }
    }

    public class EventMonitoredItem : MonitoredItem
    {
        public EventMonitoredItem(NodeId nodeId) : base(nodeId) { AttributeId = 12; /* EventNotifier */ }

        public ItemEventFilter Filter { get; set; }
    }

    /// <summary>The select clauses of an event filter, named by their browse paths ("AckedState/Id").</summary>
    public class SelectClauseCollection : List<SimpleAttributeOperand>
    {
        public void Add(string absoluteName) => Add(new ExpandedNodeId(2041u, 0), absoluteName.Split('/'));

        public void Add(ExpandedNodeId typeDefinitionId, params string[] browseNames)
        {
            var path = new QualifiedNameCollection();
            path.AddRange(browseNames.Select(n => new QualifiedName(n)));
            Add(new SimpleAttributeOperand { TypeDefinitionId = (NodeId)typeDefinitionId, BrowsePath = path });
        }

        /// <summary>The ConditionId of a condition event: the NodeId attribute of the ConditionType.</summary>
        public void AddConditionId()
        {
            Add(new SimpleAttributeOperand { TypeDefinitionId = ObjectTypeIds.ConditionType, AttributeId = Attributes.NodeId });
        }
    }

    public class WhereClause
    {
        public FilterOperator Operator { get; set; }
        public List<object> Operands { get; } = new List<object>();
    }

    public class WhereClauseCollection : List<WhereClause>
    {
        public void Add(FilterOperator filterOperator, params object[] operands)
        {
            var clause = new WhereClause { Operator = filterOperator };
            clause.Operands.AddRange(operands);
            Add(clause);
        }
    }

    public class ItemEventFilter
    {
        public ItemEventFilter(NamespaceTable namespaceUris) { NamespaceUris = namespaceUris; }

        public NamespaceTable NamespaceUris { get; }
        public SelectClauseCollection SelectClauses { get; } = new SelectClauseCollection();
        public WhereClauseCollection WhereClauses { get; } = new WhereClauseCollection();
    }

    public class DataChange
    {
        public MonitoredItem MonitoredItem { get; set; }
        public DataValue Value { get; set; }
    }

    public class DataChangedEventArgs : EventArgs
    {
        public List<DataChange> DataChanges { get; } = new List<DataChange>();
    }

    public class NewEvent
    {
        public EventMonitoredItem MonitoredItem { get; set; }
        public EventFieldList Event { get; set; }
    }

    public class NewEventsEventArgs : EventArgs
    {
        public List<NewEvent> Events { get; } = new List<NewEvent>();
    }

    public class NotificationMessage
    {
        public uint SequenceNumber { get; set; }
        public ExtensionObjectCollection NotificationData { get; set; } = new ExtensionObjectCollection();
    }

    public class NotificationMessageReceivedEventArgs : EventArgs
    {
        public NotificationMessage NotificationMessage { get; set; }
    }

    public delegate void DataChangedEventHandler(Subscription subscription, DataChangedEventArgs e);
    public delegate void NewEventsEventHandler(Subscription subscription, NewEventsEventArgs e);
    public delegate void NotificationMessageReceivedEventHandler(Subscription subscription, NotificationMessageReceivedEventArgs e);

    /// <summary>A subscription on the server; its monitored items are created there.</summary>
    public class Subscription
    {
        public Subscription(Session session) { Session = session; }

        public Session Session { get; internal set; }
        public bool PublishingEnabled { get; set; }
        public double PublishingInterval { get; set; } = 1000;
        public double Lifetime { get; set; }
        public uint SubscriptionId { get; private set; }
        public List<MonitoredItem> MonitoredItems { get; } = new List<MonitoredItem>();

        public event DataChangedEventHandler DataChanged;
        public event NewEventsEventHandler NewEvents;
        public event NotificationMessageReceivedEventHandler NotificationMessageReceived;

        public void Create()
        {
            object[] results = Session.Invoke("CreateSubscription", PublishingInterval, Lifetime, PublishingEnabled);
            SubscriptionId = (uint)results[0];
        }

        public void Modify()
        {
            Session.Invoke("ModifySubscription", SubscriptionId, PublishingInterval, Lifetime, PublishingEnabled);
        }

        public void Delete()
        {
            Session.Invoke("DeleteSubscriptions", (object)new object[] { SubscriptionId });
        }

        public List<StatusCode> CreateMonitoredItems(IList<MonitoredItem> itemsToCreate, RequestSettings settings = null)
        {
            // Only the node, attribute, sampling interval and queue size are sent in this stub. A
            // data item's deadband and an event item's filter never reach the server, while the
            // SDK passes them as the item's monitoring filter.
            object[] results = Session.Invoke("CreateMonitoredItems", SubscriptionId,
                (object)itemsToCreate.Select(i => (object)new object[] { i.NodeId, i.AttributeId, i.SamplingInterval, i.QueueSize }).ToArray());
            var statuses = new List<StatusCode>();
            object[] created = (object[])results[0];
            for (int ii = 0; ii < created.Length; ii++)
            {
                object[] r = (object[])created[ii];
                statuses.Add((uint)r[0]);
                if (new StatusCode((uint)r[0]).IsGood())
                {
                    itemsToCreate[ii].MonitoredItemId = (uint)r[1];
                    itemsToCreate[ii].CurrentQueueSize = (uint)r[2];
                    MonitoredItems.Add(itemsToCreate[ii]);
                }
            }
            return statuses;
        }

        public void DeleteMonitoredItems(IList<MonitoredItem> itemsToDelete)
        {
            Session.Invoke("DeleteMonitoredItems", SubscriptionId, (object)itemsToDelete.Select(i => (object)i.MonitoredItemId).ToArray());
            foreach (var item in itemsToDelete) MonitoredItems.Remove(item);
        }

        /// <summary>Hands a publish response to the handlers (data changes, events, keep-alives).</summary>
        internal void OnNotification(NotificationMessage message, DataChangedEventArgs dataChanges, NewEventsEventArgs events)
        {
            NotificationMessageReceived?.Invoke(this, new NotificationMessageReceivedEventArgs { NotificationMessage = message });
            if (dataChanges?.DataChanges.Count > 0) DataChanged?.Invoke(this, dataChanges);
            if (events?.Events.Count > 0) NewEvents?.Invoke(this, events);
        }
    }
}
