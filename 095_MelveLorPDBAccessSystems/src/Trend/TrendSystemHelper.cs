using MelveLor.PDB.Access.Systems.Trend.Helper.Archive;
using MelveLor.PDB.Access.Systems.Trend.Helper.Configuration;
using MelveLor.PDB.Access.Systems.Trend.Helper.Trend;
using MelveLor.PDB.Helper;

 namespace MelveLor.PDB.Access.Systems.Trend
{
    /// <summary>
    /// Helperclass for Trendsystemhandling.
    /// </summary>
    internal class TrendSystemHelper : IDataConnectNode, IDataConnectParameter, IDataConnectSubGroup, IDataConnectItem
    {
        private TrendSystem trendSystem;
        private MelveLor.PDB.Helper.ResourceHelper resTexts;
        private MelveLor.PDB.Access.Systems.Trend.Helper.Configuration.TrendConfigurationHelper trendConfigurationHelper;
        private MelveLor.PDB.Access.Systems.Trend.Helper.Archive.ArchiveHelper archiveHelper;
        private MelveLor.PDB.Access.Systems.Trend.Helper.Trend.TrendHelper trendHelper;
        private MelveLor.PDB.Access.Systems.Trend.Helper.Configuration.TrendConfigurationHelper TrendConfigurationHelper
        {
            // Helpers are created on first use and then reused, so each node type always talks to
            // the same helper instance.
            get { return trendConfigurationHelper ?? (trendConfigurationHelper = new MelveLor.PDB.Access.Systems.Trend.Helper.Configuration.TrendConfigurationHelper(this)); }
        }

        private MelveLor.PDB.Access.Systems.Trend.Helper.Archive.ArchiveHelper ArchiveHelper
        {
            get { return archiveHelper ?? (archiveHelper = new MelveLor.PDB.Access.Systems.Trend.Helper.Archive.ArchiveHelper(this)); }
        }

