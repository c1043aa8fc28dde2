/*
 * Wraps one recipe member row so the recipe property pages can read and edit it as typed
 * properties, and names RecipeMember as its only edit dialog. Fixed fields go through named
 * columns, while GetPlugInValue and SetPlugInValue reach any other column by name at runtime.
 * Every setter writes the row first and then calls the base OnChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable()]
    public class RecipeMemberDataRowObject : DataRowObjectBase
    {
        public RecipeMemberDataRowObject(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }


        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[] { typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.RecipeMember) };

            }
        }

        /// <summary>
        /// Returns the cell only when the row's table has a column of that name, and defaultValue
        /// otherwise. A column that exists but holds DBNull returns DBNull.Value, not the default.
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
        /// Writes only when the column exists. For an unknown name nothing is stored and OnChanged
        /// is not called, so the caller gets no sign that the value was dropped.
        /// </summary>
        public void SetPlugInValue(string name, object value)
        {
            if (_dataRow.Table.Columns.Contains(name))
            {
                _dataRow[name] = value;
                OnChanged();
            }
        }

        public string VarRecipe
        {
            get
            {

                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "VarRecipe");
            }
            set
            {


                this._dataRow["VarRecipe"] = value;
                OnChanged();
            }
        }

        public int SortIndex
        {
            get
            {

                return DataRowObjectHelper<int>.TryToGet(this._dataRow, "SortIndex");
            }
            set
            {


                this._dataRow["SortIndex"] = value;
                OnChanged();
            }
        }

        public string DefaultValue
        {
            get
            {

                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "DefaultValue");
            }
            set
            {


                this._dataRow["DefaultValue"] = value;
                OnChanged();
            }
        }
        public string Comment
        {
            get
            {

                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "Comment");
            }
            set
            {


                this._dataRow["Comment"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Maps to the column LanguageText, not to a column named LocalizedText.
        /// </summary>
        public string LocalizedText
        {
            get
            {
                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "LanguageText");
            }
            set
            {
                this._dataRow["LanguageText"] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The row cell stores the list object itself, so the ParamNames column has to accept a
        /// value of this list type.
        /// </summary>
        public List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase> ParamNames
        {
            get
            {
                return DataRowObjectHelper<List<MelveLor.Development.Selection.Dialogs.Language.TextAttachedParameterBase>>.TryToGet(this._dataRow, "ParamNames");
            }
            set
            {
                this._dataRow["ParamNames"] = value;
                OnChanged();
            }
        }


        public bool DefinitionActive
        {
            get
            {
                // Enabled is read by direct cast, so a DBNull there throws InvalidCastException.
                // The other members here read through DataRowObjectHelper instead.
                return (bool)this._dataRow["Enabled"];
            }
            set
            {
                this._dataRow["Enabled"] = value;
                OnChanged();
            }
        }
    }
}
