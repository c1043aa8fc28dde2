/*
 * Exposes the project's data access configuration as one tree system, with a root node keyed
 * "MainDataAccess" and texts from "Resources.DataAccess" in the project's LCID. The constructor
 * prepares those texts and the root node, then creates a DataAccessSystemHelper with this
 * instance. Every node change and every parameter, subgroup or item table read and write is passed
 * to that helper. InitializeGroups calls the helper's Initialize once and afterwards returns at
 * once.
 */
using MelveLor.PDB.Access.Systems.DataAccess;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Access
{
    internal class DataAccessSystem : SystemBase, ISystem
    {
        /// <summary>
        /// Key given to the root node built in the constructor.
        /// </summary>
        internal const string ROOTNODE_KEY = "MainDataAccess";

        public override SystemTypes SystemType => SystemTypes.DataAccess;

        internal ProjectEngine ProjectEngine
        {
            get { return projectEngine; }
        }

        DataAccessSystemHelper dataAccessSystemHelper;
        private readonly ProjectEngine projectEngine;

        public DataAccessSystem(ProjectEngine projectEngine)
        {
            this.projectEngine = projectEngine;
            // Must be set before the root node and the helper are built, since both take their
            // captions from these texts.
            _resTexts = new ResourceHelper("Resources.DataAccess", this.projectEngine.ProjectInfo.LCID);
            // The symbols are fixed keys for the closed and open states, not localized texts.
            _systemRoot = new RootNode(SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY)
            {
                Symbol = "ItemCommunication closed",
                SymbolSelected = "ItemCommunication open"
            };
            // The helper is given this instance, so the ProjectEngine property is set before it is
            // created.
            dataAccessSystemHelper = new DataAccessSystemHelper(this, _resTexts);
        }
        public override void InitializeGroups()
        {
            if (_initialized)
            {
                return;
            }
            // If Initialize throws, _initialized stays false and a later call retries the setup.
            dataAccessSystemHelper.Initialize();
            _initialized = true;
        }
        public override Node AddNode(string parentkey)
        {
            return dataAccessSystemHelper.AddNode(parentkey);
        }

        public override bool RemoveNode(string key)
        {
            return dataAccessSystemHelper.RemoveNode(key);
        }

        protected override EditorTable GetParameter(Node node)
        {
            // Reads the node's parameter table from the project file through the helper. The
            // matching setter below writes it back the same way.
            return dataAccessSystemHelper.GetParameterEditorTableFromProjectFile(node);
        }
        protected override void SetParameter(Node node, EditorTable parameter)
        {
            dataAccessSystemHelper.SetParameterEditorTableToProjectFile(node, parameter);
        }
        protected override EditorTable GetSubGroups(Node node)
        {
            return dataAccessSystemHelper.GetSubGroupEditorTableFromProjectFile(node);
        }
        protected override EditorTable GetElements(Node node)
        {
            return dataAccessSystemHelper.GetItemEditorTableFromProjectFile(node);
        }

        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            dataAccessSystemHelper.SetSubGroupEditorTableToProjectFile(node, groups);
        }
        protected override void SetElements(Node node, EditorTable elements)
        {
            dataAccessSystemHelper.SetItemEditorTableToProjectFile(node, elements);
        }
    }
}
