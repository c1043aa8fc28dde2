/*
 * Runs as a runtime server that connects to an external license provider, decides whether each web
 * client may connect, and writes license data as JSON into the runtime's variable server. The
 * lifecycle runs in this order. OnCreateAsync reads a custom client limit and registers this
 * object as the license callback. OnInitAsync fetches the variable services and sets up the
 * provider, which sets IsLLMAvailable. OnActivateAsync writes the current JSON, but only if the
 * provider came up. At run time, OnCheckLicense admits clients and stores each client's license
 * key in WebClients. OnReleaseLicense and ReleaseAllLicenses hand those keys back through the
 * provider.
 */
using FAST.UI.Communication.CallBacks.Contracts;
using FAST.UI.DataProcessing.Contracts;
using FAST.UI.LLM;
using FAST.UI.LLM.Contracts;
using FAST.UI.Logging.Contracts;
using FAST.UI.Mappings;
using FAST.UI.Service.Provider.Contracts;
using FAST.UI.Service.Provider.Contracts.LLM;
using LLM_ERROR_CODES = FAST.UI.Service.Provider.Contracts.LLM.LLM_ERROR_CODES;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Internals.License;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RuntimeManagement;
using Microsoft.Extensions.DependencyInjection;
using RaldeRen.ProjectFileModel;


namespace FAST.UI.Runtime
{
    /// <summary>
    /// Implements ILicenseValueCallback, so the runtime calls OnCallbackAttached, OnCheckLicense
    /// and OnReleaseLicense on this instance for every license value it was registered under.
    /// </summary>
    public class LLMService : RuntimeServerAsync<SettingsSystem, LLMServiceTraceGroups>, ILLMServiceModule, ILicenseValueCallback
    {
        IVariableConnectionManager _variableConnectionManager;
        IVariableServer _variableServer;
        

        /// <summary>
        /// Holds the JSON written to the variable server. It stays null until
        /// LLMServiceInterface_LLMChanged has run at least once.
        /// </summary>
        private string _llmJson { get; set; }

        readonly ILLMServiceProvider _llmServiceProvider;
        readonly ILogger _logger;
        readonly IJsonHandling _llmJsonHandling;

        int MaxAllowedWebClients { get; set; }

        private ILLMServiceLicenseManager _llmServiceLicenseManager;
        readonly ICallBackService _callBackService;

        /// <summary>
        /// Read from the "FastUI" settings key during creation and stays 0 if that read is skipped
        /// or fails. It is passed to the provider each time the client limit is computed.
        /// </summary>
        uint CustomWebClients { get; set; } = 0;
        /// <summary>
        /// Recomputed on every OnCheckLicense call, either from the provider or as the fixed
        /// fallback of 2.
        /// </summary>
        uint MaxNumberOfAllowedWebClients { get; set; } = 0;
        /// <summary>
        /// Set only in InitLLMService. When it is false, license checks use a fixed limit of 2,
        /// request no keys and track no clients.
        /// </summary>
        bool IsLLMAvailable { get; set; }

        /// <summary>
        /// Maps a callback id to the section and key it was attached with. Checks and releases for
        /// ids missing here take the pass-through path. TryAdd keeps the first entry for a
        /// duplicate id.
        /// </summary>
        readonly ConcurrentDictionary<Guid, (string, string)> regValueTuples = new ConcurrentDictionary<Guid, (string, string)>();
        /// <summary>
        /// Maps each admitted client id to the key from ReturnLicenseKey. Its Count decides whether
        /// the next client still fits in the provider's free allowance. Keys equal to 0 are never
        /// handed to the provider on release.
        /// </summary>
        readonly ConcurrentDictionary<Guid, uint> WebClients = new ConcurrentDictionary<Guid, uint>();


