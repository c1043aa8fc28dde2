/*
 * Backs a supervision group row with properties for the ItemWatchGroup dialog and the shared
 * plug-in control, plus name-based plug-in access. Every property carries the Standard category,
 * which groups them together in a PropertyGrid. Setters write the column and then call OnChanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;

using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable()]
	public class SupervisionGroupNode : DataRowObjectBase, RaldeRen.Development.PDB.IPlugInDataRowExtension
	{
        public SupervisionGroupNode(IDataPage dataPage, DataRow dataRow)
            :base(dataPage, dataRow)
        {
        }

        public override Type[] EditDialogTypes
        {
            get { return new Type[] { typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Supervision.ItemWatchGroup), typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common) }; }
        }

        #region IPlugInDataRowExtension Members

        /// <summary>
        /// Returns the stored cell whenever the column exists, DBNull.Value included; defaultValue
        /// is returned only for unknown names.
        /// </summary>
        public object GetPlugInValue(string name, object defaultValue)
        {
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


        #endregion

        #region Properties

		[System.ComponentModel.Category("Standard")]
		public string Name
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
			set { _dataRow["Name"] = value; OnChanged(); }
		}

		[System.ComponentModel.Category("Standard")]
		public SupervisionGroupTypes Type
		{
			// Unboxes the cell straight to SupervisionGroupTypes, so DBNull, or a boxed value that
			// is not of the enum's underlying type, throws.
			get { return (SupervisionGroupTypes)_dataRow["Type"]; }
			// Stores the enum value itself, without first converting it to int.
			set { _dataRow["Type"] = value; OnChanged(); }
		}

        [System.ComponentModel.Category("Standard")]
        public string VarDisabled
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarDisabled"); }
            set { _dataRow["VarDisabled"] = value; OnChanged(); }
        }

        [System.ComponentModel.Category("Standard")]
        public int VarDisabledBitNo
        {
            // Direct (int) unbox: the VarDisabledBitNo cell must hold a non-null Int32.
            get { return (int)_dataRow["VarDisabledBitNo"]; }
            set { _dataRow["VarDisabledBitNo"] = value; OnChanged(); }
        }

		[System.ComponentModel.Category("Standard")]
		public string Comment
		{
			get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
			set { _dataRow["Comment"] = value; OnChanged(); }
		}

        [System.ComponentModel.Category("Standard")]
		public bool Enabled
		{
			// Direct (bool) unbox; a DBNull cell throws InvalidCastException.
			get { return (bool)_dataRow["Enabled"]; }
			set { _dataRow["Enabled"] = value; OnChanged(); }
		}

#endregion
	}
}
