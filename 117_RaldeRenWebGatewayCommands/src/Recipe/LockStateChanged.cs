/*
 * Event command reporting that a recipe class was locked or unlocked and by which owner. It
 * carries no RequestID.
 */
using RaldeRen.WebGateway;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    public class LockStateChanged  : ICommand
    {
        #region ICommand Members

        
        public string RecipeClassName { get; set; }


        public bool Locked { get; set; }

        public string Owner { get; set; }
        #endregion
    }
}