        public LLMService() : base("LLMService", "FAST UI Service for Lanrovel License Manager (LLM)", new Version(1, 0), false)
        {
            // Reuses the shared container if one exists and builds one otherwise.
            // GetRequiredService throws if a service is not registered, so construction fails
            // rather than leaving a field null.
            var serviceProvider = FAST.UI.Mappings.Aggregator.ServiceProvider ?? FAST.UI.Mappings.Aggregator.CreateHostBuilder();

            _logger = serviceProvider.GetRequiredService<ILogger>();
            _llmJsonHandling = serviceProvider.GetRequiredService<IJsonHandling>();
            _callBackService = serviceProvider.GetRequiredService<ICallBackService>();
            _llmServiceProvider = serviceProvider.GetRequiredService<ILLMServiceProvider>();

            _logger.Log($"LLMService ctor", LogType.Trace);
        }

        protected override Task<RemServerRuntimeStatus> OnCreateAsync()
        {
            try
            {
                if (System != null)
                {
                    // A failed read is caught below and leaves CustomWebClients at 0. Creation
                    // still reports Created.
                    CustomWebClients = System.OpenBaseKey("FastUI").GetValue<uint>("CustomWebClients");
                    _logger.Log($"OnCreateAsync LLMService CustomWebClients OpenBaseKey {CustomWebClients}", LogType.Trace);

                }
            }
            catch (Exception e)
            {
                _logger.Log($"OnCreateAsync LLMService CustomWebClients OpenBaseKey failed {e.Message}", LogType.Error);
            }

            // Registers the same instance under two names, so license callbacks for both values
            // reach this object and share one WebClients map.
            ObjectService.RegisterObject<ILicenseValueCallback>(this, "RaldeRen.Powertags");
            ObjectService.RegisterObject<ILicenseValueCallback>(this, "RaldeRen.WebClients");

            _logger.Log($"OnCreateAsync LLMService", LogType.Trace);
            TraceSource.TraceInformation(LLMServiceTraceGroups.Informational, "Creating the connection to the Lanrovel License Manager (LLM).");

            return Task.FromResult(RemServerRuntimeStatus.Created);
        }

        protected override async Task<RemServerRuntimeStatus> OnInitAsync()
        {
            _logger.Log($"OnInitAsync LLMService", LogType.Trace);

            // A missing service is only traced and does not stop initialization. The null is later
            // passed into every LLMServiceLicenseManager built here.
            _variableConnectionManager = ObjectService.GetObject<IVariableConnectionManager>(null);
            if (_variableConnectionManager == null)
            {
                TraceSource.TraceError(LLMServiceTraceGroups.Initialization, "Failed to GetObject of the VariableConnectionManager.");
            }

            _variableServer = ObjectService.GetObject<IVariableServer>(null);
            if (_variableServer == null)
            {
                TraceSource.TraceError(LLMServiceTraceGroups.Initialization, "Failed to GetObject of the VariableServer.");
            }

            _logger.Log($"InitLLMService WebClients.Clear ", LogType.Trace);

            // Starts each initialization with no tracked clients, so stale keys from an earlier
            // run are not counted against the free allowance.
            WebClients.Clear();
            _logger.Log($"InitLLMService before ", LogType.Trace);

            // Awaited before returning, so IsLLMAvailable is settled before activation runs.
            // Initialized is returned whatever the provider outcome.
            await Task.Run(InitLLMService).ConfigureAwait(true);
            _logger.Log($"InitLLMService after ", LogType.Trace);

            TraceSource.TraceInformation(LLMServiceTraceGroups.Informational, "FAST UI Service for LLM is initiated.");

            return RemServerRuntimeStatus.Initialized;
        }

