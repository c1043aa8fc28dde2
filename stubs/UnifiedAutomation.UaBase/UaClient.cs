// Stand-in for UnifiedAutomation.UaClient (Unified Automation OPC UA .NET SDK client library, not
// available here): Session, Discovery, Subscription and their settings, with the members 013's
// client calls. The services go to the server over the stand-in transport (Transport/UaWire);
// services the server does not offer come back as BadServiceUnsupported.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnifiedAutomation.UaBase;
using UnifiedAutomation.UaBase.Transport;

namespace UnifiedAutomation.UaClient
{
    public enum SecuritySelection
    {
        None = 0,
        Best = 1
    }

    public enum SubscriptionCleanupPolicy
    {
        Delete = 0,
        Keep = 1,
        DeleteAll = 2,
        TransferSubscrption = 3
    }

    public enum ServerConnectionStatus
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        NewSessionCreated = 3,
        SessionAutomaticallyRecreated = 4,
        ConnectionWarningWatchdogTimeout = 5,
        ConnectionErrorClientReconnect = 6,
        ServerShutdownInProgress = 7
    }

    public class ServerConnectionStatusUpdateEventArgs : EventArgs
    {
        public ServerConnectionStatus Status { get; set; }
        public ServerConnectionStatus PreviousStatus { get; set; }
    }

    public delegate void ServerConnectionStatusUpdateEventHandler(Session sender, ServerConnectionStatusUpdateEventArgs e);

    public class RequestSettings
    {
        /// <summary>
        /// OperationTimeout is never read in this stub, and UaChannel waits for each response
        /// without a time limit. The SDK uses it as the timeout of each request.
        /// </summary>
        public int OperationTimeout { get; set; } = 10000;
    }

    public class BrowseContext
    {
        public BrowseDirection BrowseDirection { get; set; } = BrowseDirection.Forward;
        public NodeId ReferenceTypeId { get; set; } = ReferenceTypeIds.HierarchicalReferences;
        public bool IncludeSubtypes { get; set; } = true;
        public uint NodeClassMask { get; set; }
        public uint ResultMask { get; set; } = 63;
        public uint MaxReferencesToReturn { get; set; }
    }

    /// <summary>One connection to the server stand-in: a request is answered before the next is sent.</summary>
    internal sealed class UaChannel : IDisposable
    {
        private readonly TcpClient m_client;
        private readonly BinaryReader m_reader;
        private readonly BinaryWriter m_writer;
        private readonly object m_lock = new object();

        public UaChannel(string url)
        {
            try
            {
                m_client = UaWire.Connect(url);
            }
            catch (SocketException e)
            {
                throw new StatusException(StatusCodes.BadCommunicationError, "Cannot connect to " + url + ": " + e.Message);
            }
            var stream = m_client.GetStream();
            m_reader = new BinaryReader(stream);
            m_writer = new BinaryWriter(stream);
        }

        public object[] Invoke(string service, params object[] args)
        {
            uint status;
            object[] results;
            lock (m_lock)
            {
                try
                {
                    UaWire.WriteRequest(m_writer, service, args);
                    (status, results) = UaWire.ReadResponse(m_reader);
                }
                catch (IOException e)
                {
                    throw new StatusException(StatusCodes.BadCommunicationError, e.Message);
                }
            }
            if (new StatusCode(status).IsBad())
            {
                throw new StatusException(status, service + " failed: " + StatusCodes.NameOf(status));
            }
            return results;
        }

        public void Dispose()
        {
            m_client.Dispose();
        }
    }

    /// <summary>Discovery services of a server: its endpoints and the servers it knows.</summary>
    public class Discovery : IDisposable
    {
        private readonly string m_reverseConnectUrl;

        public Discovery(ApplicationInstanceBase application) : this(application, null) { }

        public Discovery(ApplicationInstanceBase application, string reverseConnectUrl)
        {
            Application = application ?? ApplicationInstanceBase.Default;
            m_reverseConnectUrl = reverseConnectUrl;
        }

        public ApplicationInstanceBase Application { get; }

        public List<EndpointDescription> GetEndpoints(string discoveryUrl)
        {
            using (var channel = new UaChannel(discoveryUrl))
            {
                object[] results = channel.Invoke("GetEndpoints", discoveryUrl);
                return ((object[])results[0]).Cast<object[]>().Select(e => new EndpointDescription
                {
                    EndpointUrl = (string)e[0],
                    SecurityMode = (MessageSecurityMode)(int)e[1],
                    SecurityPolicyUri = (string)e[2],
                    SecurityLevel = (byte)e[3],
                    Server = ToApplication((object[])e[4])
                }).ToList();
            }
        }

        public List<ApplicationDescription> FindServers(string discoveryUrl)
        {
            using (var channel = new UaChannel(discoveryUrl))
            {
                object[] results = channel.Invoke("FindServers", discoveryUrl);
                return ((object[])results[0]).Cast<object[]>().Select(ToApplication).ToList();
            }
        }

        /// <summary>Reverse connect needs a server that dials the client; the server stand-in does not.</summary>
        public List<ApplicationDescription> ReverseFindServers(string discoveryUrl)
        {
            throw new StatusException(StatusCodes.BadNotSupported, "Reverse connect to " + m_reverseConnectUrl + " is not offered by the server.");
        }

        public List<EndpointDescription> ReverseGetEndpoints(string discoveryUrl)
        {
            throw new StatusException(StatusCodes.BadNotSupported, "Reverse connect to " + m_reverseConnectUrl + " is not offered by the server.");
        }

        internal static ApplicationDescription ToApplication(object[] a)
        {
            // In this stub every description is marked as a server, whatever the application is.
            // The SDK reports the application type the server returns, so FindServers can also
            // list discovery servers and other kinds.
            return new ApplicationDescription
            {
                ApplicationUri = (string)a[0],
                ProductUri = (string)a[1],
                ApplicationName = (LocalizedText)a[2],
                ApplicationType = ApplicationType.Server,
                DiscoveryUrls = ((object[])a[3]).Cast<string>().ToList()
            };
        }

        public void Dispose() { }
    }

    /// <summary>Reads structure type descriptions from the server and decodes structure values.</summary>
    public class DataTypeManager
    {
        private readonly Session m_session;

        public DataTypeManager(Session session) { m_session = session; }

        /// <summary>Asks the server for the description of a structure type.</summary>
        public GenericStructureDataType NewTypeFromDataType(ExpandedNodeId dataTypeId, string encodingName, bool recursive)
        {
            object[] results = m_session.Invoke("ReadDataTypeDefinition", (NodeId)dataTypeId, encodingName);
            var type = new GenericStructureDataType((QualifiedName)results[0], GenericDataTypeClass.Structure);
            foreach (object[] field in ((object[])results[1]).Cast<object[]>())
            {
                type.Fields.Add(new GenericStructureDataTypeField
                {
                    Name = (string)field[0],
                    ValueRank = (int)field[1],
                    TypeDescription = new GenericStructureDataType((QualifiedName)field[2], GenericDataTypeClass.Simple, TypeInfo.Of(field[3]))
                });
            }
            return type;
        }

        public GenericEncodeableObject ParseValue(ExtensionObject value)
        {
            // This stub only accepts a body that is already a GenericEncodeableObject and throws
            // BadTypeMismatch for anything else. The SDK decodes an encoded structure body using
            // the type descriptions it has loaded.
            if (value?.Body is GenericEncodeableObject generic) return generic;
            throw new StatusException(StatusCodes.BadTypeMismatch, "The structure has no known type description.");
        }
    }
}
