/*
 * Connects an error-management service provider to the runtime variable server: it republishes
 * current alarms and the historical logbook as JSON variables and reacts to trigger variables that
 * the UI sets. The constructor resolves its services. OnInitAsync looks up the alarm server,
 * language server and variable connection manager, and OnActivateAsync starts background tasks
 * that subscribe one handler per trigger variable. Most handlers ignore null or false values, do
 * their work and then write the trigger back through a reset call. The full logbook, the filtered
 * logbook, the filter options, the last alarm set and the alarm count are shared fields that these
 * handlers read and replace. A filter request only updates state, and a later trigger publishes
 * the selection.
 */
using FAST.UI.Logbook.Contracts;
using FAST.UI.LEM;
using FAST.UI.LEM.Contracts;
using FAST.UI.LEM.Contracts.LMH;
using FAST.UI.LEM.Contracts.LEM;
using FAST.UI.LEM.ServiceModule.Contracts;

using FAST.UI.Logging.Contracts;
using FAST.UI.DataProcessing.Contracts;
using FAST.UI.Mappings;
using FAST.UI.Service.Provider.Contracts;
using FAST.UI.Communication.CallBacks.Contracts;

using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen;
using RaldeRen.Diagnostics;
using RaldeRen.Invariant;
using RaldeRen.Mathematics;
using RaldeRen.Runtime;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.ServiceModel;
using System.Linq;
using FAST.UI.Logbook;
using RaldeRen.Runtime.AlarmServer;
using RaldeRen.RemoteService;
using RaldeRen.RemoteService.Protocol.Classic;
using RaldeRen.ProjectFiles.FileModel.Task;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.Runtime.AlarmServer.DataStoreAdder;
using RaldeRen.RuntimeManagement;
using RaldeRen.Converter;
using RaldeRen.Xaml;
using RaldeRen.Runtime.Internals;

namespace FAST.UI.Runtime
{
    /// <summary>
    /// Hooks into the base runtime server lifecycle through the create, init, activate and exit
    /// overrides, and keeps the shared logbook and alarm state that the value-change handlers work
    /// on.
    /// </summary>
    public class LEMService : RuntimeServerAsync<LEMSystem, LEMServiceTraceGroups>, ILEMServiceModule
    {

        /// <summary>
        /// Filled in OnInitAsync by ObjectService lookups. A failed lookup leaves the field null,
        /// and only a trace error records it.
        /// </summary>
        private IAlarmServer _alarmServer;
        private ILanguageServer _languageServer;

        private IVariableConnectionManager _variableConnectionManager;

        /// <summary>
        /// One handle per watched variable, set by ValueChangeCallbackHandler.AddConnectionAsync in
        /// the matching Init method. A handle stays at its previous value, initially null, when
        /// AddConnectionAsync throws.
        /// </summary>
        private ValueChangeCallbackHandler eventVariableHandle;
        private ValueChangeCallbackHandler eventLogbookUpdateVariableHandle;
        private ValueChangeCallbackHandler eventRequestLogbookFilterVariableHandle;
        private ValueChangeCallbackHandler eventRequestLogbookTriggerVariableHandle;
        private ValueChangeCallbackHandler eventLogbookDeleteVariableHandle;
        private ValueChangeCallbackHandler eventRequestResetVariableHandle;
        private ValueChangeCallbackHandler eventInstanceIdVariableHandle;
        private ValueChangeCallbackHandler eventResetInstanceIdVariableHandle;

        /// <summary>
        /// Passed to ReleaseConnectionAsync, together with the matching variable name, when an Init
        /// method gets back a handle that is not valid.
        /// </summary>
        private readonly IValueChangeCallback valueResetInstanceIdChangeCallback;
        private readonly IValueChangeCallback valueInstanceIdChangeCallback;
        private readonly IValueChangeCallback valueChangeCallback;
        private readonly IValueChangeCallback valueLogbookUpdateChangeCallback;
        private readonly IValueChangeCallback valueRequestLogbookFilterCallback;
        private readonly IValueChangeCallback valueRequestLogbookTriggerCallback;
        private readonly IValueChangeCallback valueLogbookDeleteChangeCallback;
        private readonly IValueChangeCallback valueRequestResetChangeCallback;

        private readonly ILogger _logger;
        private readonly IJsonHandling _lemJson;

        /// <summary>
        /// Init is called on this in OnActivateAsync before any background task starts. It then
        /// supplies the built logbook and NumberOfLogbookEntries for every logbook write.
        /// </summary>
        private readonly ILogbookService _logbookService;
        /// <summary>
        /// Helpers that the handlers use to write and reset variables, read filter options and
        /// filter or page the logbook.
        /// </summary>
        private ILEMServiceLogbook _lemServiceLogbook;
        private ILEMServiceCurrentAlarms _lemServiceCurrentAlarms;
        private ILEMServiceRequestReset _lemServiceRequestReset;
        private ILEMServiceLogbookFilterOptions _lemServiceLogbookFilterOptions;
        private readonly ILEMServiceProvider _lemServiceProvider;
        private readonly ILMHServiceProvider _lmhServiceProvider;
        private readonly ICallBackService _callBackService;

