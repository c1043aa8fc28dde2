using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    /// <summary>
    /// Contains the result of a device driver diagnostic read call.
    /// </summary>
    public class DeviceDriverVariableResult
    {
        /// <summary>
        /// Contains the result itself.
        /// </summary>
        public String Result { get; set; }

        /// <summary>
        /// Contains the value, that is built by the <c>Result</c> string.
        /// </summary>
        public Object Value { get; set; }

        /// <summary>
        /// Contains the timestamp, that was set, when the value was read.
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Contains the quality state of the driver communication.
        /// In general, this is <c>Good</c> or <c>Error</c>.
        /// </summary>
        public String Quality { get; set; }
    }
}
