/*
 * Carries one trend as settable properties with no logic; HysteresisMode comes from
 * RaldeRen.Settings, and unset fields read back as null or that enum's default.
 */
using System.Collections.Generic;
using RaldeRen.Settings;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Trend of a project, as its system hands it out.
    /// </summary>
    public class Trend
    {
        public string Name { get; set; }

        public HysteresisMode HysteresisMode { get; set; }

        public string ItemTrend { get; set; }

        public IEnumerable<TextInfo> TextInfos { get; set; }

        /// <summary>
        /// Error, hysteresis, limit and surrogate limit fields are strings; nothing here checks
        /// their content.
        /// </summary>
        public string VariableErrorValue { get; set; }

        public string VariableHysteresis { get; set; }

        public string VariableMaximum { get; set; }

        public string VariableMinimum { get; set; }

        public string VariableSurrogateMaximum { get; set; }

        public string VariableSurrogateMinimum { get; set; }

        public string Comment { get; set; }

        public string Text { get; set; }
    }
}
