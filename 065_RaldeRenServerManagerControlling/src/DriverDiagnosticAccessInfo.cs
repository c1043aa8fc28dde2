/*
 * Holds diagnostic access data for a single driver item: read and write counters, last values,
 * durations and tracking flags. RuntimeDeviceDriverDiagnostic.GetDriverAccessInfoAsync returns it.
 * Every property is freely settable, and nothing checks its value.
 */
using System;

namespace RaldeRen.ServerManager.Controlling
{
    public class DriverDiagnosticAccessInfo
    {
        public uint CountRead { get; set; }

        public uint CountWrite { get; set; }

        public string ElementType { get; set; }

        public bool IsActiveItem { get; set; }

        public bool IsBlockProtocol { get; set; }

        public bool IsTrackRead { get; set; }

        public bool IsTrackWrite { get; set; }

        public TimeSpan LastDuration { get; set; }

        public string LastValueRead { get; set; }

        public string LastValueWritten { get; set; }

        /// <summary>
        /// ReadNegative and ReadPositive are separate from CountRead, and nothing here ties their
        /// sum to it. The write counters work the same way.
        /// </summary>
        public uint ReadNegative { get; set; }

        public uint ReadPositive { get; set; }

        public TimeSpan TotalDuration { get; set; }

        public uint WriteNegative { get; set; }

        public uint WritePositive { get; set; }
    }
}
