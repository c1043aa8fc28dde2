/*
 * Groups string constants in two nested classes: Nodes holds one root key, "Recipes", and Columns
 * holds column names whose string values match their identifiers.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Recipe.Helper.Recipe
{
    class RecipeConsts
    {

        /// <summary>
        /// The class has no instance state, and the constants are reached through the nested
        /// classes, so creating an instance adds nothing to them.
        /// </summary>
        public RecipeConsts()
        {
        }

        internal class Nodes
        {
            internal const string KeyRoot = "Recipes";
        }

        internal class Columns
        {
            /// <summary>
            /// Each value equals its identifier, so renaming an identifier does not change the
            /// stored string unless the literal is edited too.
            /// </summary>
            internal const string ID = "ID";
            internal const string Name = "Name";
            internal const string VarRecipeNamePLC = "VarRecipeNamePLC";
            internal const string VarRecipeNameBuffer = "VarRecipeNameBuffer";
            internal const string ParamNames = "ParamNames";
            internal const string Comment = "Comment";
            internal const string Enabled = "Enabled";
            internal const string FileExtension = "FileExtension";
            internal const string FilePath = "FilePath";
            internal const string SaveChanges = "SaveChanges";
            internal const string SaveSubRecipes = "SaveSubRecipes";
            internal const string InitialRecipeName = "InitialRecipeName";
            internal const string InitialRecipeDescription = "InitialRecipeDescription";
            internal const string Options = "Options";
            internal const string WriteChangedValuesDirect = "WriteChangedValuesDirect";
            internal const string SaveChangedValuesDirect = "SaveChangedValuesDirect";
            internal const string GetProcessValuesOnChange = "GetProcessValuesOnChange";
            internal const string LoadLastRecipeFileOnStartup = "LoadLastRecipeFileOnStartup";
            internal const string CryptEngine = "CryptEngine";
            internal const string VarDescription = "VarDescription";

            /// <summary>
            /// A second group, all prefixed Var, set apart from the settings above by a blank line.
            /// </summary>
            internal const string VarRecipeName = "VarRecipeName";
            internal const string VarLoad = "VarLoad";
            internal const string VarSave = "VarSave";
            internal const string VarRead = "VarRead";
            internal const string VarWrite = "VarWrite";
            internal const string VarSend = "VarSend";
        }
    }
}