        private MelveLor.PDB.Access.Systems.Trend.Helper.Trend.TrendHelper TrendHelper
        {
            get { return trendHelper ?? (trendHelper = new MelveLor.PDB.Access.Systems.Trend.Helper.Trend.TrendHelper(this)); }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="trendSystem">TheTrendSystem.</param>
        /// <param name="resTexts">Resourcehelper.</param>
        internal TrendSystemHelper(TrendSystem trendSystem, MelveLor.PDB.Helper.ResourceHelper resTexts)
        {
            this.trendSystem = trendSystem;
            this.resTexts = resTexts;
        }

        /// <summary>
        /// Get SystemDefinition.
        /// </summary>
        internal TrendSystem TrendSystem
        {
            get { return trendSystem; }
        }

        /// <summary>
        /// Get Resourcehelper.
        /// </summary>
        internal MelveLor.PDB.Helper.ResourceHelper ResTexts
        {
            get { return resTexts; }
        }

        #region Designer functions

        /// <summary>
        /// Initialise the view nodes for the system.
        /// </summary>
        public void Initialize()
        {
            // Configuration
            Node configurationNode = new Node(TrendSystem.SystemType, NodeTypes.Parameter,
                ResTexts.GetText("DefinitionNode.Configuration"),
                "TrendSystemConfiguration", "MainTrend");
            // Symbol names are keys the editor looks up, so they must match its image names
            // exactly.
            configurationNode.Symbol = "TrendConfiguration";
            // The configuration node can only be changed, never added to or removed.
            configurationNode.Functions = EditFunctions.Change;
            TrendSystem.SystemRoot.AddSubNode(configurationNode);
            // Reading the parameters once here loads the configuration before the node is first
            // shown.
            TrendConfigurationHelper.GetParameterForView (configurationNode);
            // Archives
            Node archiveNode = new Node(TrendSystem.SystemType, NodeTypes.Group,
               ResTexts.GetText("DefinitionNode.Archives"),
               "Archives", "MainTrend");
            archiveNode.Symbol = "TrendSystem closed";
            archiveNode.SymbolSelected = "TrendSystem open";
            // Only Add is allowed on the archives node; new archives are created below it through
            // AddNode.
            archiveNode.Functions = EditFunctions.Add;
            TrendSystem.SystemRoot.AddSubNode(archiveNode);
            // The archive helper builds the existing archive nodes under this group.
            ArchiveHelper.Initialize(archiveNode);            
        }


        /// <summary>
        /// Adds a new view node for the system depending on parent viewnode key.
        /// </summary>
        /// <param name="viewNodeParentkey">  
        /// The viewNodeParentKey specifies the unique ID of the defined Nodes. 
        /// The parent ID have to fit for the new node to be added. 
        /// </param>
        /// <returns>new ViewNode otherwise null</returns>
        public Node AddNode(string viewNodeParentkey)
        {
            RootNode viewRootNode;
            Node viewNodeParent;
            viewRootNode = TrendSystem.SystemRoot;
            // The key must exist in the flat node list; an unknown key fails in the indexer rather
            // than returning null.
            viewNodeParent = viewRootNode.FlatNodes[viewNodeParentkey];
            // Only the archives group can take new children, so a request for any other parent
            // returns null.
            if (viewNodeParent.NodeType == NodeTypes.Group)
            {
                return ArchiveHelper.CreateNewViewNode(viewNodeParent);
            }
            return null;
        }


        /// <summary>
        /// Remove the view node for the system.
        /// </summary>
        /// <param name="viewNodeKey">The node to remove.</param>
        /// <returns>True if the node was deleted.</returns>
        public bool RemoveNode(string viewNodeKey)
        {
            RootNode viewRootNode = TrendSystem.SystemRoot;
            Node viewNodeDelete = viewRootNode.FlatNodes[viewNodeKey];
            // Only archive definition nodes can be removed; the configuration and archives nodes
            // always stay.
            if (viewNodeDelete.NodeType == NodeTypes.Definition)
            {
                return ArchiveHelper.RemoveViewNode(viewNodeDelete);
            }
            return false;
        }
        #endregion

        #region Dataconnectfunctions

        /// <summary>
        /// Get EditorTable for Parameter Views.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <returns>EditorTable of the Parameter Views.</returns>
        public EditorTable GetParameterEditorTableFromProjectFile(Node viewNode)
        {
            // Parameter nodes hold the system configuration, while Definition nodes are single
            // archives, so each goes to its own helper.
            if (viewNode.NodeType == NodeTypes.Parameter)
            {
                return TrendConfigurationHelper.GetParameterForView(viewNode);
            }
            else if (viewNode.NodeType == NodeTypes.Definition)
            {
                return ArchiveHelper.GetParameterForView(viewNode);
            }
            // Group nodes have no parameter table and get null here.
            return null;
        }

        /// <summary>
        /// Set EditorTable for Parameter Views.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <param name="editorTable">EditorTable.</param>
        public void SetParameterEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode.NodeType == NodeTypes.Parameter)
            {
                TrendConfigurationHelper.SetParameterFromView(viewNode, editorTable);
            }
            else if (viewNode.NodeType == NodeTypes.Definition)
            {
                ArchiveHelper.SetParameterFromView(viewNode, editorTable);
            }
        }

        /// <summary>
        /// Get EditorTable for sub group views.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <returns>EditorTable of the sub group views.</returns>
        public EditorTable GetSubGroupEditorTableFromProjectFile(Node viewNode)
        {
            if (viewNode.NodeType == NodeTypes.Group)
            {
                return ArchiveHelper.GetGroupsForView(viewNode);
            }
            return null;
        }

        /// <summary>
        /// Set EditorTable for sub group views.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <param name="editorTable">EditorTable.</param>
        public void SetSubGroupEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode.NodeType == NodeTypes.Group)
            {
                ArchiveHelper.SetGroupsFromView(viewNode, editorTable);
            }
        }

        /// <summary>
        /// Get EditorTable for item views.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <returns>EditorTable of the parameter views.</returns>
        public EditorTable GetItemEditorTableFromProjectFile(Node viewNode)
        {
            // The items of an archive are its trends, so Definition nodes hand off to the trend
            // helper rather than the archive helper.
            if (viewNode.NodeType == NodeTypes.Definition)
            {
                return TrendHelper.GetItemsForView(viewNode);
            }
            return null;
        }

        /// <summary>
        /// Set EditorTable for item views.
        /// </summary>
        /// <param name="viewNode">Node.</param>
        /// <param name="editorTable">EditorTable.</param>
        public void SetItemEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode.NodeType == NodeTypes.Definition)
            {
                TrendHelper.SetItemsFromView(viewNode, editorTable);
            }
        }
        #endregion
    }
}
