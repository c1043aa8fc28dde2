using System;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// Container for remote server information.
    /// </summary>
    public class PDBServerInfo
    {
        /// <summary>
        /// Gets or sets the server program status.
        /// </summary>
        public PDBProjectServerStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the time zone offset.
        /// </summary>
        public TimeSpan TimeZoneOffset { get; set; }

        /// <summary>
        /// Gets or sets the system language.
        /// </summary>
        public int SystemLanguage { get; set; }

        /// <summary>
        /// Gets or sets the values of all known LCIDs.
        /// </summary>
        public int[] Languages { get; set; }
    }
}
