#region Using Directives

using System;

#endregion

namespace RaldeRen.Driver
{
    /// <summary>
    /// Structure Result. No Reference to RaldeRen Item used.
    /// </summary>
    public class StructureResult
    {
        #region public properties
        /// <summary>
        /// Result of Item Structure
        /// </summary>
        public object[] ItemValues { get; set; }

        /// <summary>
        /// Timestamp of the result
        /// </summary>
        public DateTime Timestamp { get; set; } 
        #endregion
    }
    /// <summary>
    /// Additional Property for Quality used
    /// </summary>
    public class StructureResultQ : StructureResult
    {
        /// <summary>
        /// Quality of the given ItemValue
        /// </summary>
        public OPCQuality Quality { get; set; }
    }
}
