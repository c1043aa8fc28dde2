using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    /// <summary>
    /// Contains detailled diagnostics of a single variable, if the diagnostics is started.
    /// </summary>
    public class DriverDiagnosticAccessInfo
    {
        /// <summary>
        /// Contains the number of read accesses to this variable.
        /// </summary>
        public UInt32 CountRead { get; set; }

        /// <summary>
        /// Contains the number of write accesses to this variable.
        /// </summary>
        public UInt32 CountWrite { get; set; }

        /// <summary>
        /// Contains the native type of elements.
        /// This can be simple type or a structure type.
        /// </summary>
        public String ElementType { get; set; }

        /// <summary>
        /// Contains the current active state of the item.
        /// </summary>
        public Boolean IsActiveItem { get; set; }

        /// <summary>
        /// Contains a flag, whether or not tracking of block protocoll data is enabled.
        /// </summary>
        public Boolean IsBlockProtocol { get; set; }

        /// <summary>
        /// Contains a flag, whether or not tracking of read accesses is enabled.
        /// </summary>
        public Boolean IsTrackRead { get; set; }

        /// <summary>
        /// Contains a flag, whether or not tracking of write accesses is enabled.
        /// </summary>
        public Boolean IsTrackWrite { get; set; }

        /// <summary>
        /// Contains the duration of the last read operation.
        /// </summary>
        public TimeSpan LastDuration { get; set; }

        /// <summary>
        /// Contains the last read value of an item.
        /// </summary>
        public String LastValueRead { get; set; }

        /// <summary>
        /// Contains the last written value of an item.
        /// </summary>
        public String LastValueWritten { get; set; }

        /// <summary>
        /// Contains the number of last negative read operations.
        /// </summary>
        public UInt32 ReadNegative { get; set; }

        /// <summary>
        /// Contains the number of last positive read operations.
        /// </summary>
        public UInt32 ReadPositive { get; set; }

        /// <summary>
        /// The summarized duration of all last write operations.
        /// </summary>
        public TimeSpan TotalDuration { get; set; }

        /// <summary>
        /// Contains the number of last negative write operations.
        /// </summary>
        public UInt32 WriteNegative { get; set; }

        /// <summary>
        /// Contains the number of last positive write operations.
        /// </summary>
        public UInt32 WritePositive { get; set; }
    }
}
