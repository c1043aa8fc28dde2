/*
 * Response returning loaded file values in four lists: names, data types, values and error codes.
 * The lists are created empty with no setter, so they are never null and are filled by adding
 * items.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RRecipeServiceLoadRecipeFileValues : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public List<string> VariableNames { get; } = new List<string>();
		public List<string> DataTypes { get; } = new List<string>();
		public List<object> Values { get; } = new List<object>();
		public List<string> ErrorCodes { get; } = new List<string>();
	}
}
