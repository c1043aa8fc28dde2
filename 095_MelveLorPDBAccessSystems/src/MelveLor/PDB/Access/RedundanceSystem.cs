/*
 * Builds a fixed redundancy branch that cannot be edited. The constructor creates the localized
 * root node keyed MainRedundance and a RedundanceSystemHelper. InitializeGroups itself adds two
 * child nodes, a configuration node and a replication-items node, directly under the root. The add
 * and remove overrides return null or false, and the table overrides return null or do nothing.
 * This matches EditFunctions.None, which is set on both child nodes.
 */
using MelveLor.Development;
using MelveLor.PDB.Access.Systems.Redundance;

namespace MelveLor.PDB.Access
{
    internal class RedundanceSystem : SystemBase
    {
        #region Constants
        internal const string TredReplication = "TredReplication";
        /// <summary>
        /// Private here, so the root key is only known inside this class; both child nodes use it
        /// as their parent key.
        /// </summary>
        private const string ROOTNODE_KEY = "MainRedundance";
        #endregion

        #region Fields
        private ProjectEngine projectEngine;
        private MelveLor.PDB.Access.Systems.Redundance.RedundanceSystemHelper redundanceSystemHelper;
        #endregion

        #region constructor / destructor
        /// <summary>
        /// Constructor of RedundanceSystem
        /// </summary>
        /// <param name="projectEngine"></param>
        public RedundanceSystem(ProjectEngine projectEngine)
        {
            this.projectEngine = projectEngine;
            // Texts are loaded for the project's LCID and are needed for the root caption and for
            // both child node captions.
            _resTexts = new MelveLor.PDB.Helper.ResourceHelper(@"Resources.Redundance", this.projectEngine.ProjectInfo.LCID);

            _systemRoot = new RootNode(this.SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
            _systemRoot.Symbol = (string)@"RedundancySystem closed";
            _systemRoot.SymbolSelected = (string)@"RedundancySystem open";
            // Created after _resTexts is assigned, because the helper is handed that instance.
            redundanceSystemHelper = new MelveLor.PDB.Access.Systems.Redundance.RedundanceSystemHelper(this, _resTexts);
        }
        #endregion

        #region Properties
        internal ProjectEngine ProjectEngine
        {
            get { return projectEngine; }
        }
        #endregion

        #region appearance
        public override SystemTypes SystemType
        {
            get { return SystemTypes.Redundancy; }
        }

        public override void InitializeGroups()
        {
            // Without this guard a second call would pass both child nodes to AddSubNode again
            // under the same keys.
            if (_initialized)
                return;

            // RedundanceConfiguration 
            Node node = new Node(SystemType, NodeTypes.RedundancyDefinition, _resTexts.GetText("DefinitionNode.Configuration"), "RedundanceConfiguration", ROOTNODE_KEY);
            node.Symbol = "RedundancyConfiguration";
            // None is set so that no edit functions are offered on the configuration node.
            node.Functions = MelveLor.Development.GlobalObjects.EditFunctions.None;
            // The node was constructed with ROOTNODE_KEY as its parent key, which matches the root
            // it is added to here.
            _systemRoot.AddSubNode(node);


            // Items
            Node itemsNode = new Node(SystemType, NodeTypes.RedundanceReplicationItems, _resTexts.GetText("DefinitionNode.Items"), "RedundanceReplicationItems", ROOTNODE_KEY);
            itemsNode.Symbol = "RedundanceReplicationItems closed";
            itemsNode.SymbolSelected = "RedundanceReplicationItems open";
            // The items node is given no edit functions either, matching the overrides below that
            // neither create nor remove nodes.
            itemsNode.Functions = MelveLor.Development.GlobalObjects.EditFunctions.None;

            _systemRoot.AddSubNode(itemsNode);

            // Set only after both nodes are attached, so an exception in between leaves the branch
            // marked uninitialized.
            _initialized = true;
        } // InitializeGroups
        #endregion

        #region ISystem Members

        #region Node Add / Remove


        public override Node AddNode(string parentkey)
        {
            // Returns null for any parent key, so no node is ever added to this branch.
            return null;
        } // AddNode
        #endregion

        #region Tables - Get / Set

        protected override EditorTable GetParameter(Node node)
        {
            // no Parameter table for system and group Redundancy
            return null;
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
        }

        protected override EditorTable GetElements(Node node)
        {
            return null;
        }

        protected override void SetElements(Node node, EditorTable elements)
        {
        }

        protected override EditorTable GetSubGroups(Node node)
        {
            return null;
        }

        protected override void SetSubGroups(Node node, EditorTable groups)
        {
        }

        #endregion

        public override bool RemoveNode(string key)
        {
            bool blRemoveNode = false;
            // Always false, so callers see every remove request in this branch as not carried out.
            return blRemoveNode;
        } // RemoveNode
        #endregion
    } // Class RedundanceSystem
}