        protected override Task<RemServerRuntimeStatus> OnActivateAsync(System.Threading.CancellationToken cancellation)
        {
            _logger.Log($"OnActivateAsync LLMService", LogType.Trace);

            _logger.Log($"ActivateLLMService before ", LogType.Trace);
            // If the provider is unavailable, activation skips building the license manager and
            // writing JSON.
            if (IsLLMAvailable)
            {
                var ac = Task.Run(ActivateLLMService).ConfigureAwait(true);


                // The continuation runs after ActivateLLMService finishes, but OnActivateAsync
                // does not wait for it and returns the base result at once. The continuation
                // builds a fresh license manager that replaces the one ActivateLLMService created.
                ac.GetAwaiter()
                .OnCompleted(() =>
                {
                    _logger.Log($"Ready for writing to vw7 variable server", LogType.Trace);

                    _llmServiceLicenseManager = new LLMServiceLicenseManager(_logger, _variableConnectionManager, _variableServer);
                    var task = _llmServiceLicenseManager.CheckLLMLicenseManagerVariable();

                    // Result blocks until the variable check finishes. The write happens only when
                    // the check returns true, and it is not awaited.
                    if (task != null && task.Result)
                        _llmServiceLicenseManager.WriteLLMLicenseManagerVariablesAsync(_llmJson).ConfigureAwait(false);


                    TraceSource.TraceInformation(LLMServiceTraceGroups.Informational, "FAST UI Service for LLM is activated.");
                });
            }

            return base.OnActivateAsync(cancellation);
        }


        private async Task<bool> InitLLMService()
        {
            // Runs callback-service setup on the thread pool so it can be inspected once it
            // completes.
            var task = Task.Run(() => _callBackService.InitLLMCallBackService());

            void OnCallBackServiceInitialized()
            {
                // ContinueWith runs whether or not setup failed. A fault sets IsLLMAvailable to
                // false and leaves the provider untouched. Because the fault is only read through
                // the task's state, awaiting the continuation does not rethrow it.
                IsLLMAvailable = !task.IsFaulted;

                if (task.IsFaulted)
                    return;
                // Both provider return codes are only logged. They do not affect IsLLMAvailable.
                var error_code = (LLM_ERROR_CODES)_llmServiceProvider.CheckInterfaceOpened();
                _logger.Log($"CreateLLMService CheckInterfaceOpened {error_code}", LogType.Trace);
                error_code = _llmServiceProvider.InitLicenseManager();
                _logger.Log($"CreateLLMService InitLicenseManager {error_code}", LogType.Trace);
            }

            await task.ContinueWith(t => OnCallBackServiceInitialized()).ConfigureAwait(false);

            return await Task.FromResult(true);
        }

        private async Task<bool> ActivateLLMService()
        {
            // The status is only logged here and does not change what this method does.
            var statusInfo = await GetStatusAsync().ConfigureAwait(false);
            _logger.Log($"ServerName : {statusInfo.ServerName} - StatusInfo : {statusInfo.Status}", LogType.Trace);


            _logger.Log($"--> ActivateLLM", LogType.Trace);

            _logger.Log($"LLMServiceFunctionManager ctor", LogType.Trace);
            _llmServiceLicenseManager = new LLMServiceLicenseManager(_logger, _variableConnectionManager, _variableServer);

            _logger.Log($"ActivateLLM <--", LogType.Trace);


            return await Task.FromResult(true);
        }

