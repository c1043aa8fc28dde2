/*
 * Response describing a recipe file: who saved it, on which machine, its description, and
 * TimeOfLastChange as a long value.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RRecipeServiceGetRecipeFile : IResponseCommand
    {
        #region IResponseCommand Members

        
		public string RequestID { get; set; }
		public bool Success { get; set; }
		public bool Authorized { get; set; }
		
	
		#endregion

		public string SavedByUser { get; set; }
		/// <summary>
		/// Read-only alias that returns SavedByUser, so both names read the same value.
		/// </summary>
		public string WhoSavedRecipe => SavedByUser;
		public string SavedByMachine { get; set; }
		public long TimeOfLastChange { get; set; }
		public string Description { get; set; }

		/// <summary>
		/// Sets Authorized to true, so a new response reports authorized unless a caller clears it.
		/// </summary>
		public RRecipeServiceGetRecipeFile()
        {
			Authorized = true;
        }
	}

}
