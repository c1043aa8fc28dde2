/*
 * Holds the runtime host's setup: special-folder directory mappings, per-type comparers for
 * historical data, the server modules to start with their storage handlers, and delegate hooks for
 * project loading and drive queries. The fluent Using* methods return the same instance, so
 * registrations can be chained. SetToDefaults fills the component collection with the built-in
 * servers and then applies app config on top. GetAbsoluteDirectoryPath builds a token table from
 * EnvironmentDirectories plus project values and resolves a format string through DirectoryUtil.
 * The extension class adds comparers and reports free disk space, either through the delegate or
 * through System.IO.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using RaldeRen.Driver;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Database;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RuntimeHost;
using RaldeRen.RuntimeManagement;
using RaldeRen.Runtime.StorageHandler;
using RaldeRen.Runtime.AlarmServer;
using RaldeRen.Runtime.RecipeServer;
using RaldeRen.Runtime.LoggingServer;
using RaldeRen.Runtime.TrendServer;
using RaldeRen.Runtime.UserManagerServer;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.LanguageServer;

namespace RaldeRen.Runtime
{
    public class HostConfiguration : IHostConfiguration
    {
        /// <summary>
        /// Per-instance comparer table keyed by the data type. It starts empty and is filled
        /// through AddComparer or through the HistoricalDataComparer property; nothing here copies
        /// the static defaults into it.
        /// </summary>
        private readonly Dictionary<Type, IComparer> historicalDataComparer = new Dictionary<Type, IComparer>();

        readonly RuntimeComponentCollection runtimeComponents = new RuntimeComponentCollection();

        /// <summary>
        /// Shared by all instances. Both comparers compare y to x, so entries sort newest first.
        /// For example, with x at 10:00 and y at 11:00, the result is 11:00.CompareTo(10:00) &gt;
        /// 0, so x sorts after y.
        /// </summary>
        static public readonly IDictionary<Type, IComparer> DefaultHistoricalDataComparer = new Dictionary<Type, IComparer>()
        {
            { typeof(RemStoredAlarm), Comparer<RemStoredAlarm>.Create((x, y) => y.Timestamp.CompareTo(x.Timestamp)) },
            { typeof(RemHistoricalLoggingEntry), Comparer<RemHistoricalLoggingEntry>.Create((x, y) => y.Timestamp.CompareTo(x.Timestamp)) },
        };

        /// <summary>
        /// Returns the live dictionary rather than a copy, so edits made through this property
        /// change this configuration.
        /// </summary>
        public IDictionary<Type, IComparer> HistoricalDataComparer => this.historicalDataComparer;

        /// <summary>
        /// Environment directory, which specifies well-known environment variable path.
        /// </summary>
        public RemSpecialFolderValue[] EnvironmentDirectories { get; set; }

        /// <summary>
        /// Id of this RaldeRen instance (e.g. for PowerFail).
        /// </summary>
        public Guid InstanceId { get; set; }

        /// <summary>
        /// Flag indicating whether PowerFail is enabled.
        /// </summary>
        public bool PowerFailEnabled { get; set; }

        /// <summary>
        /// Flag indicating whether Demo mode is forced.
        /// </summary>
        public bool ForceDemo { get; set; }

        /// <summary>
        /// RaldeRen Instance specific configurations key/value pairs.
        /// </summary>
        public RemConfigEntry[] InstanceConfigs { get; set; }

        /// <summary>
        /// Returns a directory path from a SpecialFolder.
        /// </summary>
        public string GetDirectory(DirectoryUtil.SpecialFolder specialFolderName)
        {
            // A null array or no matching entry falls back to the assembly directory, and so does
            // a matching entry whose Value is null. Two entries for the same folder make
            // SingleOrDefault throw InvalidOperationException.
            return this.EnvironmentDirectories
                ?.Where(dir => dir.SpecialFolder == specialFolderName)
                .Select(dir => dir.Value).SingleOrDefault()
                   ?? ProjectManager.AssemblyDirectory;
        }

        /// <summary>
        /// Returns a collection of pathname/values key default pairs.
        /// </summary>
        public IDictionary GetPathValues()
        {
            // Keys are the SpecialFolder enum values, and a new table is built on every call.
            // Callers can therefore add to it without touching EnvironmentDirectories.
            var defaultPaths = new Hashtable();
            if (this.EnvironmentDirectories == null)
            {
                // A null array yields an empty table, never null.
                return defaultPaths;
            }

            foreach (var env in this.EnvironmentDirectories)
            {
                // Hashtable.Add throws ArgumentException if two entries share a special folder.
                defaultPaths.Add(env.SpecialFolder, env.Value);
            }

            return defaultPaths;
        }

        public IHostConfiguration UsingSqlClientFactory<T>()
            where T : ISqlClientFactory, new()
        {
            DataBaseClientFactory.SetSqlClientFactory<T>();
            return this;
        }

        public IHostConfiguration UsingDriver<T>()
            where T : IRaldeRenDriver, new()
        {
            // The driver is keyed by its simple class name without namespace. Two driver classes
            // with the same name in different namespaces therefore produce the same key.
            DriverFactory.AddDriverType<T>(typeof(T).Name);
            return this;
        }

        public IEnumerable<IRuntimeComponent> RuntimeComponents => this.runtimeComponents;

        public IHostConfiguration UsingServerModules(Action<RuntimeComponentCollection> configureServerModules)
        {
            // The callback edits the live collection in place. A null callback does nothing.
            configureServerModules?.Invoke(this.runtimeComponents);
            return this;
        }

        public HostConfiguration SetToDefaults()
        {
            UsingServerModules(modules =>
            {
                // add the default server modules, then apply the server modules from the app config, if present
                AddDefaultComponents(modules).UpdateFromAppConfig();
            });
            return this;
        }

        private static RuntimeComponentCollection AddDefaultComponents(RuntimeComponentCollection collection)
        {
            // The first three servers are registered without a storage handler type. The remaining
            // five are each paired with the storage handler type that is created for them.
            return collection
                .Add<StorageServer.StorageServer>(true)
                .Add<VariableServer.VariableServer>(true)
                .Add<LanguageServer.LanguageServer>(true)
                .Add<AlarmServer.AlarmServer, AlarmsFileStorageHandler>(false)
                .Add<LoggingServer.LoggingServer, LoggingFileStorageHandler>(false)
                .Add<RecipeServer.RecipeServer, RecipeXmlFileStorageHandler>(false)
                .Add<TrendServer.TrendServer, TrendDataFileStorageHandler>(false)
                .Add<UserManagerServer.UserManagerServer, UserManagerHistoricalFileManager>(false);
        }

        public string GetServerDataDirectory(ProjectSystem projectSystem)
        {
            // Resolves the server data directory itself, so no storage handler name is supplied.
            return GetAbsoluteDirectoryPath(projectSystem, projectSystem.ServerConfig.DataDirectory);
        }

        public string GetAbsoluteDirectoryPath(ProjectSystem projectSystem, string directoryFormat,
            string storageHandlerName = null)
        {
            var pathValues = GetPathValues();

            // These three keys are added with Hashtable.Add. If EnvironmentDirectories already
            // maps ProjectDir, ProjectName or ProjectVersion, this throws ArgumentException.
            pathValues.Add(DirectoryUtil.SpecialFolder.ProjectDir, projectSystem.Parent.Directory);
            pathValues.Add(DirectoryUtil.SpecialFolder.ProjectName, projectSystem.Parent.Name);
            pathValues.Add(DirectoryUtil.SpecialFolder.ProjectVersion, projectSystem.GlobalConfig.RaldeRenVersion);

            if (!string.IsNullOrEmpty(storageHandlerName))
            {
                pathValues.Add(DirectoryUtil.SpecialFolder.StorageHandlerName, storageHandlerName);
                // The handler name is stored twice, under the enum key and under a plain string
                // key.
                pathValues.Add("ArchiveName", storageHandlerName);
            }

            // Replace the Folder mnemonic for directories used for storage
            pathValues.Add(DirectoryUtil.SpecialFolder.ServerDatabaseDirectory,
                DirectoryUtil.GetAbsolutePath(pathValues, projectSystem.ServerConfig.DataDirectory));
            // ServerDatabaseDirectory is always resolved from ServerConfig.DataDirectory, whatever
            // directoryFormat is. It is resolved after the handler name is added, so that pattern
            // may use the name. Its result is copied to RuntimeDataDir, and both entries must
            // exist before the final resolve so directoryFormat can refer to either.
            pathValues.Add(DirectoryUtil.SpecialFolder.RuntimeDataDir, pathValues[DirectoryUtil.SpecialFolder.ServerDatabaseDirectory]);

            return DirectoryUtil.GetAbsolutePath(pathValues, directoryFormat);
        }

        public Func<string, string, string, System.Threading.Tasks.Task<object>> LoadProjectFileAsyncFunc { get; set; }
        /// <summary>
        /// When set, TryGetTotalFreeSpace uses this instead of System.IO. It returns the root name,
        /// the free bytes and the list of drive roots for a path.
        /// </summary>
        public Func<string, (string, long, string[])> GetDrivesInfoFunc { get; set; }
    }

    public static class HostConfigurationExtensions
    {
        /// <summary>
        /// Has an effect only on HostConfiguration; other IHostConfiguration implementations are
        /// returned unchanged. When the type already has a comparer, overwriteExisting false keeps
        /// the old one, so calling this twice with false keeps the first comparer.
        /// </summary>
        public static IHostConfiguration AddComparer<T>(this IHostConfiguration config, Comparison<T> comparison, bool overwriteExisting = true)
        {
            if (!(config is HostConfiguration hostConfig))
            {
                return config;
            }

            var type = typeof(T);
            if (hostConfig.HistoricalDataComparer.ContainsKey(type))
            {
                if (!overwriteExisting)
                {
                    return hostConfig;
                }

                // The old entry is removed first because Dictionary.Add throws on an existing key.
                hostConfig.HistoricalDataComparer.Remove(type);
            }

            hostConfig.HistoricalDataComparer.Add(type, Comparer<T>.Create(comparison));

            return hostConfig;
        }

        /// <summary>
        /// Returns true when information about the path's drive was found. drivesInfo is filled on
        /// both paths, even when the result is false.
        /// </summary>
        public static bool TryGetTotalFreeSpace(this IHostConfiguration config, string path, out (string rootName, long freeSpace, string[] allDrives) drivesInfo)
        {
            if (config.GetDrivesInfoFunc != null)
            {
                drivesInfo = config.GetDrivesInfoFunc(path);
                var (rootName, freeSpace, allDirectories) = drivesInfo;
                // A fully default tuple (null, 0, null) counts as failure. Any one non-default
                // part counts as success.
                return rootName != default(string) || freeSpace != 0L || allDirectories != null;
            }

            // GetDirectoryRoot throws for a null, empty or malformed path.
            var newRootName = System.IO.Directory.GetDirectoryRoot(path);
            var drives = System.IO.DriveInfo.GetDrives();
            // The match ignores case, so a root of "c:\" matches a drive reported as "C:\".
            var curDrive = drives.FirstOrDefault(drv => drv.RootDirectory.FullName.Equals(newRootName, StringComparison.InvariantCultureIgnoreCase));

            // When no drive matched, free space is -1, but the list of all drive roots is still
            // filled.
            drivesInfo = (newRootName, curDrive?.TotalFreeSpace ?? -1, drives.Select(drv => drv.RootDirectory.FullName).ToArray());
            return curDrive != null;
        }
    }
}
