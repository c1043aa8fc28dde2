/*
 * Wraps the recipe system configuration row for the property pages and names Configuration as its
 * only edit dialog. Enum properties are stored in the row as their int values and cast back on
 * read. Every setter writes the row and then calls the base OnChanged.
 */
using System;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable()]
    public class RecipeSystemConfigurationNode : DataRowObjectBase
    {
        public RecipeSystemConfigurationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }


        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[] { typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Configuration) };


            }
        }

        public int MaxConcurrentOrders
        {
            get
            {
                // The column name is lower case: maxconcurrentorders. Because of the direct int
                // cast, a DBNull or a non-int value there throws InvalidCastException.
                return (int)this._dataRow["maxconcurrentorders"];
            }
            set
            {
                this._dataRow["maxconcurrentorders"] = value;
                OnChanged();
            }
        }

        public RecipeFileModes FileMode
        {
            get
            {
                return (RecipeFileModes)this._dataRow["filemode"];
            }
            set
            {
                // The value is stored as int. The getter unboxes the cell straight to the enum,
                // which works for a boxed int only if the enum's underlying type is int.
                this._dataRow["filemode"] = (int)value;
                OnChanged();
            }
        }

        public SortMode SortMode
        {
            get
            {
                return (SortMode)this._dataRow["SortMode"];
            }
            set
            {
                this._dataRow["SortMode"] = (int)value;
                OnChanged();
            }
        }
    }
}
