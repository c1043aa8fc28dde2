/*
 * Request for the values of listed variables stored in a named file of a recipe class, with a
 * Normalized flag. The reply returns four lists.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway;


namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QRecipeServiceLoadRecipeFileValues : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }
	

		#endregion

		public string RecipeClassName { get; set; }
		public string FileName { get; set; }
		public List<string> VariableNames { get; set; }
		public bool Normalized { get; set; }
	}
}
