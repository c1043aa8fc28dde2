using System;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.PDB
{
    /// <summary>
    /// contains version numbers for the database
    /// </summary>
    public static class DBVersion
    {
        /// <summary>
        /// returns the version required by runtime, also set by ProjectFile.Version
        /// </summary>
        public static readonly Version Required = RaldeRen.ProjectFileModel.ProjectFile.Version;
    }
}
