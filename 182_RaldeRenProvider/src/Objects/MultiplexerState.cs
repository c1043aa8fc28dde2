namespace RaldeRen.Provider
{
    /// <summary>
    /// Multiplexer state of a project, as its system hands it out.
    /// </summary>
    public class MultiplexerState
    {
        public string Name { get; set; }
    }
}
