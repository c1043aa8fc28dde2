using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Bit block alarm of a project, as its system hands it out.
    /// </summary>
    public class BitBlockAlarm
    {
        public string Name { get; set; }

        public IEnumerable<TextInfo> TextInfos { get; set; }

        public string VariableAcknowledgeFullName { get; set; }

        public string VariableStateFullName { get; set; }

        public int BitNumber { get; set; }

        public int Priority { get; set; }

        public string ClassName { get; set; }

        public string Text { get; set; }
    }
}
