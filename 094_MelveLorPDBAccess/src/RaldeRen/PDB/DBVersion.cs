using System;

namespace RaldeRen.PDB
{
    /// <summary>
    /// Defines RaldeRen 7's supported database engine version.
    /// </summary>
    public static class DBVersion
    {
        /// <summary>
        /// The required database engine version.
        /// </summary>
        public readonly static Version Required = new Version("7.3.0.4");

        /// <summary>
        /// True if 64 bit processes are supported.
        /// </summary>
        public readonly static bool Support64BitProcess = true;
    }
}
