/*
 * Hosts a runtime server that listens for module-handler changes, serializes the reported function
 * view to JSON and pushes it, with its component count, into runtime variables. The constructor
 * resolves most dependencies from a shared service provider. OnInitAsync fetches the variable
 * connection manager and variable server from the object service, then starts InitLMHService in
 * the background to subscribe to LMHChanged and set up callbacks. The JSON string and component
 * count live in two fields shared by the change handler and OnActivateAsync; each writes them
 * through a fresh LMHServiceFunctionView after the existence check passes. OnExitAsync
 * unsubscribes the handler and closes the callback interface.
 */
using EASY.UI.Configuration;
using FAST.UI.Communication.CallBacks.Contracts;
using FAST.UI.DataProcessing.Contracts;
using FAST.UI.LMH.Contracts;
using FAST.UI.Logging.Contracts;
using FAST.UI.Service.Provider.Contracts;
using FAST.UI.LMH;
using FAST.UI.Mappings;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.IO;
using System.Threading.Tasks;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RuntimeManagement;

namespace FAST.UI.Runtime
{
    [Flags]
    public enum LMHServiceTraceGroups : uint
    {
        Initialization = 0x00000001,
        Informational = 0x00000002,
        Debugging = 0x00000003,
    }

    public class LMHService : RuntimeServerAsync<LMHSystem, LMHServiceTraceGroups>, ILMHServiceModule
    {
        private IVariableConnectionManager _variableConnectionManager;
        private IVariableServer _variableServer;
        /// <summary>
        /// Stays null until the first change event, so an activation before any event passes null
        /// as the tree value to the write.
        /// </summary>
        private string _lmhJson { get; set; }
        /// <summary>
        /// Zero until an event carries components; an event without a components array leaves the
        /// previous count in place.
        /// </summary>
        private int _lmhNumberOfComponentsVariableValue;

        private readonly ILMHServiceProvider _lmhServiceProvider;
        private readonly ILogger _logger;
        private readonly IJsonHandling _lmhJsonHandling;
        private readonly IFileHandling _fileHandling;
        private readonly ICallBackService _callBackService;

        private ILMHServiceFunctionView _lmhServiceFunctionView;
        
        /// <summary>
        /// When no shared provider exists yet, a host is built to supply one. GetService leaves a
        /// field null if its service is not registered, and the log call below needs the logger.
        /// </summary>
        public LMHService() :
            base("LMHService", "FAST UI Service for Lanrovel Module Handler (LMH)", new Version(1, 0), false)
        {
            var provider = Aggregator.ServiceProvider;
            if (provider == null)
            {
                provider = Aggregator.CreateHostBuilder();
            }
            _logger = provider.GetService<ILogger>();
            _lmhJsonHandling = provider.GetService<IJsonHandling>();
            _fileHandling = provider.GetService<IFileHandling>();
            _callBackService = provider.GetService<ICallBackService>();
            _lmhServiceProvider = provider.GetService<ILMHServiceProvider>();
            _logger.Log("LMHService ctor", LogType.DBG);
        }


        protected override async Task<RemServerRuntimeStatus> OnCreateAsync()
        {

            _logger.Log("OnCreateAsync LMHService", LogType.DBG);

            // Trace creation of LMH service.
            TraceSource.TraceInformation(LMHServiceTraceGroups.Informational, "Creating the connection to the Lanrovel Module Handler (LMH).");

            return RemServerRuntimeStatus.Created;
        }

        /// <summary>
        /// Tasks to do while initializing FAST UI Service for LMH.
        /// </summary>
        protected override Task<RemServerRuntimeStatus> OnInitAsync()
        {
            _logger.Log("OnInitAsync LMHService", LogType.DBG);

            // A missing object is only traced, not treated as fatal: initialization still returns
            // Initiated, and LMHServiceFunctionView later copes with a null connection manager.
            _variableConnectionManager = ObjectService.GetObject<IVariableConnectionManager>(null);
            if (_variableConnectionManager == null)
            {
                TraceSource.TraceError(LMHServiceTraceGroups.Initialization, $"Failed to GetObject of the VariableConnectionManager.");
            }

            _variableServer = ObjectService.GetObject<IVariableServer>(null);
            if (_variableServer == null)
            {
                TraceSource.TraceError(LMHServiceTraceGroups.Initialization, $"Failed to GetObject of the VariableServer.");
            }

            _logger.Log("InitLMHService before ", LogType.DBG);
            // InitLMHService is started but not awaited, so Initiated is returned before the
            // change subscription and callback setup finish. Change events reach this service only
            // after that task subscribes.
            Task.Run(InitLMHService);
            _logger.Log("InitLMHService after ", LogType.DBG);

            // Trace initialization of FAST UI Service for LMH.
            TraceSource.TraceInformation(LMHServiceTraceGroups.Informational, "FAST UI Service for LMH is initiated.");

            return Task.FromResult(RemServerRuntimeStatus.Initiated);
        }


