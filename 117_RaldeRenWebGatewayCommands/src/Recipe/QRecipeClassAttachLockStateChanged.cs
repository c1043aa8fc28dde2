/*
 * Request carrying only a RequestID; it includes no recipe class name.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    public class QRecipeClassAttachLockStateChanged : IRequestCommand
    {
        #region IRequestCommand Members

        
		public string RequestID { get; set; }


        #endregion
    }
}
