/*
 * Defines string constants for trend column names under a nested Columns class; each value is
 * spelled exactly like its constant, so code that reads and code that writes a column can share
 * one name instead of repeating literals.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Trend.Helper.Trend
{
    internal class TrendConsts
    {
        /// <summary>
        /// Nesting keeps call sites readable, as TrendConsts.Columns.Name.
        /// </summary>
        internal class Columns
        {
            internal const string ID = "ID";
            internal const string Name = "Name";
            internal const string Enabled = "Enabled";
            internal const string Comment = "Comment";
            internal const string LanguageText = "LanguageText";
            internal const string ParamNames = "ParamNames";
            internal const string TrendVar = "TrendVar";
            internal const string Maximum = "Maximum";
            internal const string Minimum = "Minimum";
            internal const string Hysteresis = "Hysteresis";
            internal const string HysteresisMode = "HysteresisMode";
            internal const string Filter = "Filter";
            internal const string FilterDepth = "FilterDepth";
        }
    }
}