        public async void LLMServiceInterface_LLMChanged(object sender, LLMChangedEventArgs e)
        {
            _logger.Log($"LlmServiceInterface_LLMChanged", LogType.Trace);

            // This placeholder stays in place when the event args or their license manager are
            // null, or when GetJson throws.
            _llmJson = "{'llm':{'empty':''}}";

            if (e?.LLMLicenseManager != null)
            {
                try
                {
                    _llmJson = _llmJsonHandling.GetJson(e.LLMLicenseManager);

                    _logger.Log($" --------------------------- LLMLicenseManager >>>>>>>>>>>>>>>>>>>>>>>>> ", LogType.Trace);
                    _logger.Log($"\n\n {_llmJson} \n", LogType.Information);
                    _logger.Log($" <<<<<<<<<<<<<<<<<<<<<<<<<<< LLMLicenseView ------------------------- ", LogType.Trace);
                }
                catch (Exception ex)
                {
                    _logger.Log($"LamServiceInterface_LLMChanged - Json.LLM_json: {ex.Message} {ex.InnerException}", LogType.Error);
                }

            }

            // JSON is written immediately only while the server is Created or Initialized. In any
            // other state the new JSON is just stored in _llmJson.
            var statusInfo = await GetStatusAsync().ConfigureAwait(true);
            if (statusInfo.Status == RemServerRuntimeStatus.Created ||
                statusInfo.Status == RemServerRuntimeStatus.Initialized)
            {

                _logger.Log($"Ready for writing to vw7 variable server", LogType.Trace);

                _logger.Log($"LLMServiceFunctionManager ctor", LogType.Trace);
                _llmServiceLicenseManager = new LLMServiceLicenseManager(_logger, _variableConnectionManager, _variableServer);

                var task = _llmServiceLicenseManager.CheckLLMLicenseManagerVariable();

                // Stops without writing when the license manager reports the target variable check
                // as false.
                if (task.Result == false) return;

                await _llmServiceLicenseManager.WriteLLMLicenseManagerVariablesAsync(_llmJson).ConfigureAwait(false);
            }



        }

        protected override Task<RemServerRuntimeStatus> OnExitAsync()
        {
            _logger.Log($"OnExitAsync LLMService", LogType.Trace);

            TraceSource.TraceInformation(LLMServiceTraceGroups.Informational, "FAST UI Service for LLM is stopping.");

            // Unsubscribes first so no change event arrives during shutdown. All held keys are
            // then returned before the callback interface is closed.
            if (_llmServiceProvider != null)
            {
                _llmServiceProvider.LLMChanged -= LLMServiceInterface_LLMChanged;
                _logger.Log($"OnExitAsync LLMService _llmServiceProvider.LLMChanged -= LLMServiceInterface_LLMChanged;", LogType.Trace);

                ReleaseAllLicenses();
            }

            // Errors from tearing down callbacks are logged at trace level, and the method still
            // reports Stopped.
            try
            {
                _logger.Log($"OnExitAsync FAST UI Service for LLM is UnRegisterLLMCallBacks", LogType.Trace);

                _callBackService?.UnRegisterLLMCallBacks();
                _logger.Log($"OnExitAsync FAST UI Service for LLM is CloseCallBackInterface.", LogType.Trace);
                _callBackService?.CloseCallBackInterface();
            }
            catch (Exception ex)
            {
                _logger.Log($"OnExitAsync LLMService {ex.Message} {ex.InnerException?.Message} {ex.StackTrace}", LogType.Trace);
            }

            _logger.Log($"OnExitAsync LLM RemServerRuntimeStatus.Stopped", LogType.Trace);
            return Task.FromResult(RemServerRuntimeStatus.Stopped);
        }

        public void OnCallbackAttached(string section, string key, Guid id)
        {
            // A repeated id keeps its original section and key.
            regValueTuples.TryAdd(id, (section, key));
            TraceSource.TraceInformation(LLMServiceTraceGroups.CallbackAttached, $"Callback of {section}/{key} with id {id} attached");
        }

