/*
 * Builds a hidden recipe tree from the TrcpRecipe table. InitializeGroups resets the parent script
 * engine and empties the root. It then adds a Recipes folder and runs a DATAREADER command through
 * the engine, whose result table is read back from the @Data parameter. Each row becomes a recipe
 * node under the folder, plus a sub-recipe child under that recipe. The node editing overrides
 * return null or false or do nothing, so the tree changes only when InitializeGroups runs again.
 */
using System;
using System.Data;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Access
{
    class RecipeSelectionSystem : SystemBase, ISystem
    {
        ScriptEngineADONET _parentScriptEngine;
        const string ROOTNODE_KEY = "MainRecipeSelection";

        public RecipeSelectionSystem(ScriptEngineADONET parentScriptEngine)
        {
            _parentScriptEngine = parentScriptEngine;
            // The engine must be non-null here, because its ProjectInfo supplies the locale for
            // the resource texts.
            _resTexts = new ResourceHelper("Resources.Recipe", _parentScriptEngine.ProjectInfo.LCID);
            _systemRoot = new RootNode(SystemType, "RecipeSelectionSystem", ROOTNODE_KEY);
        }

        public override bool IsVisible
        {
            get { return false; }
        }

        public override SystemTypes SystemType
        { get { return SystemTypes.RecipeSelection; } 
        }

        #region node methods don't do anything
        public override Node AddNode(string parentkey)
        {
            return null;
        } 
        protected override EditorTable GetElements(Node node)
        {
            return null;
        }

        protected override EditorTable GetParameter(Node node)
        {
            return null;
        }

        protected override EditorTable GetSubGroups(Node node)
        {
            return null;
        }     

        protected override void SetElements(Node node, EditorTable elements)
        {
        }

        protected override void SetParameter(Node node, EditorTable parameter)
        {
        }

        protected override void SetSubGroups(Node node, EditorTable groups)
        {
        }
        #endregion

        public override void InitializeGroups()
        {
            _parentScriptEngine.Reset();
            if (_systemRoot != null)
            {
                _systemRoot.FlatNodes.Clear();
                _systemRoot.Children.Clear();
                // After clearing, the root is put back into FlatNodes, so the flat list always
                // holds the root itself before any sub-nodes are added.
                _systemRoot.FlatNodes.Add(_systemRoot);
            }

            // initialize with TrcpRecipe
            string sql = "SELECT * FROM TrcpRecipe ";
            // The pipe-separated command names the reader, the SQL and the parameters that receive
            // the rows and their structure; @Data is read back after Command runs.
            string[] commandData = new string[] {"DATAREADER | " + sql  + " | @Data | @DataStructure"};

            // add recipe folder
            Node recipeNode = new Node(SystemTypes.Recipe, NodeTypes.RecipeCollection, 
                _resTexts.GetText("DefinitionNode.Recipes"), "Recipes", ROOTNODE_KEY);
            recipeNode.Symbol = "RecipeRecipe";
            recipeNode.Functions = EditFunctions.StopNode;
            _systemRoot.AddSubNode(recipeNode);

            // working datatable
            _parentScriptEngine.Command(commandData);
            // The cast throws if @Data does not hold a DataTable, and the table is disposed once
            // all nodes are built.
            using (DataTable dt = (DataTable)_parentScriptEngine.GetParameterValue("@Data"))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // create recipe node
                    Node node = CreateRecipe((String)dr["Name"], "Recipe" + dr["ID"]);
                    // copy datarow in dbparameter
                    foreach (DataColumn dc in dt.Columns)
                    {
                        // Every column of the row is stored under its column name, so the node
                        // carries the whole row.
                        node.DBParameters.Add(dc.ColumnName, new DBParameter(dr[dc.ColumnName]));
                    }
                    _systemRoot.AddSubNode(node);

                    // create subrecipe node
                    Node trcpnode = new Node(SystemType, NodeTypes.RecipeElement, _resTexts.GetText("DefinitionNode.SubRecipe"),
                                     "SubRecipe" + dr["ID"], "Recipe" + dr["ID"]);
                    // The sub-recipe gets key "SubRecipe7" under parent "Recipe7" and keeps only
                    // the ID.
                    trcpnode.Symbol = "RecipeSubRecipe";
                    trcpnode.DBParameters.Add("ID", new DBParameter(dr["ID"]));
                    _systemRoot.AddSubNode(trcpnode);
                }
            }
        }

        public override bool RemoveNode(string key)
        {
            return false;
        }

        private Node CreateRecipe(string name, string key)
        {
            Node recipe = new Node(SystemType, NodeTypes.RecipeTableRow, name, key, "Recipes");
            recipe.Symbol = "RecipeRecipe";
            recipe.Functions = EditFunctions.Rename | EditFunctions.Remove;
            return recipe;    
        }
    }
}
