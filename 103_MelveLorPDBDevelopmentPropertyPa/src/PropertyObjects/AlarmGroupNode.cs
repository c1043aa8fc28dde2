/*
 * Exposes one alarm group row to the property grid and edit dialogs. Each property reads a DataRow
 * column, often through DataRowObjectHelper.TryToGet, and its setter writes the column and then
 * calls OnChanged. Several properties use a column with a different name, such as LocalizedText
 * for "LanguageText" or the variable properties for the "Var…" columns. Plug-in code reads and
 * writes extra columns by name through the IPlugInDataRowExtension methods.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using RaldeRen.Development.PDB;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Groups;
using Hlp = MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable]
    public class AlarmGroupNode : DataRowObjectBase, IPlugInDataRowExtension
    {
        #region constructors

        public AlarmGroupNode(IDataPage dataPage, DataRow dataRow): base(dataPage, dataRow)
        {
        }

        #endregion

        #region properties

        /// <summary>
        /// A new array is built on each access, so callers get the three edit pages in this order
        /// and may not share the array.
        /// </summary>
        public override Type[] EditDialogTypes => new Type[3] {typeof(Common), typeof(Extended), typeof(Shared.PlugIn.Controls.Common)};

        #endregion

        #region IPlugInDataRowExtension implemantation

        /// <summary>
        /// Returns defaultValue only when the table has no such column; an existing column with no
        /// value yields DBNull.Value from the row indexer rather than the default.
        /// </summary>
        public object GetPlugInValue(string name, object defaultValue)
        {
            return _dataRow.Table.Columns.Contains(name) ? _dataRow[name] : defaultValue;
        }

        /// <summary>
        /// Names of missing columns are ignored, and OnChanged is raised only when a column was
        /// actually written.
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

        #region properties

        [Category("Standard")]
        public string Name
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, nameof(Name));
            set
            {
                // A top-level group (ParentID 0) named "Systemalarm" cannot be given another name.
                // For example, renaming it to "Alarms" shows a message and leaves the row
                // unchanged without OnChanged, while setting "Systemalarm" again is written
                // normally.
                if ((Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, nameof(Name)) == "Systemalarm") && ((int)_dataRow["ParentID"] == 0) && (value != "Systemalarm"))
                {
                    MessageBox.Show(GTH.GetMyGlobalText("msgSystemalarmGroupCanNotRename"), "MelveLor.Development");
                    return;
                }
                _dataRow[nameof(Name)] = value; OnChanged();
            }
        }

        [Category("Standard")]
        public string Comment
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, nameof(Comment));
            set { _dataRow[nameof(Comment)] = value; OnChanged(); }
        }

        [Category("Standard")]
        public byte[] Icon
        {
            get => Hlp.DataRowObjectHelper<byte[]>.TryToGet(_dataRow, nameof(Icon));
            set { _dataRow[nameof(Icon)] = value; OnChanged(); }
        }

        [Category("Standard")]
        public string LocalizedText
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, "LanguageText");
            set { _dataRow["LanguageText"] = value; OnChanged(); }
        }

        public string ParamNames
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, nameof(ParamNames));
            set { _dataRow[nameof(ParamNames)] = value; OnChanged(); }
        }

        [Category("Standard")]
        public bool Enabled
        {
            // The direct cast needs the column to hold a boolean; unlike TryToGet properties, a
            // DBNull value makes the cast throw.
            get => (bool)_dataRow[nameof(Enabled)];
            set {
                _dataRow[nameof(Enabled)] = value;
                OnChanged();
            }
        }

        [Category("Extended")]
        public string DeactivationVariable
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, "VarDisabled");
            set
            {
                _dataRow["VarDisabled"] = value; OnChanged(); 
            }
        }

        [Category("Extended")]
        public int DeactivationVariableBitNo
        {
            // The bit-number properties unbox the column directly, so the column must contain an
            // Int32 value.
            get => (int)_dataRow["VarDisabledBitNo"];
            set { _dataRow["VarDisabledBitNo"] = value; OnChanged(); }
        }

        [Category("Extended")]
        public string StateVariable
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, "VarState");
            set { _dataRow["VarState"] = value; OnChanged(); }
        }

        [Category("Extended")]
        public int StateVariableBitNo
        {
            get => (int)_dataRow["VarStateBitNo"];
            set { _dataRow["VarStateBitNo"] = value; OnChanged(); }
        }

        [Category("Extended")]
        public string AcknowledgementVariable
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, "VarAck");
            set { _dataRow["VarAck"] = value; OnChanged(); }
        }

        [Category("Extended")]
        public int AcknowledgementVariableBitNo
        {
            get => (int)_dataRow["VarAckBitNo"];
            set { _dataRow["VarAckBitNo"] = value; OnChanged(); }
        }

        /// <summary>
        /// Gets or sets the variable name of the alarm group priority.
        /// </summary>
        [Category("Extended")]
        public string PriorityVariable
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, "VarPriority");
            set { _dataRow["VarPriority"] = value; OnChanged(); }
        }

        #endregion
    }
}
