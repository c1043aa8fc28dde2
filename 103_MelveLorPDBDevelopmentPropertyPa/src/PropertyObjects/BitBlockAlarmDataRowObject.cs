/*
 * Presents one data row of bit-block alarm settings as typed properties for editing. Getters read
 * columns through DataRowObjectHelper, and each setter writes its column and then calls OnChanged.
 * Several properties use a column name other than their own. GetPlugInValue and SetPlugInValue
 * reach any other column by name, and EditDialogTypes names the three dialog types used to edit
 * the row.
 */
using System;
using RaldeRen.Development.PDB;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    public class BitBlockAlarmDataRowObject : MelveLor.Development.DataRowObjectBase, IPlugInDataRowExtension
    {
        /// <summary>
        /// Builds a new array on every read, in the order Common, Extended, then the shared plug-in
        /// Common control.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get { return new Type[] { typeof(Development.PropertyPages.EditDialogs.Alarm.Types.BitBlock.Alarms.Common), typeof(Development.PropertyPages.EditDialogs.Alarm.Types.BitBlock.Alarms.Extended), typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common) }; }
        }

        public BitBlockAlarmDataRowObject(MelveLor.PDB.IDataPage dataPage, System.Data.DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        #region IPlugInDataRowExtension Members

        /// <summary>
        /// Returns the raw cell when the table has a column called name, and otherwise returns
        /// defaultValue. A present column holding no value yields DBNull.Value, not defaultValue,
        /// so callers that cast the result need the column filled.
        /// </summary>
        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name))
            {
                return _dataRow[name];
            }
            return defaultValue;
        }

        /// <summary>
        /// Writes only to a column that exists. An unknown name is ignored without error, and
        /// OnChanged is then not called.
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

        public string Name
        {
            get { return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
            set { _dataRow["Name"] = value; OnChanged(); }
        }

        public string Comment
        {
            get { return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set { _dataRow["Comment"] = value; OnChanged(); }
        }

        /// <summary>
        /// Indexes the row directly rather than through the helper, so the cell comes back untyped
        /// and may be DBNull.Value. A table without a ClassID column throws on both get and set.
        /// </summary>
        public object ClassID
        {
            get { return _dataRow["ClassID"]; }
            set { _dataRow["ClassID"] = value; OnChanged(); }
        }

        /// <summary>
        /// Stored in the LanguageText column.
        /// </summary>
        public string LocalizedText
        {
            get { return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "LanguageText"); }
            set { _dataRow["LanguageText"] = value; OnChanged(); }
        }

        public string ParamNames
        {
            get { return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames"); }
            set { _dataRow["ParamNames"] = value; OnChanged(); }
        }

        public int Priority
        {
            get { return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "Priority"); }
            set { _dataRow["Priority"] = value; OnChanged(); }
        }

        /// <summary>
        /// Stored in the Value column, so the bit number and the row's Value cell are the same
        /// data.
        /// </summary>
        public int BitNo
        {
            get { return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "Value"); }
            set { _dataRow["Value"] = value; OnChanged(); }
        }

        public string VarState
        {
            get { return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "VarState"); }
            set { _dataRow["VarState"] = value; OnChanged(); }
        }

        public int VarStateBitNo
        {
            get { return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "VarStateBitNo"); }
            set { _dataRow["VarStateBitNo"] = value; OnChanged(); }
        }

        public string VarAck
        {
            get { return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "VarAck"); }
            set { _dataRow["VarAck"] = value; OnChanged(); }
        }

        public int VarAckBitno
        {
            get { return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "VarAckBitno"); }
            set { _dataRow["VarAckBitno"] = value; OnChanged(); }
        }

        public string Parameter1
        {
            get { return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Parameter1"); }
            set { _dataRow["Parameter1"] = value; OnChanged(); }
        }

        public int Parameter2
        {
            get { return Helper.DataRowObjectHelper<int>.TryToGet(_dataRow, "Parameter2"); }
            set { _dataRow["Parameter2"] = value; OnChanged(); }
        }

        public bool Enabled
        {
            get { return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "Enabled"); }
            set { _dataRow["Enabled"] = value; OnChanged(); }
        }

        public bool LowActive
        {
            get { return Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "LowActive"); }
            set { _dataRow["LowActive"] = value; OnChanged(); }
        }
    }
}
