using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Plug in place holder of a project, as its system hands it out.
    /// </summary>
    public class PlugInPlaceHolder
    {
        public string Name { get; set; }

        public IEnumerable<string> PossibleValues { get; set; }
    }
}
