namespace SybeRen.PDB.AccessHelper
{
   /// <summary>
   /// Settings of the recipe system shared by the data layers.
   /// </summary>
   public static class RecipeSystemHelper
   {
      /// <summary>
      /// The folder, relative to the project folder, a new recipe's files go to.
      /// </summary>
      public const string DefaultRecipePath = "Recipes";
   }
}
