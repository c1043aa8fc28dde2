/*
 * Presents one alarm row of a DataTable as an editable property object. It covers the event, state
 * and acknowledge variables, each paired with a bit number, plus priority, parameters and type
 * fields. Reads use DataRowObjectHelper, and writes index the row and then call OnChanged. Free
 * parameters are reached by column name, and setting one also updates the localized copy for the
 * development language when the table allows localizable free parameters. The internal DataRow
 * property hands the live row to code in the same assembly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RaldeRen.Development.PDB;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Alarms;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable]
    public class AlarmDataRowObject
        : DataRowObjectBase, IPlugInDataRowExtension
    {
        public AlarmDataRowObject(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                // FreeParameters is added as a fourth page after the three pages the other row
                // objects use. The plug-in Common keeps its full namespace because bare Common
                // resolves to the alarm dialog imported above.
                return new[] { typeof(Common), typeof(Extended), typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common), typeof(FreeParameters) };
            }
        }

        public object GetPlugInValue(string name, object defaultValue)
        {
            // A missing column yields defaultValue rather than the indexer's exception; a present
            // column returns its raw cell, DBNull.Value included.
            if (_dataRow.Table.Columns.Contains(name))
                return _dataRow[name];
            
            return defaultValue;
        }

        public void SetPlugInValue(string name, object value)
        {
            // Unknown names change nothing and raise no OnChanged.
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
                // ClassID bypasses DataRowObjectHelper and returns the raw cell as object, so an
                // unset class comes back as DBNull.Value and a table without the column makes the
                // indexer throw.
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

        public bool LowActive
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "LowActive");
            }
            set
            {
                _dataRow["LowActive"] = value;
                OnChanged();
            }
        }

        public string VarEvent
        {
            get
            {
                // Variable references are stored as strings, each beside a bit-number column:
                // VarEvent with "VarEventBitNo", VarState with "VarStateBitNo" and VarAck with
                // "VarAckBitno", spelled with a lower-case "no".
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarEvent");
            }
            set
            {
                _dataRow["VarEvent"] = value;
                OnChanged();
            }
        }

        public int VarEventBitNo
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "VarEventBitNo");
            }
            set
            {
                _dataRow["VarEventBitNo"] = value;
                OnChanged();
            }
        }

        public string VarState
        {
            get
            {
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

        public int Parameter2
        {
            get
            {
                // Parameter2 is an int, while Parameter1 below is a string; each is bound to its
                // own column.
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

        public string Parameter1
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "Parameter1");
            }
            set
            {
                _dataRow["Parameter1"] = value;
                OnChanged();
            }
        }

        public string Type
        {
            get
            {
                // Type, AType and TypeName are three separate string columns, and nothing here
                // keeps them consistent with each other.
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "Type");
            }
            set
            {
                _dataRow["Type"] = value;
                OnChanged();
            }
        }

        public string AType
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "AType");
            }
            set
            {
                _dataRow["AType"] = value;
                OnChanged();
            }
        }

        public string TypeName
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "TypeName");
            }
            set
            {
                _dataRow["TypeName"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Get the value of a Alarm freeparameter
        /// </summary>
        /// <param name="freeParameterName">Value has to be a one of ("FreeParameter0","FreeParameter1","FreeParameter2","FreeParameter3")</param>
        /// <returns>the value, if none free parameter is available then null will be returned</returns>
        public object GetFreeParamaterValue(string freeParameterName)
        {
            // Any existing column name is accepted, not only the four listed above. A missing
            // column gives null, while an empty cell in a present column gives DBNull.Value.
            if (_dataRow.Table.Columns.Contains(freeParameterName))
                return _dataRow[freeParameterName];
            
            return null;
        }

        /// <summary>
        /// Sets the value of an alarm free parameter. If localizable free
        /// parameters are allowed, the localized value for the development
        /// language is updated as well.
        /// </summary>
        /// <param name="freeParameterName">Value has to be a one of ("FreeParameter0","FreeParameter1","FreeParameter2","FreeParameter3")</param>
        /// <param name="value">Value of the free parameter</param>
        public void SetFreeParamaterValue(string freeParameterName, object value)
        {
            // Names with no matching column are ignored, and OnChanged is not called for them.
            if (_dataRow.Table.Columns.Contains(freeParameterName))
            {
                _dataRow[freeParameterName] = value;

                // The `as EditorTable` cast yields null when the row's table is another DataTable
                // type, and that null is what the check receives. When the check passes, the
                // "AlarmFreeParameterLocalizables" cell is indexed without a Contains check, so
                // that column must exist; a cell that is not a List<AlarmFreeParameterLocalizable>
                // is passed on as null. The language id comes from GetDevelopmentLCID called with
                // 1031 and false.
                if (AlarmFreeParameterLocalizable.IsLocalizableFreeparametersAllowed( _dataRow.Table as EditorTable))
                    AlarmFreeParameterLocalizable.SetAlarmFreeParameterLocalizedValue(freeParameterName, _dataRow["AlarmFreeParameterLocalizables"] as List<AlarmFreeParameterLocalizable>, Project.Communicator.GetDevelopmentLCID(1031, false), value);
                
                // OnChanged runs only after both the plain column and, when allowed, the localized
                // value are written.
                OnChanged();
            }
        }

        internal DataRow DataRow
        {
            get
            {
                // Exposes the live row to the assembly; writes made through it bypass the setters
                // and so call no OnChanged.
                return _dataRow;
            }
        }
    }
}
