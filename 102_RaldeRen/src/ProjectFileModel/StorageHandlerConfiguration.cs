/*
 * Configurations for where a storage handler writes its data. There is a static file layout, plus
 * historical handlers backed by a ring buffer, rolling archive files or a database server.
 * Historical configurations share a renamable Name, a file mode and buffering limits. Each
 * subclass constructor sets its own defaults on top of the base constructor's Name of
 * "StorageHandler".
 */
using System;
using System.IO;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    public class StaticFileStorageHandlerConfiguration : ItemDefinitionBase<IHierarchicalItem>, IStorageHandlerConfiguration
    {
        public string Directory { get; set; }
        public string DefaultFilename { get; set; }
        public string Extension { get; set; }

        public int? MaximumFileCount { get; set; }
        /// <summary>
        /// Without a parent, the type name serves as the name. Otherwise the owner's name is
        /// returned, so renaming the owner also changes this value.
        /// </summary>
        public override string GetName()
        {
            if (Parent == null)
                return this.GetType().Name;
            return Parent.GetName();
        }

    }

    public abstract class HistoricalStorageHandlerConfigurationBase : ItemDefinitionBase<IHierarchicalItem>, IStorageHandlerConfiguration
    {
        string name;

        public HistoricalStorageHandlerConfigurationBase()
        {
            // Assigns through the setter, so NameHasChanged runs with the old name, which is null
            // at this point.
            Name = "StorageHandler";
        }

        public string Name
        {
            get => name;
            set
            {
                var oldName = GetName();
                name = value;
                this.NameHasChanged(oldName);
            }
        }

        public StorageMode FileMode { get; set; }

        public uint? MaximumBufferedEntriesCount { get; set; }
        public TimeSpan BufferFlushTime { get; set; }
        public override string GetName()
        {
            return Name;
        }
    }

    public class RingBufferStorageHandlerConfiguration : HistoricalStorageHandlerConfigurationBase
    {
        public RingBufferStorageHandlerConfiguration()
        {
            // Ring buffer defaults are up to 500 buffered entries and a zero flush time.
            MaximumBufferedEntriesCount = 500;
            BufferFlushTime = TimeSpan.Zero;
        }
    }

    public class HistoricalFileStorageHandlerConfiguration : HistoricalStorageHandlerConfigurationBase
    {
        public HistoricalFileStorageHandlerConfiguration()
        {
            // Defaults keep at most 10 files under a directory built from the %RuntimeDataDir% and
            // %ArchiveName% placeholders, and start a new archive after one day.
            MaximumFilesCount = 10;
            Directory = Path.Combine("%RuntimeDataDir%", "%ArchiveName%");
            FileChangeTimeout = TimeSpan.FromDays(1);
            StorageChangeEvent = StorageChangeEvent.ByTimeSpan;
        }

        public string Directory { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// Bedingung, wann das aktuell verwendete Archiv geschlossen und
        /// ein neues Archiv erstellt wird.
        /// Standard: ByTimeSpan
        /// </summary>
        public StorageChangeEvent StorageChangeEvent { get; set; }

        /// <summary>
        /// Zeitspanne für das Archiv-Timeout
        /// </summary>
        public TimeSpan FileChangeTimeout { get; set; }

        /// <summary>
        /// Name der Variable, deren Wertänderung zum Schließen des aktuellen Archivs führt.
        /// </summary>
        public string NewFileTriggerVariableFullName { get; set; }

        /// <summary>
        /// Gibt die maximalen Anzahl Eintrage in einer Datei an
        /// </summary>
        public int? MaximumEntriesPerFile { get; set; }

        /// <summary>
        /// Gibt die maximalen Dateigröße in Kb an.
        /// </summary>
        public int? MaximumFileSizeKb { get; set; }

        /// <summary>
        /// Gibt die maximale Anzahl an Dateien an.
        /// </summary>
        public int? MaximumFilesCount { get; set; }
    }

    /// <summary>
    /// Database target given by server name and credentials, with no defaults beyond the base Name.
    /// </summary>
    public class SqlServerStorageHandlerConfiguration : HistoricalStorageHandlerConfigurationBase
    {
        public SqlServerStorageHandlerConfiguration()
        {
        }

        public string DataServer { get; set; }
        public string DataServerUsername { get; set; }
        public string DataServerPassword { get; set; }
    }
}
