/*
 * Request for the values of named variables of a recipe class. VariableNames is null until a
 * caller assigns a list.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    public class QRecipeClassGetValues : IRequestCommand
    {
        #region IRequestCommand Members


		public string RequestID { get; set; }


        #endregion

		public string RecipeClassName { get; set; }
		public List<string> VariableNames { get; set; }
	}
}
