using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    /// <summary>
    /// Contains alarm statistics.
    /// </summary>
    public class DiagnosticAlarmStatistics
    {
        /// <summary>
        /// Gets or sets the active aknowledged.
        /// </summary>
        /// <value>The active aknowledged.</value>
        public Int32 ActiveAknowledged { get; set; }

        /// <summary>
        /// Gets or sets the currents the active aknowledged.
        /// </summary>
        /// <value>The currents the active aknowledged.</value>
        public Int32 CurrentActiveAknowledged { get; set; }

        /// <summary>
        /// Gets or sets the currents the alarms.
        /// </summary>
        /// <value>The currents the alarms.</value>
        public Int32 CurrentAlarms { get; set; }

        /// <summary>
        /// Gets or sets the deactivated without aknowledge.
        /// </summary>
        /// <value>The deactivated without aknowledge.</value>
        public Int32 DeactivatedWithoutAknowledge { get; set; }

        /// <summary>
        /// Gets or sets the overall new alarms.
        /// </summary>
        /// <value>The overall new alarms.</value>
        public Int32 OverallNewAlarms { get; set; }
    }
}
