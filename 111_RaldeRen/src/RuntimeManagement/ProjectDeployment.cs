/*
 * Answers remote requests about a device and its files. The constructor stores provider delegates
 * for search directories, project type configurations, OEM device entries and special folder
 * values, and prepares lazy queries that find runtime, server, web gateway and client assemblies
 * for each supported version. GetDeviceSettingsAsync and GetDeviceInformationAsync combine those
 * query results with machine facts and OEM entries. Each file operation first turns a RemPath into
 * an absolute path through GetAbsolutePathAsync, then runs guard helpers in a fixed order (source
 * exists, an existing target is deleted or kept, the target folder is created) before it writes,
 * moves, zips or unzips. Static trace helpers pick a trace group from the calling member's name
 * and write to the shared static TraceSource.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;
using RaldeRen.Extensions;
using RaldeRen.IniFile;
using RaldeRen.NetCommands;
using RaldeRen.ProjectDeployment;
using RaldeRen.Runtime.Shared;
using RaldeRen.RuntimeManagement.Diagnostics;
using RaldeRen.RuntimeManagement.RuntimeManagement.ProjectDeployment;
using RaldeRen.Xaml;

namespace RaldeRen.RuntimeManagement
{
    /// <summary>
    /// Instance state is only the four provider delegates and the lazy assembly queries. The trace
    /// helpers and file helpers are static and shared by all instances.
    /// </summary>
    public class ProjectDeployment : IProjectDeployment
    {
        /// <summary>
        /// May be null. GetProjectSearchPathsAsync then yields an empty array.
        /// </summary>
        private readonly Func<Task<ProjectsSearchDirectory[]>> getProjectSearchPathsFunc;
        /// <summary>
        /// May be null. ProjectTypeConfigurations then returns null rather than an empty array.
        /// </summary>
        private readonly Func<IEnumerable<ProjectTypeConfiguration>> getProjectTypeConfigurationsFunc;
        /// <summary>
        /// May be null. GetOemDeviceInfosAsync then returns no OEM entries.
        /// </summary>
        private readonly Func<Task<IEnumerable<RemDeviceInformationEntry>>> getOemDeviceInfoEntriesFunc;
        /// <summary>
        /// GetSpecialFolderValues invokes this without a null check, so the lazy assembly queries
        /// need a non-null provider. It is called again for every supported version each time a
        /// query is enumerated.
        /// </summary>
        private readonly Func<IEnumerable<RemSpecialFolderValue>> getSpecialFolderValuesFunc;

        /// <summary>
        /// Item1 is the file version of the runtime assembly found and Item2 is the supported
        /// version it was found for. Like the other Lazy fields, this caches only the deferred LINQ
        /// query, so each enumeration of Value repeats the directory search.
        /// </summary>
        private readonly Lazy<IEnumerable<Tuple<string, string>>> runtimeAssemblies;
        /// <summary>
        /// Holds one tuple per supported version that has a server assembly. Each tuple gives the
        /// assembly's directory, its file version, the driver file descriptions read from that
        /// directory, and the minimum server database version read from the assembly.
        /// </summary>
        private readonly Lazy<IEnumerable<(string supportedVersion, string assemblyPath, string assemblyVersion, string[] driverInformations, string minimumServerDbVersion)>> cpsVersionInfos;
        /// <summary>
        /// Same shape as cpsVersionInfos, but built from the Mdb server application. Its minimum
        /// database version comes from TorrerelRegistryKeys instead of from an assembly.
        /// </summary>
        private readonly Lazy<IEnumerable<(string supportedVersion, string assemblyPath, string assemblyVersion, string[] driverInformations, string minimumServerDbVersion)>> stdVersionInfos;
        /// <summary>
        /// Pairs each supported version with the file version of the web gateway handler assembly
        /// found for it.
        /// </summary>
        private readonly Lazy<IEnumerable<(string supportedVersion, string fileInfo)>> webGatewayHandlerAssemblies;
        /// <summary>
        /// Holds one tuple per matching client executable, so a supported version can contribute
        /// several entries or none.
        /// </summary>
        private readonly Lazy<IEnumerable<(string supportedVersion, string fileName, string fileInfo)>> clientAssemblies;
        internal async Task<ProjectsSearchDirectory[]> GetProjectSearchPathsAsync()
        {
            // A missing provider, or one that returns a null task, falls back to a completed task
            // holding an empty array, so callers never await null.
            return await (getProjectSearchPathsFunc?.Invoke() ?? Task.FromResult(Array.Empty<ProjectsSearchDirectory>()))
                .ConfigureAwait(false);
        }

        internal ProjectTypeConfiguration[] ProjectTypeConfigurations
        {
            get
            {
                // Copies the delegate to a local before the null check and the call.
                var getAssetsFunc = getProjectTypeConfigurationsFunc;
                if (getAssetsFunc is null)
                {
                    return null;
                }
                var assets = getAssetsFunc();
                // Builds a fresh array on each get, so every read invokes the provider again; a
                // provider that returns null gives null.
                return assets is null ? null : assets.ToArray();
            }
        }

        internal async Task<RemDeviceInformationEntry[]> GetOemDeviceInfosAsync()
        {
            if (getOemDeviceInfoEntriesFunc is not null)
            {
                // Copies the provider's sequence to an array. Without a provider, an empty array
                // is returned.
                return (await getOemDeviceInfoEntriesFunc()).ToArray();
            }
            return Array.Empty<RemDeviceInformationEntry>();
        }

        /// <summary>
        /// Creates a <see cref="ProjectDeployment"/> instance using data from the <paramref name="serverProjectManager"/> instance.
        /// </summary>
        public ProjectDeployment(ServerProjectManager serverProjectManager)
            : this(
                  serverProjectManager.GetProjectsSearchDirectories,
                  serverProjectManager.GetProjectTypeConfigurations,
                  async () => await serverProjectManager.GetOemDeviceInformationEntriesAsync(),
                  serverProjectManager.GetEnvironmentDirectories)
        {
        }

        /// <summary>
        /// Main constructor.
        /// </summary>
        public ProjectDeployment(
            Func<Task<ProjectsSearchDirectory[]>> getProjectSearchPathsFunc,
            Func<IEnumerable<ProjectTypeConfiguration>> getProjectTypeConfigurationsFunc,
            Func<Task<IEnumerable<RemDeviceInformationEntry>>> getOemDeviceInfoEntriesFunc,
            Func<IEnumerable<RemSpecialFolderValue>> getSpecialFolderValuesFunc)
        {
            // The first three providers may be null because their users check for it. The fourth
            // is used without a check by GetSpecialFolderValues.
            this.getProjectSearchPathsFunc = getProjectSearchPathsFunc;
            this.getProjectTypeConfigurationsFunc = getProjectTypeConfigurationsFunc;
            this.getOemDeviceInfoEntriesFunc = getOemDeviceInfoEntriesFunc;
            this.getSpecialFolderValuesFunc = getSpecialFolderValuesFunc;

            // Every lazy query follows the same steps. For each supported version it builds the
            // provider's special folder values plus a RuntimeVersion entry, asks DirectoryUtil for
            // the first matching assembly among the given applications and names, drops versions
            // with no match, and projects the result. Nothing runs until Value is first
            // enumerated.
            this.runtimeAssemblies = new Lazy<IEnumerable<Tuple<string, string>>>(() =>
                DirectoryUtil.SupportedVersions
                    .Select(supportedVersion => new
                    {
                        supportedVersion = supportedVersion,
                        specialFolderValues = GetSpecialFolderValues(supportedVersion).ToArray(),
                    })
                    .Select(e => new
                    {
                        e.supportedVersion,
                        e.specialFolderValues,
                        runtimeAssembly = DirectoryUtil.FirstOrDefaultRuntimeAssembly(e.specialFolderValues, new[] { RaldeRenApplications.ProjectServer73, RaldeRenApplications.Client }, new[] { @"SybeRen.Server" }),
                    })
                    .Where(e => e.runtimeAssembly is not null)
                    .Select(e => new Tuple<string, string>(GetAssemblyFileVersionInfo(e.runtimeAssembly), e.supportedVersion)));

            // The file version, driver list and database version are computed per assembly during
            // enumeration. The directory path goes to both helpers, and each returns empty or
            // "<unknown>" when the path is null or empty.
            this.cpsVersionInfos = new Lazy<IEnumerable<(string supportedVersion, string assemblyPath, string assemblyVersion, string[] driverInformations, string minimumServerDbVersion)>>(() =>
                DirectoryUtil.SupportedVersions
                    .Select(supportedVersion => new
                    {
                        supportedVersion = supportedVersion,
                        specialFolderValues = GetSpecialFolderValues(supportedVersion).ToArray(),
                    })
                    .Select(e => new
                    {
                        e.supportedVersion,
                        e.specialFolderValues,
                        cpsAssembly = DirectoryUtil.FirstOrDefaultRuntimeAssembly(e.specialFolderValues, new[] { RaldeRenApplications.ProjectServer, RaldeRenApplications.Client }, new[] { @"SybeRen.Server" })
                    })
                    .Where(e => e.cpsAssembly is not null)
                    .Select(e => (e.supportedVersion, e.cpsAssembly?.DirectoryName, GetAssemblyFileVersionInfo(e.cpsAssembly), GetDriverInformationsFromRuntimePath(e.cpsAssembly?.DirectoryName).ToArray(), GetMinimumServerDbVersion(e.supportedVersion, e.cpsAssembly?.DirectoryName, true)))
            );

            // Passes false to GetMinimumServerDbVersion, so the value comes from the
            // TorrerelRegistryKeys lookup. That lookup runs only on Windows; elsewhere the value
            // is "<unknown>".
            this.stdVersionInfos = new Lazy<IEnumerable<(string supportedVersion, string assemblyPath, string assemblyVersion, string[] driverInformations, string minimumServerDbVersion)>>(() =>
                DirectoryUtil.SupportedVersions
                    .Select(supportedVersion => new
                    {
                        supportedVersion = supportedVersion,
                        specialFolderValues = GetSpecialFolderValues(supportedVersion).ToArray(),
                    })
                    .Select(e => new
                    {
                        e.supportedVersion,
                        e.specialFolderValues,
                        stdAssemblies = DirectoryUtil.FirstOrDefaultRuntimeAssembly(e.specialFolderValues,
                            new[] { RaldeRenApplications.ProjectServerMdb }, new[] { @"SybeRen.Server.Mdb" })
                    })
                    .Where(e => e.stdAssemblies is not null)
                    .Select(e => (e.supportedVersion, e.stdAssemblies?.DirectoryName, GetAssemblyFileVersionInfo(e.stdAssemblies), GetDriverInformationsFromRuntimePath(e.stdAssemblies?.DirectoryName).ToArray(), GetMinimumServerDbVersion(e.supportedVersion, e.stdAssemblies?.DirectoryName, false)))
            );

            // Only the file version is kept; the path of the assembly found is not exposed.
            this.webGatewayHandlerAssemblies = new Lazy<IEnumerable<(string supportedVersion, string fileInfo)>>(() =>
                DirectoryUtil.SupportedVersions
                .Select(supportedVersion => new
                {
                    supportedVersion = supportedVersion,
                    specialFolderValues = GetSpecialFolderValues(supportedVersion).ToArray(),
                })
                .Select(e => new
                {
                    e.supportedVersion,
                    e.specialFolderValues,
                    runtimeAssembly = DirectoryUtil.FirstOrDefaultRuntimeAssembly(e.specialFolderValues,
                        new[] { RaldeRenApplications.WebGatewayHandler, RaldeRenApplications.Client }, new[] { @"SybeRen.WebGateway" })
                })
                .Where(e => e.runtimeAssembly is not null)
                .Select(e => (e.supportedVersion, GetAssemblyFileVersionInfo(e.runtimeAssembly))));

            // When no client assembly is found, or its directory is null, the null-coalescing
            // fallback yields an empty sequence, so SelectMany adds nothing for that version.
            // Otherwise the assembly's directory is searched for files matching the pattern. For
            // example, two matching executables for one version give two tuples with the same
            // supportedVersion.
            this.clientAssemblies = new Lazy<IEnumerable<(string supportedVersion, string fileName, string fileInfo)>>(() =>
                DirectoryUtil.SupportedVersions
                .Select(supportedVersion => new
                {
                    supportedVersion = supportedVersion,
                    specialFolderValues = GetSpecialFolderValues(supportedVersion).ToArray(),
                })
                .Select(e => new
                {
                    e.supportedVersion,
                    e.specialFolderValues,
                    clAssemblies = DirectoryUtil.FirstOrDefaultRuntimeAssembly(e.specialFolderValues,
                        new[] { RaldeRenApplications.Client }, new[] { @"SybeRen.Client" })?.Directory?.EnumerateFiles(@"SybeRen.Client.*.Core.exe") ?? Enumerable.Empty<FileInfo>(),
                })
                .SelectMany(e => e.clAssemblies.Select(clAssembly => new { e, clAssembly }))
                .Where(e => e.clAssembly is not null)
                .Select(e => (e.e.supportedVersion, e.clAssembly.Name, GetAssemblyFileVersionInfo(e.clAssembly)))
            );
        }

        /// <summary>
        /// Returns "&lt;unknown&gt;" for a null file or when reading the version resource throws.
        /// The FileVersion string itself may be null for a file that has no version information.
        /// </summary>
        private static string GetAssemblyFileVersionInfo(FileInfo file)
        {
            if (file is null)
            {
                return @"<unknown>";
            }

            try
            {
                var versionInfo = FileVersionInfo.GetVersionInfo(file.FullName);
                return versionInfo.FileVersion;
            }
            catch
            {
                return @"<unknown>";
            }
        }

        /// <summary>
        /// Returns the version text or "&lt;unknown&gt;". For a server assembly it reads a static
        /// Version property by reflection. Otherwise, on Windows only, it asks TorrerelRegistryKeys
        /// for the value for rtVersion. An empty or null runtimePath skips both branches.
        /// </summary>
        private static string GetMinimumServerDbVersion(string rtVersion, string runtimePath, bool isCpsServer)
        {
            if (string.IsNullOrEmpty(runtimePath))
            {
                return @"<unknown>";
            }

            if (isCpsServer)
            {
                var assemblyPath = Path.Combine(runtimePath, @"SybeRen.ProjectFileModel.dll");
                if (File.Exists(assemblyPath))
                {
                    try
                    {
                        // Loading from a byte array reads the whole file first, so the file on
                        // disk is not held open by the loaded assembly. Types are then looked up
                        // by full name.
                        var assembly = Assembly.Load(File.ReadAllBytes(assemblyPath));
                        // GetValue with a null target reads a static property. The result stays
                        // null when the type or the property is missing.
                        var dbVersion = assembly.GetType(@"RaldeRen.ProjectFileModel.DbVersion")?.GetProperty(@"Version")
                            ?.GetValue(null, BindingFlags.Static, null, null, null);
                        // Anything that is not a Version, including null, triggers the lookup on
                        // the second type. If that also fails, the text becomes "<unknown>".
                        if (dbVersion is not Version)
                        {
                            dbVersion = assembly.GetType(@"RaldeRen.ProjectFileModel.ProjectFile")?.GetProperty(@"Version")
                                ?.GetValue(null, BindingFlags.Static, null, null, null);
                        }

                        return (dbVersion as Version)?.ToString() ?? @"<unknown>";
                    }
                    catch (Exception exc)
                    {
                        // The exception is only traced; control falls through to the final
                        // "<unknown>" return.
                        TraceSource.TraceError(ProjectDeploymentTraceGroups.DeviceSettings, $@"Failed to get minimum server db version from {assemblyPath}: {exc}");
                    }
                }
            }
            else if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // Only a non-empty value is returned; an empty or null value falls through to
                // "<unknown>".
                var dbVersion = new TorrerelRegistryKeys(rtVersion).GetDbVersion();
                if (!string.IsNullOrEmpty(dbVersion))
                {
                    return dbVersion;
                }
            }

            return @"<unknown>";
        }

        /// <summary>
        /// Yields nothing on Windows, where GetDeviceInformations uses
        /// GetDriverInformationsFromRegistry instead. Elsewhere it lists driver files found in the
        /// runtime path's search directories, each as "name (file version)".
        /// </summary>
        private static IEnumerable<string> GetDriverInformationsFromRuntimePath(string runtimePath)
        {
            if (string.IsNullOrEmpty(runtimePath))
            {
                yield break;
            }
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                var searchPaths = GetDriverAssemblySearchPaths(runtimePath);
                foreach (var searchPath in searchPaths)
                {
                    var directoryInfo = new DirectoryInfo(searchPath);
                    if (directoryInfo.Exists)
                    {
                        // A file present in more than one search directory is reported once per
                        // directory, because nothing removes duplicates.
                        foreach (var fileInfo in directoryInfo.EnumerateFiles(@"RaldeRen.*.Drv.dll"))
                        {
                            yield return fileInfo.Name + @" (" + GetAssemblyFileVersionInfo(fileInfo) + @")";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Yields the driver version strings from TorrerelRegistryKeys on Windows and nothing on
        /// other platforms.
        /// </summary>
        private static IEnumerable<string> GetDriverInformationsFromRegistry()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                yield break;
            }

            foreach (string driverVersion in TorrerelRegistryKeys.GetInstalledDriverVersions())
            {
                yield return driverVersion;
            }
        }

        /// <summary>
        /// For example, runtimePath /opt/rt yields /opt/rt, /opt/rt/Drivers and /opt/rt/../Drivers;
        /// the last is a Drivers folder beside the runtime folder. The caller checks whether each
        /// path exists.
        /// </summary>
        private static IEnumerable<string> GetDriverAssemblySearchPaths(string runtimePath)
        {
            yield return runtimePath;
            yield return Path.Combine(runtimePath, @"Drivers");
            yield return Path.Combine(runtimePath, @"..", @"Drivers");
        }

        /// <summary>
        /// Gets information about the runtime device settings.
        /// </summary>
        /// <returns>A <see cref="RemDeviceSettings"/> instance containing information about the runtime.</returns>
        public async Task<RemDeviceSettings> GetDeviceSettingsAsync()
        {
            // Built-in entries come first and OEM entries after them, so a reader that takes the
            // first entry for a key sees the built-in one.
            var deviceInformations = new List<RemDeviceInformationEntry>(GetDeviceInformations());
            deviceInformations.AddRange(await GetOemDeviceInfosAsync());

            // The check skips formatting every value when verbose tracing is off.
            if (DebugTrace.CheckToTrace(DebugTraceLevel.Verbose, TraceSource.ModuleName, ProjectDeploymentTraceGroups.DeviceSettings))
            {
                foreach (var entry in deviceInformations)
                {
                    // Array values are joined with ", ", so an array holding "a" and "b" becomes
                    // "a, b". Other values use ToString, and a null value leaves the text null.
                    var value = (entry.Value as Array)?.Cast<object>().ArrayToString(@", ", obj => obj?.ToString()) ?? entry.Value?.ToString();
                    TraceSource.TraceVerbose(ProjectDeploymentTraceGroups.DeviceSettings, @" Oem device info '" + entry.KeyName + @"' = " + value);
                }
            }

            // Search paths are fetched once and passed to GetDeviceProjectConfigurations, which
            // matches each configuration against them by name.
            var projectSearchPaths = await GetProjectSearchPathsAsync().ConfigureAwait(false);
            return new RemDeviceSettings
            {
                DeviceInformations = deviceInformations.ToArray(),
                DeviceProjectConfigurations = GetDeviceProjectConfigurations(projectSearchPaths).ToArray(),
            };
        }

        /// <summary>
        /// The value of one entry of the device settings (OEM entries included); null when the
        /// device has no such entry.
        /// </summary>
        public async Task<object> GetDeviceInformationAsync(RemDeviceInformationKey key, string? additionalInfos = null)
        {
            // Calls GetDeviceInformations again on each request, so the lazy assembly queries are
            // enumerated again. With a duplicate key the built-in entry wins, because it comes
            // before the OEM entries in the concatenation. A key found in neither gives null.
            var entries = GetDeviceInformations().Concat(await GetOemDeviceInfosAsync().ConfigureAwait(false));
            return entries.FirstOrDefault(entry => entry.Key == key)?.Value;
        }

        /// <summary>
        /// Each call invokes the provider again and appends one RuntimeVersion entry last. The
        /// assembly lookup for a supported version therefore sees that version together with the
        /// provider's folders.
        /// </summary>
        private IEnumerable<RemSpecialFolderValue> GetSpecialFolderValues(string runtimeVersion)
        {
            foreach (var sfv in getSpecialFolderValuesFunc.Invoke())
            {
                yield return sfv;
            }

            yield return new RemSpecialFolderValue
            {
                SpecialFolder = DirectoryUtil.SpecialFolder.RuntimeVersion,
                Value = runtimeVersion,
            };
        }

        private IEnumerable<RemDeviceInformationEntry> GetDeviceInformations()
        {
            // Entries are yielded lazily. The platform-specific entries below are computed only
            // when the caller enumerates that far.
            yield return new RemDeviceInformationEntry(RemDeviceInformationKey.DotNetVersion, RuntimeInformation.FrameworkDescription);
            yield return new RemDeviceInformationEntry(RemDeviceInformationKey.OSVersion, Environment.OSVersion.VersionString);
            yield return new RemDeviceInformationEntry(RemDeviceInformationKey.MachineName, Environment.MachineName);
            yield return new RemDeviceInformationEntry(RemDeviceInformationKey.ProjectDeploymentAssemblyVersion, VersionInfo.GetAssemblyFileVersion(Assembly.GetEntryAssembly()));
            yield return new RemDeviceInformationEntry(RemDeviceInformationKey.MacAddress, MacInfo.GetFirstMacAddress());

            // On Windows, driver versions come from TorrerelRegistryKeys and client executables
            // are listed as "fileName (supportedVersion): fileVersion".
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                var driverInformations = GetDriverInformationsFromRegistry();
                yield return new RemDeviceInformationEntry(RemDeviceInformationKey.DriverAssemblies, driverInformations.ToArray());

                var cl = clientAssemblies.Value.ToArray();
                yield return new RemDeviceInformationEntry(RemDeviceInformationKey.ClientAssemblies, cl.Select(x => $@"{x.fileName} ({x.supportedVersion}): {x.fileInfo}").ToArray());
            }

            // The web gateway and runtime entries are produced on every platform.
            var webGatewayHandlers = webGatewayHandlerAssemblies.Value;
            yield return new RemDeviceInformationEntry(RemDeviceInformationKey.WebGatewayAssemblies, webGatewayHandlers.Select(x => x.fileInfo).ToArray());

            // The runtime infos and runtime versions come from two separate enumerations of the
            // same deferred query, so the directory search runs twice. Index i in both arrays
            // describes the same assembly only as long as the search yields the same order both
            // times.
            yield return new RemDeviceInformationEntry(RemDeviceInformationKey.RuntimeAssemblyInfos, runtimeAssemblies.Value.Select(itm => itm.Item1).ToArray());
            yield return new RemDeviceInformationEntry(RemDeviceInformationKey.RuntimeAssemblyVersions, runtimeAssemblies.Value.Select(itm => itm.Item2).ToArray());


            // Built once, so the three Cps arrays below come from a single enumeration and stay
            // index-aligned: element i of each describes the same supported version.
            var cpsAssemblies = cpsVersionInfos.Value.ToArray();
            yield return new RemDeviceInformationEntry(RemDeviceInformationKey.CpsAssemblies, cpsAssemblies.Select(itm => itm.assemblyVersion).ToArray());
            yield return new RemDeviceInformationEntry(RemDeviceInformationKey.CpsAssemblyVersions, cpsAssemblies.Select(x => x.supportedVersion).ToArray());
            yield return new RemDeviceInformationEntry(RemDeviceInformationKey.CpsMinimumServerDbVersion, cpsAssemblies.Select(x => x.minimumServerDbVersion).ToArray());

            // Off Windows, the driver lists of all server assemblies found are flattened into one
            // array.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                var driverInformations = cpsAssemblies.Select(x => x.driverInformations).ToArray();
                yield return new RemDeviceInformationEntry(RemDeviceInformationKey.DriverAssemblyInfos, driverInformations.SelectMany(x => x).ToArray());
            }

            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // The Mdb server entries are reported only on Windows, matching the platform check
                // in their database version lookup.
                var stdAssemblies = stdVersionInfos.Value.ToArray();
                yield return new RemDeviceInformationEntry(RemDeviceInformationKey.StdAssemblyVersions, stdAssemblies.Select(x => x.supportedVersion).ToArray());
                yield return new RemDeviceInformationEntry(RemDeviceInformationKey.StdAssemblies, stdAssemblies.Select(itm => itm.assemblyVersion).ToArray());
                yield return new RemDeviceInformationEntry(RemDeviceInformationKey.StdMinimumServerDbVersion, stdAssemblies.Select(x => x.minimumServerDbVersion).ToArray());
            }
        }

        private IEnumerable<RemProjectTypeConfiguration> GetDeviceProjectConfigurations(ProjectsSearchDirectory[] projectSearchPaths)
        {
            // Drives are read once and reused for all configurations.
            var allDrives = System.IO.DriveInfo.GetDrives();
            foreach (var projectTypeConfiguration in ProjectTypeConfigurations)
            {
                // Each configuration is matched to a search directory by its TargetPathName. With
                // no match it is traced as an error and left out of the result.
                var projectsSearchDirectory =
                    projectSearchPaths.FirstOrDefault(psp => psp.Name == projectTypeConfiguration.TargetPathName);
                if (projectsSearchDirectory is null)
                {
                    ServerProjectManager.TraceSource.TraceError(RuntimeManagementTraceGroups.ProjectConfiguration,
                        $"Invalid target path name. Skipping project type configuration: {projectTypeConfiguration.ToOutput()} ");
                    continue;
                }
                // Picks the first drive whose root directory is a string prefix of every absolute
                // directory of the search directory. For example, directories D:\Projects\A and
                // D:\Projects\B match the drive D:\. All returns true for an empty list, so a
                // search directory without absolute directories takes the first drive; a listed
                // root / is a prefix of every absolute path.
                var drive = allDrives.FirstOrDefault(drv =>
                {
                    ServerProjectManager.TraceSource.TraceVerbose(RuntimeManagementTraceGroups.ProjectConfiguration,
                        $@"Checking Drive Info {drv.RootDirectory.FullName} for {projectTypeConfiguration.ProjectType} ({projectTypeConfiguration.UserInterfaceType}) - {projectTypeConfiguration.ProjectFileType}");
                    return projectsSearchDirectory.AbsoluteDirectories.All(ad =>
                    {
                        ServerProjectManager.TraceSource.TraceVerbose(RuntimeManagementTraceGroups.ProjectConfiguration,
                            $@"Checking absolute directories {ad}");
                        return ad.StartsWith(drv.RootDirectory.FullName);
                    });
                });
                // A missing drive is only informational; the configuration is still returned with
                // an empty DriveInfo.
                if (drive is null)
                {
                    ServerProjectManager.TraceSource.TraceInformation(RuntimeManagementTraceGroups.ProjectConfiguration,
                        $"Cannot collect drive info of project type configuration: {projectTypeConfiguration.ToOutput()}");
                }

                // DriveType is converted to RemDriveType by numeric value.
                yield return new RemProjectTypeConfiguration
                {
                    Comment = projectTypeConfiguration.Comment,
                    ProjectType = projectTypeConfiguration.ProjectType,
                    UserInterfaceType = projectTypeConfiguration.UserInterfaceType,
                    ProjectFileType = projectTypeConfiguration.ProjectFileType.ToString(),
                    TargetPath = projectsSearchDirectory.ToRemProjectSearchPath(),
                    DriveInfo = drive is null
                        ? new()
                        : new()
                        {
                            AvailableFreeSpace = drive.AvailableFreeSpace,
                            DriveFormat = drive.DriveFormat,
                            DriveType = (RemDriveType)drive.DriveType,
                            IsReady = drive.IsReady,
                            Name = drive.Name,
                            TotalFreeSpace = drive.TotalFreeSpace,
                            TotalSize = drive.TotalSize,
                        },
                };
            }
        }

        /// <summary>
        /// Resolves a RemPath to a full local path, or null. A RemSearchSubPath is first rebased
        /// onto the path of the named project search directory; an unknown name is traced and gives
        /// null. Any exception is caught and also gives null, for example when ToDictionary throws
        /// on two special folder values with the same key. Callers treat null as a path that cannot
        /// be resolved.
        /// </summary>
        public async Task<string> GetAbsolutePathAsync(RemPath path)
        {
            try
            {
                var searchSubPath = path as RemSearchSubPath;
                var remPath = path?.Path;
                if (searchSubPath is not null)
                {
                    var projectSearchPaths = await GetProjectSearchPathsAsync().ConfigureAwait(false);
                    var projectSearchPath = projectSearchPaths.FirstOrDefault(sp => sp.Name == searchSubPath.ProjectsSearchDirectoryName);
                    if (projectSearchPath is null)
                    {
                        TraceSource.LogUnknownProjectsSearchDirectory(searchSubPath.ProjectsSearchDirectoryName);
                        return null;
                    }
                    // A null sub path combines to the search directory itself.
                    remPath = Path.Combine(projectSearchPath.Path, searchSubPath.Path ?? string.Empty);
                }

                // This also covers a null path argument, because remPath is then null.
                if (string.IsNullOrEmpty(remPath))
                {
                    return null;
                }

                // Special folder values are keyed by folder for DirectoryUtil.GetAbsolutePath.
                // When none are given, the dictionary is null.
                var dict = path?.SpecialFolderValues?.ToDictionary(sfv => sfv.SpecialFolder, sfv => sfv.Value);
                return DirectoryUtil.GetAbsolutePath(dict, remPath);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

#region RemFileDeploymentService
        /// <summary>
        /// Returns false for null arguments, a target that is an existing directory, an existing
        /// file with overwrite false, or any failure. The steps run in order: the old file is
        /// removed, the parent folder is created, then the stream is written. A target that cannot
        /// be resolved fails at folder creation, because Path.GetDirectoryName(null) is null and
        /// Directory.CreateDirectory(null) throws, which TryCreateDirectoryAsync turns into false.
        /// </summary>
        public async Task<bool> WriteFileAsync(RemFileInformation fileInformation, IReadOnlyStream<byte> writeStream, bool overwrite)
        {
            // The tracker times the whole call and is disposed when the method returns.
            using var duration = TraceSource.GetDurationTracker(ProjectDeploymentTraceGroups.Duration, nameof(WriteFileAsync));

            if (fileInformation is null || writeStream is null)
            {
                return false;
            }

            var fullTargetPath = await GetAbsolutePathAsync(fileInformation.Path).ConfigureAwait(false);
            // A target that already exists as a directory cannot be replaced by a file, so it is
            // refused before anything is deleted.
            if (Directory.Exists(fullTargetPath))
            {
                TraceSource.LogWriteFailedTargetIsDirectory(fullTargetPath);
                return false;
            }

            if (!await TryDeleteExistingFileToOverwriteAsync(fullTargetPath, overwrite, nameof(WriteFileAsync)).ConfigureAwait(false))
            {
                return false;
            }

            if (!await TryCreateDirectoryAsync(Path.GetDirectoryName(fullTargetPath), nameof(WriteFileAsync)).ConfigureAwait(false))
            {
                return false;
            }

            try
            {
                // FileMode.Create truncates any file that appeared after the delete step, so no
                // stale bytes remain past the copied data.
                using var fileStream = File.Open(fullTargetPath, FileMode.Create, FileAccess.Write);
                await writeStream.CopyToAsync(fileStream).ConfigureAwait(false);
                return true;
            }
            catch (Exception ex)
            {
                TraceSource.LogWriteCopyStreamException(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns null when the path cannot be resolved or is not an existing file. The opened
        /// FileStream is handed to the wrapper and not disposed here. FileShare.Read lets other
        /// readers open the file in the meantime.
        /// </summary>
        public async Task<IReadOnlyStream<byte>> ReadFileAsync(RemPath filePath)
        {
            var fullTargetPath = await GetAbsolutePathAsync(filePath).ConfigureAwait(false);
            if (!SourceFileExists(fullTargetPath))
            {
                return null;
            }

            return new ReadOnlyStreamWrapper(File.Open(fullTargetPath, FileMode.Open, FileAccess.Read, FileShare.Read));
        }

        public async Task<RemFileInformation> GetFileInformationAsync(RemPath filePath)
        {
            // A path that cannot be resolved arrives as null and gives a null result through the
            // blank-path check in the internal method.
            var fullTargetPath = await GetAbsolutePathAsync(filePath).ConfigureAwait(false);
            return await GetFileInformationInternalAsync(fullTargetPath).ConfigureAwait(false);
        }

        /// <summary>
        /// Completes synchronously via Task.FromResult, and a blank path yields null. For a missing
        /// file, Exists is false and Length is reported as 0, because FileInfo.Length throws for a
        /// file that does not exist.
        /// </summary>
        Task<RemFileInformation> GetFileInformationInternalAsync(string fullPath)
        {
            if (string.IsNullOrWhiteSpace(fullPath))
            {
                return Task.FromResult<RemFileInformation>(default);
            }

            var fileInfo = new FileInfo(fullPath);
            return Task.FromResult(new RemFileInformation
            {
                Name = fileInfo.Name,
                Exists = fileInfo.Exists,
                Path = new RemPath { Path = fileInfo.FullName },
                Extension = fileInfo.Extension,
                CreationTime = fileInfo.CreationTime,
                Attributes = fileInfo.Attributes,
                Length = fileInfo.Exists ? fileInfo.Length : 0L,
                HashId = "UNDONE",
            });
        }

        public async Task<RemDirectoryInformation> GetDirectoryInfoAsync(RemPath directoryPath, RemDirectoryFilter filter)
        {
            var fullTargetPath = await GetAbsolutePathAsync(directoryPath).ConfigureAwait(false);
            return await GetDirectoryInfoInternalAsync(fullTargetPath, filter).ConfigureAwait(false);
        }

        /// <summary>
        /// Lists only one level: subdirectories are described with RemDirectoryFilter.None, so
        /// their own Files and Directories stay empty arrays. A missing directory still returns an
        /// object with Exists false and empty arrays, while a blank path returns null.
        /// </summary>
        async Task<RemDirectoryInformation> GetDirectoryInfoInternalAsync(string fullPath, RemDirectoryFilter filter)
        {
            if (string.IsNullOrWhiteSpace(fullPath))
            {
                return null;
            }

            var dirInfo = new DirectoryInfo(fullPath);
            // These empty arrays remain when the directory is missing or a filter flag is absent.
            var fileInfos = new RemFileInformation[0];
            var directoryInfos = new RemDirectoryInformation[0];

            if (dirInfo.Exists)
            {
                if (filter.HasFlag(RemDirectoryFilter.Files))
                {
                    TraceSource.LogEnumeratingFiles(fullPath);
                    // Task.WhenAll keeps the enumeration order in its result array.
                    fileInfos = await Task.WhenAll(dirInfo.EnumerateFiles().Select(fi => GetFileInformationInternalAsync(fi.FullName))).ConfigureAwait(false);
                }
                if (filter.HasFlag(RemDirectoryFilter.Directories))
                {
                    TraceSource.LogEnumeratingDirectories(fullPath);
                    directoryInfos = await Task.WhenAll(dirInfo.EnumerateDirectories().Select(di => GetDirectoryInfoInternalAsync(di.FullName, RemDirectoryFilter.None))).ConfigureAwait(false);
                }
            }

            return new RemDirectoryInformation
            {
                Name = dirInfo.Name,
                Exists = dirInfo.Exists,
                Path = new RemPath { Path = dirInfo.FullName },
                CreationTime = dirInfo.CreationTime,
                Attributes = dirInfo.Attributes,
                Files = fileInfos,
                Directories = directoryInfos,
            };
        }

        /// <summary>
        /// Resolves and deletes each path on its own; the result array has one status per input
        /// path, in the same order. A read-only file is reported as NotPossible without an attempt.
        /// Directory.Delete without recursion throws on a non-empty directory, and that exception
        /// is mapped to a status. A path that is neither a file nor a directory, or that cannot be
        /// resolved, reports DirectoryNotFound.
        /// </summary>
        public Task<RemDeleteSuccess[]> DeleteAsync(RemPath[] paths)
        {
            // A null array is logged as zero paths.
            TraceSource.LogDeleting(paths?.Length ?? 0);

            return Task.WhenAll(paths.EmptyIfNull().Select(async path =>
            {
                var fullPath = await GetAbsolutePathAsync(path).ConfigureAwait(false);

                if (File.Exists(fullPath))
                {
                    var attributes = File.GetAttributes(fullPath);
                    if (attributes.HasFlag(FileAttributes.ReadOnly))
                    {
                        return RemDeleteSuccess.NotPossible;
                    }

                    // Any exception from the delete comes back as a value instead of being thrown;
                    // it is traced and mapped to the returned status.
                    var ex = await Safe.InvokeActionAsync(() => File.Delete(fullPath)).ConfigureAwait(false);
                    TraceSource.LogFileDeleteException(ex, fullPath);
                    return ex.ToRemDeleteSuccess();
                }
                else if (Directory.Exists(fullPath))
                {
                    var ex = await Safe.InvokeActionAsync(() => Directory.Delete(fullPath)).ConfigureAwait(false);
                    TraceSource.LogDirDeleteException(ex, fullPath);
                    return ex.ToRemDeleteSuccess();
                }
                else
                {
                    TraceSource.LogDeleteDoesNotExist(fullPath);
                    return RemDeleteSuccess.DirectoryNotFound;
                }
            }));
        }

        /// <summary>
        /// The checks run in a fixed order and the first failure decides the result. Because the
        /// equality test comes first, two paths that both fail to resolve (both null) report
        /// SourceAndTargetAreSame rather than InvalidPath.
        /// </summary>
        public async Task<RemMoveSuccess> MoveAsync(RemPathTargetType type, RemPath sourcePath, RemPath targetPath, bool overwriteExisting)
        {
            var fullSourcePath = await GetAbsolutePathAsync(sourcePath).ConfigureAwait(false);
            var fullTargetPath = await GetAbsolutePathAsync(targetPath).ConfigureAwait(false);

            if (fullSourcePath == fullTargetPath)
            {
                TraceSource.LogMoveFailedTargetEqualsSource();
                return RemMoveSuccess.SourceAndTargetAreSame;
            }

            // Reached only when the paths differ, so one null or blank path gives InvalidPath.
            if (string.IsNullOrWhiteSpace(fullSourcePath) || string.IsNullOrWhiteSpace(fullTargetPath))
            {
                TraceSource.LogMoveFailedInvalidPath();
                return RemMoveSuccess.InvalidPath;
            }

            var filePathExists = File.Exists(fullSourcePath);
            var directoryPathExists = Directory.Exists(fullSourcePath);

            if (!filePathExists && !directoryPathExists)
            {
                TraceSource.LogMoveFailedSourceDoesNotExist(fullSourcePath);
                return RemMoveSuccess.InvalidPath;
            }

            // A directory move refuses a file source or an existing file at the target, but the
            // target directory itself may already exist.
            if (type == RemPathTargetType.Directory)
            {
                if (filePathExists || File.Exists(fullTargetPath))
                {
                    TraceSource.LogMoveFailedExpectedDirectorySourceAndNonFileTarget();
                    return RemMoveSuccess.ExpectedDirectoryPathsButIncorrectlyFilePathsSpecified;
                }
            }
            else if (type == RemPathTargetType.File)
            {
                // A file move refuses a directory source, returning the same status value as the
                // directory case. It then removes an existing target file, but only when
                // overwriteExisting is true.
                if (directoryPathExists)
                {
                    TraceSource.LogMoveFailedExpectedFileSource();
                    return RemMoveSuccess.ExpectedDirectoryPathsButIncorrectlyFilePathsSpecified;
                }
                if (!await TryDeleteExistingFileToOverwriteAsync(fullTargetPath, overwriteExisting, nameof(MoveAsync)).ConfigureAwait(false))
                {
                    return RemMoveSuccess.UnableToDeleteExistingTargetFile;
                }
            }

            // Remark: Overwrite only works when the target is a file, we don't do that with folders! If target folder exists
            // we check whether it is empty (even in recursive subdirectories). In case the folder is not empty an exception will
            // be thrown.
            _ = overwriteExisting;

            // For a file move, the target's parent folder is created. For a directory move, the
            // target folder itself is created before FileHelper.Move runs.
            if (!await TryCreateDirectoryAsync(type == RemPathTargetType.File ? Path.GetDirectoryName(fullTargetPath) : fullTargetPath, nameof(MoveAsync)).ConfigureAwait(false))
            {
                return RemMoveSuccess.TargetPathDoesNotExistAndTargetCouldNotBeCreated;
            }

            TraceVerbose($"Moving '{fullSourcePath}' to '{fullTargetPath}'..", nameof(MoveAsync));
            if (!await TryMoveDirectoryOrFileAsync(fullSourcePath, fullTargetPath, overwriteExisting).ConfigureAwait(false))
            {
                return RemMoveSuccess.Failed;
            }
            return RemMoveSuccess.Succeeded;
        }

        /// <summary>
        /// Returns the zip's file information, or null when the source directory is missing, an
        /// existing target cannot be replaced, the target folder cannot be created, or zipping
        /// fails. The existing target is deleted first because File.OpenWrite in the zip helper
        /// does not truncate an existing file.
        /// </summary>
        public async Task<RemFileInformation> PackDirectoryAsync(RemPath sourceDirectoryPath, RemPath targetZipFilePath, bool overwriteTarget, IEnumerable<string> relativeFilePathsFilter = null)
        {
            var fullSourceDirectoryPath = await GetAbsolutePathAsync(sourceDirectoryPath).ConfigureAwait(false);
            var fullTargetZipFilePath = await GetAbsolutePathAsync(targetZipFilePath).ConfigureAwait(false);

            if (!SourceDirectoryExists(fullSourceDirectoryPath))
            {
                return null;
            }

            if (!await TryDeleteExistingFileToOverwriteAsync(fullTargetZipFilePath, overwriteTarget, nameof(PackDirectoryAsync)).ConfigureAwait(false))
            {
                return null;
            }

            if (!await TryCreateDirectoryAsync(Path.GetDirectoryName(fullTargetZipFilePath), nameof(PackDirectoryAsync)).ConfigureAwait(false))
            {
                return null;
            }

            if (!await TryCreateZipFileFromDirectoryAsync(fullSourceDirectoryPath, fullTargetZipFilePath, relativeFilePathsFilter).ConfigureAwait(false))
            {
                return null;
            }

            // The zip path is already absolute; it goes back through GetAbsolutePathAsync with no
            // special folder values.
            return await GetFileInformationAsync(new RemPath { Path = fullTargetZipFilePath }).ConfigureAwait(false);
        }

        /// <summary>
        /// Extracts a zip into a target directory and returns a listing of its files and one level
        /// of subdirectories. Returns null when the source zip is missing, the target cannot be
        /// created, or extraction fails. Metadata timestamps and attributes are applied after
        /// extraction, so they replace the values extraction wrote.
        /// </summary>
        public async Task<RemDirectoryInformation> UnpackDirectoryAsync(RemPath sourcePath, RemPath targetPath, bool removeSource, bool overwriteExisting)
        {
            using var duration = TraceSource.GetDurationTracker(ProjectDeploymentTraceGroups.Duration, nameof(UnpackDirectoryAsync));

            var fullSourceFilePath = await GetAbsolutePathAsync(sourcePath).ConfigureAwait(false);
            var fullTargetDirectoryPath = await GetAbsolutePathAsync(targetPath).ConfigureAwait(false);

            if (!SourceFileExists(fullSourceFilePath))
            {
                return null;
            }

            if (!await TryCreateDirectoryAsync(fullTargetDirectoryPath, nameof(UnpackDirectoryAsync)).ConfigureAwait(false))
            {
                return null;
            }

            if (!await TryExtractZipFileAsync(fullSourceFilePath, fullTargetDirectoryPath, overwriteExisting).ConfigureAwait(false))
            {
                return null;
            }

            if (removeSource && !await TryDeleteExistingFileAsync(fullSourceFilePath, nameof(UnpackDirectoryAsync)).ConfigureAwait(false))
            {
                // Continue processing here, because we want to attempt to reset the timestamps and attributes from metadata.
            }

            // The bool result is ignored; problems with the metadata are only traced inside the
            // helper.
            TrySetFilePropertiesFromMetadata(fullTargetDirectoryPath);

            // Both filter flags are set so the listing includes files and immediate
            // subdirectories.
            return await GetDirectoryInfoAsync(new RemPath { Path = fullTargetDirectoryPath }, (RemDirectoryFilter.Files | RemDirectoryFilter.Directories))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Forwards the caller name, so the trace group and message reflect the public method and
        /// not this helper.
        /// </summary>
        private static bool SourceFileExists(string fullSourceFilePath, [CallerMemberName] string callerMemberName = "")
        {
            return SourceExists(fullSourceFilePath, RemPathTargetType.File, callerMemberName);
        }

        private static bool SourceDirectoryExists(string fullSourceDirectoryPath, [CallerMemberName] string callerMemberName = "")
        {
            return SourceExists(fullSourceDirectoryPath, RemPathTargetType.Directory, callerMemberName);
        }

        /// <summary>
        /// Returns false with an information trace when the expected file or directory is absent,
        /// and treats any other pathType as existing. A directory at a file path counts as missing,
        /// and the reverse, because File.Exists and Directory.Exists each check one kind.
        /// </summary>
        private static bool SourceExists(string fullSourcePath, RemPathTargetType pathType, [CallerMemberName] string callerMemberName = "")
        {
            var traceGroup = GetTraceGroup(callerMemberName);
            switch (pathType)
            {
                case RemPathTargetType.File:
                    if (File.Exists(fullSourcePath))
                    {
                        break;
                    }
                    TraceSource.TraceInformation(traceGroup, $"{traceGroup}: Source {(pathType == RemPathTargetType.File ? "file" : "directory")} does not exist: {fullSourcePath}");
                    return false;

                case RemPathTargetType.Directory:
                    if (Directory.Exists(fullSourcePath))
                    { 
                        break;
                    }
                    TraceSource.TraceInformation(traceGroup, $"{traceGroup}: Source {(pathType == RemPathTargetType.File ? "file" : "directory")} does not exist: {fullSourcePath}");
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Runs on the thread pool and leaves an existing directory alone. Any exception, including
        /// one for a null or invalid path, is traced and becomes false.
        /// </summary>
        private static async Task<bool> TryCreateDirectoryAsync(string fullPath, [CallerMemberName] string callerMemberName = "")
        {
            var traceGroup = GetTraceGroup(callerMemberName);
            try
            {
                await Task.Run(() =>
                {
                    if (!Directory.Exists(fullPath))
                    {
                        TraceSource.LogCreateDirectory(traceGroup, fullPath);
                        Directory.CreateDirectory(fullPath);
                    }
                }).ConfigureAwait(false);
                return true;
            }
            catch (Exception ex)
            {
                TraceSource.TraceException(traceGroup, $"{traceGroup}: Exception thrown while creating directory '{fullPath}'. Exception: {ex}");
                return false;
            }
        }

        /// <summary>
        /// No file at filePath gives true. A file with overwrite false gives false. With overwrite
        /// true the file is deleted and the result is true. An exception, such as one from a locked
        /// file, gives false. A null path counts as no file, because File.Exists returns false for
        /// it.
        /// </summary>
        private static async Task<bool> TryDeleteExistingFileToOverwriteAsync(string filePath, bool overwrite, [CallerMemberName] string callerMemberName = "")
        {
            var traceGroup = GetTraceGroup(callerMemberName);
            try
            {
                return await Task.Run(() =>
                {
                    if (!File.Exists(filePath))
                    {
                        return true;
                    }

                    if (!overwrite)
                    {
                        TraceSource.TraceInformation(traceGroup, $"{traceGroup}: Shall not overwrite existing target file '{filePath}'");
                        return false;
                    }

                    File.Delete(filePath);
                    return true;
                }).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                TraceSource.TraceException(traceGroup, $"{traceGroup}: Exception thrown while deleting file '{filePath}'. Exception: {exception}");
                return false;
            }
        }

        /// <summary>
        /// Deletes without condition by calling the overwrite helper with overwrite set to true, so
        /// a missing file also counts as success.
        /// </summary>
        private static Task<bool> TryDeleteExistingFileAsync(string filePath, [CallerMemberName] string callerMemberName = "")
        {
            return TryDeleteExistingFileToOverwriteAsync(filePath, true, callerMemberName);
        }

        /// <summary>
        /// Any exception from FileHelper.Move is traced and turned into false.
        /// </summary>
        private static async Task<bool> TryMoveDirectoryOrFileAsync(string sourcePath, string targetPath, bool overwrite)
        {
            try
            {
                await Task.Run(() =>
                {
                    FileHelper.Move(sourcePath, targetPath, overwrite);
                }).ConfigureAwait(false);
            }
            catch (Exception exc)
            {
                TraceException($"Exception thrown while moving file/directory: {exc}", nameof(TryMoveDirectoryOrFileAsync));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the metadata file from the extracted directory and, for each entry, sets the last
        /// write time and attributes of the file it names. Entries that resolve outside the
        /// directory or name a missing file are traced and skipped. Any exception stops the loop
        /// and returns false, and the entries already applied stay applied.
        /// </summary>
        private static bool TrySetFilePropertiesFromMetadata(string directoryPath)
        {
            try
            {
                var metadataFilePath = Path.Combine(directoryPath, Metadata.FileName);
                if (File.Exists(metadataFilePath))
                {
                    var metadata = XamlObjectService.Load<Metadata>(metadataFilePath);
                    foreach (var entry in metadata.Entries)
                    {
                        var filePath = Path.Combine(directoryPath, Path.Combine(entry.RelativeFilePath.Split('\\'))); // In metadata file paths are delimited by '\\'; splitting them maps them to the platform's directory separator.
                        if (!IsPathInsideDirectory(directoryPath, filePath))
                        {
                            TraceError("Cannot set file properties: File from metadata entry is outside of '" + directoryPath + "': '" + entry.RelativeFilePath + "'", nameof(TrySetFilePropertiesFromMetadata));
                        }
                        else if (File.Exists(filePath))
                        {
                            File.SetLastWriteTime(filePath, entry.LastWriteTime);
                            File.SetAttributes(filePath, entry.Attributes);
                        }
                        else
                        {
                            TraceError("Cannot set file properties: File from metadata entry does not exist: '" + entry.RelativeFilePath + "'", nameof(TrySetFilePropertiesFromMetadata));
                        }
                    }
                }
                else
                {
                    TraceVerbose("No metadata file was found in '" + directoryPath + "'.", nameof(TrySetFilePropertiesFromMetadata));
                }
            }
            catch (Exception exc)
            {
                TraceException($"Exception thrown while setting file properties from metadata in '{directoryPath}': {exc}", nameof(TrySetFilePropertiesFromMetadata));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the zip on the thread pool. Without a filter, every file under the source
        /// directory is collected recursively as a path relative to it, with each subdirectory's
        /// files before the current directory's own files. A given filter is used as is after
        /// duplicates are removed, and filter names for missing files are traced and skipped rather
        /// than failing the archive.
        /// </summary>
        private static async Task<bool> TryCreateZipFileFromDirectoryAsync(string fullSourceDirectoryPath, string fullTargetZipFilePath, IEnumerable<string> relativeFilePathsFilter = null)
        {
            try
            {
                await Task.Run(() =>
                {
                    IEnumerable<string> GetRelativeFilePaths(string subPath = @"")
                    {
                        var currentDirectoryPath = Path.Combine(fullSourceDirectoryPath, subPath);
                        foreach (var subDirectory in Directory.GetDirectories(currentDirectoryPath))
                        {
                            foreach (var relativeFilePath in GetRelativeFilePaths(Path.Combine(subPath, Path.GetFileName(subDirectory))))
                            {
                                yield return relativeFilePath;
                            }
                        }
                        foreach (var relativeFilePath in Directory.EnumerateFiles(currentDirectoryPath))
                        {
                            // On Windows, Path.Combine joins with a backslash, so nested entry
                            // names look like sub\file.txt, the form that UnpackZipFile splits on.
                            var entryName = Path.Combine(subPath, Path.GetFileName(relativeFilePath));
                            yield return entryName;
                        }
                    }
                    relativeFilePathsFilter = relativeFilePathsFilter ?? GetRelativeFilePaths();
                    // Distinct keeps only the first occurrence of each path, so a repeated filter
                    // item does not create two entries with the same name.
                    relativeFilePathsFilter = relativeFilePathsFilter.Distinct();

                    // The using order disposes the archive before the stream, which writes the
                    // zip's central directory while the stream is still open. leaveOpen lets the
                    // outer using close the stream.
                    using (var outStream = File.OpenWrite(fullTargetZipFilePath))
                    using (var zip = new ZipArchive(outStream, ZipArchiveMode.Create, leaveOpen: true))
                    {
                        foreach (var relativeEntryName in relativeFilePathsFilter)
                        {
                            var fullFilePath = Path.Combine(fullSourceDirectoryPath, relativeEntryName);
                            if (File.Exists(fullFilePath))
                            {
                                zip.CreateEntryFromFile(fullFilePath, relativeEntryName);
                            }
                            else
                            {
                                TraceSource.TraceInformation(ProjectDeploymentTraceGroups.Pack, $"Cannot add file to archive: does not exist: '{fullFilePath}'");
                            }
                        }
                    }
                }).ConfigureAwait(false);
            }
            catch (Exception exc)
            {
                TraceSource.TraceException(ProjectDeploymentTraceGroups.Pack, $"Packing: Exception thrown while creating zip file: {exc}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any exception is traced and turned into false, including the IOException that
        /// UnpackZipFile throws for an entry outside the target. Files extracted before the failure
        /// stay on disk.
        /// </summary>
        private static async Task<bool> TryExtractZipFileAsync(string fullSourcePath, string fullTargetPath, bool overwriteExisting)
        {
            try
            {
                await Task.Run(() =>
                {
                    UnpackZipFile(fullSourcePath, fullTargetPath, overwriteExisting);
                }).ConfigureAwait(false);
            }
            catch (Exception exc)
            {
                TraceSource.TraceException(ProjectDeploymentTraceGroups.Unpack, $"Unpacking failed: Exception thrown while extracting files: {exc}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Splits each entry name on backslashes, recombines it with the platform separator, and
        /// checks that the result lies inside the target. An entry outside the target aborts the
        /// whole extraction with an IOException.
        /// </summary>
        private static void UnpackZipFile(string fullSourcePath, string fullTargetPath, bool overwriteExisting)
        {
            using (var zip = ZipFile.OpenRead(fullSourcePath))
            {
                foreach (var entry in zip.Entries)
                {
                    var fullEntryPath = Path.Combine(fullTargetPath, Path.Combine(entry.FullName.Split('\\')));
                    if (!IsPathInsideDirectory(fullTargetPath, fullEntryPath))
                    {
                        throw new IOException($"Zip entry '{entry.FullName}' would be extracted outside of the target directory '{fullTargetPath}'.");
                    }
                    // Creates the parent folder synchronously for each entry. The returned bool is
                    // not checked, so a failure surfaces as an exception from ExtractToFile.
                    TryCreateDirectoryAsync(Path.GetDirectoryName(fullEntryPath), nameof(UnpackZipFile)).Wait();

                    var fileName = Path.GetFileName(fullEntryPath);
                    // An entry whose name ends in a separator has an empty file name; for such
                    // directory entries, only their folder is created, by the step above.
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        // With overwriteExisting false an existing file is skipped and traced;
                        // with true, ExtractToFile replaces it.
                        if (overwriteExisting || !File.Exists(fullEntryPath))
                        {
                            TraceVerbose("Unpacking file to '" + fullEntryPath + "'..", nameof(UnpackZipFile));
                            entry.ExtractToFile(fullEntryPath, overwrite: overwriteExisting);
                            continue;
                        }
                    }
                    TraceVerbose("Skip unpacking of file '" + fileName + "'.", nameof(UnpackZipFile));
                }
            }
        }

        /// <summary>
        /// Compares full, normalised paths ordinally, with a separator appended to the directory so
        /// that a sibling sharing a prefix is rejected. For directory /data/x: /data/xy/f does not
        /// start with /data/x/, so it is outside. /data/x/../y/f normalises to /data/y/f, so it is
        /// outside. /data/x/ itself counts as inside through the trimmed equality test.
        /// </summary>
        private static bool IsPathInsideDirectory(string directoryPath, string path)
        {
            var fullDirectoryPath = Path.GetFullPath(directoryPath);
            var fullPath = Path.GetFullPath(path);
            var directoryPrefix = Path.EndsInDirectorySeparator(fullDirectoryPath)
                ? fullDirectoryPath
                : fullDirectoryPath + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(directoryPrefix, StringComparison.Ordinal)
                || string.Equals(Path.TrimEndingDirectorySeparator(fullPath), Path.TrimEndingDirectorySeparator(fullDirectoryPath), StringComparison.Ordinal);
        }

        /// <summary>
        /// Derives the trace group from the calling member's name, and a blank name gives General.
        /// Otherwise the map is consulted. On a miss, the code uses the first enum name, in the
        /// order Enum.GetNames returns them, that occurs case-sensitively in the caller name, with
        /// General as the fallback. For example, "UnpackDirectoryAsync" contains "Unpack" but not
        /// "Pack" with a capital P.
        /// </summary>
        private static ProjectDeploymentTraceGroups GetTraceGroup([CallerMemberName] string callerMemberName = "")
        {
            var traceGroup = ProjectDeploymentTraceGroups.General;
            // On a miss, TryGetValue overwrites traceGroup with the enum's default value, which is
            // why the fallback branch reassigns it.
            if (!string.IsNullOrWhiteSpace(callerMemberName) && !traceGroupsMap.TryGetValue(callerMemberName, out traceGroup))
            {
                var traceGroupText = Enum.GetNames(typeof(ProjectDeploymentTraceGroups)).FirstOrDefault(callerMemberName.Contains) ?? nameof(ProjectDeploymentTraceGroups.General);
                traceGroup = (ProjectDeploymentTraceGroups)Enum.Parse(typeof(ProjectDeploymentTraceGroups), traceGroupText);
            }
            return traceGroup;
        }

        /// <summary>
        /// Writes at Error level to the group derived from the caller's name. Callers may pass a
        /// member name explicitly, as the helpers above do with nameof.
        /// </summary>
        public static void TraceError(string text, [CallerMemberName] string callerMemberName = null)
        {
            TraceSource.WriteLine(DebugTraceLevel.Error, GetTraceGroup(callerMemberName), text);
        }

        public static void TraceVerbose(string text, [CallerMemberName] string callerMemberName = null)
        {
            TraceSource.WriteLine(DebugTraceLevel.Verbose, GetTraceGroup(callerMemberName), text);
        }

        /// <summary>
        /// Writes the exception text at Critical level.
        /// </summary>
        public static void TraceException(string text, [CallerMemberName] string callerMemberName = null)
        {
            TraceSource.WriteLine(DebugTraceLevel.Critical, GetTraceGroup(callerMemberName), text);
        }

        /// <summary>
        /// Shared by all instances and by the static helpers; every trace in this class goes
        /// through it.
        /// </summary>
        public static ProjectDeploymentTraceSource TraceSource = new ProjectDeploymentTraceSource();
        /// <summary>
        /// A concurrent dictionary, so lookups from the thread-pool work in this class can run in
        /// parallel.
        /// </summary>
        private static System.Collections.Concurrent.ConcurrentDictionary<string, ProjectDeploymentTraceGroups> traceGroupsMap = new System.Collections.Concurrent.ConcurrentDictionary<string, ProjectDeploymentTraceGroups>();
        #endregion
    }
}
