using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    /// <summary>
    /// Contains the Tracking State of a single variable inside the project.
    /// </summary>
    public class VariableTrackingConfiguration
    {
        /// <summary>
        /// The fully qualified name of the variable inside ServerProject.
        /// Example: Dispenser.Box.LastValue is the name of a variable inside the ProcessUnit Dispenser in the
        /// Indexable Property Box with the Variable LastValue.
        /// </summary>
        public String VariableFullName { get; set; }

        /// <summary>
        /// Contains the Tracking Configuration of a single Variable.
        /// </summary>
        public TrackingConfigurations Configuration { get; set; }
    }
}
