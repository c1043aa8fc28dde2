/*
 * Routes requests from the data access system's definition tree to one of thirteen helpers, chosen
 * by node type, each created lazily. Initialize builds the fixed collection nodes under the system
 * root and then lets helpers fill them. Adaptor nodes are added only when the project is not a
 * TelecontrolServer, and multiplexer nodes only when it is not an OPCServer. The other methods
 * read a node's type and forward to the matching helper: AddNode and the subgroup methods handle
 * collection nodes, RemoveNode and the parameter methods handle single entries and configuration
 * nodes, and the item methods handle nodes that hold item lists.
 */
using System.Reflection;

using MelveLor.PDB.Helper;
using MelveLor.PDB.Access.Systems.DataAccess.Helper.Channel;
using MelveLor.PDB.Access.Systems.DataAccess.Helper.Unit;
using MelveLor.PDB.Access.Systems.DataAccess.Helper.Variable;
using MelveLor.PDB.Access.Systems.DataAccess.Helper.Structure;
using MelveLor.PDB.Access.Systems.DataAccess.Helper.Adaptor;
using MelveLor.PDB.Access.Systems.DataAccess.Helper.Multiplexer;


using MelveLor.Development.Services;

namespace MelveLor.PDB.Access.Systems.DataAccess
{
    /// <summary>
    /// Implements all four data-connect interfaces in one object, so the single instance passed to
    /// each helper's constructor is the same object the tree calls into.
    /// </summary>
    internal class DataAccessSystemHelper : IDataConnectNode, IDataConnectParameter, IDataConnectSubGroup, IDataConnectItem
    {
        #region Private Fields

        /// <summary>
        /// Owning system; its SystemRoot holds the tree and the FlatNodes index that resolves view
        /// keys, and its ProjectEngine supplies the project type that decides which branches
        /// Initialize builds.
        /// </summary>
        private DataAccessSystem dataAccessSystem;

        /// <summary>
        /// Source of node captions, looked up by keys of the form "DefinitionNode.&lt;name&gt;".
        /// </summary>
        private ResourceHelper resTexts;

        /// <summary>
        /// Helper fields stay null until the matching property below is first read; only those
        /// properties assign them.
        /// </summary>
        private ChannelHelper channelHelper;
        private UnitClassHelper unitClassHelper;
        private UnitHelper unitHelper;
        private VariableGroupHelper variableGroupHelper;
        private StructureHelper structureHelper;
        private StructureMemberHelper structureMemberHelper;
        private VariableHelper variableHelper;

        private AdaptorConfigurationHelper adaptorConfigurationHelper;
        private AdaptorHelper adaptorHelper;
        private AdaptorItemHelper adaptorItemHelper;

        private MultiplexerConfigurationHelper multiplexerConfigurationHelper;
        private MultiplexerHelper multiplexerHelper;
        private MultiplexerItemHelper multiplexerItemHelper;

        #endregion Private Fields

        #region Internal Properties

        /// <summary>
        /// Each property creates its helper on first access, passing this instance, and caches it
        /// in the field, so later calls reuse one helper; for example, Initialize and a later
        /// AddNode on the Channels node share the same ChannelHelper.
        /// </summary>
        private ChannelHelper ChannelHelper
        {
            get { return channelHelper ?? (channelHelper = new ChannelHelper(this)); }
        }

        /// <summary>
        /// The internal properties let other classes of the assembly reach the same cached helper
        /// that this class dispatches to.
        /// </summary>
        internal UnitClassHelper UnitClassHelper
        {
            get { return unitClassHelper ?? (unitClassHelper = new UnitClassHelper(this)); }
        }

        private UnitHelper UnitHelper
        {
            get { return unitHelper ?? (unitHelper = new UnitHelper(this)); }
        }

        internal VariableGroupHelper VariableGroupHelper
        {
            get { return variableGroupHelper ?? (variableGroupHelper = new VariableGroupHelper(this)); }
        }

        internal StructureHelper StructureHelper
        {
            get { return structureHelper ?? (structureHelper = new StructureHelper(this)); }
        }

        private StructureMemberHelper StructureMemberHelper
        {
            get { return structureMemberHelper ?? (structureMemberHelper = new StructureMemberHelper(this)); }
        }
        private VariableHelper VariableHelper
        {
            get { return variableHelper ?? (variableHelper = new VariableHelper(this)); }
        }

