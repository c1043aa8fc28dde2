/*
 * Links the trend system's view tree to the project file model and mirrors its archives into the
 * language system. The constructor fetches the trend and language systems from the project file
 * and creates an archive helper and a trend helper, both holding this instance. Initialize adds an
 * "Archives" folder under the trend root and lets the archive helper fill it. Editor calls are
 * routed by node type: the Archives folder goes to the archive helper for new nodes and subgroups,
 * an Archive node to the archive helper for parameters and removal and to the trend helper for
 * items. Any other type gets null, false or no action. InsertTextGroupViewNodes must run before
 * AddArchiveTextNode, which uses the group node it stores.
 */
using System.Collections.Generic;
using RaldeRen.PDB.TORTABEX.Systems.Language;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using MelveLor.PDB.Helper;
using MelveLor.PDB;
using RaldeRen.PDB.TORTABEX.Systems.Language.Helper;
using MelveLor.Development.Services;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Trend.Helper
{
    internal class TrendSystemHelper : IDataConnectNode, IDataConnectParameter, IDataConnectSubGroup, IDataConnectItem
    {
        /// <summary>
        /// Owning system; gives access to DBConnect, the system type and the view tree root.
        /// </summary>
        private TrendSystem trendSystem;
        private ResourceHelper resTexts;
        /// <summary>
        /// Fetched once in the constructor; the property returns this same instance on every call.
        /// </summary>
        private RaldeRen.ProjectFileModel.TrendSystem newPdbTrendSystem;
        internal RaldeRen.ProjectFileModel.TrendSystem NewPdbTrendSystem => newPdbTrendSystem;

        private RaldeRen.ProjectFileModel.LanguageSystem newPdbLanguageSystem;
        internal RaldeRen.ProjectFileModel.LanguageSystem NewPdbLanguageSystem => newPdbLanguageSystem;

        /// <summary>
        /// Evaluated on each access through the project system helper, so it follows the current
        /// developer language rather than one cached at construction.
        /// </summary>
        internal RaldeRen.ProjectFileModel.Language DeveloperLanguage => this.trendSystem.DBConnect.GetProjectSystemHelper().DeveloperLanguage;

        Archive.ArchiveHelper archiveHelper;
        Trend.TrendHelper trendHelper;

        internal TrendSystem TrendSystem { get => this.trendSystem; }
        internal ResourceHelper ResTexts { get => this.resTexts; }

        internal TrendSystemHelper(TrendSystem trendSystem, ResourceHelper resTexts)
        {
            this.trendSystem = trendSystem;
            this.resTexts = resTexts;

            this.newPdbTrendSystem = this.trendSystem.DBConnect.ProjectFile.GetSystem<RaldeRen.ProjectFileModel.TrendSystem>();
            this.newPdbLanguageSystem = this.trendSystem.DBConnect.ProjectFile.GetSystem<RaldeRen.ProjectFileModel.LanguageSystem>();

            // Created after both project file systems are fetched, so these fields are already set
            // when the helpers receive this instance.
            this.archiveHelper = new Archive.ArchiveHelper(this);
            this.trendHelper = new Trend.TrendHelper(this);
        }

        /// <summary>
        /// Text-group root for the trend system in the language tree; it stays null until
        /// InsertTextGroupViewNodes runs with a language helper present.
        /// </summary>
        Node viewNodeTextGroupTrendSystem;
        /// <summary>
        /// Returns the stored group node, or its previous value (null at first) when no language
        /// helper exists.
        /// </summary>
        internal Node InsertTextGroupViewNodes()
        {
            LanguageSystemHelper languageHelper = this.TrendSystem.DBConnect.GetLanguageSystemHelper();
            // Without a language system helper no text nodes are built at all.
            if (languageHelper != null)
            {
                // Start - Create root
                viewNodeTextGroupTrendSystem = languageHelper.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode
                    (
                    SystemTypes.Trend,
                    NodeTypes.TextGroup,
                    "MainLanguage",
                    this.NewPdbTrendSystem.GetHierarchicalItemKey(),
                    this.NewPdbTrendSystem.GetHierarchicalItemKey(),
                    languageHelper.ResTexts.GetText("MainGroup.ArchiveSystem"),
                    EditFunctions.None,
                    400,
                    "LanguageTrend",
                    "LanguageTrend"
                    );

                // The group node goes under the language system's root, and its Key becomes the
                // parent key for every archive node below.
                languageHelper.LanguageSystem.SystemRoot.AddSubNode(viewNodeTextGroupTrendSystem);
                // End - Create root

                foreach (var item in this.NewPdbTrendSystem.Archives)
                {
                    // One node per archive, keyed by the archive's hierarchical key and captioned
                    // with its name; two archives give two nodes under the group.
                    Node childViewNodeDiagnosticSystem = languageHelper.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode
                        (
                        SystemTypes.Trend,
                        NodeTypes.Archive,
                        viewNodeTextGroupTrendSystem.Key,
                        item.GetHierarchicalItemKey(),
                        item.Name,
                        item.Name,
                        EditFunctions.None,
                        0,
                        "LanguageTrend",
                        "LanguageTrend"
                        );

                    // Each archive node is added to the same language system root as the group
                    // node.
                    languageHelper.LanguageSystem.SystemRoot.AddSubNode(childViewNodeDiagnosticSystem);
                }
            }

            return viewNodeTextGroupTrendSystem;
        }

        /// <summary>
        /// Collects the localizable texts of an archive view node: the archive's own name first,
        /// then each of its trends in collection order, each with its attached parameters; an
        /// archive with two trends yields three entries, and any other node type or unknown key
        /// yields an empty list.
        /// </summary>
        internal System.Collections.Generic.List<LocalizedSystemTextInfo> GetTextDefinitions(Node viewNode)
        {
            List<LocalizedSystemTextInfo> localizedSystemTextInfos = new List<LocalizedSystemTextInfo>();

            // Node type and item key are read from the DB parameters stored on the view node, not
            // from the node's own properties.
            NodeTypes nodeType = (NodeTypes)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "NodeType");
            string nodeKey = (string)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "HierarchicalItemKey");

            if (nodeType == NodeTypes.Archive)
            {
                // Resolved through the trend system's parent, so the key is looked up across the
                // project; the as-cast gives null when the key names a different kind of item.
                var trendArchive = this.NewPdbTrendSystem.Parent.GetHierarchicalItem(nodeKey) as RaldeRen.ProjectFileModel.TrendArchive;
                if (trendArchive != null)
                {
                    localizedSystemTextInfos.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(this.DeveloperLanguage, trendArchive.LocalizableName, true), trendArchive.AttachedParameters));

                    foreach (var trend in trendArchive.Trends)
                    {
                        localizedSystemTextInfos.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(this.DeveloperLanguage, trend.LocalizableName, true), trend.AttachedParameters));
                    }
                }
            }

            return localizedSystemTextInfos;
        }

        /// <summary>
        /// Add new text node for the archive.
        /// </summary>
        /// <param name="trendArchive">archive instance</param>
        /// <param name="withEvent">indicate whether events should be fired.</param>
        internal Node AddArchiveTextNode(TrendArchive trendArchive, bool withEvent = false)
        {
            // Needs InsertTextGroupViewNodes to have run first, since the new node's parent key is
            // taken from the stored group node.
            LanguageSystemHelper languageHelper = this.trendSystem.DBConnect.GetLanguageSystemHelper();

            Node node = null;

            // Returns null when no language helper exists.
            if (languageHelper != null)
            {
                node = languageHelper.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode
                    (
                    SystemTypes.Trend,
                    NodeTypes.Archive,
                    this.viewNodeTextGroupTrendSystem.Key,
                    trendArchive.GetHierarchicalItemKey(),
                    trendArchive.Name,
                    trendArchive.Name,
                    EditFunctions.None,
                    0,
                    "LanguageTrend",
                    "LanguageTrend"
                    );

                languageHelper.LanguageSystem.SystemRoot.AddSubNode(node);

                // The added event is raised only on request, with the TextGroup system type and
                // the new node's key; it defaults to off.
                if (withEvent)
                    languageHelper.LanguageSystem.OnAfterNodeAdded(new NodeEventArgs(SystemTypes.TextGroup, node.Key));
            }
            return node;
        }

        /// <summary>
        /// Remove text node for the archive.
        /// </summary>
        /// <param name="trendArchive">archive instance</param>
        internal void RemoveAlarmGroupTextNode(TrendArchive trendArchive)
        {
            LanguageSystemHelper languageHelper = this.TrendSystem.DBConnect.GetLanguageSystemHelper();

            if (languageHelper != null)
            {
                // Removes by the archive's hierarchical key, the same value passed when its text
                // node was created.
                languageHelper.TextGroupHelper.groupDefinitionHelper.RemoveSystemViewNode(trendArchive.GetHierarchicalItemKey());
            }
        }

        /// <summary>
        /// Initialize trend system
        /// </summary>
        public void Initialize()
        {
            // Initialize archive
            Node archiveFolderViewNode = new Node(this.trendSystem.SystemType, NodeTypes.Archives, this.ResTexts.GetText("DefinitionNode.Archives"), "Archives", TrendSystem.ROOTNODE_KEY);
            archiveFolderViewNode.Symbol = "TrendSystem closed";
            archiveFolderViewNode.SymbolSelected = "TrendSystem open";
            // Only New is offered on the folder; AddNode answers it by creating an archive under
            // this folder.
            archiveFolderViewNode.Functions = EditFunctions.New;

            this.trendSystem.SystemRoot.AddSubNode(archiveFolderViewNode);

            // The archive helper fills the folder once it is attached to the trend root.
            this.archiveHelper.Initialize(archiveFolderViewNode);
        }

        /// <summary>
        /// Create a new archive view node
        /// </summary>
        /// <param name="viewNodeParentkey">parent node key</param>
        /// <returns>view node</returns>
        public Node AddNode(string viewNodeParentkey)
        {
            // New nodes can be created only under the Archives folder; any other parent returns
            // null.
            Node viewNodeParent = this.trendSystem.SystemRoot.FlatNodes[viewNodeParentkey];

            if (viewNodeParent.NodeType == NodeTypes.Archives)
            {
                return this.archiveHelper.CreateNewViewNode(viewNodeParent);
            }

            return null;
        }

        /// <summary>
        /// Delete archive
        /// </summary>
        /// <param name="viewNodeKey">archive viewNode key</param>
        public bool RemoveNode(string viewNodeKey)
        {
            Node viewNode = this.trendSystem.SystemRoot.FlatNodes[viewNodeKey];

            // Only Archive nodes can be removed; any other type is logged at Information level and
            // reported as false.
            if (viewNode.NodeType == NodeTypes.Archive)
            {
                return this.archiveHelper.RemoveViewNode(viewNode);
            }
            else
            {
                string errMsg = string.Format("ArchiveSystem.RemoveNode: Unknown NodeType --> NodeType = {0}", viewNode.NodeType.ToString());
                ErrLog.Log(System.Reflection.MethodBase.GetCurrentMethod(), errMsg, ErrorType.Information);
                return false;
            }
        }

        /// <summary>
        /// Get view node parameter edit table
        /// </summary>
        /// <param name="viewNode">view node</param>
        /// <returns></returns>
        public EditorTable GetParameterEditorTableFromProjectFile(Node viewNode)
        {
            // A null node gives no table.
            if (viewNode == null)
                return null;

            if (viewNode.NodeType == NodeTypes.Archive)
            {
                // Parameters exist only on a single archive; the folder has none.
                return this.archiveHelper.GetParameterForView(viewNode);
            }

            return null;
        }

        /// <summary>
        /// Save view node parameter edit table
        /// </summary>
        /// <param name="viewNode">view node</param>
        /// <param name="editorTable">edit table</param>
        public void SetParameterEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            // A null node is ignored silently.
            if (viewNode == null)
                return;

            if (viewNode.NodeType == NodeTypes.Archive)
            {
                this.archiveHelper.SetParameterFromView(viewNode, editorTable);
            }
        }

        /// <summary>
        /// Get view node subgroup edit table
        /// </summary>
        /// <param name="viewNode">view node</param>
        /// <returns></returns>
        public EditorTable GetSubGroupEditorTableFromProjectFile(Node viewNode)
        {
            if (viewNode == null)
                return null;

            // Subgroups are shown on the Archives folder, listing its archives through the archive
            // helper.
            if (viewNode.NodeType == NodeTypes.Archives)
            {
                return this.archiveHelper.GetGroupsForView(viewNode);
            }

            return null;
        }

        /// <summary>
        /// Save view node subgroup edit table
        /// </summary>
        /// <param name="viewNode">view node</param>
        /// <param name="editorTable">edit table</param>
        public void SetSubGroupEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode == null)
                return;

            if (viewNode.NodeType == NodeTypes.Archives)
            {
                this.archiveHelper.SetGroupsFromView(viewNode, editorTable);
            }
        }

        /// <summary>
        /// Get view node item edit table
        /// </summary>
        /// <param name="viewNode">view node</param>
        /// <returns></returns>
        public EditorTable GetItemEditorTableFromProjectFile(Node viewNode)
        {
            if (viewNode == null)
                return null;

            // Items of an archive node are its trends, so this goes to the trend helper rather
            // than the archive helper.
            if (viewNode.NodeType == NodeTypes.Archive)
            {
                return this.trendHelper.GetItemsForView(viewNode);
            }

            return null;
        }

        /// <summary>
        /// Save view node item edit table
        /// </summary>
        /// <param name="viewNode">view node</param>
        /// <param name="editorTable">edit table</param>
        public void SetItemEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode == null)
                return;

            // Saving mirrors reading: only Archive nodes write item tables, through the trend
            // helper.
            if (viewNode.NodeType == NodeTypes.Archive)
            {
                this.trendHelper.SetItemsFromView(viewNode, editorTable);
            }
        }
    }
}
