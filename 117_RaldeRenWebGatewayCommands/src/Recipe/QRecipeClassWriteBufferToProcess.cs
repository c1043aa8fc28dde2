/*
 * Request naming the recipe class whose buffer is written; it carries no file name.
 */
namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QRecipeClassWriteBufferToProcess : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
	}
}