        protected override Task<RemServerRuntimeStatus> OnActivateAsync(System.Threading.CancellationToken cancellation)
        {
            _logger.Log("OnActivateAsync LMHService", LogType.DBG);

            // Each activation removes files matching core-dotnet-sig* from the top level of /tmp
            // and logs the returned result.
            var deletedCoreDump = _fileHandling.DeleteFile(@"/tmp/", "core-dotnet-sig*", global::System.IO.SearchOption.TopDirectoryOnly);
            _logger.Log($"OnActivateAsync Delete CoreDumps {deletedCoreDump}", LogType.DBG);

 
            // Any tasks & initializations to be done on activation. 
            _logger.Log("Ready for writing to vw7 variable server", LogType.DBG);

            // .Result blocks activation until the existence check completes. The write itself is
            // started without waiting, so activation continues and any write failure appears only
            // in the log.
            _lmhServiceFunctionView = new LMHServiceFunctionView(_logger, _variableConnectionManager, _variableServer);
            if (_lmhServiceFunctionView.CheckLMHFunctionViewVariable().Result)
            {
                _lmhServiceFunctionView.WriteLMHFunctionViewVariablesAsync(_lmhJson, _lmhNumberOfComponentsVariableValue).ConfigureAwait(false);
            }

            // Trace activation of FAST UI Service for LMH.
            TraceSource.TraceInformation(LMHServiceTraceGroups.Informational, "FAST UI Service for LMH is activated.");

            // The base class supplies the status that activation finally returns.
            return base.OnActivateAsync(cancellation);
        }

        protected override Task<RemServerRuntimeStatus> OnExitAsync()
        {
            _logger.Log("OnExitAsync LMHService", LogType.DBG);

            // Trace exit FAST UI Service for LMH.
            TraceSource.TraceInformation(LMHServiceTraceGroups.Informational, "FAST UI Service for LMH is stopping.");
 
            // Unsubscribing first stops further change events from reaching this service while the
            // callbacks are torn down.
            if (_lmhServiceProvider != null)
            {
                _lmhServiceProvider.LMHChanged -= LMHServiceInterface_LMHChanged;
                _logger.Log("OnExitAsync LMHService _lmhServiceProvider.LMHChanged -= LMHServiceInterface_LMHChanged;", LogType.DBG);
            }
            _callBackService?.UnRegisterLMHCallBacks();
            try
            {
                // Only the close is guarded; an exception here is logged as a warning, and the
                // service still reports Stopped.
                _callBackService?.CloseCallBackInterface();
            }
            catch (Exception ex)
            {
                _logger.Log("OnExitAsync LMHService " + ex.Message + " " + ex.InnerException?.Message + " " + ex.StackTrace, LogType.WRN);
            }
            _logger.Log("OnExitAsync LMH RemServerRuntimeStatus.Stopped", LogType.DBG);

            return Task.FromResult(RemServerRuntimeStatus.Stopped);
        }

        /// <summary>
        /// Returns false without subscribing when no module-handler provider was resolved.
        /// Otherwise it marks the provider active, subscribes the change handler, then runs
        /// callback initialization on a pool thread and awaits it before returning true.
        /// </summary>
        private async Task<bool> InitLMHService()
        {
            var serverStatus = await GetStatusAsync().ConfigureAwait(false);
            _logger.Log($"ServerName : {serverStatus.ServerName} - StatusInfo : {serverStatus.Status}", LogType.DBG);

            _logger.Log("--> InitLMH", LogType.DBG);
            _logger.Log("LMHServiceInterfaceInit", LogType.DBG);
            if (_lmhServiceProvider == null) return false;
            _lmhServiceProvider.LMHServiceActive = true;
            _logger.Log($"LMHServiceActive: {_lmhServiceProvider.LMHServiceActive}", LogType.DBG);
            _lmhServiceProvider.LMHChanged += LMHServiceInterface_LMHChanged;
            _logger.Log("InitLMHService LMHService _lmhServiceProvider.LMHChanged += LMHServiceInterface_LMHChanged;", LogType.DBG);

            _logger.Log("_lemServiceProvider InitCallBackService Task.Run", LogType.DBG);
            await Task.Run(() => _callBackService.InitLMHCallBackService()).ConfigureAwait(false);

            _logger.Log("InitLMH <--", LogType.DBG);

            return true;
        }

        #region LEM Logging

        /// <summary>
        /// The methods in this region are thin wrappers over the provider's logging calls, and the
        /// bool-returning ones return true whatever the provider does.
        /// </summary>
        private IntPtr InitLEMLogging()
        {
            return _lmhServiceProvider.InitLEMLogging();
        }