        /// <summary>
        /// The full logbook, replaced as a whole by GetLogbook. The filtered list below is derived
        /// from it with _logbookFilterOptions, and both lists are passed together to
        /// GetSelectionOfFilteredLogbook.
        /// </summary>
        private IList<ILogbookEntry> _lemLogbookEntries = new List<ILogbookEntry>();
        private IList<ILogbookEntry> _lemFilteredLogbookEntries = new List<ILogbookEntry>();
        /// <summary>
        /// Set to the initial options on the first logbook change and replaced by each filter
        /// request. Its instanceId is changed by the instance ID handler.
        /// </summary>
        private LogbookFilterOptions _logbookFilterOptions;
        /// <summary>
        /// The last alarm set received from the provider. The reset handler derives components from
        /// it again before clearing them.
        /// </summary>
        private ILEM _lemCurrentAlarms;
        /// <summary>
        /// Stays true until the first historical-logbook change, which loads the initial filter
        /// options once and clears it.
        /// </summary>
        private bool _initialization = true;
        /// <summary>
        /// Passed by ref to GetCurrentLEMAlarms, which updates it. The current-alarms write then
        /// sends it alongside the JSON.
        /// </summary>
        private int _numberOfCurrentAlarms = 0;

        /// <summary>
        /// Resolves every dependency from Aggregator.ServiceProvider. GetRequiredService throws
        /// when a service is not registered, so construction fails if any of the six is missing.
        /// </summary>
        public LEMService()
        : base("LEMService", "FAST UI Service for Lanrovel Error Management (LEM)", new Version(1, 0))
        {
            var provider = Aggregator.ServiceProvider;
               _logger = provider.GetRequiredService<ILogger>();
            _lemJson = provider.GetRequiredService<IJsonHandling>();
            _callBackService = provider.GetRequiredService<ICallBackService>();
            _lemServiceProvider = provider.GetRequiredService<ILEMServiceProvider>();
            _logbookService = provider.GetRequiredService<ILogbookService>();
             _lmhServiceProvider = provider.GetRequiredService<ILMHServiceProvider>();
        }

        /// <summary>
        /// Does no work besides logging and tracing, and always reports NoError.
        /// </summary>
        protected override Task<RemServerRuntimeStatus> OnCreateAsync()
        {
            _logger.Log("OnCreateAsync LEMService", LogType.Info);
            TraceSource.TraceInformation(LEMServiceTraceGroups.Initialization, "Creating the connection to the Lanrovel Error Management (LEM).");

            return Task.FromResult(RemServerRuntimeStatus.NoError);
        }

        /// <summary>
        /// Each of the three lookups is traced on failure, but none stops initialisation: the
        /// method returns Activated whether or not the objects were found.
        /// </summary>
        protected override async Task<RemServerRuntimeStatus> OnInitAsync()
        {
            _logger.Log("OnInitAsync LEMService", LogType.Info);

            _alarmServer = ObjectService.GetObject<IAlarmServer>();
            if (_alarmServer == null)
            {
                TraceSource.TraceError(LEMServiceTraceGroups.Initialization, "Failed to GetObject of the AlarmServer.");
            }
            else
            {
                TraceSource.TraceInformation(LEMServiceTraceGroups.Initialization, "GetObject of the AlarmServer.");
            }

             _languageServer = ObjectService.GetObject<ILanguageServer>();
            if (_languageServer == null)
            {
                TraceSource.TraceError(LEMServiceTraceGroups.Initialization, "Failed to GetObject of the LanguageServer.");
            }
            else
            {
                TraceSource.TraceInformation(LEMServiceTraceGroups.Initialization, "GetObject of the VariableServer.");
            }

            _variableConnectionManager = ObjectService.GetObject<IVariableConnectionManager>();
            if (_variableConnectionManager == null)
            {
                TraceSource.TraceError(LEMServiceTraceGroups.Initialization, "Failed to GetObject of the VariableConnectionManager.");
            }
            else
            {
                TraceSource.TraceInformation(LEMServiceTraceGroups.Initialization, "GetObject of the VariableConnectionManager.");
            }

            return await Task.FromResult(RemServerRuntimeStatus.Activated);
        }

