using System;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.IniFile;
using RaldeRen.License;
using RaldeRen.License.Systems;
using RaldeRen.NetCommands.Client;
using RaldeRen.NetCommands.Extensions;
using RaldeRen.Runtime.Security;

#nullable enable

namespace RaldeRen.LicenseManagement
{
    /// <summary>
    /// Provides access to license data received from a remote license manager via JSON.
    /// Handles license verification, shared value requests, and configuration defaults for demo mode.
    /// </summary>
    public class RemoteJsonReader
    {
        /// <summary>
        /// This stays null in demo mode, which makes RequestValueAsync and ReleaseValueAsync return
        /// early.
        /// </summary>
        private readonly ChannelServerClient<IProjectHostLicense>? channelServerClient;
        private readonly Guid clientInfoId;
        private readonly string[] sharedValues;

        /// <summary>
        /// Gets the parsed <see cref="LicenseFile"/> containing license and device information.
        /// </summary>
        protected LicenseFile LicenseFile { get; }

        public KnownProjectServer Server { get; }

        /// <summary>
        /// Attempts to connect to the local license manager to retrieve a valid project license.
        /// </summary>
        /// <param name="channelClient">The communication channel client.</param>
        /// <returns>
        /// A tuple where:
        /// <list type="bullet">
        /// <item><description>Item1 is true if a project license was found.</description></item>
        /// <item><description>Item2 is the <see cref="JsonLicense"/> object containing the license JSON and validation information.</description></item>
        /// <item><description>Item3 is the parsed <see cref="LicenseFile"/>, containing license and device info, if available.</description></item>
        /// <item><description>Item4 is the <see cref="ChannelServerClient{IProjectHostLicense}"/> of the license manager, which should be disposed when finished.</description></item>
        /// <item><description>Item5 contains the names of shared values that can be returned from the license manager. All other values are embedded in the actual license.</description></item>
        /// </list>
        /// </returns>
        protected static async Task<(bool, JsonLicense?, LicenseFile?, ChannelServerClient<IProjectHostLicense>?, string[])> TryConnectToLicenseManager(ChannelClient channelClient, Func<string,LicenseFile>? deserializeFunc = null)
        {
            // Only a local channel asks the license manager. Any other client gets the default
            // tuple, with Item1 false, and ends up in demo mode.
            if (channelClient is not LocalChannelClient)
            {
                return default;
            }

            var licServer = await channelClient.CreateProxyAsync<IProjectHostLicense>();
            if (!licServer.IsConnected)
            {
                return default;
            }

            // Any ProjectLicense other than JsonLicense, for example IniFileLicense, is rejected.
            // The proxy is disposed here because the caller will not receive it.
            var result = await licServer.Interface.GetLicenseAsync(channelClient.ClientInfo.Id);
            if (result is not JsonLicense jsonLicense)
            {
                licServer.Dispose();
                return default;
            }

            // A supplied deserializeFunc receives the raw, still encrypted JSON. The fallback
            // decrypts first. If deserializeFunc returns null, the fallback path runs as well.
            LicenseFile? licFile = deserializeFunc?.Invoke(jsonLicense.Json!) ?? LicenseFile.FromJson(CryptoHelper.Decrypt(jsonLicense.Json!));

            // The proxy is only returned on success and is then owned by the reader for later
            // shared value requests. Exceptions from these awaits propagate and leave the proxy
            // undisposed.
            var sharedValues = await licServer.Interface.GetSharedValuesAsync(channelClient.ClientInfo.Id).ConfigureAwait(false);
            return (true, jsonLicense, licFile, licServer, sharedValues);
        }

        public static async Task<RemoteJsonReader> CreateAsync(ChannelClient channelClient, KnownProjectServer server, Func<string, LicenseFile>? deserializeFunc = null)
        {
            var (isLicenseValid, jsonLicense, licFile, licServer, names) = await TryConnectToLicenseManager(channelClient, deserializeFunc).ConfigureAwait(false);
            // A null licFile also leads to the demo constructor, even when the license manager
            // answered.
            return isLicenseValid && licFile is not null ? new RemoteJsonReader(server, channelClient?.ClientInfo.Id ?? Guid.Empty, jsonLicense!, licFile, licServer!, names) : new RemoteJsonReader(server);
        }

