// Plain stand-in for the controller's OPC UA server (opc.tcp on the device, FAST frame and PLCOpen
// namespaces) that 013's client talks to. It holds an address space that its host fills (objects,
// variables, methods and the references between them), listens on 127.0.0.1 at the given port
// (0 = a free one) and answers the services of the UaClient stand-in: GetEndpoints, FindServers,
// CreateSession/ActivateSession/CloseSession, Browse/BrowseNext, Read, Write and Call. Other
// services (subscriptions, history, register nodes, ...) are answered with BadServiceUnsupported.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnifiedAutomation.UaBase;
using UnifiedAutomation.UaBase.Transport;

namespace OpcUaServerStandIn
{
    /// <summary>One node of the address space.</summary>
    public class UaNode
    {
        public NodeId NodeId { get; set; }
        public NodeClass NodeClass { get; set; }
        public QualifiedName BrowseName { get; set; }
        public LocalizedText DisplayName { get; set; }
        public object Value { get; set; }
        public bool Writable { get; set; }
        public Func<object[], object[]> Method { get; set; }
        public DateTime SourceTimestamp { get; set; } = DateTime.UtcNow;
    }

    public class UaReference
    {
        public NodeId Source { get; set; }
        public NodeId Target { get; set; }
        public NodeId ReferenceTypeId { get; set; }
    }

    public sealed partial class UaServerStandIn : IDisposable
    {
        private readonly object m_lock = new object();
        private readonly Dictionary<NodeId, UaNode> m_nodes = new Dictionary<NodeId, UaNode>();
        private readonly List<UaReference> m_references = new List<UaReference>();
        private readonly List<TcpClient> m_connections = new List<TcpClient>();
        private TcpListener m_listener;
        private Thread m_acceptThread;

        public UaServerStandIn(string applicationUri = "urn:localhost:OpcUaServerStandIn")
        {
            ApplicationUri = applicationUri;
            NamespaceUris.Add("http://opcfoundation.org/UA/");
            NamespaceUris.Add(applicationUri);
            AddNode(new UaNode { NodeId = ObjectIds.ObjectsFolder, NodeClass = NodeClass.Object, BrowseName = new QualifiedName("Objects"), DisplayName = new LocalizedText("Objects") });
            AddNode(new UaNode { NodeId = ObjectIds.Server, NodeClass = NodeClass.Object, BrowseName = new QualifiedName("Server"), DisplayName = new LocalizedText("Server") });
            AddReference(ObjectIds.ObjectsFolder, ObjectIds.Server, ReferenceTypeIds.Organizes);
        }

        public string ApplicationUri { get; }

        /// <summary>The server's namespace table (index 0: OPC UA, 1: the server's own).</summary>
        public List<string> NamespaceUris { get; } = new List<string>();

        /// <summary>Users that may connect with a user name; anonymous sessions are always allowed.</summary>
        public Dictionary<string, string> Users { get; } = new Dictionary<string, string>();

        public int Port { get; private set; }

        public string EndpointUrl => "opc.tcp://127.0.0.1:" + Port;

        /// <summary>Index of the namespace URI, added when it is new.</summary>
        public ushort AddNamespace(string uri)
        {
            lock (m_lock)
            {
                int index = NamespaceUris.IndexOf(uri);
                if (index < 0)
                {
                    NamespaceUris.Add(uri);
                    index = NamespaceUris.Count - 1;
                }
                return (ushort)index;
            }
        }

        public UaNode AddNode(UaNode node)
        {
            lock (m_lock) m_nodes[node.NodeId] = node;
            return node;
        }

        /// <summary>Adds a node below parent (HasComponent for variables and methods, Organizes for objects).</summary>
        public UaNode AddChild(NodeId parent, NodeId nodeId, NodeClass nodeClass, string name, object value = null, bool writable = false)
        {
            var node = AddNode(new UaNode
            {
                NodeId = nodeId,
                NodeClass = nodeClass,
                BrowseName = new QualifiedName(name, nodeId.NamespaceIndex),
                DisplayName = new LocalizedText(name),
                Value = value,
                Writable = writable
            });
            AddReference(parent, nodeId, nodeClass == NodeClass.Object ? ReferenceTypeIds.Organizes : ReferenceTypeIds.HasComponent);
            return node;
        }

