/*
 * Presents one value-alarm row of a DataTable as an editable property object. It covers name,
 * comment, class, localized text, priority, an int Value, state and acknowledge variables with
 * their bit numbers, two parameters and an enabled flag. Each getter reads through
 * DataRowObjectHelper, and each setter writes its column and then calls OnChanged, so a column the
 * table lacks makes that setter throw. Plug-ins reach further columns by name through
 * GetPlugInValue and SetPlugInValue, which skip missing columns.
 */
using System;
using System.Data;
using System.Linq;
using RaldeRen.Development.PDB;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Types.Value.Alarms;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    public class ValueAlarmDataRowObject
        : DataRowObjectBase, IPlugInDataRowExtension
    {
        public ValueAlarmDataRowObject(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                // A new array is built per read; the plug-in Common is fully qualified because
                // bare Common resolves to the value-alarm dialog imported above.
                return new[] { typeof(Common), typeof(Extended), typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common) };
            }
        }

        public object GetPlugInValue(string name, object defaultValue)
        {
            // A missing column yields defaultValue; a present column returns its raw cell, which
            // can be DBNull.Value.
            if (_dataRow.Table.Columns.Contains(name))
                return _dataRow[name];

            return defaultValue;
        }

        public void SetPlugInValue(string name, object value)
        {
            // Unknown names are ignored and raise no OnChanged.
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

        public object ClassID
        {
            get
            {
                // ClassID returns the raw cell as object without DataRowObjectHelper, so an unset
                // class comes back as DBNull.Value.
                return _dataRow["ClassID"];
            }
            set
            {
                _dataRow["ClassID"] = value;
                OnChanged();
            }
        }

        public string LocalizedText
        {
            get
            {
                // LocalizedText is backed by the "LanguageText" column.
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "LanguageText");
            }
            set
            {
                _dataRow["LanguageText"] = value;
                OnChanged();
            }
        }

        public string ParamNames
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames");
            }
            set
            {
                _dataRow["ParamNames"] = value;
                OnChanged();
            }
        }

        public int Priority
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "Priority");
            }
            set
            {
                _dataRow["Priority"] = value;
                OnChanged();
            }
        }

        public int Value
        {
            get
            {
                // Value is stored as an int in the "Value" column, with no range check here.
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "Value");
            }
            set
            {
                _dataRow["Value"] = value;
                OnChanged();
            }
        }

        public string VarState
        {
            get
            {
                // VarState pairs with the bit number in "VarStateBitNo", and VarAck below pairs
                // with "VarAckBitno", spelled with a lower-case "no".
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarState");
            }
            set
            {
                _dataRow["VarState"] = value;
                OnChanged();
            }
        }

        public int VarStateBitNo
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "VarStateBitNo");
            }
            set
            {
                _dataRow["VarStateBitNo"] = value;
                OnChanged();
            }
        }

        public string VarAck
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarAck");
            }
            set
            {
                _dataRow["VarAck"] = value;
                OnChanged();
            }
        }

        public int VarAckBitno
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "VarAckBitno");
            }
            set
            {
                _dataRow["VarAckBitno"] = value;
                OnChanged();
            }
        }

        public string Parameter1
        {
            get
            {
                // Parameter1 is a string, while Parameter2 below is an int; each keeps its own
                // column.
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "Parameter1");
            }
            set
            {
                _dataRow["Parameter1"] = value;
                OnChanged();
            }
        }
 
        public int Parameter2
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "Parameter2");
            }
            set
            {
                _dataRow["Parameter2"] = value;
                OnChanged();
            }
        }
        
        public bool Enabled
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "Enabled");
            }
            set
            {
                _dataRow["Enabled"] = value;
                OnChanged();
            }
        }
    }
}