        /// <summary>
        /// _logbookService.Init runs synchronously first, because the work started afterwards reads
        /// the logbook through this service. Each of the nine Init tasks is started with Task.Run
        /// and discarded. Their bool results and exceptions are not observed here, they run
        /// concurrently in no fixed order, and activation can finish before any subscription
        /// exists. Each before/after log pair only brackets the start of a task, not its
        /// completion.
        /// </summary>
        protected override Task<RemServerRuntimeStatus> OnActivateAsync()
        {
            _logger.Log("OnActivateAsync LEMService", LogType.Info);
            TraceSource.TraceInformation(LEMServiceTraceGroups.Informational, $"FAST UI Service for LEM is activated.");

            _logger.Log("LogbookService ctor before ", LogType.Info);
            _logbookService.Init();
            _logger.Log("LogbookService ctor after ", LogType.Info);
            _logger.Log("InitLEMService before ", LogType.Info);
            _ = Task.Run(InitLEMService);
            _logger.Log("InitLEMService after ", LogType.Info);
            _logger.Log("InitCurrentAlarms before ", LogType.Info);
            _ = Task.Run(InitCurrentAlarms);
            _logger.Log("InitCurrentAlarms after ", LogType.Info);
            _logger.Log("InitUpdateLogbook before ", LogType.Info);
            _ = Task.Run(InitUpdateLogbook);
            _logger.Log("InitUpdateLogbook after ", LogType.Info);
            _logger.Log("InitRequestLogbookFilter", LogType.Info);
            _ = Task.Run(InitRequestLogbookFilter);
            _logger.Log("InitRequestLogbookFilter", LogType.Info);
            _logger.Log("InitRequestLogbookTrigger", LogType.Info);
            _ = Task.Run(InitRequestLogbookTrigger);
            _logger.Log("InitRequestLogbookTrigger", LogType.Info);
            _logger.Log("InitDeleteLogbook before ", LogType.Info);
            _ = Task.Run(InitDeleteLogbook);
            _logger.Log("InitDeleteLogbook after ", LogType.Info);
            _logger.Log("InitRequestReset before ", LogType.Info);
            _ = Task.Run(InitRequestReset);
            _logger.Log("InitRequestReset after ", LogType.Info);
            _logger.Log("InitInstanceId before ", LogType.Info);
            _ = Task.Run(InitInstanceId);
            _logger.Log("InitInstanceId after ", LogType.Info);
            _logger.Log("InitResetInstanceId before ", LogType.Info);
            _ = Task.Run(InitResetInstanceId);
            _logger.Log("InitResetInstanceId after ", LogType.Info);

            TraceSource.TraceInformation(LEMServiceTraceGroups.Informational, $"FAST UI Service is initiated.");
            return base.OnActivateAsync();
        }

        /// <summary>
        /// Detaches the two provider event handlers and unregisters the callback service's
        /// callbacks. When _lemServiceProvider is null it returns Deactivated without detaching
        /// anything.
        /// </summary>
        protected override Task<RemServerRuntimeStatus> OnExitAsync()
        {
            _logger.Log("OnExitAsync LEMService", LogType.Info);

            if (_lemServiceProvider == null)
                return Task.FromResult(RemServerRuntimeStatus.Deactivated);
            _lemServiceProvider.LEMCurrentAlarmsChanged -= LEMServiceInterface_LEMCurrentAlarmsChanged;
            _lemServiceProvider.LEMHistoricalLogbookChanged -= LEMServiceInterface_LEMHistoricalLogbookChanged;
            _callBackService.UnRegisterLEMCallBacks();

            return Task.FromResult(RemServerRuntimeStatus.Deactivated);
        }

        /// <summary>
        /// On a pool thread, the provider's historical logbook is updated first and the callback
        /// service is initialised afterwards. The method always returns true, and an exception in
        /// either call ends up in the discarded task from OnActivateAsync.
        /// </summary>
        private async Task<bool> InitLEMService()
        {
            await Task.Run(() =>
            {
                _logger.Log("UpdateLogbookAtStartup before ", LogType.Info);
                _lemServiceProvider.UpdateLEMHistoricalLogbook();
                _logger.Log("UpdateLogbookAtStartup after ", LogType.Info);

                _logger.Log("_lemServiceProvider InitCallBackService Task.Run", LogType.Info);
                _callBackService.InitLEMCallBackService();
            }).ConfigureAwait(false);
            return true;
        }
        /// <summary>
        /// Subscribes OnValueChangedCurrentAlarmsAsync to the current-alarms variable. An exception
        /// from AddConnectionAsync is logged and swallowed. A null handle returns true, a valid
        /// handle returns true, and an invalid handle releases the connection and returns false.
        /// </summary>
        private async Task<bool> InitCurrentAlarms()
        {
            try
            { 
                eventVariableHandle = await ValueChangeCallbackHandler.AddConnectionAsync(_variableConnectionManager, "__FAST.LEM.CurrentAlarms", OnValueChangedCurrentAlarmsAsync);
            }
            catch (Exception ex)
            {
                _logger.Log($"AddConnectionAsync {ex.Message} {ex.InnerException}", LogType.Error);
            }
            if (eventVariableHandle == null)
                return true;
            if (eventVariableHandle.IsValid)
            {
                _logger.Log($"InitCurrentAlarms eventVariableHandle: {eventVariableHandle}", LogType.Info);
                return true;
            }

            // Reached only with a non-null handle whose IsValid is false.
            if (eventVariableHandle?.IsValid == false)
            {
                await _variableConnectionManager.ReleaseConnectionAsync("__FAST.LEM.CurrentAlarms", valueChangeCallback).ConfigureAwait(false);
            }
            return false;

        }
        /// <summary>
        /// Same connect, check and release pattern for the update-logbook trigger. A null handle
        /// returns false here.
        /// </summary>
        private async Task<bool> InitUpdateLogbook()
        {
            try
            {
                eventLogbookUpdateVariableHandle = await ValueChangeCallbackHandler.AddConnectionAsync(_variableConnectionManager, "__FAST.LEM.UpdateLogbook", OnUpdateLogbookChangedAsync).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.Log($"AddConnectionAsync {ex.Message} {ex.InnerException}", LogType.Error);
            }
            if (eventLogbookUpdateVariableHandle == null)
                return false;
            if (eventLogbookUpdateVariableHandle.IsValid)
            {
                _logger.Log($"InitUpdateLogbook eventLogbookUpdateVariableHandle: {eventLogbookUpdateVariableHandle}", LogType.Info);
                return true;
            }

            if (eventLogbookUpdateVariableHandle?.IsValid == false)
            {
                await _variableConnectionManager.ReleaseConnectionAsync("__FAST.LEM.UpdateLogbook", valueLogbookUpdateChangeCallback).ConfigureAwait(false);
            }
            return false;
        }