        /// <summary>
        /// Writes three entries of rising severity (information, warning, fault) with 500 ms pauses
        /// in between, which blocks the calling thread for about one second.
        /// </summary>
        private bool LMHCreateLog(IntPtr instanceId)
        {
            _lmhServiceProvider.CreateLogEntry(instanceId, LEM_EVENT_ID.FAST_UI_RUNTIME_STARTED, LEM_SEVERITY.LEM_SEV_INFORMATION, LEM_EVENT_PRIORITY.PRIORITY_INFO_NOT_USED, LEM_EVENT_TARGET_GROUP.USER_GROUP_4, LEM_EVENT_CONTROL.EVENT_CONTROL_NOT_USED, true);
            global::System.Threading.Thread.Sleep(500);
            _lmhServiceProvider.CreateLogEntry(instanceId, LEM_EVENT_ID.FAST_UI_RUNTIME_TEST, LEM_SEVERITY.LEM_SEV_WARNING, LEM_EVENT_PRIORITY.PRIORITY_INFO_NOT_USED, LEM_EVENT_TARGET_GROUP.USER_GROUP_4, LEM_EVENT_CONTROL.NO_ACK_NEEDED, true);
            global::System.Threading.Thread.Sleep(500);
            _lmhServiceProvider.CreateLogEntry(instanceId, LEM_EVENT_ID.FAST_UI_RUNTIME_UNIVERSE, LEM_SEVERITY.LEM_SEV_FAULT, LEM_EVENT_PRIORITY.PRIORITY_INFO_NOT_USED, LEM_EVENT_TARGET_GROUP.USER_GROUP_4, LEM_EVENT_CONTROL.ACK_NEEDED, true);
            return true;
        }

        private bool CloseLMHLogging(IntPtr instanceId)
        {
            _lmhServiceProvider.CloseLogging(instanceId);
            return true;
        }

        private async Task LMHLogging()
        {
             await LMHLoggingAsync();
        }

        /// <summary>
        /// Contains no await, so it runs synchronously: it obtains a logging handle, blocks for 300
        /// ms, and returns an already completed task.
        /// </summary>
        private async Task<bool> LMHLoggingAsync()
        {
            var instanceId = InitLEMLogging();
            global::System.Threading.Thread.Sleep(300);
            return true;
        }

        /// <summary>
        /// Every event first resets the JSON to a placeholder. An event without a function view, or
        /// one whose serialization throws, therefore leaves the placeholder rather than the
        /// previous tree.
        /// </summary>
        private async void LMHServiceInterface_LMHChanged(object sender, LMHChangedEventArgs e)
        {
            _logger.Log("LmhServiceInterface_LMHChanged", LogType.DBG);
            _lmhJson = "{'lmh':{'empty':''}}";

            if (e?.LMHFunctionView != null)
            {
                if (e.LMHFunctionView.Components != null)
                {
                    // The count is the array length, so an event with 4 components gives 4. A null
                    // Components array keeps the old count even though the JSON is replaced.
                    _lmhNumberOfComponentsVariableValue = e.LMHFunctionView.Components.Length;
                    _logger.Log($"LmhServiceInterface_LMHChanged - lmhNumberOfComponentsVariableValue: {_lmhNumberOfComponentsVariableValue}", LogType.DBG);
                }
                try
                {
                    _lmhJson = _lmhJsonHandling.GetJson<ILMH>(e.LMHFunctionView);
                    _logger.Log(" --------------------------- LMHFunctionView >>>>>>>>>>>>>>>>>>>>>>>>> ", LogType.DBG);
                    _logger.Log("\n\n " + _lmhJson + " \n", LogType.MSG);
                    _logger.Log(" <<<<<<<<<<<<<<<<<<<<<<<<<<< LMHFunctionView ------------------------- ", LogType.DBG);
                }
                catch (Exception ex)
                {
                    _logger.Log($"LmhServiceInterface_LMHChanged - Json.LMH_json: {ex.Message} {ex.InnerException}", LogType.WRN);
                }
            }

            // The write happens only while the server status is Created or Initiated. In any other
            // status the event updates only the fields, and OnActivateAsync writes them if
            // activation runs later.
            var result = await GetStatusAsync().ConfigureAwait(true);
 
            if (result.Status == RemServerRuntimeStatus.Created || result.Status == RemServerRuntimeStatus.Initiated)
            {
                _logger.Log("Ready for writing to vw7 variable server", LogType.DBG);

                _lmhServiceFunctionView = new LMHServiceFunctionView(_logger, _variableConnectionManager, _variableServer);
                // A missing or null tree variable ends the handler without writing.
                if (!_lmhServiceFunctionView.CheckLMHFunctionViewVariable().Result) return;
                // Blocks until written, so the next change is written after this one.
                _lmhServiceFunctionView.WriteLMHFunctionViewVariablesAsync(_lmhJson, _lmhNumberOfComponentsVariableValue).Wait();
            }
        }
        #endregion
    }
}
