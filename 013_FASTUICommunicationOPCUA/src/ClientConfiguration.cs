/*
 * Provides two implementations of the OPC UA client configuration interface: one filled in code,
 * and one read and written as XML by XmlSerializer. Both carry the connection, client and trace
 * settings, the node id lists for reads, history and writes, and the method descriptions the
 * client calls on the server. The server's namespace table arrives through a set-only
 * CurrentNamespaceTable; the in-memory class exposes what it was given, while the file class keeps
 * it in a private field. The file class stores configured namespaces as plain strings and routes
 * the interface's IList members to its concrete List properties.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnifiedAutomation.UaBase;

namespace FAST.UI.Communication.OPCUA
{
    /// <summary>
    /// Client configuration built in code (Settings.LoadDefaults). ConfiguredNamespaces lists the
    /// namespace URIs the configured node ids were written against; CurrentNamespaceTable holds the
    /// server's table once connected.
    /// </summary>
    public class ClientConfigurationInMemory : IClientConfiguration
    {
        public NamespaceTable ConfiguredNamespaces { get; set; }

        /// <summary>
        /// Stays null until CurrentNamespaceTable is assigned, so nothing may read it before the
        /// table has been handed over.
        /// </summary>
        public NamespaceTable CurrentNamespaces { get; private set; }

        public NamespaceTable CurrentNamespaceTable
        {
            // Setting from outside goes through this write-only property; reading back goes
            // through CurrentNamespaces, whose setter is private.
            set { CurrentNamespaces = value; }
        }

        public ConnectionData Connection { get; set; }
        public ClientSettings ClientSettings { get; set; }
        public TraceSettings TraceSettings { get; set; }
        /// <summary>
        /// These lists are plain settable references with no default, so each is null until code
        /// assigns it. The file variant instead starts every list empty.
        /// </summary>
        public IList<NodeId> ReadVariableIds { get; set; }
        public IList<NodeId> ReadCertificatesVariableIds { get; set; }
        public IList<NodeId> ReadWithIndexRangeVariableIds { get; set; }
        public IList<NodeId> RegisteredNodes { get; set; }
        public IList<WriteValue> WriteVariables { get; set; }
        public NodeId StructureToWriteId { get; set; }
        public MethodDescription Method { get; set; }
        public MethodDescription MethodGetUrnLanrovelBaseModelNamespaceIndex { get; set; }
        public MethodDescription MethodAddPariNode { get; set; }
        public MethodDescription MethodReadTrustList { get; set; }
        public MethodDescription MethodReadTrustListSize { get; set; }
        public MethodDescription MethodReadMaxTrustListSize { get; set; }
        public MethodDescription MethodOpenTrustList { get; set; }
        public MethodDescription MethodCloseTrustList { get; set; }
        public MethodDescription MethodReadRejectedList { get; set; }
        public MethodDescription MethodAddCertificate { get; set; }
        public MethodDescription MethodDeleteCertificate { get; set; }
        public MethodDescription MethodConnect { get; set; }
        public MethodDescription MethodDisconnect { get; set; }
        public MethodDescription MethodDeleteAllPairNodes { get; set; }
        public IList<NodeId> HistoryVariableIds { get; set; }
        public IList<NodeId> HistoryObjectIds { get; set; }
        public NodeId BrowseVariableId { get; set; }
        public NodeId EventId { get; set; }
        public NodeId EventOfTypeFilter { get; set; }
        public NodeId TranslateStartingNodeId { get; set; }
        public QualifiedName TranslateElement { get; set; }
    }

    /// <summary>
    /// Client configuration read from and saved to an XML file (Settings.LoadFromFile/SaveToFile).
    /// The XmlSerializer needs concrete lists, so the interface members are served from them.
    /// </summary>
    [XmlRoot("ClientConfiguration")]
    public class ClientConfigurationInFromFile : IClientConfiguration
    {
        /// <summary>
        /// XmlSerializer writes only public members, so this value never reaches the file and must
        /// be set again after each load.
        /// </summary>
        private NamespaceTable m_currentNamespaces;

        /// <summary>
        /// Keeps the write-only property out of the XML mapping.
        /// </summary>
        [XmlIgnore]
        public NamespaceTable CurrentNamespaceTable
        {
            set { m_currentNamespaces = value; }
        }

        /// <summary>
        /// The initialisers give the lists and the two settings objects a value, so a file that
        /// omits one of these elements still yields an empty list or a default object instead of
        /// null.
        /// </summary>
        public List<string> ConfiguredNamespaces { get; set; } = new List<string>();
        public ConnectionData Connection { get; set; } = new ConnectionData();
        public ClientSettings ClientSettings { get; set; } = new ClientSettings();
        /// <summary>
        /// Unlike its neighbours this has no initialiser, so it stays null when the file has no
        /// TraceSettings element.
        /// </summary>
        public TraceSettings TraceSettings { get; set; }
        public List<NodeId> ReadVariables { get; set; } = new List<NodeId>();
        public List<NodeId> ReadCertificatesVariables { get; set; } = new List<NodeId>();
        public List<NodeId> ReadWithIndexRangeVariables { get; set; } = new List<NodeId>();
        public List<NodeId> HistoryVariables { get; set; } = new List<NodeId>();
        public List<NodeId> HistoryObjects { get; set; } = new List<NodeId>();

        /// <summary>
        /// Excluded from the file, so right after loading this is the empty list made by the
        /// initialiser, and it is not saved either.
        /// </summary>
        [XmlIgnore]
        public List<WriteValue> WriteVariableList { get; set; } = new List<WriteValue>();

        public NodeId StructureToWriteId { get; set; }
        public MethodDescription Method { get; set; }
        public MethodDescription MethodGetUrnLanrovelBaseModelNamespaceIndex { get; set; }
        public MethodDescription MethodAddPariNode { get; set; }
        public MethodDescription MethodReadTrustList { get; set; }
        public MethodDescription MethodReadTrustListSize { get; set; }
        public MethodDescription MethodReadMaxTrustListSize { get; set; }
        public MethodDescription MethodOpenTrustList { get; set; }
        public MethodDescription MethodCloseTrustList { get; set; }
        public MethodDescription MethodReadRejectedList { get; set; }
        public MethodDescription MethodAddCertificate { get; set; }
        public MethodDescription MethodDeleteCertificate { get; set; }
        public MethodDescription MethodConnect { get; set; }
        public MethodDescription MethodDisconnect { get; set; }
        public MethodDescription MethodDeleteAllPairNodes { get; set; }
        public NodeId BrowseVariableId { get; set; }
        public NodeId EventId { get; set; }
        public NodeId EventOfTypeFilter { get; set; }
        public NodeId TranslateStartingNodeId { get; set; }

        /// <summary>
        /// Also excluded, so after loading it stays null until code sets it.
        /// </summary>
        [XmlIgnore]
        public QualifiedName TranslateElement { get; set; }

        /// <summary>
        /// These explicit members return the serialized List instances themselves, so items added
        /// through the interface appear in the XML the next time the object is serialized.
        /// </summary>
        IList<NodeId> IClientConfiguration.ReadVariableIds => ReadVariables;
        IList<NodeId> IClientConfiguration.ReadCertificatesVariableIds => ReadCertificatesVariables;
        IList<NodeId> IClientConfiguration.ReadWithIndexRangeVariableIds => ReadWithIndexRangeVariables;
        IList<WriteValue> IClientConfiguration.WriteVariables => WriteVariableList;
        IList<NodeId> IClientConfiguration.HistoryVariableIds => HistoryVariables;
        IList<NodeId> IClientConfiguration.HistoryObjectIds => HistoryObjects;
    }
}
