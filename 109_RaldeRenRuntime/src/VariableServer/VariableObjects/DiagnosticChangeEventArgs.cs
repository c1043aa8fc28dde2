using System;

namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    /// <summary>
    /// defines a event for notify diagnostic value change event
    /// </summary>
    public class DiagnosticChangeEventArgs : EventArgs
    {
        /// <summary>
        /// is the default constructor
        /// </summary>
        internal DiagnosticChangeEventArgs()
        {
        }

        internal DiagnosticChangeEventArgs(DiagnosticChangeCause source)
        {
            // The parameterless constructor leaves Cause at its default value.
            this.Cause = source;
        }

        /// <summary>
        /// is the cause of the change
        /// </summary>
        public DiagnosticChangeCause Cause { get; set; }
    }
}
