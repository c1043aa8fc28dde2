/*
 * String constants for the recipe system, grouped in nested classes so callers name columns and
 * options by symbol instead of repeating literals. Each value is spelled exactly like its
 * identifier.
 */
namespace MelveLor.PDB.Access.Systems.Recipe.Helper.Recipe
{
  internal class RecipeConsts
  {
    #region Sub Classes

    /// <summary>
    /// C# inlines const values into each place that uses them, so code that reads these keys must
    /// be rebuilt after a value changes.
    /// </summary>
    internal class Columns
    {
      #region Internal Constants

      internal const string Name = "Name";

      internal const string FilePath = "FilePath";

      internal const string FileExtension = "FileExtension";

      internal const string VarRecipeName = "VarRecipeName";

      internal const string VarDescription = "VarDescription";

      internal const string VarSave = "VarSave";

      internal const string VarLoad = "VarLoad";

      internal const string VarWrite = "VarWrite";

      internal const string VarRead = "VarRead";

      internal const string StandardValue = "StandardValue";

      internal const string VarSetValue = "VarSetValue";

      internal const string SaveSubRecipes = "SaveSubRecipes";

      internal const string Comment = "Comment";

      internal const string Enabled = "Enabled";

      internal const string SaveChanges = "SaveChanges";

      internal const string CryptEngine = "CryptEngine";

      internal const string Options = "Options";

      internal const string VarSend = "VarSend";

      internal const string VarNameProcess = "VarNameProcess";

      internal const string VarNameBuffer = "VarNameBuffer";

      internal const string InitialRecipeName = "InitialRecipeName";

      internal const string InitialRecipeDescription = "InitialRecipeDescription";

      #endregion Internal Constants
    }

    /// <summary>
    /// Option keys sit in their own nested class, so an option and a column could share a spelling
    /// without a name clash.
    /// </summary>
    internal class OptionColumns
    {
      #region Internal Constants

      internal const string WriteChangedValuesDirect = "WriteChangedValuesDirect";

      internal const string SaveChangedValuesDirect = "SaveChangedValuesDirect";

      internal const string SaveChangedVariablesKernelValuesDirect = "SaveChangedVariablesKernelValuesDirect";

      internal const string LoadLastRecipeFileOnStartup = "LoadLastRecipeFileOnStartup";

      #endregion
    }

    #endregion Sub Classes
  }
}
