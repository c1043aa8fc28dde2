/*
 * Builds the recipe branch of the project tree around a RecipeSystemHelper. The constructor loads
 * texts for the project's LCID, creates the root node keyed MainRecipe, and then creates the
 * helper with this instance and those texts. InitializeGroups lets the helper build the groups
 * once. The add, remove, get and set overrides pass their arguments unchanged to the helper, which
 * reads and writes the project file.
 */
using System.Linq;

using MelveLor.Development;

using MelveLor.PDB.Access.Systems.Recipe;

namespace MelveLor.PDB.Access
{
    internal class RecipeSystem : SystemBase, ISystem
    {
        #region Constants
        /// <summary>
        /// Key of the recipe root node; it is internal so other code in the assembly can refer to
        /// that root by key.
        /// </summary>
        internal const string ROOTNODE_KEY = "MainRecipe";
        #endregion

        #region Fields
        private ProjectEngine projectEngine;
        private MelveLor.PDB.Access.Systems.Recipe.RecipeSystemHelper recipeSystemHelper;
        #endregion

        #region Constructor
        /// <summary>
        /// initializes a new instance of the RecipeSystem class
        /// </summary>
        /// <param name="projectEngine"></param>
        public RecipeSystem(ProjectEngine projectEngine)
        {
            this.projectEngine = projectEngine;
            // Texts follow the project's LCID; this has to come first because both the root
            // caption and the helper depend on _resTexts.
            _resTexts = new MelveLor.PDB.Helper.ResourceHelper(@"Resources.Recipe", this.projectEngine.ProjectInfo.LCID);

            // SystemType can be read during construction because the override returns a constant
            // and does not depend on any field.
            _systemRoot = new RootNode(this.SystemType, _resTexts.GetText("MainNode"), ROOTNODE_KEY);
            _systemRoot.Symbol = @"RecipeSystem closed";
            _systemRoot.SymbolSelected = @"RecipeSystem open";
            // Last step of the constructor, since the helper gets both this instance and the
            // already assigned _resTexts.
            recipeSystemHelper = new MelveLor.PDB.Access.Systems.Recipe.RecipeSystemHelper(this, _resTexts);
        }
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
            get { return SystemTypes.Recipe; }
        }



        #endregion

        #region Functions


        public override void InitializeGroups()
        {
            // Guards against building the groups twice; the flag is set only after Initialize
            // finishes, so a failure there is retried on the next call.
            if (_initialized)
                return;

            recipeSystemHelper.Initialize();

            _initialized = true;
        } // InitializeGroups



        #region Node Add / Remove
        public override Node AddNode(string parentkey)
        {
            // Passes the parent key through unchanged; what node is returned is decided by the
            // helper.
            return recipeSystemHelper.AddNode(parentkey);
        } // AddNode

        /// <summary>
        /// removes a node of the actual system from the system root node
        /// </summary>
        /// <param name="key">key of the node to remove</param>
        /// <returns>true, node was found and removed</returns>
        public override bool RemoveNode(string key)
        {
            return recipeSystemHelper.RemoveNode(key);
        } // RemoveNode

        #endregion

        #region Tables
        protected override EditorTable GetParameter(Node node)
        {
            return recipeSystemHelper.GetParameterEditorTableFromProjectFile(node);
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
            recipeSystemHelper.SetParameterEditorTableToProjectFile(node,parameter);
        }

        protected override EditorTable GetSubGroups(Node node)
        {
            return recipeSystemHelper.GetSubGroupEditorTableFromProjectFile(node);
        }


        protected override EditorTable GetElements(Node node)
        {
            return recipeSystemHelper.GetItemEditorTableFromProjectFile(node);
        }

        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            // Group rows edited in the table are written back by the helper; the node tells it
            // which part of the project file they belong to.
            recipeSystemHelper.SetSubGroupEditorTableToProjectFile(node,groups);
        }

        protected override void SetElements(Node node, EditorTable elements)
        {
            // Element rows are saved by the same helper that loaded them in GetElements.
            recipeSystemHelper.SetItemEditorTableToProjectFile(node, elements);
        }
        #endregion
        #endregion
    } // RecipeSystem
}
