/*
 * Expands path templates whose %Name% tokens are SpecialFolder names or other parameter keys, and
 * uses that expansion to find runtime assemblies across ordered lists of candidate directories.
 * Callers supply token values as RemSpecialFolderValue items, which ToPathProperties turns into a
 * Hashtable keyed by SpecialFolder. SearchForAssembly then resolves each search template through
 * GetAbsolutePath and returns the first .dll or .exe that exists and passes an optional check; the
 * runtime searches make that check a RuntimeVersion comparison. Supported versions are the strings
 * 7.1 to 7.4, and FormatPathWithSupportedVersions resolves one template once per version.
 * SyncDirectories stands apart and mirrors the files of one directory tree into another.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using RaldeRen.RuntimeManagement;
using RaldeRen.RuntimeManagement.Json;
using RaldeRen.CFInteroperability;

namespace RaldeRen.Runtime.Shared
{
    public static class DirectoryUtil
    {
        /// <summary>
        /// Names usable as %Name% tokens in path templates. GetAbsolutePath resolves the
        /// operating-system members itself through Environment.GetFolderPath and takes every other
        /// member from the caller's parameters, keyed by enum value.
        /// </summary>
        public enum SpecialFolder
        {
            ServerManagerDir,
            ProjectName,
            RuntimeVersion,
            ProjectDir,
            RuntimeDataDir,
            FileArchiveName,

            SybeRenMainDir,
            ApplicationData,
            Personal,
            Programs,
            CommonApplicationData,
            Windows,
            ProgramFiles,
            CommonDocuments,
            LocalApplicationData,
            UserDocuments,
            CommonDataDirectory,
            /// <summary>
            /// This member and the Project and InstallPath aliases below share values with other
            /// members (16, 3 and 2), so a Hashtable entry under either name is found by the other;
            /// .NET does not fix which name ToString, and so ToEnvironmentValue, prints for a
            /// shared value.
            /// </summary>
            [Obsolete("Use CommonDataDirectory")]
            CommonDataDirectoy = CommonDataDirectory,
            CommonLoggingDirectory,
            CertificateStoreDirectory,
            RuntimeDebugDirectory,
            LicenseDirectory,

            /// <summary>
            /// Other name of <see cref="ProjectDir"/>.
            /// </summary>
            Project = ProjectDir,

            /// <summary>
            /// The runtime's installation, named by its version (see <see cref="RuntimeVersion"/>).
            /// </summary>
            InstallPath = RuntimeVersion,

            /// <summary>
            /// Counting continues from LicenseDirectory = 20, so these explicit values equal what
            /// implicit numbering would give, and Delivery and GlobalProject follow as 23 and 24.
            /// </summary>
            CommonProgramFiles = 21,
            SybeRenOemPath = 22,
            // Used by the MDB project runtime (110).
            Delivery,
            GlobalProject,
            // Used by the project runtime (109).
            ProjectVersion = 25,
            StorageHandlerName = 26,
            ServerDatabaseDirectory = 27,
        }

        /// <summary>
        /// SupportedVersions fills the placeholder with each minor number from 1 to 4, giving "7.1"
        /// through "7.4".
        /// </summary>
        public const string VersionStringFormat = "7.{0}";
        public const int MinSupportedMinorVersion = 1;
        public const int MaxSupportedMinorVersion = 4;

        /// <summary>
        /// Set on the first read of FolderNames and reused for every later lookup.
        /// </summary>
        private static DefaultInstallationFolderNames osDependentFolderNames;

        public static DefaultInstallationFolderNames FolderNames
        {
            get
            {
                if (osDependentFolderNames == null)
                {
                    // The IsCrossPlatform result picks between the Windows and Unix folder-name
                    // sets; once cached, the choice is not checked again.
                    if (Environment.OSVersion.IsCrossPlatform() == false)
                        osDependentFolderNames = new WindowsFolderNames();
                    else
                        osDependentFolderNames = new UnixFolderNames();
                }

                return osDependentFolderNames;
            }
        }


        /// <summary>
        /// Returns the %Name% tokens of 16 members. Personal, Programs, LocalApplicationData,
        /// UserDocuments, RuntimeDebugDirectory and the members numbered from 21 on are left out,
        /// although GetAbsolutePath still resolves them.
        /// </summary>
        public static string[] GetSupportedSpecialFolders()
        {
            return new[]
                {
                    SpecialFolder.ServerManagerDir,
                    SpecialFolder.ProjectName,
                    SpecialFolder.RuntimeVersion,
                    SpecialFolder.ProjectDir,
                    SpecialFolder.RuntimeDataDir,
                    SpecialFolder.FileArchiveName,
                    SpecialFolder.SybeRenMainDir,
                    SpecialFolder.ApplicationData,
                    SpecialFolder.CommonApplicationData,
                    SpecialFolder.Windows,
                    SpecialFolder.ProgramFiles,
                    SpecialFolder.CommonDocuments,
                    SpecialFolder.CommonDataDirectory,
                    SpecialFolder.CommonLoggingDirectory,
                    SpecialFolder.CertificateStoreDirectory,
                    SpecialFolder.LicenseDirectory
                }.Select(folder => ToEnvironmentValue(folder)).ToArray();
        }

        /// <summary>
        /// Obsolete as an error, so any call site fails to compile; it only forwards to
        /// ToEnvironmentValue.
        /// </summary>
        [Obsolete("Use ToEnvironmentValue", true)]
        public static string ToEnvinronmentValue(this SpecialFolder folder)
        {
            return ToEnvironmentValue(folder);
        }

        /// <summary>
        /// Wraps the enum name in percent signs, so ApplicationData gives "%ApplicationData%", the
        /// form GetAbsolutePath splits on.
        /// </summary>
        public static string ToEnvironmentValue(this SpecialFolder folder)
        {
            return $"%{folder}%";
        }

        /// <summary>
        /// Appends the folder as an unresolved token that still needs GetAbsolutePath; on Windows,
        /// "C:\x" with ProjectDir gives "C:\x\%ProjectDir%".
        /// </summary>
        public static string AppendPath(this string basePath, SpecialFolder folder)
        {
            return Path.Combine(basePath, ToEnvironmentValue(folder));
        }

        /// <summary>
        /// Copies the parameters into a new Hashtable for each supported version, so the caller's
        /// dictionary keeps its own RuntimeVersion, and overrides RuntimeVersion in the copy.
        /// Distinct merges identical results: a path without %RuntimeVersion% yields one entry, and
        /// one with it yields up to four.
        /// </summary>
        public static string[] FormatPathWithSupportedVersions(IDictionary parameters, string path)
        {
            return (from supportedVersion in SupportedVersions
                    let properties = new Hashtable(parameters) { [SpecialFolder.RuntimeVersion] = supportedVersion }
                    select GetAbsolutePath(properties, path)).Distinct().ToArray();
        }

        /// <summary>
        /// A lazy sequence, rebuilt from the constants on each enumeration.
        /// </summary>
        public static IEnumerable<string> SupportedVersions
        {
            get
            {
                for (var i = MinSupportedMinorVersion; i <= MaxSupportedMinorVersion; i++)
                    yield return string.Format(VersionStringFormat, i);
            }
        }

        /// <summary>
        /// Keys are SpecialFolder values. Hashtable.Add throws ArgumentException if two items name
        /// the same folder, and this includes aliases such as Project and ProjectDir.
        /// </summary>
        public static IDictionary ToPathProperties(this IEnumerable<RemSpecialFolderValue> specialFolderValues)
        {
            var result = new Hashtable();
            foreach (var specialFolderValue in specialFolderValues)
                result.Add(specialFolderValue.SpecialFolder, specialFolderValue.Value);

            return result;
        }

        /// <summary>
        /// Resolves %Name% tokens in relativePath and collapses doubled backslashes. When the input
        /// contains a backslash, it also folds out ".." segments. Keys in parameters may be
        /// SpecialFolder values or plain strings for tokens that are not enum names.
        /// </summary>
        public static string GetAbsolutePath(IDictionary parameters, string relativePath)
        {
            // An empty template stands for the ServerManagerDir value itself, or for an empty
            // string when no such parameter exists.
            if (string.IsNullOrEmpty(relativePath))
            {
                if (parameters != null && parameters.Contains(SpecialFolder.ServerManagerDir))
                    return parameters[SpecialFolder.ServerManagerDir].ToString();

                return string.Empty;
            }

            // Replace special folders ex. %ServerManagerDir% - %RuntimeVersion% - %ApplicationData%
        var builder = new StringBuilder(relativePath);
        // Splitting on '%' yields literal text and token names alike, so every segment is tried as
        // a name. "%ServerManagerDir%\Bin" splits into "", "ServerManagerDir" and "\Bin"; "\Bin"
        // matches nothing and is copied unchanged.
        var folders = builder.ToString().Split('%');
        builder.Length = 0;

        foreach (var key in folders)
        {
            if (!string.IsNullOrEmpty(key))
            {
                var folderValue = string.Empty;

                SpecialFolder specialFolder;
                // A segment that ParseHelper.EnumTryParse does not accept as a SpecialFolder can
                // still be replaced through a string key in parameters.
                if (!ParseHelper.EnumTryParse(key, out specialFolder))
                {
                    if (parameters != null && parameters.Contains(key))
                        folderValue = parameters[key].ToString();
                    else
                    {
                        // An unmatched non-enum segment is kept without its percent signs, so
                        // "%Foo%" with no Foo parameter becomes "Foo".
                        builder.Append(key);
                        continue;
                    }
                }
                else
                {

                    #pragma warning disable CA1416
                    // Operating-system folders always come from Environment.GetFolderPath, so a
                    // parameter under these keys is ignored. Personal and UserDocuments both map
                    // to MyDocuments.
                    switch (specialFolder)
                    {
                        case SpecialFolder.ApplicationData:
                            folderValue = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                            break;
                        case SpecialFolder.Personal:
                            folderValue = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                            break;
                        case SpecialFolder.Programs:
                            folderValue = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
                            break;
                        case SpecialFolder.CommonApplicationData:
                            folderValue = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                            break;
                        case SpecialFolder.Windows:
                            folderValue = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                            break;
                        case SpecialFolder.ProgramFiles:
                            folderValue = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                            break;
                        case SpecialFolder.CommonDocuments:
                            folderValue = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                            break;
                        case SpecialFolder.LocalApplicationData:
                            folderValue = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                            break;
                        case SpecialFolder.UserDocuments:
                            folderValue = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                            break;
                        // All other members are read from parameters, and a null value counts as
                        // empty and adds nothing.
                        default:
                            if (parameters != null && parameters.Contains(specialFolder))
                                folderValue = parameters[specialFolder]?.ToString() ?? string.Empty;
                            else
                            {
                                // Unlike the non-enum case, an unresolved SpecialFolder token is
                                // written back with its percent signs, leaving a literal
                                // "%ProjectDir%" in the result.
                                builder.AppendFormat("%{0}%", key);
                                continue;
                            }
                            break;
                    }
                    #pragma warning restore CA1416
                }

                // An empty value, including a folder that GetFolderPath reports as absent on this
                // platform, adds nothing, so the separators around it stay in place.
                if (!string.IsNullOrEmpty(folderValue))
                    builder.Append(folderValue);
            }
        }

        // Each doubled backslash becomes single, including one formed where a value ending in a
        // separator meets a template separator. The leading UNC prefix is then restored, so
        // "\\srv\\share" becomes "\\srv\share".
        var isNetworkPath = builder.ToString().StartsWith("\\\\");
        builder.Replace("\\\\", "\\");
        if (isNetworkPath)
            builder.Insert(0, "\\");
        var result = builder.ToString();

        // handle ".." (so GetAbsolutePath(..) == Path.GetFullPath(..)
        if (relativePath.Contains("\\"))
        {
            // The trigger above tests the unexpanded template, so a backslash that appears only
            // inside a substituted value does not start this folding.
            var parts = builder.ToString().Split('\\');
            var fullPath = new List<string>();
            var substractFolders = 0;
            // Walks from the end, counting ".." segments and dropping that many earlier ones, so
            // "C:\a\b\..\c" keeps C:, a and c. Extra ".." beyond the first segment are dropped
            // silently, and "." segments are kept.
            for (var i = parts.Length - 1; i >= 0; i--)
            {
                if (parts[i] == "..")
                {
                    substractFolders++;
                }
                else
                {
                    if (substractFolders > 0)
                        substractFolders--;
                    else
                        fullPath.Insert(0, parts[i]);
                }
            }

            // A bare drive such as "C:" gets its separator back so that Path.Combine yields
            // "C:\a\c" and not the drive-relative "C:a\c".
            if (fullPath.Count > 0 && fullPath[0].EndsWith(":"))
                fullPath[0] += "\\";

            // Path.Combine skips the empty segments left by a UNC prefix, so the two leading
            // backslashes are prepended again. If every segment was folded away, the expanded
            // string is returned without folding.
            if (fullPath.Count > 0)
                result = (isNetworkPath ? "\\\\" : string.Empty) + Path.Combine(fullPath.ToArray());
        }

        return result;
    }

        public static string GetDirectory(this Assembly assembly)
        {
            // Depends on the assembly's Location, so the result follows wherever the assembly was
            // loaded from.
            return Path.GetDirectoryName(assembly.Location);
        }

        public static string GetEntryAssemblyDirectory()
        {
            // GetEntryAssembly is null when no managed entry point started the process; the
            // fallback is the assembly that called this method.
            return (Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()).GetDirectory();
        }

        /// <summary>
        /// Turns the obsolete overload's arguments into the two RemSpecialFolderValue items the
        /// newer overload expects.
        /// </summary>
        private static IEnumerable<RemSpecialFolderValue> GetSpecialFolderValues(string installationDirectory, string versionString)
        {
            yield return new RemSpecialFolderValue { SpecialFolder = SpecialFolder.RuntimeVersion, Value = versionString };
            yield return new RemSpecialFolderValue { SpecialFolder = SpecialFolder.ServerManagerDir, Value = installationDirectory };
        }

        [Obsolete("Use SearchForRuntimeAssemblyDirectory with RemSpecialFolderValues", true)]
        public static string SearchForRuntimeAssemblyDirectory(string installationDirectory, string versionString, string assemblyName)
        {
            return SearchForRuntimeAssemblyDirectory(GetSpecialFolderValues(installationDirectory, versionString), assemblyName);
        }

        [Obsolete("SearchForRuntimeAssembly with appInstallationFolder and use DirectoryName property")]
        public static string SearchForRuntimeAssemblyDirectory(IEnumerable<RemSpecialFolderValue> specialFolderValues, string assemblyName)
        {
            // Null when no matching assembly is found.
            return SearchForRuntimeAssembly(specialFolderValues, assemblyName)?.DirectoryName;
        }

        [Obsolete("SearchForRuntimeAssembly with appInstallationFolder")]
        public static FileInfo SearchForRuntimeAssembly(IEnumerable<RemSpecialFolderValue> specialFolderValues, string assemblyName)
        {
            // Order is priority, and the first directory holding an accepted .dll or .exe wins.
            // "." resolves against the process working directory, and the base directory against
            // the host.
            var searchDirs = new[]
                {
                    Path.Combine(SpecialFolder.ServerManagerDir.ToEnvironmentValue(), SpecialFolder.RuntimeVersion.ToEnvironmentValue()),
                    SpecialFolder.ServerManagerDir.ToEnvironmentValue(),
                    AppDomain.CurrentDomain.BaseDirectory,
                    ".",
                    SpecialFolder.ProjectDir.ToEnvironmentValue(),
                    Path.Combine(SpecialFolder.ServerManagerDir.ToEnvironmentValue(), "..", SpecialFolder.RuntimeVersion.ToEnvironmentValue(), "runtime.dotnet"),
                    Path.Combine(SpecialFolder.ServerManagerDir.ToEnvironmentValue(), "..", SpecialFolder.RuntimeVersion.ToEnvironmentValue(), "Runtime"),
                    SpecialFolder.RuntimeDebugDirectory.ToEnvironmentValue()
                };

            var properties = specialFolderValues.ToPathProperties();
            // The cast requires the RuntimeVersion value to be a string. With no RuntimeVersion
            // entry, the check below accepts any file that exists.
            var versionString = properties.Contains(SpecialFolder.RuntimeVersion) ? (string)properties[SpecialFolder.RuntimeVersion] : null;

            return SearchForAssembly(searchDirs, properties, assemblyName, fileInfo =>
                {
                    // AssemblyName.GetAssemblyName reads the file's metadata and throws for a file
                    // that is not a managed assembly; the exception leaves the search instead of
                    // moving on to the next directory.
                    var assemblyNameOfFile = AssemblyName.GetAssemblyName(fileInfo.FullName);
                    return versionString == null || assemblyNameOfFile.GetRuntimeVersion() == versionString;
                });
        }

        /// <summary>
        /// Uses the same version check as the obsolete overload, but searches the
        /// GetRuntimeSearchDirectories list for a single application folder.
        /// </summary>
        public static FileInfo SearchForRuntimeAssembly(IEnumerable<RemSpecialFolderValue> specialFolderValues, string appInstallationFolder, string assemblyName)
        {
            var searchDirs = GetRuntimeSearchDirectories(new[] { appInstallationFolder }).ToArray();
            var properties = specialFolderValues.ToPathProperties();
            var versionString = properties.Contains(SpecialFolder.RuntimeVersion) ? (string)properties[SpecialFolder.RuntimeVersion] : null;

            return SearchForAssembly(searchDirs, properties, assemblyName, fileInfo =>
            {
                var assemblyNameOfFile = AssemblyName.GetAssemblyName(fileInfo.FullName);
                return versionString == null || assemblyNameOfFile.GetRuntimeVersion() == versionString;
            });
        }

        /// <summary>
        /// Maps each application to its installation folder name through FolderNames before
        /// delegating.
        /// </summary>
        public static FileInfo FirstOrDefaultRuntimeAssembly(IEnumerable<RemSpecialFolderValue> specialFolderValues, RaldeRenApplications[] apps, string[] assemblyNames)
        {
            return FirstOrDefaultRuntimeAssembly(specialFolderValues, apps.Select(app => FolderNames[app]).ToArray(), assemblyNames);
        }

        /// <summary>
        /// Relies on FindRuntimeAssemblies being deferred, so names after the first one found are
        /// never searched.
        /// </summary>
        public static FileInfo FirstOrDefaultRuntimeAssembly(IEnumerable<RemSpecialFolderValue> specialFolderValues, string[] appInstallationFolders, string[] assemblyNames)
        {
            return FindRuntimeAssemblies(specialFolderValues, appInstallationFolders, assemblyNames).FirstOrDefault(fileInfo => fileInfo != null);
        }

        public static IEnumerable<FileInfo> FindRuntimeAssemblies(IEnumerable<RemSpecialFolderValue> specialFolderValues, RaldeRenApplications[] apps, string[] assemblyNames)
        {
            return FindRuntimeAssemblies(specialFolderValues, apps.Select(app => FolderNames[app]).ToArray(), assemblyNames);
        }

        public static IEnumerable<FileInfo> FindRuntimeAssemblies(IEnumerable<RemSpecialFolderValue> specialFolderValues, string[] appInstallationFolders, string[] assemblyNames)
        {
            var searchDirs = GetRuntimeSearchDirectories(appInstallationFolders).ToArray();
            var properties = specialFolderValues.ToPathProperties();
            var versionString = properties.Contains(SpecialFolder.RuntimeVersion) ? (string)properties[SpecialFolder.RuntimeVersion] : null;

            // A deferred Select: each name is searched only when enumerated. A name that is not
            // found yields null instead of being skipped, so the results stay aligned with
            // assemblyNames.
            return assemblyNames.Select(assemblyName => SearchForAssembly(searchDirs, properties, assemblyName, fileInfo =>
                {
                    var assemblyNameOfFile = AssemblyName.GetAssemblyName(fileInfo.FullName);
                    return versionString == null || assemblyNameOfFile.GetRuntimeVersion() == versionString;
                }));
        }

        /// <summary>
        /// Five fixed templates come first, then four per application folder in the given order.
        /// SearchForAssembly resolves them later; on Windows, where Path.Combine uses backslashes,
        /// GetAbsolutePath folds "..\" after ServerManagerDir into its parent.
        /// </summary>
        public static IEnumerable<string> GetRuntimeSearchDirectories(string[] appInstallationFolders)
        {
            yield return SpecialFolder.ServerManagerDir.ToEnvironmentValue();
            yield return Path.Combine(@".", SpecialFolder.RuntimeVersion.ToEnvironmentValue());
            yield return @".";
            yield return SpecialFolder.ProjectDir.ToEnvironmentValue();
            yield return SpecialFolder.RuntimeDebugDirectory.ToEnvironmentValue();

            foreach (var appInstallationFolder in appInstallationFolders)
            {
                yield return Path.Combine(@".", SpecialFolder.RuntimeVersion.ToEnvironmentValue(), appInstallationFolder);
                yield return Path.Combine(SpecialFolder.ServerManagerDir.ToEnvironmentValue(), "..", SpecialFolder.RuntimeVersion.ToEnvironmentValue(), appInstallationFolder);
                yield return Path.Combine(SpecialFolder.ServerManagerDir.ToEnvironmentValue(), "..", appInstallationFolder);
                yield return Path.Combine(SpecialFolder.ServerManagerDir.ToEnvironmentValue(), appInstallationFolder);
            }
        }

        /// <summary>
        /// Resolves each template with pathProperties and checks the directories in order. Within
        /// one directory the .dll is preferred; if a .dll exists but fails verifyAssembly, the .exe
        /// in that directory is not tried.
        /// </summary>
        public static FileInfo SearchForAssembly(string[] searchDirs, IDictionary pathProperties, string assemblyName, Func<FileInfo, bool> verifyAssembly = null)
        {
            foreach (var searchDir in searchDirs)
            {
                var formattedSerchDir = GetAbsolutePath(pathProperties, searchDir);
                var fileInfo = new FileInfo(Path.Combine(formattedSerchDir, assemblyName + ".dll"));
                if (fileInfo.Exists == false)
                    fileInfo = new FileInfo(Path.Combine(formattedSerchDir, assemblyName + ".exe"));
                if (fileInfo.Exists)
                {
                    if (verifyAssembly == null || verifyAssembly(fileInfo))
                        return fileInfo;
                }
            }
            return null;
        }


        /// <summary>
        /// Makes targetDirectory's files match sourceDirectory: target-only files are deleted,
        /// source-only files are copied and files in both are overwritten every time. With
        /// syncSubDirectories, only subfolders present in the source are recursed into, and folders
        /// that exist only in the target are left as they are.
        /// </summary>
        public static void SyncDirectories(string sourceDirectory, string targetDirectory, bool syncSubDirectories)
        {
            // A null argument raises ArgumentException, not ArgumentNullException.
            if (sourceDirectory == null)
                throw new ArgumentException("The argument sourceDirectory can't be null");

            if (targetDirectory == null)
                throw new ArgumentException("The argument targetDirectory can't be null");

            DirectoryInfo sourceDirectoryInfo = new DirectoryInfo(sourceDirectory);
            DirectoryInfo targetDirectoryInfo = new DirectoryInfo(targetDirectory);

            // If the source folder doesn't exist, throw an exception
            if (!sourceDirectoryInfo.Exists)
                throw new DirectoryNotFoundException("Source directory does not exists or could not be found: " + sourceDirectory);

            // If the destination folder doesn't exist, create it
            if (!targetDirectoryInfo.Exists)
                targetDirectoryInfo = Directory.CreateDirectory(targetDirectory);

            // Examine all files in directory and targetdirectory
            var allFilenames = new HashSet<string>(sourceDirectoryInfo.GetFiles().Concat(targetDirectoryInfo.GetFiles()).Select(f => f.Name));
            // Taking the union of names from both sides lets one loop handle deletions, additions
            // and overwrites.
            foreach (var filename in allFilenames)
            {
                var fileInSourceDir = sourceDirectoryInfo.GetFiles(filename).FirstOrDefault();
                var fileInTargetDir = targetDirectoryInfo.GetFiles(filename).FirstOrDefault();

                if ((fileInSourceDir == null) && (fileInTargetDir != null))
                    fileInTargetDir.Delete();
                else if ((fileInSourceDir != null) && (fileInTargetDir == null))
                    fileInSourceDir.CopyTo(Path.Combine(targetDirectoryInfo.FullName, fileInSourceDir.Name));
                else if ((fileInSourceDir != null) && (fileInTargetDir != null))
                        fileInSourceDir.CopyTo(fileInTargetDir.FullName, true);
            }

            // Process directories recursive
            if (syncSubDirectories)
                foreach (DirectoryInfo d in sourceDirectoryInfo.GetDirectories())
                    SyncDirectories(d.FullName, Path.Combine(targetDirectory, d.Name), true);
        }
    }
}
