namespace RaldeRen.Provider
{
    /// <summary>
    /// Multiplexer item state of a project, as its system hands it out.
    /// </summary>
    public class MultiplexerItemState
    {
        public MultiplexerItemState()
        {
        }

        /// <summary>
        /// The variable a multiplexer item switches to in the given state.
        /// </summary>
        public MultiplexerItemState(string stateName, string variableName)
        {
            this.StateName = stateName;
            this.VariableName = variableName;
        }

        public string Name { get; set; }

        public string VariableName { get; set; }

        public string StateName { get; set; }
    }
}