        private AdaptorConfigurationHelper AdaptorConfigurationHelper
        {
            get { return adaptorConfigurationHelper ?? (adaptorConfigurationHelper = new AdaptorConfigurationHelper(this)); }
        }
        private AdaptorHelper AdaptorHelper
        {
            get { return adaptorHelper ?? (adaptorHelper = new AdaptorHelper(this)); }
        }
        internal AdaptorItemHelper AdaptorItemHelper
        {
            get { return adaptorItemHelper ?? (adaptorItemHelper = new AdaptorItemHelper(this)); }
        }

        private MultiplexerConfigurationHelper MultiplexerConfigurationHelper
        {
            get { return multiplexerConfigurationHelper ?? (multiplexerConfigurationHelper = new MultiplexerConfigurationHelper(this)); }
        }
        private MultiplexerHelper MultiplexerHelper
        {
            get { return multiplexerHelper ?? (multiplexerHelper = new MultiplexerHelper(this)); }
        }
        private MultiplexerItemHelper MultiplexerItemHelper
        {
            get { return multiplexerItemHelper ?? (multiplexerItemHelper = new MultiplexerItemHelper(this)); }
        }
        #endregion Internal Properties

        #region Constructor

        /// <summary>
        /// Only stores the references; no helper or node exists until Initialize or another
        /// interface method runs.
        /// </summary>
        internal DataAccessSystemHelper(DataAccessSystem dataAccessSystem, ResourceHelper resTexts)
        {
            this.dataAccessSystem = dataAccessSystem;
            this.resTexts = resTexts;
        }

        #endregion Constructor

        #region Internal Properties

        /// <summary>
        /// Expose the constructor arguments to code that holds this instance, such as the helpers
        /// created with it.
        /// </summary>
        internal DataAccessSystem DataAccessSystem
        {
            get { return dataAccessSystem; }
        }

        internal ResourceHelper ResTexts
        {
            get { return resTexts; }
        }

        #endregion Internal Properties

        #region Interface IDataConnectNode

