/*
 * Wraps a sub-recipe link row for the single SubRecipe edit dialog: its variable recipe, child id,
 * sort position and comment. It also gives plug-ins name-based access to its columns, and each
 * setter writes its column, then calls OnChanged.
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
	public class SubRecipeDataRowObject : DataRowObjectBase, RaldeRen.Development.PDB.IPlugInDataRowExtension
	{
		public SubRecipeDataRowObject(IDataPage dataPage, DataRow dataRow)
			:base(dataPage, dataRow)
		{
		}

        /// <summary>
        /// Lists only the SubRecipe dialog; unlike most of the other row objects here, it includes
        /// no shared plug-in control.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[]
                {
                    typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.SubRecipe)
                };
            }
        }

        #region IPlugInDataRowExtension Members

        /// <summary>
        /// An existing column that holds DBNull returns DBNull.Value, not defaultValue.
        /// </summary>
        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name))
                return _dataRow[name];

            return defaultValue;
        }

        /// <summary>
        /// Does nothing, and calls no OnChanged, for names the table lacks.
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

        /// <summary>
        /// Exposes the ChildID column under the name SubRecipeID.
        /// </summary>
        public Int32 SubRecipeID
        {
            get { return DataRowObjectHelper<Int32>.TryToGet(_dataRow, "ChildID"); }
            set { _dataRow["ChildID"] = value; OnChanged(); }
        }

        public Int32 SortIndex
        {
            get { return DataRowObjectHelper<Int32>.TryToGet(_dataRow, "SortIndex"); }
            set { _dataRow["SortIndex"] = value; OnChanged(); }
        }

        public string Comment
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set { _dataRow["Comment"] = value; OnChanged(); }
        }

        #endregion
    }
}
