using System.Collections.Generic;
namespace RaldeRen.Provider
{
    /// <summary>
    /// Alarm group of a project, as its system hands it out.
    /// </summary>
    public class AlarmGroup
    {
        public string Name { get; set; }

        public string VariableAcknowledgeFullName { get; set; }

        public string VariableDeactivationFullName { get; set; }

        public string VariablePriorityFullName { get; set; }

        public string VariableStateFullName { get; set; }

        public string Text { get; set; }

        public IEnumerable<TextInfo> TextInfos { get; set; }

        public int VariableDeactivationBitNumber { get; set; }
    }
}
