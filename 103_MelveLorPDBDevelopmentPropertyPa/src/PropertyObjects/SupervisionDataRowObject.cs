/*
 * Presents one supervision row of a DataTable as a property object. Each property maps to a named
 * column through DataRowObjectHelper<T>.TryToGet and calls OnChanged after every write. The six
 * limit properties and Hysterese sit on the generic columns Parameter1 to Parameter7, in that
 * order, and Parameter8 keeps its raw name. Edit pages and plug-ins share the same row, so a value
 * set through one path is visible through the others.
 */
using System;
using System.Linq;
using System.Data;

using MelveLor.Development;
using RaldeRen.Controls;
using MelveLor.PDB.Helper;
using RaldeRen.Development.PDB;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// All state lives in _dataRow, and no property keeps a cached copy.
    /// </summary>
    [Serializable()]
    public class SupervisionDataRowObject : DataRowObjectBase, IPlugInDataRowExtension
    {
        public SupervisionDataRowObject(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        /// <summary>
        /// The three page types are returned in a fresh array on every read.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[]
                {
                    typeof(PropertyPages.EditDialogs.Supervision.Items.Common),
                     typeof(PropertyPages.EditDialogs.Supervision.Items.Extended),
                     typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common)
                };
            }
        }

        #region IPlugInDataRowExtension Member

        /// <summary>
        /// Lookup is by column name, and an absent column returns defaultValue. A present column
        /// holding DBNull returns DBNull.Value.
        /// </summary>
        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name))
                return _dataRow[name];

            return defaultValue;
        }

        /// <summary>
        /// If the column is missing, nothing is written and OnChanged is not raised.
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

        public string DefSupervise
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DefSupervise"); }
            set { _dataRow["DefSupervise"] = value; OnChanged(); }
        }

        public string VarSet
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarSet"); }
            set { _dataRow["VarSet"] = value; OnChanged(); }
        }

        /// <summary>
        /// This is read through TryToGet as an int, and the setter stores the int as given without
        /// a range check.
        /// </summary>
        public int VarSetBitNo
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "VarSetBitNo"); }
            set { _dataRow["VarSetBitNo"] = value; OnChanged(); }
        }
        /// <summary>
        /// The column name is positional, so reordering LimitLLL to Hysterese means remapping
        /// Parameter1 to Parameter7 to match.
        /// </summary>
        public string LimitLLL
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Parameter1"); }
            set { _dataRow["Parameter1"] = value; OnChanged(); }
        }

        public string LimitLL
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Parameter2"); }
            set { _dataRow["Parameter2"] = value; OnChanged(); }
        }

        public string LimitL
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Parameter3"); }
            set { _dataRow["Parameter3"] = value; OnChanged(); }
        }

        public string LimitH
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Parameter4"); }
            set { _dataRow["Parameter4"] = value; OnChanged(); }
        }

        public string LimitHH
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Parameter5"); }
            set { _dataRow["Parameter5"] = value; OnChanged(); }
        }

        public string LimitHHH
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Parameter6"); }
            set { _dataRow["Parameter6"] = value; OnChanged(); }
        }

        /// <summary>
        /// The value is held as a string in Parameter7 and is not parsed here.
        /// </summary>
        public string Hysterese
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Parameter7"); }
            set { _dataRow["Parameter7"] = value; OnChanged(); }
        }

        public string Parameter8
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Parameter8"); }
            set { _dataRow["Parameter8"] = value; OnChanged(); }
        }

        public string Comment
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set { _dataRow["Comment"] = value; OnChanged(); }
        }

        /// <summary>
        /// Like the other properties, the setter writes the cell first and then calls OnChanged.
        /// </summary>
        public bool Enabled
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "Enabled"); }
            set { _dataRow["Enabled"] = value; OnChanged(); }
        }
    }
}
