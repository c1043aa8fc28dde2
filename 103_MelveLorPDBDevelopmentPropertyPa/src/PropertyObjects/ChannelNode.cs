/*
 * Serves as the shared base for channel property objects, exposing a channel row's columns as
 * typed properties that Category attributes group as Standard or Erweitert. Reads go through
 * DataRowObjectHelper or a direct cast, and every accepted write calls OnChanged. Columns that a
 * table may lack, such as BrowserStructurePrefix and StartSuspended, are checked with
 * Columns.Contains first, so reads return empty or false and writes are dropped. The virtual flag
 * is exposed only when the table has an IsVirtual column and the row is not marked PlugInExternal.
 * Changes to that flag also raise VirtualChanged.
 */
using System;
using RaldeRen.Development.PDB;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable]
    public abstract class ChannelNode : MelveLor.Development.DataRowObjectBase, IPlugInDataRowExtension
    {
        public ChannelNode(MelveLor.PDB.IDataPage dataPage, System.Data.DataRow dataRow)
            : base(dataPage, dataRow)
        {
        }

        #region IPlugInDataRowExtension Members

        /// <summary>
        /// Returns defaultValue only when the column is absent. A present but empty column yields
        /// DBNull.Value.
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
        /// Ignores names that are not columns, and calls OnChanged only after an actual write.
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

        #region Standard

        [global::System.ComponentModel.Category("Standard")]
        public string Comment
        {
            get { return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set { _dataRow["Comment"] = value; OnChanged(); }
        }

        [global::System.ComponentModel.Category("Standard")]
        public bool IsDefaultChannel
        {
            // Direct cast, so the column must exist and hold a bool. An empty cell throws instead
            // of reading as false.
            get { return (bool)_dataRow["IsDefaultChannel"]; }
            set { _dataRow["IsDefaultChannel"] = value; OnChanged(); }
        }

        /// <summary>
        /// Stored in the Enabled column.
        /// </summary>
        [global::System.ComponentModel.Category("Standard")]
        public bool DefinitionActive
        {
            get { return (bool)_dataRow["Enabled"]; }
            set { _dataRow["Enabled"] = value; OnChanged(); }
        }

        /// <summary>
        /// Raised by the IsVirtual setter after OnChanged, only when the write was accepted.
        /// </summary>
        public event EventHandler VirtualChanged;

        [global::System.ComponentModel.Category("Standard")]
        public bool IsVirtual
        {
            // The && short-circuits, so the IsVirtual column is read only when it is supported.
            // Otherwise the result is false.
            get { return IsVirtualSupported && (bool)_dataRow["IsVirtual"]; }
            // Writes are dropped when virtual is not supported. When supported, OnChanged and
            // VirtualChanged fire on every set, even if the value is unchanged.
            set
            {
                if (IsVirtualSupported)
                {
                    _dataRow["IsVirtual"] = value;
                    OnChanged();

                    if (VirtualChanged != null) VirtualChanged(this, new EventArgs());
                }
            }
        }

        public bool IsVirtualVisible
        {
            // The null-conditional chain makes a missing Project or ProjectInfo compare unequal,
            // so the result is false, not an exception.
            get
            {
                if (IsVirtualSupported &&
                    Project?.ProjectInfo?.ProjectType == ProjectTypes.MVWClient) return true;
                return false;
            }
        }

        /// <summary>
        /// Checks in order: a row with a table, an IsVirtual column, then PlugInExternal. For
        /// example, a table with IsVirtual but no PlugInExternal column gets the default false, so
        /// the result is true. A row whose PlugInExternal is true gives false.
        /// </summary>
        private bool IsVirtualSupported
        {
            get
            {
                if ((_dataRow != null) && (_dataRow.Table != null))
                {
                    if (_dataRow.Table.Columns.Contains("IsVirtual"))
                    {
                        // The cast requires PlugInExternal, when present, to hold a bool. An empty
                        // cell would throw here.
                        if (!((bool)GetPlugInValue("PlugInExternal", false)))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Stored in the ShortDescriptor column.
        /// </summary>
        [global::System.ComponentModel.Category("Standard")]
        public string Description
        {
            get { return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "ShortDescriptor"); }
            set { _dataRow["ShortDescriptor"] = value; OnChanged(); }
        }

        [global::System.ComponentModel.Category("Standard")]
        public string Name
        {
            get { return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
            set { _dataRow["Name"] = value; OnChanged(); }
        }

        #endregion

        #region Erweitert

        /// <summary>
        /// Stored in the HierarchBrowseSeparator column.
        /// </summary>
        [global::System.ComponentModel.Category("Erweitert")]
        public string Separator
        {
            get { return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "HierarchBrowseSeparator"); }
            set { _dataRow["HierarchBrowseSeparator"] = value; OnChanged(); }
        }

        /// <summary>
        /// Optional column: reads give string.Empty when the table lacks it, and writes are dropped
        /// without calling OnChanged.
        /// </summary>
        [global::System.ComponentModel.Category("Erweitert")]
        public string BrowserStructurePrefix
        {
            get
            {
                if (_dataRow.Table.Columns.Contains("BrowserStructurePrefix"))
                {
                    return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "BrowserStructurePrefix");
                }
                return string.Empty;
            }
            set
            {
                if (_dataRow.Table.Columns.Contains("BrowserStructurePrefix"))
                {
                    _dataRow["BrowserStructurePrefix"] = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Applies the same column test as BrowserStructurePrefix, so true means that property's
        /// reads and writes reach the row.
        /// </summary>
        public bool IsBrowserStructurePrefixAllowed
        {
            get
            {
                if (_dataRow.Table.Columns.Contains("BrowserStructurePrefix"))
                {
                    return true;
                }
                return false;
            }
        }

        #endregion Erweitert

        #region Versteckt

        public string Browser
        {
            get { return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "Browser"); }
            set { _dataRow["Browser"] = value; OnChanged(); }
        }

        public string BrowserConfig
        {
            get { return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "BrowserConfig"); }
            set { _dataRow["BrowserConfig"] = value; OnChanged(); }
        }

        public string BrowserProperties
        {
            get { return Helper.DataRowObjectHelper<string>.TryToGet(_dataRow, "BrowserProperties"); }
            set { _dataRow["BrowserProperties"] = value; OnChanged(); }
        }

        /// <summary>
        /// Optional column: false when absent, and writes are then ignored.
        /// </summary>
        public bool StartSuspended
        {
            get
            {
                return (_dataRow.Table.Columns.Contains("StartSuspended") && (Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow, "StartSuspended")));
            }
            set
            {
                if (_dataRow.Table.Columns.Contains("StartSuspended"))
                {
                    _dataRow["StartSuspended"] = value;
                    OnChanged();
                }
            }
        }

        #endregion

        /// <summary>
        /// Read-only here, and read through the helper, unlike the direct cast of the Type cell in
        /// subclasses.
        /// </summary>
        public MelveLor.Development.DeviceDescriptions.ChannelTypes Type
        {
            get { return MelveLor.PDB.Helper.DataRowObjectHelper<MelveLor.Development.DeviceDescriptions.ChannelTypes>.TryToGet(_dataRow, "Type"); }
        }
    }
}
