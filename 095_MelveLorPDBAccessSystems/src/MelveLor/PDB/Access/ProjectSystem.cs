/*
 * Connects the project configuration branch of the tree to a ProjectSystemHelper. The constructor
 * loads texts for the project's LCID, creates the root node keyed MainProject, and then creates
 * the helper. InitializeGroups lets the helper build the groups once. The node and table overrides
 * hand their node and table arguments to that helper, which reads from and writes to the project
 * file. The helper is also exposed through a property, so other code works with this same
 * instance.
 */
using System.Linq;


using MelveLor.Development;

using MelveLor.PDB.Access.Systems.Project;

namespace MelveLor.PDB.Access
{
    /// <summary>
    /// repesents the project configuration system of a project
    /// </summary>
    internal class ProjectSystem : SystemBase, ISystem
    {
        #region Constants
        internal const string ROOTNODE_KEY = "MainProject";
        #endregion

        #region Fields
        private MelveLor.PDB.Access.Systems.Project.ProjectSystemHelper projectSystemHelper;
        private ProjectEngine projectEngine;
        #endregion

        #region Constructor
        /// <summary>
        /// initializes a new instance of the ProjectSystem class
        /// </summary>
        /// <param name="projectEngine"></param>
        public ProjectSystem(ProjectEngine projectEngine)
        {
            this.projectEngine = projectEngine;
            // The LCID picks the language of the texts; _resTexts must be assigned before the root
            // node reads its MainNode caption from it.
            _resTexts = new MelveLor.PDB.Helper.ResourceHelper(@"Resources.Project", this.projectEngine.ProjectInfo.LCID);

            // Calling the virtual SystemType in the constructor works because the override only
            // returns SystemTypes.Project.
            _systemRoot = new RootNode(this.SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
            _systemRoot.Symbol = @"ProjectConfiguration closed";
            _systemRoot.SymbolSelected = @"ProjectConfiguration open";

            // The helper receives _resTexts, so it must be created after that assignment;
            // otherwise it would hold an unset reference.
            projectSystemHelper = new MelveLor.PDB.Access.Systems.Project.ProjectSystemHelper(this,_resTexts);
        } // Constructor
        #endregion

        #region Properties
        internal ProjectEngine ProjectEngine
        {
            get { return projectEngine; }
        }

        /// <summary>
        /// Returns the single helper created in the constructor, so callers share its state instead
        /// of creating a second helper.
        /// </summary>
        internal MelveLor.PDB.Access.Systems.Project.ProjectSystemHelper ProjectSystemHelper
        {
            get { return projectSystemHelper; }
        }
        #endregion

        #region ISystem Members


        public override SystemTypes SystemType
        {
            get { return SystemTypes.Project; }
        }

        #endregion

        #region Functions

        public override void InitializeGroups()
        {
            // Repeated calls return at once; because the flag is set after Initialize, an
            // exception thrown there leaves the flag false and allows a retry.
            if (_initialized)
                return;

            projectSystemHelper.Initialize();

            _initialized = true;
        } // InitializeGroups



        #region Node Add / Remove

        public override Node AddNode(string parentkey)
        {
            // The parent key is passed through unchanged; which node is created, and whether one
            // is created at all, is decided by the helper.
            return projectSystemHelper.AddNode(parentkey);
        } // AddNode

/// <summary>
        /// removes a node of the actual system from the system root node
        /// </summary>
        /// <param name="key">key of the node to remove</param>
        /// <returns>true, node was found and removed</returns>
        public override bool RemoveNode(string key)
        {
            return projectSystemHelper.RemoveNode(key);
        } // RemoveNode

        #endregion

        #region Tables
        protected override EditorTable GetParameter(Node node)
        {
            return projectSystemHelper.GetParameterEditorTableFromProjectFile(node);
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
            projectSystemHelper.SetParameterEditorTableToProjectFile(node,parameter);
        }

        protected override EditorTable GetSubGroups(Node node)
        {
            return projectSystemHelper.GetSubGroupEditorTableFromProjectFile(node);
        }


        protected override EditorTable GetElements(Node node)
        {
            return projectSystemHelper.GetItemEditorTableFromProjectFile(node);
        }

        protected override void SetSubGroups(Node node, EditorTable groups)
        {
        }

        protected override void SetElements(Node node, EditorTable elements)
        {
            projectSystemHelper.SetItemEditorTableToProjectFile(node, elements);
        }
        #endregion
        #endregion
    } // ProjectSystem
}
