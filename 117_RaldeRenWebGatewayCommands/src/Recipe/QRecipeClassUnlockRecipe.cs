/*
 * Request naming the recipe class to unlock, with a Force flag that stays false unless set.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QRecipeClassUnlockRecipe : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
		public bool Force { get; set; }
	}
}
