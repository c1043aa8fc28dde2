/*
 * Builds a read-only recipe selection tree from the RecipeSystem/Recipes element of the XML
 * project. InitializeGroups clears the root and rebuilds it on every call: one Recipes group, then
 * a Recipe node for each Recipe element with its parameters read through XMLHelper.ReadParameters,
 * each followed by a sub-recipe child. Every add, remove, get and set method is a stub, so nothing
 * is written back to the XML.
 */
using System;
using System.Collections;
using System.Xml.XPath;
using MelveLor;
using MelveLor.PDB.Collections;
using MelveLor.PDB;
using MelveLor.PDB.Helper;
using MelveLor.PDB.XML;

namespace MelveLor.PDB.XML {
	public class RecipeSelectionSystem : SystemBase, ISystem {

        private const string ROOTNODE_KEY = "MainRecipeSelection";

        #region Instance members
        private DBConnectXML _dbConnect;
        /// <summary>
        /// Holds the datatype of special node elements
        /// </summary>
        private Hashtable _specialRecipeNodeTypes; 

        /// <summary>
        /// May not occur twice! Very very bad unique identificator, but 0 is save for the key of the root
        /// </summary>
        private int _recipeID = 0; 
        
        /// <summary>
        /// Captions come from the Resources.Recipe texts in the project's LCID; the root caption is
        /// the fixed string "RecipeSelectionSystem".
        /// </summary>
        public RecipeSelectionSystem(DBConnectXML dbConnect) {
            _dbConnect = dbConnect;
			_resTexts = new ResourceHelper("Resources.Recipe", _dbConnect.ProjectInfo.LCID);
            _systemRoot = new RootNode(this.SystemType, "RecipeSelectionSystem", ROOTNODE_KEY);
        }

        /// <summary>
        /// Has no initialized guard: each call clears the children and flat node list and re-adds
        /// the root to FlatNodes before adding new nodes. _recipeID is not reset, so keys keep
        /// counting up across calls.
        /// </summary>
        public override void InitializeGroups() {
            if (_systemRoot != null) {
                _systemRoot.FlatNodes.Clear();
                _systemRoot.Children.Clear();
                _systemRoot.FlatNodes.Add(_systemRoot);
            }

            Node recipeGroup = new Node(SystemTypes.Recipe, NodeTypes.Recipes, _resTexts.GetText("DefinitionNode.Recipes"), "Recipes", ROOTNODE_KEY);
            recipeGroup.Symbol = "RecipeRecipe";
            recipeGroup.Functions = EditFunctions.ContentAddOrRemove;

            _systemRoot.AddSubNode(recipeGroup);

            XPathNavigator recipeSystem = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode("/child::MelveLorProjectFile/child::RecipeSystem/child::Recipes", _dbConnect.NamespaceManager);
            // Without a Recipes element only the Recipes group is built and
            // _specialRecipeNodeTypes keeps its earlier value.
            if (recipeSystem != null) {
				_specialRecipeNodeTypes = new Hashtable();
				_specialRecipeNodeTypes.Add("StandardValue",typeof(System.Double));
				_specialRecipeNodeTypes.Add("SaveSubRecipes",	  typeof(System.Int32));
				_specialRecipeNodeTypes.Add("On",			typeof(System.Boolean));
				_specialRecipeNodeTypes.Add("SaveChanges",			typeof(System.Boolean));
				_specialRecipeNodeTypes.Add("CryptEngine",			typeof(System.Boolean));
				_specialRecipeNodeTypes.Add("Options",				typeof(System.Int32));

                XPathNodeIterator iterator = recipeSystem.SelectChildren("Recipe", _dbConnect.NameSpace);
                while (iterator.MoveNext()) {
                    string recipeName = iterator.Current.GetAttribute("Name", "");
                    // The post-increment gives the recipe the old counter value and its sub-recipe
                    // the new one. Example: starting at 0, the first recipe gets key Recipe0 and
                    // its child SubRecipe1; the second gets Recipe1 and SubRecipe2.
                    string recipeKey = "Recipe" + _recipeID++;
                    // Recipe nodes hang under the Recipes group key; the sub-recipe node below is
                    // added under the recipe's own key.
                    Node rNode = new Node(SystemType, NodeTypes.Recipe, recipeName, recipeKey, "Recipes");
                    rNode.Symbol = "RecipeRecipe";
                    rNode.Functions = EditFunctions.Edit | EditFunctions.RemoveNode;
					rNode.DBParameters.TranslationBaseName = "Recipe.Parameter";
                    XMLHelper.ReadParameters(rNode.DBParameters, iterator.Current, _specialRecipeNodeTypes);
                    _systemRoot.AddSubNode(rNode);

                    string subRecipeName = _resTexts.GetText("DefinitionNode.SubRecipe");
                    string subRecipeKey = "SubRecipe" + _recipeID.ToString();
                    rNode = new Node(SystemType, NodeTypes.SubRecipe, subRecipeName, subRecipeKey, recipeKey);
                    rNode.Symbol = "RecipeSubRecipe";
                    _systemRoot.AddSubNode(rNode);
                }
            }
        }

        public override SystemTypes SystemType {
            get {
                return SystemTypes.RecipeSelection;
            }
        }

        /// <summary>
        /// Nodes cannot be added or removed through this system; every getter returns null,
        /// RemoveNode returns false and the setters do nothing.
        /// </summary>
        public override Node AddNode(string parentkey) {
            // not implemented
            return null;
        }

        protected override EditorTable GetElements(Node node) {
            return null;
        }

        protected override EditorTable GetParameter(Node node) {
            return null;
        }

        protected override EditorTable GetSubGroups(Node node) {
            return null;
        }

        public override bool RemoveNode(string key) {
            // not implemented
            return false;
        }

        protected override void SetElements(Node node, EditorTable elements) {
        }

        protected override void SetParameter(Node node, EditorTable parameter) {
        }

        protected override void SetSubGroups(Node node, EditorTable groups) {
        }
		#endregion
	}
}
