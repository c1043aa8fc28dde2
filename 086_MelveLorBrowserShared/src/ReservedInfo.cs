using System;

namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// Meant for the object-typed Reserved fields; it is serializable so it can travel with the
    /// item.
    /// </summary>
    [Serializable]
    public class ReservedInfo
    {
        /// <summary>
        /// Type of the variable
        /// Read Once Tag = Only read at program start
        /// </summary>
        public AccessRights AccessRight { get; set; }

        /// <summary>
        /// only used by the matrix-Browser
        /// </summary>
        public string MatrixInfo { get; set; }
    }
}
