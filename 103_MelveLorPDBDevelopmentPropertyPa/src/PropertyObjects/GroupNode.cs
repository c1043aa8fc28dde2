/*
 * Exposes one group row as a property object whose properties map to row columns, several under
 * other names: ScanTime to UpdateRate, DefinitionActive to Enabled, Hysteresis to PercentDeadband,
 * ControlObject to Activation and TimeZoneDifference to TimeBias. Every setter writes the column
 * and then calls OnChanged. GetPlugInValue and SetPlugInValue let plug-in code reach any column by
 * name, guarded by a check that the column exists. The edit page list is fixed.
 */
using System;
using System.Data;
using System.Windows.Forms;

using RaldeRen.Development.PDB;

using MelveLor.Development;

using MelveLor.PDB.Helper;
using MelveLor.PDB.Shared;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Groups;

using MelveLor.PDB.Development.PropertyPages;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable]
    public class GroupNode : DataRowObjectBase, IPlugInDataRowExtension
    {
        public GroupNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        { }

        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[]
                {
                    typeof(Common),
                    typeof(Extended),
                    typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common)
                };
            }
        }

        /// <summary>
        /// Returns the raw cell when the column exists, which can be DBNull.Value for an empty
        /// cell. defaultValue is returned only when the table has no such column.
        /// </summary>
        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name) == true)
                return _dataRow[name];
            else return defaultValue;
        }

        /// <summary>
        /// An unknown column name is ignored silently and OnChanged is not called. A value the
        /// column cannot take makes the DataRow assignment throw before OnChanged runs.
        /// </summary>
        public void SetPlugInValue(string name, object value)
        {
            if (_dataRow.Table.Columns.Contains(name) == true)
            {
                _dataRow[name] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Unlike the string properties, this getter and the other typed getters below unbox the
        /// cell directly, so a DBNull cell or a column of another type throws InvalidCastException.
        /// </summary>
        public int ScanTime
        {
            get
            { return (int)_dataRow["UpdateRate"]; }
            set
            {
                _dataRow["UpdateRate"] = value;
                OnChanged();
            }
        }

        public bool DefinitionActive
        {
            get
            { return (bool)_dataRow["Enabled"]; }
            set
            {
                _dataRow["Enabled"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The value is stored as short and read back with Convert.ToInt32. Values outside
        /// -32768..32767 wrap in the default unchecked context: 40000 is stored as -25536 and read
        /// back as -25536.
        /// </summary>
        public int ActiveMode
        {
            get
            { return Convert.ToInt32(_dataRow["ActiveMode"]); }
            set
            {
                _dataRow["ActiveMode"] = (short)value;
                OnChanged();
            }
        }

        public float Hysteresis
        {
            // The unboxing cast needs the cell to hold exactly a float; a double cell throws even
            // when its value would fit.
            get
            { return (float)_dataRow["PercentDeadband"]; }
            set
            {
                _dataRow["PercentDeadband"] = value;
                OnChanged();
            }
        }

        public string Comment
        {
            get
            { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set
            {
                _dataRow["Comment"] = value;
                OnChanged();
            }
        }

        public AccessMode ReadMode
        {
            get
            { return (AccessMode)_dataRow["ReadMode"]; }
            set
            {
                _dataRow["ReadMode"] = value;
                OnChanged();
            }
        }

        public AccessMode WriteMode
        {
            get
            { return (AccessMode)_dataRow["WriteMode"]; }
            set
            {
                _dataRow["WriteMode"] = value;
                OnChanged();
            }
        }

        public string Name
        {
            get
            { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
            set
            {
                _dataRow["Name"] = value;
                OnChanged();
            }
        }

        public string ControlObject
        {
            get
            { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Activation"); }
            set
            {
                _dataRow["Activation"] = value;
                OnChanged();
            }
        } 

        public int TimeZoneDifference
        {
            get { return (int)_dataRow["TimeBias"]; }
            set
            {
                _dataRow["TimeBias"] = value;
                OnChanged();
            }
        }
    }
}
