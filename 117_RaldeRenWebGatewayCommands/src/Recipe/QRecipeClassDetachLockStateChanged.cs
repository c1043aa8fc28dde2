/*
 * Request holding only a RequestID, like its attach counterpart, with no class name.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    internal class QRecipeClassDetachLockStateChanged : IRequestCommand
    {
        #region IRequestCommand Members

        
		public string RequestID { get; set; }


        #endregion
    }
}
