/*
 * Wraps one row that describes a bit-block alarm type and exposes each of its mode columns as an
 * int property, alongside name, comment and default value. Reads use DataRowObjectHelper, and each
 * setter writes its column and then calls OnChanged. The AlarmClassMode column is optional:
 * IsAlarmClassModeAllowed reports whether the table has it, and the getter falls back to 1 when it
 * is absent.
 */
using System;
using RaldeRen.Development.PDB;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.BitBlock;
using MelveLor.PDB.Helper;    //<= Wichtig für 'DataRowObjectHelper'

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    public class BitBlockAlarmTypeNode
        : DataRowObjectBase, IPlugInDataRowExtension
    {
        /// <summary>
        /// The row type is written as System.Data.DataRow because System.Data is not imported in
        /// this file.
        /// </summary>
        public BitBlockAlarmTypeNode(IDataPage dataPage, System.Data.DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                // A fresh array is built per read; the plug-in Common is fully qualified to keep
                // it apart from the bit-block Common imported above.
                return new[] { typeof(Common), typeof(Extended), typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common) };
            }
        }

        public object GetPlugInValue(string name, object defaultValue)
        {
            // A missing column returns defaultValue; SetPlugInValue below ignores such names
            // without calling OnChanged.
            if (_dataRow.Table.Columns.Contains(name))
                return _dataRow[name];
            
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

        public string Name
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name");
            }
            set
            {
                _dataRow["Name"] = value;
                OnChanged();
            }
        }

        public string Comment
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment");
            }
            set
            {
                _dataRow["Comment"] = value;
                OnChanged();
            }
        }

        public string DefaultValue
        {
            get
            {
                // DefaultValue is stored as a string, and no parsing happens here.
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "DefaultValue");
            }
            set
            {
                _dataRow["DefaultValue"] = value;
                OnChanged();
            }
        }
 

        public int Parameter2Mode
        {
            get
            {
                // Several properties bind to differently named columns: Parameter2Mode is
                // "Param2Mode", PrioritätsMode "PriorityMode", Parameter1Mode "Param1Mode",
                // ItemStMode "StateVarMode" and ItemAckMode "AckVarMode".
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "Param2Mode");
            }
            set
            {
                _dataRow["Param2Mode"] = value;
                OnChanged();
            }
        }

        public int PrioritätsMode
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "PriorityMode");
            }
            set
            {
                _dataRow["PriorityMode"] = value;
                OnChanged();
            }
        }

        public int TextMode
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "TextMode");
            }
            set
            {
                _dataRow["TextMode"] = value;
                OnChanged();
            }
        }

        public bool IsAlarmClassModeAllowed
        {
            get
            {
                // True only when the table has an "AlarmClassMode" column, so callers can test
                // this before setting AlarmClassMode.
                if (_dataRow.Table.Columns.Contains("AlarmClassMode"))
                    return true;

                return false;
            }
        }

        public int AlarmClassMode
        {
            get
            {
                if (_dataRow.Table.Columns.Contains("AlarmClassMode"))
                    return DataRowObjectHelper<int>.TryToGet(_dataRow, "AlarmClassMode");

                // Without the column the getter reports mode 1, but the setter still indexes the
                // column directly, so writing on such a table throws instead of being ignored.
                return 1;
            }
            set
            {
                _dataRow["AlarmClassMode"] = value;
                OnChanged();
            }
        }

        public int  Parameter1Mode
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "Param1Mode");
            }
            set
            {
                _dataRow["Param1Mode"] = value;
                OnChanged();
            }
        }

        public int ItemStMode
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "StateVarMode");
            }
            set
            {
                _dataRow["StateVarMode"] = value;
                OnChanged();
            }
        }

        public int ItemAckMode
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "AckVarMode");
            }
            set
            {
                _dataRow["AckVarMode"] = value;
                OnChanged();
            }
        }
    }
}