        public bool OnCheckLicense(Guid id, object infoTag, object licValue, object valueToCheck)
        {
            // A project whose name contains "diagnosis_server" admits every client without
            // counting or tracking it. A null ProjectFile does not trigger this bypass.
            if (ProjectFile?.Name.Contains("diagnosis_server") ?? false)
                return true;

            TraceSource.TraceInformation(LLMServiceTraceGroups.CheckLicense, $"Customized max number of web clients : {CustomWebClients}.");

            // With the provider available, the limit comes from CustomWebClients and the licensed
            // value. Otherwise it is fixed at 2.
            if (IsLLMAvailable)
            {
                var numberOfWebClients = _llmServiceProvider?.GetMaxNumberOfAllowedWebClients(CustomWebClients, licValue);
                MaxNumberOfAllowedWebClients = numberOfWebClients.Value;
            }
            else
            {
                MaxNumberOfAllowedWebClients = 2;
            }

            _logger.Log($"OnCheckLicense GetMaxNumberOfAllowedWebClients {MaxNumberOfAllowedWebClients}", LogType.Trace);

            TraceSource.TraceInformation(LLMServiceTraceGroups.Informational, $"OnCheckLicense - Max number of allowed WebClients: {MaxNumberOfAllowedWebClients}");

            // Only registered ids with client information are enforced. Anything else falls
            // through to the trace and returns true at the end.
            if (infoTag is RemClientInformation information && regValueTuples.TryGetValue(id, out (string section, string key) valueToMap))
            {
                TraceSource.TraceInformation(LLMServiceTraceGroups.CheckLicense, $"CheckLicense {valueToMap.key}, {information.MachineName} as {information.AccessMode} max allowed {licValue}({MaxNumberOfAllowedWebClients}), current used {valueToCheck}.");
                // The current count is compared inclusively. With a limit of 5, a count of 5 is
                // admitted and 6 is rejected. The cast requires valueToCheck to hold a boxed int.
                if ((int)valueToCheck <= MaxNumberOfAllowedWebClients)
                {
                    // Without the provider, an admitted client is not added to WebClients, so no
                    // key exists for it to release.
                    if (!IsLLMAvailable)
                    {
                        return true;
                    }

                    var error_code = (LLM_ERROR_CODES)_llmServiceProvider?.CheckInterfaceOpened();
                    _logger.Log($"OnCheckLicense CheckInterfaceOpened {error_code}", LogType.Trace);

                    error_code = (_llmServiceProvider?.InitLicenseManager()).Value;
                    _logger.Log($"OnCheckLicense InitLicenseManager {error_code}", LogType.Trace);

                    // Once the tracked clients reach the provider's default allowance, a key must
                    // be obtained. For example, with an allowance of 2, a third client triggers
                    // GetLicenseKey while a second client is admitted free.
                    if (_llmServiceProvider.AllowedDefaultWebClients <= WebClients.Count)
                    {
                        error_code = (_llmServiceProvider?.GetLicenseKey()).Value;
                        if (error_code == LLM_ERROR_CODES.OK)
                        {
                            _logger.Log($"OnCheckLicense GetLicenseKey {error_code}", LogType.Trace);
                            TraceSource.TraceInformation(LLMServiceTraceGroups.CheckLicense, $"GetLicenseKey OK: {error_code}!");
                        }
                        else
                        {
                            // Both non-OK outcomes reject the client. The -5066 code only changes
                            // the message written.
                            if ((int)error_code == -5066)
                            {
                                TraceSource.TraceException(LLMServiceTraceGroups.CheckLicense, $"GetLicenseKey {WebClients.Count + 1}. WebClient is not licensed: {error_code}!");
                                _logger.Log($"OnCheckLicense GetLicenseKey {WebClients.Count + 1}. WebClient is not licensed: {error_code}!", LogType.Error);
                                return false;
                            }
                            else
                            {
                                TraceSource.TraceException(LLMServiceTraceGroups.CheckLicense, $"GetLicenseKey Error: {error_code}!");
                                _logger.Log($"OnCheckLicense GetLicenseKey Error: {error_code}", LogType.Error);
                                return false;
                            }
                        }
                    }
                    else
                    {
                        TraceSource.TraceInformation(LLMServiceTraceGroups.CheckLicense, $"GetLicenseKey AllowedDefaultWebClients: {_llmServiceProvider.AllowedDefaultWebClients} > CurrentNumberWebClients: {WebClients.Count + 1} --> free license");
                        _logger.Log($"GetLicenseKey AllowedDefaultWebClients: {_llmServiceProvider.AllowedDefaultWebClients} > CurrentNumberWebClients: {WebClients.Count + 1} --> free license", LogType.Trace);
                    }

                    // Stores the provider's current key for this client on both the paid and free
                    // paths. If the client id is already tracked, TryAdd keeps the existing key.
                    WebClients.TryAdd(information.ClientId, _llmServiceProvider.ReturnLicenseKey());

                    return true;
                }

                _logger.Log($"OnCheckLicense MaxNumberOfAllowedWebClients exceeded {valueToCheck} <= {MaxNumberOfAllowedWebClients}", LogType.Error);

                return false;
            }

            // Unenforced requests are always admitted.
            TraceSource.TraceInformation(LLMServiceTraceGroups.CheckLicense, $"CheckLicense id {id}, advanced {infoTag}, vlic {licValue}, current {valueToCheck}.");
            return true;
        }

