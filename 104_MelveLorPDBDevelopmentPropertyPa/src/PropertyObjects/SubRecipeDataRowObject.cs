/*
 * Wraps one sub-recipe row for the recipe property pages and names SubRecipe as its only edit
 * dialog. Setters write the row first and then call the base OnChanged. Reads go through
 * DataRowObjectHelper, except for DefinitionActive.
 */
using System;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable()]
    public class SubRecipeDataRowObject : DataRowObjectBase
    {
        public SubRecipeDataRowObject(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }


        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[] { typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.SubRecipe) };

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

        /// <summary>
        /// SubRecipeID is stored in the column Type, not in a column named like the property.
        /// </summary>
        public string SubRecipeID
        {
            get
            {

                return DataRowObjectHelper<string>.TryToGet(this._dataRow, "Type");
            }
            set { this._dataRow["Type"] = value; OnChanged(); }
        }

        /// <summary>
        /// SortIndex is read as int through DataRowObjectHelper&lt;int&gt; and is written with no
        /// check against the indexes of sibling rows.
        /// </summary>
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


        public bool DefinitionActive
        {
            get
            {
                // Maps to the column Enabled by direct cast, so a DBNull there throws
                // InvalidCastException.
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
