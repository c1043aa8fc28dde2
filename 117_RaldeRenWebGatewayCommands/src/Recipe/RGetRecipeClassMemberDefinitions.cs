/*
 * Response carrying a list of RecipeMemberDefinition items for the requested class, along with
 * RequestID and Authorized. The list stays null if it is never assigned.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RGetRecipeClassMemberDefinitions : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public List<RecipeMemberDefinition> MemberDefinitions { get; set; }

	}
}