        public void ReleaseAllLicenses()
        {
            // Each nonzero key is first selected with SetLicenseKeyStructure and then removed. A
            // failed removal is only traced, and the loop continues with the next entry.
            foreach (var webclient in WebClients)
            {
                var licensekey = webclient.Value;
                if (licensekey != 0)
                {
                    _llmServiceProvider?.SetLicenseKeyStructure(licensekey);

                    var err_code = (_llmServiceProvider?.RemoveLicenseKey()).Value;
                    if (err_code != LLM_ERROR_CODES.OK)
                    {
                        TraceSource.TraceException(LLMServiceTraceGroups.CheckLicense, $"ReleaseAllLicenses LicenseKey: {licensekey} - Error {err_code}!");
                    }
                    else
                    {
                        TraceSource.TraceInformation(LLMServiceTraceGroups.CheckLicense, $"ReleaseAllLicenses LicenseKey: {licensekey}");
                    }
                }
            }
            // Clears every entry, including those whose removal failed, so no key is released
            // twice.
            WebClients.Clear();
        }

        public void OnReleaseLicense(Guid id, object infoTag, object licValue, object currentValue)
        {

            // Same project-name bypass as in OnCheckLicense, so releases for that project do
            // nothing.
            if (ProjectFile?.Name.Contains("diagnosis_server") ?? false)
                return;

            if (infoTag is RemClientInformation information && regValueTuples.TryGetValue(id, out (string section, string key) valueToMap))
            {
                TraceSource.TraceInformation(LLMServiceTraceGroups.CheckLicense, $"ReleaseLicense {valueToMap.key}, {information.MachineName} as {information.AccessMode} max allowed {licValue}({MaxNumberOfAllowedWebClients}), current used {currentValue}.");

                uint key_to_remove = 0;
                // An untracked client leaves key_to_remove at 0 and takes the else branch.
                WebClients.TryGetValue(information.ClientId, out key_to_remove);

                if (key_to_remove != 0)
                {
                    _llmServiceProvider?.SetLicenseKeyStructure(key_to_remove);
                    var err_code = (_llmServiceProvider?.RemoveLicenseKey()).Value;
                    if (err_code != LLM_ERROR_CODES.OK)
                    {
                        TraceSource.TraceException(LLMServiceTraceGroups.CheckLicense, $"OnReleaseLicense Error {err_code}!");
                    }
                    else
                    {
                        TraceSource.TraceInformation(LLMServiceTraceGroups.CheckLicense, $"OnReleaseLicense LicenseKey: {key_to_remove}");
                    }
                    // The entry is dropped even when the provider reported an error, so a later
                    // release does not try that key again.
                    WebClients.TryRemove(information.ClientId, out key_to_remove);
                }
                else
                {
                    // A zero-key entry is removed only while 2 or fewer clients are tracked. With
                    // 3 or more tracked, it stays in the map and keeps counting toward the free
                    // allowance.
                    if (WebClients.Count <= 2)
                    {
                        WebClients.TryRemove(information.ClientId, out key_to_remove);
                    }
                }
            }
            else
            {
                TraceSource.TraceInformation(LLMServiceTraceGroups.CheckLicense, $"OnReleaseLicense id {id}, advanced {infoTag}, vlic {licValue}, current {currentValue}.");
            }
        }

    }
}
