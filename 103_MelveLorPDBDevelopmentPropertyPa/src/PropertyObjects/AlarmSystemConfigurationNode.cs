/*
 * Exposes the alarm system configuration row to the property pages. Each property maps to a
 * DataRow column, often under another name, and its setter writes the column and then calls
 * OnChanged. Some setters change the stored type: counts and sizes are written as double, enums as
 * int, and the printer port as a string. The getters convert these back. The file storage helper
 * is created on first use, and the file-change-timeout column name is looked up in the page's
 * configuration and then cached. EditDialogTypes chooses the edit pages from the project type.
 */
using System;
using System.Data;
using RaldeRen.Development.PDB;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Configurations;
using Hlp = MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable]
    public class AlarmSystemConfigurationNode : DataRowObjectBase, IPlugInDataRowExtension
    {
        // Taken from 104's copy of this class; its Common page uses it.
        private HistoricalFileStorageHelper historicalFileStorageHelper = null;

        /// <summary>
        /// The helper is created for this node on first access and the same instance is returned
        /// afterwards.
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

        #region members

        /// <summary>
        /// Cache for the column name that FileChangeTimeoutColumnName reads from the configuration.
        /// </summary>
        private string fileChangeTimeoutColumnName; 
        #endregion

        #region constructors

        public AlarmSystemConfigurationNode(IDataPage dataPage, DataRow dataRow): base(dataPage, dataRow)
        {
        }

        #endregion

        #region properties

        public override Type[] EditDialogTypes
        {
            get {
                // Without project information no pages are offered. Free-template projects get
                // only the free-parameters page; all other project types get six pages in the
                // listed order.
                if (base.Project?.ProjectInfo == null) return null;
                if (base.Project.ProjectInfo.ProjectType == ProjectTypes.FreeTemplate) 
                    return new Type[1] { typeof(FreeParameters) };
                return new Type[6] { typeof(Common), typeof(Extended), typeof(RuntimeSettings), typeof(Shared.PlugIn.Controls.Common), typeof(Print), typeof(FreeParameters) }; }
        }

        #endregion

        #region IPlugInDataRowExtension implemantation
        
        public object GetPlugInValue(string name, object defaultValue)
        {
            // Returns defaultValue only when the column is missing; an existing column without a
            // value yields DBNull.Value.
            return _dataRow.Table.Columns.Contains(name) ? _dataRow[name] : defaultValue;
        }

        public void SetPlugInValue(string name, object value)
        {
            // Writes to missing columns are ignored and raise no OnChanged.
            if (_dataRow.Table.Columns.Contains(name))
            {
                _dataRow[name] = value;
                OnChanged();
            }
        }

        #endregion

        #region properties

        public int MaxFilesCount
        {
            get => Hlp.DataRowObjectHelper<int>.TryToGet(_dataRow, "MaxFiles");
            set
            {
                // The count is stored in "MaxFiles" as a double, so 10 is written as 10.0; the
                // getter reads it back as an int through the helper.
                _dataRow["MaxFiles"] = (double)value; 
                OnChanged();
            }
        }

        public int MaxFilesSize
        {
            // "MaxSizeKb" is also written as a double; Convert.ToInt32 turns it back, for example
            // 512.0 becomes 512.
            get => Convert.ToInt32(_dataRow["MaxSizeKb"]);
            set
            {
                _dataRow["MaxSizeKb"] = (double)value; 
                OnChanged();
            }
        }

        public AlarmFileModes FileMode
        {
            // Enum properties store the underlying int in the column and cast it back on read, so
            // the column must hold an Int32 matching an enum value.
            get => (AlarmFileModes)_dataRow["FastSave"];
            set
            {
                _dataRow["FastSave"] = (int)value; 
                OnChanged();
            }
        }

        public string FileNameParameters
        {
            // The file name parameters use the "ParamNames" column.
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames");
            set
            {
                _dataRow["ParamNames"] = value; 
                OnChanged();
            }
        }

        public AlarmFileFormats FileFormat
        {
            get => (AlarmFileFormats)_dataRow["DataSystem"];
            set
            {
                _dataRow["DataSystem"] = (int)value; 
                OnChanged();
            }
        }

        public string SQLServerName
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, "DataServer");
            set
            {
                _dataRow["DataServer"] = value; 
                OnChanged();
            }
        }

        public string SQLServerUserName
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, "DataServerUsername");
            set
            {
                _dataRow["DataServerUsername"] = value; 
                OnChanged();
            }
        }

        public string FileName
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, nameof(FileName));
            set { _dataRow[nameof(FileName)] = value; OnChanged(); }
        }

        public string FilePath
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, "AlarmPath");
            set { _dataRow["AlarmPath"] = value; OnChanged(); }
        }

        public bool IncludeVWEComputernameInDatabaseName
        {
            // The direct cast needs a boolean in "UseMachineName"; a DBNull value would make it
            // throw.
            get => (bool)_dataRow["UseMachineName"];
            set
            {
                _dataRow["UseMachineName"] = value; 
                OnChanged();
            }
        }

        public string TriggerVariable
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, "Trigger");
            set { _dataRow["Trigger"] = value; OnChanged(); }
        }

        public string SQLServerPassword
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, "DataServerPassword");
            set
            {
                _dataRow["DataServerPassword"] = value; 
                OnChanged();
            }
        }

        public AlarmFileChangeEvents FileChangeEvent
        {
            get => (AlarmFileChangeEvents)_dataRow["PageEvent"];
            set { _dataRow["PageEvent"] = (int)value; OnChanged(); }
        }

        public string FileChangeTimeout
        {
            // The column name comes from the configuration clipboard entry. If that lookup yields
            // null, the getter returns null and the setter's row indexer throws.
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, FileChangeTimeoutColumnName);
            set { _dataRow[FileChangeTimeoutColumnName] = value; OnChanged(); }
        }

        /// <summary>
        /// The name is cached only when the lookup returns a non-empty key. A null or empty result
        /// is looked up again on each access. The lookup needs the data page's parameter
        /// configuration to be present.
        /// </summary>
        private string FileChangeTimeoutColumnName => string.IsNullOrEmpty(fileChangeTimeoutColumnName) ? fileChangeTimeoutColumnName = _dataPage.Parameter.Configuration.GetFromClipboard(PDBNamesHelper.Instance.AlarmSystem.Configuration.FileChangeTimeout.ClipboardName)?.Key : fileChangeTimeoutColumnName;

        public int SystemAlarmPriority
        {
            // The priority is written as a double and read back through Convert.ToInt32.
            get => Convert.ToInt32(_dataRow[nameof(SystemAlarmPriority)]);
            set
            {
                _dataRow[nameof(SystemAlarmPriority)] = (double)value;
                OnChanged();
            }
        }

        public bool SaveAlarmStateActive
        {
            get => Hlp.DataRowObjectHelper<bool>.TryToGet(_dataRow, nameof(SaveAlarmStateActive));
            set
            {
                _dataRow[nameof(SaveAlarmStateActive)] = value; 
                OnChanged();
            }
        }

        public bool StateBitMode
        {
            get => Hlp.DataRowObjectHelper<bool>.TryToGet(_dataRow, nameof(StateBitMode));
            set
            {
                _dataRow[nameof(StateBitMode)] = value;
                OnChanged();
            }
        }

        public bool SaveAlarmStateActiveAcknowledged
        {
            get => Hlp.DataRowObjectHelper<bool>.TryToGet(_dataRow, nameof(SaveAlarmStateActiveAcknowledged));
            set
            {
                _dataRow[nameof(SaveAlarmStateActiveAcknowledged)] = value;
                OnChanged();
            }
        }

        public bool SaveAlarmStateInactive
        {
            get => Hlp.DataRowObjectHelper<bool>.TryToGet(_dataRow, nameof(SaveAlarmStateInactive));
            set
            {
                _dataRow[nameof(SaveAlarmStateInactive)] = value;
                OnChanged();
            }
        }

        public bool SaveAlarmStateInactiveAcknowledged
        {
            get => Hlp.DataRowObjectHelper<bool>.TryToGet(_dataRow, nameof(SaveAlarmStateInactiveAcknowledged));
            set
            {
                _dataRow[nameof(SaveAlarmStateInactiveAcknowledged)] = value;
                OnChanged();
            }
        }

        public bool SaveAlarmStateCleared
        {
            get => Hlp.DataRowObjectHelper<bool>.TryToGet(_dataRow, nameof(SaveAlarmStateCleared));
            set
            {
                _dataRow[nameof(SaveAlarmStateCleared)] = value;
                OnChanged();
            }
        }

        public bool PrintAlarmStateActive
        {
            get => Hlp.DataRowObjectHelper<bool>.TryToGet(_dataRow, nameof(PrintAlarmStateActive));
            set
            {
                _dataRow[nameof(PrintAlarmStateActive)] = value;
                OnChanged();
            }
        }
        
        public bool PrintAlarmStateActiveAcknowledged
        {
            get => Hlp.DataRowObjectHelper<bool>.TryToGet(_dataRow, nameof(PrintAlarmStateActiveAcknowledged));
            set
            {
                _dataRow[nameof(PrintAlarmStateActiveAcknowledged)] = value;
                OnChanged();
            }
        }
        
        public bool PrintAlarmStateInactive
        {
            get => Hlp.DataRowObjectHelper<bool>.TryToGet(_dataRow, nameof(PrintAlarmStateInactive));
            set
            {
                _dataRow[nameof(PrintAlarmStateInactive)] = value;
                OnChanged();
            }
        }

        public bool PrintAlarmStateInactiveAcknowledged
        {
            get => Hlp.DataRowObjectHelper<bool>.TryToGet(_dataRow, nameof(PrintAlarmStateInactiveAcknowledged));
            set
            {
                _dataRow[nameof(PrintAlarmStateInactiveAcknowledged)] = value;
                OnChanged();
            }
        }

        public bool ResetAcknowledgementVariable
        {
            // "ResetAck" is cast directly, so it must hold a boolean value.
            get { return (bool)_dataRow["ResetAck"]; }
            set { _dataRow["ResetAck"] = value; OnChanged(); }
        }

        public int PrinterPort
        {
            // The port is stored as text and parsed on read, so 3 is written as "3" and read back
            // as 3; text that is not a number makes Convert.ToInt32 throw.
            get => Convert.ToInt32(_dataRow[nameof(PrinterPort)]);
            set
            {
                _dataRow[nameof(PrinterPort)] = value.ToString();
                OnChanged();
            }
        }

        public string OutTimeFormat
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, nameof(OutTimeFormat));
            set { _dataRow[nameof(OutTimeFormat)] = value; OnChanged(); }
        }

        public string AckTimeFormat
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, nameof(AckTimeFormat));
            set { _dataRow[nameof(AckTimeFormat)] = value; OnChanged(); }
        }

        public string InTimeFormat
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, nameof(InTimeFormat));
            set { _dataRow[nameof(InTimeFormat)] = value; OnChanged(); }
        }

        public string CurrentTimeFormat
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, nameof(CurrentTimeFormat));
            set { _dataRow[nameof(CurrentTimeFormat)] = value; OnChanged(); }
        }

        public string ColumnWidths
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, nameof(ColumnWidths));
            set { _dataRow[nameof(ColumnWidths)] = value; OnChanged(); }
        }

        public string PrintColumns
        {
            get => Hlp.DataRowObjectHelper<string>.TryToGet(_dataRow, nameof(PrintColumns));
            set { _dataRow[nameof(PrintColumns)] = value; OnChanged(); }
        }

        public System.Collections.Generic.Dictionary<string, FreeParameter> FreeParameters
        {
            // The column holds the dictionary object itself. The getter returns that same
            // instance, so changing its entries alters the row's value without raising OnChanged;
            // only assigning the property calls it.
            get => (System.Collections.Generic.Dictionary<string, FreeParameter>)_dataRow[nameof(FreeParameters)];
            set
            {
                _dataRow[nameof(FreeParameters)] = value; OnChanged();
            }
        }

        public bool BypassWindowsCashe
        {
            // The cache-bypass setting is stored in the "FlushFileBuffers" column.
            get => Hlp.DataRowObjectHelper<bool>.TryToGet(_dataRow, "FlushFileBuffers");
            set
            {
                _dataRow["FlushFileBuffers"] = value;
                OnChanged();
            }

        }

        public int ConnectionTimeout
        {
            // The timeout is read through the helper and written as an int, unlike the counts
            // above, which are stored as doubles.
            get => Hlp.DataRowObjectHelper<int>.TryToGet(_dataRow, nameof(ConnectionTimeout));
            set
            {
                _dataRow[nameof(ConnectionTimeout)] = value; OnChanged();
            }

        }

        #endregion
    }
}
