/*
 * Holds string constants for trend archive columns, grouped in two nested classes and reached as
 * ArchiveConsts.Columns.X or ArchiveConsts.DataColumns.X. Each constant's string matches its own
 * identifier. If only one side of a constant is renamed, code that looks columns up by these
 * strings will stop matching code that refers to the constant.
 */
using System;

namespace MelveLor.PDB.Access.Systems.Trend.Helper.Archive
{
    internal class ArchiveConsts
    {
        #region Columns

        /// <summary>
        /// The members are const, so their values are compiled into each place that uses them, and
        /// because the classes are internal only this assembly can see them.
        /// </summary>
        internal class Columns
        {
            internal const string Name = "Name";
            internal const string Comment = "Comment";
            internal const string Type = "Type";
            internal const string FileName = "FileName";
            internal const string SampleMode = "SampleMode";
            internal const string Trigger = "Trigger";
            internal const string ScanTime = "ScanTime";
            internal const string MaxSamples = "MaxSamples";
            internal const string NewFile = "NewFile";
            internal const string XVar = "XVar";
            internal const string StartStop = "StartStop";
            internal const string Reset = "Reset";
            internal const string AuthorizationLevel = "AuthorizationLevel";
            internal const string FileParamNames = "FileParamNames";

            internal const string FilePath = "FilePath";
            internal const string RedundancyFilePath = "RedundancyFilePath";
            internal const string CacheSize = "CacheSize";
            internal const string MaxFiles = "MaxFiles";
            internal const string MaxSizeKb = "MaxSizeKb";
        }

        #endregion

        #region DataColumns

        /// <summary>
        /// A second set of names, kept separate from Columns and reached through
        /// ArchiveConsts.DataColumns.
        /// </summary>
        internal class DataColumns
        {
            internal const string ArchiveType = "ArchiveType";

            internal const string FileMode = "FileMode";
            internal const string FileChangeEvents = "FileChangeEvents";
            internal const string MakeCopy = "MakeCopy";
        }

        #endregion
    }
}
