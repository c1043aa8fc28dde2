using System;

namespace RaldeRen.TextImExport {
    /// <summary>
    /// Parameter "StarteTypes" des Konstruktors. Diese Typen können für den jeweiligen
    /// Verwendungszweck des Objekts verwendet werden.
    /// </summary>
    [Flags]
    public enum StartTypes {
        /// <summary>
        /// Ausführung des Exports.
        /// </summary>
        Export = 1,

        /// <summary>
        /// Ausführung des Imports.
        /// </summary>
        Import = 2,

        /// <summary>
        /// Sowohl Export als Import.
        /// </summary>
        All = Export | Import

    }
}
