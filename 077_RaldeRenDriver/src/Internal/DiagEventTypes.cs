using System;
namespace RaldeRen.Driver.Internal
{
    /// <summary>
    /// Flags for diagnostic event list
    /// </summary>
    [Flags]
    internal enum DiagEventTypes
    {
        /// <summary>
        /// ReadMask: Write-Read group access
        /// Bit 0 of FlagGroupEvents
        /// </summary>
        NewData = 1,
        /// <summary>
        /// Write-Read group access
        /// Bit 1 of FlagGroupEvents
        /// </summary>
        GrpChange = 2,
        /// <summary>
        /// ReadMask: Write-Read item access
        /// Bit 2 of FlagGroupEvents
        /// </summary>
        RdChange = 4,
        /// <summary>
        /// ReadMask: write-read variable access
        /// Bit 3 of FlagGroupEvents
        /// </summary>
        VarChange = 8
    }
}
