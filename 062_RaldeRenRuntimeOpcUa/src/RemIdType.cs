using System;

namespace RaldeRen.Runtime.OpcUa
{
    ///<summary>Indicates the type of the node identifier.</summary>
    public enum RemIdType
    {
        /// <summary>A 32-bit unsigned integer.</summary>
        Numeric,
        ///<summary>String identifier.</summary>
        String,
        ///<summary>GUID.</summary>
        Guid,
        ///<summary>An opaque identifier.</summary>
        Opaque
    }
}
