/*
 * Represents one user account row for the User security dialog and the shared plug-in control.
 * Every property reads its column through DataRowObjectHelper.TryToGet and writes it back before
 * calling OnChanged, so none of them casts the cell directly. Plug-ins reach further columns by
 * name through GetPlugInValue and SetPlugInValue.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Data;

using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	[Serializable()]
	public class UserDataRowObject : DataRowObjectBase, RaldeRen.Development.PDB.IPlugInDataRowExtension
	{

		#region CTor

		public UserDataRowObject(IDataPage dataPage, DataRow dataRow)
			:base(dataPage, dataRow)
		{
		}

		#endregion

        public override Type[] EditDialogTypes
        {
            // A new array on every read: the User dialog first, then the shared plug-in Common
            // control.
            get { return new Type[] { typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.User), typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common) }; }
        }

        #region IPlugInDataRowExtension Members

        /// <summary>
        /// A present column gives the raw cell, DBNull included; an absent column gives
        /// defaultValue.
        /// </summary>
        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name))
                return _dataRow[name];

            return defaultValue;
        }

        /// <summary>
        /// An absent column means no write and no OnChanged.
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
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
            set { _dataRow["Name"] = value; OnChanged(); }
        }

        public string FullName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "FullName"); }
            set { _dataRow["FullName"] = value; OnChanged(); }
        }

        public string Password
        {
            // The getter returns the stored text, and the setter writes the given string into the
            // row as it is; nothing here transforms it.
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Password"); }
            set { _dataRow["Password"] = value; OnChanged(); }
        }

        public int FailedLogOns
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "FailedLogOns"); }
            // No range or sign check: any int, including a negative one, is stored.
            set { _dataRow["FailedLogOns"] = value; OnChanged(); }
        }

        public int UserState
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "UserState"); }
            set { _dataRow["UserState"] = value; OnChanged(); }
        }

        public DateTime FirstLogOn
        {
            // Read through TryToGet as a DateTime; the setter stores the given DateTime without
            // adjusting it.
            get { return DataRowObjectHelper<DateTime>.TryToGet(_dataRow, "FirstLogOn"); }
            set { _dataRow["FirstLogOn"] = value; OnChanged(); }
        }

        public string Comment
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set { _dataRow["Comment"] = value; OnChanged(); }
        }

        public bool Deleted
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "Deleted"); }
            set { _dataRow["Deleted"] = value; OnChanged(); }
        }

        public string Code
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Code"); }
            set { _dataRow["Code"] = value; OnChanged(); }
        }

        public int Checksum
        {
            // Stored like any other field; nothing here recomputes the checksum when other
            // properties change.
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "Checksum"); }
            set { _dataRow["Checksum"] = value; OnChanged(); }
        }
	}
}
