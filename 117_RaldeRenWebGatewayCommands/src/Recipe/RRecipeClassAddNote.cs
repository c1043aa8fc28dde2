/*
 * Response to adding a note: a success flag and an integer ID for the note, beside Authorized.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RRecipeClassAddNote : IResponseCommand
    {
        #region IResponseCommand Members

		public string RequestID { get; set; }
		public bool Authorized { get; set; }

		#endregion

		public bool Success { get; set; }
		public int ID { get; set; }
	}
}
