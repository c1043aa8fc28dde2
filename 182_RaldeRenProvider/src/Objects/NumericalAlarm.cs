/*
 * Carries one numerical alarm as settable properties with no logic, so any field a producer leaves
 * unset reads back as null, false or 0.
 */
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

        /// <summary>
        /// Links to the acknowledge variable only by its full-name string.
        /// </summary>
        public string VariableAcknowledgeFullName { get; set; }

        public string VariableStateFullName { get; set; }

        public string ClassName { get; set; }

        public string Comment { get; set; }

        public bool Enabled { get; set; }

        public string Parameter1 { get; set; }

        public int Parameter2 { get; set; }

        public int Priority { get; set; }

        public int Value { get; set; }

        public string Text { get; set; }
    }
}
