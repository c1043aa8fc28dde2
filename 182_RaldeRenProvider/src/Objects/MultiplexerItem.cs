using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Multiplexer item of a project, as its system hands it out.
    /// </summary>
    public class MultiplexerItem
    {
        public string Name { get; set; }

        public IEnumerable<MultiplexerItemState> States { get; set; }
    }
}
