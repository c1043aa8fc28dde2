/*
 * Hosts the LMH UI service as an asynchronous runtime server driven by its lifecycle callbacks.
 * The constructor resolves its helper services from a host builder, and OnInitAsync fetches the
 * variable connection manager, which InitLMHService later hands to the function view.
 * OnActivateAsync starts initialization and a one-off logging sequence on background tasks.
 * Initialization creates the function view, verifies its variable, subscribes to LMHChanged and
 * starts the callback service. Each LMHChanged event serializes the function view to JSON and
 * writes it with the component count, and OnExitAsync removes the subscription and callbacks
 * before shutting logging down.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Application;
using RaldeRen.AppRuntime.Studio;
using RaldeRen.RuntimeManagement;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RaldeRenPlatform;
using FAST.UI.Service.Provider.Contracts;
using FAST.UI.Runtime;
using FAST.UI.Logging.Contracts;
using FAST.UI.DataProcessing.Contracts;
using Microsoft.Extensions.DependencyInjection;
using FAST.UI.LMH;
using FAST.UI.LMH.Contracts;
using FAST.UI.Mappings;
using FAST.UI.Runtime.Contracts;
using FAST.UI.Communication.CallBacks.Contracts;

namespace FAST.UI.Runtime
{
    /// <summary>
    /// The trace groups are flags, but Debugging's value 3 is Initialization and Informational
    /// combined, so a flag test for either of those also matches Debugging.
    /// </summary>
    [Flags]
    public enum LMHServiceTraceGroups : uint
    {
        Initialization = 0x0000_0001,
        Informational = 0x0000_0002,
        Debugging = 0x0000_0003,
    }

    public class LMHService : RuntimeServerAsync<EASY.UI.Configuration.LMHSystem, LMHServiceTraceGroups>, ILMHServiceModule
    {
        #region --- c_tor() ---

        public LMHService() : base("LMHService", "FAST UI Service for Lanrovel Module Handler (LMH)", new Version(1, 0))
        {
            // GetRequiredService throws when a service is not registered, so any missing
            // registration makes construction fail.
            var serviceRegistrator = Aggregator.CreateHostBuilder();
            _logger = serviceRegistrator.GetRequiredService<ILogger>();
            _logger.Log("LMHService ctor");
            _lmhJson = serviceRegistrator.GetRequiredService<IJsonHandling>();
            // Get the file handling
            _fileHandling = serviceRegistrator.GetRequiredService<IFileHandling>();
            // Read the call back service
            _callBackService = serviceRegistrator.GetRequiredService<ICallBackService>();
            // Read the process call back service/iterface
            _lmhServiceProvider = serviceRegistrator.GetRequiredService<ILMHServiceProvider>();
        }

        #endregion

        #region --- Overridden events ---

        protected override Task<RemServerRuntimeStatus> OnCreateAsync()
        {
            _logger.Log("OnCreateAsync LMHService");
            TraceSource.TraceInformation(LMHServiceTraceGroups.Initialization, "Creating the connection to the Lanrovel Module Handler (LMH).");
            return Task.FromResult(RemServerRuntimeStatus.Ok);
        }
        
        protected override Task<RemServerRuntimeStatus> OnInitAsync()
        {
            _logger.Log("OnInitAsync LMHService");
            _variableConnectionManager = ObjectService.GetObject<IVariableConnectionManager>();
            // A null manager is only traced. Initialization still reports WaitForConfiguration,
            // and the view later built from it returns false or empty results.
            if (_variableConnectionManager is null)
            {
                TraceSource.TraceError(LMHServiceTraceGroups.Initialization, "Failed to GetObject of the VariableConnectionManager.");
            }
            else
            {
                TraceSource.TraceInformation(LMHServiceTraceGroups.Initialization, "GetObject of the VariableConnectionManager.");
            }
            return Task.FromResult(RemServerRuntimeStatus.WaitForConfiguration);
        }
        
        protected override Task<RemServerRuntimeStatus> OnActivateAsync()
        {
            _logger.Log("OnActivateAsync LMHService");
            TraceSource.TraceInformation(LMHServiceTraceGroups.Informational, "FAST UI Service for LMH is activated.");
            // add a small delay for starting the service
            Thread.Sleep(5000);
            // delete all core dumps from system folder
            bool result = _fileHandling.DeleteFile("/tmp/", "core-dotnet-sig*");
            _logger.Log($"OnActivateAsync Delete CoreDumps {result}");
            // Initiate the callback service
            Task.Run(InitLMHService);
            // LMH Logging
            Task.Run(LMHLogging);
            TraceSource.TraceInformation(LMHServiceTraceGroups.Informational, "FAST UI Service is initiated.");
            return base.OnActivateAsync();
        }
        
        protected override Task<RemServerRuntimeStatus> OnExitAsync()
        {
            _logger.Log("OnExitAsync LMHService");
            if (_lmhServiceProvider is not null)
            {
                // Unsubscribing first stops new change events from writing to the variable server
                // while the callbacks are torn down.
                _lmhServiceProvider.LMHChanged -= LMHServiceInterface_LMHChanged;
            }
            _callBackService.UnRegisterLMHCallBacks();
            try
            {
                // We need to shutdown the RPC service interface before shutting down the CommunicationAdapter (TcpClient)
                _callBackService.CloseCallBackInterface();
            }
            catch (Exception ex)
            {
                _logger.Log("OnExitAsync LMHService " + ex.Message + " " + ex.InnerException?.Message + " " + ex.StackTrace);
            }
            // Logging is shut down last so every earlier step, including the exception path above,
            // can still log.
            _logger.LogOut("");
            _logger.ShutdownLogManager();
            return Task.FromResult(RemServerRuntimeStatus.ShuttingDown);
        }
        
        #endregion

        #region --- methods ---

        private async Task<bool> InitLMHService()
        {
            // Get the service status - we wait until the service is running
            var statusInfo = await GetStatusAsync().ConfigureAwait(false);
            _logger.Log($"ServerName : {statusInfo.ServerName} - StatusInfo : {statusInfo.Status}");
            _logger.Log("--> InitLMH");
            _logger.Log("LMHServiceFunctionView ctor");
            // The view captures the manager fetched in OnInitAsync, which may be null. It is
            // created before the LMHChanged subscription so the handler finds it set.
            _lmhServiceFunctionView = new LMHServiceFunctionView(_logger, _variableConnectionManager);
            // Result blocks this thread-pool thread until the check finishes. A false result ends
            // initialization before the subscription and the callback setup.
            if (!_lmhServiceFunctionView.CheckLMHFunctionViewVariable().Result) return false;
            _logger.Log("LMHServiceInterfaceInit");
            if (_lmhServiceProvider is null) return false;
            // Event message handling - Log infos from the service in EASY-UI. The LMH sends a json file which is converted in a LMHFunctionView or a LMHNetworkView 
            _lmhServiceProvider.LMHChanged += LMHServiceInterface_LMHChanged;
            // Init the CallBackService
            _logger.Log($"_lemServiceProvider InitCallBackService Task.Run");
            // The callback service is initialized on another thread-pool task and awaited, so true
            // is returned only after it completes.
            await Task.Run(() => _callBackService.InitLMHCallBackService()).ConfigureAwait(false);
            _logger.Log("InitLMH <--");
            return true;
        }

        #region --- InitLMHLogging ---

        /// <summary>
        /// Task for initializing the logging instance
        /// </summary>
        private nint InitLMHLogging()
        {
            return _lmhServiceProvider.InitLogging();
        }

        #endregion

        #region --- LMHCreateLog ---

        /// <summary>
        /// Task for sending a log command
        /// </summary>
        private bool LMHCreateLog(nint instanceId)
        {
            _lmhServiceProvider.CreateLogEntry(instanceId, true);
            return true;
        }

        #endregion

        #region --- Close Logging ---

        /// <summary>
        /// Task for closing the logging instance
        /// </summary>
        private bool CloseLMHLogging(nint instanceId)
        {
            _lmhServiceProvider.CloseLogging(instanceId);
            return true;
        }

        #endregion

        #region --- LMHLogging ---
        private async Task LMHLogging()
        {
            await LMHLoggingAsync();
        }

        /// <summary>
        /// Runs entirely synchronously: it opens a logging instance, writes one entry with it and
        /// closes it, with blocking half-second pauses in between. The handle from InitLogging is
        /// passed to both later calls, and the method returns true unless one of them throws.
        /// </summary>
        private async Task<bool> LMHLoggingAsync()
        {
            nint instanceId = InitLMHLogging();
            // only there for a little break
            Thread.Sleep(500);
            bool result = LMHCreateLog(instanceId);
            // only there for a little break
            Thread.Sleep(500);
            result = CloseLMHLogging(instanceId);
            return true;
        }
        #endregion

        #region --- LMHServiceInterface_LMHChanged ---
        /// <summary>
        /// This handler is async void, so the raiser of the event does not wait for the write. The
        /// write method catches its own exceptions.
        /// </summary>
        private async void LMHServiceInterface_LMHChanged(object sender, LMHChangedEventArgs e)
        {
            _logger.Log("LmhServiceInterface_LMHChanged");
            // This placeholder is what gets written when the event carries no function view or
            // serialization fails.
            string lmhJson = "empty dev tree";
            if (e?.LMHFunctionView is not null)
            {
                // When Components is null, the count from the previous event is kept. For example,
                // an event with 3 components sets 3, and a later event with null Components writes
                // 3 again.
                if (e.LMHFunctionView.Components is not null)
                {
                    _lmhNumberOfComponentsVariableValue = e.LMHFunctionView.Components.Length;
                    _logger.Log($"LmhServiceInterface_LMHChanged - lmhNumberOfComponentsVariableValue: {_lmhNumberOfComponentsVariableValue}");
                }
                try
                {
                    lmhJson = _lmhJson.GetJson<ILMH>(e.LMHFunctionView);
                    _logger.Log(" --------------------------- LMHFunctionView >>>>>>>>>>>>>>>>>>>>>>>>> ");
                    _logger.Log("\n\n " + lmhJson + " \n");
                    _logger.Log(" <<<<<<<<<<<<<<<<<<<<<<<<<<< LMHFunctionView ------------------------- ");
                }
                catch (Exception exc)
                {
                    // invalid json Error. Please validate the provided json file.
                    _logger.Log($"LmhServiceInterface_LMHChanged - Json.LMH_json: {exc.Message} {exc.InnerException}", LogType.Status);
                }
            }

            _logger.Log("Ready for writing to vw7 variable server");
            // The write runs for every event, including those that produced only the placeholder
            // text.
            await _lmhServiceFunctionView.WriteLMHFunctionViewVariablesAsync(lmhJson, _lmhNumberOfComponentsVariableValue).ConfigureAwait(false);

        }
        #endregion

        #endregion

        #region --- Data ---
        
         private IVariableConnectionManager? _variableConnectionManager;
         /// <summary>
         /// Starts at 0 and is only updated by change events, so it stays 0 until an event brings
         /// components.
         /// </summary>
         private int _lmhNumberOfComponentsVariableValue = 0; // Number of components in the LMH

         private readonly ILMHServiceProvider? _lmhServiceProvider;
        private readonly ILogger _logger;
        private readonly IJsonHandling? _lmhJson;
        private readonly IFileHandling _fileHandling;
        private readonly ICallBackService? _callBackService;
        private ILMHServiceFunctionView? _lmhServiceFunctionView;
        
        #endregion
    }
}
