/*
 * Locates, reads and writes the product's settings under HKEY_LOCAL_MACHINE\SOFTWARE in the 32-bit
 * registry view, and lists installed runtime and driver versions. Key paths are built from
 * constant names and format strings, where {0} is the product version and {1} a project name. An
 * instance carries ProductVersion and a readWriteAccess flag. With write access, the private
 * CreateOrOpen chain builds any missing keys level by level and disposes each parent as it goes;
 * without it, keys are opened read-only and come back null when absent. The static communication
 * settings come from the RaldeRen key on Windows and from
 * GlobalPropertyConfig<CommunicationSettings> on Unix. Each returned RegistryKey belongs to the
 * caller, who must dispose it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using RaldeRen.Communication;
using RaldeRen.Diagnostics;

namespace RaldeRen.Runtime.Shared
{
    /// <summary>
    /// Instance members need ProductVersion and follow the readWriteAccess mode chosen at
    /// construction. Static members read fixed paths and depend on neither.
    /// </summary>
    public class TorrerelRegistryKeys
    {

        #region ProjectType enumeration

        /// <summary>
        /// RegisterProject and ChangeProjectRegistration store projectType.ToString(), so the
        /// member name, not its number, is written to the registry, and renaming a member changes
        /// what later registrations write. Single through PlugInConfiguration take 0 to 8
        /// implicitly, and Controller through Invalid are pinned to 10 to 15.
        /// </summary>
        public enum ProjectType
        {
            Single,
            Client,
            Server,
            Unknown,
            Group,
            SingleShell,
            PlugIn,
            SystemPlugIn,
            PlugInConfiguration,

            /// <summary>
            /// The standard (single station) project, as older entries name it.
            /// </summary>
            Standard = Single,

            WPF,

            Controller = 10,
            Device = 11,
            WinCE = 12,
            UnknownTypeLibrary = 13,
            PendingLicense = 14,
            Invalid = 15,
        }

        #endregion

        #region Constants for registry keys

        /// <summary>
        /// The *Value constants name registry values inside a key. The *Path and *Name constants
        /// further down locate the keys themselves.
        /// </summary>
        public const string UiTypeValue = "UIType";
        public const string DesignerTypeValue = "DesignerType";
        /// <summary>
        /// An Obsolete attribute with error set to true turns any use into a compile error, so
        /// these aliases only point callers to the new names at build time.
        /// </summary>
        [Obsolete("Use RaldeRenKeyPath", true)]
        public static string _RaldeRenKey { get { return RaldeRenKeyPath; } }
        [Obsolete("Use ProductKeyPath", true)]
        public static string _ProductKey { get { return ProductKeyPath; } }

        [Obsolete("Use ProjectsKeyPath", true)]
        public static string _ProjectsKey { get { return ProjectsKeyPath; } }

        [Obsolete("Use ProjectKeyPath", true)]
        public static string _ProjectKey { get { return ProjectKeyPath; } }

        [Obsolete("Use CommonSystemKeyPath", true)]
        public static string _CommonSystemKey { get { return CommonSystemKeyPath; } }

        /// <summary>
        /// GetSybeRenMainDirectory reads this value from the key at TorrerelKeyPath.
        /// </summary>
        public const string MainDirectoryValue = "VW7MAINDIR";

        [Obsolete("Use ManagerDirectoryValue", true)]
        public static string _ManagerDirectoryValue { get { return ManagerDirectoryValue; } }

        /// <summary>
        /// Read from the versioned Common\System key by GetRaldeRenManagerDirectory.
        /// </summary>
        public const string ManagerDirectoryValue = "RaldeRenManagerPath";
        /// <summary>
        /// GetDbVersion reads this from Common\System. DirectoryValue below is read from the
        /// product key and written into each project key.
        /// </summary>
        public const string DbVersionValue = "DbVersion";
        public const string DirectoryValue = "Path";
        public const string ProductTypeValue = "ProductType";

        [Obsolete("Use DirectoryValue", true)]
        public static string _DirectoryValue { get { return DirectoryValue; } }

        [Obsolete("Use ProductTypeValue", true)]
        public static string _ProductTypeValue { get { return ProductTypeValue; } }

        [Obsolete("Use ProjectTypeValue", true)]
        public static string _ProjectType { get { return ProjectTypeValue; } }

        public const string ProjectTypeValue = "ProjectType";
        public const string ProjectFileTypeValue = "ProjectFileType";

        [Obsolete("Use ProjectFileTypeValue", true)]
        public static string _ProjectFileTypeValue { get { return ProjectFileTypeValue; } }

        [Obsolete("Do not use this entry!", true)]
        public static string _ProjectVersion { get { return "MelveLorVersion"; } }

        public const string ApplicationTypeValue = "ApplicationType";

        [Obsolete("Use ApplicationTypeValue", true)]
        public static string _ApplicationType { get { return ApplicationTypeValue; } }

        [Obsolete("Use RuntimeManagerSubPath", true)]
        public static string _RuntimeManagerSubPath { get { return RuntimeManagerSubPath; } }

        /// <summary>
        /// Stored directly under RaldeRenKeyPath, which has no version segment, so a single value
        /// serves every product version.
        /// </summary>
        public const string UseNamedPipesValue = "UseNamedPipes";

        [Obsolete("Use UseNamedPipesValue", true)]
        public static string _UseNamedPipesValue { get { return UseNamedPipesValue; } }

        public const string LocalTcpPortValue = "LocalTcpPort";


        [Obsolete("Use LocalTcpPortValue", true)]
        public static string _LocalTcpPortValue { get { return LocalTcpPortValue; } }

        /// <summary>
        /// Both timeouts are stored as integer milliseconds and are turned into a TimeSpan by
        /// GetConnectionTimeout and GetSendCommandTimeout.
        /// </summary>
        public const string ConnectionTimeoutValue = "ConnectionTimeout";

        public const string SendCommandTimeoutValue = "SendCommandTimeout";

        /// <summary>
        /// Read from the unversioned RaldeRen key. When the value is missing, the caller's default
        /// is used.
        /// </summary>
        public const string MaxInitialConnectsValue = "MaxInitialConnects";

        public const string MaxReconnectsValue = "MaxReconnects";

        public const string RunSingleAsClientServerValue = "RunSingleAsClientServer";

        /// <summary>
        /// These two are read from the versioned Common\System key, so their value depends on
        /// ProductVersion.
        /// </summary>
        public const string TerminateRunningManagerValue = "TerminateRunningManager";
        public const string WaitForRaldeRenManagerToExitValue = "WaitForRaldeRenManagerToExit";

        #endregion

        #region Registry path key constants

        /// <summary>
        /// Const concatenation is resolved at compile time, and C# allows these paths to refer to
        /// the name constants declared further down.
        /// </summary>
        public const string TorrerelKeyPath = @"SOFTWARE\" + TorrerelKeyName;
        public const string RaldeRenKeyPath = TorrerelKeyPath + @"\" + RaldeRenKeyName;
        /// <summary>
        /// For example, a product version of "7.0" makes ProductKeyPath resolve to
        /// SOFTWARE\TORREREL GmbH\RaldeRen\7.0.
        /// </summary>
        public const string ProductKeyPath = RaldeRenKeyPath + @"\{0}";
        /// <summary>
        /// ProjectKeyPath needs both arguments. For example, version "7.0" and project "Demo" give
        /// SOFTWARE\&lt;TorrerelKeyName&gt;\RaldeRen\7.0\Projects\Demo.
        /// </summary>
        public const string ProjectsKeyPath = ProductKeyPath + @"\" + ProjectsKeyName;
        public const string ProjectKeyPath = ProjectsKeyPath + @"\{1}";
        /// <summary>
        /// CommonSystemKeyPath takes only {0}, which gives SOFTWARE\TORREREL
        /// GmbH\RaldeRen\{version}\Common\System.
        /// </summary>
        public const string CommonSystemKeyPath = ProductKeyPath + @"\" + CommonKeyName + @"\" + SystemKeyName;
        /// <summary>
        /// A relative path that GetSybeRenServerManagerDirectory joins onto the main directory with
        /// Path.Combine.
        /// </summary>
        public const string RuntimeManagerSubPath = @"RaldeRen 7\Runtime";

        [Obsolete("Use TorrerelKeyPath", true)]
        public static string _TorrerelKey { get { return TorrerelKeyPath; } }

        [Obsolete("Use MainDirectoryValue", true)]
        public static string _MainDirectoryValue { get { return MainDirectoryValue; } }

        #endregion

        #region Registry key name constants

        public const string TorrerelKeyName = "TORREREL GmbH";
        public const string RaldeRenKeyName = "RaldeRen";
        public const string ProjectsKeyName = "Projects";
        public const string CommonKeyName = "Common";

        public const string SystemKeyName = "System";

        #endregion

        #region OLD Registry constants

        /// <summary>
        /// GetBundleVersion compares this against every entry of each uninstall key's
        /// BundleUpgradeCode multi-string value.
        /// </summary>
        public const string BundleUpgradeCode = "{1BB54499-7FF4-467B-8536-F68236CAFF95}";
        /// <summary>
        /// Reached through the 32-bit view, so on 64-bit Windows the redirected 32-bit uninstall
        /// entries are the ones enumerated.
        /// </summary>
        public const string UninstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        #endregion

        #region Static methods implemented by external classes

        /// <summary>
        /// Reads one value from the project key and converts it to T. The default is used when the
        /// key is missing, or when the value is missing or null after conversion.
        /// </summary>
        [SupportedOSPlatform("Windows")]
        public T GetProjectValue<T>(string projectName, string valueName, T defaultValue = default)
        {
            // Returns before any registry call on Unix, even though the method is marked
            // Windows-only.
            if (Environment.OSVersion.Platform == PlatformID.Unix) return defaultValue;
            T value;
            using (RegistryKey key = GetProjectKey(projectName))
            {
                // GetValue returns defaultValue when the value is absent, and Convert.ChangeType
                // then parses stored strings. For example, a string "42" read with T=int gives 42.
                // A value that cannot convert makes ChangeType throw, and nothing here catches
                // that.
                value = key == null ? defaultValue : (T)Convert.ChangeType(key.GetValue(valueName, defaultValue), typeof(T));
                // A null can only occur for reference or nullable T, so this line affects only
                // those types.
                value = value != null ? value : defaultValue;
            }
            return value;
        }

        [SupportedOSPlatform("Windows")]
        public static string GetSybeRenMainDirectory()
        {
            // On Unix this returns null. On Windows a missing Torrerel key leaves key null, and
            // the following call receives that null.
            if (Environment.OSVersion.Platform == PlatformID.Unix) return default;
            using RegistryKey key = OpenTorrerelKey();
            return key.GetStringValue(MainDirectoryValue);
        }

        #endregion

        #region Internal (local) properties

        /// <summary>
        /// Fills the {0} placeholder and names the product key. It is only set by the constructors,
        /// so it stays fixed for the instance's lifetime.
        /// </summary>
        public string ProductVersion { get; private set; }

        #endregion

        #region Constructor(s)

        /// <summary>
        /// This constructor leaves readWriteAccess false, so instance lookups open keys read-only
        /// and never create them.
        /// </summary>
        public TorrerelRegistryKeys(string productVersion)
        {
            ProductVersion = productVersion;
        }

        public TorrerelRegistryKeys(string productVersion, bool readWriteAccess) : this(productVersion)
        {
            // When true, GetProjectKey, GetRaldeRenProductKey and GetRaldeRenCommonSystemKey
            // create missing keys instead of returning null.
            this.readWriteAccess = readWriteAccess;
        }

        #endregion

        #region Static methods

        [Obsolete("Use OpenHKeyLocalMachineX68 instead", true)]
        public static RegistryKey HKeyLocalMachineX68 { get { return OpenHKeyLocalMachineX68(); } }

        [Obsolete("Use OpenTorrerelKey instead", true)]
        public static RegistryKey TorrerelKey { get { return OpenTorrerelKey(); } }

        [Obsolete("Use OpenRaldeRenKey instead", true)]
        public static RegistryKey RaldeRenKey { get { return OpenRaldeRenKey(); } }

        /// <summary>
        /// Without error set to true, these two give only a compiler warning, so existing callers
        /// still build.
        /// </summary>
        [Obsolete("Use GetUseNamedPipes instead")]
        public static bool UseNamedPipes { get { return GetUseNamedPipes(); } }

        [Obsolete("Use GetLocalTcpPort instead")]
        public static int? LocalTcpPort { get { return GetLocalTcpPort(); } }

        /// <summary>
        /// Opens HKLM in the 32-bit view, so on 64-bit Windows reads under SOFTWARE are redirected
        /// to WOW6432Node. The caller disposes the result.
        /// </summary>
        [SupportedOSPlatform("Windows")]
        public static RegistryKey OpenHKeyLocalMachineX68()
        {
            return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
        }

        /// <summary>
        /// The base key is disposed on return, while the subkey keeps its own handle. The result is
        /// null when the path does not exist.
        /// </summary>
        [SupportedOSPlatform("Windows")]
        public static RegistryKey OpenTorrerelKey()
        {
            using RegistryKey hklm = OpenHKeyLocalMachineX68();
            return hklm?.OpenSubKey(TorrerelKeyPath);
        }

        [SupportedOSPlatform("Windows")]
        public static RegistryKey OpenRaldeRenKey()
        {
            using RegistryKey hklm = OpenHKeyLocalMachineX68();
            return hklm?.OpenSubKey(RaldeRenKeyPath);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Rejects both null and empty, because either would break the key name built from
        /// ProductVersion.
        /// </summary>
        private void AssertProductVersionIsSet()
        {
            if (string.IsNullOrEmpty(ProductVersion))
            {
                throw new InvalidOperationException("Product version must bei set!");
            }
        }

        /// <summary>
        /// Start of the create chain. Opening SOFTWARE writable needs write rights on HKLM, and
        /// CreateSubKey opens an existing key or creates a new one, so repeated calls are harmless.
        /// </summary>
        [SupportedOSPlatform("Windows")]
        private RegistryKey CreateOrOpenTorrerelKeyPath()
        {
            using RegistryKey hklm = OpenHKeyLocalMachineX68();
            using RegistryKey regSoftware = hklm?.OpenSubKey("SOFTWARE", true);
            return regSoftware?.CreateSubKey(TorrerelKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree);
        }

        [SupportedOSPlatform("Windows")]
        private RegistryKey CreateOrOpenRaldeRenKey()
        {
            using RegistryKey regTorrerel = CreateOrOpenTorrerelKeyPath();
            return regTorrerel?.CreateSubKey(RaldeRenKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree);
        }

        /// <summary>
        /// Uses ProductVersion itself as the key name, which is why every public caller asserts it
        /// first.
        /// </summary>
        [SupportedOSPlatform("Windows")]
        private RegistryKey CreateOrOpenProductKey()
        {
            using RegistryKey regRaldeRen = CreateOrOpenRaldeRenKey();
            return regRaldeRen?.CreateSubKey(ProductVersion, RegistryKeyPermissionCheck.ReadWriteSubTree);
        }

        [SupportedOSPlatform("Windows")]
        private RegistryKey CreateOrOpenProjectsKey()
        {
            using RegistryKey regProduct = CreateOrOpenProductKey();
            return regProduct?.CreateSubKey(ProjectsKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree);
        }

        /// <summary>
        /// The project name becomes the key name directly, so a name with a backslash would create
        /// nested keys.
        /// </summary>
        [SupportedOSPlatform("Windows")]
        private RegistryKey CreateOrOpenProjectKey(string projectName)
        {
            using RegistryKey regProjects = CreateOrOpenProjectsKey();
            return regProjects?.CreateSubKey(projectName, RegistryKeyPermissionCheck.ReadWriteSubTree);
        }

        /// <summary>
        /// Common sits beside Projects under the product key, and System sits below it.
        /// </summary>
        [SupportedOSPlatform("Windows")]
        private RegistryKey CreateOrOpenCommonKey()
        {
            using RegistryKey regProduct = CreateOrOpenProductKey();
            return regProduct?.CreateSubKey(CommonKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree);
        }

        [SupportedOSPlatform("Windows")]
        private RegistryKey CreateOrOpenSystemKey()
        {
            using RegistryKey regCommon = CreateOrOpenCommonKey();
            return regCommon?.CreateSubKey(SystemKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree);
        }

        #endregion

        #region Common methods

        [SupportedOSPlatform("Windows")]
        public RegistryKey GetRaldeRenProductKey()
        {
            // An empty version would turn the formatted path into the RaldeRen key itself, so it is
            // rejected up front.
            AssertProductVersionIsSet();
            // In write mode the whole chain down to the product key is created if missing.
            // Otherwise the key is opened read-only and is null when absent.
            if (readWriteAccess)
            {
                return CreateOrOpenProductKey();
            }
            using RegistryKey hklm = OpenHKeyLocalMachineX68();
            return hklm?.OpenSubKey(string.Format(ProductKeyPath, ProductVersion), readWriteAccess);
        }

        [SupportedOSPlatform("Windows")]
        public RegistryKey GetProjectKey(string projectName)
        {
            AssertProductVersionIsSet();
            if (readWriteAccess)
            {
                // A SecurityException raised while creating the key is swallowed here, so the
                // method falls back to opening the existing key below.
                try
                {
                    return CreateOrOpenProjectKey(projectName);
                }
                catch (System.Security.SecurityException)
                {
                }
            }
            using RegistryKey hklm = OpenHKeyLocalMachineX68();
            // On this fallback path, the open still requests write access whenever readWriteAccess
            // is true. In read-only mode it returns null if the project is not registered.
            return hklm?.OpenSubKey(string.Format(ProjectKeyPath, ProductVersion, projectName), readWriteAccess);
        }

        [SupportedOSPlatform("Windows")]
        public RegistryKey GetProjectsKey()
        {
            // Delegates to the overload below, using the mode chosen at construction.
            return GetProjectsKey(readWriteAccess);
        }

        [SupportedOSPlatform("Windows")]
        public RegistryKey GetProjectsKey(bool writeAccess)
        {
            AssertProductVersionIsSet();
            // Writers such as RegisterProject pass true explicitly, so they create the chain
            // whatever the instance mode. Exceptions from that chain are not caught.
            if (writeAccess)
            {
                return CreateOrOpenProjectsKey();
            }
            using RegistryKey hklm = OpenHKeyLocalMachineX68();
            return hklm?.OpenSubKey(string.Format(ProjectsKeyPath, ProductVersion), writeAccess);
        }

        [SupportedOSPlatform("Windows")]
        public RegistryKey GetRaldeRenCommonSystemKey()
        {
            AssertProductVersionIsSet();
            if (readWriteAccess)
            {
                try
                {
                    // Same pattern as GetProjectKey: a SecurityException while creating keys drops
                    // through to a plain open of the formatted path.
                    return CreateOrOpenSystemKey();
                }
                catch (System.Security.SecurityException)
                {
                }
            }
            using RegistryKey hklm = OpenHKeyLocalMachineX68();
            return hklm?.OpenSubKey(string.Format(CommonSystemKeyPath, ProductVersion), readWriteAccess);
        }

        [SupportedOSPlatform("Windows")]
        [Obsolete("Use GetSybeRenMainDirectory() instead and append the correct subpath to the ServerManager. As of 2024-2, the ServerManager is installed in a different directory than the one returned here.", true)]
        public static string GetSybeRenServerManagerDirectory()
        {
            using RegistryKey key = OpenTorrerelKey();
            // Null when either the key or the value is missing, which gives null below instead of
            // a combined path.
            string sybeRenDir = key?.GetStringValue(MainDirectoryValue);
            if (sybeRenDir != null)
            {
                // For example, a main directory D:\App gives D:\App\RaldeRen 7\Runtime.
                return Path.Combine(sybeRenDir, RuntimeManagerSubPath);
            }
            return null;
        }

        [SupportedOSPlatform("Windows")]
        public string GetRaldeRenManagerDirectory()
        {
            using RegistryKey key = GetRaldeRenCommonSystemKey();
            // In write mode this read still creates Common\System when it is missing.
            return key?.GetStringValue(ManagerDirectoryValue);
        }

        [SupportedOSPlatform("Windows")]
        public string GetDbVersion()
        {
            string dbVersion;
            // Only Win32NT reads the registry; every other platform gets null.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                using RegistryKey key = GetRaldeRenCommonSystemKey();
                dbVersion = key?.GetStringValue(DbVersionValue);
            }
            else
            {
                return null;
            }
            return dbVersion;
        }

        [SupportedOSPlatform("Windows")]
        public string GetRaldeRenProductDirectory()
        {
            using RegistryKey key = GetRaldeRenProductKey();
            // Reads DirectoryValue from the versioned product key, or gives null when the key or
            // value is absent.
            return key?.GetStringValue(DirectoryValue);
        }

        [SupportedOSPlatform("Windows")]
        public bool RegisterProject(string projectName, string projectDirectory, ProjectType projectType)
        {
            // This creates every missing level up to Projects. A permission failure there
            // propagates to the caller instead of returning false.
            using (RegistryKey key = GetProjectsKey(true))
            {
                if (key == null)
                {
                    return false;
                }

                using (RegistryKey projectKey =
                    key.CreateSubKey(projectName, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    if (projectKey == null)
                    {
                        return false;
                    }

                    projectKey.SetValue(DirectoryValue, projectDirectory, RegistryValueKind.String);
                    // Existing Path and ProjectType values are overwritten, so registering again
                    // simply updates the entry.
                    projectKey.SetValue(ProjectTypeValue, projectType.ToString());
                }
            }
            return true;
        }

        [SupportedOSPlatform("Windows")]
        public string ChangeProjectRegistration(string projectName, string projectDirectory, ProjectType projectType)
        {
            using RegistryKey key = GetProjectsKey(true);
            if (key == null)
            {
                return null;
            }

            using RegistryKey projectKey =
                key.CreateSubKey(projectName, RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (projectKey == null)
            {
                return null;
            }

            // Returns the previous directory. It is an empty string when the project key was just
            // created or had no Path value, and null only when the keys could not be obtained.
            string oldProjectDir = projectKey.GetStringValue(DirectoryValue, string.Empty);
            projectKey.SetValue(DirectoryValue, projectDirectory, RegistryValueKind.String);
            projectKey.SetValue(ProjectTypeValue, projectType.ToString());
            return oldProjectDir;
        }

        [SupportedOSPlatform("Windows")]
        public bool RemoveProjectRegistration(string projectName)
        {
            try
            {
                using RegistryKey key = GetProjectsKey(true);
                if (key == null)
                {
                    return false;
                }

                // DeleteSubKeyTree throws when the project subkey does not exist. That exception
                // lands in the catch below, so removing an unknown project gives false.
                key.DeleteSubKeyTree(projectName);
                return true;
            }
            catch (Exception)
            {
                // Every exception gives false, including a missing write permission while the
                // Projects chain is being created.
                return false;
            }
        }

        /// <summary>
        /// Has no Windows-only attribute; it is guarded at run time by the Unix check instead.
        /// </summary>
        public static bool GetUseNamedPipes()
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                return GlobalPropertyConfig<CommunicationSettings>.Instance.UseNamedPipes;
            }
            using RegistryKey hklm = OpenHKeyLocalMachineX68();
            using RegistryKey key = hklm?.OpenSubKey(RaldeRenKeyPath);
            // The default is true both when the value is absent and when the RaldeRen key itself is
            // missing.
            return key?.GetBoolValue(UseNamedPipesValue, true) ?? true;
        }

        public static int? GetLocalTcpPort()
        {
            int? value;
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // On Unix a missing configured port falls back to Constants.DefaultTcpPort. On
                // Windows the result stays null when the key or value is absent, so callers there
                // must handle null.
                value = (GlobalPropertyConfig<CommunicationSettings>.Instance.LocalTcpPort ?? Constants.DefaultTcpPort);
            }
            else
            {
                using RegistryKey hklm = OpenHKeyLocalMachineX68();
                using RegistryKey key = hklm?.OpenSubKey(RaldeRenKeyPath);
                value = key?.GetNullableIntValue(LocalTcpPortValue);
            }
            return value;
        }

        public static TimeSpan GetConnectionTimeout(TimeSpan defaultConnectTimeout)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                return GlobalPropertyConfig<CommunicationSettings>.Instance.ConnectionTimeout ?? defaultConnectTimeout;
            }
            using RegistryKey key = OpenRaldeRenKey();
            int? value = key?.GetNullableIntValue(ConnectionTimeoutValue);
            // The stored value is in milliseconds: 5000 gives five seconds. When it is absent, the
            // default's TotalMilliseconds round-trips to the same TimeSpan.
            return TimeSpan.FromMilliseconds(value ?? defaultConnectTimeout.TotalMilliseconds);
        }

        public static TimeSpan GetSendCommandTimeout(TimeSpan defaultCommandTimeout)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                return GlobalPropertyConfig<CommunicationSettings>.Instance.SendCommandTimeout ?? defaultCommandTimeout;
            }
            using RegistryKey key = OpenRaldeRenKey();
            int? value = key?.GetNullableIntValue(SendCommandTimeoutValue);
            // Same millisecond conversion and fallback as GetConnectionTimeout, applied to the
            // command timeout value.
            return TimeSpan.FromMilliseconds(value ?? defaultCommandTimeout.TotalMilliseconds);
        }

        public static int GetMaxInitialConnects(int defaultValue)
        {
            int? value;
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                value = GlobalPropertyConfig<CommunicationSettings>.Instance.MaxInitialConnects;
            }
            else
            {
                using RegistryKey key = OpenRaldeRenKey();
                value = key?.GetNullableIntValue(MaxInitialConnectsValue);
            }
            // The default applies both when the configured Unix setting is null and when the
            // Windows key or value is missing.
            return value ?? defaultValue;
        }

        public static int GetMaxReconnects(int defaultValue)
        {
            int? value;
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                value = GlobalPropertyConfig<CommunicationSettings>.Instance.MaxReconnects;
            }
            else
            {
                using RegistryKey key = OpenRaldeRenKey();
                value = key?.GetNullableIntValue(MaxReconnectsValue);
            }
            // Same fallback rule as GetMaxInitialConnects: a null from either source gives the
            // caller's default.
            return value ?? defaultValue;
        }

        public bool GetTerminateRunningManager()
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                return false;
            }
            using RegistryKey key = GetRaldeRenCommonSystemKey();
            // False is returned both when the value is absent and when Common\System cannot be
            // opened.
            return key?.GetBoolValue(TerminateRunningManagerValue, false) ?? false;
        }

        public int? GetWaitForRaldeRenManagerToExit()
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // On Unix this gives 0, whereas on Windows an absent value gives null, so callers
                // see two different "not set" results.
                return 0;
            }
            int? value;
            using (RegistryKey key = GetRaldeRenCommonSystemKey())
            {
                value = key?.GetNullableIntValue(WaitForRaldeRenManagerToExitValue);
            }
            return value;
        }

        /// <summary>
        /// Builds displayVersion as "&lt;ReleaseBuildCount&gt; / &lt;DisplayVersion&gt;". For
        /// example, "123" and "7.0.5" give "123 / 7.0.5". Returns true only when an uninstall entry
        /// carries the bundle upgrade code.
        /// </summary>
        public static bool GetBundleVersion(out string displayVersion, out string displayName)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                displayVersion = string.Empty;
                displayName = string.Empty;
                return false;
            }
            displayVersion = string.Empty;
            displayName = string.Empty;

            using RegistryKey hklm = OpenHKeyLocalMachineX68();
            // Being static, this always formats the product path with "7.0" instead of an
            // instance's ProductVersion.
            using (RegistryKey productKey = hklm?.OpenSubKey(string.Format(ProductKeyPath, "7.0"), false))
            {
                if (productKey != null)
                {
                    displayVersion = productKey.GetStringValue("ReleaseBuildCount", string.Empty) + " / ";
                }
            }

            using RegistryKey uninstallKey = hklm?.OpenSubKey(UninstallPath, false);
            if (uninstallKey == null)
            {
                return false;
            }

            foreach (string subKeyName in uninstallKey.GetSubKeyNames())
            {
                using RegistryKey appKey = uninstallKey.OpenSubKey(subKeyName);
                // The cast succeeds only for a multi-string value. A single string or a missing
                // value gives null, and that entry is skipped.
                var bundleUpgradeCodes = appKey?.GetValue("BundleUpgradeCode") as string[];
                // Comparing with != true treats a null array the same as no match.
                if (bundleUpgradeCodes?.Any(sv => sv == BundleUpgradeCode) != true)
                {
                    continue;
                }
                // The first matching entry wins, and its DisplayVersion is appended after any
                // ReleaseBuildCount prefix.
                displayVersion += appKey.GetStringValue("DisplayVersion", string.Empty);
                displayName = appKey.GetStringValue("DisplayName", string.Empty);
                return true;
            }
            // When nothing matches, displayVersion may still hold the "<count> / " prefix, even
            // though false is returned.
            return false;
        }

        public static string[] GetInstalledRuntimeVersions()
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                return Array.Empty<string>();
            }
            var list = new List<string>();
            using RegistryKey hklm = OpenHKeyLocalMachineX68();
            // Each subkey of the RaldeRen key is checked as a possible installed version.
            using (RegistryKey raldeRen = hklm.OpenSubKey(RaldeRenKeyPath, false))
            {
                if (raldeRen != null)
                {
                    foreach (string subKeyName in raldeRen.GetSubKeyNames())
                    {
                        using RegistryKey productKey = raldeRen.OpenSubKey(subKeyName, false);
                        if (productKey != null)
                        {
                            // The trailing number of the full key name is taken as the version,
                            // for example "...\RaldeRen\7.0" gives "7.0" and "...\Foo" gives no
                            // match.
                            Match m = Regex.Match(productKey.Name, @"(\d+(\.\d+)?)$");
                            if (m.Success)
                            {
                                string version = m.Groups[1].Value;
                                // Only version keys with a BundleInstalledVersion value are
                                // listed; other keys are silently skipped.
                                string installedVersion = productKey.GetStringValue("BundleInstalledVersion", null);
                                if (installedVersion != null)
                                {
                                    var result = new StringBuilder(version);
                                    string servicePack = productKey.GetStringValue("ServicePack", null);
                                    if (servicePack != null)
                                    {
                                        result.Append($" {servicePack}");
                                    }
                                    // For example, version "7.0" with ServicePack "SP1" and
                                    // BundleInstalledVersion "7.0.1" gives "7.0 SP1 (7.0.1)".
                                    result.Append($" ({installedVersion})");
                                    list.Add(result.ToString());
                                }
                            }
                        }
                    }
                }
                // Empty when the RaldeRen key is missing or no subkey qualifies.
                return list.ToArray();
            }
        }

        public static string[] GetInstalledDriverVersions()
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                return Array.Empty<string>();
            }
            var list = new List<string>();
            using RegistryKey hklm = OpenHKeyLocalMachineX68();
            using RegistryKey uninstall = hklm.OpenSubKey(UninstallPath, false);
            if (uninstall != null)
            {
                foreach (string subKeyName in uninstall.GetSubKeyNames())
                {
                    using RegistryKey app = uninstall.OpenSubKey(subKeyName);
                    // Missing values read as empty strings, so entries without a DisplayName are
                    // skipped by the check below.
                    string displayName = app.GetStringValue("DisplayName", string.Empty);
                    string version = app.GetStringValue("DisplayVersion", string.Empty);
                    // This matches any DisplayName containing "RaldeRen" followed later by
                    // "Driver", for example "RaldeRen S7 Driver".
                    if (!string.IsNullOrEmpty(displayName) && Regex.IsMatch(displayName, "RaldeRen.*Driver"))
                    {
                        var result = new StringBuilder(displayName);
                        // The pattern is case-sensitive, and a missing DisplayVersion still
                        // produces an entry ending in " ()".
                        result.Append($" ({version})");
                        list.Add(result.ToString());
                    }
                }
            }
            return list.ToArray();
        }

        #endregion

        #region Local variables

        /// <summary>
        /// Defaults to false and is set only by the two-argument constructor, so the mode is fixed
        /// for the instance.
        /// </summary>
        private bool readWriteAccess;

        #endregion
    }
}
