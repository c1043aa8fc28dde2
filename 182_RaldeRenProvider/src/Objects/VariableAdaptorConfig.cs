using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Variable adaptor config of a project, as its system hands it out.
    /// </summary>
    public class VariableAdaptorConfig
    {
        public string Name { get; set; }

        public IEnumerable<VariableAdaptorActiveState> VariableAdaptorActiveStates { get; set; }
    }
}