        /// <summary>
        /// Initialize the definition tree with all the nodes belonging to this system
        /// </summary>
        public void Initialize()
        {
            // Initializing variable nodes
            Node tmpNode;

            // Fixed nodes come first; the last constructor argument is either "MainDataAccess" or
            // the key of a node added earlier here (InternalVars names "Channels", the unit class
            // nodes name "UnitClasses"), so each node is added after the one it names.
            Node nodChannels = new Node(SystemTypes.DataAccess, NodeTypes.Channels, resTexts.GetText("DefinitionNode.Channels"), "Channels", "MainDataAccess");
            nodChannels.Symbol = "ItemChannels closed";
            nodChannels.SymbolSelected = "ItemChannels open";
            // Collection nodes get CopyNode; the internal variables node gets ExportItems instead,
            // while the UnitClasses parent and both configuration nodes get no Functions value
            // here.
            nodChannels.Functions = EditFunctions.CopyNode;
            dataAccessSystem.SystemRoot.AddSubNode(nodChannels);

            Node nodeInternChannels = new Node(SystemTypes.DataAccess, NodeTypes.ItemSystemDataproxyVariables, resTexts.GetText("DefinitionNode.InternalVars"), "InternalVars", "Channels");
            nodeInternChannels.Symbol = "ItemIntern closed";
            nodeInternChannels.SymbolSelected = "ItemIntern open";
            nodeInternChannels.Functions = EditFunctions.ExportItems;
            dataAccessSystem.SystemRoot.AddSubNode(nodeInternChannels);

            Node nodGroups = new Node(SystemTypes.DataAccess, NodeTypes.VariableGroups, resTexts.GetText("DefinitionNode.Groups"), "Groups", "MainDataAccess");
            nodGroups.Symbol = "ItemGroups closed";
            nodGroups.SymbolSelected = "ItemGroups open";
            nodGroups.Functions = EditFunctions.CopyNode;
            dataAccessSystem.SystemRoot.AddSubNode(nodGroups);

            tmpNode = new Node(SystemTypes.DataAccess, NodeTypes.UnitClasses, resTexts.GetText("DefinitionNode.UnitClasses"), "UnitClasses", "MainDataAccess");
            tmpNode.Symbol = "ItemUnitClasses closed";
            tmpNode.SymbolSelected = "ItemUnitClasses open";
            dataAccessSystem.SystemRoot.AddSubNode(tmpNode);

            Node nodVD;
            // Both unit class nodes sit under UnitClasses and are filled at the end by the one
            // cached UnitClassHelper.
            nodVD = new Node(SystemTypes.DataAccess, NodeTypes.UnitClassesVD, resTexts.GetText("DefinitionNode.UnitClassesVD"), "UnitClassesVD", "UnitClasses");
            nodVD.Symbol = "ItemUnitClasses closed";
            nodVD.SymbolSelected = "ItemUnitClasses open";
            nodVD.Functions = EditFunctions.CopyNode;
            dataAccessSystem.SystemRoot.AddSubNode(nodVD);

            Node nodLD;
            nodLD = new Node(SystemTypes.DataAccess, NodeTypes.UnitClassesLD, resTexts.GetText("DefinitionNode.UnitClassesLD"), "UnitClassesLD", "UnitClasses");
            nodLD.Symbol = "ItemUnitClasses closed";
            nodLD.SymbolSelected = "ItemUnitClasses open";
            nodLD.Functions = EditFunctions.CopyNode;
            dataAccessSystem.SystemRoot.AddSubNode(nodLD);

            tmpNode = new Node(SystemTypes.DataAccess, NodeTypes.Structures, resTexts.GetText("DefinitionNode.Structures"), "Structures", "MainDataAccess");
            tmpNode.Symbol = "ItemStructures closed";
            tmpNode.SymbolSelected = "ItemStructures open";
            tmpNode.Functions = EditFunctions.CopyNode;
            dataAccessSystem.SystemRoot.AddSubNode(tmpNode);

            // Channels are filled once all unconditional nodes exist and before either
            // project-type-dependent branch is added.
            ChannelHelper.Initialize(nodChannels);

            // Adaptor nodes are built for every project type except TelecontrolServer; in such a
            // project this method adds no TyconItemadaptors or configuration node.
            if (dataAccessSystem.ProjectEngine.ProjectInfo.ProjectType != ProjectTypes.TelecontrolServer)
            {
                Node nodAdaptors;

                nodAdaptors = new Node(SystemTypes.DataAccess, NodeTypes.TyconItemadaptors, resTexts.GetText("DefinitionNode.Itemadaptor"), "Itemadaptors", "MainDataAccess");
                nodAdaptors.Symbol = "ItemAdapters closed";
                nodAdaptors.SymbolSelected = "ItemAdapters open";
                nodAdaptors.Functions = EditFunctions.CopyNode;
                dataAccessSystem.SystemRoot.AddSubNode(nodAdaptors);

                Node nodNewAdaptors;
                nodNewAdaptors = new Node(SystemTypes.DataAccess, NodeTypes.TyconItemadaptorConfiguration, resTexts.GetText("DefinitionNode.ItemadaptorConfiguration"), "ItemadaptorConfiguration", "Itemadaptors");
                nodNewAdaptors.Symbol = "ItemAdapterConfiguration";
                dataAccessSystem.SystemRoot.AddSubNode(nodNewAdaptors);
                // The returned table is not used here.
                AdaptorConfigurationHelper.GetParameterForView(nodNewAdaptors);
                AdaptorHelper.Initialize(nodAdaptors);
            }

            // Multiplexer nodes are built for every project type except OPCServer, so a project of
            // neither server type gets both the adaptor and the multiplexer branch.
            if (dataAccessSystem.ProjectEngine.ProjectInfo.ProjectType != ProjectTypes.OPCServer)
            {
                Node nodMultiplexers;

                nodMultiplexers = new Node(SystemTypes.DataAccess, NodeTypes.ProfiTyconMultiplexers, resTexts.GetText("DefinitionNode.Multiplexer"), "Multiplexers", "MainDataAccess");
                nodMultiplexers.Symbol = "ItemMultiplexers closed";
                nodMultiplexers.SymbolSelected = "ItemMultiplexers open";
                nodMultiplexers.Functions = EditFunctions.CopyNode;
                dataAccessSystem.SystemRoot.AddSubNode(nodMultiplexers);

                Node nodNewMultiplexers;
                nodNewMultiplexers = new Node(SystemTypes.DataAccess, NodeTypes.ProfiTyconMultiplexerConfiguration, resTexts.GetText("DefinitionNode.MultiplexerConfiguration"), "MultiplexerConfiguration", "Multiplexers");
                nodNewMultiplexers.Symbol = "ItemMultiplexerConfiguration";
                dataAccessSystem.SystemRoot.AddSubNode(nodNewMultiplexers);
                MultiplexerConfigurationHelper.GetParameterForView(nodNewMultiplexers);
                MultiplexerHelper.Initialize(nodMultiplexers);
            }            

            // Helpers run after all nodes are added; the LD node is filled before the VD node,
            // both by the same UnitClassHelper.
            UnitClassHelper.Initialize(nodLD);
            UnitClassHelper.Initialize(nodVD);

            VariableGroupHelper.Initialize(nodGroups);
            // tmpNode here holds the Structures node, its last assignment; assigning tmpNode again
            // anywhere above this call would hand StructureHelper a different node.
            StructureHelper.Initialize(tmpNode);
        }

