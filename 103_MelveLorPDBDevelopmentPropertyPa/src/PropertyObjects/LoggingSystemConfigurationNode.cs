/*
 * Binds the logging-system configuration row to the property control and to plug-in pages.
 * Properties map to columns whose names often differ from the property names: SaveUsername to
 * SaveUsers, FileMode to FastSave, FileFormat to DataSystem. Enum-valued properties store their
 * int value. The column for the file-change timeout is not a literal but is looked up in the
 * page's configuration and cached. A HistoricalFileStorageHelper built around this object is
 * created on first access and reused afterwards.
 */
using System;
using System.Data;
using RaldeRen.Development.PDB;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging.Configurations;
using MelveLor.Development;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// Features of LoggingSystemconfiguration for control "MelveLor.PDB.Development.PropertyPages.PropertyControlForDataRowObject"
    /// </summary>
    [Serializable]
    public class LoggingSystemConfigurationNode : DataRowObjectBase, IPlugInDataRowExtension
    {
        // Taken from 104's copy of this class; its Common page uses it.
        private HistoricalFileStorageHelper historicalFileStorageHelper = null;

        /// <summary>
        /// Built lazily with this node and kept for the node's lifetime, so every caller shares one
        /// instance.
        /// </summary>
        public HistoricalFileStorageHelper HistoricalFileStorageHelper
        {
            get
            {
                if (historicalFileStorageHelper == null)
                {
                    historicalFileStorageHelper = new HistoricalFileStorageHelper(this);
                }
                return historicalFileStorageHelper;
            }
        }

        public LoggingSystemConfigurationNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow) 
        { }
        public override Type[] EditDialogTypes
        {
            // Always returns four pages in this order; the last one is the shared plug-in Common
            // page.
            get
            { return new Type[] { typeof(Common), typeof(Extended), typeof(RuntimeSettings), typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common) }; }
        }

        #region IPlugInDataRowExtension Member

        public object GetPlugInValue(string name, object defaultValue)
        {
            // DBNull.Value is returned as it is for an existing column. defaultValue only covers
            // missing columns.
            if (_dataRow.Table.Columns.Contains(name))
                return _dataRow[name];

            return defaultValue;
        }

        public void SetPlugInValue(string name, object value)
        {
            // A missing column is ignored and no change is signalled.
            if (_dataRow.Table.Columns.Contains(name))
            {
                _dataRow[name] =value;
                OnChanged();
            }
        }

        #endregion IPlugInDataRowExtension Member
        #region Properties

        public bool SaveUsername
        {
            get { return (bool)_dataRow["SaveUsers"]; }
            set { _dataRow["SaveUsers"] = value; OnChanged(); }
        }
        public bool DontLogInitialValues
        {
            get { return (bool)_dataRow["DontLogInitialValues"]; }
            set { _dataRow["DontLogInitialValues"] = value; OnChanged(); }
        }
        public bool DontLogProcessValues
        {
            get { return (bool)_dataRow["DontLogProcessValues"]; }
            set { _dataRow["DontLogProcessValues"] = value; OnChanged(); }
        }

        public int MaxFilesCount
        {
            // MaxFiles holds a double. Convert.ToInt32 rounds to the nearest integer and sends
            // halves to the even neighbour, so 2.5 reads as 2 and 3.7 as 4. The setter stores the
            // int as a double, so whole numbers round-trip exactly.
            get { return Convert.ToInt32(_dataRow["MaxFiles"]); }
            set { _dataRow["MaxFiles"] = (double)value; OnChanged(); }
        }

        public int MaxFilesSize
        {
            get { return Convert.ToInt32(_dataRow["MaxSizeKb"]); }
            // Uses the same double-backed storage as MaxFilesCount, in the MaxSizeKb column.
            set { _dataRow["MaxSizeKb"] = (double)value; OnChanged(); }
        }
        public string TextForNoUserLoggedOn
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "SystemUserText"); }
            set { _dataRow["SystemUserText"] = value; OnChanged(); }
        }

        public LoggingFileModes FileMode
        {
            // FastSave holds the int value of the mode. Unboxing it to the enum needs an Int32
            // cell.
            get { return (LoggingFileModes)_dataRow["FastSave"]; }
            set { _dataRow["FastSave"] = (int)value; OnChanged(); }
        }

        public string FileNameParameters
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames"); }
            set { _dataRow["ParamNames"] = value; OnChanged(); }
        }

        public LoggingFileFormats FileFormat
        {
            get { return (LoggingFileFormats)_dataRow["DataSystem"]; }
            set { _dataRow["DataSystem"] = (int)value; OnChanged(); }
        }
        public string SQLServerName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DataServer"); }
            set { _dataRow["DataServer"] = value; OnChanged(); }
        }
        public string SQLServerUserName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DataServerUsername"); }
            set { _dataRow["DataServerUsername"] = value; OnChanged(); }
        }
        public string FileName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "FileName"); }
            set { _dataRow["FileName"] = value; OnChanged(); }
        }
        public string FilePath
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow,"LogPath" ); }
            set { _dataRow["LogPath"] = value; OnChanged(); }
        }

        public bool IncludeVWEComputernameInDatabaseName
        {
            get { return (bool)_dataRow["UseMachineName"]; }
            set { _dataRow["UseMachineName"] = value; OnChanged(); }
        }
        public string TriggerVariable
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Trigger"); }
            set { _dataRow["Trigger"] = value; OnChanged(); }
        }

        public string SQLServerPassword
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DataServerPassword"); }
            set { _dataRow["DataServerPassword"] = value; OnChanged(); }
        }

        public LoggingFileChangeEvents FileChangEvent
        {
            get { return (LoggingFileChangeEvents)_dataRow["PageEvent"]; }
            set { _dataRow["PageEvent"] = (int)value; OnChanged(); }
        }

        public string FileChangeTimeout
        {
            // The column name comes from FileChangeTimeoutColumnName, which is resolved at run
            // time rather than written as a literal.
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, FileChangeTimeoutColumnName); }
            set { _dataRow[FileChangeTimeoutColumnName] = value; OnChanged(); }
        }

        private string fileChangeTimeoutColumnName;

        private string FileChangeTimeoutColumnName
        {

            get
            {
                // Looks up the configuration entry by its clipboard name and keeps its Key. When
                // the lookup finds nothing, the ?. operator leaves the name null. Only a non-empty
                // name stays cached, so the lookup runs again on the next access.
                if (string.IsNullOrEmpty(fileChangeTimeoutColumnName))
                { fileChangeTimeoutColumnName = _dataPage.Parameter.Configuration.GetFromClipboard(PDBNamesHelper.Instance.LoggingSystem.Configuration.FileChangeTimeout.ClipboardName)?.Key; }
                return fileChangeTimeoutColumnName;
            }

        }

        public bool BypassWindowsCashe
        {
            // BypassWindowsCashe is backed by the FlushFileBuffers column.
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "FlushFileBuffers"); }
            set { _dataRow["FlushFileBuffers"] = value; OnChanged(); }
        }

        public int ConnectionTimeout
        {
            get { return DataRowObjectHelper<int>.TryToGet(_dataRow, "ConnectionTimeout"); }
            set { _dataRow["ConnectionTimeout"] = value; OnChanged(); }
        }

        #endregion Properties
    }
}