        /// <summary>
        /// Initializes a new demo configuration if no license is available.
        /// </summary>
        /// <param name="server">The known project server type.</param>
        protected RemoteJsonReader(KnownProjectServer server)
        {
            Server = server;
            clientInfoId = Guid.Empty;
            // NoLicense here matches the remote path, where NoLicense also triggers the demo
            // limits.
            Validation = ValidationResult.NoLicense;
            Source = LicenseSource.None;
            sharedValues = Array.Empty<string>();
            LicenseFile = new LicenseFile();
            SetupDemoConfiguration();
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RemoteJsonReader"/> using a remote license.
        /// </summary>
        /// <param name="server">Project Server type.</param>
        /// <param name="clientInfoId">Current Client ID.</param>
        /// <param name="jsonLicense">The license JSON object containing validation data and license source.</param>
        /// <param name="licFile">The deserialized <see cref="LicenseFile"/> from the JSON license.</param>
        /// <param name="channelServerClient">The server client used for shared value requests.</param>
        /// <param name="sharedValues">The names of all shared license values.</param>
        protected RemoteJsonReader(KnownProjectServer server, Guid clientInfoId, ProjectLicense jsonLicense, LicenseFile licFile, ChannelServerClient<IProjectHostLicense> channelServerClient, string[] sharedValues)
        {
            Server = server;
            this.clientInfoId = clientInfoId;
            this.channelServerClient = channelServerClient;
            this.sharedValues = sharedValues;
            Validation = jsonLicense.Validation;
            Source = jsonLicense.Source;
            LicenseFile = licFile ?? new LicenseFile();
            // Only NoLicense falls back to demo limits. Invalid, WrongDeviceId and NoSignature
            // keep the received license file unchanged.
            if (Validation != ValidationResult.NoLicense)
            {
                return;
            }
            SetupDemoConfiguration();
        }

        /// <summary>
        /// This mutates LicenseFile in place for the current Server. MaxCount is set to -1 for
        /// variables, one client each for ModernUI and WebUI, and OPC UA server enabled.
        /// </summary>
        protected void SetupDemoConfiguration()
        {
            var serverLicense = LicenseFile.GetOrAdd(Server);
            serverLicense.GetOrAddOptions<Variables>().Options.MaxCount= -1;
            serverLicense.MaxClients = new ClientCounter
            {
                ModernUI = 1,
                WebUI = 1,
            };
            serverLicense.OpcUaServer  = true;
        }

        /// <summary>
        /// Gets the validation result indicating license validity and errors.
        /// </summary>
        public ValidationResult Validation { get; }

        /// <summary>
        /// Gets the source of the loaded license file.
        /// </summary>
        public LicenseSource Source { get; }

        /// <summary>
        /// This relies on the shared numeric values of the two enums. JsonFile (6) has no
        /// DongleType member, so the cast yields an unnamed value.
        /// </summary>
        public DongleType Type => (DongleType)Source;

        /// <summary>
        /// Gets the project license type.
        /// </summary>
        public LicenseType LicenseType => LicenseFile?.LicenseType ?? LicenseType.Runtime;

        /// <summary>
        /// Tries to retrieve a value from the project server license options.
        /// </summary>
        /// <typeparam name="T">The type of value to retrieve.</typeparam>
        /// <param name="getValueFunc">A function that extracts the value from an <see cref="IProjectServer"/> instance.</param>
        /// <param name="resultValue">The resulting value if the option exists.</param>
        /// <returns>True if the value was successfully retrieved; otherwise, false.</returns>
        public bool TryGetProjectServerValue<T>(Func<IProjectServer, T> getValueFunc, out T resultValue)
        {
            var licenseFile = LicenseFile;
            resultValue = default!;
            // resultValue is assigned first, because out must be set even when LicenseFile is null
            // and TryGetValue never runs.
            return licenseFile?.TryGetValue(Server, getValueFunc, out resultValue) ?? false;
        }

        /// <summary>
        /// Tries to retrieve a value of the license file itself (e.g. its expiration date).
        /// </summary>
        /// <typeparam name="T">The type of value to retrieve.</typeparam>
        /// <param name="getValueFunc">A function that extracts the value from the <see cref="LicenseFile"/>.</param>
        /// <param name="resultValue">The resulting value if it exists.</param>
        /// <returns>True if the value was successfully retrieved; otherwise, false.</returns>
        public bool TryGetLicenseValue<T>(Func<LicenseFile, T> getValueFunc, out T resultValue)
        {
            resultValue = default!;
            if (LicenseFile is null)
                return false;

            try
            {
                resultValue = getValueFunc(LicenseFile);
                // as in TryGetProjectServerValue: an empty string counts as missing
                return resultValue is not string s || !string.IsNullOrEmpty(s);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Tries to retrieve a nullable value from the project server license options.
        /// </summary>
        /// <typeparam name="T">The struct type of value to retrieve.</typeparam>
        /// <param name="getValueFunc">A function that extracts the nullable value from an <see cref="IProjectServer"/> instance.</param>
        /// <param name="resultValue">The resulting nullable value, converted to non-nullable if present.</param>
        /// <returns>True if the value was successfully retrieved; otherwise, false.</returns>
        public bool TryGetProjectServerNullableValue<T>(Func<IProjectServer, T?> getValueFunc, out T resultValue) where T : struct
        {
            return LicenseFile.TryGetNullableValue(Server, getValueFunc, out resultValue);
        }

        /// <summary>
        /// Tries to retrieve a device info value from the license file.
        /// </summary>
        /// <typeparam name="T">The type of device info value to retrieve.</typeparam>
        /// <param name="key">The device info key to look up.</param>
        /// <param name="resultValue">The value converted to the target type, or default if not found or not supported.</param>
        /// <returns>True if the value was found and converted successfully; otherwise, false.</returns>
        public bool TryGetDeviceInfoValue<T>(string key, out T resultValue)
        {
            // The comparison with true treats a null LicenseFile and a missing key alike, so both
            // return false.
            if (LicenseFile?.DeviceInfo.TryGetValue(key, out var deviceInfo) == true)
            {
                try
                {
                    // ChangeType throws for a null value, for types that are not IConvertible and
                    // for bad formats. The catch turns all of these into a false result.
                    resultValue = (T)Convert.ChangeType(deviceInfo, typeof(T));
                    return true;
                }
                catch (Exception)
                {
                    // not supported, return default
                }
            }
            resultValue = default!;
            return false;
        }

        /// <summary>
        /// Determines whether the given value property is listed as a shared (dynamic) license value.
        /// </summary>
        /// <param name="propertyFullName">The full property name to check.</param>
        /// <returns>True if the property is a shared license value; otherwise, false.</returns>
        public bool IsSharedValue(string propertyFullName)
            => sharedValues.Contains(propertyFullName);

        /// <summary>
        /// Asynchronously requests a shared license value from the license manager.
        /// </summary>
        /// <typeparam name="T">The type of the license value.</typeparam>
        /// <param name="requestedValue">The value being requested.</param>
        /// <param name="propertyFullName">The full property name identifying the license value.</param>
        /// <returns>A task that returns a <see cref="ValueResult{T}"/> with the license value, or null if unavailable.</returns>
        public async Task<ValueResult<T>?> RequestValueAsync<T>(T requestedValue, string propertyFullName)
        {
            // A demo reader, or a lost connection, returns null without contacting the manager.
            if (!(channelServerClient?.IsConnected ?? false))
            {
                return null;
            }

            // Oem Licenses do not use shared ressources, but the LicenseFile has the full ressources
            if (LicenseType == LicenseType.Oem || !sharedValues.Contains(propertyFullName))
            {
                return null;
            }

            var licenseValue = await channelServerClient!.Interface.RequestSharedLicenseValueAsync(clientInfoId, propertyFullName, requestedValue!).ConfigureAwait(false);
            // Throws InvalidCastException when the returned License does not have type T, for
            // example a boxed long read as int. A null License yields null rather than a result.
            return licenseValue?.License != null ? new ValueResult<T>((T)licenseValue.License, licenseValue.Valid) : null;
        }

        /// <summary>
        /// Asynchronously releases a previously obtained shared license value.
        /// </summary>
        /// <typeparam name="T">The type of the license value.</typeparam>
        /// <param name="currentValue">The currently held license value to release.</param>
        /// <param name="propertyFullName">The full property name identifying the license value.</param>
        /// <returns>A task that completes when the value has been released.</returns>
        public Task ReleaseValueAsync<T>(T currentValue, string propertyFullName)
        {
            // Unlike a request, a release is sent even for names that are not shared and for Oem
            // licenses.
            if (!(channelServerClient?.IsConnected ?? false))
            {
                return Task.CompletedTask;
            }
            return channelServerClient!.Interface.ReleaseSharedLicenseValueAsync(clientInfoId, propertyFullName, currentValue!);
        }
    }
}
