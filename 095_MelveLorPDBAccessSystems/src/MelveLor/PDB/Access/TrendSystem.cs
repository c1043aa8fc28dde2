/*
 * Builds the trend branch of the project tree around a TrendSystemHelper. The constructor loads
 * texts for the project's LCID, creates the root node keyed MainTrend, and then creates the
 * helper. InitializeGroups lets the helper build the groups once. The add, remove and table
 * overrides hand their node or key unchanged to that helper, which reads and writes the project
 * file. Each table getter is paired with a setter that writes the edited table back through the
 * same helper.
 */
using System.Linq;

using MelveLor.Development;

using MelveLor.PDB.Access.Systems.Trend;


namespace MelveLor.PDB.Access
{
    /// <summary>
    /// represents the trend system
    /// </summary>
    internal class TrendSystem : SystemBase, ISystem
    {
        #region Constants
        /// <summary>
        /// Key of the trend root node, passed to RootNode; it is internal so other assembly code
        /// can address that root.
        /// </summary>
        internal const string ROOTNODE_KEY = "MainTrend";
        #endregion

        #region Fields
        private MelveLor.PDB.Access.Systems.Trend.TrendSystemHelper trendSystemHelper;
        private ProjectEngine projectEngine;
        #endregion

        #region Constructor
        /// <summary>
        /// initializes a new instance of the TrendSystem class
        /// </summary>
        /// <param name="projectEngine"></param>
        public TrendSystem(ProjectEngine projectEngine)
        {
            this.projectEngine = projectEngine;
            // Texts follow the project's LCID; this must come before the root caption is read and
            // before the helper is created.
            _resTexts = new MelveLor.PDB.Helper.ResourceHelper(@"Resources.Trend", this.projectEngine.ProjectInfo.LCID);

            // The virtual SystemType is read during construction; this works because the override
            // returns a constant.
            _systemRoot = new RootNode(this.SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
            _systemRoot.Symbol = @"TrendSystem closed";
            _systemRoot.SymbolSelected = @"TrendSystem open";

            // The helper is given this instance and the already assigned _resTexts, so it has to
            // be created last.
            trendSystemHelper = new MelveLor.PDB.Access.Systems.Trend.TrendSystemHelper(this, _resTexts);
        } // Constructor
        #endregion

        #region Properties
        internal ProjectEngine ProjectEngine
        {
            get { return projectEngine; }
        }
        #endregion

        #region ISystem Members


        public override SystemTypes SystemType
        {
            get { return SystemTypes.Trend; }
        }

        #endregion

        #region Functions

        public override void InitializeGroups()
        {
            // Makes repeated calls no-ops; because the flag is set after Initialize returns, a
            // failed initialization can be retried.
            if (_initialized)
                return;

            trendSystemHelper.Initialize();


            _initialized = true;
        } // InitializeGroups



        #region Node Add / Remove

        public override Node AddNode(string parentkey)
        {
            // The parent key is passed through unchanged; whether a node is created is up to the
            // helper.
            return trendSystemHelper.AddNode(parentkey);
        } // AddNode

        /// <summary>
        /// removes a node of the actual system from the system root node
        /// </summary>
        /// <param name="key">key of the node to remove</param>
        /// <returns>true, node was found and removed</returns>
        public override bool RemoveNode(string key)
        {
            return trendSystemHelper.RemoveNode(key);
        } // RemoveNode

        #endregion

        #region Tables
        protected override EditorTable GetParameter(Node node)
        {
            return trendSystemHelper.GetParameterEditorTableFromProjectFile(node);
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
            trendSystemHelper.SetParameterEditorTableToProjectFile(node,parameter);
        }

        protected override EditorTable GetSubGroups(Node node)
        {
            return trendSystemHelper.GetSubGroupEditorTableFromProjectFile(node);
        }


        protected override EditorTable GetElements(Node node)
        {
            return trendSystemHelper.GetItemEditorTableFromProjectFile(node);
        }

        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            // Edited sub group rows are written to the project file by the helper, keyed by the
            // given node.
            trendSystemHelper.SetSubGroupEditorTableToProjectFile(node, groups);
        }

        protected override void SetElements(Node node, EditorTable elements)
        {
            // Element rows go back through the same helper that produced them in GetElements.
            trendSystemHelper.SetItemEditorTableToProjectFile(node, elements);
        }
        #endregion
        #endregion
    } // TrendSystem
}
