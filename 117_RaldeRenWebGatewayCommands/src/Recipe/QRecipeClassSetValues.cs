/*
 * Request writing values to named variables of a recipe class. VariableNames and Values are
 * separate lists, and both are null until assigned.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    public class QRecipeClassSetValues : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
		public List<string> VariableNames { get; set; }
		public List<object> Values { get; set; }
	}
}
