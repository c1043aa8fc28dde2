/*
 * Connects the recipe system's node tree to editor tables, routing each request to a helper chosen
 * by the node's type. Initialize must run first: it adds a configuration node and a Recipes group
 * node under the system root and lets RecipeHelper fill the group, and the other members look up
 * nodes in that tree by key. The configuration node goes to RecipeConfigurationHelper, and groups
 * and recipe parameters go to RecipeHelper. A recipe's sub-recipe table goes to SubRecipeHelper
 * and its element table to RecipeElementHelper. Each helper is created on first use, is then
 * reused, and receives this object.
 */
using MelveLor.PDB;
using MelveLor.PDB.Access.Systems.Recipe.Helper.Configuration;
using MelveLor.PDB.Access.Systems.Recipe.Helper.Recipe;
using MelveLor.PDB.Access.Systems.Recipe.Helper.RecipeElement;
using MelveLor.PDB.Access.Systems.Recipe.Helper.SubRecipe;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Access.Systems.Recipe
{
  internal class RecipeSystemHelper : IDataConnectNode, IDataConnectParameter, IDataConnectSubGroup, IDataConnectItem
  {
    #region Private Fields

    private RecipeSystem recipeSystem;

    private ResourceHelper resTexts;

    private RecipeConfigurationHelper recipeConfigurationHelper;

    private RecipeHelper recipeHelper;

    private SubRecipeHelper subRecipeHelper;

    private RecipeElementHelper recipeElementHelper;

    #endregion

    #region Constructors

    internal RecipeSystemHelper(RecipeSystem recipeSystem, ResourceHelper resTexts)
    {
      this.recipeSystem = recipeSystem;
      this.resTexts = resTexts;
    }

    #endregion

    #region Internal Properties

    internal RecipeSystem RecipeSystem => this.recipeSystem;

    internal ResourceHelper ResTexts => this.resTexts;

    #endregion

    #region Private Properties

    /// <summary>
    /// The ?? assignment builds each helper only when first requested. SubRecipeHelper fetches its
    /// tables while being constructed, so that work also happens at first use.
    /// </summary>
    private RecipeConfigurationHelper RecipeConfigurationHelper => this.recipeConfigurationHelper ?? (this.recipeConfigurationHelper = new RecipeConfigurationHelper(this));

    private RecipeHelper RecipeHelper => this.recipeHelper ?? (this.recipeHelper = new RecipeHelper(this));

    private SubRecipeHelper SubRecipeHelper => this.subRecipeHelper ?? (this.subRecipeHelper = new SubRecipeHelper(this));

    private RecipeElementHelper RecipeElementHelper => this.recipeElementHelper ?? (this.recipeElementHelper = new RecipeElementHelper(this));

    #endregion

    #region IDataConnectNode

    public void Initialize()
    {
      // The configuration node uses the system's own type, while the group node below uses
      // SystemTypes.RecipeSystem.
      Node parameterNode = new Node(this.RecipeSystem.SystemType,
                                    NodeTypes.SystemParameterDefinition,
                                    this.ResTexts.GetText("DefinitionNode.Configuration"),
                                    "RecipeSystemConfiguration",
                                    "MainRecipe")
                           {
                             Symbol = "RecipeConfiguration",
                             Functions = EditFunctions.EditViewNode
                           };

      this.RecipeSystem.SystemRoot.AddSubNode(parameterNode);

      // The group node only allows Add, which AddNode serves by creating a recipe under it.
      Node groupNode = new Node(SystemTypes.RecipeSystem, NodeTypes.GroupDefinition, this.ResTexts.GetText("DefinitionNode.Recipes"), "Recipes", "MainRecipe")
      {
        Symbol = "RecipeSystem closed",
        SymbolSelected = "RecipeSystem open",
        Functions = EditFunctions.Add
      };

      this.RecipeSystem.SystemRoot.AddSubNode(groupNode);
      // RecipeHelper fills the group only after the group has been attached to the system root.
      this.RecipeHelper.Initialize(groupNode);
    }

    public Node AddNode(string viewNodeParentkey)
    {
      // Looks up the parent by key in the flat node list. Only a group node gets a new recipe; any
      // other node type returns null.
      Node parentNode = this.RecipeSystem.SystemRoot.FlatNodes[viewNodeParentkey];
      if (parentNode.NodeType == NodeTypes.GroupDefinition)
      {
        return this.RecipeHelper.CreateNewViewNode(parentNode);
      }

      return null;
    }

    /// <summary>
    /// Only item-definition (recipe) nodes are passed on for removal. Any other node type returns false
    /// without changing anything.
    /// </summary>
    public bool RemoveNode(string viewNodeKey)
    {
      Node node = this.RecipeSystem.SystemRoot.FlatNodes[viewNodeKey];
      if (node.NodeType == NodeTypes.ItemDefinition)
      {
        return this.RecipeHelper.RemoveViewNode(node);
      }

      return false;
    }

    #endregion

    #region IDataConnectParameter

    public EditorTable GetParameterEditorTableFromProjectFile(Node viewNode)
    {
      // Parameters exist for the configuration node and for each recipe node; any other node type
      // gets null.
      if (viewNode.NodeType == NodeTypes.SystemParameterDefinition)
      {
        return this.RecipeConfigurationHelper.GetParameterForView(viewNode);
      }
      else if (viewNode.NodeType == NodeTypes.ItemDefinition)
      {
        return this.RecipeHelper.GetParameterForView(viewNode);
      }

      return null;
    }

    /// <summary>
    /// Node types other than these two are ignored, and nothing is written.
    /// </summary>
    public void SetParameterEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
    {
      if (viewNode.NodeType == NodeTypes.SystemParameterDefinition)
      {
        this.RecipeConfigurationHelper.SetParameterFromView(viewNode, editorTable);
      }
      else if (viewNode.NodeType == NodeTypes.ItemDefinition)
      {
        this.RecipeHelper.SetParameterFromView(viewNode, editorTable);
      }
    }

    #endregion

    #region IDataConnectSubGroup

    public EditorTable GetSubGroupEditorTableFromProjectFile(Node viewNode)
    {
      // For a group, the sub-group table lists its recipes; for a recipe, it lists the recipe's
      // sub-recipe links.
      if (viewNode.NodeType == NodeTypes.GroupDefinition)
      {
        return this.RecipeHelper.GetGroupsForView(viewNode);
      }
      else if (viewNode.NodeType == NodeTypes.ItemDefinition)
      {
        return this.SubRecipeHelper.GetItemsForView(viewNode);
      }

      return null;
    }

    public void SetSubGroupEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
    {
      if (viewNode.NodeType == NodeTypes.GroupDefinition)
      {
        this.RecipeHelper.SetGroupsFromView(viewNode, editorTable);
      }
      else if (viewNode.NodeType == NodeTypes.ItemDefinition)
      {
        this.SubRecipeHelper.SetItemsFromView(viewNode, editorTable);
      }
    }

    #endregion

    #region IDataConnectItem

    public EditorTable GetItemEditorTableFromProjectFile(Node viewNode)
    {
      // Only recipe nodes have an item table, which RecipeElementHelper fills.
      if (viewNode.NodeType == NodeTypes.ItemDefinition)
      {
        return this.RecipeElementHelper.GetItemsForView(viewNode);
      }

      return null;
    }

    public void SetItemEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
    {
      if (viewNode.NodeType == NodeTypes.ItemDefinition)
      {
        this.RecipeElementHelper.SetItemsFromView(viewNode, editorTable);
      }
    }

    #endregion
  }
}
