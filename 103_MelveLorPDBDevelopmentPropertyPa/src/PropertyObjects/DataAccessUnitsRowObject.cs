/*
 * Abstract base for the unit rows of DataAccessUnitLD and DataAccessUnitVD. It holds the by-name
 * plug-in column access and the typed unit properties, while each subclass supplies only its
 * EditDialogTypes. Getters read through DataRowObjectHelper.TryToGet, and setters write the column
 * and call OnChanged.
 */
using System;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Helper;
using RaldeRen.Development.PDB;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    public abstract class DataAccessUnitsRowObject : DataRowObjectBase, IPlugInDataRowExtension
    {
        public DataAccessUnitsRowObject(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        { }

        #region overrides
        /// <summary>
        /// Returns the raw cell, DBNull.Value included, for an existing column, and otherwise
        /// defaultValue.
        /// </summary>
        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name)) return _dataRow[name];
            return defaultValue;
        }

        public void SetPlugInValue(string name, object value)
        {
            if (_dataRow.Table.Columns.Contains(name))
            {
                _dataRow[name] = value;
                OnChanged();
            }
        }
        #endregion

        #region Getter/Setter
        public int SwitchID
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "SwitchID"); }
            set { _dataRow["SwitchID"] = value; OnChanged(); }
        }

        /// <summary>
        /// The column holds a short but the property is an int. The getter widens the value, and
        /// the setter narrows it with a cast, so in an unchecked context a value outside
        /// -32768..32767 wraps: 70000 is stored as 4464.
        /// </summary>
        public int PhysicalUnitDim
        {
            get { return Convert.ToInt32(DataRowObjectHelper<short>.TryToGet(_dataRow, "PhysicalUnitDim")); }
            set { _dataRow["PhysicalUnitDim"] = (short)value; OnChanged(); }
        }

        public int DecPointDisp
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "DecPointDisp"); }
            set { _dataRow["DecPointDisp"] = value; OnChanged(); }
        }

        public string PhysicalUnitText
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "PhysicalUnitText"); }
            set { _dataRow["PhysicalUnitText"] = value; OnChanged(); }
        }

        /// <summary>
        /// x1, y1, x2 and y2 are stored and returned as strings; nothing here parses them.
        /// </summary>
        public string x1
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "x1"); }
            set { _dataRow["x1"] = value; OnChanged(); }
        }

        public string y1
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "y1"); }
            set { _dataRow["y1"] = value; OnChanged(); }
        }

        public string x2
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "x2"); }
            set { _dataRow["x2"] = value; OnChanged(); }
        }

        public string y2
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "y2"); }
            set { _dataRow["y2"] = value; OnChanged(); }
        }
        #endregion

    }
}
