using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Variable adaptor item of a project, as its system hands it out.
    /// </summary>
    public class VariableAdaptorItem
    {
        public string Name { get; set; }

        public string DefaultVariableName { get; set; }

        public IEnumerable<VariableAdaptorItemState> States { get; set; }
    }
}
