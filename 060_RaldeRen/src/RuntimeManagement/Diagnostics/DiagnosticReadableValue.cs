using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    /// <summary>
    /// Contains all attributes, which are provided to a readable value.
    /// </summary>
    public class DiagnosticReadableValue
    {
        /// <summary>
        /// Contains the current value of the variable.
        /// </summary>
        public Object Value { get; set; }

        /// <summary>
        /// Contains additional information about the value's state.
        /// This is a plane text.
        /// </summary>
        public String QualityInfo { get; set; }

        /// <summary>
        /// Contains the timestamp, when the variable got the returned value.
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Contains the name of the variable, that created the value change event.
        /// </summary>
        public String VariableName { get; set; }

        /// <summary>
        /// Contains the variable's active state.
        /// If true, the <c>Value</c> is not derived from cache.
        /// </summary>
        public Boolean Active { get; set; }

        /// <summary>
        /// Contains the process unit, that is currently active.
        /// </summary>
        public String CurrentProcessUnit { get; set; }
    }
}
