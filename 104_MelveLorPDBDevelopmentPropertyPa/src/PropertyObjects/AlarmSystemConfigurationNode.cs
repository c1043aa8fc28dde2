/*
 * Presents one DataRow of the alarm system configuration as typed properties edited through the
 * Common and RuntimeSettings dialogs. Each setter writes its column and then calls OnChanged, and
 * each getter reads the same column back, so the row is the only state the properties share.
 * Several properties store a different type than they expose: the file mode and format as int, the
 * system alarm priority as double, and the printer port as string. The constructor also creates a
 * HistoricalFileStorageHelper for this node.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelveLor.Development;
using MelveLor.Development.Helper;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Configurations;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    [Serializable()]
    public class AlarmSystemConfigurationNode : DataRowObjectBase
    {
        public AlarmSystemConfigurationNode(IDataPage dataPage, DataRow dataRow)
                    : base(dataPage, dataRow)
        {
            // Runs after the base constructor has stored the row, and is the only place the
            // get-only helper property is set; the helper receives this node itself.
            this.HistoricalFileStorageHelper = new HistoricalFileStorageHelper(this);
        }

        public override Type[] EditDialogTypes
        {
            // Built as a list and then copied to an array, yielding Common followed by
            // RuntimeSettings.
            get { return (new List<Type>() { typeof(Common), typeof(RuntimeSettings) }.ToArray()); }
        }

        public HistoricalFileStorageHelper HistoricalFileStorageHelper
        {
            get;
        }

        public AlarmFileModes FileMode
        {
            // Stored as an int in the FastSave column; the getter unboxes that int straight into
            // AlarmFileModes, so the column must hold an int.
            get { return (AlarmFileModes)(_dataRow["FastSave"]); }
            set { _dataRow["FastSave"] = (int)value; this.OnChanged(); }
        }

        public string FileNameParameters
        {
            // Reads and writes the ParamNames column as a plain string.
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames"); }
            set { _dataRow["ParamNames"] = value; this.OnChanged(); }
        }

        public AlarmFileFormats FileFormat
        {
            // Uses the same int-to-enum round trip as FileMode, with the DataSystem column.
            get { return (AlarmFileFormats)(_dataRow["DataSystem"]); }
            set { _dataRow["DataSystem"] = (int)value; this.OnChanged(); }
        }

        public string SQLServerName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DataServer"); }
            set { _dataRow["DataServer"] = value; this.OnChanged(); }
        }

        public string SQLServerUserName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DataServerUsername"); }
            set { _dataRow["DataServerUsername"] = value; this.OnChanged(); }
        }

        public bool IncludeVWEComputernameInDatabaseName
        {
            // Backed by the UseMachineName column; the direct bool unbox throws if the column is
            // DBNull.
            get { return (bool)(_dataRow["UseMachineName"]); }
            set { _dataRow["UseMachineName"] = value; this.OnChanged(); }
        }

        public string SQLServerPassword
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "DataServerPassword"); }
            set { _dataRow["DataServerPassword"] = value; this.OnChanged(); }
        }

        public bool SaveAlarmStateActive
        {
            // The save and print flags go through TryToGet, unlike UseMachineName and ResetAck,
            // which are unboxed directly.
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SaveAlarmStateActive"); }
            set { _dataRow["SaveAlarmStateActive"] = value; this.OnChanged(); }
        }

        public bool StateBitMode
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "StateBitMode"); }
            set { _dataRow["StateBitMode"] = value; this.OnChanged(); }
        }

        public int SystemAlarmPriority
        {
            // Stored as a double and read back with Convert.ToInt32, which rounds to the nearest
            // even number: 2.5 reads as 2 and 3.5 as 4. Values written by the setter are whole
            // numbers, so they round-trip unchanged.
            get { return Convert.ToInt32(_dataRow["SystemAlarmPriority"]); }
            set { _dataRow["SystemAlarmPriority"] = (double)value; this.OnChanged(); }
        }

        public bool SaveAlarmStateActiveAcknowledged
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SaveAlarmStateActiveAcknowledged"); }
            set { _dataRow["SaveAlarmStateActiveAcknowledged"] = value; this.OnChanged(); }
        }

        public bool SaveAlarmStateInactive
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SaveAlarmStateInactive"); }
            set { _dataRow["SaveAlarmStateInactive"] = value; this.OnChanged(); }
        }

        public bool SaveAlarmStateInactiveAcknowledged
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SaveAlarmStateInactiveAcknowledged"); }
            set { _dataRow["SaveAlarmStateInactiveAcknowledged"] = value; this.OnChanged(); }
        }

        public bool SaveAlarmStateCleared
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SaveAlarmStateCleared"); }
            set { _dataRow["SaveAlarmStateCleared"] = value; this.OnChanged(); }
        }

        public bool PrintAlarmStateActive
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "PrintAlarmStateActive"); }
            set { _dataRow["PrintAlarmStateActive"] = value; this.OnChanged(); }
        }

        public bool PrintAlarmStateActiveAcknowledged
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "PrintAlarmStateActiveAcknowledged"); }
            set { _dataRow["PrintAlarmStateActiveAcknowledged"] = value; this.OnChanged(); }
        }

        public bool PrintAlarmStateInactive
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "PrintAlarmStateInactive"); }
            set { _dataRow["PrintAlarmStateInactive"] = value; this.OnChanged(); }
        }

        public bool PrintAlarmStateInactiveAcknowledged
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "PrintAlarmStateInactiveAcknowledged"); }
            set { _dataRow["PrintAlarmStateInactiveAcknowledged"] = value; this.OnChanged(); }
        }

        public bool ResetAcknowledgementVariable
        {
            get { return (bool)(_dataRow["ResetAck"]); }
            set { _dataRow["ResetAck"] = value; this.OnChanged(); }
        }

        public int PrinterPort
        {
            // The port is stored as text: setting 3 writes "3", which Convert.ToInt32 parses back
            // to 3, while non-numeric text in the column makes the getter throw a FormatException.
            get { return Convert.ToInt32((_dataRow["PrinterPort"])); }
            set { _dataRow["PrinterPort"] = value.ToString(); this.OnChanged(); }
        }

        public string OutTimeFormat
        {
            // The four time-format strings are stored as given, with no check of their pattern.
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "OutTimeFormat"); }
            set { _dataRow["OutTimeFormat"] = value; this.OnChanged(); }
        }

        public string AckTimeFormat
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "AckTimeFormat"); }
            set { _dataRow["AckTimeFormat"] = value; this.OnChanged(); }
        }

        public string InTimeFormat
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "InTimeFormat"); }
            set { _dataRow["InTimeFormat"] = value; this.OnChanged(); }
        }

        public string CurrentTimeFormat
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "CurrentTimeFormat"); }
            set { _dataRow["CurrentTimeFormat"] = value; this.OnChanged(); }
        }

        public string ColumnWidths
        {
            // ColumnWidths and PrintColumns are stored and returned as unparsed strings.
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ColumnWidths"); }
            set { _dataRow["ColumnWidths"] = value; this.OnChanged(); }
        }

        public string PrintColumns
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "PrintColumns"); }
            set { _dataRow["PrintColumns"] = value; this.OnChanged(); }
        }

        public Dictionary<string, FreeParameter> FreeParameters
        {
            // The column holds the dictionary object itself, and the cast requires exactly that
            // type. Changing entries in the returned dictionary does not call OnChanged; only
            // assigning a new dictionary through the setter does.
            get { return (Dictionary<string, FreeParameter>)(_dataRow["FreeParameters"]); }
            set { _dataRow["FreeParameters"] = value; this.OnChanged(); }
        }
    }
}
