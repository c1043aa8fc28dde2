/*
 * Drives an OPC UA client session built on the UnifiedAutomation SDK: it discovers servers and
 * endpoints, connects, browses, reads, writes, calls server methods, reads and updates history,
 * and manages one subscription with its alarms. Each public Run method performs one complete pass:
 * it sets an anonymous identity, calls GetEndpoints and FindServers, sets the shared application
 * description, connects, does its work, then disconnects and shuts the session down. RunAssets
 * browses a node tree depth-first into OPCUAService.Assets and fills those assets with chunked
 * reads; the certificate runs call trust-list methods and store their results in CertificateList.
 * ClientState and NextAction map console keys to actions, and fields carry the session,
 * continuation points, registered nodes and alarms between actions and SDK callbacks.
 */
namespace FAST.UI.Communication.OPCUA
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;

    using UnifiedAutomation.UaBase;
    using UnifiedAutomation.UaClient;

    using Contracts;

    /// <summary>
    /// Holds one lazily created Session plus all state that menu actions and SDK callbacks share;
    /// Dispose tears down the session and also the static application instance in OPCUAService.
    /// </summary>
    public class Client : System.IDisposable
    {
        /// <summary>
        /// Backing field for the Session property. Shutdown disposes it and sets it to null, so the
        /// next Session access builds a fresh one. RunAssets and RunCommissioningSequencer read it
        /// directly, which works because SimpleConnect has already created it through the property.
        /// </summary>
        private Session m_session;
        /// <summary>
        /// Built on the first access to the DataTypeManager property from the Session current at
        /// that moment; used to decode and build structured values.
        /// </summary>
        private DataTypeManager m_dataTypeManager;
        /// <summary>
        /// Endpoint chosen from Endpoints, either by a key in the GetEndpointsDone or
        /// ReverseGetEndpointsDone menus or by filters in the Run methods; ConnectToEndpoint and
        /// ReverseConnectToEndpoint connect to it.
        /// </summary>
        private EndpointDescription SelectedEndpoint;
        /// <summary>
        /// Created by the first WaitForConnectionGroups call and reused with Reset afterwards; the
        /// incoming-connection handler sets it to end the wait before its timeout.
        /// </summary>
        private AutoResetEvent ResetEvent;
        /// <summary>
        /// Browse continuation point used by Browse, OnBrowseComplete, BrowseNext and
        /// ReleaseContinuationPoint. A non-null value means the server still holds more references.
        /// Being static, it is shared by every Client instance.
        /// </summary>
        private static byte[] m_continuationPoint = null;
        /// <summary>
        /// Passed as MaxReferencesToReturn; in an OPC UA Browse a value of 0 sets no client limit,
        /// so the reply size is up to the server, which may then return a continuation point.
        /// </summary>
        private static uint maxReferencesToReturn = 0;
        /// <summary>
        /// Nodes whose last raw history read returned a continuation point; each entry pairs the
        /// NodeId with its point so HistoryReadRawNext can resume exactly those nodes and
        /// ReleaseHistoryContinuationPoint can free them.
        /// </summary>
        private HistoryReadValueIdCollection m_historyReadValueIdsWithContinuationPoint;
        /// <summary>
        /// Same role as the raw-history list, for event history: filled by
        /// PrintHistoryReadEventsResultsAndCheckContinuationPoints and consumed by
        /// HistoryReadEventsNext or ReleaseHistoryEventsContinuationPoint.
        /// </summary>
        private IList<HistoryReadValueId> m_historyReadEventValueIdsWithContinuationPoint;
        /// <summary>
        /// NodeIds the server returned from RegisterNodes; while non-null,
        /// NodesToReadFromConfiguration reads these instead of the configured ids. Cleared after
        /// unregistering, after a failed register and whenever a new server session is created.
        /// </summary>
        private List<NodeId> RegisteredNodes;

        /// <summary>
        /// Static lock taken around console output so that lines written from SDK callback threads
        /// and from the calling thread do not interleave; it is shared by all instances.
        /// </summary>
        private static readonly object ConsoleLock = new object();
        /// <summary>
        /// Current alarms keyed by condition NodeId. AddAlarm stores or replaces an entry while the
        /// event's Retain field is true and removes it when false. CreateSubscription creates it
        /// anew, and AddAlarm needs it to exist.
        /// </summary>
        private Dictionary<NodeId, EventFieldList> m_alarms;
        /// <summary>
        /// Snapshot of the values of m_alarms taken by PrintAlarmList. The number printed next to
        /// each alarm is its index here, and AcknowledgeAll and AcknowledgeSingle work from this
        /// list rather than from the dictionary.
        /// </summary>
        private List<EventFieldList> m_alarmList;
        /// <summary>
        /// Index into m_alarmList chosen by a key in the AcknowledgeAlarms state and consumed by
        /// AcknowledgeSingle.
        /// </summary>
        private int m_selectedAlarmIndex;
        /// <summary>
        /// Set to false when an alarm changes or when the acknowledge menu is entered;
        /// PrintAlarmList sets it to true, so OnEvent reprints the menu only when what is shown is
        /// stale.
        /// </summary>
        private bool m_AcknowledgeMenuUpToDate;
        /// <summary>
        /// Discovery URLs filled by FindServers, ReverseFindServers or PrintReverseDiscoveryMenu;
        /// menu keys are turned into indices into this list.
        /// </summary>
        private List<string> DiscoveryUrls { get; set; }
        /// <summary>
        /// Endpoints from the last GetEndpoints or ReverseGetEndpoints call; set to null when that
        /// call throws, which the Run methods test before going on.
        /// </summary>
        private List<EndpointDescription> Endpoints { get; set; }

        /// <summary>
        /// Browses the configured BrowseVariableId in both directions over all reference types
        /// including subtypes, with no node-class or result-mask filter. Returns BrowseDone when
        /// the server left a continuation point, so the next key can fetch more or release it;
        /// otherwise Connected.
        /// </summary>
        private Client.ClientState Browse()
        {
            NodeId nodeId = this.Settings.BrowseVariableId;
            BrowseContext browseContext = new BrowseContext
            {
                BrowseDirection = BrowseDirection.Both,
                ReferenceTypeId = ReferenceTypeIds.References,
                IncludeSubtypes = true,
                NodeClassMask = 0,
                ResultMask = 0,
                MaxReferencesToReturn = maxReferencesToReturn
            };

            List<ReferenceDescription> references = null;

            try
            {
                // The out argument overwrites the shared continuation point. If Browse throws, the
                // field keeps its earlier value, and that value still decides the returned state
                // below.
                references = m_session.Browse(
                    nodeId,
                    browseContext,
                    null,
                    out m_continuationPoint);

                Output("\nBrowse succeeded");

                PrintBrowseResults(references);              
            }
            catch (Exception e)
            {
                Output("\nBrowse failed with message {0}", e.Message);
            }

            if (m_continuationPoint != null)
            {
                return ClientState.BrowseDone;
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Browses nodeId once and takes the display name of the first returned reference as the
        /// commissioning sequencer name, storing it in OPCUAService and returning it. Only this
        /// first reply is used and its continuation point is not followed.
        /// </summary>
        public string BrowseRoot(Session session, NodeId nodeId, SortedList<NodeId, string> browsedNodes)
        {
            Action<List<ReferenceDescription>> AddBrowsedNodes = delegate (List<ReferenceDescription> refs)
            {
                foreach (ReferenceDescription r in refs)
                {
                    NodeId id = r.NodeId.ToNodeId(session.NamespaceUris);
                    LocalizedText displayName = r.DisplayName;

                    if (!browsedNodes.ContainsKey(id))
                    {
                        browsedNodes.Add(id, displayName.Text);
                        BrowseRec(session, id, browsedNodes);
                    }
                }
            };

            byte[] cp;
            List<ReferenceDescription> initialRefs = session.Browse(nodeId, out cp);

            // Index 0 needs at least one reference in the reply; with an empty reply this line
            // throws, and which reference comes first is decided by the server.
            OPCUAService.CommissioningSequencerName = initialRefs[0].DisplayName.Text;

            return OPCUAService.CommissioningSequencerName;
        }

        /// <summary>
        /// Depth-first walk of the address space. It browses nodeId, follows continuation points
        /// until every reference has arrived, turns qualifying references into Asset objects under
        /// the right parent, then recurses into each reference not yet in browsedNodes.
        /// browsedNodes maps every visited NodeId to its display name, so cycles and nodes reached
        /// twice are not walked again. The first caller passes an empty list for the root node.
        /// </summary>
        public void BrowseRec(Session session, NodeId nodeId, SortedList<NodeId, string> browsedNodes)
        {
            // Runs only after the asset step below, so an asset already exists for each child
            // before that child's own references look up their parent by name during recursion.
            Action<List<ReferenceDescription>> AddBrowsedNodes = delegate (List<ReferenceDescription> refs)
            {
                foreach (ReferenceDescription r in refs)
                {
                    // Each returned ExpandedNodeId is resolved against the session's namespace
                    // table into a local NodeId, which is the key used in browsedNodes and in the
                    // recursive call.
                    NodeId id = r.NodeId.ToNodeId(session.NamespaceUris);
                    LocalizedText displayName = r.DisplayName;

                    if (!browsedNodes.ContainsKey(id))
                    {
                        browsedNodes.Add(id, displayName.Text);
                        BrowseRec(session, id, browsedNodes);
                    }
                }
            };

            byte[] cp;
            List<ReferenceDescription> initialRefs = session.Browse(nodeId, out cp);

            // The remaining references are fetched first, so every batch also creates its assets.
            while (cp != null)
            {
                // BrowseNext takes cp by reference and sets it to null after the last batch, which
                // ends the loop. Example: a first reply of 100 references followed by one batch of
                // 30 leaves 130 references in initialRefs.
                initialRefs.AddRange(session.BrowseNext(ref cp));
            }

            PrintBrowseResults(initialRefs);

            if (initialRefs.Count > 0)
            {
                foreach (ReferenceDescription result in initialRefs)
                {
                    // A reference whose display name contains any entry of
                    // AssetMethods.AssetNames, or contains Identification, creates no asset; every
                    // other reference becomes an asset named by its display name.
                    if (!AssetMethods.AssetNames.Any(s => result.DisplayName.Text.Contains(s)))
                    {
                        if (!result.DisplayName.Text.Contains("Identification"))
                        {
                            // browsedNodes is empty only while the root's own references are
                            // processed, because the root itself is never added to it; so exactly
                            // those references become top-level assets in OPCUAService.Assets.
                            if (browsedNodes.Count == 0)
                            {
                                OPCUAService.Assets.Add(new Asset { ProductInstanceUri = result.DisplayName.Text, NodeId = (NodeId)result.NodeId });
                            }
                            else
                            {
                                // The current node was added to browsedNodes before the recursion
                                // into it started, so its display name is found here and is
                                // matched against the ProductInstanceUri of top-level assets.
                                browsedNodes.TryGetValue(nodeId, out string parent);

                                // Only top-level assets are compared by name here; a parent deeper
                                // in the tree is found by the NodeId search in the branch below.
                                var search = OPCUAService.Assets.FirstOrDefault(x => x.ProductInstanceUri == parent);

                                if (search == null)
                                {
                                    // Searches the ChildAssets of each top-level asset for the
                                    // current node by NodeId and attaches the new asset to the
                                    // first match; if no asset matches anywhere, the reference
                                    // gets no asset.
                                    foreach (var item in OPCUAService.Assets)
                                    {
                                        search = AssetMethods.GetAssetByNodeId(nodeId, item.ChildAssets, browsedNodes);

                                        if (search != null)
                                        {
                                            // ChildAssets starts out null on a new Asset, so the
                                            // list is created before the first child is added.
                                            if (search.ChildAssets == null)
                                            {
                                                search.ChildAssets = new List<FAST.UI.Communication.OPCUA.Contracts.IAsset>();
                                            }

                                            search.ChildAssets.Add(new Asset { ProductInstanceUri = result.DisplayName.Text, NodeId = (NodeId)result.NodeId });
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    if (search.ChildAssets == null)
                                    {
                                        search.ChildAssets = new List<FAST.UI.Communication.OPCUA.Contracts.IAsset>();
                                    }

                                    search.ChildAssets?.Add(new Asset { ProductInstanceUri = result.DisplayName.Text, NodeId = (NodeId)result.NodeId });
                                }
                            }
                        }
                    }
                }
            }

            AddBrowsedNodes(initialRefs);
        }

        /// <summary>
        /// Same browse as Browse but started with BeginBrowse. The reply arrives in
        /// OnBrowseComplete on another thread, so this method always returns Connected and the
        /// callback itself switches State to BrowseDone when needed.
        /// </summary>
        private Client.ClientState BrowseAsync()
        {
            NodeId nodeId = this.Settings.BrowseVariableId;
            BrowseContext browseContext = new BrowseContext
            {
                BrowseDirection = BrowseDirection.Both,
                ReferenceTypeId = ReferenceTypeIds.References,
                IncludeSubtypes = true,
                NodeClassMask = 0,
                ResultMask = 0,
                MaxReferencesToReturn = maxReferencesToReturn
            };

            try
            {
                // No state object is passed because the callback works only with the shared
                // fields.
                m_session.BeginBrowse(
                    nodeId,
                    browseContext,
                    new AsyncCallback(OnBrowseComplete),
                    null);

                Output("\nBeginBrowse succeeded");
            }
            catch (Exception e)
            {
                Output("\nBeginBrowse failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Completes the BeginBrowse call. Because it runs outside the key loop, it sets State
        /// directly and prints the BrowseDone menu when a continuation point came back; with no
        /// continuation point State stays Connected.
        /// </summary>
        private void OnBrowseComplete(IAsyncResult result)
        {
            try
            {
                List<ReferenceDescription> references = Session.EndBrowse(
                    result,
                    out m_continuationPoint);

                Output("\nEndBrowse succeeded\n");

                PrintBrowseResults(references);
            }
            catch (Exception e)
            {
                Output("\nEndBrowse failed with message {0}", e.Message);
            }

            if (m_continuationPoint != null)
            {
                State = ClientState.BrowseDone;
                PrintBrowseDoneMenu();
            }
        }

        /// <summary>
        /// Fetches the next batch for the shared continuation point. The SDK updates the point
        /// through the ref argument; null means the browse is complete and the menu returns to
        /// Connected, otherwise it stays in BrowseDone.
        /// </summary>
        private Client.ClientState BrowseNext()
        {
            List<ReferenceDescription> references = null;

            try
            {
                references = Session.BrowseNext(ref m_continuationPoint);

                Output("\nBrowseNext succeeded");

                PrintBrowseResults(references);
            }
            catch (Exception e)
            {
                Output("\nBrowseNext failed with message {0}", e.Message);
            }

            if (m_continuationPoint != null)
            {
                return ClientState.BrowseDone;
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Asks the server to drop the pending browse continuation point and returns to Connected.
        /// The field itself keeps its value until the next Browse or EndBrowse overwrites it.
        /// </summary>
        private Client.ClientState ReleaseContinuationPoint()
        {
            try
            {
                Session.ReleaseBrowseContinuationPoint(m_continuationPoint);

                Output("\nReleaseBrowseContinuationPoint succeeded");
            }
            catch (Exception e)
            {
                Output("\nReleaseBrowseContinuationPoint failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        private void PrintBrowseResults(List<ReferenceDescription> values)
        {
            lock (ConsoleLock)
            {
                for (int ii = 0; ii < values.Count; ii++)
                {   
                }
            }
        }

        /// <summary>
        /// Builds one browse path from TranslateStartingNodeId that follows a forward hierarchical
        /// reference, subtypes included, to the element named TranslateElement, and asks the server
        /// to resolve it. Results with a bad status are skipped.
        /// </summary>
        private Client.ClientState TranslateBrowsePathToNodeId()
        {
            NodeId startingNode = this.Settings.TranslateStartingNodeId;

            List<BrowsePath> browsePaths = new List<BrowsePath>();
            BrowsePath browsePath = new BrowsePath();
            browsePath.StartingNode = startingNode;
            // IsInverse false restricts the step to forward references from the starting node.
            browsePath.RelativePath.Elements.Add(
                new RelativePathElement
                {
                    ReferenceTypeId = ReferenceTypeIds.HierarchicalReferences,
                    IncludeSubtypes = true,
                    IsInverse = false,
                    TargetName = this.Settings.TranslateElement
                });

            browsePaths.Add(browsePath);
            try
            {
                List<BrowsePathResult> results = Session.TranslateBrowsePath(browsePaths);

                lock (ConsoleLock)
                {
                    foreach (var result in results)
                    {
                        if (result.StatusCode.IsBad())
                        {
                            continue;
                        }
                        foreach (var target in result.Targets)
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Output("\n TranslateBrowsePath failed: " + e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Key 0 in the pre-connect menu: connect to the configured discovery URL without security.
        /// </summary>
        private Client.ClientState SimpleConnect()
        {
            return SimpleConnect(false);
        }

        /// <summary>
        /// Key 1 in the pre-connect menu: the same connect with SecuritySelection.Best.
        /// </summary>
        private Client.ClientState SimpleConnectWithSecurity()
        {
            return SimpleConnect(true);
        }

        /// <summary>
        /// Connects the Session to the configured DiscoveryUrl and lets the SDK pick the endpoint
        /// by SecuritySelection, Best when security is true and None otherwise. On success it
        /// copies the session's namespace table into Settings.CurrentNamespaceTable; a failure
        /// there is only reported and the method still returns Connected. A failed connect is
        /// logged, with inner exceptions, and yields Disconnected.
        /// </summary>
        private Client.ClientState SimpleConnect(bool security)
        {
            try
            {
                RequestSettings requestSettings = new RequestSettings();

                //
                // Connect starts the activation of a secure channel, create a new session and by default also activates the session.
                // Connect throws an exception, if one of these steps failes.
                //

                Session.Connect(this.Settings.Connection.DiscoveryUrl, security ? SecuritySelection.Best : SecuritySelection.None);

                Output("\nSuccessfully connected to {0}", this.Settings.Connection.DiscoveryUrl);

                //
                // Create a NamespaceTable object containing the configured namespace URIs to resolve namespace indices correctly
                // relative to this Session's NamespaceUris object
                //

                try
                {
                    this.Settings.CurrentNamespaceTable = Session.NamespaceUris;
                }
                catch (Exception e)
                {
                    Output("Mapping of nodes failed. Check the configuration. ", e.Message);
                }

                return ClientState.Connected;
            }

            catch (Exception e)
            {
                LogException(e, string.Format("\nConnecting to {0} failed", this.Settings.Connection.DiscoveryUrl));
            }

            return ClientState.Disconnected;
        }

        /// <summary>
        /// Connects to an explicit endpoint description with new default RequestSettings, so the
        /// security used is the one described by that endpoint; namespace mapping and error
        /// handling follow SimpleConnect(bool).
        /// </summary>
        private Client.ClientState SimpleConnect(bool security, EndpointDescription selectedEndpoint)
        {
            try
            {
                RequestSettings requestSettings = new RequestSettings();

                //
                // Connect starts the activation of a secure channel, create a new session and by default also activates the session.
                // Connect throws an exception, if one of these steps failes.
                //
                Session.Connect(selectedEndpoint, requestSettings);

                Output("\nSuccessfully connected to {0}", this.Settings.Connection.DiscoveryUrl);

                //
                // Create a NamespaceTable object containing the configured namespace URIs to resolve namespace indices correctly
                // relative to this Session's NamespaceUris object
                //
                try
                {
                    this.Settings.CurrentNamespaceTable = Session.NamespaceUris;
                }
                catch (Exception e)
                {
                    Output("Mapping of nodes failed. Check the configuration. ", e.Message);
                }

                return ClientState.Connected;
            }

            catch (Exception e)
            {
                LogException(e, string.Format("\nConnecting to {0} failed", this.Settings.Connection.DiscoveryUrl));
            }

            return ClientState.Disconnected;
        }

        /// <summary>
        /// Same as SimpleConnect(bool) but against a discovery URL supplied by the caller; the
        /// messages still name the configured URL.
        /// </summary>
        private Client.ClientState SimpleConnect(bool security, string selectedDiscoveryUrl)
        {
            try
            {
                RequestSettings requestSettings = new RequestSettings();

                // Connect starts the activation of a secure channel, create a new session and by default also activates the session.
                // Connect throws an exception, if one of these steps failes.

                Session.Connect(selectedDiscoveryUrl, security ? SecuritySelection.Best : SecuritySelection.None);

                Output("\nSuccessfully connected to {0}", this.Settings.Connection.DiscoveryUrl);

                // Create a NamespaceTable object containing the configured namespace URIs to resolve namespace indices correctly
                // relative to this Session's NamespaceUris object              

                try
                {
                    this.Settings.CurrentNamespaceTable = Session.NamespaceUris;
                }
                catch (Exception e)
                {
                    Output("Mapping of nodes failed. Check the configuration. ", e.Message);
                }

                return ClientState.Connected;
            }

            catch (Exception e)
            {
                LogException(e, string.Format("\nConnecting to {0} failed", this.Settings.Connection.DiscoveryUrl));
            }

            return ClientState.Disconnected;
        }

        /// <summary>
        /// Sets a user-name identity on the Session before connecting, so the credentials are used
        /// when the session is activated. The identity stays on the Session for any later connect
        /// until another identity method replaces it.
        /// </summary>
        private Client.ClientState SimpleConnect(bool security, string userName, string password)
        {
            try
            {
                RequestSettings requestSettings = new RequestSettings();

                // Connect starts the activation of a secure channel, create a new session and by
                // default also activates the session.
                // Connect throws an exception, if one of these steps failes.

                Session.UserIdentity = new UserIdentity
                {
                    Password = password,
                    UserName = userName,
                    IdentityType = UserIdentityType.UserName
                };

                Session.Connect(
                  this.Settings.Connection.DiscoveryUrl,
                   security ? SecuritySelection.Best : SecuritySelection.None
                   );

                Output("\nSuccessfully connected to {0}", this.Settings.Connection.DiscoveryUrl);

                // Create a NamespaceTable object containing the configured namespace URIs to resolve namespace indices correctly
                // relative to this Session's NamespaceUris object
              
                try
                {
                    this.Settings.CurrentNamespaceTable = Session.NamespaceUris;
                }
                catch (Exception e)
                {
                    Output("Mapping of nodes failed. Check the configuration. ", e.Message);
                }

                return ClientState.Connected;
            }

            catch (Exception e)
            {
                LogException(e, string.Format("\nConnecting to {0} failed", this.Settings.Connection.DiscoveryUrl));
            }

            return ClientState.Disconnected;
        }

        /// <summary>
        /// Connects to SelectedEndpoint, which the GetEndpointsDone branch of NextAction sets just
        /// before returning this action, then maps namespaces like the other connect methods.
        /// </summary>
        private Client.ClientState ConnectToEndpoint()
        {
            try
            {
                // connect to the selected server endpoint             
                Session.Connect(SelectedEndpoint, null);

                Output("\nSuccessfully connected to {0}", SelectedEndpoint.EndpointUrl);

                try
                {
                    this.Settings.CurrentNamespaceTable = Session.NamespaceUris;
                }
                catch (Exception e)
                {
                    Output("Mapping of nodes failed. Check the configuration. ", e.Message);
                }

                return ClientState.Connected;
            }
            catch (Exception e)
            {
                LogException(e, string.Format("\nConnecting to {0} failed", this.Settings.Connection.DiscoveryUrl));
            }

            return ClientState.Disconnected;
        }

        /// <summary>
        /// Closes the session through the Session property. On failure the current State is
        /// returned, so the menu stays where it was instead of claiming to be disconnected.
        /// </summary>
        private Client.ClientState Disconnect()
        {
            try
            {
                Session.Disconnect();

                Output("\nDisconnect.");

                return ClientState.Disconnected;
            }
            catch (Exception e)
            {
                Output("\nDisconect failed with message {0}", e.Message);
            }

            return State;
        }

        /// <summary>
        /// Same as Disconnect, but the caller decides what happens to the session's subscriptions;
        /// RunCommissioningSequencer passes DeleteAll.
        /// </summary>
        private Client.ClientState Disconnect(SubscriptionCleanupPolicy subscriptionCleanupPolicy)
        {
            try
            {
                Session.Disconnect(subscriptionCleanupPolicy);

                Output("\nDisconnect.");

                return ClientState.Disconnected;
            }
            catch (Exception e)
            {
                Output("\nDisconect failed with message {0}", e.Message);
            }

            return State;
        }

        /// <summary>
        /// Stores the configured user name and password as the Session's identity; they take effect
        /// at the next connect. Returns Disconnected because NextAction offers it only in the
        /// pre-connect menu.
        /// </summary>
        private Client.ClientState SetUsername()
        {
            if (Session.UserIdentity == null)
            {
                Session.UserIdentity = new UserIdentity();
            }

            Session.UserIdentity.IdentityType = UserIdentityType.UserName;
            Session.UserIdentity.UserName = this.Settings.Connection.UserName;
            Session.UserIdentity.Password = this.Settings.Connection.Password;

            return ClientState.Disconnected;
        }

        /// <summary>
        /// Same as the parameterless SetUsername, with credentials supplied by the caller.
        /// </summary>
        private Client.ClientState SetUsername(string user, string password)
        {
            if (Session.UserIdentity == null)
            {
                Session.UserIdentity = new UserIdentity();
            }

            Session.UserIdentity.IdentityType = UserIdentityType.UserName;
            Session.UserIdentity.UserName = user;
            Session.UserIdentity.Password = password;

            return ClientState.Disconnected;
        }

        /// <summary>
        /// Switches the identity type to Anonymous without touching any stored name or password.
        /// Every Run method calls this first, so earlier credentials are not used by those runs.
        /// </summary>
        private Client.ClientState SetUserToAnonymous()
        {
            if (Session.UserIdentity == null)
            {
                Session.UserIdentity = new UserIdentity();
            }

            Session.UserIdentity.IdentityType = UserIdentityType.Anonymous;

            return ClientState.Disconnected;
        }

        /// <summary>
        /// Toggles the live session between anonymous and the configured user: an anonymous
        /// identity becomes UserName with the configured credentials, any other type becomes
        /// Anonymous, and Session.ChangeUser reactivates the session with it. The state stays
        /// Connected whether or not that succeeds.
        /// </summary>
        private Client.ClientState ChangeUser()
        {
            try
            {
                if (Session.UserIdentity == null)
                {
                    Session.UserIdentity = new UserIdentity();
                }

                if (Session.UserIdentity.IdentityType == UserIdentityType.Anonymous)
                {
                    Session.UserIdentity.IdentityType = UserIdentityType.UserName;
                    Session.UserIdentity.UserName = this.Settings.Connection.UserName;
                    Session.UserIdentity.Password = this.Settings.Connection.Password;
                }
                else
                {
                    Session.UserIdentity.IdentityType = UserIdentityType.Anonymous;
                }

                Session.ChangeUser();

                Output("\nChangeUser succeeded.");
            }
            catch (Exception e)
            {
                Output("\nnChangeUser failed with message: " + e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Registered node ids are valid only within the session that registered them, so when the
        /// SDK reports a newly created session they are dropped and reads fall back to
        /// Settings.ReadVariableIds.
        /// </summary>
        private void OnConnectionStatusUpdate(Session sender, ServerConnectionStatusUpdateEventArgs e)
        {
            Output("\nConnectionStatusUpdate: " + e.PreviousStatus.ToString() + " -> " + e.Status.ToString());

            if (e.Status == ServerConnectionStatus.NewSessionCreated)
            {
                RegisteredNodes = null;
            }
        }

        #region Private Members for Reverse Connect

        /// <summary>
        /// Built on every read: for each incoming reverse-connect group that has at least one open
        /// connection, the EndpointUrl of its first connection. Groups without connections add
        /// nothing, so the list can be empty.
        /// </summary>
        private List<string> ReverseDiscoveryUrls
        {
            get
            {
                List<string> urls = new List<string>();

                // use current incoming reverse connect connections
                foreach (IncomingReverseConnectionGroup group in Session.IncomingReverseConnections)
                {
                    if (0 < group.Connections.Count)
                    {
                        urls.Add(group.Connections[0].EndpointUrl);
                    }
                }

                return urls;
            }
        }

        /// <summary>
        /// Requires ClientUrlForReverseConnect, because the Session property only creates a
        /// reverse-capable Session when that URL is set; without it the method stops with
        /// Disconnected. Security is always None here, and namespace mapping follows the other
        /// connect methods.
        /// </summary>
        private Client.ClientState SimpleReverseConnect()
        {
            try
            {
                if (string.IsNullOrEmpty(this.Settings.Connection.ClientUrlForReverseConnect))
                {
                    Output("ReverseConnect not possible because ClientUrlForReverseConnect is not set.");
                    return ClientState.Disconnected;
                }

                Session.ReverseConnect(
                    this.Settings.Connection.DiscoveryUrl,
                    SecuritySelection.None);

                Output("\nSuccessfully connected to {0}", this.Settings.Connection.DiscoveryUrl);

                try
                {
                    this.Settings.CurrentNamespaceTable = Session.NamespaceUris;
                }
                catch (Exception e)
                {
                    Output("Mapping of nodes failed. Check the configuration. ", e.Message);
                }

                return ClientState.Connected;
            }

            catch (Exception e)
            {
                LogException(e, string.Format("\nConnecting to {0} failed", this.Settings.Connection.DiscoveryUrl));
            }

            return ClientState.Disconnected;
        }

        #endregion

        #region NextAction

        /// <summary>
        /// States of the interactive menu. NextAction chooses the action for a key from the current
        /// state and each action returns the next state; the Done states mean that a list or a
        /// continuation point is waiting for the next key.
        /// </summary>
        private enum ClientState
        {
            Disconnected,
            StartDiscovery,
            GetEndpointsDone,
            FindServersDone,
            StartReverseDiscovery,
            ReverseFindServersDone,
            ReverseGetEndpointsDone,
            Connected,
            BrowseDone,
            HistoryReadDone,
            HistoryReadEventsDone,
            AcknowledgeAlarms,
            Shutdown
        }

        /// <summary>
        /// Configuration that supplies node ids, method descriptions, connection data and client
        /// settings; almost every step reads it, and Dispose sets it to null.
        /// </summary>
        private IClientConfiguration Settings { get; set; }
        /// <summary>
        /// Current menu state: NextAction switches on it, DoNothing returns it unchanged and
        /// OnBrowseComplete sets it from a callback thread.
        /// </summary>
        private ClientState State { get; set; }
        /// <summary>
        /// Signature shared by every menu action: no arguments, and the return value is the state
        /// to move to.
        /// </summary>
        private delegate ClientState DoOpcUaAction();
        public List<Variant> Results { get; set; }
        /// <summary>
        /// Filled by the certificate Run methods with the rejected list returned by the server and
        /// the trust-list bytes read in chunks.
        /// </summary>
        public CertificateList CertificateList { get; set; }

        /// <summary>
        /// Client session.
        /// </summary>
        private Session Session
        {
            // Creates the Session on first access. When ClientUrlForReverseConnect is set, the
            // Session is bound to that URL for incoming reverse connections; a SocketException
            // there is logged together with a hint about the port already being in use and then
            // rethrown, so the caller sees the failure. The settings and the status handler below
            // are applied once, when each new Session object is created.
            get
            {
                if (m_session == null)
                {
                    if (string.IsNullOrEmpty(this.Settings.Connection.ClientUrlForReverseConnect))
                    {
                        m_session = new Session(OPCUAService._applicationInstanceBase);
                    }
                    else
                    {
                        try
                        {
                            m_session = new Session(OPCUAService._applicationInstanceBase, this.Settings.Connection.ClientUrlForReverseConnect);
                        }
                        catch (SocketException e)
                        {
                            LogException(e, "\nCreating Session failed");
                            Output("Check if other appliction binds the port {0}", this.Settings.Connection.ClientUrlForReverseConnect);
                            throw;
                        }
                    }

                    m_session.UseDnsNameAndPortFromDiscoveryUrl = true;
                    m_session.AllowInsecureCredentials = false;
                    // we use the application uri as session name to differentiate clients
                    m_session.SessionName = OPCUAService._applicationInstanceBase.ApplicationSettings.ApplicationUri;

                    m_session.SessionTimeout = this.Settings.ClientSettings.SessionTimeout;

                    // Attached once per Session object; after Shutdown disposes the Session, the
                    // next access attaches the handler to the new one.
                    m_session.ConnectionStatusUpdate += OnConnectionStatusUpdate;

                }
                return m_session;
            }
        }

        /// <summary>
        /// Mode byte passed to the trust-list open method by every certificate run; it starts at 1
        /// and nothing in this class changes it.
        /// </summary>
        private byte mode { get; set; } = 1;
        /// <summary>
        /// Set from a menu key in FindServersDone or the reverse states; GetEndpoints and
        /// ReverseGetEndpoints use it instead of the configured URL whenever it is non-empty.
        /// </summary>
        string SelectedDiscoveryUrl = null;

        /// <summary>
        /// The only subscription of this client: CreateSubscription creates it only while null, and
        /// DeleteSubscription sets it back to null.
        /// </summary>
        Subscription m_subscription = null;
        #endregion

        /// <summary>
        /// Stores the settings and starts in Disconnected; no session or connection is made here,
        /// the Session property does that on first use.
        /// </summary>
        public Client(IClientConfiguration settings)
        {
            this.Settings = settings;

            State = ClientState.Disconnected;

            if (!string.IsNullOrEmpty(settings.Connection.ClientUrlForReverseConnect))
            {
                try
                {
                }
                catch (Exception e)
                {
                    LogException(e, "Could not initialize TransportListener");
                }
            }
        }

        /// <summary>
        /// Builds the asset tree from the server and fills it: discovery, connect, a depth-first
        /// browse from a fixed root node into OPCUAService.Assets, then reads of every browsed node
        /// in chunks that FillAsset turns into asset properties. The states returned by the
        /// discovery calls are not tested; only missing DiscoveryUrls or Endpoints, or a failed
        /// connect, end the run early.
        /// </summary>
        public void RunAssets()
        {
            SetUserToAnonymous();

            ClientState state = StartDiscovery();

            state = GetEndpoints();

            state = FindServers();

            SetApplicationUri();

            // Each list is null when its discovery call failed before ever filling it; in that
            // case nothing is printed or connected.
            if (DiscoveryUrls == null || Endpoints == null)
                return;

            Console.WriteLine();

            int j = 0;
            foreach (string url in DiscoveryUrls)
            {
                Console.WriteLine(string.Format("DiscoveryUrls: [{0}] : {1}", j, url));
                j++;
            }

            Console.WriteLine();

            j = 0;
            foreach (var endpoint in Endpoints)
            {
                Console.WriteLine(string.Format("Endpoints: [{0}] --- EndpointUrl: {1} - SecurityLevel: {2} - SecurityPolicyUri: {3} - SecurityMode: {4}",
                    j, endpoint.EndpointUrl, endpoint.SecurityLevel, endpoint.SecurityPolicyUri, endpoint.SecurityMode));
                j++;
            }

            // Picks the last endpoint whose URL contains one of two fixed host-and-port
            // substrings; the result is null when none match.
            SelectedEndpoint = Endpoints.LastOrDefault(x => x.EndpointUrl.Contains("127.0.0.1:4855") | x.EndpointUrl.Contains("localhost: 4855"));


            // Connects without security to the configured discovery URL; this also creates
            // m_session through the Session property, which the lines below use directly.
            ClientState state2 = SimpleConnect();

            if (state2 != ClientState.Connected)
                return;

            SortedList<NodeId, string> sortedList = new SortedList<NodeId, string>();

            NodeId rootNodeId = this.Settings.BrowseVariableId;

            // The namespace index is looked up at run time by matching a URI substring in the
            // session's namespace table, since indices depend on the server; the fixed numeric
            // identifier is then combined with that index to form the browse root.
            string namespaceUrn01616 = m_session.NamespaceUris.FirstOrDefault(x => x.Contains("urn:Lanrovel:LanrovelBasesModel") || x.Contains("urn:Lanrovel:LanrovelBaseModel"));
            ushort namespaecIndex01616 = (ushort)m_session.NamespaceUris.IndexOf(namespaceUrn01616);
            uint identifier01616 = 5003;
            rootNodeId = new NodeId(IdType.Numeric, identifier01616, namespaecIndex01616);

            // sortedList starts empty, so the root's direct children become top-level assets in
            // BrowseRec; afterwards it holds every visited node with its display name.
            BrowseRec(m_session, rootNodeId, sortedList);
            // FillSortedList splits the visited nodes into chunks of at most MaxNumberOfBulkItems
            // entries, and ReadSortedList reads them chunk by chunk into the assets.
            ReadSortedList(FillSortedList(sortedList));
            Disconnect();
            Shutdown();
        }        

        /// <summary>
        /// Reads the server's certificate lists. After discovery and connect it calls the
        /// rejected-list method, opens the trust list to get a handle, reads the certificate
        /// properties whose first value is the trust list's byte size, reads that many bytes in
        /// chunks, closes the handle and stores both results in CertificateList. Any exception ends
        /// in Shutdown.
        /// </summary>
        public void RunCertificateHandler()
        {
            SetUserToAnonymous();

            ClientState state = StartDiscovery();

            state = GetEndpoints();

            state = FindServers();

            SetApplicationUri("NORLEVIK");

            // Endpoints is null after a failed GetEndpoints, so the null-conditional gives null
            // instead of throwing; otherwise the last SignAndEncrypt endpoint with a
            // Basic256Sha256 policy is chosen.
            SelectedEndpoint = Endpoints?.LastOrDefault(x => x.SecurityMode == MessageSecurityMode.SignAndEncrypt && x.SecurityPolicyUri.Contains("Basic256Sha256"));

            try
            {
                Client.ClientState state2 = SimpleConnect(false);

                if (state2 == ClientState.Connected)
                {

                    List<Variant> rejectList = CallMethodReadRejectedList();

                    // The handle identifies this open trust list in the following read and close
                    // calls; CallMethodOpenTrustList returns 0 when the call fails or returns no
                    // output.
                    uint handle = CallMethodOpenTrustList(mode);

                    var t = ReadCertificateProperties();

                    #region Reading the certificate list

                    // Values arrive in the order of ReadCertificatesVariableIds. Only the first
                    // one is tested, and it must be good because ReadTrustList takes it as the
                    // number of bytes to read.
                    if (t.Count > 0)
                    {
                        if (t.FirstOrDefault().StatusCode.IsGood())
                        {

                            byte[] idataBytes = ReadTrustList(t, handle);

                            var d = CallMethodCloseTrustList(handle);

                            this.CertificateList = new CertificateList();

                            this.CertificateList.RejectedList = rejectList;
                            this.CertificateList.TrustList = idataBytes;
                        }
                        else
                        {
                            // LogException needs an exception object, so a new one is made and the
                            // status message is passed as the log text.
                            Exception e = new Exception();

                            LogException(e, t.FirstOrDefault().StatusCode.Message);
                        }
                    }

                    #endregion

                    Disconnect();

                    Shutdown();

                }
            }
            catch (Exception)
            {
                Shutdown();
            }
        }

        /// <summary>
        /// Adds certificate to the trusted list through the server method, the second argument
        /// being true, then rereads the rejected list and the trust list into CertificateList in
        /// the same order as RunCertificateHandler.
        /// </summary>
        public void RunCertificateHandlerAddCertificate(ByteString certificate)
        {
            SetUserToAnonymous();

            ClientState state = StartDiscovery();

            state = GetEndpoints();

            state = FindServers();

            SetApplicationUri("NORLEVIK");

            SelectedEndpoint = Endpoints?.LastOrDefault(x => x.EndpointUrl.Contains("127.0.0.1:4855") | x.EndpointUrl.Contains("localhost: 4855"));

            try
            {
                ClientState state2 = SimpleConnect(false);

                if (state2 == ClientState.Connected)
                {

                    // The returned status is kept in t; the lists below are read whatever it says.
                    var t = CallMethodAddCertificate(certificate, true);

                    List<Variant> rejectList = CallMethodReadRejectedList();

                    uint handle = CallMethodOpenTrustList(mode);

                    var propertys = ReadCertificateProperties();

                    #region Reading the certificate list

                    byte[] idataBytes = ReadTrustList(propertys, handle);

                    var d = CallMethodCloseTrustList(handle);

                    this.CertificateList = new CertificateList();

                    this.CertificateList.RejectedList = rejectList;
                    this.CertificateList.TrustList = idataBytes;

                    #endregion

                    Disconnect();

                    Shutdown();

                }
            }
            catch (Exception)
            {
                Shutdown();
            }
        }

        /// <summary>
        /// Same flow as RunCertificateHandler, but it reports problems as text: a bad first
        /// property returns its status message at once, and an exception returns its message after
        /// Shutdown.
        /// </summary>
        public string RunCertificateHandlerReloadCertificates()
        {
            SetUserToAnonymous();

            ClientState state = StartDiscovery();

            state = GetEndpoints();

            state = FindServers();

            SetApplicationUri("NORLEVIK");

            SelectedEndpoint = Endpoints?.LastOrDefault(x => x.EndpointUrl.Contains("127.0.0.1:4855") | x.EndpointUrl.Contains("localhost: 4855"));

            try
            {
                ClientState state2 = SimpleConnect(false);

                // When the connect fails nothing is read here, and the empty string at the end is
                // still returned.
                if (state2 == ClientState.Connected)
                {

                    List<Variant> rejectList = CallMethodReadRejectedList();

                    uint handle = CallMethodOpenTrustList(mode);

                    var t = ReadCertificateProperties();

                    if (t.Count > 0)
                    {
                        if (t.FirstOrDefault().StatusCode.IsGood())
                        {
                            byte[] idataBytes = ReadTrustList(t, handle);

                            var d = CallMethodCloseTrustList(handle);

                            this.CertificateList = new CertificateList();
                            this.CertificateList.RejectedList = rejectList;
                            this.CertificateList.TrustList = idataBytes;
                        }
                        else
                        {
                            return "Error ReadCertificateProperties: " + t.FirstOrDefault().StatusCode.Message;
                        }
                    }

                    Disconnect();

                    Shutdown();
                }
            }
            catch (Exception e)
            {
                Shutdown();
                return "Error: " + e.Message;
            }

            // An empty string is returned when no exception was caught.
            return "";
        }

        /// <summary>
        /// Tag: Reading from trust list
        /// </summary>
        /// <param name="data"></param>
        /// <param name="handle"></param>
        /// <returns></returns>
        private byte[] ReadTrustList(List<DataValue> data, uint handle)
        {
            // Splits the total size in data[0] into reads of at most 16384 bytes and joins the
            // returned chunks in order. Example: a size of 40000 gives reads of 16384, 16384 and
            // 7232 bytes; exactly 16384 gives one read, and 0 gives a single read of 0 bytes. data
            // must hold at least one value.
            var differenceList = new List<ulong>();

            byte[] result = null;

            byte[] result2 = null;

            // An unboxing cast: the boxed value must be a ulong, otherwise this throws
            // InvalidCastException.
            ulong length = (ulong)data[0].Value;

            while (length > 16384)
            {
                differenceList.Add(16384);

                length = length - 16384;
            }

            differenceList.Add(length);

            foreach (ulong readlength in differenceList)
            {
                result = this.CallMethodReadTrustList(
                    handle,
                    readlength);

                // The first chunk becomes the buffer; each later chunk is appended through
                // Combine, which allocates a new array holding everything read so far.
                if (result2 == null)
                {
                    result2 = result;
                }
                else
                {
                    result2 = Combine(result2, result);
                }
            }

            return result2;
        }

        /// <summary>
        /// Returns a new array with first followed by second, for example {1,2,3} and {4,5} give
        /// {1,2,3,4,5}; both inputs stay unchanged and both must be non-null.
        /// </summary>
        public static byte[] Combine(byte[] first, byte[] second)
        {
            byte[] ret = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, ret, 0, first.Length);
            Buffer.BlockCopy(second, 0, ret, first.Length, second.Length);
            return ret;
        }

        /// <summary>
        /// Deletes the certificate with the given thumbprint from the trusted list through the
        /// server method, then rereads the rejected list and the trust list into CertificateList
        /// like the other certificate runs.
        /// </summary>
        public void RunCertificateHandlerDeleteCertificate(string thumbprint)
        {
            SetUserToAnonymous();

            ClientState state = StartDiscovery();

            state = GetEndpoints();

            state = FindServers();

            SetApplicationUri("NORLEVIK");

            SelectedEndpoint = Endpoints?.LastOrDefault(x => x.EndpointUrl.Contains("127.0.0.1:4855") | x.EndpointUrl.Contains("localhost: 4855"));

            try
            {
                ClientState state2 = SimpleConnect(false);

                if (state2 == ClientState.Connected)
                {

                    var t = CallMethodDeleteCertificate(thumbprint, true);

                    List<Variant> rejectList = CallMethodReadRejectedList();

                    uint handle = CallMethodOpenTrustList(mode);

                    var proberties = ReadCertificateProperties();

                    #region Reading the certificate list

                    byte[] idataBytes = ReadTrustList(proberties, handle);

                    var d = CallMethodCloseTrustList(handle);

                    this.CertificateList = new CertificateList();

                    this.CertificateList.RejectedList = rejectList;
                    this.CertificateList.TrustList = idataBytes;

                    #endregion


                    Disconnect();

                    Shutdown();

                }
            }
            catch (Exception)
            {
                Shutdown();
            }
        }

        /// <summary>
        /// Connects like RunAssets and reads one name: the display name of the first reference
        /// below a fixed string-identified node in a namespace found by URI substring, stored by
        /// BrowseRoot in OPCUAService.CommissioningSequencerName. It then disconnects with
        /// SubscriptionCleanupPolicy.DeleteAll and shuts down.
        /// </summary>
        public void RunCommissioningSequencer()
        {
            SetUserToAnonymous();

            ClientState state = StartDiscovery();

            state = GetEndpoints();

            state = FindServers();

            SetApplicationUri("LCS");

            // Same guard as in RunAssets: without discovery results the run stops before
            // connecting.
            if (DiscoveryUrls == null || Endpoints == null)
                return;

            Console.WriteLine();

            int j = 0;
            foreach (string url in DiscoveryUrls)
            {
                Console.WriteLine(string.Format("DiscoveryUrls: [{0}] : {1}", j, url));
                j++;
            }

            Console.WriteLine();

            j = 0;
            foreach (var endpoint in Endpoints)
            {
                Console.WriteLine(string.Format("Endpoints: [{0}] --- EndpointUrl: {1} - SecurityLevel: {2} - SecurityPolicyUri: {3} - SecurityMode: {4}",
                    j, endpoint.EndpointUrl, endpoint.SecurityLevel, endpoint.SecurityPolicyUri, endpoint.SecurityMode));
                j++;
            }

            // Same endpoint filter as RunAssets; the connect below goes to the configured
            // discovery URL.
            SelectedEndpoint = Endpoints.LastOrDefault(x => x.EndpointUrl.Contains("127.0.0.1:4855") | x.EndpointUrl.Contains("localhost: 4855"));


            ClientState state2 = SimpleConnect();

            if (state2 != ClientState.Connected)
                return;

            SortedList<NodeId, string> sortedList = new SortedList<NodeId, string>();

            NodeId rootNodeId = this.Settings.BrowseVariableId;

            string namespaceUrn01131 = m_session.NamespaceUris.FirstOrDefault(x => x.Contains("urn:Lanrovel:PLCOpen") || x.Contains("urn:Lanrovel:PLCOpen"));
            ushort namespaecIndex01131 = (ushort)m_session.NamespaceUris.IndexOf(namespaceUrn01131);
            string identifier01131S = "|var|c500.Application.IoConfig_Globals";
            // The string identifier is used as given and combined with the namespace index found
            // at run time.
            rootNodeId = new NodeId(IdType.String, identifier01131S, namespaecIndex01131);

            // BrowseRoot already stores the name in OPCUAService; the assignment here writes the
            // same value again.
            OPCUAService.CommissioningSequencerName = BrowseRoot(m_session, rootNodeId, sortedList);


            // DeleteAll removes this session's subscriptions on the server together with the
            // disconnect.
            Disconnect(SubscriptionCleanupPolicy.DeleteAll);

            Shutdown();

        }

        #region Set

        /// <summary>
        /// Sets the identity of the static application instance that later Sessions and Discovery
        /// objects are built from: application name, an application URI made of urn:, the DNS host
        /// name and a fixed suffix, the product URI and the client role. Example: on a host named
        /// pc1 the URI starts with urn:pc1:.
        /// </summary>
        public void SetApplicationUri()
        {
            //Either ApplicationName or ApplicationUri must be set.
            OPCUAService._applicationInstanceBase.ApplicationName = "FAST.UI.Services";
            OPCUAService._applicationInstanceBase.ApplicationUri = "urn:" + Dns.GetHostName() + ":Lanrovel:FASTUIDiagnosis";
            OPCUAService._applicationInstanceBase.ProductUri = "urn:Lanrovel:FASTUIDiagnosis";
            OPCUAService._applicationInstanceBase.ApplicationType = ApplicationType.Client;
        }

        /// <summary>
        /// Same as the parameterless overload, except that the application name is a fixed prefix
        /// followed by serviceName; the application URI and product URI are the same.
        /// </summary>
        public void SetApplicationUri(string serviceName)
        {
            OPCUAService._applicationInstanceBase.ApplicationName = "FAST.UI.Service." + serviceName;
            OPCUAService._applicationInstanceBase.ApplicationUri = "urn:" + Dns.GetHostName() + ":Lanrovel:FASTUIDiagnosis";
            OPCUAService._applicationInstanceBase.ProductUri = "urn:Lanrovel:FASTUIDiagnosis";
            OPCUAService._applicationInstanceBase.ApplicationType = ApplicationType.Client;
        }

        #endregion

        #region Filling the Sorted list

        /// <summary>
        /// Seperates a list into smaller lists from the maximum amount of bulk of one OPCUA read/request
        /// </summary>
        /// <param name="sortedList"></param>
        /// <returns></returns>
        private List<SortedList<NodeId, string>> FillSortedList(SortedList<NodeId, string> sortedList)
        {
            // Walks the pairs in key order and closes a chunk when it holds MaxNumberOfBulkItems
            // entries or when the last pair has been added. Example with a maximum of 3 and seven
            // pairs: testi counts 0, 1, 2, the third pair closes [p0,p1,p2], then [p3,p4,p5], and
            // the last pair closes [p6] because global has reached Count - 1. A maximum of 1 gives
            // one pair per chunk; an empty input gives an empty list.
            List<SortedList<NodeId, string>> subSortedLists = new List<SortedList<NodeId, string>>();

            SortedList<NodeId, string> sortedListSmall = new SortedList<NodeId, string>();

            int testi = 0;
            int global = 0;

            foreach (KeyValuePair<NodeId, string> pair in sortedList)
            {
                sortedListSmall.Add(pair.Key, pair.Value);

                // testi is the number of pairs already in the current chunk minus one, and global
                // is the index of the pair just added.
                if (testi < FAST.UI.Communication.OPCUA.Settings.MaxNumberOfBulkItems - 1 && global < sortedList.Count - 1)
                {
                    testi++;
                }

                else
                {
                    testi = 0;
                    subSortedLists.Add(sortedListSmall);
                    sortedListSmall = new SortedList<NodeId, string>();
                }
                global = global + 1;
            }

            return subSortedLists;
        }

        #endregion

        /// <summary>
        /// Maps a key to the action for the current State; each action returns the state to move
        /// to. A key that matches nothing in that state gives DoNothing, which keeps State. In list
        /// states the key is turned into an index by IndexFromKey and checked against the list
        /// length before the selection is stored.
        /// </summary>
        private DoOpcUaAction NextAction(ConsoleKeyInfo key)
        {
            switch (State)
            {
                case ClientState.Disconnected:
                    {
                        switch (key.Key)
                        {
                            case ConsoleKey.A:
                                return new DoOpcUaAction(SetUserToAnonymous);
                            case ConsoleKey.B:
                                return new DoOpcUaAction(SetUsername);
                            case ConsoleKey.D0:
                            case ConsoleKey.NumPad0:
                                return new DoOpcUaAction(SimpleConnect);
                            case ConsoleKey.D1:
                            case ConsoleKey.NumPad1:
                                return new DoOpcUaAction(SimpleConnectWithSecurity);
                            case ConsoleKey.X:
                                return new DoOpcUaAction(Shutdown);
                            case ConsoleKey.D2:
                            case ConsoleKey.NumPad2:
                                return new DoOpcUaAction(StartDiscovery);
                            case ConsoleKey.D3:
                            case ConsoleKey.NumPad3:
                                return new DoOpcUaAction(SimpleReverseConnect);
                            case ConsoleKey.D4:
                            case ConsoleKey.NumPad4:
                                return new DoOpcUaAction(StartReverseDiscovery);
                        }
                        break;
                    }

                case ClientState.StartDiscovery:
                    {
                        switch (key.Key)
                        {
                            case ConsoleKey.Escape:
                                return new DoOpcUaAction(ToDisconnected);
                            case ConsoleKey.D0:
                            case ConsoleKey.NumPad0:
                                return new DoOpcUaAction(FindServers);
                            case ConsoleKey.D1:
                            case ConsoleKey.NumPad1:
                                return new DoOpcUaAction(GetEndpoints);
                        }
                        break;
                    }

                case ClientState.FindServersDone:
                    {
                        int newArrayIndex = IndexFromKey(key);

                        // Digits select entries 0 to 9 and letters a to z entries 10 to 35 of
                        // DiscoveryUrls; the chosen URL is then used by GetEndpoints.
                        if (DiscoveryUrls.Count > 0 &&
                            newArrayIndex >= 0 && newArrayIndex < DiscoveryUrls.Count)
                        {
                            this.SelectedDiscoveryUrl = DiscoveryUrls[newArrayIndex];
                            return new DoOpcUaAction(GetEndpoints);
                        }

                        if (key.Key == ConsoleKey.Escape)
                            return new DoOpcUaAction(ToDisconnected);

                        break;
                    }

                case ClientState.GetEndpointsDone:
                    {
                        switch (key.Key)
                        {
                            case ConsoleKey.Escape:
                                return new DoOpcUaAction(ToDisconnected);
                        }

                        int newArrayIndex = IndexFromKey(key);

                        // The chosen endpoint is stored before ConnectToEndpoint runs, because
                        // that action reads SelectedEndpoint.
                        if (Endpoints.Count > 0 &&
                            newArrayIndex >= 0 && newArrayIndex < Endpoints.Count)
                        {
                            this.SelectedEndpoint = Endpoints[newArrayIndex];
                            return new DoOpcUaAction(ConnectToEndpoint);
                        }
                        break;
                    }
                case ClientState.StartReverseDiscovery:
                    {
                        int newArrayIndex = IndexFromKey(key);

                        if (DiscoveryUrls.Count > 0 &&
                            newArrayIndex >= 0 && newArrayIndex < DiscoveryUrls.Count)
                        {
                            this.SelectedDiscoveryUrl = DiscoveryUrls[newArrayIndex];
                            return new DoOpcUaAction(ReverseFindServers);
                        }

                        // With no reverse connection yet, w waits for a server's reverse hello;
                        // PrintReverseDiscoveryMenu offers this option only in that case.
                        if (DiscoveryUrls.Count == 0 && key.KeyChar == 'w')
                        {
                            return new DoOpcUaAction(WaitForConnectionGroups);
                        }

                        if (key.Key == ConsoleKey.Escape)
                            return new DoOpcUaAction(ToDisconnected);

                        break;
                    }

                case ClientState.ReverseFindServersDone:
                    {
                        int newArrayIndex = IndexFromKey(key);

                        if (DiscoveryUrls.Count > 0 &&
                            newArrayIndex >= 0 && newArrayIndex < DiscoveryUrls.Count)
                        {
                            this.SelectedDiscoveryUrl = DiscoveryUrls[newArrayIndex];
                            return new DoOpcUaAction(ReverseGetEndpoints);
                        }

                        if (key.Key == ConsoleKey.Escape)
                            return new DoOpcUaAction(ToDisconnected);

                        break;
                    }

                case ClientState.ReverseGetEndpointsDone:
                    {
                        switch (key.Key)
                        {
                            case ConsoleKey.Escape:
                                return new DoOpcUaAction(ToDisconnected);
                        }

                        int newArrayIndex = IndexFromKey(key);

                        if (Endpoints.Count > 0 &&
                            newArrayIndex >= 0 && newArrayIndex < Endpoints.Count)
                        {
                            this.SelectedEndpoint = Endpoints[newArrayIndex];
                            return new DoOpcUaAction(ReverseConnectToEndpoint);
                        }
                        break;
                    }


                case ClientState.Connected:
                    {
                        switch (key.Key)
                        {
                            case ConsoleKey.D0:
                            case ConsoleKey.NumPad0:
                                return new DoOpcUaAction(Disconnect);
                            case ConsoleKey.D1:
                            case ConsoleKey.NumPad1:
                                return new DoOpcUaAction(Read);
                            case ConsoleKey.D2:
                            case ConsoleKey.NumPad2:
                                return new DoOpcUaAction(ReadAsync);
                            case ConsoleKey.D3:
                            case ConsoleKey.NumPad3:
                                return new DoOpcUaAction(Write);
                            case ConsoleKey.D4:
                            case ConsoleKey.NumPad4:
                                return new DoOpcUaAction(WriteAsync);
                            case ConsoleKey.D5:
                            case ConsoleKey.NumPad5:
                                return new DoOpcUaAction(Browse);
                            case ConsoleKey.D6:
                            case ConsoleKey.NumPad6:
                                return new DoOpcUaAction(BrowseAsync);
                            case ConsoleKey.D7:
                            case ConsoleKey.NumPad7:
                                return new DoOpcUaAction(RegisterNodes);
                            case ConsoleKey.D8:
                            case ConsoleKey.NumPad8:
                                return new DoOpcUaAction(UnregisterNodes);
                            case ConsoleKey.D9:
                            case ConsoleKey.NumPad9:
                                return new DoOpcUaAction(CreateSubscription);
                            case ConsoleKey.A:
                                return new DoOpcUaAction(ModifySubscription);
                            case ConsoleKey.B:
                                return new DoOpcUaAction(TransferSubscrition);
                            case ConsoleKey.C:
                                return new DoOpcUaAction(DeleteSubscription);
                            case ConsoleKey.D:
                                return new DoOpcUaAction(AddMonitoredItems);
                            case ConsoleKey.E:
                                return new DoOpcUaAction(AddMonitoredItemsWithDeadbandAndQueueSize);
                            case ConsoleKey.F:
                                return new DoOpcUaAction(DeleteMonitoredItems);
                            case ConsoleKey.G:
                                return new DoOpcUaAction(CreateEventMonitoredItems);
                            case ConsoleKey.H:
                                return new DoOpcUaAction(ReadIndexRange);
                            case ConsoleKey.I:
                                return new DoOpcUaAction(CallMethod);
                            case ConsoleKey.J:
                                return new DoOpcUaAction(TranslateBrowsePathToNodeId);
                            case ConsoleKey.K:
                                return new DoOpcUaAction(HistoryReadData);
                            case ConsoleKey.L:
                                return new DoOpcUaAction(HistoryUpdateData);
                            case ConsoleKey.M:
                                return new DoOpcUaAction(HistoryReadEvents);
                            case ConsoleKey.N:
                                return new DoOpcUaAction(ChangeUser);
                            case ConsoleKey.O:
                                return new DoOpcUaAction(WriteStructure);
                            case ConsoleKey.P:
                                return new DoOpcUaAction(SubscribeForAlarm);
                            case ConsoleKey.Q:
                                return new DoOpcUaAction(AcknowledgeAlarms);
                        }
                        break;
                    }
                case ClientState.BrowseDone:
                    {
                        switch (key.Key)
                        {
                            case ConsoleKey.D0:
                            case ConsoleKey.NumPad0:
                                return new DoOpcUaAction(BrowseNext);
                            case ConsoleKey.D1:
                            case ConsoleKey.NumPad1:
                                return new DoOpcUaAction(ReleaseContinuationPoint);
                        }

                        break;
                    }

                case ClientState.HistoryReadDone:
                    {
                        switch (key.Key)
                        {
                            case ConsoleKey.D0:
                            case ConsoleKey.NumPad0:
                                return new DoOpcUaAction(HistoryReadRawNext);
                            case ConsoleKey.D1:
                            case ConsoleKey.NumPad1:
                                return new DoOpcUaAction(ReleaseHistoryContinuationPoint);
                        }

                        break;
                    }

                case ClientState.HistoryReadEventsDone:
                    {
                        switch (key.Key)
                        {
                            case ConsoleKey.D0:
                            case ConsoleKey.NumPad0:
                                return new DoOpcUaAction(HistoryReadEventsNext);
                            case ConsoleKey.D1:
                            case ConsoleKey.NumPad1:
                                return new DoOpcUaAction(ReleaseHistoryEventsContinuationPoint);
                        }

                        break;
                    }

                case ClientState.AcknowledgeAlarms:
                    {
                        switch (key.Key)
                        {
                            case ConsoleKey.Escape:
                                return new DoOpcUaAction(ToConnectedState);
                            case ConsoleKey.A:
                                return new DoOpcUaAction(AcknowledgeAll);
                        }

                        // The index refers to m_alarmList as last built by PrintAlarmList, which
                        // matches the numbers shown on screen.
                        int iNewArrayIndex = IndexFromKey(key);

                        if (m_alarmList.Count >= 0 &&
                            iNewArrayIndex >= 0 && iNewArrayIndex < m_alarmList.Count)
                        {
                            m_selectedAlarmIndex = iNewArrayIndex;
                            return new DoOpcUaAction(AcknowledgeSingle);
                        }

                        break;
                    }
            }
            return new DoOpcUaAction(DoNothing);
        }

        /// <summary>
        /// Maps '0' to '9' onto 0 to 9 and 'a' to 'z' onto 10 to 35, matching the labels
        /// PrintAfterDiscoveryMenu prints; for example 'c' gives 2 + 10 = 12. Any other character,
        /// uppercase letters included, gives -1, which every caller rejects with its range check.
        /// </summary>
        private static int IndexFromKey(ConsoleKeyInfo key)
        {
            int newArrayIndex;
            if (key.KeyChar >= '0' && key.KeyChar <= '9')
                newArrayIndex = key.KeyChar - '0';
            else
            {
                if (key.KeyChar >= 'a' && key.KeyChar <= 'z')
                    newArrayIndex = key.KeyChar - 'a' + 10;
                else
                    newArrayIndex = -1;
            }

            return newArrayIndex;
        }

        /// <summary>
        /// Disconnects if the session is not already disconnected, disposes it and clears the
        /// field, so the next Session access builds a new one. A second call finds m_session null
        /// and only returns Shutdown.
        /// </summary>
        private ClientState Shutdown()
        {
            if (m_session != null)
            {
                if (m_session.ConnectionStatus != ServerConnectionStatus.Disconnected)
                {
                    m_session.Disconnect();
                }
                m_session.Dispose();
                m_session = null;
            }

            return ClientState.Shutdown;
        }

        /// <summary>
        /// Fallback for unmatched keys; returning State leaves the menu where it was.
        /// </summary>
        private ClientState DoNothing()
        {
            return State;
        }

        private ClientState ToConnectedState()
        {
            return ClientState.Connected;
        }

        private ClientState ToDisconnected()
        {
            return ClientState.Disconnected;
        }

        private void Output(string line, params object[] args)
        {
            lock (ConsoleLock)
            {             
            }
        }

        /// <summary>
        /// Reports the message with the status code when e is a StatusException and with e's
        /// message otherwise, then reports the innermost inner exception if there is one.
        /// </summary>
        private void LogException(Exception e, string message)
        {
            if (e is StatusException se)
            {
                Output("{0} with Status {1} and message {2}", message, se.StatusCode, se.Message);
            }
            else
            {
                Output("{0} with message {1}", message, e.Message);
            }
            if (e.InnerException != null)
            {
                LogInnerException(e.InnerException);
            }
        }

        /// <summary>
        /// Follows InnerException down to the last exception in the chain and reports only that
        /// one, with its status code when it is a StatusException; for a chain A to B to C only C
        /// is reported.
        /// </summary>
        private void LogInnerException(Exception e)
        {
            Exception innerEx = e;
            while (innerEx.InnerException != null)
            {
                innerEx = innerEx.InnerException;
            }

            if (innerEx is StatusException exception)
            {
                Output("InnerException: [{0}]: {1}", exception.StatusCode, innerEx.Message);
            }
            else
            {
                Output("InnerException: {0}", innerEx.Message);
            }
        }

        #region Disposal

        /// <summary>
        /// Disconnects and shuts down this client, then disposes the thread pool of the static
        /// application instance and clears it. Disconnect goes through the Session property, so
        /// when no session exists it first creates one from that still-set instance, which Shutdown
        /// then disposes. The two collections around WaitForPendingFinalizers let finalizers run
        /// and then reclaim what they released.
        /// </summary>
        public void Dispose()
        {

            Disconnect();
            Shutdown();

            // The application instance is static and shared; clearing it here affects every other
            // Client and every other user of OPCUAService.
            OPCUAService._applicationInstanceBase?.ThreadPool?.Dispose();
            OPCUAService._applicationInstanceBase = null;

            this.Settings = null;

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        #endregion

        /// <summary>
        /// Created on first use from the current Session; used to decode extension objects when
        /// printing and to build structure types in WriteStructure.
        /// </summary>
        private DataTypeManager DataTypeManager
        {
            get
            {
                if (m_dataTypeManager == null)
                {
                    m_dataTypeManager = new DataTypeManager(Session);
                }
                return m_dataTypeManager;
            }
        }

        /// <summary>
        /// Reads the Value attribute of the registered nodes, or of ReadVariableIds when none are
        /// registered, and prints each result next to its NodeId.
        /// </summary>
        private Client.ClientState Read()
        {
            try
            {
                IList<ReadValueId> valuesToRead = NodesToReadFromConfiguration();

                List<DataValue> results = Session.Read(valuesToRead);

                Output("\nRead succeeded");

                PrintReadResults(results, valuesToRead);
            }
            catch (Exception e)
            {
                Output("\nRead failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Starts the same read with BeginRead and passes the request list as the async state;
        /// OnReadComplete handles the reply on another thread and returns nothing to this method.
        /// </summary>
        private Client.ClientState ReadAsync()
        {
            IList<ReadValueId> valuesToRead = NodesToReadFromConfiguration();

            try
            {
                Session.BeginRead(
                       valuesToRead,
                       0,
                       new AsyncCallback(OnReadComplete),
                       valuesToRead);

                Output("\nBeginRead succeeded");
            }
            catch (Exception e)
            {
                Output("\nBeginRead failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// The chunk most recently handed to Read or ReadAsync; FillAsset rebuilds the request list
        /// from it, so it must be the same list that produced the results.
        /// </summary>
        private SortedList<NodeId, string> SortedAssetList { get; set; }

        /// <summary>
        /// Asset FillAsset was filling when the previous chunk ended, so a chunk that starts with
        /// property values keeps writing into it; ReadSortedList resets it to null.
        /// </summary>
        private IAsset m_lastFilledAsset;

        /// <summary>
        /// Filled by OnCertificatePropertiesReadComplete with the values of an asynchronous
        /// certificate-property read, or with an empty list when EndRead failed.
        /// </summary>
        private List<DataValue> CertificatePropertiesList { get; set; }

        /// <summary>
        /// Reading all properties from all supported Assets
        /// </summary>
        /// <param name="sortedList"></param>
        /// <returns></returns>
        private Client.ClientState Read(SortedList<NodeId, string> sortedList)
        {
            // The chunk is stored first because FillAsset derives the node order and the property
            // names from SortedAssetList. One request covers the whole chunk; on failure the
            // exception is reported and the assets keep their earlier values.
            SortedAssetList = sortedList;

            List<ReadValueId> valuesToRead = NodesToReadFromConfiguration(SortedAssetList).ToList();

            List<DataValue> results = new List<DataValue>();

            try
            {
                results = Session.Read(valuesToRead);

                Output("\nRead succeeded");

                FillAsset(results);
            }
            catch (Exception e)
            {
                Output("\nRead failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Asynchronous form of the chunk read; SortedAssetList is set before BeginRead and read
        /// again in OnReadComplete through FillAsset, so it has to stay unchanged between the two.
        /// </summary>
        private Client.ClientState ReadAsync(SortedList<NodeId, string> sortedList)
        {
            SortedAssetList = sortedList;

            List<ReadValueId> valuesToRead = NodesToReadFromConfiguration(SortedAssetList).ToList();

            try
            {
                Session.BeginRead(
                       valuesToRead,
                       0,
                       new AsyncCallback(OnReadComplete),
                       valuesToRead);

                Output("\nBeginRead succeeded");
            }
            catch (Exception e)
            {
                Output("\nBeginRead failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Reads the Value of every ReadCertificatesVariableIds entry in one call; the results
        /// follow that list's order. Returns null when the read throws.
        /// </summary>
        private List<DataValue> ReadCertificateProperties()
        {
            IList<ReadValueId> valuesToRead = CertificateNodesToReadFromConfiguration();

            List<DataValue> results;

            try
            {
                results = Session.Read(valuesToRead);

                return results;
            }
            catch (Exception e)
            {
                Output("\nReadCertificatePropertiesAsync failed with message {0}", e.Message);
            }

            return null;
        }

        /// <summary>
        /// Reads the configured variables asynchronously; the reply goes to OnReadComplete and from
        /// there to FillAsset.
        /// </summary>
        private Client.ClientState ReadUrnLanrovelBaseModelNamespaceIndexAsync()
        {
            IList<ReadValueId> valuesToRead = NodesToReadFromConfiguration();

            try
            {
                Session.BeginRead(
                       valuesToRead,
                       0,
                       new AsyncCallback(OnReadComplete),
                       valuesToRead);

                Output("\nBeginRead succeeded");
            }
            catch (Exception e)
            {
                Output("\nBeginRead failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Reads the chunks one after another with the synchronous Read, so each FillAsset call
        /// ends before the next chunk replaces SortedAssetList. m_lastFilledAsset is reset first so
        /// the first chunk does not continue an asset from an earlier run.
        /// </summary>
        public void ReadSortedList(List<SortedList<NodeId, string>> sortedList)
        {
            m_lastFilledAsset = null;

            foreach (SortedList<NodeId, string> list in sortedList)
            {
                Read(list);
            }
        }

        /// <summary>
        /// Completion callback for an asynchronous certificate-property read; when EndRead throws,
        /// an empty list is stored.
        /// </summary>
        private void OnCertificatePropertiesReadComplete(IAsyncResult result)
        {
            List<DataValue> results = new List<DataValue>();

            try
            {
                results = Session.EndRead(result);
            }
            catch (Exception e)
            {
                Output("\nEndRead failed with message {0}", e.Message);
            }

            Output("\nEndRead succeeded");

            CertificatePropertiesList = results;
        }

        /// <summary>
        /// When EndRead throws, results stays empty, so FillAsset loops zero times and only stores
        /// m_lastFilledAsset again.
        /// </summary>
        private void OnReadComplete(IAsyncResult result)
        {
            List<DataValue> results = new List<DataValue>();

            try
            {
                results = Session.EndRead(result);
            }
            catch (Exception e)
            {
                Output("\nEndRead failed with message {0}", e.Message);
            }

            Output("\nEndRead succeeded");

            FillAsset(results);
        }

        /// <summary>
        /// Walks results in request order; entry i matches nodesToRead[i] and mylist[i] because all
        /// three come from the same SortedAssetList. A NodeClass request marks an asset node: the
        /// asset with that NodeId is looked up, renamed to the node's display name and becomes the
        /// current asset. A Value request is a property whose display name selects the field of the
        /// current asset to set. Requests with attribute id 0 pass both tests without effect.
        /// </summary>
        private void FillAsset(List<DataValue> results)
        {
            List<ReadValueId> nodesToRead = NodesToReadFromConfiguration(SortedAssetList).ToList();

            // SortedList enumerates in key order, the same order NodesToReadFromConfiguration
            // used, so list index i is the pair behind request i.
            var mylist = SortedAssetList.ToList();

            IAsset asset = m_lastFilledAsset;
            int i = 0;
            while (i < results.Count)
            {
                int ii = 0;
                string assetName = "";
                if (nodesToRead[i].AttributeId == Attributes.NodeClass)
                {
                    assetName = nodesToRead[i].UserData.ToString();
                    ii = i;
                    var kvp1 = mylist[ii];
                    // If no asset has this NodeId, asset becomes null and the following property
                    // values are dropped until the next asset node.
                    asset = AssetMethods.GetAssetByNodeId(kvp1.Key, OPCUAService.Assets, SortedAssetList);

                    if (asset != null)
                    {
                        asset.Name = assetName;
                    }
                }

                if (nodesToRead[i].AttributeId == Attributes.Value)
                {
                    if (asset != null)
                    {
                        var propery = mylist[i].Value;

                        switch (propery)
                        {
                            // The value is parsed as a decimal int and stored as lowercase
                            // hexadecimal with a 0x prefix: 255 gives 0xFF and then 0xff. Text
                            // that does not parse leaves value2 at 0 and gives 0x0; a null or
                            // empty value gives an empty string.
                            case "LComponentId":
                                int value2 = 0;

                                var cid = results[i]?.Value?.ToString();

                                if (!string.IsNullOrEmpty(cid))
                                {
                                    int.TryParse(cid, out value2);
                                    asset.ComponentId = string.Format("0x{0:X}", value2).ToLower();
                                }
                                else
                                {
                                    asset.ComponentId = "";
                                }
                                
                                break;

                            case "DeviceClass":
                                asset.DeviceClass = results[i]?.Value?.ToString();
                                break;

                            case "DeviceRevision":
                                asset.DeviceRevision = results[i]?.Value?.ToString();
                                break;

                            case "HardwareRevision":
                                asset.HardwareRevision = results[i]?.Value?.ToString();
                                break;

                            case "Manufacturer":
                                asset.Manufacturer = results[i]?.Value?.ToString();
                                break;

                            case "ManufacturerUri":
                                asset.ManufacturerUri = results[i]?.Value?.ToString();
                                break;

                            case "Model":
                                asset.Model = results[i]?.Value?.ToString();
                                break;

                            case "ProductCode":
                                asset.ProductCode = results[i]?.Value?.ToString();
                                break;

                            case "ProductInstanceUri":
                                asset.ProductInstanceUri = results[i]?.Value?.ToString();
                                break;

                            case "SerialNumber":
                                asset.SerialNumber = results[i]?.Value?.ToString();
                                break;

                            case "SoftwareRevision":
                                asset.SoftwareRevision = results[i]?.Value?.ToString();
                                break;

                            // Other property names are ignored.
                            default:
                                break;
                        }
                    }
                }

                i++;
            }

            // Saved so that the next chunk continues with this asset if its first entries are
            // properties.
            m_lastFilledAsset = asset;
        }

        // Write Operations    
        private Client.ClientState Write()
        {
            // Writes the configured WriteVariables in one call and prints one status code per
            // value, in request order.
            try
            {
                IList<WriteValue> valuesToWrite = this.Settings.WriteVariables;

                List<StatusCode> results = Session.Write(valuesToWrite);

                lock (ConsoleLock)
                {
                    Console.WriteLine("\nWrite succeeded");
                    foreach (StatusCode result in results)
                    {
                        Console.WriteLine("\nWrite result {0}", result.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                Output("\nWrite failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Starts the same write; OnWriteComplete collects the status codes on a callback thread.
        /// </summary>
        private Client.ClientState WriteAsync()
        {
            try
            {
                IList<WriteValue> valuesToWrite = this.Settings.WriteVariables;

                Session.BeginWrite(valuesToWrite,
                    new AsyncCallback(OnWriteComplete),
                    null);

                Output("\nBeginWrite succeeded");
            }
            catch (Exception e)
            {
                Output("\nBeginWrite failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Completes WriteAsync; only success or failure of the whole call is reported, not the
        /// individual status codes.
        /// </summary>
        private void OnWriteComplete(IAsyncResult result)
        {
            try
            {
                List<StatusCode> results = Session.EndWrite(result);

                Output("\nEndWrite succeeded");
            }
            catch (Exception e)
            {
                Output("\nEnWrite failed with message {0}", e.Message);
            }
        }

        /// <summary>
        /// Writes sample content to a structured variable: reads its DataType attribute, builds a
        /// generic type for that data type through DataTypeManager with the Default Binary
        /// encoding, fills String, UInt16 and Float fields of a new instance with fixed values and
        /// writes it as the Value. If the first read fails, results stays null and the second block
        /// ends in its catch.
        /// </summary>
        private Client.ClientState WriteStructure()
        {
            NodeId structureNodeId = this.Settings.StructureToWriteId;

            List<DataValue> results = null;

            try
            {
                IList<ReadValueId> valuesToRead = new List<ReadValueId>();

                valuesToRead.Add(new ReadValueId
                {
                    NodeId = structureNodeId,
                    AttributeId = Attributes.DataType
                });

                results = Session.Read(valuesToRead);
                Output("\nWriteStructure - Read of datatype succeeded");
            }
            catch (Exception e)
            {
                Output("\nWriteStructure - Read of datatype failed" + e.Message);
            }

            try
            {
                // read datatype node for writing variable
                NodeId dataTypeNodeId = (NodeId)results[0].Value;

                // create expandendNodeId for reading datatype
                ExpandedNodeId dataTypeExpandedNodeId = new ExpandedNodeId(dataTypeNodeId.IdType, dataTypeNodeId.Identifier, Session.NamespaceUris[dataTypeNodeId.NamespaceIndex], (uint)dataTypeNodeId.NamespaceIndex);

                // get datatype
                GenericStructureDataType genericDataType = DataTypeManager.NewTypeFromDataType(dataTypeExpandedNodeId, "Default Binary", true);

                // create new instance from type definition
                GenericEncodeableObject genericEncoadableObject = new GenericEncodeableObject(genericDataType);

                // Fields of other types keep the values the new instance started with.
                for (int ii = 0; ii < genericDataType.Fields.Count; ii++)
                {
                    if (genericDataType[ii].TypeDescription.TypeClass == GenericDataTypeClass.Structure)
                    {
                        GenericEncodeableObject value2 = new GenericEncodeableObject(genericDataType[ii].TypeDescription);
                    }

                    // fill instance with dummy values ;
                    if (genericEncoadableObject[ii].TypeInfo == TypeInfo.Scalars.String)
                    {
                        genericEncoadableObject[ii] = new Variant("Generic Person name");
                    }

                    else if (genericEncoadableObject[ii].TypeInfo == TypeInfo.Scalars.UInt16)
                    {
                        genericEncoadableObject[ii] = new Variant((ushort)123);
                    }

                    else if (genericEncoadableObject[ii].TypeInfo == TypeInfo.Scalars.Float)
                    {
                        genericEncoadableObject[ii] = new Variant((float)13.37);
                    }
                }

                IList<WriteValue> valuesToWrite = new List<WriteValue>();

                valuesToWrite.Add(new WriteValue
                {
                    NodeId = structureNodeId,
                    Value = new DataValue()
                    {
                        WrappedValue = (EncodeableObject)genericEncoadableObject
                    },
                    AttributeId = Attributes.Value
                });

                List<StatusCode> results2 = Session.Write(valuesToWrite);

                lock (ConsoleLock)
                {
                    Console.WriteLine("\nWriteStructure succeeded");
                    foreach (StatusCode result in results2)
                    {
                        Console.WriteLine("\nWrite result {0}", result.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                Output("\nWriteStructure failed with message {0}" + e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Reads the configured index-range variables, each limited to elements 1 to 3, and prints
        /// the results like Read.
        /// </summary>
        private Client.ClientState ReadIndexRange()
        {
            IList<ReadValueId> valuesToRead = NodesToReadWithIndexRangeFromConfiguration();

            try
            {
                List<DataValue> results = Session.Read(valuesToRead);

                Output("\nRead succeeded");

                PrintReadResults(results, valuesToRead);
            }
            catch (Exception e)
            {
                Output("\nRead failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Writes a one-element Boolean list to a fixed demo node with index range 0:1 and reports
        /// only whether the call itself succeeded.
        /// </summary>
        private Client.ClientState WriteIndexRange()
        {
            IList<WriteValue> valuesToWrite = new List<WriteValue>();

            List<bool> boolValues = new List<bool>();
            boolValues.Add(false);

            try
            {
                valuesToWrite.Add(new WriteValue()
                {
                    NodeId = new NodeId("Demo.Static.Arrays.Boolean", 2),
                    Value = new DataValue()
                    {
                        WrappedValue = new Variant(boolValues)
                    },
                    AttributeId = Attributes.Value,
                    IndexRange = "0:1"
                });

                List<StatusCode> results = Session.Write(valuesToWrite);

                Output("\nWrite succeeded");
            }
            catch (Exception e)
            {
                Output("\nWrite failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Prefers RegisteredNodes, the ids the server returned from RegisterNodes, over the
        /// configured ids; either way every node is read for its Value attribute.
        /// </summary>
        private IList<ReadValueId> NodesToReadFromConfiguration()
        {
            IList<NodeId> nodeIds;
            if (RegisteredNodes != null)
            {
                nodeIds = RegisteredNodes;
            }
            else
            {
                nodeIds = this.Settings.ReadVariableIds;
            }

            List<ReadValueId> valuesToRead = new List<ReadValueId>();

            foreach (NodeId nodeId in nodeIds)
            {
                valuesToRead.Add(new ReadValueId
                {
                    AttributeId = (uint)Attributes.Value,
                    NodeId = nodeId
                });
            }

            return valuesToRead;
        }

        /// <summary>
        /// Builds Value reads for ReadCertificatesVariableIds in list order; ReadTrustList later
        /// takes the first result as the trust-list size.
        /// </summary>
        private IList<ReadValueId> CertificateNodesToReadFromConfiguration()
        {
            IList<NodeId> nodeIds = this.Settings.ReadCertificatesVariableIds;

            List<ReadValueId> valuesToRead = new List<ReadValueId>();

            foreach (NodeId nodeId in nodeIds)
            {
                valuesToRead.Add(new ReadValueId
                {
                    AttributeId = (uint)Attributes.Value,
                    NodeId = nodeId
                });
            }

            return valuesToRead;
        }

        /// <summary>
        /// Creation of Nodelist  depending on sortedList parameter as source for Nodelist
        /// </summary>
        /// <param name="configuredVariables"></param>
        /// <returns></returns>
        private IList<ReadValueId> NodesToReadFromConfiguration(SortedList<NodeId, string> configuredVariables)
        {
            // Chooses an attribute per pair from its display name: a name containing any
            // AssetMethods.AssetNames entry reads Value, the exact name Identification gets
            // attribute id 0, and every other name reads NodeClass. FillAsset relies on this
            // split, NodeClass marking an asset node and Value a property. The display name goes
            // into UserData so FillAsset can read it back.
            List<ReadValueId> valuesToRead = new List<ReadValueId>();

            uint attribute;

            foreach (KeyValuePair<NodeId, string> nodeId in configuredVariables)
            {
                attribute = Attributes.Value;

                if (!AssetMethods.AssetNames.Any(s => nodeId.Value.Contains(s)))
                {
                    if (nodeId.Value == "Identification")
                    {
                        attribute = 0;
                    }
                    else
                    {
                        attribute = Attributes.NodeClass;
                    }
                }

                valuesToRead.Add(new ReadValueId
                {
                    AttributeId = attribute,
                    NodeId = nodeId.Key,
                    UserData = nodeId.Value
                });
            }

            return valuesToRead;
        }

        /// <summary>
        /// The same range applies to every configured node; the server decides per value whether it
        /// can apply it.
        /// </summary>
        private IList<ReadValueId> NodesToReadWithIndexRangeFromConfiguration()
        {
            List<ReadValueId> valuesToRead = new List<ReadValueId>();

            // an index range gets only applied for those values where it is supported.
            foreach (NodeId nodeId in this.Settings.ReadWithIndexRangeVariableIds)
            {
                valuesToRead.Add(new ReadValueId
                {
                    AttributeId = Attributes.Value,
                    NodeId = nodeId,
                    IndexRange = "1:3"
                });
            }
            return valuesToRead;
        }

        /// <summary>
        /// Pairs values[ii] with nodes[ii]. Extension objects are decoded through DataTypeManager
        /// and printed as a field tree, except XML-encoded ones, which are printed as their string
        /// form.
        /// </summary>
        private void PrintReadResults(IList<DataValue> values, IList<ReadValueId> nodes)
        {
            lock (ConsoleLock)
            {
                for (int ii = 0; ii < values.Count; ii++)
                {
                    Variant value = values[ii].WrappedValue;

                    if (value.DataType != BuiltInType.ExtensionObject)
                    {
                        Console.WriteLine("[{0}] {1}: {2}", ii, nodes[ii].NodeId, values[ii]);
                    }
                    else
                    {
                        ExtensionObject extObject = value.ToExtensionObject();

                        if (extObject.Encoding != ExtensionObjectEncoding.Xml)
                        {
                            GenericEncodeableObject genericValue = DataTypeManager.ParseValue(extObject);

                            string textResult = PrintValue(genericValue);

                            Console.WriteLine("\n" + textResult);
                        }
                        else
                        {
                            Console.WriteLine("\n" + extObject.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the type name followed by the indented field lines from PrintValueRec; a value
        /// whose type is not a structure gives an empty string.
        /// </summary>
        private string PrintValue(GenericEncodeableObject genericValue)
        {
            string output = "";

            GenericStructureDataType genericType = genericValue.TypeDefinition;

            if (genericType.TypeClass == GenericDataTypeClass.Structure)
            {
                output = genericType.Name.Name;
                PrintValueRec(genericValue, 1, ref output);
            }

            return output;
        }

        /// <summary>
        /// Prints each asset's identification fields and then its ChildAssets recursively. The
        /// nested calls take ConsoleLock again, which works because C# locks are re-entrant on the
        /// same thread.
        /// </summary>
        private void PrintReadResults(List<IAsset> Assets)
        {
            lock (ConsoleLock)
            {
                foreach (var Asset in Assets)
                {
                    Console.WriteLine("ProductInstanceUri " + Asset.ProductInstanceUri + " \n\r" +
                        $"NodeId {Asset.NodeId} \n\r" +
                        "ProductCode " + Asset.ProductCode + " \n\r" +
                        "DeviceClass " + Asset.DeviceClass + " \n\r" +
                        "DeviceRevision " + Asset.DeviceRevision + " \n\r" +
                        "SerialNumber " + Asset.SerialNumber + " \n\r" +
                        "SoftwareRevision " + Asset.SoftwareRevision + " \n\r" +
                        "Manufacturer " + Asset.Manufacturer + " \n\r" +
                        "ManufacturerUri " + Asset.ManufacturerUri + " \n\r" +
                        "HardwareRevision " + Asset.HardwareRevision + " \n\r" +
                        "Model " + Asset.Model + " \n\r");

                    if (Asset.ChildAssets != null)
                    {
                        PrintReadResults(Asset.ChildAssets);
                    }
                }
            }
        }

        /// <summary>
        /// Appends one line per field, indented by two spaces per depth level, so depth 1 gives two
        /// spaces. Scalar enumerations print name = value; scalar structures print their name and
        /// recurse one level deeper. One-dimensional fields print their name, then each element
        /// with its type name and index; structure elements recurse two levels deeper. Scalars of
        /// other type classes and other value ranks add nothing.
        /// </summary>
        private void PrintValueRec(GenericEncodeableObject genericValue, int depth, ref string result)
        {
            GenericStructureDataType definition = genericValue.TypeDefinition;

            string spaces = "";

            for (int ii = 0; ii < depth; ii++)
            {
                spaces += "  ";
            }

            for (int ii = 0; ii < definition.Count; ii++)
            {
                GenericStructureDataTypeField field = definition[ii];
                Variant fieldValue = genericValue[ii];

                string fieldName = field.Name;

                // same as fieldValue.TypeInfo.ValueRank
                if (field.ValueRank == ValueRanks.Scalar)
                {
                    if (field.TypeDescription.TypeClass == GenericDataTypeClass.Enumeration)
                    {
                        string value = fieldValue.ToString();
                        string textResult = "\r\n" + spaces + fieldName + " = " + value;
                        result = result + textResult;
                    }
                    else if (field.TypeDescription.TypeClass == GenericDataTypeClass.Structure)
                    {
                        string textResult2 = "\r\n" + spaces + fieldName;
                        result = result + textResult2;
                        PrintValueRec(fieldValue.GetValue<GenericEncodeableObject>(null), depth + 1, ref result);
                    }
                }
                else if (field.ValueRank == ValueRanks.OneDimension)
                {
                    string textResult2 = "\r\n" + spaces + fieldName;
                    result = result + textResult2;

                    if (field.TypeDescription.TypeClass == GenericDataTypeClass.Enumeration)
                    {
                        System.Array array = fieldValue.Value as System.Array;
                        spaces += "  ";
                        int jj = 0;

                        foreach (object value in array)
                        {
                            string textResult = "\r\n" + spaces + field.TypeDescription.Name.Name + "[" + jj++ + "]: " + value.ToString();
                            result = result + textResult;
                        }
                    }

                    else if (field.TypeDescription.TypeClass == GenericDataTypeClass.Structure)
                    {
                        ExtensionObjectCollection extensionObjects = (ExtensionObjectCollection)fieldValue.ToExtensionObjectArray();
                        spaces += "  ";
                        int jj = 0;

                        foreach (ExtensionObject extensionObject in extensionObjects)
                        {
                            string textResult = "\r\n" + spaces + field.TypeDescription.Name.Name + "[" + jj++ + "]";
                            result = result + textResult;
                            PrintValueRec((GenericEncodeableObject)extensionObject.Body, depth + 2, ref result);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only moves to the StartDiscovery menu; the actual discovery happens in FindServers or
        /// GetEndpoints.
        /// </summary>
        private Client.ClientState StartDiscovery()
        {
            return ClientState.StartDiscovery;
        }



        /// <summary>
        /// Asks the chosen discovery URL, SelectedDiscoveryUrl or else the configured one, for its
        /// endpoints through a short-lived Discovery object. Returns GetEndpointsDone only for a
        /// non-empty list; an exception sets Endpoints to null and gives Disconnected.
        /// </summary>
        private Client.ClientState GetEndpoints()
        {
            string selectedDiscoveryUrl = string.IsNullOrEmpty(this.SelectedDiscoveryUrl) ? this.Settings.Connection.DiscoveryUrl : this.SelectedDiscoveryUrl;

            try
            {
                using (Discovery discovery = new Discovery(OPCUAService._applicationInstanceBase))
                {
                    Endpoints = discovery.GetEndpoints(selectedDiscoveryUrl);

                    Output("\nGetEndpoints succeeded");
                }
            }
            catch (Exception e)
            {
                Endpoints = null;
                LogException(e, string.Format("\nGetEndpoints failed"));
            }

            return ((Endpoints != null) && (Endpoints.Count > 0)) ? ClientState.GetEndpointsDone : ClientState.Disconnected;
        }

        /// <summary>
        /// Asks the configured discovery URL for its servers and gathers every discovery URL of
        /// every returned server, in reply order, into DiscoveryUrls. The list is cleared only
        /// after the call has succeeded, so if discovery.FindServers throws, a list from an earlier
        /// call stays and still decides the returned state.
        /// </summary>
        private Client.ClientState FindServers()
        {
            try
            {
                using (Discovery discovery = new Discovery(OPCUAService._applicationInstanceBase))
                {
                    List<ApplicationDescription> servers = discovery.FindServers(this.Settings.Connection.DiscoveryUrl);

                    Output("\nFindServers succeeded");

                    CreateEmptyDiscoveryUrls();

                    foreach (ApplicationDescription server in servers)
                    {
                        foreach (string discoveryUrl in server.DiscoveryUrls)
                        {
                            DiscoveryUrls.Add(discoveryUrl);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                LogException(e, string.Format("\nFindServers failed"));
            }

            if (DiscoveryUrls == null || DiscoveryUrls.Count == 0)
            {
                return ClientState.Disconnected;
            }
            else
            {
                return ClientState.FindServersDone;
            }

        }

        /// <summary>
        /// Empties the existing list when there is one, otherwise creates it, so callers can always
        /// add to DiscoveryUrls afterwards.
        /// </summary>
        private void CreateEmptyDiscoveryUrls()
        {
            if (DiscoveryUrls == null)
            {
                DiscoveryUrls = new List<string>();
            }
            else
            {
                DiscoveryUrls.Clear();
            }
        }

        #region Private Methods for Reverse Connect

        /// <summary>
        /// Reverse discovery needs the client URL the server connects back to; without it the
        /// client stays Disconnected.
        /// </summary>
        private Client.ClientState StartReverseDiscovery()
        {
            if (string.IsNullOrEmpty(this.Settings.Connection.ClientUrlForReverseConnect))
            {
                Output("ReverseConnect not possible because ClientUrlForReverseConnect is not set.");
                return ClientState.Disconnected;
            }
            else
            {
                return ClientState.StartReverseDiscovery;
            }
        }

        /// <summary>
        /// Waits up to 10000 ms for an incoming reverse connection: the event is created once and
        /// reset on later calls, the handler is attached, and WaitOne returns early when the
        /// handler signals. It returns StartReverseDiscovery whether or not a connection came, so
        /// the menu is shown again with whatever connections now exist.
        /// </summary>
        private Client.ClientState WaitForConnectionGroups()
        {
            using (Discovery discovery = new Discovery(OPCUAService._applicationInstanceBase, this.Settings.Connection.ClientUrlForReverseConnect))
            {
                if (ResetEvent == null)
                {
                    ResetEvent = new AutoResetEvent(false);
                }
                else
                {
                    ResetEvent.Reset();
                }

                // The handler is attached to this Discovery object's application; the Discovery is
                // disposed once the wait ends.
                discovery.Application.ReverseConnectManager.IncomingConnectionOpened += ReverseConnect_IncomingConnectionOpened;

                ResetEvent.WaitOne(10000);
            }

            return ClientState.StartReverseDiscovery;
        }

        /// <summary>
        /// Signals the waiting thread once a group reports at least one connection, after detaching
        /// itself from the default application's reverse-connect manager.
        /// </summary>
        private void ReverseConnect_IncomingConnectionOpened(object sender, IncomingReverseConnectionGroupUpdateEventArgs e)
        {
            if (e.ConnectionGroup.Connections.Count > 0)
            {
                ApplicationInstanceBase.Default.ReverseConnectManager.IncomingConnectionOpened -= ReverseConnect_IncomingConnectionOpened;

                this.ResetEvent.Set();
            }
        }

        /// <summary>
        /// Same as FindServers but over the reverse-connect listener and against
        /// SelectedDiscoveryUrl, which the StartReverseDiscovery menu sets.
        /// </summary>
        private Client.ClientState ReverseFindServers()
        {
            try
            {
                using (Discovery discovery = new Discovery(OPCUAService._applicationInstanceBase, this.Settings.Connection.ClientUrlForReverseConnect))
                {
                    List<ApplicationDescription> servers = discovery.ReverseFindServers(this.SelectedDiscoveryUrl);

                    Output("\nFindServers succeeded");

                    CreateEmptyDiscoveryUrls();

                    foreach (ApplicationDescription server in servers)
                    {
                        foreach (string discoveryUrl in server.DiscoveryUrls)
                        {
                            DiscoveryUrls.Add(discoveryUrl);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                LogException(e, string.Format("\nRerverseFindServers failed"));
            }

            if (DiscoveryUrls == null || DiscoveryUrls.Count == 0)
            {
                return ClientState.Disconnected;
            }
            else
            {
                return ClientState.ReverseFindServersDone;
            }
        }

        /// <summary>
        /// Same as GetEndpoints but over reverse connect; Endpoints is null after an exception and
        /// the state becomes Disconnected.
        /// </summary>
        private Client.ClientState ReverseGetEndpoints()
        {
            string selectedDiscoveryUrl = string.IsNullOrEmpty(this.SelectedDiscoveryUrl) ? this.Settings.Connection.DiscoveryUrl : this.SelectedDiscoveryUrl;

            try
            {
                using (Discovery discovery = new Discovery(OPCUAService._applicationInstanceBase, this.Settings.Connection.ClientUrlForReverseConnect))
                {
                    Endpoints = discovery.ReverseGetEndpoints(selectedDiscoveryUrl);

                    Output("\nReverseGetEndpoints succeeded");
                }
            }
            catch (Exception e)
            {
                Endpoints = null;
                LogException(e, string.Format("\nReverseGetEndpoints failed"));
            }

            return ((Endpoints != null) && (Endpoints.Count > 0)) ? ClientState.ReverseGetEndpointsDone : ClientState.Disconnected;
        }

        /// <summary>
        /// Reverse-connects to SelectedEndpoint, which the ReverseGetEndpointsDone menu sets, then
        /// maps namespaces like the other connect methods.
        /// </summary>
        private Client.ClientState ReverseConnectToEndpoint()
        {
            try
            {
                Session.ReverseConnect(SelectedEndpoint, null);

                //
                // create a NamespaceTable object containing the configured namespace URIs to resolve namespace indices correctly
                // relative to this Session's NamespaceUris object
                //
                Output("\nSuccessfully connected to {0}", SelectedEndpoint.EndpointUrl);

                try
                {
                    this.Settings.CurrentNamespaceTable = Session.NamespaceUris;
                }
                catch (Exception e)
                {
                    Output("Mapping of nodes failed. Check the configuration. ", e.Message);
                }

                return ClientState.Connected;
            }

            catch (Exception e)
            {
                LogException(e, string.Format("\nReverseConnect to {0} failed", SelectedEndpoint.EndpointUrl));
            }

            return ClientState.Disconnected;
        }

        #endregion

        private Client.ClientState FileLoad()
        {
            return ClientState.Connected;
        }

        /// <summary>
        /// Reads raw history for each HistoryVariableIds node from a fixed start time to now, at
        /// most 10 values per node, with source timestamps and a 10000 ms operation timeout. Nodes
        /// with more values return continuation points, which the print step collects; any
        /// collected point moves to HistoryReadDone so the next key can read on or release.
        /// </summary>
        private Client.ClientState HistoryReadData()
        {
            // Reset before the read so only points from this read are kept; after an exception it
            // stays empty and the state returns to Connected.
            m_historyReadValueIdsWithContinuationPoint = new HistoryReadValueIdCollection();

            HistoryReadValueIdCollection nodesToRead = new HistoryReadValueIdCollection();

            foreach (NodeId nodeId in this.Settings.HistoryVariableIds)
            {
                nodesToRead.Add(new HistoryReadValueId()
                {
                    NodeId = nodeId
                });
            }

            ReadRawModifiedDetails details = new ReadRawModifiedDetails()
            {
                StartTime = new DateTime(2017, 1, 1, 0, 0, 0, 0, DateTimeKind.Local),
                EndTime = DateTime.UtcNow,
                NumValuesPerNode = 10,
                IsReadModified = false,
                ReturnBounds = false
            };

            try
            {
                List<HistoryDataReadResult> results = Session.HistoryReadRaw(
                    nodesToRead,
                    details,
                    TimestampsToReturn.Source,
                    new RequestSettings()
                    {
                        OperationTimeout = 10000
                    });

                PrintHistoryReadResultsAndCheckContinuationPoint(nodesToRead, results);
            }
            catch (Exception e)
            {
                Output("\nHistry read failed: " + e.Message);
            }

            if (m_historyReadValueIdsWithContinuationPoint.Count == 0)
            {
                return ClientState.Connected;
            }
            else
            {
                return ClientState.HistoryReadDone;
            }
        }

        /// <summary>
        /// Prints results by index, pairing results[ii] with nodesToRead[ii]. A bad status skips
        /// the node, and a continuation point is stored only when DataValues is non-null.
        /// </summary>
        private void PrintHistoryReadResultsAndCheckContinuationPoint(HistoryReadValueIdCollection nodesToRead, List<HistoryDataReadResult> results)
        {
            lock (ConsoleLock)
            {
                for (int ii = 0; ii < nodesToRead.Count; ii++)
                {
                    Console.WriteLine("\nNode {0}", nodesToRead[ii].NodeId);

                    HistoryDataReadResult result = results[ii];
                    if (StatusCode.IsBad(result.StatusCode))
                    {
                        Console.WriteLine("History read failed with " + result.StatusCode.ToString());
                        continue;
                    }
                    if (result.DataValues != null)
                    {
                        foreach (DataValue data in result.DataValues)
                        {
                            Console.WriteLine("  {0}: {1}", data.SourceTimestamp, data.ToString());
                        }
                        if (result.ContinuationPoint != null)
                        {
                            m_historyReadValueIdsWithContinuationPoint.Add(new HistoryReadValueId()
                            {
                                NodeId = nodesToRead[ii].NodeId,
                                ContinuationPoint = result.ContinuationPoint
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the pending points and reads on with them; the print step collects any new points
        /// into the fresh collection. An empty ReadRawModifiedDetails is passed, and each node's
        /// own continuation point is what carries the position.
        /// </summary>
        private Client.ClientState HistoryReadRawNext()
        {
            HistoryReadValueIdCollection nodesToRead = m_historyReadValueIdsWithContinuationPoint;
            m_historyReadValueIdsWithContinuationPoint = new HistoryReadValueIdCollection();

            try
            {
                List<HistoryDataReadResult> results = Session.HistoryReadRaw(nodesToRead, new ReadRawModifiedDetails());

                PrintHistoryReadResultsAndCheckContinuationPoint(nodesToRead, results);
            }
            catch (Exception e)
            {
                Output("\nHistory read failed: " + e.Message);
            }

            if (m_historyReadValueIdsWithContinuationPoint.Count == 0)
            {
                return ClientState.Connected;
            }
            else
            {
                return ClientState.HistoryReadDone;
            }
        }

        /// <summary>
        /// Releases the pending points on the server and sets the field to null; HistoryReadData
        /// creates a new collection before it is used again.
        /// </summary>
        private Client.ClientState ReleaseHistoryContinuationPoint()
        {
            HistoryReadValueIdCollection nodesToRelease = m_historyReadValueIdsWithContinuationPoint;
            m_historyReadValueIdsWithContinuationPoint = null;

            try
            {
                Session.ReleaseHistoryContinuationPoints(nodesToRelease);
            }
            catch (Exception e)
            {
                Output("\nReleaseContinuationPoints failed: " + e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// For each HistoryVariableIds node, sends one update with the value 0.0 stamped with the
        /// current UTC time as both source and server timestamp. Results are printed by index, so
        /// results[ii] belongs to nodeIds[ii].
        /// </summary>
        private Client.ClientState HistoryUpdateData()
        {
            List<UpdateDataDetails> operationsToPerform = new List<UpdateDataDetails>();

            IList<NodeId> nodeIds = this.Settings.HistoryVariableIds;

            foreach (NodeId nodeId in nodeIds)
            {
                operationsToPerform.Add(new UpdateDataDetails()
                {
                    NodeId = nodeId,
                    PerformInsertReplace = PerformUpdateType.Update,
                    UpdateValues = new DataValueCollection()
                    {
                        new DataValue()
                        {
                            SourceTimestamp = DateTime.UtcNow,
                            ServerTimestamp = DateTime.UtcNow,
                            WrappedValue = new Variant((Double)0)
                        }
                    }
                });
            }

            try
            {
                List<HistoryDataUpdateResult> results = Session.HistoryUpdateData(operationsToPerform);

                lock (ConsoleLock)
                {
                    Console.WriteLine("\nHistoryUpdate succeeded");
                    for (int ii = 0; ii < results.Count; ii++)
                    {
                        Console.WriteLine("  {0}: {1}", nodeIds[ii], results[ii].StatusCode);
                    }
                }
            }
            catch (Exception e)
            {
                Output("\nHistoryUpdate failed: {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Reads up to 10 historical events per HistoryObjectIds node from a fixed start time to
        /// now, selecting Severity, Time and Message in that order. Returns HistoryReadEventsDone
        /// when any node left a continuation point, otherwise Connected, also after an exception.
        /// </summary>
        private Client.ClientState HistoryReadEvents()
        {
            try
            {
                ReadEventDetails readEventDetails = new ReadEventDetails()
                {
                    StartTime = new DateTime(2017, 1, 1, 0, 0, 0, 0, DateTimeKind.Local),
                    EndTime = DateTime.UtcNow,
                    NumValuesPerNode = 10,
                    Filter = new EventFilter()
                    {
                        SelectClauses = new SimpleAttributeOperandCollection()
                    }
                };

                // Clause order follows EventFieldsForHistoryRead, which the print step uses again
                // to label EventFields by index.
                foreach (QualifiedName qualifiedName in EventFieldsForHistoryRead())
                {
                    readEventDetails.Filter.SelectClauses.Add(new SimpleAttributeOperand()
                    {
                        AttributeId = Attributes.Value,
                        BrowsePath = new QualifiedNameCollection()
                        {
                            qualifiedName
                        }
                    });
                }

                IList<HistoryReadValueId> nodesToRead = HistoryReadValueIdsFromConfiguration();

                List<HistoryEventReadResult> results = Session.HistoryReadEvent(nodesToRead, readEventDetails);

                Output("\nHistory Read Events succeeded.");

                PrintHistoryReadEventsResultsAndCheckContinuationPoints(nodesToRead, results);

                return (m_historyReadEventValueIdsWithContinuationPoint.Count == 0) ? ClientState.Connected : ClientState.HistoryReadEventsDone;
            }
            catch (Exception e)
            {
                Output("\nHistory Read Events failed: {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Continues from the stored points; the print step replaces the list, and after an
        /// exception it stays empty so the state returns to Connected.
        /// </summary>
        private Client.ClientState HistoryReadEventsNext()
        {
            IList<HistoryReadValueId> nodesToRead = m_historyReadEventValueIdsWithContinuationPoint;
            m_historyReadEventValueIdsWithContinuationPoint = new List<HistoryReadValueId>();

            try
            {
                List<HistoryEventReadResult> results = Session.HistoryReadEvent(nodesToRead, new ReadEventDetails());

                Output("\nHistory Read Events succeeded.");

                PrintHistoryReadEventsResultsAndCheckContinuationPoints(nodesToRead, results);
            }
            catch (Exception e)
            {
                Output("\nHistory Read Event failed: " + e.Message);
            }

            return (m_historyReadEventValueIdsWithContinuationPoint.Count == 0) ? ClientState.Connected : ClientState.HistoryReadEventsDone;
        }

        /// <summary>
        /// Releases the pending event points on the server and sets the field to null;
        /// HistoryReadEvents or the print step creates a new list before it is used again.
        /// </summary>
        private Client.ClientState ReleaseHistoryEventsContinuationPoint()
        {
            IList<HistoryReadValueId> nodesToRelease = m_historyReadEventValueIdsWithContinuationPoint;
            m_historyReadEventValueIdsWithContinuationPoint = null;

            try
            {
                Session.ReleaseHistoryContinuationPoints(nodesToRelease);

                Output("\nReleaseContinuationPoint succeeded.");
            }
            catch (Exception e)
            {
                Output("\nReleaseContinuationPoints failed: " + e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Resets the continuation list, then prints each node's events with field names matched by
        /// index to the select clauses, and stores a continuation point for every node that
        /// returned one.
        /// </summary>
        private void PrintHistoryReadEventsResultsAndCheckContinuationPoints(IList<HistoryReadValueId> nodesToRead, List<HistoryEventReadResult> results)
        {
            lock (ConsoleLock)
            {
                m_historyReadEventValueIdsWithContinuationPoint = new List<HistoryReadValueId>();
                List<QualifiedName> eventFieldList = EventFieldsForHistoryRead();

                for (int ii = 0; ii < nodesToRead.Count; ii++)
                {
                    Console.WriteLine(nodesToRead[ii].NodeId);

                    int eventCount = 0;
                    foreach (HistoryEventFieldList eventFieldSelection in results[ii].Events)
                    {
                        Console.WriteLine("  Event {0}", eventCount++);
                        for (int jj = 0; jj < eventFieldList.Count; jj++)
                        {
                            Console.WriteLine("    {0}: {1}", eventFieldList[jj], eventFieldSelection.EventFields[jj]);
                        }
                    }

                    if (results[ii].ContinuationPoint != null)
                    {
                        m_historyReadEventValueIdsWithContinuationPoint.Add(new HistoryReadValueId()
                        {
                            NodeId = nodesToRead[ii].NodeId,
                            ContinuationPoint = results[ii].ContinuationPoint
                        });
                    }
                }
            }
        }

        private List<HistoryReadValueId> HistoryReadValueIdsFromConfiguration()
        {
            List<HistoryReadValueId> valuesToRead = new List<HistoryReadValueId>();

            foreach (NodeId nodeId in this.Settings.HistoryObjectIds)
            {
                valuesToRead.Add(new HistoryReadValueId()
                {
                    NodeId = nodeId
                });
            }

            return valuesToRead;
        }

        /// <summary>
        /// Same names in the same order as the select clauses built in HistoryReadEvents; a new
        /// list is returned on each call.
        /// </summary>
        private List<QualifiedName> EventFieldsForHistoryRead()
        {
            return new List<QualifiedName>()
            {
                new QualifiedName("Severity"),
                new QualifiedName("Time"),
                new QualifiedName("Message")
            };
        }

        /// <summary>
        /// Options of the StartDiscovery branch of NextAction.
        /// </summary>
        private void PrintDiscoveryMenu()
        {
            lock (ConsoleLock)
            {
                Console.WriteLine("\n");
                Console.WriteLine("-------------------------------------------------------");
                Console.WriteLine(" - Press ESC to return to previous menu               -");
                Console.WriteLine("-------------------------------------------------------");
                Console.WriteLine(" - Press 0 to get servers                             -");
                Console.WriteLine(" - Press 1 to get endpoints                           -");
            }
        }

        /// <summary>
        /// The numbers shown are indices into DiscoveryUrls, the values the FindServersDone branch
        /// checks.
        /// </summary>
        private void PrintServersMenu()
        {
            lock (ConsoleLock)
            {
                Console.WriteLine("\n");
                Console.WriteLine("-------------------------------------------------------");
                Console.WriteLine(" - Press ESC to return to connect menu                -");
                for (int ii = 0; ii < DiscoveryUrls.Count; ii++)
                {
                    Console.WriteLine(" - Press {0} to get endpoints from: {1}", ii, DiscoveryUrls[ii]);
                }
            }
        }

        /// <summary>
        /// For each endpoint, checks whether the local security provider can create a crypto
        /// provider for its security policy and marks the endpoint when it cannot. Labels run 0 to
        /// 9 and then from a, for example index 12 shows as c, matching IndexFromKey.
        /// </summary>
        private void PrintAfterDiscoveryMenu()
        {
            lock (ConsoleLock)
            {
                Console.WriteLine("\n");
                Console.WriteLine("-------------------------------------------------------");
                Console.WriteLine(" - Press ESC to return to connect menu                -");
                Console.WriteLine("-------------------------------------------------------");

                for (int ii = 0; ii < Endpoints.Count; ii++)
                {
                    string supportedByCryptoProvider;
                    try
                    {
                        OPCUAService._applicationInstanceBase.SecurityProvider.CreateCryptoProvider(
                            new CryptoProviderSettings()
                            {
                                SecurityProfileUri = Endpoints[ii].SecurityPolicyUri
                            });

                        supportedByCryptoProvider = "";
                    }
                    catch (Exception)
                    {
                        supportedByCryptoProvider = " [Not supported by CryptoProvider]";
                    }

                    if (ii < 10)
                    {
                        Console.WriteLine(" - Press {0} to connect to: {1} {2}{3}", ii, Endpoints[ii].ToString(), Endpoints[ii].SecurityMode.ToString(), supportedByCryptoProvider);
                    }
                    else
                    {
                        Console.WriteLine(" - Press {0} to connect to: {1} {2}{3}", (char)('a' + ii - 10), Endpoints[ii].ToString(), Endpoints[ii].SecurityMode.ToString(), supportedByCryptoProvider);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes DiscoveryUrls from the current reverse connections before listing them, so the
        /// key chosen next indexes this new list.
        /// </summary>
        private void PrintReverseDiscoveryMenu()
        {
            lock (ConsoleLock)
            {
                Console.WriteLine("\n");
                Console.WriteLine("-------------------------------------------------------");
                Console.WriteLine(" - Press ESC to return to previous menu               -");
                Console.WriteLine("-------------------------------------------------------");

                DiscoveryUrls = ReverseDiscoveryUrls;

                for (int ii = 0; ii < DiscoveryUrls.Count; ii++)
                {
                    Console.WriteLine(" - Press {0} to reverse find servers at {1}", ii, DiscoveryUrls[ii]);
                }

                if (DiscoveryUrls.Count == 0)
                {
                    Console.WriteLine(" - Press w to wait for reverse hellos ");
                }
            }
        }

        /// <summary>
        /// Key labels match the Connected branch of NextAction.
        /// </summary>
        private void PrintConnectedMenu()
        {
            lock (ConsoleLock)
            {
                Console.WriteLine("\n");
                Console.WriteLine("-------------------------------------------------------");
                Console.WriteLine(" - Press 0 to disconnect                              -");
                Console.WriteLine("-------------------------------------------------------");
                Console.WriteLine(" - Press 1 to read synchronously                      -");
                Console.WriteLine(" - Press 2 to read asynchronously                     -");
                Console.WriteLine(" - Press 3 to write values synchronously              -");
                Console.WriteLine(" - Press 4 to write values asynchronously             -");
                Console.WriteLine(" - Press 5 to browse server                           -");
                Console.WriteLine(" - Press 6 to browse server asynchronously            -");
                Console.WriteLine(" - Press 7 to register nodes                          -");
                Console.WriteLine(" - Press 8 to unregister nodes                        -");
                Console.WriteLine(" - Press 9 to create a subscription                   -");
                Console.WriteLine(" - Press a to modify a subscription                   -");
                Console.WriteLine(" - Press b to transfer subscription                   -");
                Console.WriteLine(" - Press c to delete subscription                     -");
                Console.WriteLine(" - Press d to add monitored items                     -");
                Console.WriteLine(" - Press e to add monitored items with settings       -");
                Console.WriteLine(" - Press f to delete monitored items                  -");
                Console.WriteLine(" - Press g to create event monitored items            -");
                Console.WriteLine(" - Press h to read with index range                   -");
                Console.WriteLine(" - Press i to call a method                           -");
                Console.WriteLine(" - Press j to translate browse path to nodeId         -");
                Console.WriteLine(" - Press k to history read data                       -");
                Console.WriteLine(" - Press l to history update data                     -");
                Console.WriteLine(" - Press m to history read events                     -");
                Console.WriteLine(" - Press n to change the user                         -");
                Console.WriteLine(" - Press o to write a genereric structure             -");
                Console.WriteLine(" - Press p to subscribe for alarms                    -");
                Console.WriteLine(" - Press q to acknowledge alarms                      -");
            }
        }

        /// <summary>
        /// Shown by OnBrowseComplete when an asynchronous browse left a continuation point.
        /// </summary>
        private void PrintBrowseDoneMenu()
        {
            lock (ConsoleLock)
            {
                Console.WriteLine("\n");
                Console.WriteLine("-------------------------------------------------------");
                Console.WriteLine("-  Browse returned a continuation point               -");
                Console.WriteLine(" - Press 0 to browse next chunk                       -");
                Console.WriteLine(" - Press 1 to release the continuation point          -");
            }
        }

        /// <summary>
        /// Options of the HistoryReadDone branch of NextAction.
        /// </summary>
        private void PrintHistoryReadDoneMenu()
        {
            lock (ConsoleLock)
            {
                Console.WriteLine("\n");
                Console.WriteLine("-------------------------------------------------------");
                Console.WriteLine("-  HistoryRead returned a continuation point          -");
                Console.WriteLine(" - Press 0 to read next chunk                         -");
                Console.WriteLine(" - Press 1 to release the continuation point          -");
            }
        }

        /// <summary>
        /// Options of the HistoryReadEventsDone branch of NextAction.
        /// </summary>
        private void PrintHistoryReadEventsDoneMenu()
        {
            lock (ConsoleLock)
            {
                Console.WriteLine("\n");
                Console.WriteLine("-------------------------------------------------------");
                Console.WriteLine("-  HistoryReadEvents returned a continuation point    -");
                Console.WriteLine(" - Press 0 to read next chunk                         -");
                Console.WriteLine(" - Press 1 to release the continuation point          -");
            }
        }

        /// <summary>
        /// Also rebuilds and prints the alarm list, which marks the menu as up to date.
        /// </summary>
        private void PrintAcknowledgeAlarmsMenu()
        {
            lock (ConsoleLock)
            {
                Console.WriteLine("\n");
                Console.WriteLine("-------------------------------------------------------");
                Console.WriteLine(" - Press ESC to return to connect menu                -");
                Console.WriteLine("-------------------------------------------------------");
                Console.WriteLine(" - Press a to acknowledge all alarms                  -");
                Console.WriteLine(" - Press number to acknowledge single alarm           -");

                PrintAlarmList();
            }
        }

        /// <summary>
        /// Options of the Disconnected branch of NextAction.
        /// </summary>
        private void PrintPreConnectMenu()
        {
            lock (ConsoleLock)
            {
                Console.WriteLine("\n");
                Console.WriteLine("----------------------------------------------------------");
                Console.WriteLine(" - Press x to close client                               -");
                Console.WriteLine("----------------------------------------------------------");
                Console.WriteLine(" - Press a to set user to Anonymous                      -");
                Console.WriteLine(" - Press b to set username and password                  -");
                Console.WriteLine(" - Press 0 to simple connect without security            -");
                Console.WriteLine(" - Press 1 to simple connect with security               -");
                Console.WriteLine(" - Press 2 to start discovery                            -");
                Console.WriteLine(" - Press 3 to to simple reverse connect without security -");
                Console.WriteLine(" - Press 4 to start reverse discovery                    -");
            }
        }

        /// <summary>
        /// Calls the configured Method on its object with its configured input arguments and prints
        /// the call status and each output value by index; stays Connected either way.
        /// </summary>
        private Client.ClientState CallMethod()
        {
            try
            {
                List<StatusCode> inputArgumentResults;
                List<Variant> result;

                MethodDescription method = this.Settings.Method;

                StatusCode callResult = Session.Call(
                    method.ObjectId,
                    method.MethodId,
                    method.InputArguments,
                    out inputArgumentResults,
                    out result);

                lock (ConsoleLock)
                {
                    Console.WriteLine("\nCallMethod succeeded: " + callResult.ToString());
                    for (int ii = 0; ii < result.Count; ii++)
                    {
                        Console.WriteLine("[{0}] {1}", ii, result[ii].Value);
                    }
                }
            }
            catch (Exception e)
            {
                Output("\nCallMethod failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        private string CallGetUrnLanrovelBaseModelNamespaceIndex(string urnLanrovelBaseModelName)
        {
            try
            {
                List<StatusCode> inputArgumentResults;
                List<Variant> result;

                MethodDescription method = this.Settings.MethodGetUrnLanrovelBaseModelNamespaceIndex;

                StatusCode callResult = Session.Call(
                    method.ObjectId,
                    method.MethodId,
                    method.InputArguments,
                    out inputArgumentResults,
                    out result);

                lock (ConsoleLock)
                {
                    Console.WriteLine("\n GetUrnLanrovelBaseModelNamespaceIndex succeeded: " + callResult.ToString());
                    for (int ii = 0; ii < result.Count; ii++)
                    {
                        Console.WriteLine("[{0}] {1}", ii, result[ii].Value);
                    }
                }
            }
            catch (Exception e)
            {
                Output("\nHasUserAccessRights failed with message {0}", e.Message);
            }

            return "10";
        }

        /// <summary>
        /// Calls the configured method with its configured arguments and prints its status and
        /// outputs; stays Connected either way.
        /// </summary>
        private Client.ClientState CallMethodDeleteAllPairNodes()
        {
            try
            {
                List<StatusCode> inputArgumentResults;
                List<Variant> result;

                MethodDescription method = this.Settings.MethodDeleteAllPairNodes;

                StatusCode callResult = Session.Call(
                    method.ObjectId,
                    method.MethodId,
                    method.InputArguments,
                    out inputArgumentResults,
                    out result);

                lock (ConsoleLock)
                {
                    Console.WriteLine("\nCallMethodDeleteAllPairNodes succeeded: " + callResult.ToString());
                    for (int ii = 0; ii < result.Count; ii++)
                    {
                        Console.WriteLine("[{0}] {1}", ii, result[ii].Value);
                    }
                }
            }
            catch (Exception e)
            {
                Output("\nCallMethodDeleteAllPairNodes failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Calls the configured method with its configured arguments and prints its status and
        /// outputs; stays Connected either way.
        /// </summary>
        private Client.ClientState CallMethodConnect()
        {
            try
            {
                List<StatusCode> inputArgumentResults;
                List<Variant> result;

                MethodDescription method = this.Settings.MethodConnect;

                StatusCode callResult = Session.Call(
                    method.ObjectId,
                    method.MethodId,
                    method.InputArguments,
                    out inputArgumentResults,
                    out result);

                lock (ConsoleLock)
                {
                    Console.WriteLine("\nCallMethodConnect succeeded: " + callResult.ToString());
                    for (int ii = 0; ii < result.Count; ii++)
                    {
                        Console.WriteLine("[{0}] {1}", ii, result[ii].Value);
                    }
                }
            }
            catch (Exception e)
            {
                Output("\nCallMethodConnect failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Calls the configured method with its configured arguments and prints its status and
        /// outputs; stays Connected either way.
        /// </summary>
        private Client.ClientState CallMethodDisconnect()
        {
            try
            {
                List<StatusCode> inputArgumentResults;
                List<Variant> result;

                MethodDescription method = this.Settings.MethodDisconnect;

                StatusCode callResult = Session.Call(
                    method.ObjectId,
                    method.MethodId,
                    method.InputArguments,
                    out inputArgumentResults,
                    out result);

                lock (ConsoleLock)
                {
                    Console.WriteLine("\nCallMethodDisconnect succeeded: " + callResult.ToString());
                    for (int ii = 0; ii < result.Count; ii++)
                    {
                        Console.WriteLine("[{0}] {1}", ii, result[ii].Value);
                    }
                }
            }
            catch (Exception e)
            {
                Output("\nCallMethodDisconnect failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Calls the configured method with its configured arguments and prints its status and
        /// outputs; stays Connected either way.
        /// </summary>
        private Client.ClientState CallMethodAddPariNode()
        {
            try
            {
                List<StatusCode> inputArgumentResults;
                List<Variant> result;

                MethodDescription method = this.Settings.MethodAddPariNode;

                StatusCode callResult = Session.Call(
                    method.ObjectId,
                    method.MethodId,
                    method.InputArguments,
                    out inputArgumentResults,
                    out result);

                lock (ConsoleLock)
                {
                    Console.WriteLine("\nCallMethodAddPariNode succeeded: " + callResult.ToString());
                    for (int ii = 0; ii < result.Count; ii++)
                    {
                        Console.WriteLine("[{0}] {1}", ii, result[ii].Value);
                    }
                }
            }
            catch (Exception e)
            {
                Output("\nCallMethodAddPariNode failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Reads up to length bytes from the open trust list identified by handle and returns the
        /// first output as bytes, or ByteString.Null when there is no output or the call throws.
        /// The inputs are written into the MethodDescription from Settings before each call,
        /// replacing the previous call's arguments. ReadTrustList keeps length at or below 16384,
        /// so the conversion to Int32 stays in range.
        /// </summary>
        private byte[] CallMethodReadTrustList(uint handle, ulong length)
        {
            try
            {
                List<StatusCode> inputArgumentResults;
                List<Variant> result;

                MethodDescription method = this.Settings.MethodReadTrustList;

                method.InputArguments = new List<Variant>() { new Variant(handle).ToUInt32(), new Variant(length).ToInt32() };

                StatusCode callResult = Session.Call(
                    method.ObjectId,
                    method.MethodId,
                    method.InputArguments,
                    out inputArgumentResults,
                    out result);

                if (result?.Count > 0)
                {
                    return result[0].ToByteString();
                }
                else
                {
                    return (byte[])ByteString.Null;
                }
            }
            catch (Exception e)
            {
                Output("\nCallMethodAddPariNode failed with message {0}", e.Message);
            }

            return (byte[])ByteString.Null;
        }

        /// <summary>
        /// Opens the trust list with the given mode byte and returns the handle from the first
        /// output; 0 when there is no output or the call throws.
        /// </summary>
        private uint CallMethodOpenTrustList(byte mode)
        {
            try
            {
                List<StatusCode> inputArgumentResults;
                List<Variant> result;

                MethodDescription method = this.Settings.MethodOpenTrustList;

                method.InputArguments = new List<Variant>() { new Variant(mode) };

                StatusCode callResult = Session.Call(
                    method.ObjectId,
                    method.MethodId,
                    method.InputArguments,
                    out inputArgumentResults,
                    out result);

                if (result?.Count > 0)
                {
                    return result[0].ToUInt32();
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception e)
            {
                Output("\nCallMethodOpenTrustList failed with message {0}", e.Message);
            }

            return 0;
        }

        /// <summary>
        /// Closes the trust list handle and returns the call's status; a default StatusCode when
        /// the call throws.
        /// </summary>
        private StatusCode CallMethodCloseTrustList(uint handle)
        {
            StatusCode result = new StatusCode();

            try
            {
                List<StatusCode> inputArgumentResults;
                List<Variant> call_result;

                MethodDescription method = this.Settings.MethodCloseTrustList;

                method.InputArguments = new List<Variant>() { new Variant(handle) };

                result = Session.Call(
                    method.ObjectId,
                    method.MethodId,
                    method.InputArguments,
                    out inputArgumentResults,
                    out call_result);

                return result;

            }
            catch (Exception e)
            {
                Output("\nCallMethodCloseTrustList failed with message {0}", e.Message);
            }

            return result;
        }

        /// <summary>
        /// Returns the first output as a ulong size for the given handle; 0 when there is no output
        /// or the call throws.
        /// </summary>
        private ulong CallMethodReadTrustListSize(uint handle)
        {
            try
            {
                List<StatusCode> inputArgumentResults;
                List<Variant> result;

                MethodDescription method = this.Settings.MethodReadTrustListSize;

                method.InputArguments = new List<Variant>() { new Variant(handle) };

                StatusCode callResult = Session.Call(
                    method.ObjectId,
                    method.MethodId,
                    method.InputArguments,
                    out inputArgumentResults,
                    out result);

                if (result?.Count > 0)
                {
                    return result[0].ToUInt64();
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception e)
            {
                Output("\nCallMethodReadTrustListSize failed with message {0}", e.Message);
            }

            return 0;
        }

        /// <summary>
        /// Returns the method's output list; a list of two zero variants when it has no outputs,
        /// and null when the call throws.
        /// </summary>
        private List<Variant> CallMethodReadRejectedList()
        {
            try
            {
                List<StatusCode> inputArgumentResults;
                List<Variant> result;

                MethodDescription method = this.Settings.MethodReadRejectedList;

                StatusCode callResult = Session.Call(
                    method.ObjectId,
                    method.MethodId,

                    method.InputArguments,
                    out inputArgumentResults,
                    out result);

                if (result?.Count > 0)
                {
                    return result;
                }
                else
                {
                    return new List<Variant> { 0, 0 };
                }
            }
            catch (Exception e)
            {
                Output("\nCallMethodReadRejectedList failed with message {0}", e.Message);
            }

            return null;
        }

        /// <summary>
        /// Calls the configured method and prints its status and outputs; stays Connected either
        /// way.
        /// </summary>
        private Client.ClientState CallMethodReadMaxTrustListSize()
        {
            try
            {
                List<StatusCode> inputArgumentResults;
                List<Variant> result;

                MethodDescription method = this.Settings.MethodReadMaxTrustListSize;

                StatusCode callResult = Session.Call(
                    method.ObjectId,
                    method.MethodId,
                    method.InputArguments,
                    out inputArgumentResults,
                    out result);

                lock (ConsoleLock)
                {
                    Console.WriteLine("\nCallMethodReadMaxTrustListSize succeeded: " + callResult.ToString());
                    for (int ii = 0; ii < result.Count; ii++)
                    {
                        Console.WriteLine("[{0}] {1}", ii, result[ii].Value);
                    }
                }
            }
            catch (Exception e)
            {
                Output("\nCallMethodReadMaxTrustListSize failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Calls the delete method with the thumbprint and the trusted-list flag and returns its
        /// status; a default StatusCode when the call throws.
        /// </summary>
        private StatusCode CallMethodDeleteCertificate(string thumbprint, bool isTrustedCertificate)
        {
            StatusCode result = new StatusCode();

            result.IsUncertain();

            try
            {
                List<StatusCode> inputArgumentResults;
                List<Variant> call_result;

                MethodDescription method = this.Settings.MethodDeleteCertificate;

                method.InputArguments = new List<Variant>() { new Variant(thumbprint), new Variant(isTrustedCertificate) };

                result = Session.Call(
                    method.ObjectId,
                    method.MethodId,
                    method.InputArguments,
                    out inputArgumentResults,
                    out call_result);

                return result;
            }
            catch (Exception e)
            {
                Output("\n CallMethodDeleteCertificate failed with message {0}", e.Message);
            }

            return result;
        }

        /// <summary>
        /// Calls the add method with the certificate bytes and the trusted-list flag and returns
        /// its status; a default StatusCode when the call throws.
        /// </summary>
        private StatusCode CallMethodAddCertificate(ByteString certificate, bool isTrustedCertificate)
        {
            StatusCode result = new StatusCode();

            result.IsUncertain();

            try
            {
                List<StatusCode> inputArgumentResults;
                List<Variant> call_result;

                MethodDescription method = this.Settings.MethodAddCertificate;

                method.InputArguments = new List<Variant>() { new Variant(certificate), new Variant(isTrustedCertificate) };

                result = Session.Call(
                    method.ObjectId,
                    method.MethodId,
                    method.InputArguments,
                    out inputArgumentResults,
                    out call_result);

                return result;
            }
            catch (Exception e)
            {
                Output("\n CallMethodAddCertificate failed with message {0}", e.Message);
            }

            return result;
        }

        /// <summary>
        /// Registers ReadVariableIds and keeps the returned ids, which later reads use instead of
        /// the configured ones; on failure the field is cleared so reads fall back to the
        /// configuration.
        /// </summary>
        private Client.ClientState RegisterNodes()
        {
            IList<NodeId> nodesToRegister = this.Settings.ReadVariableIds;

            try
            {
                RegisteredNodes = Session.RegisterNodes(nodesToRegister, null);

                Output("\nRegisterNodes succeeded");
            }
            catch (Exception e)
            {
                RegisteredNodes = null;
                Output("\nRegisterNodes failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Starts the same registration with BeginRegisterNodes; OnRegisterNodesComplete stores the
        /// ids.
        /// </summary>
        private Client.ClientState RegisterNodesAsync()
        {
            IList<NodeId> nodesToRegister = this.Settings.ReadVariableIds;

            try
            {
                Session.BeginRegisterNodes(nodesToRegister, null, OnRegisterNodesComplete, null);

                Output("\nBeginRegisterNodes succeeded");
            }
            catch (Exception e)
            {
                Output("\nBeginRegisterNodes failed with message {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Stores the registered ids, or clears them when EndRegisterNodes throws, so reads fall
        /// back to the configured ids.
        /// </summary>
        private void OnRegisterNodesComplete(IAsyncResult result)
        {
            try
            {
                RegisteredNodes = Session.EndRegisterNodes(result);

                Output("\nEndRegisterNodes succeeded");
            }
            catch (Exception e)
            {
                RegisteredNodes = null;
                Output("\nEndRegisterNodes failed with message {0}", e.Message);
            }
        }

        /// <summary>
        /// Unregisters only when ids are held. The field is cleared only after the server call
        /// succeeds, so after a failed unregister the ids are kept and still used for reads.
        /// </summary>
        private Client.ClientState UnregisterNodes()
        {
            var nodesToUnregister = RegisteredNodes;

            if (nodesToUnregister != null)
            {
                try
                {
                    Session.UnregisterNodes(nodesToUnregister, null);

                    RegisteredNodes = null;

                    Output("\nUnregisterNodes succeeded");
                }
                catch (Exception e)
                {
                    Output("\nUnregisterNodes failed with message {0}", e.Message);
                }
            }
            else
            {
                Output("\nAborted by client. Nodes have not been registered.");
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Creates the single subscription once: publishing enabled, publishing interval 100,
        /// lifetime from ClientSettings, and handlers for data changes, events and every
        /// notification message attached before Create. The alarm dictionary AddAlarm needs is
        /// created at the same time. A second call only reports that the subscription exists.
        /// </summary>
        private Client.ClientState CreateSubscription()
        {
            if (m_subscription == null)
            {
                try
                {

                    m_subscription = new Subscription(Session);

                    m_subscription.PublishingEnabled = true;

                    m_subscription.PublishingInterval = 100;

                    m_subscription.Lifetime = this.Settings.ClientSettings.SubscriptionLifetime;

                    m_subscription.DataChanged += OnDataChanged;

                    m_subscription.NewEvents += OnEvent;

                    m_subscription.NotificationMessageReceived += OnNotificationMessageReceived;

                    m_subscription.Create();

                    m_alarms = new Dictionary<NodeId, EventFieldList>();

                    Output("\nCreate subscrition succeeded");
                }
                catch (Exception e)
                {
                    Output("\nCreate subscrition failed with message " + e.Message);
                }
            }
            else
            {
                Output("\nAborted by client. Subscription already created.");
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Prints each change with a good status, labelled by the item's UserData when it is set,
        /// as for the deadband and queue-size items, or else by NodeId; changes with other status
        /// codes are skipped.
        /// </summary>
        private void OnDataChanged(Subscription subscription, DataChangedEventArgs e)
        {
            lock (ConsoleLock)
            {
                for (int ii = 0; ii < e.DataChanges.Count; ii++)
                {
                    if (e.DataChanges[ii].Value.StatusCode.IsGood())
                    {
                        if (e.DataChanges[ii].MonitoredItem.UserData != null)
                        {
                            Console.Write(e.DataChanges[ii].MonitoredItem.UserData);
                        }
                        else
                        {
                            Console.Write(e.DataChanges[ii].MonitoredItem.NodeId);
                        }
                        Console.WriteLine(": " + e.DataChanges[ii].Value.WrappedValue.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Joins a browse path with '/', for example AckedState and Id give AckedState/Id; an empty
        /// path gives an empty string.
        /// </summary>
        private string EventFieldName(QualifiedNameCollection qualifiedNames)
        {
            string eventFieldName = "";

            for (int ii = 0; ii < qualifiedNames.Count - 1; ii++)
            {
                eventFieldName += qualifiedNames[ii].ToString();
                eventFieldName += "/";
            }
            if (qualifiedNames.Count > 0)
            {
                eventFieldName += qualifiedNames.Last().ToString();
            }

            return eventFieldName;
        }

        /// <summary>
        /// Prints each event: the header shows field 2, then every field labelled by the select
        /// clause at the same index, and the event goes to AddAlarm. Field 2 is Message for items
        /// from CreateEventMonitoredItems and EventType for items from SubscribeForAlarm. After the
        /// loop the acknowledge menu is reprinted when it is open and stale.
        /// </summary>
        private void OnEvent(Subscription subscription, NewEventsEventArgs e)
        {
            lock (ConsoleLock)
            {
                foreach (NewEvent newEvent in e.Events)
                {
                    Console.WriteLine("\nEvent occured: " + newEvent.Event.EventFields[2].ToString());

                    for (int ii = 0; ii < newEvent.Event.EventFields.Count; ii++)
                    {
                        Console.WriteLine("  {0}: {1}", EventFieldName(newEvent.MonitoredItem.Filter.SelectClauses[ii].BrowsePath), newEvent.Event.EventFields[ii]);
                    }

                    AddAlarm(newEvent);
                }
            }

            if ((State == ClientState.AcknowledgeAlarms) && (!m_AcknowledgeMenuUpToDate))
            {
                PrintAcknowledgeAlarmsMenu();
            }
        }

        /// <summary>
        /// Expects events laid out as in SubscribeForAlarm, where field 0 is the ConditionId and
        /// field 9 the Retain clause. Events whose field 0 is not a scalar NodeId or whose field 9
        /// is not a scalar Boolean are ignored, which skips events from CreateEventMonitoredItems,
        /// whose field 0 is the EventId. Retain true stores the condition's latest event; false
        /// removes it.
        /// </summary>
        private void AddAlarm(NewEvent anEvent)
        {
            if ((anEvent.Event.EventFields[0].DataType == BuiltInType.NodeId) && (anEvent.Event.EventFields[0].ValueRank == ValueRanks.Scalar) &&
                (anEvent.Event.EventFields[9].DataType == BuiltInType.Boolean) && (anEvent.Event.EventFields[9].ValueRank == ValueRanks.Scalar))
            {
                NodeId conditionId = anEvent.Event.EventFields[0].ToNodeId();
                bool visibleState = anEvent.Event.EventFields[9].ToBoolean();

                if (visibleState == true)
                {
                    // The indexer replaces the stored event when the condition is already present,
                    // so each condition keeps only its latest event.
                    m_alarms[conditionId] = anEvent.Event;
                }
                else
                {
                    if (m_alarms.ContainsKey(conditionId))
                    {
                        m_alarms.Remove(conditionId);
                    }
                }
                m_AcknowledgeMenuUpToDate = false;
            }
        }

        /// <summary>
        /// A notification message without notification data is a keep-alive.
        /// </summary>
        private static bool IsKeepAlive(ExtensionObjectCollection extensionObjects)
        {
            return (extensionObjects.Count == 0);
        }

        private void OnNotificationMessageReceived(Subscription subscription, NotificationMessageReceivedEventArgs e)
        {
            if (IsKeepAlive(e.NotificationMessage.NotificationData))
            {
                Output("KeepAlive received");
            }
        }

        /// <summary>
        /// Toggles PublishingEnabled on the local object and sends the change to the server with
        /// Modify; without a subscription it only reports that none exists.
        /// </summary>
        private Client.ClientState ModifySubscription()
        {
            if (m_subscription != null)
            {
                if (m_subscription.PublishingEnabled)
                {
                    m_subscription.PublishingEnabled = false;
                    Output("Disable Publishing");
                }
                else
                {
                    m_subscription.PublishingEnabled = true;
                    Output("Enable Publishing");
                }
                try
                {
                    m_subscription.Modify();
                    Output("\nModify Subscription succeeded");
                }
                catch (Exception e)
                {
                    Output("\nModify Subscription failed with message " + e.Message);
                }
            }
            else
            {
                Output("\nAborted by client. Subscription has not been created.");
            }
            return ClientState.Connected;
        }

        /// <summary>
        /// Deletes the subscription on the server and drops the reference even when the delete
        /// throws, so CreateSubscription can build a new one.
        /// </summary>
        private Client.ClientState DeleteSubscription()
        {
            if (m_subscription != null)
            {
                try
                {
                    m_subscription.Delete();
                    Output("\nDelete Subscription succeeded");
                }
                catch (Exception e)
                {
                    Output("\nDelete Subscription failed with message: " + e.Message);
                }
                m_subscription = null;
            }
            else
            {
                Output("\nAborted by client. Subscription has not been created.");
            }

            return ClientState.Connected;
        }


        /// <summary>
        /// Creates the subscription first when needed, then one data item per ReadVariableIds node
        /// with sampling interval 0, and prints one result per item.
        /// </summary>
        private Client.ClientState AddMonitoredItems()
        {
            if (m_subscription == null)
            {
                CreateSubscription();
            }

            IList<MonitoredItem> itemsToMonitor = ItemsToMonitorFromConfiguration();

            try
            {
                List<StatusCode> results = m_subscription.CreateMonitoredItems(itemsToMonitor);

                PrintCreateMonitoredItemsResult(itemsToMonitor, results);
            }
            catch (Exception e)
            {
                Output("Create MonitoredItems failed: {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Pairs monitoredItems[ii] with results[ii]; for a good result it shows the queue size the
        /// server granted.
        /// </summary>
        private static void PrintCreateMonitoredItemsResult(IList<MonitoredItem> monitoredItems, List<StatusCode> results)
        {
            lock (ConsoleLock)
            {
                Console.WriteLine("\nCreate MonitoredItems succeeded");
                for (int ii = 0; ii < results.Count; ii++)
                {
                    if (StatusCode.IsBad(results[ii]))
                    {
                        Console.WriteLine("[{0}] Create MonitoredItem failed: {1}", monitoredItems[ii].NodeId, results[ii]);
                    }
                    else
                    {
                        Console.WriteLine("[{0}] Create MonitoredItem succeeded - RevisedQueueSize {1}", monitoredItems[ii].NodeId, monitoredItems[ii].CurrentQueueSize);
                    }
                }
            }
        }

        /// <summary>
        /// Same as AddMonitoredItems, but with two items per node as built by
        /// ItemsToMonitorWithDeadbandAndQueueFromConfiguration.
        /// </summary>
        private Client.ClientState AddMonitoredItemsWithDeadbandAndQueueSize()
        {
            if (m_subscription == null)
            {
                CreateSubscription();
            }

            IList<MonitoredItem> itemsToMonitor = ItemsToMonitorWithDeadbandAndQueueFromConfiguration();

            try
            {
                List<StatusCode> results = m_subscription.CreateMonitoredItems(itemsToMonitor);

                PrintCreateMonitoredItemsResult(itemsToMonitor, results);
            }
            catch (Exception e)
            {
                Output("Create MonitoredItems failed: {0}", e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Collects every monitored item whose NodeId equals a ReadVariableIds entry and deletes
        /// them in one call; without a subscription nothing happens.
        /// </summary>
        private Client.ClientState DeleteMonitoredItems()
        {
            try
            {
                if (m_subscription != null)
                {
                    IList<MonitoredItem> itemsToDelete = new List<MonitoredItem>();

                    foreach (NodeId nodeId in this.Settings.ReadVariableIds)
                    {
                        foreach (MonitoredItem item in m_subscription.MonitoredItems)
                        {
                            if (item.NodeId == nodeId)
                            {
                                itemsToDelete.Add(item);
                            }
                        }
                    }

                    m_subscription.DeleteMonitoredItems(itemsToDelete);

                    Output("\nDeleteMonitoredItems succeeded.");
                }
            }
            catch (Exception e)
            {
                Output("\nDeleteMonitoredItems failed: " + e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Disconnects while keeping the subscription for transfer, waits five seconds with a
        /// countdown, reconnects to the same endpoint and moves the subscription into the new
        /// session; a bad status or an exception is reported.
        /// </summary>
        private Client.ClientState TransferSubscrition()
        {
            // transfer is simulated: disconnect and reconnect

            if (m_subscription != null)
            {
                EndpointDescription endpoint = Session.EndpointDescription;
                Session.Disconnect(SubscriptionCleanupPolicy.TransferSubscrption);
                Console.Write("\n Transfer Subscription");

                for (int ii = 0; ii < 5; ii++)
                {
                    Console.Write(" " + (5 - ii).ToString());
                    Thread.Sleep(1000);
                }
                Session.Connect(endpoint, null);
                try
                {
                    StatusCode result = Session.TransferSingleSubscription(m_subscription);
                    if (result.IsBad())
                    {
                        Output("TransferSubscription failed " + result.ToString());
                    }
                }
                catch (Exception e)
                {
                    Output("TransferSubscription failed with message {0}", e.Message);
                }
            }
            else
            {
                Output("\nAborted by client. Subscription has not been created.");
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Adds one event item on the configured EventId node selecting EventId, EventType,
        /// Message, Severity, SourceName and Time in that order, with a 10000 ms operation timeout.
        /// OnEvent labels the fields by this order.
        /// </summary>
        private Client.ClientState CreateEventMonitoredItems()
        {
            try
            {
                if (m_subscription == null)
                {
                    CreateSubscription();
                }

                List<MonitoredItem> itemsToMonitor = new List<MonitoredItem>();
                EventMonitoredItem monitoredItem = new EventMonitoredItem(
                    this.Settings.EventId);

                monitoredItem.Filter = new ItemEventFilter(m_subscription.Session.NamespaceUris);

                monitoredItem.Filter.SelectClauses.Add("EventId");

                monitoredItem.Filter.SelectClauses.Add("EventType");

                monitoredItem.Filter.SelectClauses.Add("Message");

                monitoredItem.Filter.SelectClauses.Add("Severity");

                monitoredItem.Filter.SelectClauses.Add("SourceName");

                monitoredItem.Filter.SelectClauses.Add("Time");

                // Without EventOfTypeFilter no where clause is added and every event from the node
                // is delivered.
                if (this.Settings.EventOfTypeFilter != null)
                {
                    monitoredItem.Filter.WhereClauses.Add(FilterOperator.OfType,
                        new LiteralOperand()
                        {
                            Value = new Variant(this.Settings.EventOfTypeFilter)
                        });
                }

                itemsToMonitor.Add(monitoredItem);

                List<StatusCode> results = m_subscription.CreateMonitoredItems(itemsToMonitor, new RequestSettings()
                {
                    OperationTimeout = 10000
                });

                PrintCreateMonitoredItemsResult(itemsToMonitor, results);
            }
            catch (Exception e)
            {
                Output("\nCreateMonitorItems failed with message " + e.Message);
            }

            return ClientState.Connected;
        }

        /// <summary>
        /// Monitors Server object events with condition fields in a fixed order that AddAlarm and
        /// PrintAlarmList read by index: 0 ConditionId, 1 EventId, 3 Message, 4 Severity, 5
        /// SourceName, 6 Time, 9 Retain and 14 AckedState/Id. A where clause keeps only events
        /// whose SourceName equals a fixed value. ConditionRefresh then asks the server to resend
        /// the current condition states into this subscription.
        /// </summary>
        private Client.ClientState SubscribeForAlarm()
        {
            if (m_subscription == null)
            {
                CreateSubscription();
            }

            EventMonitoredItem monitoredItem = new EventMonitoredItem(ObjectIds.Server);
            monitoredItem.Filter = new ItemEventFilter(m_subscription.Session.NamespaceUris);
            monitoredItem.Filter.SelectClauses.AddConditionId();
            monitoredItem.Filter.SelectClauses.Add("EventId");
            monitoredItem.Filter.SelectClauses.Add("EventType");
            monitoredItem.Filter.SelectClauses.Add("Message");
            monitoredItem.Filter.SelectClauses.Add("Severity");
            monitoredItem.Filter.SelectClauses.Add("SourceName");
            monitoredItem.Filter.SelectClauses.Add("Time");
            monitoredItem.Filter.SelectClauses.Add("ConditionName");
            monitoredItem.Filter.SelectClauses.Add("ConditionClassId");
            monitoredItem.Filter.SelectClauses.Add("Retain");
            monitoredItem.Filter.SelectClauses.Add("Comment");
            monitoredItem.Filter.SelectClauses.Add("EnabledState");
            // Each Id subfield gives the state's Boolean value next to its text; AckedState/Id
            // lands at index 14, which PrintAlarmList shows as acknowledged.
            monitoredItem.Filter.SelectClauses.Add(AbsoluteName.ToString("EnabledState", "Id"));
            monitoredItem.Filter.SelectClauses.Add("AckedState");
            monitoredItem.Filter.SelectClauses.Add(AbsoluteName.ToString("AckedState", "Id"));
            monitoredItem.Filter.SelectClauses.Add("ActiveState");
            monitoredItem.Filter.SelectClauses.Add(AbsoluteName.ToString("ActiveState", "Id"));
            monitoredItem.Filter.SelectClauses.Add(new ExpandedNodeId((uint)ObjectTypes.ConditionType, 0), "EnabledState", "TransitionTime");
            monitoredItem.Filter.SelectClauses.Add(new ExpandedNodeId((uint)ObjectTypes.AlarmConditionType, 0), "ShelvingState", "UnshelveTime");

            // Only events whose SourceName equals this literal reach the subscription.
            monitoredItem.Filter.WhereClauses.Add(FilterOperator.Equals, (QualifiedName)"SourceName", (Variant)"Boiler1");

            m_subscription.CreateMonitoredItems(new List<MonitoredItem>() { monitoredItem });

            // ConditionRefresh takes the subscription id, so the resent condition events arrive
            // through OnEvent and fill m_alarms.
            Session.Call(
                ObjectTypeIds.ConditionType,
                MethodIds.ConditionType_ConditionRefresh,
                new List<Variant>()
                {
                        (Variant)m_subscription.SubscriptionId
                },
                out List<StatusCode> inputArgumentResults,
                out List<Variant> result);

            return ClientState.Connected;
        }

        /// <summary>
        /// Enters the acknowledge menu only when alarms exist and marks the list stale so that it
        /// is printed.
        /// </summary>
        private Client.ClientState AcknowledgeAlarms()
        {
            if (m_alarms == null || (m_alarms.Count == 0))
            {
                Output("\nNo Alarms to acknowledge");
                return ClientState.Connected;
            }

            m_AcknowledgeMenuUpToDate = false;
            return ClientState.AcknowledgeAlarms;
        }

        /// <summary>
        /// Rebuilds m_alarmList from the dictionary, so the numbers printed are positions in this
        /// snapshot, then prints acknowledged state (field 14), the event id as hex, time,
        /// severity, source and message.
        /// </summary>
        private void PrintAlarmList()
        {
            m_alarmList = new List<EventFieldList>();
            foreach (KeyValuePair<NodeId, EventFieldList> alarm in m_alarms)
            {
                m_alarmList.Add(alarm.Value);
            }
            lock (ConsoleLock)
            {
                Console.WriteLine(" - Number: Acknowledged - Time - Severity - Source - Message");
                for (int ii = 0; ii < m_alarmList.Count; ii++)
                {
                    bool acknowledged = m_alarmList[ii].EventFields[14].ToBoolean();
                    byte[] eventId = m_alarmList[ii].EventFields[1].ToByteString();
                    DateTime time = m_alarmList[ii].EventFields[6].ToDateTime();
                    ushort severity = m_alarmList[ii].EventFields[4].ToUInt16();
                    string sourceName = m_alarmList[ii].EventFields[5].ToString();
                    LocalizedText message = m_alarmList[ii].EventFields[3].ToLocalizedText();
                    Console.WriteLine(" - Alarm {0}:  {1} - {2} - {3} - {4} - {5} - {6}",
                        ii, BitConverter.ToString(eventId), acknowledged, time, severity, sourceName, message);
                }
            }
            m_AcknowledgeMenuUpToDate = true;
        }

        /// <summary>
        /// Sends one Acknowledge call per alarm in m_alarmList in a single CallList request, with
        /// the condition id (field 0) as object and the event id (field 1) plus a comment as
        /// arguments. Results are printed by index, matching the list order.
        /// </summary>
        private Client.ClientState AcknowledgeAll()
        {
            List<CallMethodRequest> methodsToCall = new List<CallMethodRequest>();
            try
            {
                foreach (EventFieldList eventField in m_alarmList)
                {
                    methodsToCall.Add(new CallMethodRequest
                    {
                        ObjectId = eventField.EventFields[0].ToNodeId(),
                        MethodId = MethodIds.AcknowledgeableConditionType_Acknowledge,
                        InputArguments = new VariantCollection
                        {
                                new Variant(eventField.EventFields[1].ToByteString()),
                                new Variant(new LocalizedText("Acknowledge all from ConsoleClient"))
                        }
                    });
                }
                List<CallMethodResult> result = Session.CallList(methodsToCall, null);
                lock (ConsoleLock)
                {
                    Console.WriteLine("\nCall Acknowledge succeeded");
                    for (int ii = 0; ii < result.Count; ii++)
                    {
                        CallMethodResult r = result[ii];
                        Console.WriteLine("Acknowledge for alarm {0} {1} with StatusCode {2}", ii,
                            r.StatusCode.IsGood() ? "succeeded" : "failed", r.StatusCode);
                    }
                }
            }
            catch (Exception e)
            {
                Output("\nCall Acknowledge failed with message {0}", e.Message);
            }

            return ClientState.AcknowledgeAlarms;
        }

        /// <summary>
        /// Acknowledges the alarm at m_selectedAlarmIndex in the same way and stays in
        /// AcknowledgeAlarms.
        /// </summary>
        private Client.ClientState AcknowledgeSingle()
        {
            try
            {
                EventFieldList aAlarm = m_alarmList[m_selectedAlarmIndex];
                StatusCode result = Session.Call(
                    aAlarm.EventFields[0].ToNodeId(),
                    MethodIds.AcknowledgeableConditionType_Acknowledge,
                    new List<Variant>()
                    {
                        new Variant(aAlarm.EventFields[1].ToByteString()),
                        new Variant(new LocalizedText("Acknowledge from ConsoleClient"))
                    },
                    out List<StatusCode> inputArgumentResults,
                    out List<Variant> callResult);


                lock (ConsoleLock)
                {
                    Console.WriteLine("\nCall Acknowledge succeeded");
                    Console.WriteLine("Acknowledge for alarm {0} with StatusCode {1}", result.IsGood() ? "succeeded" : "failed", result);
                }
            }
            catch (Exception e)
            {
                Output("\nCall Acknowledge failed with message {0}", e.Message);
            }

            return ClientState.AcknowledgeAlarms;
        }

        /// <summary>
        /// One data item per ReadVariableIds node with sampling interval 0.
        /// </summary>
        private IList<MonitoredItem> ItemsToMonitorFromConfiguration()
        {
            IList<MonitoredItem> itemsToMonitor = new List<MonitoredItem>();

            foreach (NodeId nodeId in this.Settings.ReadVariableIds)
            {
                DataMonitoredItem monitoredItem = new DataMonitoredItem(
                    nodeId)
                {
                    SamplingInterval = 0
                };
                itemsToMonitor.Add(monitoredItem);
            }

            return itemsToMonitor;
        }

        /// <summary>
        /// Builds two items per configured node: first all with an absolute deadband of 1, then all
        /// with queue size 100, each labelled in UserData. Example: three nodes give six items,
        /// indices 0 to 2 with deadband and 3 to 5 with queue size.
        /// </summary>
        private IList<MonitoredItem> ItemsToMonitorWithDeadbandAndQueueFromConfiguration()
        {
            IList<MonitoredItem> itemsToMonitor = new List<MonitoredItem>();

            foreach (NodeId nodeId in this.Settings.ReadVariableIds)
            {
                DataMonitoredItem monitoredItem = new DataMonitoredItem(
                    nodeId)
                {
                    Deadband = 1,
                    DeadbandType = DeadbandType.Absolute,
                    UserData = nodeId.ToString() + " - Deadband"
                };
                itemsToMonitor.Add(monitoredItem);
            }

            foreach (NodeId nodeId in this.Settings.ReadVariableIds)
            {
                DataMonitoredItem monitoredItem = new DataMonitoredItem(
                    nodeId)
                {
                    QueueSize = 100,
                    UserData = nodeId.ToString() + " - QueueSize"
                };
                itemsToMonitor.Add(monitoredItem);
            }

            return itemsToMonitor;
        }

    }
}
