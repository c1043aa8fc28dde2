/*
 * Request command with nothing but a RequestID; the type itself selects the operation.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QAttachRecipeFileChanged : IRequestCommand
    {
        #region IRequestCommand Members

		public string RequestID { get; set; }

		#endregion
    }
}
