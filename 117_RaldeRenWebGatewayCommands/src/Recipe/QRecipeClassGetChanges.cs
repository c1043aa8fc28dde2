/*
 * Query for recipe changes, carrying class, file, user and machine names and a MinTime and MaxTime
 * pair as long values. The reply lists RecipeChange entries.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QRecipeClassGetChanges : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion

		public string RecipeClassName { get; set; }
		public string FileName { get; set; }
		public string UserName { get; set; }
		public string MachineName { get; set; }
		public long MinTime { get; set; }
		public long MaxTime { get; set; }
	}
}
