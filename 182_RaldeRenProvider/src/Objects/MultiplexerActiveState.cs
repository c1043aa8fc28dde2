namespace RaldeRen.Provider
{
    /// <summary>
    /// Multiplexer active state of a project, as its system hands it out.
    /// </summary>
    public class MultiplexerActiveState
    {
        public string Name { get; set; }

        public string ActiveStateName { get; set; }

        public string MultiplexerName { get; set; }
    }
}