        /// <summary>
        /// Subscribes OnRequestLogbookFilterAsync. It returns true only for a valid handle and
        /// releases the connection when the handle is invalid.
        /// </summary>
        private async Task<bool> InitRequestLogbookFilter()
        {
            try
            {
                eventRequestLogbookFilterVariableHandle = await ValueChangeCallbackHandler.AddConnectionAsync(_variableConnectionManager, "__FAST.LEM.RequestLogbookFilter", OnRequestLogbookFilterAsync).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.Log($"AddConnectionAsync {ex.Message} {ex.InnerException}", LogType.Error);
            }
            if (eventRequestLogbookFilterVariableHandle == null)
                return false;
            if (eventRequestLogbookFilterVariableHandle.IsValid)
            {
                _logger.Log($"InitRequestLogbookFilter eventRequestLogbookFilterVariableHandle: {eventRequestLogbookFilterVariableHandle}", LogType.Info);

                return true;
            }

            if (eventRequestLogbookFilterVariableHandle?.IsValid == false)
            {
                await _variableConnectionManager.ReleaseConnectionAsync("__FAST.LEM.RequestLogbookFilter", valueRequestLogbookFilterCallback).ConfigureAwait(false);
            }
            return false;

        }
        /// <summary>
        /// Subscribes OnRequestLogbookTriggerAsync, the handler that publishes the current page of
        /// the filtered logbook.
        /// </summary>
        private async Task<bool> InitRequestLogbookTrigger()
        {
            try
            {
                eventRequestLogbookTriggerVariableHandle = await ValueChangeCallbackHandler.AddConnectionAsync(_variableConnectionManager, "__FAST.LEM.RequestLogbookTrigger", OnRequestLogbookTriggerAsync).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.Log($"AddConnectionAsync {ex.Message} {ex.InnerException}", LogType.Error);
            }
            if (eventRequestLogbookTriggerVariableHandle == null)
                return false;
            if (eventRequestLogbookTriggerVariableHandle.IsValid)
            {
                _logger.Log($"InitRequestLogbookTrigger eventRequestLogbookTriggerVariableHandle: {eventRequestLogbookTriggerVariableHandle}", LogType.Info);
                return true;
            }

            if (eventRequestLogbookTriggerVariableHandle?.IsValid == false)
            {
                await _variableConnectionManager.ReleaseConnectionAsync("__FAST.LEM.RequestLogbookTrigger", valueRequestLogbookTriggerCallback).ConfigureAwait(false);
            }

            return false;
        }
        /// <summary>
        /// Subscribes OnDeleteLogbookChangedAsync. It returns false on a null or invalid handle.
        /// </summary>
        private async Task<bool> InitDeleteLogbook()
        {
            try
            {
                eventLogbookDeleteVariableHandle = await ValueChangeCallbackHandler.AddConnectionAsync(_variableConnectionManager, "__FAST.LEM.DeleteLogbook", OnDeleteLogbookChangedAsync).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.Log($"AddConnectionAsync {ex.Message} {ex.InnerException}", LogType.Error);
            }

            if (eventLogbookDeleteVariableHandle == null)
                return false;
            if (eventLogbookDeleteVariableHandle.IsValid)
            {
                _logger.Log($"InitDeleteLogbook eventLogbookDeleteVariableHandle: {eventLogbookDeleteVariableHandle}", LogType.Info);
                return true;
            }

            if (eventLogbookDeleteVariableHandle?.IsValid == false)
            {
                await _variableConnectionManager.ReleaseConnectionAsync("__FAST.LEM.DeleteLogbook", valueLogbookDeleteChangeCallback).ConfigureAwait(false);
            }
            return false;
        }
        /// <summary>
        /// Subscribes OnRequestResetCurrentAlarmsAsync. An invalid handle is logged as an error
        /// before it is released.
        /// </summary>
        private async Task<bool> InitRequestReset()
        {

            try
            {
                eventRequestResetVariableHandle = await ValueChangeCallbackHandler.AddConnectionAsync(_variableConnectionManager, "__FAST.LEM.RequestReset", OnRequestResetCurrentAlarmsAsync).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.Log($"AddConnectionAsync {ex.Message} {ex.InnerException}", LogType.Error);
            }

            if (eventRequestResetVariableHandle == null)
                return false;
            if (eventRequestResetVariableHandle.IsValid)
            {
                _logger.Log($"InitRequestReset eventRequestResetVariableHandle: {eventRequestResetVariableHandle}", LogType.Info);
                return true;
            }
            if (eventRequestResetVariableHandle?.IsValid == false)
            {
                _logger.Log($"InitRequestReset eventRequestResetVariableHandle: {eventRequestResetVariableHandle}", LogType.Error);
                await _variableConnectionManager.ReleaseConnectionAsync("__FAST.LEM.RequestReset", valueRequestResetChangeCallback).ConfigureAwait(false);
            }
            return false;
        }
        /// <summary>
        /// Subscribes OnInstanceIdChangedAsync to the component instance ID variable, whose value
        /// is later copied into the filter options.
        /// </summary>
        private async Task<bool> InitInstanceId()
        {
            try
            {
                eventInstanceIdVariableHandle = await ValueChangeCallbackHandler.AddConnectionAsync(_variableConnectionManager, "__FAST.LMH.ComponentInstanceID", OnInstanceIdChangedAsync).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.Log($"AddConnectionAsync {ex.Message} {ex.InnerException}", LogType.Error);
            }
            if (eventInstanceIdVariableHandle == null)
                return false;
            if (eventInstanceIdVariableHandle.IsValid)
            {
                _logger.Log($"InitInstanceId eventInstanceIdVariableHandle: {eventInstanceIdVariableHandle}", LogType.Info);
                return true;
            }
            if (eventInstanceIdVariableHandle?.IsValid == false)
            {
                _logger.Log($"InitInstanceId eventInstanceIdVariableHandle: {eventInstanceIdVariableHandle}", LogType.Error);
                await _variableConnectionManager.ReleaseConnectionAsync("__FAST.LMH.ComponentInstanceID", valueInstanceIdChangeCallback).ConfigureAwait(false);
            }
            return false;
        }
        /// <summary>
        /// Subscribes OnResetInstanceIdChangedAsync. Like the previous two methods, it logs an
        /// invalid handle as an error before releasing it.
        /// </summary>
        private async Task<bool> InitResetInstanceId()
        {
            try
            {
                eventResetInstanceIdVariableHandle = await ValueChangeCallbackHandler.AddConnectionAsync(_variableConnectionManager, "__FAST.LMH.ResetComponentInstanceID", OnResetInstanceIdChangedAsync).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _logger.Log($"AddConnectionAsync {ex.Message} {ex.InnerException}", LogType.Error);
            }
            if (eventResetInstanceIdVariableHandle == null)
                return false;
            if (eventResetInstanceIdVariableHandle.IsValid)
            {
                _logger.Log($"InitResetInstanceId eventResetInstanceIdVariableHandle: {eventResetInstanceIdVariableHandle}", LogType.Info);

                return true;
            }

            if (eventResetInstanceIdVariableHandle?.IsValid == false)
            {
                _logger.Log($"InitResetInstanceId eventResetInstanceIdVariableHandle: {eventResetInstanceIdVariableHandle}", LogType.Error);
                await _variableConnectionManager.ReleaseConnectionAsync("__FAST.LMH.ResetComponentInstanceID", valueResetInstanceIdChangeCallback).ConfigureAwait(false);
            }
            return false;

        }
        /// <summary>
        /// Replaces the whole entry list with what the logbook service builds from the provider's
        /// error dictionary and the language server. It contains no await, so it runs
        /// synchronously, and callers put it on a pool thread with Task.Run.
        /// </summary>
        private async Task GetLogbook()
        {
            _lemLogbookEntries = _logbookService.GetLogbook(_lemServiceProvider.ErrorDictionary, _languageServer);

        }
        /// <summary>
        /// An async void event handler, so its exceptions are not returned to the event raiser. The
        /// received alarm set is stored and converted into components, which also updates the alarm
        /// count. The components are handed to the helper, traced, serialised, and finally written
        /// to the variable together with the count.
        /// </summary>
        private async void LEMServiceInterface_LEMCurrentAlarmsChanged(object sender, LEMCurrentAlarmsChangedEventArgs e)
        {
            _logger.Log("LEMServiceInterface_LEMCurrentAlarmsChanged", LogType.Info);
            _lemCurrentAlarms = e.LEMCurrentAlarms;
            var currentAlarmsComponents = LEMServiceCurrentAlarmsHelper.GetCurrentLEMAlarms(_lemCurrentAlarms, ref _numberOfCurrentAlarms);
            var result = await _lemServiceCurrentAlarms.SetLEMCurrentAlarmsAsync(currentAlarmsComponents).ConfigureAwait(false);
            _logger.Log($"SetLEMCurrentAlarms Result: {result}", LogType.Info);

            TraceSource.TraceInformation(LEMServiceTraceGroups.Informational, ">>>>>>>>>>>>>>>>>>>>>>>>>LEMCurrentAlarms>>>>>>>>>>>>>>>>>>>>>>>");
            // Tracing only: lists the alarm server's active alarms between marker lines, and does
            // not affect what is written.
            foreach (var remAlarm in await _alarmServer.GetActiveAlarmsAsync().ConfigureAwait(false))
            {
                // Compares exact runtime types, so alarms of any type derived from RemValueAlarm
                // are skipped as well.
                if (remAlarm.GetType() != typeof(RemValueAlarm))
                {
                    continue;
                }

                RemValueAlarm remValueAlarm = (RemValueAlarm)remAlarm;

                TraceSource.TraceInformation(LEMServiceTraceGroups.Informational, " Alarm: " + remValueAlarm.GroupFullName + "." + remValueAlarm.GetName() + "#" + remValueAlarm.AssignmentName +  " - Class: " + remValueAlarm.Class + " -" + $" Status: {remValueAlarm.State} -" + $" Priority: {remValueAlarm.Priority} -" + $" ID: {remValueAlarm.ID} - ");
             }
            TraceSource.TraceInformation(LEMServiceTraceGroups.Informational, "<<<<<<<<<<<<<<<<<<<<<<<<<LEMCurrentAlarms<<<<<<<<<<<<<<<<<<<<<<<");

            // Serialises the same component set that was passed to SetLEMCurrentAlarmsAsync above,
            // so the variable and the helper receive matching data.
            var jsonCurrentAlarms = _lemJson.GetJson(currentAlarmsComponents);

            _logger.Log($" --------------------------- currentAlarmsComponents >>>>>>>>>>>>>>>>>>>>>>>>> ", LogType.Info);
            _logger.Log($"\n\n {jsonCurrentAlarms} \n", LogType.Info);
            _logger.Log($" <<<<<<<<<<<<<<<<<<<<<<<<<<< currentAlarmsComponents ------------------------- ", LogType.Info);
            _logger.Log("Ready for writing to vw7 variable server", LogType.Info);
            await _lemServiceCurrentAlarms.WriteLEMCurrentAlarmsVariableAsync(jsonCurrentAlarms, _numberOfCurrentAlarms).ConfigureAwait(false);
        }

