/*
 * Response describing one recipe class in full. It covers whether the class exists, its files by
 * name and as RecipeFile items, lock state, sub-recipes, storage and change-handling flags, and
 * pending-change flags. It also gives details of the last recipe loaded, sent and saved. All
 * members are plain settable properties, so the lists and detail objects stay null until assigned.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RRecipeServiceGetRecipeClass : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public bool Exists { get; set; }
		public List<string> FileNames { get; set; }
		/// <summary>
		/// Held beside FileNames as a separate list; nothing here keeps the two in step.
		/// </summary>
		public List<RecipeFile> Files { get; set; }
		public string LockState { get; set; }
		public string Name { get; set; }
		public List<SubRecipe> SubRecipes { get; set; }
		public string InitialRecipeDescription { get; set; }
		public bool IncludeSubRecipesInStorage { get; set; }
		public string LocalizableText { get; set; }
		public string Comment { get; set; }
		public bool IsServerSideRecipe { get; set; }
		public bool LoadOnStartup { get; set; }
		public bool SaveRecipeValueChanges { get; set; }
		public bool SetRecipeValuesToProcessOnChange { get; set; }
		public bool SaveRecipeValuesOnChange { get; set; }
		public bool ReadValuesOnProcessChange { get; set; }
		public string LoggingCategoryName { get; set; }
		public bool HasChangesForFile { get; set; }
		public bool HasChangesForProcess { get; set; }
		/// <summary>
		/// Each of these three RecipeInfoDetails members is a separate object and null until
		/// assigned.
		/// </summary>
		public RecipeInfoDetails LastRecipeLoadedToBuffer { get; set; }
		public RecipeInfoDetails LastRecipeSentToProcess { get; set; }
		public RecipeInfoDetails LastRecipeSavedToFile { get; set; }
	}
}
