/*
 * Maps a historical file storage configuration to and from a row of an editor table. The
 * constructor adds the configuration entries and the table columns, seeding each column's default
 * from a default configuration object. SetConfigurationToDataRow writes a configuration's values
 * into a row, and SetDataRowToConfiguration reads them back, passing that same default object's
 * values to each read. The storage change event travels as an integer code from 1 to 6, fixed by
 * the two GetStorageChangeEvent overloads, and the flush time travels as a number of minutes.
 */
using System;
using System.Data;
using RaldeRen.ProjectFileModel;
using MelveLor.Development;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace RaldeRen.PDB.TORTABEX
{
    /// <summary>
    /// Column names shared by the configuration entries, the table columns and the row accessors,
    /// so each name must stay identical in all three places.
    /// </summary>
    internal class HistoricalFileStorageHelperConsts
    {
        internal class Columns
        {
            internal const string FilePath = "FilePath";
            internal const string FileName = "FileName";
            internal const string PageEvent = "PageEvent";
            internal const string FileChangeEvents = "FileChangeEvents";
            /// <summary>
            /// The constant is named TriggerVariableFullNameNewFile, but the column itself is named
            /// Trigger, and rows are read and written under Trigger.
            /// </summary>
            internal const string TriggerVariableFullNameNewFile = "Trigger";
            internal const string FileChangeTimeout = "FileChangeTimeout";
            internal const string MaxFiles = "MaxFiles";
            internal const string MaxSizeKb = "MaxSizeKb";
            internal const string FlushTime = "FlushTime";
            internal const string MaximumCachedEntriesCount = "MaximumCachedEntriesCount";
            internal const string MaximumEntriesPerFile = "MaximumEntriesPerFile";
        }
    }

    /// <summary>
    /// Each instance is bound to one editor table and adds that table's columns once, in the
    /// constructor; the row mapping methods assume rows that carry those columns.
    /// </summary>
    internal class HistoricalFileStorageHelper
    {
        #region filds

        private EditorTable editorTable = null;
        /// <summary>
        /// Field initializers run before the constructor body, so this default object already
        /// exists when the constructor uses it to seed column defaults; it also supplies the
        /// default value for every read in SetDataRowToConfiguration.
        /// </summary>
        private HistoricalFileStorageHandlerConfiguration historicalFileStorageHandlerConfigurationDefault = GetHistoricalFileStorageHandlerConfigurationDefault();

        #endregion


        #region constructor

        /// <summary>
        /// Registers the configuration entries before adding the table columns. Each entry's
        /// resource key is the chosen resource path plus a suffix, for example
        /// ConfigurationNode.Parameter.FileChangeTimeout, or Archive.Parameter.FileChangeTimeout
        /// for a logging file group in the logging system.
        /// </summary>
        internal HistoricalFileStorageHelper(IProjectInfo projectInfo, EditorTable editorTable, ResourceHelper resourceHelper, SystemTypes systemType, NodeTypes nodeType)
        {
            this.editorTable = editorTable;

            // The resource is stored in the same NodeTypes manager (Alarm, Archive, Value, ServerLog, file and DB logging uses the same resources) 
            // Therefore the path will be different only in the case of Archiv/Logging
            string conigurationEntryResourcePath = "ConfigurationNode.Parameter";
            // Use the specific resource only for Archiv/Logging
            if (systemType == SystemTypes.LoggingGroups && nodeType == NodeTypes.LoggingFileGroup)
            {
                conigurationEntryResourcePath = "Archive.Parameter";
            }

            // create columns
            ConfigurationEntry configurationEntry = this.editorTable.Configuration.AddVisibleConfigurationEntry(HistoricalFileStorageHelperConsts.Columns.PageEvent, FieldType.Enumeration, conigurationEntryResourcePath + ".FileChangeEvent");

            // Insert enumerable values
            HistoricalFileStorageHelper.InsertEnumerableValues(configurationEntry, resourceHelper, conigurationEntryResourcePath + ".FileChangeEvent.EnumValue");

            configurationEntry.Visible = false;

            editorTable.Configuration.AddInvisibleConfigurationEntry(HistoricalFileStorageHelperConsts.Columns.FileChangeTimeout, conigurationEntryResourcePath + ".FileChangeTimeout");

            // File size/count for archive and communication is different
            if (nodeType == NodeTypes.LoggingFileGroup)
            {
                editorTable.Configuration.AddInvisibleConfigurationEntry(HistoricalFileStorageHelperConsts.Columns.MaxSizeKb, conigurationEntryResourcePath + ".MaxSizeKb");
                editorTable.Configuration.AddInvisibleConfigurationEntry(HistoricalFileStorageHelperConsts.Columns.MaxFiles, conigurationEntryResourcePath + ".MaxFiles");
            }
            else
            {
                editorTable.Configuration.AddInvisibleConfigurationEntry(HistoricalFileStorageHelperConsts.Columns.MaxSizeKb, conigurationEntryResourcePath + ".MaxFilesSize");
                editorTable.Configuration.AddInvisibleConfigurationEntry(HistoricalFileStorageHelperConsts.Columns.MaxFiles, conigurationEntryResourcePath + ".MaxFilesCount");
            }

            editorTable.Configuration.AddInvisibleConfigurationEntry(HistoricalFileStorageHelperConsts.Columns.MaximumCachedEntriesCount, conigurationEntryResourcePath + ".MaximumCachedEntriesCount");
            editorTable.Configuration.AddInvisibleConfigurationEntry(HistoricalFileStorageHelperConsts.Columns.MaximumEntriesPerFile, conigurationEntryResourcePath + ".MaximumEntriesPerFile");
            editorTable.Configuration.AddInvisibleConfigurationEntry(HistoricalFileStorageHelperConsts.Columns.FlushTime, conigurationEntryResourcePath + ".FlushTime");

            editorTable.Configuration.AddInvisibleConfigurationEntry(HistoricalFileStorageHelperConsts.Columns.FileName, conigurationEntryResourcePath + ".FileName");
            editorTable.Configuration.AddInvisibleConfigurationEntry(HistoricalFileStorageHelperConsts.Columns.FilePath, conigurationEntryResourcePath + ".FilePath");

            configurationEntry = editorTable.Configuration.AddVisibleConfigurationEntry(HistoricalFileStorageHelperConsts.Columns.TriggerVariableFullNameNewFile, FieldType.ElementName, conigurationEntryResourcePath + ".TriggerVariable");
            // The selection dialog filter for the trigger variable is built from the project type,
            // system type and node type passed to the constructor, together with the entry's
            // clipboard name.
            configurationEntry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(projectInfo.ProjectType, default(ItemSelectionDialogFilter.ProviderType), systemType, nodeType, false, configurationEntry.ClipboardName);
            configurationEntry.Visible = false;

            // Tablecolums
            editorTable.Columns.Add(HistoricalFileStorageHelperConsts.Columns.FilePath, this.historicalFileStorageHandlerConfigurationDefault.Directory, false);
            editorTable.Columns.Add(HistoricalFileStorageHelperConsts.Columns.FileName, this.historicalFileStorageHandlerConfigurationDefault.FileName, false);
            editorTable.Columns.Add(HistoricalFileStorageHelperConsts.Columns.PageEvent, HistoricalFileStorageHelper.GetStorageChangeEvent(historicalFileStorageHandlerConfigurationDefault.StorageChangeEvent), false);
            editorTable.Columns.Add(HistoricalFileStorageHelperConsts.Columns.TriggerVariableFullNameNewFile, this.historicalFileStorageHandlerConfigurationDefault.NewFileTriggerVariableFullName, false);
            editorTable.Columns.Add(HistoricalFileStorageHelperConsts.Columns.FileChangeTimeout, this.historicalFileStorageHandlerConfigurationDefault.FileChangeTimeout, false);
            editorTable.Columns.Add(HistoricalFileStorageHelperConsts.Columns.MaxFiles, this.historicalFileStorageHandlerConfigurationDefault.MaximumFilesCount);
            editorTable.Columns.Add(HistoricalFileStorageHelperConsts.Columns.MaxSizeKb, this.historicalFileStorageHandlerConfigurationDefault.MaximumFileSizeKb);
            // The flush time is stored as minutes in a double, so the two-minute default becomes
            // 2.0.
            editorTable.Columns.Add(HistoricalFileStorageHelperConsts.Columns.FlushTime, this.historicalFileStorageHandlerConfigurationDefault.BufferFlushTime.TotalMinutes, false);
            editorTable.Columns.Add(HistoricalFileStorageHelperConsts.Columns.MaximumCachedEntriesCount, this.historicalFileStorageHandlerConfigurationDefault.MaximumBufferedEntriesCount);
            editorTable.Columns.Add(HistoricalFileStorageHelperConsts.Columns.MaximumEntriesPerFile, this.historicalFileStorageHandlerConfigurationDefault.MaximumEntriesPerFile);
        }

        #endregion


        #region internal methods

        /// <summary>
        /// Adds one enumeration value per storage change code, IDs 1 through 6, each labelled with
        /// the resource text found at the root path plus a dot and the number. With the
        /// constructor's path, code 3 gives the key
        /// ConfigurationNode.Parameter.FileChangeEvent.EnumValue.3.
        /// </summary>
        internal static void InsertEnumerableValues(ConfigurationEntry configurationEntry, ResourceHelper resourceHelper, string resourceRootPath = "ConfigurationNode.Parameter.FileChangeEvent.EnumValue.")
        {
            // The upper bound must match the codes handled by GetStorageChangeEvent, so adding a
            // code means changing both.
            for (int i = 1; i <= 6; i++)
            {
                configurationEntry.EnumerationValues.Add(new EnumerationValue(i, resourceHelper.GetText(string.Format("{0}.{1}", resourceRootPath, i))));
            }
        }

        /// <summary>
        /// Does nothing when either argument is null. Every column named in
        /// HistoricalFileStorageHelperConsts.Columns must exist in the row, because DataRow's
        /// string indexer throws ArgumentException for an unknown column.
        /// </summary>
        internal void SetConfigurationToDataRow(HistoricalFileStorageHandlerConfiguration historicalFileStorageHandlerConfiguration, DataRow dataRow)
        {
            if (historicalFileStorageHandlerConfiguration != null && dataRow != null)
            {
                dataRow[HistoricalFileStorageHelperConsts.Columns.FilePath] = historicalFileStorageHandlerConfiguration.Directory;
                dataRow[HistoricalFileStorageHelperConsts.Columns.FileName] = historicalFileStorageHandlerConfiguration.FileName;
                dataRow[HistoricalFileStorageHelperConsts.Columns.PageEvent] = HistoricalFileStorageHelper.GetStorageChangeEvent(historicalFileStorageHandlerConfiguration.StorageChangeEvent);
                dataRow[HistoricalFileStorageHelperConsts.Columns.TriggerVariableFullNameNewFile] = historicalFileStorageHandlerConfiguration.NewFileTriggerVariableFullName;
                dataRow[HistoricalFileStorageHelperConsts.Columns.FileChangeTimeout] = historicalFileStorageHandlerConfiguration.FileChangeTimeout;
                // Unset nullable counts are written as 0, so a row cannot tell an unset value from
                // an explicit 0, and reading the row back yields 0 rather than null.
                dataRow[HistoricalFileStorageHelperConsts.Columns.MaxFiles] = historicalFileStorageHandlerConfiguration.MaximumFilesCount.GetValueOrDefault();
                dataRow[HistoricalFileStorageHelperConsts.Columns.MaxSizeKb] = historicalFileStorageHandlerConfiguration.MaximumFileSizeKb.GetValueOrDefault();
                // Written as minutes, so a flush time of 90 seconds becomes 1.5.
                dataRow[HistoricalFileStorageHelperConsts.Columns.FlushTime] = historicalFileStorageHandlerConfiguration.BufferFlushTime.TotalMinutes;
                dataRow[HistoricalFileStorageHelperConsts.Columns.MaximumCachedEntriesCount] = historicalFileStorageHandlerConfiguration.MaximumBufferedEntriesCount.GetValueOrDefault();
                dataRow[HistoricalFileStorageHelperConsts.Columns.MaximumEntriesPerFile] = historicalFileStorageHandlerConfiguration.MaximumEntriesPerFile.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Does nothing when either argument is null. Otherwise it overwrites every mapped
        /// property, passing the default configuration's value for each column as GetValue's second
        /// argument.
        /// </summary>
        internal void SetDataRowToConfiguration(DataRowInfo dataRowInfo, HistoricalFileStorageHandlerConfiguration historicalFileStorageHandlerConfiguration)
        {
            if (dataRowInfo != null && historicalFileStorageHandlerConfiguration != null)
            {
                historicalFileStorageHandlerConfiguration.Directory = (string)dataRowInfo.GetValue(HistoricalFileStorageHelperConsts.Columns.FilePath, this.historicalFileStorageHandlerConfigurationDefault.Directory);
                historicalFileStorageHandlerConfiguration.FileName = (string)dataRowInfo.GetValue(HistoricalFileStorageHelperConsts.Columns.FileName, this.historicalFileStorageHandlerConfigurationDefault.FileName);
                // The row holds the integer code, so the default is first converted to a code and
                // the result is converted back to the enum; a code outside 1 to 6 becomes NewYear.
                historicalFileStorageHandlerConfiguration.StorageChangeEvent = GetStorageChangeEvent((int)dataRowInfo.GetValue(HistoricalFileStorageHelperConsts.Columns.PageEvent, HistoricalFileStorageHelper.GetStorageChangeEvent(this.historicalFileStorageHandlerConfigurationDefault.StorageChangeEvent)));
                historicalFileStorageHandlerConfiguration.NewFileTriggerVariableFullName = (string)dataRowInfo.GetValue(HistoricalFileStorageHelperConsts.Columns.TriggerVariableFullNameNewFile, this.historicalFileStorageHandlerConfigurationDefault.NewFileTriggerVariableFullName);
                // Unlike the flush time, the file change timeout is stored as a TimeSpan, so the
                // value must unbox as TimeSpan.
                historicalFileStorageHandlerConfiguration.FileChangeTimeout = (TimeSpan)dataRowInfo.GetValue(HistoricalFileStorageHelperConsts.Columns.FileChangeTimeout, this.historicalFileStorageHandlerConfigurationDefault.FileChangeTimeout);
                historicalFileStorageHandlerConfiguration.MaximumFilesCount = (int)dataRowInfo.GetValue(HistoricalFileStorageHelperConsts.Columns.MaxFiles, this.historicalFileStorageHandlerConfigurationDefault.MaximumFilesCount.GetValueOrDefault());
                historicalFileStorageHandlerConfiguration.MaximumFileSizeKb = (int)dataRowInfo.GetValue(HistoricalFileStorageHelperConsts.Columns.MaxSizeKb, this.historicalFileStorageHandlerConfigurationDefault.MaximumFileSizeKb.GetValueOrDefault());
                // Each cast unboxes, so the stored value must have exactly the cast type; here it
                // must be a double, and 1.5 gives a flush time of 90 seconds.
                historicalFileStorageHandlerConfiguration.BufferFlushTime = TimeSpan.FromMinutes((double)dataRowInfo.GetValue(HistoricalFileStorageHelperConsts.Columns.FlushTime, this.historicalFileStorageHandlerConfigurationDefault.BufferFlushTime.TotalMinutes));
                // This count is unsigned, so the column value must be a boxed uint; a boxed int
                // would throw InvalidCastException.
                historicalFileStorageHandlerConfiguration.MaximumBufferedEntriesCount = (uint)dataRowInfo.GetValue(HistoricalFileStorageHelperConsts.Columns.MaximumCachedEntriesCount, this.historicalFileStorageHandlerConfigurationDefault.MaximumBufferedEntriesCount.GetValueOrDefault());
                historicalFileStorageHandlerConfiguration.MaximumEntriesPerFile = (int)dataRowInfo.GetValue(HistoricalFileStorageHelperConsts.Columns.MaximumEntriesPerFile, this.historicalFileStorageHandlerConfigurationDefault.MaximumEntriesPerFile.GetValueOrDefault());
            }
        }

        #endregion

        #region static methods

        /// <summary>
        /// Static so that the field initializer can call it. Only the flush time (2 minutes) and
        /// the buffered entries count (100) are set; every other property keeps the value given by
        /// the parameterless constructor.
        /// </summary>
        internal static HistoricalFileStorageHandlerConfiguration GetHistoricalFileStorageHandlerConfigurationDefault()
        {
            HistoricalFileStorageHandlerConfiguration retVal = new HistoricalFileStorageHandlerConfiguration();

            retVal.BufferFlushTime = TimeSpan.FromMinutes(2);
            retVal.MaximumBufferedEntriesCount = 100;

            return retVal;
        }

        /// <summary>
        /// Converts a code from the row or the enumeration entry to the enum. The numbering is 1
        /// NewDay, 2 NewHour, 3 NewMonth, 4 NewWeek, 5 NewYear and 6 Timeout, which is not calendar
        /// order, so both overloads and the enumeration resources must be kept in step.
        /// </summary>
        internal static StorageChangeEvent GetStorageChangeEvent(int storageEvent)
        {
            switch (storageEvent)
            {
                case 1: return StorageChangeEvent.NewDay;
                case 2: return StorageChangeEvent.NewHour;
                case 3: return StorageChangeEvent.NewMonth;
                case 4: return StorageChangeEvent.NewWeek;
                case 5: return StorageChangeEvent.NewYear;
                case 6: return StorageChangeEvent.Timeout;
                // Any other code, such as 0 or 7, falls back to NewYear, so an invalid row value
                // becomes a yearly change without any error.
                default: return StorageChangeEvent.NewYear;
            }
        }

        /// <summary>
        /// Inverse of the overload above, so GetStorageChangeEvent(GetStorageChangeEvent(4))
        /// returns 4.
        /// </summary>
        internal static int GetStorageChangeEvent(StorageChangeEvent storageEvent)
        {
            switch (storageEvent)
            {
                case StorageChangeEvent.NewDay: return 1;
                case StorageChangeEvent.NewHour: return 2;
                case StorageChangeEvent.NewMonth: return 3;
                case StorageChangeEvent.NewWeek: return 4;
                case StorageChangeEvent.NewYear: return 5;
                case StorageChangeEvent.Timeout: return 6;
                // An unlisted enum value maps to 5, which is the code for NewYear.
                default: return 5;
            }
        }

        #endregion

    }
}
