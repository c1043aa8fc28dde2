using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    /// <summary>
    /// Specifies the realtion between a value and its VariableName.
    /// </summary>
    public class DiagnosticWritableValue
    {
        /// <summary>
        /// Creates a new instance of the <see cref="DiagnosticWritableValue"/> class.
        /// </summary>
        public DiagnosticWritableValue()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DiagnosticWritableValue"/> class
        /// using the given parameters.
        /// </summary>
        /// <param name="variableName">the VariableName of the value.</param>
        /// <param name="value">the value.</param>
        public DiagnosticWritableValue(String variableName, Object value)
        {
            // Quality cause and timestamp stay null here, so leaving them unset stays
            // distinguishable from a set value.
            this.VariableName = variableName;
            this.Value = value;
        }

        /// <summary>
        /// Contains the quality change cause of the value.
        /// </summary>
        public DiagnosticValueChangeCauseQuality? QualityChangeCause { get; set; }

        /// <summary>
        /// Contains the timestamp of the value.
        /// </summary>
        public DateTime? Timestamp { get; set; }

        /// <summary>
        /// Contains the full name of the variable.
        /// </summary>
        public String VariableName { get; set; }

        /// <summary>
        /// Contains the value of an native type.
        /// </summary>
        public Object Value { get; set; }
    }
}
