using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Variable adaptor state of a project, as its system hands it out.
    /// </summary>
    public class VariableAdaptorState
    {
        public string Name { get; set; }

        public IEnumerable<string> DeactivatedChannels { get; set; }
    }
}
