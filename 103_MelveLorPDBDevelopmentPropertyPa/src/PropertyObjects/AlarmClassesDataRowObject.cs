/*
 * Wraps one alarm-class row of a DataTable as an editable property object. Each getter reads its
 * column through DataRowObjectHelper, and each setter writes the column directly and then calls
 * OnChanged from DataRowObjectBase. The colour, text and icon groups share one numbering: suffix 1
 * is active, 2 active and acknowledged, 3 inactive, and 4 inactive and acknowledged.
 * GetPlugInValue and SetPlugInValue give plug-ins access by column name and skip columns the table
 * lacks, while the named setters expect their column to exist. EditDialogTypes lists the dialog
 * pages shown for the row.
 */
using System;
using System.Data;
using System.Linq;
using RaldeRen.Development.PDB;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Classes;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable]
    public class AlarmClassesDataRowObject
        : DataRowObjectBase, IPlugInDataRowExtension
    {
        /// <summary>
        /// Hands both arguments to DataRowObjectBase; no column is checked here, so a row that
        /// lacks a column only fails once that property's setter indexes it.
        /// </summary>
        public AlarmClassesDataRowObject(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        public override Type[] EditDialogTypes
        {
            get
            {
                // A new array is built on each read, so a caller that changes it does not affect
                // later reads. The plug-in Common needs its full namespace because the bare name
                // Common resolves to the alarm-class dialog imported by the using directives.
                return new[] { typeof(Common), typeof(Extended), typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common) };
            }
        }

        public object GetPlugInValue(string name, object defaultValue)
        {
            // Columns.Contains is checked first, so a plug-in asking for a column this table lacks
            // gets defaultValue instead of the exception the DataRow indexer throws for an unknown
            // name. Example: GetPlugInValue("Missing", 0) returns 0, but a present column with an
            // empty cell returns the stored value, which can be DBNull.Value, not defaultValue.
            if (_dataRow.Table.Columns.Contains(name))
                return _dataRow[name];

            return defaultValue;
        }

        public void SetPlugInValue(string name, object value)
        {
            // Names with no matching column are ignored, and because OnChanged sits inside the if,
            // no change is reported for them.
            if (_dataRow.Table.Columns.Contains(name))
            {
                _dataRow[name] = value;
                // The row is written before OnChanged is called, so anything reached through that
                // call reads the new value.
                OnChanged();
            }
        }

        public string Name
        {
            get
            {
                // Reads go through DataRowObjectHelper, but the setter below indexes the row
                // directly, so the "Name" column must exist or the DataRow indexer throws.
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

        public int Acknowledge
        {
            get
            {
                // Acknowledge, Event and Handling are plain int codes stored as given; no range
                // check is made here.
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "Acknowledge");
            }
            set
            {
                _dataRow["Acknowledge"] = value;
                OnChanged();
            }
        }

        public int Event
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "Event");
            }
            set
            {
                _dataRow["Event"] = value;
                OnChanged();
            }
        }

        public int Handling
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "Handling");
            }
            set
            {
                _dataRow["Handling"] = value;
                OnChanged();
            }
        }

        public bool Print
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "Print");
            }
            set
            {
                _dataRow["Print"] = value;
                OnChanged();
            }
        }

        public bool Save
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "Save");
            }
            set
            {
                _dataRow["Save"] = value;
                OnChanged();
            }
        }

        //FrClr
        public int FrClrActive
        {
            get
            {
                // The property names differ from their columns: FrClrActive is "ForeColor1", and
                // FrClrActiveAck, FrClrInactive and FrClrInactiveAck follow as "ForeColor2" to
                // "ForeColor4".
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "ForeColor1");
            }
            set
            {
                // Colours are kept as int with no conversion here, so the encoding is whatever the
                // caller stores.
                _dataRow["ForeColor1"] = value;
                OnChanged();
            }
        }

        public int FrClrActiveAck
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "ForeColor2");
            }
            set
            {
                _dataRow["ForeColor2"] = value;
                OnChanged();
            }
        }

        public int FrClrInactive
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "ForeColor3");
            }
            set
            {
                _dataRow["ForeColor3"] = value;
                OnChanged();
            }
        }

        public int FrClrInactiveAck
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "ForeColor4");
            }
            set
            {
                _dataRow["ForeColor4"] = value;
                OnChanged();
            }
        }

        //BkClr
        public int BkClrActive
        {
            get
            {
                // Same numbering as the foreground colours: BkClrActive is "BackColor1", through
                // to BkClrInactiveAck at "BackColor4".
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "BackColor1");
            }
            set
            {
                _dataRow["BackColor1"] = value;
                OnChanged();
            }
        }

        public int BkClrActiveAck
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "BackColor2");
            }
            set
            {
                _dataRow["BackColor2"] = value;
                OnChanged();
            }
        }

        public int BkClrInactive
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "BackColor3");
            }
            set
            {
                _dataRow["BackColor3"] = value;
                OnChanged();
            }
        }

        public int BkClrInactiveAck
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "BackColor4");
            }
            set
            {
                _dataRow["BackColor4"] = value;
                OnChanged();
            }
        }

        //Text
        public string TextActive
        {
            get
            {
                // Texts live in the "Sign" columns: TextActive is "Sign1_Text", TextActiveAck
                // "Sign2_Text", TextInActive "Sign3_Text" and TextInActiveAck "Sign4_Text".
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "Sign1_Text");
            }
            set
            {
                _dataRow["Sign1_Text"] = value;
                OnChanged();
            }
        }

        public string TextActiveAck
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "Sign2_Text");
            }
            set
            {
                _dataRow["Sign2_Text"] = value;
                OnChanged();
            }
        }

        public string TextInActive
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "Sign3_Text");
            }
            set
            {
                _dataRow["Sign3_Text"] = value;
                OnChanged();
            }
        }

        public string TextInActiveAck
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "Sign4_Text");
            }
            set
            {
                _dataRow["Sign4_Text"] = value;
                OnChanged();
            }
        }

        //Icon
        public byte[] IconActive
        {
            get
            {
                // Icons are held as raw byte arrays in "Icon1" to "Icon4" with the same state
                // numbering; no image decoding happens here.
                return DataRowObjectHelper<byte[]>.TryToGet(_dataRow, "Icon1");
            }
            set
            {
                _dataRow["Icon1"] = value;
                OnChanged();
            }
        }

        public byte[] IconActiveAck
        {
            get
            {
                return DataRowObjectHelper<byte[]>.TryToGet(_dataRow, "Icon2");
            }
            set
            {
                _dataRow["Icon2"] = value;
                OnChanged();
            }
        }

        public byte[] IconInactive
        {
            get
            {
                return DataRowObjectHelper<byte[]>.TryToGet(_dataRow, "Icon3");
            }
            set
            {
                _dataRow["Icon3"] = value;
                OnChanged();
            }
        }

        public byte[] IconInactiveAck
        {
            get
            {
                return DataRowObjectHelper<byte[]>.TryToGet(_dataRow, "Icon4");
            }
            set
            {
                _dataRow["Icon4"] = value;
                OnChanged();
            }
        }

        public bool SingleQuit
        {
            get
            {
                return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SingleQuit");
            }
            set
            {
                _dataRow["SingleQuit"] = value;
                OnChanged();
            }
        }

        public string Text
        {
            get
            {
                // Text is backed by the "LanguageText" column, not by a column named Text.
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
                // ParamNames is kept as one string; nothing here splits it into separate names.
                return DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames");
            }
            set
            {
                _dataRow["ParamNames"] = value;
                OnChanged();
            }
        }
    }
}
