/*
 * Presents one archive row of a DataTable as an editable property object. Each property reads and
 * writes a named column and calls OnChanged after every write. Most getters go through
 * DataRowObjectHelper<T>.TryToGet, while SampleMode and the integer counters unbox the cell
 * directly. When a new archive file starts is stored across two columns, NewFile and MaxSamples,
 * whose setters are private. SetFileChangedEvent writes that pair, FileChangedEvent decodes it
 * back into a FileChangeEvents value, and GetCountTimeSpan reads the repeat count appended after a
 * '*'. Plug-in pages reach any column by name through GetPlugInValue and SetPlugInValue.
 */
using System;
using System.Linq;
using System.Data;
using System.ComponentModel;

using MelveLor.Development;
using RaldeRen.Controls;
using MelveLor.PDB.Helper;
using RaldeRen.Development.PDB;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// Every property reads or writes _dataRow, so this object holds no values of its own and two
    /// wrappers over the same row see each other's edits.
    /// </summary>
    [Serializable()]
    public class ArchiveNode : DataRowObjectBase, IPlugInDataRowExtension
    {
        public ArchiveNode(IDataPage dataPage, DataRow dataRow)
            : base(dataPage, dataRow)
        { 
        }

        /// <summary>
        /// A new array is built on each read, so a caller that changes the returned array does not
        /// affect later reads.
        /// </summary>
        public override Type[] EditDialogTypes
        {
            get
            {
                return new Type[] 
                {
                    typeof(PropertyPages.EditDialogs.Trend.Archives.Common), 
                    typeof(PropertyPages.EditDialogs.Trend.Archives.Format), 
                    typeof(PropertyPages.EditDialogs.Trend.Archives.Logging), 
                    typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common) 
                };
            }
        }

        #region IPlugInDataRowExtension Member

        /// <summary>
        /// The lookup is by column name, so a plug-in can reach columns that have no typed property
        /// here. A missing column yields defaultValue, but a present column holding DBNull returns
        /// DBNull.Value rather than the default.
        /// </summary>
        public object GetPlugInValue(string name, object defaultValue)
        {
            if (_dataRow.Table.Columns.Contains(name))
                return _dataRow[name];

            return defaultValue;
        }

        /// <summary>
        /// Writes to a column that does not exist are dropped silently, and in that case OnChanged
        /// is not raised either.
        /// </summary>
        public void SetPlugInValue(string name, object value)
        {
            if (_dataRow.Table.Columns.Contains(name))
            {
                // The cell is written before OnChanged runs, so change listeners already read the
                // new value.
                _dataRow[name] = value;
                OnChanged();

            }

        }

        #endregion

        [Category("Standard")]
        public string Name
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name"); }
            set { _dataRow["Name"] = value; OnChanged(); }
        }

        [Category("Standard")]
        public ArchiveTypes ArchiveType
        {
            get { return DataRowObjectHelper<ArchiveTypes>.TryToGet(_dataRow, "ArchiveType"); }
            set { _dataRow["ArchiveType"] = value; OnChanged(); }
        }

        [Category("Standard")]
        public FileModes FileMode
        {
            get { return DataRowObjectHelper<FileModes>.TryToGet(_dataRow, "FileMode"); }
            set { _dataRow["FileMode"] = value; OnChanged(); }
        }

        [Category("Standard")]
        public string FileName
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "FileName"); }
            set { _dataRow["FileName"] = value; OnChanged(); }
        }

        [Category("Standard")]
        public SampleModes SampleMode 
        {
            // The cell is unboxed straight to the enum, and the setter stores the underlying int,
            // so the column must hold an integer of the enum's underlying type.
            get { return (SampleModes)_dataRow["SampleMode"]; }
            set { _dataRow["SampleMode"] = (int)value; OnChanged(); }
        }

        [Category("Standard")]
        public string Trigger
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Trigger"); }
            set { _dataRow["Trigger"] = value; OnChanged(); }
        }

        [Category("Standard")]
        public int ScanTime 
        {
            // A direct unbox rather than TryToGet is used here, so the cell must hold a boxed int,
            // and DBNull or another numeric type throws InvalidCastException. CacheSize, MaxFiles
            // and MaxSizeKb follow the same rule.
            get { return (int)_dataRow["ScanTime"]; }
            set { _dataRow["ScanTime"] = value; OnChanged(); }
        }

        /// <summary>
        /// The setter is private so that MaxSamples changes only through SetFileChangedEvent,
        /// together with NewFile.
        /// </summary>
        [Category("Standard")]
        public int MaxSamples 
        {
            get { return (int)_dataRow["MaxSamples"]; }
            private set { _dataRow["MaxSamples"] = value; OnChanged(); }
        }

        /// <summary>
        /// This holds either a "$Unit" marker with an optional "*n" count, or a trigger text. Only
        /// SetFileChangedEvent writes it.
        /// </summary>
        [Category("Standard")]
        public string NewFile
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "NewFile"); }
            private set { _dataRow["NewFile"] = value; OnChanged(); }
        }

        /// <summary>
        /// This decodes the NewFile and MaxSamples pair by checking prefixes. For example,
        /// "$Hour*4" gives Hour. Any non-empty text without a known "$" prefix, such as a trigger
        /// variable name, falls through to Limit.
        /// </summary>
        public FileChangeEvents FileChangedEvent
        {
            get
            { 
                string v = NewFile;
                // With no NewFile text, MaxSamples alone decides the result: 0 gives NoNewFile and
                // 500 gives Samples.
                if (v == null || v == "")
                {
                    if(MaxSamples == 0)
                        return FileChangeEvents.NoNewFile;
                    else
                        return FileChangeEvents.Samples; 
                }
                else if (v.StartsWith("$Year"))
	                return FileChangeEvents.Year;
                else if (v.StartsWith("$Week"))
                    return FileChangeEvents.Week;
                else if (v.StartsWith("$Second"))
                    return FileChangeEvents.Second;
                else if (v.StartsWith("$Month"))
                    return FileChangeEvents.Month;
                else if (v.StartsWith("$Minute"))
                    return FileChangeEvents.Minute;
                else if (v.StartsWith("$Hour"))
                    return FileChangeEvents.Hour;
                else if (v.StartsWith("$Day"))
                    return FileChangeEvents.Day;
                else 
                    return FileChangeEvents.Limit;  
                
            }
        }

        /// <summary>
        /// This recovers the count that SetFileChangedEvent appends. "$Day*7" returns 7, "$Day"
        /// returns 1 and a trigger without "$" returns 1. A null argument throws inside the try
        /// block, and the catch returns 1.
        /// </summary>
        public int GetCountTimeSpan(string newFile)
        {
            int countTimeSpan = 1;
            try
            {
                // Both "$" and "*" are required, so a plain trigger text that happens to contain
                // '*' is not parsed.
                if (newFile.StartsWith("$") && newFile.Contains("*"))
                {
                    // Split takes only the text between the first and second '*'. For example,
                    // "$Week*2*x" yields "2".
                    string v = newFile.Split('*')[1];
                    // On failure, TryParse overwrites countTimeSpan with 0, so "$Day*" or "$Day*x"
                    // returns 0, not the initial 1.
                    int.TryParse(v, out countTimeSpan);
                }
            }
            catch { }
            // If TryParse was never reached, the initial value of 1 is returned.
            return countTimeSpan;
        }

        /// <summary>
        /// This writes NewFile and then MaxSamples through their private setters, so OnChanged
        /// fires once per write and a suffix adds another. The trigger argument is used only by
        /// Limit, and maxSamples is ignored by Limit and NoNewFile.
        /// </summary>
        public void SetFileChangedEvent(FileChangeEvents fileChangedEvent, string trigger, int maxSamples, int countTimeSpan)
        {
            switch (fileChangedEvent)
            {
                // For Limit, the trigger text itself is stored, so FileChangedEvent later reports
                // Limit unless the text begins with one of the "$" markers.
                case FileChangeEvents.Limit:
                    NewFile = trigger;
                    MaxSamples = 0;
                    break;
                // Clearing both columns is exactly the state that FileChangedEvent reads back as
                // NoNewFile.
                case FileChangeEvents.NoNewFile:
                    NewFile = "";
                    MaxSamples = 0;
                    break;
                // Here NewFile is empty and MaxSamples is kept, so a non-zero maxSamples reads
                // back as Samples, while 0 would read back as NoNewFile.
                case FileChangeEvents.Samples:
                    NewFile = "";
                    MaxSamples = maxSamples;
                    break;
                // The time-based cases store a "$" marker that FileChangedEvent matches by prefix,
                // and they keep maxSamples alongside it.
                case FileChangeEvents.Year:
                    NewFile = "$Year";
                    MaxSamples = maxSamples;
                    break;
                case FileChangeEvents.Week:
                    NewFile = "$Week";
                    MaxSamples = maxSamples;
                    break;
                case FileChangeEvents.Second:
                    NewFile = "$Second";
                    MaxSamples = maxSamples;
                    break;
                case FileChangeEvents.Month:
                    NewFile = "$Month";
                    MaxSamples = maxSamples;
                    break;
                case FileChangeEvents.Minute:
                    NewFile = "$Minute";
                    MaxSamples = maxSamples;
                    break;
                case FileChangeEvents.Hour:
                    NewFile = "$Hour";
                    MaxSamples = maxSamples;
                    break;
                case FileChangeEvents.Day:
                    NewFile = "$Day";
                    MaxSamples = maxSamples;
                    break;
            }
            // A count is appended only above 1, because GetCountTimeSpan treats a missing suffix
            // as 1. For example, Hour with a count of 4 stores "$Hour*4", while a count of 1
            // leaves "$Hour".
            if (NewFile.StartsWith("$") && countTimeSpan > 1)
                NewFile += "*" + countTimeSpan.ToString();
        }



        [Category("Standard")]
        public string XVar
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "XVar"); }
            set { _dataRow["XVar"] = value; OnChanged(); }
        }

        [Category("Standard")]
        public string StartStop
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "StartStop"); }
            set { _dataRow["StartStop"] = value; OnChanged(); }
        }

        [Category("Standard")]
        public string Reset
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Reset"); }
            set { _dataRow["Reset"] = value; OnChanged(); }
        }

        [Category("Standard")]
        public string Comment
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment"); }
            set { _dataRow["Comment"] = value; OnChanged(); }
        }

        [Category("Standard")]
        public string FilePath
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "FilePath"); }
            set { _dataRow["FilePath"] = value; OnChanged(); }
        }

        [Category("Standard")]
        public bool MakeCopy
        {
            get { return DataRowObjectHelper<bool>.TryToGet(_dataRow, "MakeCopy"); }
            set { _dataRow["MakeCopy"] = value; OnChanged(); }
        }

        [Category("Standard")]
        public string RedundancyFilePath
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "RedundancyFilePath"); }
            set { _dataRow["RedundancyFilePath"] = value; OnChanged(); }
        }

        [Category("Standard")]
        public int CacheSize
        {
            get { return (int)_dataRow["CacheSize"]; }
            set { _dataRow["CacheSize"] = value; OnChanged(); }
        }

        /// <summary>
        /// The property name differs from the column: it reads and writes "LanguageText".
        /// </summary>
        [Category("Standard")]
        public string LocalizedText
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "LanguageText"); }
            set { _dataRow["LanguageText"] = value; OnChanged(); }
        }

        /// <summary>
        /// This maps to the "TextParamNames" column, not "ParamNames". Browsable(false) keeps it
        /// out of the property grid.
        /// </summary>
        [Browsable(false)]
        public string ParamNames
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "TextParamNames"); }
            set { _dataRow["TextParamNames"] = value; OnChanged(); }
        }

        /// <summary>
        /// This maps to the "ParamNames" column, so it and ParamNames cross over by name. Renaming
        /// either one means checking the column it actually uses.
        /// </summary>
        [Browsable(false)]
        public string FileParamNames
        {
            get { return DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames"); }
            set { _dataRow["ParamNames"] = value; OnChanged(); }
        }

        [Category("Standard")]
        public int MaxFiles
        {
            get { return (int)_dataRow["MaxFiles"]; }
            set { _dataRow["MaxFiles"] = value; OnChanged(); }
        }

        [Category("Standard")]
        public int MaxSizeKb
        {
            get { return (int)_dataRow["MaxSizeKb"]; }
            set { _dataRow["MaxSizeKb"] = value; OnChanged(); }
        }
    }
}