        /// <summary>
        /// Creates a child under a collection node: the key resolves through FlatNodes to the
        /// parent, whose type picks the helper; for example, a Channels key leads to
        /// ChannelHelper.CreateNewViewNode. Any other parent type, such as a single Channel, a
        /// configuration node or the internal variables node, returns null, and callers must handle
        /// that.
        /// </summary>
        public Node AddNode(string viewNodeParentkey)
        {
            Node actNode;
            Node newNode;

            actNode = dataAccessSystem.SystemRoot.FlatNodes[viewNodeParentkey];

            switch (actNode.NodeType)
            {
                case NodeTypes.Channels:
                    newNode = ChannelHelper.CreateNewViewNode(actNode);
                    return newNode;

                // The helper receives the actual parent node, so additions to either unit class
                // collection go through one method with different parents.
                case NodeTypes.UnitClassesVD:
                case NodeTypes.UnitClassesLD:
                    newNode = UnitClassHelper.CreateNewViewNode(actNode);
                    return newNode;

                case NodeTypes.VariableGroups:
                    newNode = VariableGroupHelper.CreateNewViewNode(actNode);
                    return newNode;

                case NodeTypes.Structures:
                    newNode = StructureHelper.CreateNewViewNode(actNode);
                    return newNode;

                case NodeTypes.TyconItemadaptors:
                    newNode = AdaptorHelper.CreateNewViewNode(actNode);
                    return newNode;

                case NodeTypes.ProfiTyconMultiplexers:
                    newNode = MultiplexerHelper.CreateNewViewNode(actNode);
                    return newNode;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Removes nodes, if appropriate from the model and from the view
        /// </summary>
        /// <param name="viewNodeKey">NodeKey of the view</param>
        public bool RemoveNode(string viewNodeKey)
        {
            Node actNode;

            actNode = dataAccessSystem.SystemRoot.FlatNodes[viewNodeKey];

            // Dispatch uses the node's own single-entry type, not the parent collection type that
            // AddNode switches on; channel, statistic variable and OPC item member entries all go
            // to ChannelHelper, and unit entries go to UnitClassHelper rather than UnitHelper.
            switch (actNode.NodeType)
            {   
                case NodeTypes.VariableGroup:
                    return VariableGroupHelper.RemoveViewNode(actNode);

                case NodeTypes.Channel:
                case NodeTypes.StatisticVariable:                
                case NodeTypes.OPCItemMember:
                    return ChannelHelper.RemoveViewNode(actNode);

                case NodeTypes.UnitLD:
                case NodeTypes.UnitVD:
                    return UnitClassHelper.RemoveViewNode(actNode);

                case NodeTypes.TyconItemadaptor:
                    return AdaptorHelper.RemoveViewNode(actNode);

                case NodeTypes.ProfiTyconMultiplexer:
                    return MultiplexerHelper.RemoveViewNode(actNode);

                case NodeTypes.Structure:
                    return StructureHelper.RemoveViewNode(actNode);

                // Variable groups collections and configuration nodes are not handled
                // here and fall to this error path.
                default:
                    // Unknown types are logged with the current method obtained by reflection and
                    // reported as false, so the caller sees that nothing was removed.
                    string text = string.Format("AlarmSystem.RemoveNode: Unknown NodeType --> NodeType = {0}", actNode.NodeType.ToString());
                    ErrLog.Log(MethodBase.GetCurrentMethod(), text);
                    return false;
            }
        }
        #endregion IDataConnectNode

        #region IDataConnectParameter Members

        /// <summary>
        /// Returns a EditorTable for the ListView from ProjectFile
        /// </summary>
        /// <param name="viewNode">Node to show data of</param>
        public EditorTable GetParameterEditorTableFromProjectFile(Node viewNode)
        {
            // Get the parameter
            if (viewNode.NodeType == NodeTypes.Channel || viewNode.NodeType == NodeTypes.StatisticVariable || viewNode.NodeType == NodeTypes.OPCItemMember)
            {
                // The tests run in order and return at the first match; a node has one type, so at
                // most one helper is asked. Collection nodes such as Channels or Structures match
                // nothing and get null, because their tables come from the subgroup methods.
                return ChannelHelper.GetParameterForView(viewNode);
            }

            if (viewNode.NodeType == NodeTypes.UnitLD || viewNode.NodeType == NodeTypes.UnitVD)
            {
                return UnitClassHelper.GetParameterForView(viewNode);
            }

            if (viewNode.NodeType == NodeTypes.VariableGroup)
            {
                return VariableGroupHelper.GetParameterForView(viewNode);
            }

            if (viewNode.NodeType == NodeTypes.Structure)
            {
                return StructureHelper.GetParameterForView(viewNode);
            }

            if (viewNode.NodeType == NodeTypes.TyconItemadaptorConfiguration)
            {
                return AdaptorConfigurationHelper.GetParameterForView(viewNode);
            }

            if (viewNode.NodeType == NodeTypes.TyconItemadaptor)
            {
                return AdaptorHelper.GetParameterForView(viewNode);
            }

            // Only this pair uses else if; a node type cannot match both, so the result is the
            // same as with separate ifs.
            if (viewNode.NodeType == NodeTypes.ProfiTyconMultiplexerConfiguration)
            {
                return MultiplexerConfigurationHelper.GetParameterForView(viewNode);
            }
            else if (viewNode.NodeType == NodeTypes.ProfiTyconMultiplexer)
            {
                return MultiplexerHelper.GetParameterForView(viewNode);
            }

            // Reached for every type not listed above, including ItemSystemDataproxyVariables,
            // which supplies only item data.
            return null;
        }

        /// <summary>
        /// Set the parameter for this node to the project file
        /// </summary>
        /// <param name="viewNode">Node to set parameter for</param>
        /// <param name="editorTable">List to transform to paramter list</param>
        public void SetParameterEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            // Set the parameter
            if (viewNode.NodeType == NodeTypes.Channel || viewNode.NodeType == NodeTypes.StatisticVariable || viewNode.NodeType == NodeTypes.OPCItemMember)
            {
                // Unlike the getter, the branches do not return, but a node has one type, so at
                // most one helper writes, and it is the same helper the getter used for that type.
                // Unlisted types are ignored without the log entry that RemoveNode writes.
                ChannelHelper.SetParameterFromView(viewNode, editorTable);
            }

            if (viewNode.NodeType == NodeTypes.UnitLD || viewNode.NodeType == NodeTypes.UnitVD)
            {
                UnitClassHelper.SetParameterFromView(viewNode, editorTable);
            }

            if (viewNode.NodeType == NodeTypes.VariableGroup)
            {
                VariableGroupHelper.SetParameterFromView(viewNode, editorTable);
            }

            if (viewNode.NodeType == NodeTypes.Structure)
            {
                StructureHelper.SetParameterFromView(viewNode, editorTable);
            }

            if (viewNode.NodeType == NodeTypes.TyconItemadaptorConfiguration)
            {
                AdaptorConfigurationHelper.SetParameterFromView(viewNode, editorTable);
            }

            if (viewNode.NodeType == NodeTypes.TyconItemadaptor)
            {
                AdaptorHelper.SetParameterFromView(viewNode, editorTable);
            }

            if (viewNode.NodeType == NodeTypes.ProfiTyconMultiplexerConfiguration)
            {
                MultiplexerConfigurationHelper.SetParameterFromView(viewNode, editorTable);
            }

            if (viewNode.NodeType == NodeTypes.ProfiTyconMultiplexer)
            {
                MultiplexerHelper.SetParameterFromView(viewNode, editorTable);
            }
        }

        #endregion IDataConnectParameter Members

        #region IDataConnectSubGroup Members

        /// <summary>
        /// Handles the same six collection types as AddNode and returns each helper's group table;
        /// single entries, the UnitClasses parent and the internal variables node get null.
        /// </summary>
        public EditorTable GetSubGroupEditorTableFromProjectFile(Node viewNode)
        {
            switch (viewNode.NodeType)
            {
                case NodeTypes.Channels:
                    return ChannelHelper.GetGroupsForView(viewNode);

                case NodeTypes.UnitClassesVD:
                case NodeTypes.UnitClassesLD:
                    return UnitClassHelper.GetGroupsForView(viewNode);

                case NodeTypes.VariableGroups:
                    return VariableGroupHelper.GetGroupsForView(viewNode);

                case NodeTypes.Structures:
                    return StructureHelper.GetGroupsForView(viewNode);

                case NodeTypes.TyconItemadaptors:
                    return AdaptorHelper.GetGroupsForView(viewNode);

                case NodeTypes.ProfiTyconMultiplexers:
                    return MultiplexerHelper.GetGroupsForView(viewNode);

                default:
                    return null;
            }
        }

        public void SetSubGroupEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            // Mirrors the getter case for case; types without a case leave the switch and nothing
            // is written.
            switch (viewNode.NodeType)
            {
                case NodeTypes.Channels:
                    ChannelHelper.SetGroupsFromView(viewNode, editorTable);
                    break;

                case NodeTypes.UnitClassesVD:
                case NodeTypes.UnitClassesLD:
                    UnitClassHelper.SetGroupsFromView(viewNode, editorTable);
                    break;

                case NodeTypes.VariableGroups:
                    VariableGroupHelper.SetGroupsFromView(viewNode, editorTable);
                    break;

                case NodeTypes.Structures:
                    StructureHelper.SetGroupsFromView(viewNode, editorTable);
                    break;

                case NodeTypes.TyconItemadaptors:
                    AdaptorHelper.SetGroupsFromView(viewNode, editorTable);
                    break;

                case NodeTypes.ProfiTyconMultiplexers:
                    MultiplexerHelper.SetGroupsFromView(viewNode, editorTable);
                    break;
            }
        }

