/*
 * Wraps one recipe-member DataRow so edit dialogs and plug-ins can read and write its columns
 * through typed properties. Every setter writes the column first and then calls OnChanged, so the
 * row already holds the new value when that call runs. Plug-ins reach columns by name through
 * GetPlugInValue and SetPlugInValue, which check the row's table for the column before touching
 * the row.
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
	public class RecipeMemberDataRowObject : DataRowObjectBase, RaldeRen.Development.PDB.IPlugInDataRowExtension
	{
		public RecipeMemberDataRowObject(IDataPage dataPage, DataRow dataRow)
			:base(dataPage, dataRow)
		{
		}

        /// <summary>
        /// Builds a new array on each read: the recipe-member dialog, then the shared plug-in
        /// Common control. Changing one returned array does not affect later reads.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[]
                {
                    typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.RecipeMember),
                    typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common)
                };
            }
        }

		#region IPlugInDataRowExtension Members

		/// <summary>
		/// Returns the raw cell when the row's table has a column of that name, and defaultValue
		/// otherwise. An existing column that holds DBNull yields DBNull.Value, not the default.
		/// </summary>
		public object GetPlugInValue(string name, object defaultValue)
		{
			if (_dataRow.Table.Columns.Contains(name))
				return _dataRow[name];

			return defaultValue;
		}

		/// <summary>
		/// Unknown column names are ignored and OnChanged is not called. A value the column type
		/// rejects throws from the row assignment, before OnChanged runs.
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
        public string VarRecipe
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarRecipe"); }
            set { _dataRow["VarRecipe"] = value; OnChanged(); }
        }

        public Int32 SortIndex
        {
            get { return DataRowObjectHelper<Int32>.TryToGet(_dataRow, "SortIndex"); }
            set { _dataRow["SortIndex"] = value; OnChanged(); }
        }

        public string DefaultValue
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DefaultValue"); }
            set { _dataRow["DefaultValue"] = value; OnChanged(); }
        }

        public string Comment
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set { _dataRow["Comment"] = value; OnChanged(); }
        }

        public string LocalizedText
        {
            // Backed by the LanguageText column, not by a column named LocalizedText.
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "LanguageText"); }
            set { _dataRow["LanguageText"] = value; OnChanged(); }
        }

        public string ParamNames
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames"); }
            set { _dataRow["ParamNames"] = value; OnChanged(); }
        }
		#endregion
	}
}