        public void AddReference(NodeId source, NodeId target, NodeId referenceTypeId)
        {
            lock (m_lock) m_references.Add(new UaReference { Source = source, Target = target, ReferenceTypeId = referenceTypeId });
        }

        public UaNode GetNode(NodeId nodeId)
        {
            lock (m_lock) return m_nodes.TryGetValue(nodeId, out var node) ? node : null;
        }

        /// <summary>Starts listening on 127.0.0.1 (port 0 picks a free port).</summary>
        public void Start(int port = 0)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            m_acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "OpcUaServerStandIn" };
            m_acceptThread.Start();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = m_listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                lock (m_connections) m_connections.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true, Name = "OpcUaServerStandIn connection" }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            var connection = new Connection();
            try
            {
                using (client)
                {
                    var stream = client.GetStream();
                    var reader = new BinaryReader(stream);
                    var writer = new BinaryWriter(stream);
                    while (true)
                    {
                        var (service, args) = UaWire.ReadRequest(reader);
                        uint status = StatusCodes.Good;
                        object[] results;
                        try
                        {
                            results = Dispatch(connection, service, args);
                        }
                        catch (StatusException e)
                        {
                            status = e.StatusCode.Code;
                            results = Array.Empty<object>();
                        }
                        catch (Exception)
                        {
                            status = StatusCodes.BadUnexpectedError;
                            results = Array.Empty<object>();
                        }
                        UaWire.WriteResponse(writer, status, results);
                    }
                }
            }
            catch (Exception)
            {
                // connection closed
            }
            finally
            {
                lock (m_connections) m_connections.Remove(client);
            }
        }

        /// <summary>State of one client connection.</summary>
        private sealed class Connection
        {
            public bool SessionActive;
            public readonly Dictionary<string, Queue<object>> ContinuationPoints = new Dictionary<string, Queue<object>>();
            public int NextContinuationPoint;
        }

        private object[] Dispatch(Connection connection, string service, object[] args)
        {
            switch (service)
            {
                case "GetEndpoints": return new object[] { GetEndpoints((string)args[0]) };
                case "FindServers": return new object[] { new object[] { ApplicationDescription((string)args[0]) } };
                case "CreateSession":
                    // In OPC UA the identity token comes only with ActivateSession, and other
                    // services fail with BadSessionNotActivated until then; this stub checks the
                    // identity already at CreateSession and treats the session as usable at once.
                    Activate((int)args[2], (string)args[3], (string)args[4]);
                    connection.SessionActive = true;
                    lock (m_lock) return new object[] { NamespaceUris.Cast<object>().ToArray() };
                case "ActivateSession":
                    RequireSession(connection);
                    Activate((int)args[0], (string)args[1], (string)args[2]);
                    return Array.Empty<object>();
                case "CloseSession":
                    connection.SessionActive = false;
                    connection.ContinuationPoints.Clear();
                    return Array.Empty<object>();
                case "Browse":
                    RequireSession(connection);
                    return Browse(connection, (NodeId)args[0], (BrowseDirection)(int)args[1], (NodeId)args[2], (bool)args[3], (uint)args[4], (uint)args[5]);
                case "BrowseNext":
                    RequireSession(connection);
                    return BrowseNext(connection, (byte[])args[0], (bool)args[1], 0);
                case "Read":
                    RequireSession(connection);
                    return new object[] { ((object[])args[0]).Cast<object[]>().Select(r => (object)Read((NodeId)r[0], (uint)r[1])).ToArray() };
                case "Write":
                    RequireSession(connection);
                    return new object[] { ((object[])args[0]).Cast<object[]>().Select(w => (object)Write((NodeId)w[0], (uint)w[1], w[3])).ToArray() };
                case "Call":
                    RequireSession(connection);
                    return Call((NodeId)args[0], (NodeId)args[1], (object[])args[2]);
                default:
                    throw new StatusException(StatusCodes.BadServiceUnsupported);
            }
        }

        private static void RequireSession(Connection connection)
        {
            if (!connection.SessionActive) throw new StatusException(0x80250000 /* BadSessionIdInvalid */);
        }

        private void Activate(int identityType, string userName, string password)
        {
            if ((UserIdentityType)identityType == UserIdentityType.Anonymous) return;
            if ((UserIdentityType)identityType != UserIdentityType.UserName) throw new StatusException(StatusCodes.BadIdentityTokenRejected);
            lock (m_lock)
            {
                if (!Users.TryGetValue(userName ?? "", out string expected) || expected != password)
                {
                    throw new StatusException(StatusCodes.BadUserAccessDenied);
                }
            }
        }

        private object[] ApplicationDescription(string discoveryUrl)
        {
            return new object[] { ApplicationUri, "urn:OpcUaServerStandIn", new LocalizedText("OPC UA server stand-in"), new object[] { EndpointUrl } };
        }

        private object[] GetEndpoints(string discoveryUrl)
        {
            return new object[]
            {
                new object[] { EndpointUrl, (int)MessageSecurityMode.None, BouncyCastleSecurityProvider.SecurityPolicyNone, (byte)0, ApplicationDescription(discoveryUrl) }
            };
        }

        /// <summary>
        /// Subtypes are matched only when the filter is HierarchicalReferences; a server that
        /// follows the reference type hierarchy would, for example, also return HasComponent
        /// references for a HasChild filter with includeSubtypes, which this stub leaves out.
        /// </summary>
        private bool MatchesReferenceType(NodeId referenceTypeId, NodeId filter, bool includeSubtypes)
        {
            if (filter == null || filter == ReferenceTypeIds.References) return true;
            if (referenceTypeId == filter) return true;
            // Organizes, HasComponent and HasProperty are the hierarchical references this address space has.
            return includeSubtypes && filter == ReferenceTypeIds.HierarchicalReferences;
        }

        private object[] Browse(Connection connection, NodeId nodeId, BrowseDirection direction, NodeId referenceTypeId, bool includeSubtypes, uint nodeClassMask, uint maxReferences)
        {
            var found = new Queue<object>();
            lock (m_lock)
            {
                if (!m_nodes.ContainsKey(nodeId)) throw new StatusException(StatusCodes.BadNodeIdUnknown);
                foreach (var reference in m_references)
                {
                    if (!MatchesReferenceType(reference.ReferenceTypeId, referenceTypeId, includeSubtypes)) continue;
                    bool forward = reference.Source == nodeId && direction != BrowseDirection.Inverse;
                    bool inverse = reference.Target == nodeId && direction != BrowseDirection.Forward;
                    foreach (var (targetId, isForward) in new[] { (reference.Target, true), (reference.Source, false) })
                    {
                        if (isForward ? !forward : !inverse) continue;
                        if (!m_nodes.TryGetValue(targetId, out var target)) continue;
                        if (nodeClassMask != 0 && ((uint)target.NodeClass & nodeClassMask) == 0) continue;
                        found.Enqueue(new object[] { target.NodeId, target.BrowseName, target.DisplayName, (int)target.NodeClass, isForward, reference.ReferenceTypeId });
                    }
                }
            }
            string key = (++connection.NextContinuationPoint).ToString();
            connection.ContinuationPoints[key] = found;
            return BrowseNext(connection, System.Text.Encoding.ASCII.GetBytes(key), false, maxReferences);
        }

        private object[] BrowseNext(Connection connection, byte[] continuationPoint, bool release, uint maxReferences)
        {
            string key = continuationPoint == null ? "" : System.Text.Encoding.ASCII.GetString(continuationPoint);
            if (!connection.ContinuationPoints.TryGetValue(key, out var queue)) throw new StatusException(StatusCodes.BadContinuationPointInvalid);
            if (release)
            {
                connection.ContinuationPoints.Remove(key);
                return new object[] { Array.Empty<object>(), null };
            }
            var page = new List<object>();
            while (queue.Count > 0 && (maxReferences == 0 || page.Count < maxReferences)) page.Add(queue.Dequeue());
            if (queue.Count == 0)
            {
                connection.ContinuationPoints.Remove(key);
                return new object[] { page.ToArray(), null };
            }
            return new object[] { page.ToArray(), continuationPoint };
        }

        private object[] Read(NodeId nodeId, uint attributeId)
        {
            lock (m_lock)
            {
                DateTime now = DateTime.UtcNow;
                if (nodeId == null || !m_nodes.TryGetValue(nodeId, out var node)) return new object[] { StatusCodes.BadNodeIdUnknown, null, now, now };
                object value;
                switch (attributeId)
                {
                    case Attributes.NodeId: value = node.NodeId; break;
                    case Attributes.NodeClass: value = (int)node.NodeClass; break;
                    case Attributes.BrowseName: value = node.BrowseName; break;
                    case Attributes.DisplayName: value = node.DisplayName; break;
                    case Attributes.Value when node.NodeClass == NodeClass.Variable: value = node.Value; break;
                    // Only four attributes are answered for every node, and Value only for
                    // Variables; any other attribute, including DataType, which OPC UA requires of
                    // every Variable, gives BadAttributeIdInvalid here.
                    default: return new object[] { StatusCodes.BadAttributeIdInvalid, null, now, now };
                }
                return new object[] { StatusCodes.Good, value, node.SourceTimestamp, now };
            }
        }

        private uint Write(NodeId nodeId, uint attributeId, object value)
        {
            lock (m_lock)
            {
                if (nodeId == null || !m_nodes.TryGetValue(nodeId, out var node)) return StatusCodes.BadNodeIdUnknown;
                // Only the Value of a Variable can be written; OPC UA servers may also allow other
                // attributes where the node's WriteMask permits.
                if (attributeId != Attributes.Value || node.NodeClass != NodeClass.Variable) return StatusCodes.BadAttributeIdInvalid;
                if (!node.Writable) return StatusCodes.BadNotWritable;
                // The type check compares the CLR types of the old and new value rather than a
                // DataType attribute, so a variable whose value is still null accepts a value of
                // any type.
                if (node.Value != null && value != null && node.Value.GetType() != value.GetType()) return StatusCodes.BadTypeMismatch;
                node.Value = value;
                node.SourceTimestamp = DateTime.UtcNow;
                return StatusCodes.Good;
            }
        }

        private object[] Call(NodeId objectId, NodeId methodId, object[] inputs)
        {
            Func<object[], object[]> method;
            lock (m_lock)
            {
                if (!m_nodes.ContainsKey(objectId)) return new object[] { StatusCodes.BadNodeIdUnknown, Array.Empty<object>(), Array.Empty<object>() };
                // Unlike OPC UA, which answers BadMethodInvalid when the method is not a component
                // of the object, this stub only checks that both nodes exist, so any registered
                // method can be called on any object.
                if (!m_nodes.TryGetValue(methodId, out var node) || node.NodeClass != NodeClass.Method || node.Method == null)
                {
                    return new object[] { StatusCodes.BadMethodInvalid, Array.Empty<object>(), Array.Empty<object>() };
                }
                method = node.Method;
            }
            try
            {
                object[] outputs = method(inputs ?? Array.Empty<object>()) ?? Array.Empty<object>();
                return new object[] { StatusCodes.Good, inputs.Select(i => (object)StatusCodes.Good).ToArray(), outputs };
            }
            catch (StatusException e)
            {
                return new object[] { e.StatusCode.Code, Array.Empty<object>(), Array.Empty<object>() };
            }
        }

        /// <summary>Stops listening and closes every open connection.</summary>
        public void Dispose()
        {
            m_listener?.Stop();
            lock (m_connections)
            {
                foreach (var client in m_connections) client.Dispose();
                m_connections.Clear();
            }
            m_acceptThread?.Join(2000);
        }
    }
}
