/*
 * Notification describing a recipe file event: the action as text, plus class, file name,
 * directory, user and machine. It has no RequestID.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class RecipeFileChanged  : ICommand
    {
        #region ICommand Members

		
		
		public string FileAction { get; set; }
		public string ClassName { get; set; }
		public string Name { get; set; }
		public string Directory { get; set; }
		public string User { get; set; }
		public string Machine { get; set; }
		#endregion
    }
}
