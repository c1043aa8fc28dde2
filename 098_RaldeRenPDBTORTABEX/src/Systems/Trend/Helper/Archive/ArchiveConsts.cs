/*
 * String constants for archive data: the root node key and the column keys for archive fields. The
 * nested classes keep node keys apart from column keys, and each value is a plain text identifier.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Trend.Helper.Archive
{
    internal class ArchiveConsts
    {
        #region Nodes
        internal class Nodes
        {
            internal const string KeyRoot = "Archives";
        }
        #endregion

        #region Columns
        internal class Columns
        {
            internal const string ID = "ID";
            internal const string Name = "Name";
            internal const string LanguageText = "LanguageText";
            internal const string ParamNames = "ParamNames";
            internal const string Comment = "Comment";
            internal const string Enabled = "Enabled";
            internal const string SampleMode = "SampleMode";
            /// <summary>
            /// The constant name differs from its value; the column key text is "TriggerVariable".
            /// </summary>
            internal const string TriggerVariableFullNameSampleMode = "TriggerVariable";
            internal const string ScanTime = "ScanTime";
            internal const string StartStop = "StartStop";
            internal const string Reset = "Reset";
        }
        #endregion
    }
}
