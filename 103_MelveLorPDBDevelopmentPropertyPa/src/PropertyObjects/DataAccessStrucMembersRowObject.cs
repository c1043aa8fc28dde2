/*
 * Wraps one DataRow that describes a structure member and exposes its columns as typed properties
 * for the property tree and the dialogs listed in EditDialogTypes. Getters read through
 * DataRowObjectHelper.TryToGet, and every property setter writes its column and then calls
 * OnChanged, so each edit is reported to the base class. Unlike the item row object, it raises no
 * field-specific events, and it too keeps the data type in the CalculatedDataType column.
 */
using System;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Helper;
using RaldeRen.Development.PDB;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.StructureItems;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// Stellt ein Input dar 
    /// </summary>
    [Serializable]
    public class DataAccessStrucMembersRowObject : DataRowObjectBase, IPlugInDataRowExtension
    {
        public DataAccessStrucMembersRowObject(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        { }
        #region overrides
        /// <summary>
        /// Builds a new array on each read. The plug-in Common control is written with its Shared
        /// namespace so it is not confused with the unqualified Common dialog listed first.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[] { 
                    typeof(Common), typeof(Extended), typeof(Limits),
                    typeof(Shared.PlugIn.Controls.Common)
                };
            }
        }

        /// <summary>
        /// Returns the raw cell, possibly DBNull.Value, when the column exists, and defaultValue
        /// only when it is missing.
        /// </summary>
        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name)) return _dataRow[name];
            return defaultValue;
        }

        /// <summary>
        /// Unknown column names are ignored, and OnChanged is then not called.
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
        #region Getter/Setter
        /// <summary>
        /// Uses the table-prefixed TpdbStructMembers.Name column, so the getter and setter must
        /// stay in step on that exact name.
        /// </summary>
        public string Name
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "TpdbStructMembers.Name"); }
            set { _dataRow["TpdbStructMembers.Name"] = value; OnChanged(); }
        }
        /// <summary>
        /// Kept as a float and stored exactly as given; setting it does not renumber other members.
        /// </summary>
        public float OrderNum
        {
            get { return DataRowObjectHelper<float>.TryToGet(_dataRow, "OrderNum"); }
            set { _dataRow["OrderNum"] = value; OnChanged(); }
        }
        /// <summary>
        /// Backed by CalculatedDataType; unlike the item row object, no DataTypeChanged event is
        /// raised here.
        /// </summary>
        public int DataType
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "CalculatedDataType"); }
            set { _dataRow["CalculatedDataType"] = value; OnChanged(); }
        }
        public string DefaultVal
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DefaultVal"); }
            set { _dataRow["DefaultVal"] = value; OnChanged(); }
        }

        public double MaxVal
        {
            get { return DataRowObjectHelper<double>.TryToGet(_dataRow, "MaxVal"); }
            set { _dataRow["MaxVal"] = value; OnChanged(); }
        }

        public double MinVal
        {
            get { return DataRowObjectHelper<double>.TryToGet(_dataRow, "MinVal"); }
            set { _dataRow["MinVal"] = value; OnChanged(); }
        }

        public string MaxValItem
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "MaxValItem"); }
            set { _dataRow["MaxValItem"] = value; OnChanged(); }
        }

        public string MinValItem
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "MinValItem"); }
            set { _dataRow["MinValItem"] = value; OnChanged(); }
        }

        public int UnitClassIDDisplayDependent
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "UnitClassIDDisplayDependent"); }
            set { _dataRow["UnitClassIDDisplayDependent"] = value; OnChanged(); }
        }
        public int UnitClassIDItemDependent
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "UnitClassIDItemDependent"); }
            set { _dataRow["UnitClassIDItemDependent"] = value; OnChanged(); }
        }

        public int StructID
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "StructID"); }
            set { _dataRow["StructID"] = value; OnChanged(); }
        }

        public int FieldSize
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "FieldSize"); }
            set { _dataRow["FieldSize"] = value; OnChanged(); }
        }

        public string Comment
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set { _dataRow["Comment"] = value; OnChanged(); }
        }

        /// <summary>
        /// Stored in the LanguageText column.
        /// </summary>
        public string LocalizedText
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "LanguageText"); }
            set { _dataRow["LanguageText"] = value; OnChanged(); }
        }

        public string ParamNames
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames"); }
            set { _dataRow["ParamNames"] = value; OnChanged(); }
        }

        public bool OPCKernel
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "OPCKernel"); }
            set { _dataRow["OPCKernel"] = value; OnChanged(); }
        }

        public bool Logging
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "Logging"); }
            set { _dataRow["Logging"] = value; OnChanged(); }
        }

        public bool PowerTags
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "PowerTags"); }
            set { _dataRow["PowerTags"] = value; OnChanged(); }
        }

        /// <summary>
        /// A plain setter with no ClientInternChanged event, unlike the item row object.
        /// </summary>
        public bool ClientIntern
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "ClientIntern"); }
            set { _dataRow["ClientIntern"] = value; OnChanged(); }
        }

        #endregion
    }
}
