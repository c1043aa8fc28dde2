namespace RaldeRen.Provider
{
    /// <summary>
    /// Multiplexer item state of a project, as its system hands it out.
    /// </summary>
    public class MultiplexerItemState
    {
        public string Name { get; set; }

        public string VariableName { get; set; }

        public string StateName { get; set; }
    }
}
