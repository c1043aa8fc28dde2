/*
 * Reads recipes, their sub recipes and their variables from the project's Recipe tree and turns
 * them into provider objects, while each single write hands its own method name to Refuse.
 * GetRecipes keeps the Recipe nodes of the tree's flat node list and maps each one with ToRecipe.
 * Sub recipes and variables go through Rows, which finds the recipe node by the name ToRecipe
 * gives it and asks the project for the chosen page of that node. The batch writes pass each item
 * to the matching single write through WriteEach.All, so they end at Refuse as well.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelveLor.PDB;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The recipe system over the Recipe tree: each Recipe node is a recipe, its attributes in the
    /// node's parameters (Cmt the comment, ItmLoad/ItmRead/ItmSave/ItmWrite the trigger variables,
    /// ItmDescription and ItmRecipeName the description and file name variables). A recipe's list
    /// page holds its sub recipes (Type the recipe, Item the file name variable), its element page
    /// its variables (Name). The XML format holds no recipe configuration: its getter gives null,
    /// which the callers take as none. Writes are refused while the project is read-only and not
    /// supported otherwise.
    /// </summary>
    internal class RecipeSystem : IRecipeSystem
    {
        /// <summary>
        /// The owning project: every read here goes through its communicator or its Nodes and Rows
        /// helpers, and every write through its Refuse.
        /// </summary>
        private readonly Project project;

        public RecipeSystem(Project project)
        {
            this.project = project;
            // The Recipe system is initialised once here, ahead of every read this class makes
            // through the communicator or the project.
            project.Communicator.InitializeSystem(SystemTypes.Recipe);
        }

        public IProject Project => this.project;

        public IEnumerable<Recipe> GetRecipes()
        {
            // A null root means the project holds no Recipe tree, and the result is then an empty
            // sequence rather than null; otherwise ToList takes a snapshot, so later enumeration
            // does not walk the tree again.
            RootNode root = this.project.Communicator.GetSystemRoot(SystemTypes.Recipe);
            return root == null ? Enumerable.Empty<Recipe>()
                : root.FlatNodes.Cast<Node>().Where(n => n.NodeType == NodeTypes.Recipe).Select(ToRecipe).ToList();
        }

        /// <summary>
        /// This is a linear search over a fresh GetRecipes list, using the name ToRecipe derives
        /// and an ordinal, case-sensitive comparison; it returns null when nothing matches and the
        /// first match when names repeat.
        /// </summary>
        public Recipe GetRecipe(string name) => this.GetRecipes().FirstOrDefault(r => r.Name == name);

        public RecipeConfiguration GetRecipeConfiguration() => null;

        /// <summary>
        /// Builds the recipe's whole variable list and takes the first with that exact name; an
        /// unknown parentName gives null, because Rows then finds no recipe node.
        /// </summary>
        public RecipeVariable GetRecipeVariable(string parentName, string name) => this.GetRecipeVariables(parentName).FirstOrDefault(v => v.Name == name);

        /// <summary>
        /// Each element-page row becomes a RecipeVariable with only its Name set; a Name cell that
        /// is not a string, such as DBNull, becomes null through the as cast.
        /// </summary>
        public IEnumerable<RecipeVariable> GetRecipeVariables(string parentName) => this.Rows(parentName, EditorTableTypes.ItemTable)
            .Select(r => new RecipeVariable { Name = r["Name"] as string }).ToList();

        public SubRecipe GetSubRecipe(string parentName, string name) => this.GetSubRecipes(parentName).FirstOrDefault(s => s.Name == name);

        /// <summary>
        /// Type fills both Name and RecipeName, so a sub recipe is named after the recipe it refers
        /// to: a row with Type "Dosing" and Item "FileVar" gives Name and RecipeName "Dosing" and
        /// VariableFileName "FileVar". Two rows referring to the same recipe share a Name, and
        /// GetSubRecipe then returns the first of them.
        /// </summary>
        public IEnumerable<SubRecipe> GetSubRecipes(string parentName) => this.Rows(parentName, EditorTableTypes.GroupTable)
            .Select(r => new SubRecipe { Name = r["Type"] as string, RecipeName = r["Type"] as string, VariableFileName = r["Item"] as string }).ToList();

        /// <summary>
        /// Each single write forwards its own method name to the project's Refuse and returns
        /// whatever that returns.
        /// </summary>
        public bool DeleteRecipe(string name) => this.Refuse("DeleteRecipe");

        public bool DeleteRecipeVariable(string parentName, string name) => this.Refuse("DeleteRecipeVariable");

        public bool DeleteSubRecipe(string parentName, string name) => this.Refuse("DeleteSubRecipe");

        public bool InsertRecipe(Recipe item) => this.Refuse("InsertRecipe");

        public bool InsertRecipeVariable(string parentName, RecipeVariable item) => this.Refuse("InsertRecipeVariable");

        public bool InsertSubRecipe(string parentName, SubRecipe item) => this.Refuse("InsertSubRecipe");

        public bool UpdateRecipe(string name, Recipe item) => this.Refuse("UpdateRecipe");

        public bool UpdateRecipeConfiguration(RecipeConfiguration item) => this.Refuse("UpdateRecipeConfiguration");

        public bool UpdateRecipeVariable(string parentName, string name, RecipeVariable item) => this.Refuse("UpdateRecipeVariable");

        public bool UpdateSubRecipe(string parentName, string name, SubRecipe item) => this.Refuse("UpdateSubRecipe");

        /// <summary>
        /// Each batch write runs every item through the matching single write by way of
        /// WriteEach.All and returns its bool.
        /// </summary>
        public bool InsertRecipeVariables(string parentName, IEnumerable<RecipeVariable> items) => WriteEach.All(items, item => this.InsertRecipeVariable(parentName, item));

        public bool DeleteRecipeVariables(string parentName, IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteRecipeVariable(parentName, name));

        public bool DeleteRecipes(IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteRecipe(name));

        public bool DeleteSubRecipes(string parentName, IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteSubRecipe(parentName, name));

        public bool InsertRecipes(IEnumerable<Recipe> items) => WriteEach.All(items, item => this.InsertRecipe(item));

        public bool InsertSubRecipes(string parentName, IEnumerable<SubRecipe> items) => WriteEach.All(items, item => this.InsertSubRecipe(parentName, item));

        /// <summary>
        /// The update batches pair each name with an item through the two-sequence WriteEach.All,
        /// and every pair goes to the single update.
        /// </summary>
        public bool UpdateRecipeVariables(string parentName, IEnumerable<string> names, IEnumerable<RecipeVariable> items) => WriteEach.All(names, items, (name, item) => this.UpdateRecipeVariable(parentName, name, item));

        public bool UpdateRecipes(IEnumerable<string> names, IEnumerable<Recipe> items) => WriteEach.All(names, items, (name, item) => this.UpdateRecipe(name, item));

        public bool UpdateSubRecipes(string parentName, IEnumerable<string> names, IEnumerable<SubRecipe> items) => WriteEach.All(names, items, (name, item) => this.UpdateSubRecipe(parentName, name, item));

        private bool Refuse(string name) => this.project.Refuse(name);

        /// <summary>
        /// The rows of a recipe's list page (GroupTable) or element page (ItemTable); none when
        /// there is no such recipe.
        /// </summary>
        private IEnumerable<DataRow> Rows(string recipeName, EditorTableTypes type)
        {
            // Recipe nodes are matched by the name ToRecipe gives them, so the same Name-or-Text
            // rule as GetRecipes applies; a whole Recipe is built per node just to read its name.
            // With no match, node is null and the null key goes on to project.Rows.
            Node node = this.project.Nodes(SystemTypes.Recipe, NodeTypes.Recipe).FirstOrDefault(n => ToRecipe(n).Name == recipeName);
            return this.project.Rows(SystemTypes.Recipe, node?.Key, type);
        }

        private static Recipe ToRecipe(Node node)
        {
            // Reads a parameter as a string, giving null when the node lacks the parameter or its
            // value is not a string; the Contains check runs first, so a missing name never
            // reaches the indexer.
            Func<string, string> value = name => node.DBParameters.Contains(name) ? node.DBParameters[name].Value as string : null;
            // A node whose Name parameter is missing or not a string falls back to its tree text:
            // no Name parameter and Text "Batch1" give the name "Batch1".
            return new Recipe
            {
                Name = value("Name") ?? node.Text,
                Comment = value("Cmt"),
                VariableFileName = value("ItmRecipeName"),
                VariableLoadTrigger = value("ItmLoad"),
                VariableReadTrigger = value("ItmRead"),
                VariableRecipeDescription = value("ItmDescription"),
                VariableSaveTrigger = value("ItmSave"),
                VariableWriteTrigger = value("ItmWrite"),
            };
        }
    }
}
