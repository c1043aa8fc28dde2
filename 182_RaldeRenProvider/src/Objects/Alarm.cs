/*
 * Carries one alarm's settings as plain data with no logic. It holds the names of the alarm, its
 * type and its class, the full names of its acknowledge, event and state variables, the bit number
 * in the event variable, the priority, a comment, texts and text parameters, and per-language
 * texts and free parameter values. AlarmFreeParameterValues is a public field, while every other
 * member is a property.
 */
using System.Collections.Generic;
using RaldeRen.Settings;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Alarm of a project, as its system hands it out.
    /// </summary>
    public class Alarm
    {
        public string Name { get; set; }

        public IEnumerable<AlarmFreeParameterValue> AlarmFreeParameterValues;

        public AlarmType AlarmType { get; set; }

        public string AlarmTypeName { get; set; }

        public string ClassName { get; set; }

        public IEnumerable<TextInfo> TextInfos { get; set; }

        public string VariableAcknowledgeFullName { get; set; }

        public string VariableEventFullName { get; set; }

        public string VariableStateFullName { get; set; }

        public string Comment { get; set; }

        public int Priority { get; set; }

        public string Text { get; set; }

        public IEnumerable<TextParameter> TextParameters { get; set; }

        public string TextParams { get; set; }

        public int VariableEventBitNumber { get; set; }
    }
}
