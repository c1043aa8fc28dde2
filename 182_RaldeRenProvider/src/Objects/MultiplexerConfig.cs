using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Multiplexer config of a project, as its system hands it out.
    /// </summary>
    public class MultiplexerConfig
    {
        public string Name { get; set; }

        public IEnumerable<MultiplexerActiveState> MultiplexerActiveStates { get; set; }
    }
}
