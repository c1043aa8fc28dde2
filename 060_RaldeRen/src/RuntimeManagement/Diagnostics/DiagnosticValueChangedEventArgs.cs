using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    /// <summary>
    /// Event argument for the <see cref="IServerProjectDiagnostics.VariableValueChanged"/> event.
    /// </summary>
    public class DiagnosticValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the change source info.
        /// </summary>
        /// <value>The change source info.</value>
        public string ChangeSourceInfo { get; set; }

        /// <summary>
        /// Contains the value, that was sent with the event.
        /// </summary>
        public DiagnosticReadableValue Value { get; set; }
    }
}
