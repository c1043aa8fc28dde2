/*
 * Presents one DataRow describing an alarm group as typed properties, most tagged Standard or
 * Extended and edited through the Common and Extended dialogs. Each setter that accepts its value
 * writes the column and then calls OnChanged, and each getter reads the same column, so the row
 * holds all the state. Text, icon and parameter-list columns are read through
 * DataRowObjectHelper.TryToGet, while the flag and bit-number columns are unboxed directly. The
 * Name setter refuses to rename the top-level Systemalarm group.
 */
using System;
using MelveLor.Development;
using MelveLor.Development.Helper;
using MelveLor.Development.Selection.Dialogs.Language;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Groups;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable()]
    public class AlarmGroupNode : DataRowObjectBase
    {
        public AlarmGroupNode(IDataPage dataPage, System.Data.DataRow dataRow)
                : base(dataPage, dataRow)
        { }

        /// <summary>
        /// Returns a new array on each call, listing the Common and Extended edit dialogs in that
        /// order.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get { return (new Type[] { typeof(Common), typeof(Extended) }); }
        }

        [System.ComponentModel.Category("Standard")]
        public string Name
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
            // Renaming the top-level group (ParentID 0) called Systemalarm is refused: a message
            // box appears and the setter returns before the row is written or OnChanged fires. For
            // example, setting it to "Alarms" leaves "Systemalarm" in place, while setting it to
            // "Systemalarm" passes the guard. ParentID is read only once the name matches, because
            // of short-circuit evaluation.
            set
            {
                if (DataRowObjectHelper<string>.TryToGet(_dataRow, "Name") == "Systemalarm" &&
                    (int)_dataRow["ParentID"] == 0 &&
                    value != "Systemalarm")
                {
                    System.Windows.Forms.MessageBox.Show(GTH.GetMyGlobalText("msgSystemalarmGroupCanNotRename"), "MelveLor.Development");
                    return;
                }

                _dataRow["Name"] = value;
                this.OnChanged();
            }
        }

        [System.ComponentModel.Category("Standard")]
        public string Comment
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set { _dataRow["Comment"] = value; this.OnChanged(); }
        }

        [System.ComponentModel.Category("Standard")]
        public byte[] Icon
        {
            get { return DataRowObjectHelper<byte[]>.TryToGet(_dataRow, "Icon"); }
            set { _dataRow["Icon"] = value; this.OnChanged(); }
        }

        [System.ComponentModel.Category("Standard")]
        public string LocalizedText
        {
            // Backed by the LanguageText column, not a column named LocalizedText.
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "LanguageText"); }
            set { _dataRow["LanguageText"] = value; this.OnChanged(); }
        }

        public System.Collections.Generic.List<TextAttachedParameterBase> ParamNames
        {
            get { return DataRowObjectHelper<System.Collections.Generic.List<TextAttachedParameterBase>>.TryToGet(_dataRow, "ParamNames"); }
            set { _dataRow["ParamNames"] = value; this.OnChanged(); }
        }

        [System.ComponentModel.Category("Standard")]
        public bool Enabled
        {
            // Unlike the TryToGet reads, this unboxing cast requires the Enabled column to hold a
            // bool, and a DBNull value makes it throw.
            get { return (bool)(_dataRow["Enabled"]); }
            set { _dataRow["Enabled"] = value; this.OnChanged(); }
        }

        [System.ComponentModel.Category("Extended")]
        public string DeactivationVariable
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarDisabled"); }
            set { _dataRow["VarDisabled"] = value; this.OnChanged(); }
        }

        [System.ComponentModel.Category("Extended")]
        public int DeactivationVariableBitNo
        {
            // The bit-number columns are unboxed as int directly, so they must be stored as int
            // and not as another numeric type.
            get { return (int)(_dataRow["VarDisabledBitNo"]); }
            set { _dataRow["VarDisabledBitNo"] = value; this.OnChanged(); }
        }

        [System.ComponentModel.Category("Extended")]
        public string StateVariable
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarState"); }
            set { _dataRow["VarState"] = value; this.OnChanged(); }
        }

        [System.ComponentModel.Category("Extended")]
        public int StateVariableBitNo
        {
            get { return (int)(_dataRow["VarStateBitNo"]); }
            set { _dataRow["VarStateBitNo"] = value; this.OnChanged(); }
        }

        [System.ComponentModel.Category("Extended")]
        public string AcknowledgementVariable
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarAck"); }
            set { _dataRow["VarAck"] = value; this.OnChanged(); }
        }

        [System.ComponentModel.Category("Extended")]
        public int AcknowledgementVariableBitNo
        {
            get { return (int)(_dataRow["VarAckBitNo"]); }
            set { _dataRow["VarAckBitNo"] = value; this.OnChanged(); }
        }

        [System.ComponentModel.Category("Extended")]
        public string PriorityVariable
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarPriority"); }
            set { _dataRow["VarPriority"] = value; this.OnChanged(); }
        }
    }
}