        #endregion IDataConnectSubGroup Members

        #region IDataConnectItem Members

        /// <summary>
        /// Returns a EditorTable for the ListView from ProjectFile
        /// </summary>
        /// <param name="viewNode">Node of which to retrieve data</param>
        public EditorTable GetItemEditorTableFromProjectFile(Node viewNode)
        {
            // Item tables come from helpers other than the parameter helpers: units from
            // UnitHelper, structure members from StructureMemberHelper, channel-type entries from
            // VariableHelper. For example, a Channel node shows its parameters from ChannelHelper
            // but its item list from VariableHelper.
            switch (viewNode.NodeType)
            {
                case NodeTypes.UnitVD:
                case NodeTypes.UnitLD:
                    return UnitHelper.GetItemsForView(viewNode);

                case NodeTypes.Structure:
                    return StructureMemberHelper.GetItemsForView(viewNode);

                // The internal variables node is handled here as an item source, although AddNode and
                // RemoveNode have no case for it.
                case NodeTypes.ItemSystemDataproxyVariables:
                case NodeTypes.Channel:
                case NodeTypes.StatisticVariable:
                case NodeTypes.OPCItemMember:
                    return VariableHelper.GetItemsForView(viewNode);

                case NodeTypes.TyconItemadaptor:
                    return AdaptorItemHelper.GetItemsForView(viewNode);

                case NodeTypes.ProfiTyconMultiplexer:
                    return MultiplexerItemHelper.GetItemsForView(viewNode);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Set the items for this node to the project file
        /// </summary>
        /// <param name="viewNode">Nodes of which to transform data to the ProjectFile</param>
        /// <param name="editorTable">List to transform</param>
        public void SetItemEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            // Each type is written through the same helper the getter read it from, so an edited
            // table returns to the helper that produced it; other types are ignored.
            switch (viewNode.NodeType)
            {
                case NodeTypes.UnitVD:
                case NodeTypes.UnitLD:
                    UnitHelper.SetItemsFromView(viewNode, editorTable);
                    break;

                case NodeTypes.Structure:
                    StructureMemberHelper.SetItemsFromView(viewNode, editorTable);
                    break;

                case NodeTypes.ItemSystemDataproxyVariables:
                case NodeTypes.Channel:
                case NodeTypes.StatisticVariable:
                case NodeTypes.OPCItemMember:
                    VariableHelper.SetItemsFromView(viewNode, editorTable);
                    break;

                case NodeTypes.TyconItemadaptor:
                    AdaptorItemHelper.SetItemsFromView(viewNode, editorTable);
                    break;

                case NodeTypes.ProfiTyconMultiplexer:
                    MultiplexerItemHelper.SetItemsFromView(viewNode, editorTable);
                    break;
            }
        }

        #endregion IDataConnectItem Members
    }
}
