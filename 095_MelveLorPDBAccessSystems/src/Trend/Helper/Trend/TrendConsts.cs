/*
 * Defines the trend column keys as string constants in the nested Columns class. Each value is
 * exactly its constant's identifier.
 */
using System.Diagnostics.CodeAnalysis;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Access.Systems.Trend.Helper.Trend
{
    /// <summary>
    /// All keys for trend columns.
    /// </summary>
    internal class TrendConsts
    {
        /// <summary>
        /// Keys are read as TrendConsts.Columns.Name and so on. Changing a value changes the key
        /// text itself, while renaming a constant leaves the key text as it is.
        /// </summary>
        internal class Columns
        {
            internal const string Name = "Name";
            internal const string Comment = "Comment";

            /// <summary>
            /// Every key from here to VUnitID has a distinct value, so each one names a separate
            /// column.
            /// </summary>
            internal const string TrendVar = "TrendVar";
            internal const string Maximum = "Maximum";
            internal const string Minimum = "Minimum";
            internal const string SurrogateMax = "SurrogateMax";
            internal const string SurrogateMin = "SurrogateMin";
            internal const string ErrorValue = "ErrorValue";
            internal const string Hysteresis = "Hysteresis";
            internal const string HysteresisMode = "HysteresisMode";
            internal const string Factor = "Factor";
            internal const string Offset = "Offset";
            internal const string Filter = "Filter";
            internal const string FilterDepth = "FilterDepth";
            internal const string Unit = "Unit";
            /// <summary>
            /// The V-prefixed keys end the list. A new key should keep a value equal to its
            /// identifier, as every existing entry does.
            /// </summary>
            internal const string VMax = "VMax";
            internal const string VMin = "VMin";
            internal const string VUpper = "VUpper";
            internal const string VLower = "VLower";
            internal const string VLineColor = "VLineColor";
            internal const string VLineWidth = "VLineWidth";
            internal const string VLineStyle = "VLineStyle";
            internal const string VUpperColor = "VUpperColor";
            internal const string VLowerColor = "VLowerColor";
            internal const string VConfig = "VConfig";
            internal const string VDrawMode = "VDrawMode";
            internal const string VMaxSamples = "VMaxSamples";
            internal const string VUnitID = "VUnitID";            
        }
    }
}
