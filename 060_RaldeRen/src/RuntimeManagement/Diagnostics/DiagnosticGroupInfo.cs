using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    /// <summary>
    /// Contains grouped variables.
    /// </summary>
    public class DiagnosticGroupInfo
    {
        /// <summary>
        /// Contains the name of the group.
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// If <c>true</c>, the group of variables is active.
        /// If a variable groups state is changed to active or inactive,
        /// all variables within this group change their state, too.
        /// </summary>
        public Boolean Active { get; set; }

        /// <summary>
        /// Contains the current update rate in milli-seconds, that is used to check this group for changes.
        /// </summary>
        public Int32 UpdateRate { get; set; }

        /// <summary>
        /// Returns the number of variables, which currently have an active state.
        /// </summary>
        public Int32 ActiveVariables { get; set; }
    }
}
