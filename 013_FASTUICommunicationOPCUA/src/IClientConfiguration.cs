/*
 * Declares what an OPC UA client needs to know before it acts: connection data, client and trace
 * settings, node ids to read, write, browse, watch for events and translate, and descriptions of
 * server methods to call. A caller can hand an implementation a namespace table through a
 * write-only property, so that configured node ids can be resolved against it.
 */
using System.Collections.Generic;
using UnifiedAutomation.UaBase;

namespace FAST.UI.Communication.OPCUA
{
    public interface IClientConfiguration
    {
        /// <summary>
        /// Set the current namespace table in case the configuration namespaces depends on it.
        /// </summary>
        NamespaceTable CurrentNamespaceTable 
        { 
            // Write-only, so a table can be pushed in but never read back through this interface.
            set; 
        }

        ConnectionData Connection { get; }
        ClientSettings ClientSettings { get; }
        TraceSettings TraceSettings { get; }

        IList<NodeId> ReadVariableIds { get; }

        IList<NodeId> ReadCertificatesVariableIds { get; }

        IList<NodeId> ReadWithIndexRangeVariableIds { get; }

        IList<WriteValue> WriteVariables { get; }
        NodeId StructureToWriteId { get; }
        /// <summary>
        /// Each MethodDescription pairs the object node that owns a method with the method node and
        /// the input arguments passed to the call.
        /// </summary>
        MethodDescription Method { get; }
        MethodDescription MethodGetUrnLanrovelBaseModelNamespaceIndex { get; }
        MethodDescription MethodAddPariNode { get; }
        MethodDescription MethodReadTrustList { get; }
        MethodDescription MethodReadTrustListSize { get; }
        MethodDescription MethodReadMaxTrustListSize { get; }
        MethodDescription MethodOpenTrustList { get; }
        MethodDescription MethodCloseTrustList { get; }
        MethodDescription MethodReadRejectedList { get; }
        MethodDescription MethodAddCertificate { get; }
        MethodDescription MethodDeleteCertificate { get; }
        MethodDescription MethodConnect { get; }
        MethodDescription MethodDisconnect { get; }
        MethodDescription MethodDeleteAllPairNodes { get; }
        IList<NodeId> HistoryVariableIds { get; }
        IList<NodeId> HistoryObjectIds { get; }
        NodeId BrowseVariableId { get; }
        NodeId EventId { get; }
        NodeId EventOfTypeFilter { get; }
        NodeId TranslateStartingNodeId { get; }
        QualifiedName TranslateElement { get; }
    }
}
