/*
 * Defines the recipe system of the project editor. It owns the root node keyed "MainRecipe"
 * together with its resource texts, and it hands every node and editor-table request to a
 * RecipeSystemHelper. The base class's standard actions call the protected Get and Set overrides,
 * which map elements, parameters and sub-groups onto the helper's item, parameter and sub-group
 * tables. It also renames sub-recipe references when a recipe is renamed.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Recipe
{
    using System;
    using System.Data;
    using System.Linq;
    using RaldeRen.ProjectFileModel;
    using RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper;
    using MelveLor.PDB;
    using Node = MelveLor.PDB.Node;

    /// <summary>
    /// Thin front for RecipeSystemHelper; its own state is the DBConnect, the root node and
    /// resources from the base class, and the initialized flag.
    /// </summary>
    public class RecipeSystem : MelveLor.PDB.SystemBase, MelveLor.PDB.ISystem
    {
        /// <summary>
        /// Recipe root node key.
        /// </summary>
        internal const string ROOTNODE_KEY = "MainRecipe";

        /// <summary>
        /// Project DBConnect.
        /// </summary>
        private DBConnectTORTABEX dbConnect;

        /// <summary>
        /// RecipeSystemHelper instance.
        /// </summary>
        private RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.RecipeSystemHelper recipeSystemHelper;


        /// <summary>
        /// Initializes a new instance of the RecipeSystem class.
        /// </summary>
        /// <param name="dbConnect"></param>
        public RecipeSystem(DBConnectTORTABEX dbConnect)
        {
            // DBConnect is assigned first because the resource helper needs its LCID, and the
            // RecipeSystemHelper built last reads the project file through DBConnect.
            this.dbConnect = dbConnect;

            // Resourcen initialisieren
            this._resTexts = new MelveLor.PDB.Helper.ResourceHelper("Resources.Recipe", this.dbConnect.ProjectInfo.LCID);

            // RootNode instantiate
            this._systemRoot = new MelveLor.PDB.RootNode(this.SystemType, this._resTexts.GetText("MainNode"), ROOTNODE_KEY);
            // The root node symbols match those of the Recipes group node created in
            // RecipeSystemHelper.Initialize.
            this._systemRoot.Symbol = "RecipeSystem closed";
            this._systemRoot.SymbolSelected = "RecipeSystem open";

            // Helper class for node definitions
            this.recipeSystemHelper = new Helper.RecipeSystemHelper(this, this._resTexts);
        }
        #region public properties
        internal DBConnectTORTABEX DBConnect
        {
            get
            {
                return this.dbConnect;
            }
        }
        internal RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.RecipeSystemHelper RecipeSystemHelper
        {
            get
            {
                return this.recipeSystemHelper;
            }
        }
        #endregion


        #region internal methods

        internal void ChangeRecipeClassReferences(string oldRecipeName, string newRecipeName)
        {
            // Renames only when GlobalFunctions allows the change for this old and new pair; the
            // rename itself walks the project file's recipes.
            if (GlobalFunctions.IsChangeReferenceAllowed(oldRecipeName, newRecipeName))
                this.ChangeRecipeClassReferences(this.recipeSystemHelper.NewPdbRecipeSystem.Recipes, oldRecipeName, newRecipeName);
        }

        #endregion internal methods


        #region ISystem Members

        public override MelveLor.PDB.SystemTypes SystemType
        {
            get
            {
                return MelveLor.PDB.SystemTypes.RecipeSystem;
            }
        }
        /// <summary>
        /// Initialize this system and its groups.
        /// </summary>
        public override void InitializeGroups()
        {
            // Create standard groups
            if (this._initialized) return;
            // The _initialized flag makes later calls return early, so the configuration and
            // Recipes nodes are built only once per instance.
            this.recipeSystemHelper.Initialize();
            this._initialized = true;
        }

        /// <summary>
        /// Create a new Node.
        /// </summary>
        /// <param name="parentkey">The key of the parent.</param>
        public override MelveLor.PDB.Node AddNode(string parentkey)
        {
            return this.recipeSystemHelper.AddNode(parentkey);
        }

        /// <summary>
        /// Remove an Node.
        /// </summary>
        /// <param name="key">The node key.</param>
        public override System.Boolean RemoveNode(System.String key)
        {
            return this.recipeSystemHelper.RemoveNode(key);
        }

        #endregion

        #region protected functions (support for standard actions in ralderen.ascx.cs)

        /// <summary>
        /// Elements are served by the item tables, so only RecipeDefinition nodes get one; the
        /// other five overrides forward in the same way to parameters and sub-groups.
        /// </summary>
        protected override EditorTable GetElements(Node node)
        {
            return this.recipeSystemHelper.GetItemEditorTableFromProjectFile(node);
        }

        protected override EditorTable GetParameter(Node node)
        {
            return this.recipeSystemHelper.GetParameterEditorTableFromProjectFile(node);
        }

        protected override EditorTable GetSubGroups(Node node)
        {
            return this.recipeSystemHelper.GetSubGroupEditorTableFromProjectFile(node);
        }

        protected override void SetElements(Node node, EditorTable elements)
        {
            this.recipeSystemHelper.SetItemEditorTableToProjectFile(node, elements);
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
            this.recipeSystemHelper.SetParameterEditorTableToProjectFile(node, parameter);
        }

        protected override void SetSubGroups(Node node, EditorTable groups)
        {
            this.recipeSystemHelper.SetSubGroupEditorTableToProjectFile(node, groups);
        }

        #endregion public functions


        #region private methods

        /// <summary>
        /// For every recipe, each sub-recipe whose RecipeName equals oldRecipeName exactly
        /// (ordinal, case-sensitive) gets newRecipeName. For example, renaming "Mix" to "Blend"
        /// changes a sub-recipe named "Mix" but not "mix" or "Mix2". A null or empty collection
        /// changes nothing.
        /// </summary>
        private void ChangeRecipeClassReferences(RaldeRen.ProjectFileModel.RecipeCollection recipes, string oldRecipeName, string newRecipeName)
        {
            if (recipes != null && recipes.Count > 0)
            {
                foreach (RaldeRen.ProjectFileModel.Recipe r in recipes)
                {
                    // ToList collects the matches before any assignment, so the loop does not run
                    // a lazy filter whose predicate reads the field being changed.
                    foreach (RaldeRen.ProjectFileModel.SubRecipe rc in r.SubRecipes.Where(x => x.RecipeName == oldRecipeName).ToList<RaldeRen.ProjectFileModel.SubRecipe>())
                    {
                        rc.RecipeName = newRecipeName;
                    }
                }
            }
        }

        #endregion private methods


    }
}
