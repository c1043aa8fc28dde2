/*
 * Presents one trend row of a DataTable as a property object for the trend edit pages and
 * plug-ins. Every property maps to a column through DataRowObjectHelper<T>.TryToGet and calls
 * OnChanged after writing, and all state stays in the row. Limit-like values such as Maximum,
 * Minimum, SurrogateMax, SurrogateMin, ErrorValue and Hysteresis are kept as strings. Factor,
 * Offset and the V-prefixed bounds are doubles, and the V-prefixed styling values are ints.
 * Plug-in pages read and write further columns by name through GetPlugInValue and SetPlugInValue.
 */
using System;
using System.Linq;
using System.Data;

using MelveLor.Development;
using RaldeRen.Controls;
using MelveLor.PDB.Helper;
using RaldeRen.Development.PDB;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// No property validates its input, so a range or ordering between related values, such as VMax
    /// and VMin, is not enforced here.
    /// </summary>
    [Serializable()]
    public class TrendDataRowObject : DataRowObjectBase, IPlugInDataRowExtension
    {
        public TrendDataRowObject(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        /// <summary>
        /// A new array of four page types is built on each read.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[] 
                {
                    typeof(PropertyPages.EditDialogs.Trend.Trends.Common), 
                    typeof(PropertyPages.EditDialogs.Trend.Trends.Extended), 
                    typeof(PropertyPages.EditDialogs.Trend.Trends.Display),
                    typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common)
                };
            }
        }

        #region IPlugInDataRowExtension Member

        /// <summary>
        /// A missing column returns defaultValue, but a present column holding DBNull returns
        /// DBNull.Value, because the DataRow indexer returns the cell as is.
        /// </summary>
        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name))
                return _dataRow[name];

            return defaultValue;
        }

        /// <summary>
        /// Writes to an absent column are ignored, and no OnChanged is raised.
        /// </summary>
        public void SetPlugInValue(string name, object value)
        {
            if (_dataRow.Table.Columns.Contains(name))
            {
                _dataRow[name] = value;
                OnChanged();

            }

        }

        #endregion

        /// <summary>
        /// This uses the "LanguageText" column, the same column as ArchiveNode.LocalizedText.
        /// </summary>
        public string LocalizedText
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "LanguageText"); }
            set { _dataRow["LanguageText"] = value; OnChanged(); }
        }

        /// <summary>
        /// Here ParamNames maps to the "ParamNames" column itself. ArchiveNode.ParamNames reads
        /// "TextParamNames", so the same property name does not mean the same column across these
        /// classes.
        /// </summary>
        public string ParamNames
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames"); }
            set { _dataRow["ParamNames"] = value; OnChanged(); }
        }

        public string TrendVar
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "TrendVar"); }
            set { _dataRow["TrendVar"] = value; OnChanged(); }
        }

        /// <summary>
        /// These are stored as strings and not parsed, so any text, including an expression or an
        /// empty string, passes through unchanged.
        /// </summary>
        public string Maximum
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Maximum"); }
            set { _dataRow["Maximum"] = value; OnChanged(); }
        }

        public string Minimum
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Minimum"); }
            set { _dataRow["Minimum"] = value; OnChanged(); }
        }

        public string SurrogateMax
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "SurrogateMax"); }
            set { _dataRow["SurrogateMax"] = value; OnChanged(); }
        }

        public string SurrogateMin
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "SurrogateMin"); }
            set { _dataRow["SurrogateMin"] = value; OnChanged(); }
        }

        public string ErrorValue
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ErrorValue"); }
            set { _dataRow["ErrorValue"] = value; OnChanged(); }
        }

        public string Hysteresis
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Hysteresis"); }
            set { _dataRow["Hysteresis"] = value; OnChanged(); }
        }

        public int HysteresisMode
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "HysteresisMode"); }
            set { _dataRow["HysteresisMode"] = value; OnChanged(); }
        }

        /// <summary>
        /// Factor and Offset are doubles read through TryToGet, and the setter boxes the double
        /// into the cell.
        /// </summary>
        public double Factor
        {
            get { return DataRowObjectHelper<double>.TryToGet(_dataRow, "Factor"); }
            set { _dataRow["Factor"] = value; OnChanged(); }
        }

        public double Offset
        {
            get { return DataRowObjectHelper<double>.TryToGet(_dataRow, "Offset"); }
            set { _dataRow["Offset"] = value; OnChanged(); }
        }

        /// <summary>
        /// Filter and FilterDepth are plain ints, with no bounds checked when set.
        /// </summary>
        public int Filter
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "Filter"); }
            set { _dataRow["Filter"] = value; OnChanged(); }
        }

        public int FilterDepth
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "FilterDepth"); }
            set { _dataRow["FilterDepth"] = value; OnChanged(); }
        }

        public string Unit
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Unit"); }
            set { _dataRow["Unit"] = value; OnChanged(); }
        }

        /// <summary>
        /// VMax, VMin, VUpper and VLower are numeric doubles, unlike the string Maximum and Minimum
        /// above.
        /// </summary>
        public double VMax
        {
            get { return DataRowObjectHelper<double>.TryToGet(_dataRow, "VMax"); }
            set { _dataRow["VMax"] = value; OnChanged(); }
        }

        public double VMin
        {
            get { return DataRowObjectHelper<double>.TryToGet(_dataRow, "VMin"); }
            set { _dataRow["VMin"] = value; OnChanged(); }
        }

        public double VUpper
        {
            get { return DataRowObjectHelper<double>.TryToGet(_dataRow, "VUpper"); }
            set { _dataRow["VUpper"] = value; OnChanged(); }
        }

        public double VLower
        {
            get { return DataRowObjectHelper<double>.TryToGet(_dataRow, "VLower"); }
            set { _dataRow["VLower"] = value; OnChanged(); }
        }
        
        /// <summary>
        /// The colours, line width and style are stored as raw ints, so whatever the edit page
        /// passes is written unchanged.
        /// </summary>
        public int VLineColor
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "VLineColor"); }
            set { _dataRow["VLineColor"] = value; OnChanged(); }
        }

        public int VLineWidth
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "VLineWidth"); }
            set { _dataRow["VLineWidth"] = value; OnChanged(); }
        }

        public int VLineStyle
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "VLineStyle"); }
            set { _dataRow["VLineStyle"] = value; OnChanged(); }
        }

        public int VUpperColor
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "VUpperColor"); }
            set { _dataRow["VUpperColor"] = value; OnChanged(); }
        }

        public int VLowerColor
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "VLowerColor"); }
            set { _dataRow["VLowerColor"] = value; OnChanged(); }
        }

        public int VConfig
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "VConfig"); }
            set { _dataRow["VConfig"] = value; OnChanged(); }
        }

        public int VDrawMode 
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "VDrawMode"); }
            set { _dataRow["VDrawMode"] = value; OnChanged(); }
        }

        /// <summary>
        /// This is separate from any sample count in ArchiveNode and lives in its own "VMaxSamples"
        /// column.
        /// </summary>
        public int VMaxSamples
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "VMaxSamples"); }
            set { _dataRow["VMaxSamples"] = value; OnChanged(); }
        }

        public int VUnitID
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "VUnitID"); }
            set { _dataRow["VUnitID"] = value; OnChanged(); }
        }

        public string Comment
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set { _dataRow["Comment"] = value; OnChanged(); }
        }

        /// <summary>
        /// Like every setter here, the new name is written before OnChanged so that listeners read
        /// the updated cell.
        /// </summary>
        public string Name
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
            set { _dataRow["Name"] = value; OnChanged(); }
        }
    }
}
