using System;

namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// Variant Browser
    /// </summary>
    public enum EvbevioOffsetTypes
    {
        /// <summary>
        /// Offset in bytes to the respective member
        /// </summary>
        Byte,
        
        /// <summary>
        /// Offset in index numbers for a byte-structured offset
        /// </summary>
        Number
    }   
}
