using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Numerical alarm of a project, as its system hands it out.
    /// </summary>
    public class NumericalAlarm
    {
        public string Name { get; set; }

        public IEnumerable<TextInfo> TextInfos { get; set; }

        public string VariableAcknowledgeFullName { get; set; }

        public string VariableStateFullName { get; set; }
    }
}
