using RaldeRen.RemoteService;

namespace RaldeRen.WebGateway.Commands.Recipe
{
    /// <summary>
    /// Request to fill recipe defaults from a chosen source.
    /// </summary>
    internal class QSetRecipeDefaultValues : IRequestCommand
    {
        #region IRequestCommand Members

        public string RequestID { get; set; }

        #endregion


        /// <summary>
        /// Sub-recipes are included unless the client clears this.
        /// </summary>
        public bool Recursive { get; set; } = true;
        /// <summary>
        /// Sent as the enum name text; defaults to the variable as source.
        /// </summary>
        public string DefaultValueSource { get; set; } = RemRecipeDefaultValueSource.Variable.ToString();
        public string RecipeClassName { get; set; }
    }
}
