/*
 * Response holding only RequestID and Authorized, acknowledging the attach request without any
 * result value.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    public class RRecipeClassAttachLockStateChanged : IResponseCommand
    {
        #region IResponseCommand Members

        
		public string RequestID { get; set; }
		public bool Authorized { get; set; }


        #endregion
    }
}
