using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Variable adaptor of a project, as its system hands it out.
    /// </summary>
    public class VariableAdaptor
    {
        public string Name { get; set; }

        public IEnumerable<string> DefaultDeactivatedChannels { get; set; }
    }
}