        /// <summary>
        /// Acts only on a true value. Null or false returns a completed task with -1, and a
        /// non-null value must be a bool for the cast. The components are derived again from the
        /// last stored alarm set, then cleared, then the provider is asked to reset, and then the
        /// request variable is reset. The provider's result becomes the task result.
        /// </summary>
        private Task OnRequestResetCurrentAlarmsAsync(VariableValueChange arg)
        {
            TraceSource.TraceVerbose(LEMServiceTraceGroups.Informational, "OnRequestResetCurrentAlarmsAsync LEMService");
            _logger.Log($"OnRequestResetCurrentAlarmsAsync LEMService {arg.ChangeSource} {arg.NewState} {arg.PreviousValue} {arg.NewValue}", LogType.Info);
            if (arg.NewValue == null || (bool)arg.NewValue == false)
                return Task.FromResult(-1);

            var currentAlarmsComponents = LEMServiceCurrentAlarmsHelper.GetCurrentLEMAlarms(_lemCurrentAlarms, ref _numberOfCurrentAlarms);
            _lemServiceCurrentAlarms.ClearLEMAllCurrentAlarmsAsync(currentAlarmsComponents);
             var result = _lemServiceProvider.RequestResetCurrentAlarms();
            _lemServiceRequestReset.ResetLEMRequestResetVariableAsync();
            return Task.FromResult(result);
        }
        /// <summary>
        /// Builds the logbook on a pool thread and does the filtering and writing in a continuation
        /// registered with OnCompleted. ResetLEMUpdateLogbookVariableAsync is awaited straight
        /// away, so the update variable can be reset before the continuation has run.
        /// </summary>
        private async void LEMServiceInterface_LEMHistoricalLogbookChanged(object sender, LEMHistoricalLogbookChangedEventArgs e)
        {
            if (_logbookService == null)
                return;

            _logger.Log("LEMServiceInterface_LEMHistoricalLogbookChanged before ", LogType.Info);
            var getLogbookTask = Task.Run(GetLogbook);
            getLogbookTask.GetAwaiter().OnCompleted(() =>
            {
                // Only the first change after start loads the initial filter options. Later
                // changes keep the options set by filter requests.
                if (_initialization == true)
                {
                    _initialization = false;
                    _logbookFilterOptions = _lemServiceLogbookFilterOptions.SetLogbookFilterOptionsInitial();
                }
                // Every logbook change jumps back to page 1. For example, a user on page 3 with
                // pageSize 50 is shown entries 1 to 50 of the new filtered list.
                _logbookFilterOptions = _lemServiceLogbookFilterOptions.SetLogbookFilterOptionsPageNumber(1, _logbookFilterOptions);
                _lemFilteredLogbookEntries = _lemServiceLogbookFilterOptions.GetFilteredLogbook(_lemLogbookEntries, _lemFilteredLogbookEntries, _logbookFilterOptions);
                var lemSelectionFilteredLogbookEntriesReversed = _lemServiceLogbookFilterOptions.GetSelectionOfFilteredLogbook(_lemLogbookEntries, _lemFilteredLogbookEntries, _logbookFilterOptions);

                var jsonLogbook = _lemJson.GetJson(lemSelectionFilteredLogbookEntriesReversed);

                _logger.Log($" --------------------------- logbookEntries as structure >>>>>>>>>>>>>>>>>>>>>>>>> ", LogType.Info);
                _logger.Log($"\n\n {jsonLogbook} \n", LogType.Info);
                _logger.Log($" <<<<<<<<<<<<<<<<<<<<<<<<<<< logbookEntries as structure ------------------------- ", LogType.Info);

                // The JSON is built and logged even for an empty logbook, but nothing is written
                // when the full entry list is null or empty.
                if (_lemLogbookEntries.IsNullOrEmpty())
                    return;

                _logger.Log("Ready for writing to vw7 variable server", LogType.Info);
                // Writes the page JSON, the number of entries on that page and the total count
                // from the logbook service.
                _lemServiceLogbook.WriteLEMLogbookVariablesAsync(jsonLogbook, lemSelectionFilteredLogbookEntriesReversed.Count(), _logbookService.NumberOfLogbookEntries);
                _logger.Log("LEMServiceInterface_LEMHistoricalLogbookChanged after ", LogType.Info);
            });

            await _lemServiceLogbook.ResetLEMUpdateLogbookVariableAsync();
        }
        /// <summary>
        /// Rejects null and a bool false. Any non-bool value passes, because the pattern only
        /// rejects false. The handler only refilters: nothing is written, and the result reaches
        /// the variable on the next logbook trigger.
        /// </summary>
        private Task OnRequestLogbookFilterAsync(VariableValueChange arg)
        {
            if (arg.NewValue == null || (arg.NewValue is bool value && !value))
                return Task.CompletedTask;

            _logger.Log("OnRequestLogbookFilterAsync LEMService", LogType.Info);
        
            var logbookFilterOptions = _lemServiceLogbookFilterOptions.ReadLEMLogbookFilterOptions();
            // When the stored JSON deserialises to null, the defaults are LCID 1033, page 1, 50
            // entries per page and empty filter arrays.
            _logbookFilterOptions = _lemJson.GetObjectFromJson<LogbookFilterOptions>(logbookFilterOptions) ?? new LogbookFilterOptions{ lcid = 1033, pageNumber = 1, pageSize = 50, severities = new int[] { }, layers = new int[] { }, componentNames = new string[] { }, componentTypes = new int[] { }, targetGroups = new int[] { } };
            _lemFilteredLogbookEntries =  _lemServiceLogbookFilterOptions.GetFilteredLogbook(_lemLogbookEntries, _lemFilteredLogbookEntries, _logbookFilterOptions);

            return Task.CompletedTask;
        }
        /// <summary>
        /// Publishes the page chosen by the current filter options from the filtered list built by
        /// the last filter request or logbook change, then resets the trigger.
        /// </summary>
        private async Task OnRequestLogbookTriggerAsync(VariableValueChange arg)
        {
            if (arg.NewValue == null || (arg.NewValue is bool value && !value))
                return;
            _logger.Log("OnRequestLogbookTriggerAsync LEMService", LogType.Info);

            var lemSelectionFilteredLogbookEntriesReversed = _lemServiceLogbookFilterOptions.GetSelectionOfFilteredLogbook(_lemLogbookEntries, _lemFilteredLogbookEntries, _logbookFilterOptions);
            var jsonLogbook = _lemJson.GetJson(lemSelectionFilteredLogbookEntriesReversed);

            _logger.Log($" --------------------------- logbookEntries as structure >>>>>>>>>>>>>>>>>>>>>>>>> ", LogType.Info);
            _logger.Log($"\n\n {jsonLogbook} \n", LogType.Info);
            _logger.Log($" <<<<<<<<<<<<<<<<<<<<<<<<<<< logbookEntries as structure ------------------------- ", LogType.Info);

            // With an empty full logbook it returns before the reset call, so the trigger variable
            // keeps its value.
            if (_lemLogbookEntries.IsNullOrEmpty())
                return;
            _logger.Log("Ready for writing to vw7 variable server", LogType.Info);
            await _lemServiceLogbook.WriteLEMLogbookVariablesAsync(jsonLogbook, lemSelectionFilteredLogbookEntriesReversed.Count(), _logbookService.NumberOfLogbookEntries);
            await _lemServiceLogbook.ResetLEMRequestLogbookTriggerVariableAsync();
        }
        /// <summary>
        /// Acts only on a true value. After the provider deletes its logbook, the logbook variable
        /// is overwritten with an empty string. If that write fails, the method returns false and
        /// the delete variable is not reset.
        /// </summary>
        private async Task<bool> OnDeleteLogbookChangedAsync(VariableValueChange arg)
        {
            _logger.Log($"OnDeleteLogbookChangedAsync LEMService {arg.ChangeSource} {arg.NewState} {arg.PreviousValue} {arg.NewValue}", LogType.Info);
            if (arg.NewValue == null || (bool)arg.NewValue == false)
                return false;

            _lemServiceProvider.DeleteLEMHistoricalLogbook();

            var variableValues = new List<RemValueWithFullName>
            {
                new RemValueWithFullName
                {
                VariableFullName = "__FAST.LEM.Logbook",
                ChangeSource = RemChangeSources.Write,
                Value = ""
                }
            };
            var result = await _variableConnectionManager.SetVariableValuesAsync(variableValues);
            if (!result.Succeeded)
                return result.Succeeded;

            _logger.Log($"OnDeleteLogbookChangedAsync SetVariableValuesAsync LEMService {result.Succeeded}", LogType.Info);
            await _lemServiceLogbook.ResetLEMDeleteLogbookVariableAsync();
            _logger.Log($"OnDeleteLogbookChangedAsync ResetLEMRequestResetVariableAsync", LogType.Info);
            return result.Succeeded;
        }
        /// <summary>
        /// Acts only on a true value. It asks the provider to update its logbook and then returns
        /// the result of resetting the update variable.
        /// </summary>
        private async Task<bool> OnUpdateLogbookChangedAsync(VariableValueChange arg)
        {
            if (arg.NewValue == null || (bool)arg.NewValue == false)
                return false;

            _logger.Log($"OnUpdateLogbookChangedAsync LEMService {arg.ChangeSource} {arg.NewState} {arg.PreviousValue} {arg.NewValue}", LogType.Info);
            _lemServiceProvider.UpdateLEMHistoricalLogbook();
            _logger.Log($"OnUpdateLogbookChangedAsync ResetLEMUpdateLogbookVariableAsync", LogType.Info);
            var result = await _lemServiceLogbook.ResetLEMUpdateLogbookVariableAsync();

            return result;
        }
        /// <summary>
        /// Passes any non-bool value or true. The value's string form is stored in both the filter
        /// options and the helper, so the value 42 becomes instanceId "42". Before the first filter
        /// options exist, the value is dropped and neither one is updated. The method contains no
        /// await, so it completes synchronously.
        /// </summary>
        private async Task<bool> OnInstanceIdChangedAsync(VariableValueChange arg)
        {
            if (arg.NewValue == null || (arg.NewValue is bool value && !value))
                return false;

            _logger.Log($"OnInstanceIdChangedAsync LEMService  {arg.NewValue}", LogType.Info);
            if (_logbookFilterOptions != null)
            {
                _logbookFilterOptions.instanceId = arg.NewValue?.ToString();
                _lemServiceLogbookFilterOptions.InstanceId = arg.NewValue?.ToString();
            }
            _logger.Log("OnInstanceIdChangedAsync ResetLEMInstanceIdVariableAsync", LogType.Info);

            return true;
        }

