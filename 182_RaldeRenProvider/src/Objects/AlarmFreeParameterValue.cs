using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Alarm free parameter value of a project, as its system hands it out.
    /// </summary>
    public class AlarmFreeParameterValue
    {
        public string Name { get; set; }

        public string DataType { get; set; }

        public string Value { get; set; }

        public List<LocalizableValue> Values { get; set; }
    }
}
