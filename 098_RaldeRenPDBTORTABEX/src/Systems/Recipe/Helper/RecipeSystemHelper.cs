/*
 * Connects the recipe part of the project file to the editor's node tree. It builds the
 * configuration and recipe group nodes, routes each request for a parameter, subgroup or item
 * table to a child helper chosen by the node's type, and adds or removes recipe nodes in the
 * language system's text tree. The owning RecipeSystem creates one instance and forwards its node
 * and table calls here. The four child helpers each receive this instance and reach the project
 * file systems, resources and developer language through its properties. The text-tree methods
 * share the group view node stored by InsertTextGroupViewNodes, so that method has to run before
 * AddRecipeTextNode.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper
{
    using System.Collections.Generic;
    using System.Linq;
    using RaldeRen.ProjectFileModel;
    using RaldeRen.ProjectFileModel.Internals;
    using RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.Configuration;
    using MelveLor.PDB;
    using Node = MelveLor.PDB.Node;
    using RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.Recipe;
    using RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.RecipeItem;
    using RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.SubRecipe;

    /// <summary>
    /// Implements the node, parameter, subgroup and item data-connection interfaces by switching on
    /// NodeTypes; a node type without a case gets null or no action.
    /// </summary>
    internal class RecipeSystemHelper :
        IDataConnectNode,
        IDataConnectParameter,
        IDataConnectSubGroup,
        IDataConnectItem
    {
        #region fields
        /// <summary>
        /// Recipe system of the project file model, looked up once in the constructor; it supplies
        /// the recipes for the text tree and the hierarchical keys of their nodes.
        /// </summary>
        private RaldeRen.ProjectFileModel.RecipeSystem newPdbRecipeSystem;

        /// <summary>
        /// RaldeRen.PDB.TORTABEX.Systems.Recipe.RecipeSystem instance.
        /// </summary>
        private RaldeRen.PDB.TORTABEX.Systems.Recipe.RecipeSystem recipeSystem;

        /// <summary>
        /// Resource helper instance.
        /// </summary>
        private MelveLor.PDB.Helper.ResourceHelper resTexts;

        /// <summary>
        /// Language system of the project file model, looked up once in the constructor and here
        /// only exposed through NewPdbLanguageSystem.
        /// </summary>
        private RaldeRen.ProjectFileModel.LanguageSystem newPdbLanguageSystem;

        /// <summary>
        /// Child helpers, one per concern: configuration parameters, recipe groups and parameters,
        /// recipe items, and sub-recipes; the dispatch methods below choose between them.
        /// </summary>
        private RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.Configuration.RecipeConfigurationHelper reciepConfigurationHelper;
        private RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.Recipe.RecipeHelper recipeHelper;
        private RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.RecipeItem.RecipeItemHelper recipeItemHelper;
        private RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.SubRecipe.SubRecipeHelper subRecipeHelper;

        /// <summary>
        /// Text group view node of the recipe system in the language system.
        /// </summary>
        private MelveLor.PDB.Node viewNodeTextGroupRecipeSystem;
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the RecipeSystemHelper class.
        /// </summary>
        /// <param name="recipeSystem">The 'recipeSystem' value.</param>
        /// <param name="resTexts">The 'resTexts' value.</param>
        internal RecipeSystemHelper(RaldeRen.PDB.TORTABEX.Systems.Recipe.RecipeSystem recipeSystem, MelveLor.PDB.Helper.ResourceHelper resTexts)
        {
            // The system reference is stored first, because the next two lines reach the project
            // file through its DBConnect.
            this.recipeSystem = recipeSystem;
            this.resTexts = resTexts;
            this.newPdbRecipeSystem = this.recipeSystem.DBConnect.ProjectFile.GetSystem<RaldeRen.ProjectFileModel.RecipeSystem>();
            this.newPdbLanguageSystem = this.recipeSystem.DBConnect.ProjectFile.GetSystem<RaldeRen.ProjectFileModel.LanguageSystem>();

            // Each child helper gets this instance, giving it the cached systems, resources and
            // parent RecipeSystem through the properties below; the systems are looked up above
            // before any helper is built.
            this.reciepConfigurationHelper = new RecipeConfigurationHelper(this);
            this.recipeHelper = new RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.Recipe.RecipeHelper(this);
            this.recipeItemHelper = new RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.RecipeItem.RecipeItemHelper(this);
            this.subRecipeHelper = new RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.SubRecipe.SubRecipeHelper(this);
        }
        #endregion

        #region public properties
        /// <summary>
        /// Not cached: it is read on each access from the project system helper, so it follows that
        /// helper's current developer language.
        /// </summary>
        internal RaldeRen.ProjectFileModel.Language DeveloperLanguage
        {
            get
            {
                return this.recipeSystem.DBConnect.GetProjectSystemHelper().DeveloperLanguage;
            }
        }
        internal RaldeRen.ProjectFileModel.LanguageSystem NewPdbLanguageSystem
        {
            get
            {
                return this.newPdbLanguageSystem;
            }
        }
        internal RaldeRen.ProjectFileModel.RecipeSystem NewPdbRecipeSystem
        {
            get
            {
                return this.newPdbRecipeSystem;
            }
        }
        internal RaldeRen.PDB.TORTABEX.Systems.Recipe.RecipeSystem RecipeSystem
        {
            get
            {
                return this.recipeSystem;
            }
        }
        internal MelveLor.PDB.Helper.ResourceHelper ResTexts
        {
            get
            {
                return this.resTexts;
            }
        }
        #endregion

        #region internal methods

        /// <summary>
        /// Builds the recipe branch of the language system's text tree. A SystemGroupDescription
        /// node is created first, with the parent key "MainLanguage", the recipe system's
        /// hierarchical key and the localized "MainGroup.RecipeSystem" title, and is stored in
        /// viewNodeTextGroupRecipeSystem. Then one RecipeDefinition node per recipe is created
        /// beneath it. With two recipes the call adds three nodes. Without a language system helper
        /// nothing is added, and the stored node, null until a first successful call, is returned.
        /// </summary>
        internal MelveLor.PDB.Node InsertTextGroupViewNodes()
        {
            RaldeRen.PDB.TORTABEX.Systems.Language.Helper.LanguageSystemHelper languageSystemHelper = this.RecipeSystem.DBConnect.GetLanguageSystemHelper();
            // No language system helper means there is no text tree to fill, so the method falls
            // through to return the field.
            if (languageSystemHelper != null)
            {
                this.viewNodeTextGroupRecipeSystem = languageSystemHelper.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(MelveLor.PDB.SystemTypes.RecipeSystem, NodeTypes.SystemGroupDescription, "MainLanguage", this.NewPdbRecipeSystem.GetHierarchicalItemKey(), this.NewPdbRecipeSystem.GetHierarchicalItemKey(), languageSystemHelper.ResTexts.GetText("MainGroup.RecipeSystem"), EditFunctions.None, 600, "LanguageRecipe", "LanguageRecipe");

                // Both the group node and each recipe node are added to the language system root;
                // the recipe nodes name the group node's key as their parent.
                languageSystemHelper.LanguageSystem.SystemRoot.AddSubNode(this.viewNodeTextGroupRecipeSystem);

                foreach (RaldeRen.ProjectFileModel.Recipe r in this.NewPdbRecipeSystem.Recipes)
                {
                    // The parent key is the group node's key, and the recipe's hierarchical key
                    // ties the node to the recipe; the recipe name is passed for both text
                    // arguments.
                    MelveLor.PDB.Node node = languageSystemHelper.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(MelveLor.PDB.SystemTypes.RecipeSystem, NodeTypes.RecipeDefinition, this.viewNodeTextGroupRecipeSystem.Key, r.GetHierarchicalItemKey(), r.Name, r.Name, EditFunctions.None, 0, "LanguageRecipe", "LanguageRecipe");
                    languageSystemHelper.LanguageSystem.SystemRoot.AddSubNode(node);
                }
            }
            return this.viewNodeTextGroupRecipeSystem;
        }

        /// <summary>
        /// Collects the texts that a RecipeDefinition view node offers for translation. The
        /// recipe's own name comes first, then each recipe item's name in item order, each taken in
        /// the developer language and paired with that element's attached parameters. A recipe with
        /// three items yields four entries. Any other node type, or a key that does not resolve to
        /// a Recipe, yields an empty list rather than null.
        /// </summary>
        internal List<LocalizedSystemTextInfo> GetTextDefinitions(MelveLor.PDB.Node viewNode)
        {
            List<LocalizedSystemTextInfo> LocalizedSystemTextInfoList = new List<LocalizedSystemTextInfo>();

            // The node type and hierarchical key are read from the view node's DB parameters
            // rather than from the node's own properties.
            NodeTypes nodeType = (NodeTypes)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "NodeType");
            string hiKey = (string)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "HierarchicalItemKey");
            if (nodeType == NodeTypes.RecipeDefinition)
            {
                // The key is resolved through the parent of the recipe system, and the as-cast
                // turns a key of any other item kind into null, which skips the texts.
                RaldeRen.ProjectFileModel.Recipe recipe = this.NewPdbRecipeSystem.Parent.GetHierarchicalItem(hiKey) as RaldeRen.ProjectFileModel.Recipe;
                if (recipe != null)
                {
                    LocalizedSystemTextInfoList.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(this.DeveloperLanguage, recipe.LocalizableName, true), recipe.AttachedParameters));

                    foreach (RaldeRen.ProjectFileModel.RecipeItem recipeItem in recipe.Items)
                    {
                        LocalizedSystemTextInfoList.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(this.DeveloperLanguage, recipeItem.LocalizableName, true), recipeItem.AttachedParameters));
                    }
                }
            }
            return LocalizedSystemTextInfoList;
        }


        /// <summary>
        /// Adds one RecipeDefinition text node for a single recipe, built the same way as in
        /// InsertTextGroupViewNodes. The parent key comes from viewNodeTextGroupRecipeSystem, so
        /// InsertTextGroupViewNodes must have created the group node first. Returns null when there
        /// is no language system helper.
        /// </summary>
        internal MelveLor.PDB.Node AddRecipeTextNode(RaldeRen.ProjectFileModel.Recipe recipe, bool withEvent = false)
        {
            RaldeRen.PDB.TORTABEX.Systems.Language.Helper.LanguageSystemHelper languageSystemHelper = this.RecipeSystem.DBConnect.GetLanguageSystemHelper();
            MelveLor.PDB.Node node = null;
            if (languageSystemHelper != null)
            {
                node = languageSystemHelper.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(MelveLor.PDB.SystemTypes.RecipeSystem, NodeTypes.RecipeDefinition, this.viewNodeTextGroupRecipeSystem.Key, recipe.GetHierarchicalItemKey(), recipe.Name, recipe.Name, EditFunctions.None, 0, "LanguageRecipe", "LanguageRecipe");
                languageSystemHelper.LanguageSystem.SystemRoot.AddSubNode(node);

                // withEvent raises the language system's after-added event so that listeners learn
                // of the node; the event carries the LanguageSystem type and the new node's key.
                if (withEvent)
                {
                    languageSystemHelper.LanguageSystem.OnAfterNodeAdded(new NodeEventArgs(MelveLor.PDB.SystemTypes.LanguageSystem, node.Key));
                }
            }
            return node;
        }

        /// <summary>
        /// Removes the recipe's text node by the same hierarchical item key it was created with;
        /// without a language system helper the call does nothing.
        /// </summary>
        internal void RemoveRecipeTextNode(RaldeRen.ProjectFileModel.Recipe recipe)
        {
            RaldeRen.PDB.TORTABEX.Systems.Language.Helper.LanguageSystemHelper languageSystemHelper = this.RecipeSystem.DBConnect.GetLanguageSystemHelper();
            if (languageSystemHelper != null)
            {
                languageSystemHelper.TextGroupHelper.groupDefinitionHelper.RemoveSystemViewNode(recipe.GetHierarchicalItemKey());
            }
        }
        #endregion

        #region IDataConnectNode impl.
        /// <summary>
        /// Creates the configuration and recipe nodes of the system.
        /// </summary>
        public void Initialize()
        {
            // Configuration nodes are added under the system root before the Recipes group node.
            reciepConfigurationHelper.Initialize(this.recipeSystem.SystemRoot);

            // Nodes anlegen
            Node nodeRecipes = new Node(this.recipeSystem.SystemType,
                MelveLor.PDB.NodeTypes.RecipeGroup,
                resTexts.GetText("DefinitionNode.Recipes"),
                "Recipes", "MainRecipe");
            // The Recipes group node has the key "Recipes" and the parent "MainRecipe", which is
            // RecipeSystem.ROOTNODE_KEY; it allows sub-groups and shows the same symbols as the
            // root.
            nodeRecipes.Symbol = "RecipeSystem closed";
            nodeRecipes.SymbolSelected = "RecipeSystem open";
            nodeRecipes.Functions = EditFunctions.SubGroups;
            this.recipeSystem.SystemRoot.AddSubNode(nodeRecipes);
            // recipeHelper receives the group node only after it has been attached to the root.
            recipeHelper.Initialize(nodeRecipes);
        }

        /// <summary>
        /// Creates a new view node.
        /// </summary>
        /// <param name="viewNodeParentkey">The parent viewnode key .</param>
        /// <returns>A new node object.</returns>
        public MelveLor.PDB.Node AddNode(string viewNodeParentkey)
        {
            // Only a RecipeGroup parent yields a new node, made by recipeHelper; any other parent
            // type returns null. The key is expected to be present in FlatNodes.
            Node nodeParent = this.recipeSystem.SystemRoot.FlatNodes[viewNodeParentkey];
            if (nodeParent.NodeType == NodeTypes.RecipeGroup)
                return this.recipeHelper.CreateNewViewNode(nodeParent);
            else
                return null;
        }

        /// <summary>
        /// Remove a view node.
        /// </summary>
        /// <param name="viewNodeKey">The viewnode key.</param>
        public bool RemoveNode(string viewNodeKey)
        {
            // Only RecipeDefinition nodes are removed, through recipeHelper, which decides the
            // result; any other type is logged with its NodeType and reported as false.
            Node nodeRemove = this.recipeSystem.SystemRoot.FlatNodes[viewNodeKey];
            if (nodeRemove.NodeType == NodeTypes.RecipeDefinition)
            {
                return recipeHelper.RemoveViewNode(nodeRemove);
            }
            else
            {
                string errMsgOnUnknownNodeType =
                    string.Format("RecipeSystem.RemoveNode: Unknown NodeType --> NodeType = {0}", nodeRemove.NodeType.ToString());
                MelveLor.Development.Services.ErrLog.Log(System.Reflection.MethodBase.GetCurrentMethod(), errMsgOnUnknownNodeType, default(MelveLor.Development.Services.ErrorType));
                return false;
            }
        }
        #endregion

        #region IDataConnectParameter impl.
        /// <summary>
        /// Gets the parameter editor table of a view node from the project file.
        /// </summary>
        /// <param name="viewNode">The view node.</param>
        /// <returns>The editor table, or null for other node types.</returns>
        public MelveLor.PDB.EditorTable GetParameterEditorTableFromProjectFile(MelveLor.PDB.Node viewNode)
        {
            // RecipeDefinition goes to recipeHelper and RecipeConfiguration goes to the
            // configuration helper; a null node or any other type gives null.
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {
                    case NodeTypes.RecipeDefinition: return recipeHelper.GetParameterForView(viewNode);
                    case NodeTypes.RecipeConfiguration: return reciepConfigurationHelper.GetParameterForView(viewNode);
                }
            }
            return null;
        }

        /// <summary>
        /// Writes the parameter editor table of a view node to the project file.
        /// </summary>
        /// <param name="viewNode">The view node.</param>
        /// <param name="editorTable">The EditorTable of the node.</param>
        public void SetParameterEditorTableToProjectFile(MelveLor.PDB.Node viewNode, MelveLor.PDB.EditorTable editorTable)
        {
            // Same dispatch as the getter; for a null node or another type the table is dropped
            // without notice.
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {
                    case NodeTypes.RecipeDefinition: recipeHelper.SetParameterFromView(viewNode, editorTable); break;
                    case NodeTypes.RecipeConfiguration: reciepConfigurationHelper.SetParameterFromView(viewNode, editorTable); break;
                }
            }
        }
        #endregion

        #region IDataConnectSubGroup impl.
        /// <summary>
        /// Sub-group tables: a RecipeGroup node's table comes from recipeHelper's group view and a
        /// RecipeDefinition node's from subRecipeHelper; a null node or any other type gives null.
        /// </summary>
        public MelveLor.PDB.EditorTable GetSubGroupEditorTableFromProjectFile(MelveLor.PDB.Node viewNode)
        {
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {
                    case MelveLor.PDB.NodeTypes.RecipeGroup: return recipeHelper.GetGroupsForView(viewNode);
                    case MelveLor.PDB.NodeTypes.RecipeDefinition: return subRecipeHelper.GetItemsForView(viewNode);
                }
            }

            return null;
        }

        /// <summary>
        /// Writes the subgroup editor table of a view node to the project file.
        /// </summary>
        /// <param name="viewNode">The view node.</param>
        /// <param name="editorTable">The EditorTable of the node.</param>
        public void SetSubGroupEditorTableToProjectFile(MelveLor.PDB.Node viewNode, MelveLor.PDB.EditorTable editorTable)
        {
            // Same dispatch as the getter; other node types drop the table.
            if (viewNode != null)
            {
                switch (viewNode.NodeType)
                {
                    case MelveLor.PDB.NodeTypes.RecipeGroup: recipeHelper.SetGroupsFromView(viewNode, editorTable); break;
                    case MelveLor.PDB.NodeTypes.RecipeDefinition: subRecipeHelper.SetItemsFromView(viewNode, editorTable); break;
                }
            }
        }
        #endregion

        #region IDataConnectItem impl.

        /// <summary>
        /// Gets the item editor table of a recipe definition node.
        /// </summary>
        /// <param name="viewNode">The view node.</param>
        /// <returns>The editor table, or null for other node types.</returns>
        public MelveLor.PDB.EditorTable GetItemEditorTableFromProjectFile(MelveLor.PDB.Node viewNode)
        {
            // Items exist only for RecipeDefinition nodes, so a recipe definition answers both the
            // sub-group request and the item request, each through a different helper.
            if (viewNode != null && viewNode.NodeType == MelveLor.PDB.NodeTypes.RecipeDefinition)
            {
                return recipeItemHelper.GetItemsForView(viewNode);
            }
            return null;
        }

        /// <summary>
        /// Writes the item editor table of a recipe definition node to the project file.
        /// </summary>
        /// <param name="viewNode">The view node.</param>
        /// <param name="editorTable">The EditorTable of the node.</param>
        public void SetItemEditorTableToProjectFile(MelveLor.PDB.Node viewNode, MelveLor.PDB.EditorTable editorTable)
        {
            // A null node or a non-RecipeDefinition node drops the table without notice.
            if (viewNode != null && viewNode.NodeType == MelveLor.PDB.NodeTypes.RecipeDefinition)
            {
                recipeItemHelper.SetItemsFromView(viewNode, editorTable);
            }
        }

        #endregion
    }
}