        /// <summary>
        /// Acts only on a true value. Only the helper's InstanceId is set to "0x0", while
        /// _logbookFilterOptions.instanceId keeps its last value. The method returns the result of
        /// resetting the LMH instance ID variable.
        /// </summary>
        private async Task<bool> OnResetInstanceIdChangedAsync(VariableValueChange arg)
        {
            if (arg.NewValue == null || (bool)arg.NewValue == false)
                return false;

            _logger.Log($"OnResetInstanceIdChangedAsync LMHService {arg.ChangeSource} {arg.NewState} {arg.PreviousValue} {arg.NewValue}", LogType.Info);
            _lemServiceLogbookFilterOptions.InstanceId = "0x0";
            _logger.Log("OnResetInstanceIdChangedAsync ResetLEMInstanceIdVariableAsync", LogType.Info);
            var result = await _lemServiceLogbook.ResetLMHInstanceIdVariableAsync();

            return result;
        }
        /// <summary>
        /// Parses the new value's string form as a bool. A failed parse gives false. Only a true
        /// value reaches the log line, and the handler does nothing else in either case.
        /// </summary>
        private Task OnValueChangedCurrentAlarmsAsync(VariableValueChange arg)
        {
            bool.TryParse(arg.NewValue.ToString(), out var generalCurrentAlarm);
            if (generalCurrentAlarm != true)
            {
                return Task.CompletedTask;
            }

             _logger.Log($"OnValueChangedCurrentAlarmsAsync LEMService {arg.ChangeSource} {arg.NewState} {arg.PreviousValue} {arg.NewValue}", LogType.Info);

            return Task.CompletedTask;
        }
    }
}
