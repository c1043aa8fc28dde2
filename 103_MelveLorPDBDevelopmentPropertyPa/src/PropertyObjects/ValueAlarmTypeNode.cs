/*
 * Wraps one row that describes a value alarm type and exposes its mode columns as int properties,
 * together with name, comment and a string default value. Getters read through
 * DataRowObjectHelper, and setters write the column and then call OnChanged. AlarmClassMode is
 * optional: IsAlarmClassModeAllowed reports whether the table has the column, and the getter
 * returns 1 when it does not.
 */
using System;
using RaldeRen.Development.PDB;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.Value;
using MelveLor.PDB.Helper;    //<= Wichtig für 'DataRowObjectHelper'

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    public class ValueAlarmTypeNode
        : DataRowObjectBase, IPlugInDataRowExtension
    {
        /// <summary>
        /// The row type is spelled System.Data.DataRow because System.Data is not imported in this
        /// file.
        /// </summary>
        public ValueAlarmTypeNode(IDataPage dataPage, System.Data.DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                // A fresh array is returned on each read; the plug-in Common is fully qualified to
                // keep it apart from the value-type Common imported above.
                return new[] { typeof(Common), typeof(Extended), typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common) };
            }
        }

        public object GetPlugInValue(string name, object defaultValue)
        {
            // A missing column returns defaultValue instead of letting the DataRow indexer throw.
            if (_dataRow.Table.Columns.Contains(name))
                return _dataRow[name];
            
            return defaultValue;
        }

        public void SetPlugInValue(string name, object value)
        {
            // Names with no matching column are ignored, and OnChanged is not called for them.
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
                // Some properties use other column names: Parameter2Mode is "Param2Mode",
                // PrioritätsMode "PriorityMode", Parameter1Mode "Param1Mode", ItemStMode
                // "StateVarMode" and ItemAckMode "AckVarMode".
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "Param2Mode");
            }
            set
            {
                _dataRow["Param2Mode"] = value;
                OnChanged();
            }
        }

        public int ResetMode
        {
            get
            {
                // ResetMode is an int in the "ResetMode" column, stored as given with no range
                // check.
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "ResetMode");
            }
            set
            {
                _dataRow["ResetMode"] = value;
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
                // True only when the table has an "AlarmClassMode" column; checking this first
                // avoids the setter's exception on tables without it.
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

                // Without the column the getter reports mode 1, while the setter still indexes the
                // column and throws on such a table.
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
