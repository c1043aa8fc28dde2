/*
 * Wires optional OEM plug-ins into the server manager: a device-information provider whose entries
 * are reported as RemDeviceInformationEntry arrays, a factory for user identities, and security
 * switches read from the provider that override the authentication service and the SslEnabled and
 * TcpEnabled communication flags. Implementations come either from a generic type argument or from
 * an assembly file. The file's public key token must appear in a fixed table of known tokens
 * before the assembly is loaded and scanned for the first type implementing the requested
 * interface. Registered callbacks create a fresh provider on each use, and GetDeviceInfosAsync or
 * SetOemAuthenticationConfig disposes it when done. Loading failures are logged or swallowed, and
 * the registration or setting that would have used the plug-in is left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using RaldeRen.Communication.Authorization;
using RaldeRen.Diagnostics;
using RaldeRen.Oem;
using RaldeRen.ProjectDeployment;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ServerManager
{
    public static class OemDeviceInfoExtensions
    {
        /// <summary>
        /// A new T is created on every enumeration because GetDeviceInfosAsync disposes the
        /// instance it is given. Returns the same application so calls can be chained.
        /// </summary>
        public static ServerManagerApplication AddOemDeviceInfo<T>(this ServerManagerApplication serverManagerApplication) where T : IOemDeviceInfo, new()
        {
            serverManagerApplication.ServerProjectManager.SetEnumOemDeviceInformationEntriesAsyncFunc(async () => await GetDeviceInfosAsync(new T()));
            return serverManagerApplication;
        }

        /// <summary>
        /// Creates one T, applies its security switches to the settings and disposes it. Returns
        /// the same settings object for chaining.
        /// </summary>
        public static ServerManagerSettings UpdateOemSecurityConfig<T>(this ServerManagerSettings settings) where T : IOemDeviceInfo, new()
        {
            SetOemAuthenticationConfig(settings, new T());
            return settings;
        }

        /// <summary>
        /// The registered factory returns a new T on every call, so no identity instance is shared
        /// between users.
        /// </summary>
        public static ServerManagerApplication AddOemUserAuthentication<T>(this ServerManagerApplication serverManagerApplication) where T : IUserIdentity, new()
        {
            serverManagerApplication.ServerProjectManager.SetCreateNewUserIdentityFunc(() => new T());
            return serverManagerApplication;
        }

        /// <summary>
        /// Each switch overrides the existing setting only when the provider supplies a valid
        /// boolean for it. A missing or unparsable entry leaves that setting as it was.
        /// </summary>
        internal static void SetOemAuthenticationConfig(this ServerManagerSettings settings, IOemDeviceInfo oemDeviceInfo)
        {
            // The using statement disposes the provider after the reads when it implements
            // IDisposable; for other providers the expression is null and nothing is disposed.
            using (oemDeviceInfo as IDisposable)
            {
                // TryGetConfig blocks until the asynchronous lookup finishes, so the three
                // switches are read one after another.
                if (oemDeviceInfo.TryGetConfig(OemDeviceSecurityConfiguration.IsAuthenticationServiceEnabled, out var enableAuthenticationService))
                {
                    settings.EnableAuthenticationService(enableAuthenticationService, true);
                }

                if (oemDeviceInfo.TryGetConfig(OemDeviceSecurityConfiguration.IsSecureCommunicationEnabled, out var enableSecureCommunication))
                {
                    settings.Communication.SslEnabled = enableSecureCommunication;
                }

                if (oemDeviceInfo.TryGetConfig(OemDeviceSecurityConfiguration.IsUnsecureCommunicationEnabled, out var enableUnsecureCommunication))
                {
                    settings.Communication.TcpEnabled = enableUnsecureCommunication;
                }
            }
        }

        /// <summary>
        /// The assembly path comes from OemUserAuthenticationAssembly, and that assembly is
        /// searched for an IOemDeviceInfo implementation. Any exception, including one from reading
        /// the assembly file, is swallowed and leaves the settings unchanged.
        /// </summary>
        public static void UpdateOemAuthenticationConfig(this ServerManagerSettings settings)
        {
            try
            {
                // Activator.CreateInstance needs a public parameterless constructor. A null path,
                // an unknown public key token or no implementing type skips the update.
                if (settings.OemUserAuthenticationAssembly is { } oemDeviceInfoAssemblyName && TryGetTypeFromOemAssembly<IOemDeviceInfo>(oemDeviceInfoAssemblyName, out var oemDeviceInfoType) && Activator.CreateInstance(oemDeviceInfoType) is IOemDeviceInfo oemDeviceInfo)
                {
                    SetOemAuthenticationConfig(settings, oemDeviceInfo);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Nothing is registered when no matching assembly or IUserIdentity implementation is
        /// found, so the previously registered factory stays in effect.
        /// </summary>
        internal static void UpdateOemUserAuthentication(this ServerManagerApplication serverManagerApplication)
        {
            try
            {
                if (!TryGetTypeFromOemAssembly<IUserIdentity>(serverManagerApplication.Settings.OemUserAuthenticationAssembly, out Type oemUserIdentityType))
                {
                    return;
                }

                // The type is resolved once, here. The factory then creates a new instance on each
                // call and logs an error when creation yields null.
                serverManagerApplication.ServerProjectManager.SetCreateNewUserIdentityFunc(() =>
                {
                    var oemUserIdentity = (IUserIdentity)Activator.CreateInstance(oemUserIdentityType);
                    if (oemUserIdentity == null)
                    {
                        ServerProjectManager.TraceSource.WriteLine(DebugTraceLevel.Error, RuntimeManagementTraceGroups.Unspecified, $"Could not instantiate OEM device info type {oemUserIdentityType?.Name}!");
                    }

                    return oemUserIdentity;
                });
            }
            catch
            {
            }
        }

        // IMPORTANT --> If changes are done to the IOemDeviceInfo API, the latest release version of the official OEM(!) device info plugins MUST be configured here!!!
        private static readonly (string? publicKeyTokenStr, string? publicKeyStr, string manufacturerName)[] oemDeviceInfoKnownPublicKeyTuples = new[] {
            ( "da37de3bf6d588da", null, "Lanrovel" ),
            ( "4241dc8872ae9833", "00240000048000009400000006020000002400005253413100040000010001001315bafe65589f4df9fb55633684c4144a4d9080253768866c42a57c280bc792bf01f3bb170768b697c1d3b3105e68a2247374f5b34162f3e442754e1eb77d2471e5e35995d0dc23079b155c42af6c2bbc1bb859595e3fef7fb2c2e238da175fa60f7ceb5b302191249fe085fa244ded8944f43aff52482dd09c21286add31d9", "SELRODEX" ),
            ( "3d70d0e64510241c", "00240000048000009400000006020000002400005253413100040000010001006fa49207528ae3a5ec044dee01498c37c4ba11e0e0b7a93fe92e8d11262a0b3a8edf0125b8da7a7d7bdf7adba3f02bb23362f513e1bd5662165850684a5b5d94ac2962cbea3baaa4570573cc5aa01f28cc970849925da930d7c93deac2f14ce87c47c034839710b9075c6b733944dae8bcfa00c7d112e35954384f6e3f441eb7", "TORREREL" )
        };

        /// <summary>
        /// The type is resolved when this runs, and a new instance is created on each
        /// enumeration, because GetDeviceInfosAsync disposes it after one use.
        /// </summary>
        internal static void UpdateOemDeviceInfos(this ServerManagerApplication serverManagerApplication)
        {
            try
            {
                if (!TryGetTypeFromOemAssembly<IOemDeviceInfo>(serverManagerApplication.Settings.OemDeviceInfoAssembly, out Type oemDeviceInfoType))
                {
                    return;
                }

                // Instance creation is deferred, so a constructor failure surfaces inside the
                // enumeration callback rather than here. GetDeviceInfosAsync does not cover it,
                // because its try block starts only after it receives the instance.
                var createOemDeviceInfo = new Func<IOemDeviceInfo>(() =>
                {
                    ServerProjectManager.TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeManagementTraceGroups.Unspecified, $"Create instance of OEM Type '{oemDeviceInfoType.Name}' as IOemDeviceInfo.");
                    return (IOemDeviceInfo)Activator.CreateInstance(oemDeviceInfoType);
                });

                // The delegate replaces whatever enumeration function was registered before. The
                // earlier function stays in place only when the type lookup above returns false or
                // throws.
                serverManagerApplication.ServerProjectManager.SetEnumOemDeviceInformationEntriesAsyncFunc(async () =>
                {
                    // A null instance yields an empty array instead of an error for the caller.
                    if (createOemDeviceInfo() is not {} oemDeviceInfo)
                    {
                        ServerProjectManager.TraceSource.WriteLine(DebugTraceLevel.Error, RuntimeManagementTraceGroups.Unspecified, $"Could not instantiate OEM device info type {oemDeviceInfoType?.Name}!");
                        return Array.Empty<RemDeviceInformationEntry>();
                    }
                    return await GetDeviceInfosAsync(oemDeviceInfo);
                });
            }
            catch (Exception ex)
            {
                ServerProjectManager.TraceSource.WriteLine(DebugTraceLevel.Critical, RuntimeManagementTraceGroups.Unspecified, $"Exception occurred while retrieving OEM device info entries: {ex}");
            }
        }

        /// <summary>
        /// The method always returns an array, empty on null input or on any exception, and always
        /// disposes a disposable provider in its finally block, whether or not the call succeeded.
        /// </summary>
        private static async Task<RemDeviceInformationEntry[]> GetDeviceInfosAsync(IOemDeviceInfo oemDeviceInfo)
        {
            try
            {
                if (oemDeviceInfo == null!)
                {
                    return Array.Empty<RemDeviceInformationEntry>();
                }

                // Each OEM entry's Name becomes KeyName and its Value is copied unchanged, so the
                // output keeps the provider's order and count.
                IEnumerable<DeviceInfoEntry> deviceInfoEntries = await oemDeviceInfo.GetEntriesAsync();

                return deviceInfoEntries
                    .Select(oemEntry => new RemDeviceInformationEntry { KeyName = oemEntry.Name, Value = oemEntry.Value })
                    .ToArray();
            }
            catch (Exception ex)
            {
                ServerProjectManager.TraceSource.WriteLine(DebugTraceLevel.Critical, RuntimeManagementTraceGroups.Unspecified, $"Exception occurred while retrieving OEM device info entries: {ex}");
                return Array.Empty<RemDeviceInformationEntry>();
            }
            finally
            {
                (oemDeviceInfo as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// Returns true only when the file's public key token is in the known table, the assembly
        /// loads and some type implements T. Exceptions from AssemblyName.GetAssemblyName, for
        /// example a missing or non-assembly file, are not caught here and reach the caller.
        /// </summary>
        static bool TryGetTypeFromOemAssembly<T>(string? oemAssemblyName, out Type? oemDeviceInfoType)
        {
            oemDeviceInfoType = null!;
            if (string.IsNullOrEmpty(oemAssemblyName)) return false;

            // The assembly identity is read from the file without loading it, so the token check
            // happens before any plug-in code can run.
            var oemDeviceInfoAssemblyName = AssemblyName.GetAssemblyName(oemAssemblyName);
            string oemDeviceInfoAssemblyPublicKeyTokenStr = oemDeviceInfoAssemblyName.GetPublicKeyToken().ToHexString();
            // The token string must equal a table entry exactly. When nothing matches,
            // FirstOrDefault returns the default tuple, whose token field is null, and the check
            // below detects that case.
            var oemDeviceInfoAssemblyPublicKeyTuple = oemDeviceInfoKnownPublicKeyTuples.FirstOrDefault(t => t.publicKeyTokenStr == oemDeviceInfoAssemblyPublicKeyTokenStr);

            if (oemDeviceInfoAssemblyPublicKeyTuple.publicKeyTokenStr == null)
            {
                ServerProjectManager.TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeManagementTraceGroups.Unspecified, $"OEM assembly '{oemAssemblyName}' has invalid public key token!");
                return false;
            }

            Assembly assembly;
            try
            {
                // LoadFrom is reached only after the token check has passed.
                assembly = Assembly.LoadFrom(oemAssemblyName);
                ServerProjectManager.TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeManagementTraceGroups.Unspecified, $"{oemDeviceInfoAssemblyPublicKeyTuple.manufacturerName} OEM assembly '{oemAssemblyName}' is loaded!");
            }
            catch (Exception ex)
            {
                ServerProjectManager.TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeManagementTraceGroups.Unspecified, $"OEM assembly '{oemAssemblyName}' could not be loaded! ({ex.Message})");

                return false;
            }

            try
            {
                Type interfaceType = typeof(T);

                // The first type in GetTypes order that lists T among its interfaces is chosen.
                // Any further implementations are ignored.
                oemDeviceInfoType = assembly.GetTypes().FirstOrDefault(t => t.GetInterfaces().Contains(interfaceType));
                if (oemDeviceInfoType is not null)
                {
                    ServerProjectManager.TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeManagementTraceGroups.Unspecified, $"{oemDeviceInfoAssemblyPublicKeyTuple.manufacturerName} OEM assembly using '{oemDeviceInfoType.Name}' as implementation of interface {interfaceType.Name}.");
                    return true;
                }
                else
                {
                    ServerProjectManager.TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeManagementTraceGroups.Unspecified, $"Provided {oemDeviceInfoAssemblyPublicKeyTuple.manufacturerName} OEM '{oemAssemblyName}' assembly does not contain implementation of interface {interfaceType.Name}!");
                    return false;
                }
            }
            catch (Exception ex)
            {
                ServerProjectManager.TraceSource.WriteLine(DebugTraceLevel.Verbose, RuntimeManagementTraceGroups.Unspecified, $"Provided {oemDeviceInfoAssemblyPublicKeyTuple.manufacturerName} OEM assembly has caused an exception: {ex.Message}.");
                return false;
            }
        }

        /// <summary>
        /// This function returns the config value (true/false) from the OEM device info entries.
        /// </summary>
        /// <param name="oemDeviceInfo">Instance of OEM device info assembly.</param>
        /// <param name="deviceSecurityConfiguration">Aspect to be determined.</param>
        /// <param name="result">Value as requested by '<paramref name="deviceSecurityConfiguration"/>' or <see langword="null"/> if there is no such entry or value cannot be interpreted as boolean.</param>
        /// <returns><para><see langword="true"/> if the value was retrieved successfully and could be interpreted as a boolean.</para><para><see langword="false"/> if the value could not be retrieved or might be invalid!</para></returns>
        public static bool TryGetConfig(this IOemDeviceInfo oemDeviceInfo, OemDeviceSecurityConfiguration deviceSecurityConfiguration, out bool result)
        {
            // The value is taken through .Result, which blocks the calling thread until the lookup
            // completes. A null lookup result makes result false and the method return false, so a
            // false result alone does not mean the switch is off.
            var configValue = TryGetConfigAsync(oemDeviceInfo, deviceSecurityConfiguration).Result;
            result = configValue ?? default;
            return configValue != null;
        }
        
        /// <summary>
        /// The entry index is the enum's numeric value, and its key name must equal the enum member
        /// name exactly. The method returns null on a name mismatch, a non-boolean value, or
        /// when an exception occurs.
        /// </summary>
        public static async Task<bool?> TryGetConfigAsync(this IOemDeviceInfo oemDeviceInfo, OemDeviceSecurityConfiguration deviceSecurityConfiguration)
        {
            try
            {
                // The cast uses the enum's numeric value as the entry index, so entry order in the
                // provider must follow the enum values.
                if (await oemDeviceInfo.GetKeyNameAsync((uint)deviceSecurityConfiguration) == deviceSecurityConfiguration.ToString())
                {
                    // bool.TryParse ignores letter case, so "True" and "false" are accepted, while
                    // "1" or "yes" produce null.
                    return bool.TryParse(await oemDeviceInfo.GetValueAsync((uint)deviceSecurityConfiguration), out bool isEnabled) ? isEnabled : null;
                }

                return null;
            }
            catch
            {
            }

            return null;
        }
    }
}
