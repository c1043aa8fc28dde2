using System.Collections.Generic;
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    public class RRecipeServiceGetRecipeClassNames : IResponseCommand
    {
        #region IResponseCommand Members

        
		public string RequestID { get; set; }
		public bool Authorized { get; set; }


		#endregion

		public List<string> RecipeClassNames { get; set; }
	}
}
