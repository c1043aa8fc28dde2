/*
 * Response echoing the recipe class name with its list of file names. The list is null until
 * assigned.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway;


namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RRecipeClassGetFileNames : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
		public List<string> RecipeFileNames { get; set; }
	}
}
