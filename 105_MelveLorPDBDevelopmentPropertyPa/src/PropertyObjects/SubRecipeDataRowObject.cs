/*
 * Binds one sub-recipe row to the SubRecipe dialog, exposing the Item column as VarRecipe and the
 * Type column as SubRecipeID. Reads go through DataRowObjectHelper<string>.TryToGet, and writes
 * set the cell and then call OnChanged.
 */
using System;
using System.Data;
using MelveLor.Development;
using MelveLor.PDB.Helper;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable]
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
                return new Type[] { typeof(SubRecipe) };
            }
        }

        public string VarRecipe
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Item"); }
            set { _dataRow["Item"] = value; OnChanged(); }
        }

        public string SubRecipeID
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Type"); }
            set { _dataRow["Type"] = value; OnChanged(); }
        }
    }
}
