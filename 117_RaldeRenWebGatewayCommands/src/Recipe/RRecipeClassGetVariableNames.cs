/*
 * Response carrying the variable names of a recipe class as a settable list that is null until
 * assigned.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RRecipeClassGetVariableNames : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public List<string> VariableNames { get; set; }
	}
}
