/*
 * Wraps one DataRow of a data-access item so the property tree and its edit dialogs can read and
 * write its fields as typed properties. Every getter reads its column through
 * DataRowObjectHelper.TryToGet. Apart from AutoBlockOptimization, every setter writes the column
 * directly and then calls OnChanged, so a new property should keep that write-then-notify order.
 * The DataType and ClientIntern setters also raise their own events for listeners that care about
 * just that field. Plug-ins reach columns that have no typed property through GetPlugInValue and
 * SetPlugInValue, which look the column up by name at run time.
 */
using System;
using MelveLor.Development;
using System.Data;
using MelveLor.PDB.Helper;
using RaldeRen.Development.PDB;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// Stellt ein Item für den Propertytree dar 
    /// </summary>
    [Serializable]
    public class DataAccessItemRowObject : DataRowObjectBase, IPlugInDataRowExtension
    {
        /// <summary>
        /// Row and page are passed straight to DataRowObjectBase, from which the _dataRow field
        /// used by every accessor here is inherited.
        /// </summary>
        public DataAccessItemRowObject(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        { }

        #region overrides
        /// <summary>
        /// Builds a new array on each read, so a caller that changes it does not alter later
        /// results. The plug-in Common control from the Shared namespace is listed among the
        /// item-specific dialogs.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[] { 
                    typeof(EditDialogs.DataAccess.Items.Common), 
                    typeof(EditDialogs.DataAccess.Items.Extended), 
                    typeof(EditDialogs.DataAccess.Items.Extended2),
                    typeof(Shared.PlugIn.Controls.Common),
                    typeof(EditDialogs.DataAccess.Items.Limits)
                };
            }
        }

        /// <summary>
        /// Returns the raw cell whenever the table has a column of that name, so an empty cell
        /// comes back as DBNull.Value rather than defaultValue. defaultValue is returned only for a
        /// missing column: GetPlugInValue("Unknown", 0) yields 0.
        /// </summary>
        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name)) return _dataRow[name];
            return defaultValue;
        }

        /// <summary>
        /// Writes only when the column exists. For an unknown name nothing is stored and OnChanged
        /// is not called, so a misspelled column produces no error.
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
        /// Uses the table-prefixed column TpdbItems.Name rather than a plain Name column, and the
        /// getter and setter must keep using the same prefixed name.
        /// </summary>
        public string Name
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "TpdbItems.Name"); }
            set { _dataRow["TpdbItems.Name"] = value; OnChanged(); }
        }
        /// <summary>
        /// Read-only and internal, so it is not offered as a writable property outside this
        /// assembly.
        /// </summary>
        internal string Namespace
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Namespace"); }
        }
        public int DeviceID
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "DeviceID"); }
            set { _dataRow["DeviceID"] = value; OnChanged(); }
        }
        public string ItemAccess
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ItemAccess"); }
            set { _dataRow["ItemAccess"] = value; OnChanged(); }
        }
        public string AccessPath
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "AccessPath"); }
            set { _dataRow["AccessPath"] = value; OnChanged(); }
        }
        /// <summary>
        /// Raised by the DataType setter before OnChanged is called; its handlers already find the
        /// new value in the row.
        /// </summary>
        public event EventHandler DataTypeChanged;
        /// <summary>
        /// Backed by the CalculatedDataType column, not by a column named DataType.
        /// </summary>
        public int DataType
        {
            get
            {
                return DataRowObjectHelper<int>.TryToGet(_dataRow, "CalculatedDataType");
            }
            set
            {
                _dataRow["CalculatedDataType"] = value;               
                // The null check skips raising when no handler is attached. The event fires on
                // every assignment, even when the new value equals the old one, because no
                // comparison is made.
                if (DataTypeChanged != null) DataTypeChanged(this, EventArgs.Empty);
                OnChanged();
            }
        }

        public AccessRights AccessRight
        {
            get { return DataRowObjectHelper<AccessRights>.TryToGet(_dataRow, "AccessRights"); }
            set { _dataRow["AccessRights"] = value; OnChanged(); }
        }

        /// <summary>
        /// Held as a plain int, unlike AccessRight, which is read as the AccessRights type.
        /// </summary>
        public int OPCUAAccessRights
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "OPCUAAccessRights"); }
            set { _dataRow["OPCUAAccessRights"] = value; OnChanged(); }
        }

        public string DefaultVal
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DefaultVal"); }
            set { _dataRow["DefaultVal"] = value; OnChanged(); }
        }

        public bool InsertIntoItem
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "InsertIntoItem"); }
            set { _dataRow["InsertIntoItem"] = value; OnChanged(); }
        }
        public bool SendToOPCServer
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SendToOPCServer"); }
            set { _dataRow["SendToOPCServer"] = value; OnChanged(); }
        }
        public bool SendOnStartup
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SendOnStartup"); }
            set { _dataRow["SendOnStartup"] = value; OnChanged(); }
        }
        public bool SendOnCancel
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SendOnCancel"); }
            set { _dataRow["SendOnCancel"] = value; OnChanged(); }
        }
        public bool SendOnExit
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SendOnExit"); }
            set { _dataRow["SendOnExit"] = value; OnChanged(); }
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

        /// <summary>
        /// Stored as a string in its own column beside the numeric MaxVal; the two are written
        /// independently.
        /// </summary>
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

        public bool WriteThru
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "WriteThru"); }
            set { _dataRow["WriteThru"] = value; OnChanged(); }
        }

        public bool Enabled
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "Enabled"); }
            set { _dataRow["Enabled"] = value; OnChanged(); }
        }

        public string Comment
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set { _dataRow["Comment"] = value; OnChanged(); }
        }

        /// <summary>
        /// LocalizedText is stored in the LanguageText column.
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
        /// Raised by the ClientIntern setter after OnChanged, which is the reverse of the order
        /// DataType uses for DataTypeChanged.
        /// </summary>
        public event EventHandler ClientInternChanged;

        public bool ClientIntern
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "ClientIntern"); }
            set 
            {
                _dataRow["ClientIntern"] =value; 
                OnChanged(); 
                if (ClientInternChanged != null)
                {
                    ClientInternChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Works with tables that have no AutoBlockOptimization column. The &amp;&amp;
        /// short-circuits, so TryToGet is not called for a missing column and the getter returns
        /// false. In that case the setter drops the value without calling OnChanged.
        /// </summary>
        public bool AutoBlockOptimization
        {
            get { return _dataRow.Table.Columns.Contains("AutoBlockOptimization") && DataRowObjectHelper<bool>.TryToGet(_dataRow, "AutoBlockOptimization"); }
            set 
            {
                if (_dataRow.Table.Columns.Contains("AutoBlockOptimization"))
                {
                    _dataRow["AutoBlockOptimization"] = value;
                    OnChanged();
                }
            }
        }

        #endregion
    }
}
