using RaldeRen.ProjectFileModel;
using MelveLor.PDB;
using MelveLor.PDB.Helper;
using RaldeRen.PDB.TORTABEX.Systems.Language;
using RaldeRen.PDB.TORTABEX.Systems.Trend.Helper;
using RaldeRen.PDB.TORTABEX.Systems.Trend.Helper.Archive;
using RaldeRen.PDB.TORTABEX.Systems.Trend.Helper.Trend;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Trend
{
    /// <summary>
    /// Ralderen Trend system
    /// </summary>
    public class TrendSystem : SystemBase, ISystem
    {
        /// <summary>
        /// Internal so the helper can hang the "Archives" folder under this root by its key.
        /// </summary>
        internal const string ROOTNODE_KEY = "MainTrend";
        internal DBConnectTORTABEX DBConnect
        {
            get { return this.dbConnect; }
        }
        private DBConnectTORTABEX dbConnect;
        private TrendSystemHelper trendSystemHelper;
        internal TrendSystemHelper TrendSystemHelper
        {
            get { return this.trendSystemHelper; }
        }

        /// <summary>
        /// Initialize a new instance of TrendSystem class
        /// </summary>
        /// <param name="dbConnect">instance of DBConnect class</param>
        public TrendSystem(DBConnectTORTABEX dbConnect)
        {
            this.dbConnect = dbConnect;

            // The resource helper must exist before the root is built, because the root caption is
            // read from it.
            this._resTexts = new ResourceHelper("Resources.Trend", this.dbConnect.ProjectInfo.LCID);

            _systemRoot = new RootNode(SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);

            _systemRoot.Symbol = "TrendSystem closed";
            _systemRoot.SymbolSelected = "TrendSystem open";

            // The helper is created last: it reads DBConnect and the resource texts, which must
            // already be set.
            this.trendSystemHelper = new TrendSystemHelper(this, this._resTexts);
        }

        #region SystemBase methods

        /// <summary>
        /// Get system type
        /// </summary>
        public override SystemTypes SystemType
        {
            get { return SystemTypes.Trend; }
        }

        /// <summary>
        /// Initialize all nodes
        /// </summary>
        public override void InitializeGroups()
        {
            // Guards against building the folder nodes twice; a second call would add a duplicate
            // "Archives" node under the root.
            if (this._initialized)
                return;

            trendSystemHelper.Initialize();

            this._initialized = true;
        }

        /// <summary>
        /// Create default node
        /// </summary>
        /// <param name="parentkey"></param>
        /// <returns></returns>
        public override Node AddNode(string parentkey)
        {
            // Node creation is delegated; the helper returns null when the parent is not the
            // archives folder.
            return this.trendSystemHelper.AddNode(parentkey);
        }

        /// <summary>
        /// Remove node
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public override bool RemoveNode(string key)
        {
            return this.trendSystemHelper.RemoveNode(key);
        }

        /// <summary>
        /// get the item editor datatable from PDB
        /// </summary>
        protected override EditorTable GetElements(Node node)
        {
            // Items of an archive node are its trends; other node types yield null.
            return this.trendSystemHelper.GetItemEditorTableFromProjectFile(node);
        }

        /// <summary>
        /// get the parameter editor datatable from PDB
        /// </summary>
        protected override EditorTable GetParameter(Node node)
        {
            return this.trendSystemHelper.GetParameterEditorTableFromProjectFile(node);
        }

        /// <summary>
        /// get the SubGroup editor datatable from PDB
        /// </summary>
        protected override EditorTable GetSubGroups(Node node)
        {
            // Subgroups exist only on the archives folder, where they are the archives themselves.
            return this.trendSystemHelper.GetSubGroupEditorTableFromProjectFile(node);
        }

        /// <summary>
        /// Save the item editor datatable to PDB
        /// </summary>
        protected override void SetElements(Node node, EditorTable elements)
        {
            this.trendSystemHelper.SetItemEditorTableToProjectFile(node, elements);
        }

        /// <summary>
        /// Save the parameter editor datatable to PDB
        /// </summary>
        protected override void SetParameter(Node node, EditorTable parameter)
        {
            this.trendSystemHelper.SetParameterEditorTableToProjectFile(node, parameter);
        }

        /// <summary>
        /// Save the SubGroup editor datatable to PDB
        /// </summary>
        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            this.trendSystemHelper.SetSubGroupEditorTableToProjectFile(node, groups);
        }

        #endregion
    }
}
