/*
 * Connects an error-management backend to variables on a variable server, in both directions. On
 * activation it starts one background task per watched "__FAST.LEM.*" or "__FAST.LMH.*" variable,
 * and each task binds that variable to a handler method. It then starts InitLEMService and, once
 * that finishes, writes any cached current-alarm JSON. Provider events for changed alarms and a
 * changed logbook turn backend data into JSON that is written to variables. The filter and trigger
 * variables re-filter and re-page a cached logbook. Several unsynchronized tasks share the cached
 * logbook, the filter options and the alarm JSON; only the logbook read itself is locked.
 */
using FAST.UI.Communication.CallBacks.Contracts;
using FAST.UI.DataProcessing.Contracts;
using FAST.UI.LEM;
using FAST.UI.LEM.Contracts;
using FAST.UI.LEM.ServiceModule.Contracts;
using FAST.UI.Logbook;
using FAST.UI.Logbook.Contracts;
using FAST.UI.Logging.Contracts;
using FAST.UI.Mappings;
using FAST.UI.Service.Provider.Contracts;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.AlarmServer;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RuntimeManagement;
namespace FAST.UI.Runtime
{
    public partial class LEMService : RuntimeServerAsync<LEMSystem, LEMServiceTraceGroups>, ILEMServiceModule
    {
        /// <summary>
        /// Static, so every instance of the service shares it; the concurrent type allows reads and
        /// writes from several threads without an outside lock.
        /// </summary>
        public static ConcurrentDictionary<uint, AlarmItem> DynAlarmsIdList = new ConcurrentDictionary<uint, AlarmItem>();
        /// <summary>
        /// Same sharing and threading rules as DynAlarmsIdList, but keyed by string.
        /// </summary>
        public static ConcurrentDictionary<string, AlarmItem> AlarmsIdList = new ConcurrentDictionary<string, AlarmItem>();
        /// <summary>
        /// Static flag that starts as false and is shared by every instance.
        /// </summary>
        public static bool IsWebDiagnosis = false;

        /// <summary>
        /// The server services below are only read in this code, never assigned; each Init method
        /// passes _variableConnectionManager to AddValueConnectionAsync.
        /// </summary>
        private IAlarmServer _alarmServer;
        private ILanguageServer _languageServer;
        private IVariableConnectionManager _variableConnectionManager;
        private IVariableServer _variableServer;
        private IObjectService _objectService;
        /// <summary>
        /// Connection handles, one per watched variable, each set by its Init method; a handle
        /// stays null when AddValueConnectionAsync throws, because the exception is logged and
        /// swallowed.
        /// </summary>
        private IValueChangeCallbackHandler _eventVariableHandle;
        private IValueChangeCallbackHandler _eventLogbookUpdateVariableHandle;
        private IValueChangeCallbackHandler _eventRequestLogbookFilterVariableHandle;
        private IValueChangeCallbackHandler _eventRequestLogbookTriggerVariableHandle;
        private IValueChangeCallbackHandler _eventLogbookDeleteVariableHandle;
        private IValueChangeCallbackHandler _eventRequestResetVariableHandle;
        private IValueChangeCallbackHandler _eventInstanceIdVariableHandle;
        private IValueChangeCallbackHandler _eventResetInstanceIdVariableHandle;

        /// <summary>
        /// Passed with the variable name to ReleaseConnectionAsync when the matching handle reports
        /// IsValid false.
        /// </summary>
        private readonly IValueChangeCallback _valueResetInstanceIdChangeCallback;
        private readonly IValueChangeCallback _valueInstanceIdChangeCallback;
        private readonly IValueChangeCallback _valueChangeCallback;
        private readonly IValueChangeCallback _valueLogbookUpdateChangeCallback;
        private readonly IValueChangeCallback _valueRequestLogbookFilterCallback;
        private readonly IValueChangeCallback _valueRequestLogbookTriggerCallback;
        private readonly IValueChangeCallback _valueLogbookDeleteChangeCallback;
        private readonly IValueChangeCallback _valueRequestResetChangeCallback;
        private readonly IValueChangeCallback _valueLogbookTargetGroupChangeCallback;
        /// <summary>
        /// Resolved once in the constructor; none of these can be null afterwards, because
        /// GetRequiredService throws instead of returning null.
        /// </summary>
        private readonly ILogger _logger;
        private readonly IJsonHandling _lemJson;
        private readonly ILogbookService _logbookService;
        private readonly ILXDService _lxdService;
        private readonly ILEMServiceProvider _lemServiceProvider;
        private readonly ILMHServiceProvider _lmhServiceProvider;
        private readonly ICallBackService _callBackService;
        /// <summary>
        /// Helper modules for the variable writes; calls on them sometimes check for null first and
        /// sometimes do not.
        /// </summary>
        private ILEMServiceLogbook _lemServiceLogbook;
        private ILEMServiceCurrentAlarms _lemServiceCurrentAlarms;
        private ILEMServiceTargetGroups _lemServiceTargetGroups;
        private ILEMServiceRequestReset _lemServiceRequestReset;
        private ILEMServiceLogbookFilterOptions _lemServiceLogbookFilterOptions;

        /// <summary>
        /// Full logbook cache. GetLogbook replaces it with a fresh list under _logbookReadLock. It
        /// starts empty, so the first alarm change triggers a logbook read.
        /// </summary>
        private IList<ILogbookEntry> _lemLogbookEntries = new List<ILogbookEntry>();
        /// <summary>
        /// Guards only the assignment in GetLogbook; readers of _lemLogbookEntries take no lock.
        /// </summary>
        private readonly object _logbookReadLock = new object();
        /// <summary>
        /// Result of the last filter run; it is passed back into GetFilteredLogbook on the next run
        /// together with the full cache.
        /// </summary>
        private IList<ILogbookEntry> _lemFilteredLogbookEntries = new List<ILogbookEntry>();
        /// <summary>
        /// Stays null until the first logbook change sets initial options or a filter request
        /// builds them; OnRequestLogbookTriggerAsync reads its orderBy and needs it set.
        /// </summary>
        private ILogbookFilterOptions _logbookFilterOptions;
        /// <summary>
        /// Deserialized wrapper of a filter request; when its V is non-null, V becomes the active
        /// filter options.
        /// </summary>
        private LogbookFilterOptionsTimeStamp _logbookFilterOptionsTimeStamp;
        /// <summary>
        /// True until the first logbook reload finishes, so SetLogbookFilterOptionsInitial runs
        /// only once.
        /// </summary>
        private bool _initialization = true;

        /// <summary>
        /// Last current-alarm JSON; it stays null until an alarm change event arrives, and
        /// OnActivateAsync writes it only when it is non-null.
        /// </summary>
        private string _jsonCurrentAlarms;
        /// <summary>
        /// Filled by reference in GetCurrentLEMAlarms and written next to the JSON as the alarm
        /// count.
        /// </summary>
        private int _numberOfCurrentAlarms = 0;
        private string User = "system";
        private string Machine = "localhost";
        /// <summary>
        /// Last alarm snapshot from the provider; the reset handler builds its component list from
        /// this snapshot, not from fresh data.
        /// </summary>
        private ILEM _lemCurrentAlarms;
        private CustomAlarm _customAlarm;

        /// <summary>
        /// Uses the shared Aggregator provider when it exists, otherwise builds one through
        /// CreateHostBuilder; construction throws if any required service is missing.
        /// </summary>
        public LEMService() : base("LEMService", "FAST UI Service for Lanrovel Error Management (LEM)", new Version(1, 0), false)
        {
            var provider = Aggregator.ServiceProvider;

            if (provider == null)
            {
                provider = Aggregator.CreateHostBuilder();
            }

            // The resolution below goes through the IServiceProvider extension methods, which
            // throw InvalidOperationException for an unregistered service.
            IServiceProvider serviceProvider = provider;

            _logger = serviceProvider.GetRequiredService<ILogger>();
            _lemJson = serviceProvider.GetRequiredService<IJsonHandling>();
            _callBackService = serviceProvider.GetRequiredService<ICallBackService>();
            _lemServiceProvider = serviceProvider.GetRequiredService<ILEMServiceProvider>();
            _logbookService = serviceProvider.GetRequiredService<ILogbookService>();
            _lmhServiceProvider = serviceProvider.GetRequiredService<ILMHServiceProvider>();
            _lxdService = serviceProvider.GetRequiredService<ILXDService>();
            _logger.Log("LEMService ctor");
        }

        /// <summary>
        /// Only logs and reports Initialized; variable connections and provider work start later,
        /// in OnActivateAsync.
        /// </summary>
        protected override Task<RemServerRuntimeStatus> OnCreateAsync()
        {
            _logger.Log("OnCreateAsync LEMService");
            TraceSource.TraceInformation(LEMServiceTraceGroups.Informational, "Creating the connection to the Lanrovel Error Management (LEM).");
            return Task.FromResult(RemServerRuntimeStatus.Initialized);
        }

        /// <summary>
        /// Every setup step is queued with Task.Run and never awaited, so the steps run at the same
        /// time in any order. The "after" log lines mean only that a task was queued, and the base
        /// result returns before any step has finished.
        /// </summary>
        protected override Task<RemServerRuntimeStatus> OnActivateAsync(System.Threading.CancellationToken cancellation)
        {
            _logger.Log("OnActivateAsync LEMService");

            _logger.Log("InitCurrentAlarms before ");
            // Alarm variable binding. Its bool result and any exception stay inside the discarded
            // task.
            Task.Run(InitCurrentAlarms);
            _logger.Log("InitCurrentAlarms after ");

            _logger.Log("RegisterAlarmChangedHandler before ");
            // Does nothing if _lemServiceCurrentAlarms is still null when the task runs.
            Task.Run(RegisterAlarmChangedHandler);
            _logger.Log("RegisterAlarmChangedHandler after ");

            _logger.Log("InitUpdateLogbook before ");
            Task.Run(InitUpdateLogbook);
            _logger.Log("InitUpdateLogbook after ");

            _logger.Log("InitRequestLogbookFilter");
            Task.Run(InitRequestLogbookFilter);
            _logger.Log("InitRequestLogbookFilter");

            _logger.Log("InitDeleteLogbook before ");
            Task.Run(InitDeleteLogbook);
            _logger.Log("InitDeleteLogbook after ");

            _logger.Log("InitRequestReset before ");
            Task.Run(InitRequestReset);
            _logger.Log("InitRequestReset after ");

            _logger.Log("InitInstanceId before ");
            Task.Run(InitInstanceId);
            _logger.Log("InitInstanceId after ");

            _logger.Log("InitResetInstanceId before ");
            Task.Run(InitResetInstanceId);
            _logger.Log("InitResetInstanceId after ");

            _logger.Log("InitRequestLogbookTrigger");
            Task.Run(InitRequestLogbookTrigger);
            _logger.Log("InitRequestLogbookTrigger");

            _logger.Log("InitLEMService before ");
            // The continuation runs when InitLEMService completes, whether it returned true or
            // false; the result is never read.
            Task.Run(InitLEMService).ConfigureAwait(false)
                  .GetAwaiter().OnCompleted(() =>
                  {
                      _logger.Log("InitLEMService after ");

                      _logger.Log("InitLEMCallBackService before ");

                      _logger.Log("InitLEMCallBackService after ");

                      _logger.Log("Ready for writing to vw7 variable server");

                      // Holds JSON only if an alarm change event has already run. During
                      // activation that handler caches the JSON but skips the write, so the write
                      // happens here.
                      if (_jsonCurrentAlarms != null)
                      {
                          // The returned task is not awaited; the null-conditional call skips the
                          // write entirely when the module is null.
                          _lemServiceCurrentAlarms?.WriteLEMCurrentAlarmsVariableAsync(_jsonCurrentAlarms, _numberOfCurrentAlarms)
                                        .ConfigureAwait(false);
                      }
                      else
                      {
                          _logger.Log("OnActivateAsync : Error - _jsonCurrentAlarms = null!", LogType.Error);
                      }

                      TraceSource.TraceInformation(LEMServiceTraceGroups.Informational, "FAST UI Service for LEM is activated.");
                  });
            // Returns the base class's task at once, independent of the queued work above.
            return base.OnActivateAsync(cancellation);
        }

        /// <summary>
        /// Teardown order: detach from provider events first so no handler starts mid-shutdown,
        /// then unregister alarm changes, then the callbacks, then close the callback interface.
        /// </summary>
        protected override Task<RemServerRuntimeStatus> OnExitAsync()
        {
            _logger.Log("OnExitAsync LEMService");

            TraceSource.TraceInformation(LEMServiceTraceGroups.Informational, "FAST UI Service for LEM is stopping.");

            if (_lemServiceProvider != null)
            {
                // Removing a newly created delegate works because delegate equality compares the
                // target and the method, so this matches the handler that was added.
                _lemServiceProvider.LEMCurrentAlarmsChanged -=
                  new EventHandler<LEMCurrentAlarmsChangedEventArgs>(LEMServiceInterface_LEMCurrentAlarmsChanged);
                _logger.Log("OnExitAsync LEMService _lemServiceProvider.LEMCurrentAlarmsChanged -= LEMServiceInterface_LEMCurrentAlarmsChanged;");

                _lemServiceProvider.LEMHistoricalLogbookChanged -=
                    new EventHandler<LEMHistoricalLogbookChangedEventArgs>(LEMServiceInterface_LEMHistoricalLogbookChanged);
            }
            _logger.Log("OnExitAsync LEMService _lemServiceProvider.LEMHistoricalLogbookChanged -= LEMServiceInterface_LEMHistoricalLogbookChanged;");

            if (_lemServiceCurrentAlarms != null)
            {
                // Not awaited; shutdown continues while the unregistration may still be running.
                _lemServiceCurrentAlarms.UnregisterLEMCurrentAlarmChangedAsync();
            }

            // Unregister at FAST.LEM.Interface
            _callBackService?.UnRegisterLEMCallBacks();

            // Closing the callback interface may throw; the error is logged and the method still
            // reports Stopped.
            try
            {
                _callBackService?.CloseCallBackInterface();
            }
            catch (Exception exception)
            {
                _logger.Log("OnExitAsync LEMService " + exception.Message + " " + exception.InnerException?.Message + " " + exception.StackTrace, LogType.Error);
            }

            _logger.Log("OnExitAsync LEM RemServerRuntimeStatus.Stopped");

            return Task.FromResult(RemServerRuntimeStatus.Stopped);
        }

        /// <summary>
        /// Returns true without doing any work when the server is Activating or Activated.
        /// Otherwise it queues the startup work and returns false before that work has run.
        /// </summary>
        private async Task<bool> InitLEMService()
        {
            // ConfigureAwait(true) resumes on the captured context, if there is one.
            StatusInfo resultStatus = await GetStatusAsync().ConfigureAwait(true);

            if (resultStatus.Status == RemServerRuntimeStatus.Activating || resultStatus.Status == RemServerRuntimeStatus.Activated)
            {
                _logger.Log($"InitLEMService wating to finish OnActivateAsync: {resultStatus.Status}");
                return true;
            }

            // Inside the task the order is fixed: reload the historical logbook, write the
            // target-group variables when that module exists, then start the callback service.
            global::System.Threading.Tasks.Task.Run(() =>
            {
                _logger.Log("UpdateLogbookAtStartup before ");
                _lemServiceProvider.UpdateLEMHistoricalLogbook();
                _logger.Log("UpdateLogbookAtStartup after ");

                if (_lemServiceTargetGroups != null)
                {
                    _logger.Log("WriteLEMTargetGroupVariablesAsync before ");
                    // Not awaited; the callback service may start before the target-group writes
                    // finish.
                    _lemServiceTargetGroups.WriteLEMTargetGroupVariablesAsync(_lemServiceProvider.LogbookTargetGroupsDictionary,
                                                                            _lemServiceProvider.LanrovelTargetGroupMapping);
                    _logger.Log("WriteLEMTargetGroupVariablesAsync after ");
                }

                _logger.Log($"_lemServiceProvider InitCallBackService Task.Run");
                
                _callBackService.InitLEMCallBackService();

            });

            return false;
        }
        /// <summary>
        /// Binds "__FAST.LEM.CurrentAlarms" to OnValueChangedCurrentAlarmsAsync. Unlike the other
        /// Init methods, this one returns true when the handle is null.
        /// </summary>
        private async Task<bool> InitCurrentAlarms()
        {
            try
            {
                // This await has no ConfigureAwait(false), so it resumes on any captured context.
                _eventVariableHandle = await ValueChangeCallbackHandler.AddValueConnectionAsync(
                    _variableConnectionManager, "__FAST.LEM.CurrentAlarms",
                    OnValueChangedCurrentAlarmsAsync);
            }
            catch (Exception exception)
            {
                _logger.Log($"AddConnectionAsync {exception.Message} {exception.InnerException}", LogType.Error);
            }

            // A null handle means the connection call threw and the exception was already logged.
            if (_eventVariableHandle == null)
                return true;

            if (_eventVariableHandle.IsValid)
            {
                _logger.Log($"InitCurrentAlarms eventVariableHandle: {_eventVariableHandle}");
                return true;
            }

            // Reached only for an invalid handle; the connection is released so a failed binding
            // does not stay registered.
            if (_eventVariableHandle.IsValid == false)
            {
                await _variableConnectionManager.ReleaseConnectionAsync("__FAST.LEM.CurrentAlarms", _valueChangeCallback
                    ).ConfigureAwait(false);
            }
            return false;
        }

        /// <summary>
        /// Binds "__FAST.LEM.UpdateLogbook" to OnUpdateLogbookChangedAsync; returns true only for a
        /// valid handle, and releases the connection when the handle is invalid.
        /// </summary>
        private async Task<bool> InitUpdateLogbook()
        {
            try
            {
                _eventLogbookUpdateVariableHandle
                  = await ValueChangeCallbackHandler.AddValueConnectionAsync(_variableConnectionManager,
                                                          "__FAST.LEM.UpdateLogbook",
                                                          OnUpdateLogbookChangedAsync).
                                                ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                _logger.Log($"AddConnectionAsync {exception.Message} {exception.InnerException}", LogType.Error);
            }

            if (_eventLogbookUpdateVariableHandle != null)
            {
                if (_eventLogbookUpdateVariableHandle.IsValid)
                {
                    _logger.Log($"InitUpdateLogbook eventLogbookUpdateVariableHandle: {_eventLogbookUpdateVariableHandle}");
                    return true;
                }

                if (_eventLogbookUpdateVariableHandle.IsValid == false)
                {
                    await _variableConnectionManager.ReleaseConnectionAsync(
                      "__FAST.LEM.UpdateLogbook", _valueLogbookUpdateChangeCallback
                      ).ConfigureAwait(false);
                }
            }
            return false;
        }

        /// <summary>
        /// Binds "__FAST.LEM.RequestLogbookFilter" to OnRequestLogbookFilterAsync with the same
        /// result rules: true when valid, false when null or invalid.
        /// </summary>
        private async Task<bool> InitRequestLogbookFilter()
        {
            try
            {
                _eventRequestLogbookFilterVariableHandle
                  = await ValueChangeCallbackHandler.AddValueConnectionAsync(_variableConnectionManager,
                                                          "__FAST.LEM.RequestLogbookFilter",
                                                          OnRequestLogbookFilterAsync).
                                                ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                _logger.Log($"AddConnectionAsync {exception.Message} {exception.InnerException}", LogType.Error);
            }

            if (_eventRequestLogbookFilterVariableHandle != null)
            {
                if (_eventRequestLogbookFilterVariableHandle.IsValid)
                {
                    _logger.Log($"InitRequestLogbookFilter eventRequestLogbookFilterVariableHandle: {_eventRequestLogbookFilterVariableHandle}");
                    return true;
                }

                if (_eventRequestLogbookFilterVariableHandle.IsValid == false)
                {
                    await _variableConnectionManager.ReleaseConnectionAsync(
                      "__FAST.LEM.RequestLogbookFilter",
                      _valueRequestLogbookFilterCallback).ConfigureAwait(false);
                }
            }

            return false;
        }

        /// <summary>
        /// Binds "__FAST.LEM.RequestLogbookTrigger" to OnRequestLogbookTriggerAsync; the result
        /// rules match InitUpdateLogbook.
        /// </summary>
        private async Task<bool> InitRequestLogbookTrigger()
        {
            try
            {
                _eventRequestLogbookTriggerVariableHandle
                  = await ValueChangeCallbackHandler.AddValueConnectionAsync(_variableConnectionManager,
                                                          "__FAST.LEM.RequestLogbookTrigger",
                                                          OnRequestLogbookTriggerAsync).
                                                ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                _logger.Log($"AddConnectionAsync {exception.Message} {exception.InnerException}", LogType.Error);
            }

            if (_eventRequestLogbookTriggerVariableHandle != null)
            {
                if (_eventRequestLogbookTriggerVariableHandle.IsValid)
                {
                    _logger.Log($"InitRequestLogbookTrigger eventRequestLogbookTriggerVariableHandle: {_eventRequestLogbookTriggerVariableHandle}");
                    return true;
                }

                if (_eventRequestLogbookTriggerVariableHandle.IsValid == false)
                {
                    await _variableConnectionManager.ReleaseConnectionAsync(
                      "__FAST.LEM.RequestLogbookTrigger",
                      _valueRequestLogbookTriggerCallback).ConfigureAwait(false);
                }
            }

            return false;
        }

        /// <summary>
        /// Binds "__FAST.LEM.DeleteLogbook" to OnDeleteLogbookChangedAsync; an invalid handle leads
        /// to a release and a false result.
        /// </summary>
        private async Task<bool> InitDeleteLogbook()
        {
            try
            {
                _eventLogbookDeleteVariableHandle
                  = await ValueChangeCallbackHandler.AddValueConnectionAsync(_variableConnectionManager,
                                                          "__FAST.LEM.DeleteLogbook",
                                                          OnDeleteLogbookChangedAsync).
                                                ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                _logger.Log($"AddConnectionAsync {exception.Message} {exception.InnerException}", LogType.Error);
            }

            if (_eventLogbookDeleteVariableHandle != null)
            {
                if (_eventLogbookDeleteVariableHandle.IsValid)
                {
                    _logger.Log($"InitDeleteLogbook eventLogbookDeleteVariableHandle: {_eventLogbookDeleteVariableHandle}");
                    return true;
                }

                if (_eventLogbookDeleteVariableHandle.IsValid == false)
                {
                    await _variableConnectionManager.ReleaseConnectionAsync(
                      "__FAST.LEM.DeleteLogbook",
                      _valueLogbookDeleteChangeCallback).ConfigureAwait(false);
                }
            }

            return false;
        }

        /// <summary>
        /// Binds "__FAST.LEM.RequestReset" to OnRequestResetCurrentAlarmsAsync and logs an invalid
        /// handle as an error before releasing it.
        /// </summary>
        private async Task<bool> InitRequestReset()
        {
            try
            {
                _eventRequestResetVariableHandle
                  = await ValueChangeCallbackHandler.AddValueConnectionAsync(_variableConnectionManager,
                                                          "__FAST.LEM.RequestReset",
                                                          OnRequestResetCurrentAlarmsAsync).
                                                ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                _logger.Log($"AddConnectionAsync {exception.Message} {exception.InnerException}", LogType.Error);
            }

            if (_eventRequestResetVariableHandle != null)
            {
                if (_eventRequestResetVariableHandle.IsValid)
                {
                    _logger.Log($"InitRequestReset eventRequestResetVariableHandle: {_eventRequestResetVariableHandle}");
                    return true;
                }

                // The null-conditional is redundant here because the enclosing check already
                // excludes null; only a false IsValid enters.
                if (_eventRequestResetVariableHandle?.IsValid == false)
                {
                    _logger.Log($"InitRequestReset eventRequestResetVariableHandle: {_eventRequestResetVariableHandle}", LogType.Error);

                    await _variableConnectionManager.ReleaseConnectionAsync(
                      "__FAST.LEM.RequestReset",
                      _valueRequestResetChangeCallback).ConfigureAwait(false);
                }
            }

            return false;
        }

        /// <summary>
        /// Get the LEM variable defining the FAST Lanrovel instance to select the right logbook for Web-Diagnosis.
        /// </summary>
        private async Task<bool> InitInstanceId()
        {
            // Binds "__FAST.LMH.ComponentInstanceID" to OnInstanceIdChangedAsync; valid gives
            // true, null or invalid gives false.
            try
            {
                _eventInstanceIdVariableHandle
                  = await ValueChangeCallbackHandler.AddValueConnectionAsync(_variableConnectionManager,
                                                          "__FAST.LMH.ComponentInstanceID",
                                                          OnInstanceIdChangedAsync).
                                                ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                _logger.Log($"AddConnectionAsync {exception.Message} {exception.InnerException}", LogType.Error);
            }

            if (_eventInstanceIdVariableHandle != null)
            {
                if (_eventInstanceIdVariableHandle.IsValid)
                {
                    _logger.Log($"InitInstanceId eventInstanceIdVariableHandle: {_eventInstanceIdVariableHandle}");
                    return true;
                }

                if (_eventInstanceIdVariableHandle?.IsValid == false)
                {
                    _logger.Log($"InitInstanceId eventInstanceIdVariableHandle: {_eventInstanceIdVariableHandle}", LogType.Error);

                    await _variableConnectionManager.ReleaseConnectionAsync(
                      "__FAST.LMH.ComponentInstanceID",
                      _valueInstanceIdChangeCallback).ConfigureAwait(false);
                }
            }

            return false;
        }

        /// <summary>
        /// Binds "__FAST.LMH.ResetComponentInstanceID" to OnResetInstanceIdChangedAsync, with the
        /// same release-on-invalid rule as the other Init methods.
        /// </summary>
        private async Task<bool> InitResetInstanceId()
        {
            try
            {
                _eventResetInstanceIdVariableHandle
                  = await ValueChangeCallbackHandler.AddValueConnectionAsync(_variableConnectionManager,
                                                          "__FAST.LMH.ResetComponentInstanceID",
                                                          OnResetInstanceIdChangedAsync).
                                                ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                _logger.Log($"AddConnectionAsync {exception.Message} {exception.InnerException}", LogType.Error);
            }

            if (_eventResetInstanceIdVariableHandle != null)
            {
                if (_eventResetInstanceIdVariableHandle.IsValid)
                {
                    _logger.Log($"InitResetInstanceId eventResetInstanceIdVariableHandle: {_eventInstanceIdVariableHandle}");
                    return true;
                }

                if (_eventResetInstanceIdVariableHandle?.IsValid == false)
                {
                    _logger.Log($"InitResetInstanceId eventResetInstanceIdVariableHandle: {_eventResetInstanceIdVariableHandle}", LogType.Error);

                    await _variableConnectionManager.ReleaseConnectionAsync(
                      "__FAST.LMH.ResetComponentInstanceID",
                      _valueResetInstanceIdChangeCallback).ConfigureAwait(false);
                }
            }

            return false;
        }

        /// <summary>
        /// For FAST Service no longer required
        /// </summary>
        private async Task<bool> InitLogbookTargetGroups()
        {
            try
            {
                _eventLogbookUpdateVariableHandle
                  = await ValueChangeCallbackHandler.AddValueConnectionAsync(_variableConnectionManager, "__FAST.LEM.UpdateLogbook",
                                                          OnUpdateLogbookChangedAsync).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                _logger.Log($"AddConnectionAsync {exception.Message} {exception.InnerException}", LogType.Error);
            }

            if (_eventLogbookUpdateVariableHandle != null)
            {
                if (_eventLogbookUpdateVariableHandle.IsValid)
                {
                    _logger.Log($"InitUpdateLogbook eventLogbookUpdateVariableHandle: {_eventLogbookUpdateVariableHandle}");
                    return true;
                }

                if (_eventLogbookUpdateVariableHandle.IsValid == false)
                {
                    await _variableConnectionManager.ReleaseConnectionAsync(
                      "__FAST.LEM.UpdateLogbook", _valueLogbookTargetGroupChangeCallback
                      ).ConfigureAwait(false);
                }
            }

            return false;
        }

        /// <summary>
        /// The registration call is not awaited, so this method completes as soon as the call
        /// returns.
        /// </summary>
        private async Task RegisterAlarmChangedHandler()
        {
            if (_lemServiceCurrentAlarms != null)
            {
                _lemServiceCurrentAlarms.RegisterLEMCurrentAlarmChangedAsync();
            }
        }

        /// <summary>
        /// Leaves the previous cache untouched when the provider or its error dictionary is
        /// missing.
        /// </summary>
        private void GetLogbook()
        {
            if (_lemServiceProvider != null && _lemServiceProvider.ErrorDictionary != null)
            {
                // The logbook service clears and fills one list on each read, and a read runs for each
                // change of the logbook file: reads are taken one at a time, each into its own copy.
                lock (_logbookReadLock)
                    _lemLogbookEntries = _logbookService.GetLogbook(_lemServiceProvider.ErrorDictionary, _languageServer).ToList();
                _logger.Log("GetLogbook");
                _logger.Log($"GetLogbook Number of Entries: {_lemLogbookEntries.Count}", LogType.Debug);
            }
        }

        /// <summary>
        /// Being async void, this handler cannot be awaited by the event source. It stores the
        /// snapshot, converts it to components and a count, and loads the logbook first if the
        /// cache is empty. It then passes components and entries to SetLEMCurrentAlarmsAsync,
        /// caches the JSON, and writes it only in certain server states.
        /// </summary>
        private async void LEMServiceInterface_LEMCurrentAlarmsChanged(
                                        object sender, LEMCurrentAlarmsChangedEventArgs e)
        {
            _logger.Log("LEMServiceInterface_LEMCurrentAlarmsChanged");

            _lemCurrentAlarms = e.LEMCurrentAlarms;
            // A null snapshot ends the handler and leaves the previous JSON and count as they
            // were.
            if (_lemCurrentAlarms != null)
            {
                var currentAlarmsComponents =
                  LEMServiceCurrentAlarmsStaticFunctions.GetCurrentLEMAlarms(_lemCurrentAlarms, ref _numberOfCurrentAlarms);
                // The logbook is loaded before SetLEMCurrentAlarmsAsync because that call takes
                // the entries along with the alarms.
                if (_lemLogbookEntries.IsNullOrEmpty())
                {
                    GetLogbook();
                }

                var result =
                    await _lemServiceCurrentAlarms.SetLEMCurrentAlarmsAsync(currentAlarmsComponents, _lemLogbookEntries).ConfigureAwait(false);

                _logger.Log($"SetLEMCurrentAlarms Result: {result}");

                // Cached whatever the server status, so OnActivateAsync can write it later.
                _jsonCurrentAlarms = _lemJson.GetJson(currentAlarmsComponents);

                _logger.Log(" --------------------------- currentAlarmsComponents >>>>>>>>>>>>>>>>>>>>>>>>> ");
                _logger.Log("\n\n " + _jsonCurrentAlarms + " \n", LogType.Debug);
                _logger.Log(" <<<<<<<<<<<<<<<<<<<<<<<<<<< currentAlarmsComponents ------------------------- ");

                _logger.Log("Ready for writing to vw7 variable server");

                var resultStatus = await GetStatusAsync().ConfigureAwait(true);

                // The status is checked after serializing; while the server is Activating, the
                // write is left to OnActivateAsync's continuation, which reads the cached JSON.
                if (resultStatus.Status == RemServerRuntimeStatus.Initialized || resultStatus.Status == RemServerRuntimeStatus.Activated)
                {
                    _logger.Log("Ready for writing to vw7 variable server");

                    if (_jsonCurrentAlarms != null)
                    {
                        await _lemServiceCurrentAlarms.WriteLEMCurrentAlarmsVariableAsync(_jsonCurrentAlarms, _numberOfCurrentAlarms).ConfigureAwait(false);
                    }
                    else
                    {
                        _logger.Log("LEMServiceInterface_LEMCurrentAlarmsChanged : Error - _jsonCurrentAlarms = null!", LogType.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Acts only on true; for null or false it returns a completed task with no other work. A
        /// non-bool value makes the cast throw InvalidCastException.
        /// </summary>
        private Task OnRequestResetCurrentAlarmsAsync(VariableValueChange<object> arg)
        {
            int success;

            TraceSource.TraceVerbose(LEMServiceTraceGroups.Informational, "OnRequestResetCurrentAlarmsAsync LEMService");

            _logger.Log($"OnRequestResetCurrentAlarmsAsync LEMService {arg.ChangeSource} {arg.ErrorCode} {arg.Quality} {arg.PreviousValue} {arg.Value}");

            var value = arg.Value;
            if (value == null || !(bool)value)
                return Task.FromResult(-1);

            var currentAlarmsComponents =
                LEMServiceCurrentAlarmsStaticFunctions.GetCurrentLEMAlarms(_lemCurrentAlarms, ref _numberOfCurrentAlarms);

            var resultTargetGroup = _lemServiceCurrentAlarms.ClearLEMAllCurrentAlarmsAsync(currentAlarmsComponents);

            success = 0;

            // The provider reset and the reset of the request variable run only after the clear
            // task completes, after this method has already returned.
            resultTargetGroup.GetAwaiter().OnCompleted
               (() =>
               {
                   success = _lemServiceProvider.RequestResetCurrentAlarms();

                   _lemServiceRequestReset.ResetLEMRequestResetVariableAsync();
               });

            return Task.FromResult(success);
        }

        /// <summary>
        /// Reacts only to a value whose text parses as a boolean true. For example, true gives
        /// "True", which parses, so the change is logged; 1 gives "1", which fails to parse and
        /// yields false, so the change is ignored.
        /// </summary>
        private Task OnValueChangedCurrentAlarmsAsync(VariableValueChange<object> arg)
        {
            bool.TryParse(arg.Value.ToString(), out bool value);

            // Nothing beyond logging happens for a true value; current alarms come from the
            // provider event, not from this variable.
            if (!value)
                return Task.CompletedTask;

            _logger.Log($"OnValueChangedCurrentAlarmsAsync LEMService {arg.ChangeSource} {arg.ErrorCode} {arg.Quality} {arg.PreviousValue} {arg.Value}");

            return Task.CompletedTask;
        }

        /// <summary>
        /// Does not await anything, so it returns as soon as the logbook read is queued; the rest
        /// runs in a continuation after that read completes.
        /// </summary>
        private async void LEMServiceInterface_LEMHistoricalLogbookChanged(
                                     object sender, LEMHistoricalLogbookChangedEventArgs e)
        {

            if (_logbookService == null)
                return;

            _logger.Log("LEMServiceInterface_LEMHistoricalLogbookChanged before ");

            var resultTask = Task.Run(() =>
            {
                GetLogbook();
            });

            // In the continuation, the initial options are set once and the page is reset to 1.
            // The cache is then filtered, one page is selected and serialized with ordering, and
            // written together with its count and the total.
            resultTask.GetAwaiter().OnCompleted
                (() =>
                {
                    if (_initialization)
                    {
                        _initialization = false;

                        _logbookFilterOptions =
                          _lemServiceLogbookFilterOptions.SetLogbookFilterOptionsInitial();
                    }

                    // any page number from last history can be removed !
                    _logbookFilterOptions =
                      _lemServiceLogbookFilterOptions.
                         SetLogbookFilterOptionsPageNumber(pageNumber: 1, _logbookFilterOptions);

                    // Re-filters from the full cache each time, so entries added by the reload are
                    // filtered too.
                    _lemFilteredLogbookEntries =
                      _lemServiceLogbookFilterOptions.GetFilteredLogbook(
                                                                   _lemLogbookEntries,
                                                                   _lemFilteredLogbookEntries,
                                                                   _logbookFilterOptions);

                    var lemSelectionFilteredLogbookEntriesReversed =
                    _lemServiceLogbookFilterOptions.
                                GetSelectionOfFilteredLogbook(
                                                          _lemLogbookEntries,
                                                          _lemFilteredLogbookEntries,
                                                          _logbookFilterOptions);

                    // This first JSON is replaced by the ordered JSON on the next statement.
                    var jsonLogbook = _lemJson.GetJsonWithTimeStamp(
                                          lemSelectionFilteredLogbookEntriesReversed);

                    // Assumes _logbookFilterOptions is non-null, which the initialization branch
                    // guarantees on the first run.
                    jsonLogbook = _lemJson.GetJsonWithTimeStampAndOrderBy(
                                                lemSelectionFilteredLogbookEntriesReversed,
                                                _logbookFilterOptions.orderBy);

                    _logger.Log(" --------------------------- logbookEntries as structure >>>>>>>>>>>>>>>>>>>>>>>>> ");
                    _logger.Log("\n\n " + jsonLogbook + " \n", LogType.Debug);
                    _logger.Log(" <<<<<<<<<<<<<<<<<<<<<<<<<<< logbookEntries as structure ------------------------- ");

                    // An empty cache stops before any write, so the update variable is not reset
                    // in that case either.
                    if (_lemLogbookEntries.IsNullOrEmpty())
                        return;

                    _logger.Log("Ready for writing to vw7 variable server");

                    // The write task is not awaited; the update-variable reset below may start
                    // before the write finishes.
                    var success = _lemServiceLogbook.WriteLEMLogbookVariablesAsync(
                                        jsonLogbook,
                                        lemSelectionFilteredLogbookEntriesReversed.Count(),
                                        _logbookService.NumberOfLogbookEntries).
                                      ConfigureAwait(false);

                    _logger.Log($"LEMServiceInterface_LEMHistoricalLogbookChanged after ");

                    // Resetting this variable lets a later change of "__FAST.LEM.UpdateLogbook" to
                    // true act again.
                    _lemServiceLogbook.ResetLEMUpdateLogbookVariableAsync();
                });
        }

        /// <summary>
        /// Proceeds for any non-null value except a bool false. For example, a bool false returns
        /// at once, while a string "false" passes because only a bool is tested.
        /// </summary>
        private async Task OnRequestLogbookFilterAsync(VariableValueChange<object> arg)
        {
            if (arg.Value == null || arg.Value is bool value && !value)
                return;

            _logger.Log("OnRequestLogbookFilterAsync LEMService");
            var jsonLogbookFilterOptions =
            _lemServiceLogbookFilterOptions.ReadLEMLogbookFilterOptions();

            // Tries the timestamped wrapper first; its V holds the options when the request
            // carries one.
            _logbookFilterOptionsTimeStamp =
              _lemJson.GetObjectFromJson<LogbookFilterOptionsTimeStamp>(jsonLogbookFilterOptions);

            // With no V, the same JSON is read as plain options, and defaults are used when that
            // fails too.
            if ( _logbookFilterOptionsTimeStamp?.V == null )
            {
                _logbookFilterOptions = _lemJson.GetObjectFromJson<LogbookFilterOptions>(jsonLogbookFilterOptions);
                if ( _logbookFilterOptions == null)
                {
                    // Defaults are page 1 with 50 entries, empty filter arrays, and ascending
                    // order on field "T".
                    _logbookFilterOptions = new LogbookFilterOptions();
                    _logbookFilterOptions.lcid = 1033;
                    _logbookFilterOptions.pageNumber = 1;
                    _logbookFilterOptions.pageSize = 50; 
                    _logbookFilterOptions.severities = Array.Empty<int>();
                    _logbookFilterOptions.layers = Array.Empty<int>();
                    _logbookFilterOptions.componentNames = Array.Empty<string>();
                    _logbookFilterOptions.componentTypes = Array.Empty<int>();
                    _logbookFilterOptions.targetGroups = Array.Empty<int>();
                    _logbookFilterOptions.orderBy = new OrderBy[] {
                         new OrderBy
                        {
                            direction = Direction.Ascending, field = "T"} };
                }
            }
            else
            {
                _logbookFilterOptions = _logbookFilterOptionsTimeStamp?.V;
            }

            // Unlike the logbook-change path, the page number from the request is kept, not reset
            // to 1.
            _lemFilteredLogbookEntries =
            _lemServiceLogbookFilterOptions.GetFilteredLogbook(
                                                         _lemLogbookEntries,
                                                         _lemFilteredLogbookEntries,
                                                         _logbookFilterOptions);

            var lemSelectionFilteredLogbookEntriesReversed =
            _lemServiceLogbookFilterOptions.
                        GetSelectionOfFilteredLogbook(
                                                  _lemLogbookEntries,
                                                  _lemFilteredLogbookEntries,
                                                  _logbookFilterOptions);

            var jsonLogbook = _lemJson.GetJsonWithTimeStamp(
                lemSelectionFilteredLogbookEntriesReversed);

            // This fallback applies only to options that arrived without an order. It picks
            // descending by "T", while the built-in defaults above pick ascending.
            if ( _logbookFilterOptions.orderBy.IsNullOrEmpty() )
            {
                _logbookFilterOptions.orderBy = new OrderBy[] {
                new OrderBy
                {
                    direction = Direction.Descending, field = "T"           
                }  
            };
            }

            jsonLogbook = _lemJson.GetJsonWithTimeStampAndOrderBy(
                                        lemSelectionFilteredLogbookEntriesReversed,
                                        _logbookFilterOptions.orderBy);

            _logger.Log(" --------------------------- logbookEntries as structure >>>>>>>>>>>>>>>>>>>>>>>>> ");
            _logger.Log("\n\n " + jsonLogbook + " \n", LogType.Debug);
            _logger.Log(" <<<<<<<<<<<<<<<<<<<<<<<<<<< logbookEntries as structure ------------------------- ");

            // Without cached entries nothing is written, even though filtering already ran.
            if (_lemLogbookEntries.IsNullOrEmpty())
                return;

            _logger.Log("Ready for writing to vw7 variable server");

            // Written with the page's entry count and the logbook service's total entry count.
            var success = _lemServiceLogbook.WriteLEMLogbookVariablesAsync(jsonLogbook,
                                            lemSelectionFilteredLogbookEntriesReversed.Count(),
                                            _logbookService.NumberOfLogbookEntries).ConfigureAwait(false);

            success.GetAwaiter().OnCompleted
               (() =>
               {
                   _logger.Log("OnRequestLogbookFilterAsync success: OnCompleted");
               });
        }

        /// <summary>
        /// Re-serves the last filtered result without re-filtering, so _lemFilteredLogbookEntries
        /// and _logbookFilterOptions must have been set by a logbook change or filter request
        /// before; a null options object throws here.
        /// </summary>
        private async Task OnRequestLogbookTriggerAsync(VariableValueChange<object> arg)
        {
            if (arg.Value == null || arg.Value is bool value && !value)
                return;

            _logger.Log("OnRequestLogbookTriggerAsync LEMService");
            var lemSelectionFilteredLogbookEntriesReversed =
            _lemServiceLogbookFilterOptions.
                        GetSelectionOfFilteredLogbook(
                                                  _lemLogbookEntries,
                                                  _lemFilteredLogbookEntries,
                                                  _logbookFilterOptions);

            var jsonLogbook = _lemJson.GetJsonWithTimeStamp(
                lemSelectionFilteredLogbookEntriesReversed);

            jsonLogbook = _lemJson.GetJsonWithTimeStampAndOrderBy(
                lemSelectionFilteredLogbookEntriesReversed,
                _logbookFilterOptions.orderBy);

            _logger.Log(" --------------------------- logbookEntries as structure >>>>>>>>>>>>>>>>>>>>>>>>> ");
            _logger.Log("\n\n " + jsonLogbook + " \n", LogType.Debug);
            _logger.Log(" <<<<<<<<<<<<<<<<<<<<<<<<<<< logbookEntries as structure ------------------------- ");

            if (_lemLogbookEntries.IsNullOrEmpty())
                return;

            _logger.Log("Ready for writing to vw7 variable server");

            var success = _lemServiceLogbook.WriteLEMLogbookVariablesAsync(jsonLogbook,
                                                           lemSelectionFilteredLogbookEntriesReversed.Count(),
                                                           _logbookService.NumberOfLogbookEntries).ConfigureAwait(false);

            // The trigger variable is reset only after the write completes, so the next true value
            // can trigger again.
            success.GetAwaiter().OnCompleted
               (() =>
               {
                   _lemServiceLogbook.ResetLEMRequestLogbookTriggerVariableAsync();

               });
        }

        /// <summary>
        /// Acts only on a bool true; the cast throws InvalidCastException for other non-null types.
        /// The order is: delete the file, clear the logbook variable, reset the delete variable,
        /// then rebuild the logbook.
        /// </summary>
        private async Task<bool> OnDeleteLogbookChangedAsync(VariableValueChange<object> arg)
        {
            _logger.Log($"OnDeleteLogbookChangedAsync LEMService {arg.ChangeSource} {arg.ErrorCode} {arg.Quality} {arg.PreviousValue} {arg.Value}");

            if (arg.Value == null || !(bool)arg.Value)
                return false;

            _lemServiceProvider.DeleteLEMHistoricalLogbookFile();

            // An empty string with Program as the change source clears the published logbook right
            // away, before the rebuild.
            var variableValues = new List<RemValueWithFullName>
                                            {
                                              new RemValueWithFullName
                                                  {
                                                    VariableFullName =
                                                      "__FAST.LEM.Logbook",
                                                    ChangeSource =
                                                      RemChangeSources.Program,
                                                    Value = string.Empty
                                                  }
                                              };

            var result = await _variableConnectionManager.SetVariableValuesAsync(variableValues).ConfigureAwait(false);
            // On a failed write it returns false without resetting the delete variable or
            // rebuilding the logbook.
            if (!result.Succeeded)
                return result.Succeeded;

            _logger.Log($"OnDeleteLogbookChangedAsync SetVariableValuesAsync LEMService {result.Succeeded}");

            await _lemServiceLogbook.ResetLEMDeleteLogbookVariableAsync();
            _logger.Log($"OnDeleteLogbookChangedAsync ResetLEMRequestResetVariableAsync");

            // Run after the delete variable reset; its result is not checked.
            _lemServiceProvider.UpdateLEMHistoricalLogbook();

            return result.Succeeded;
        }

        /// <summary>
        /// Acts only on a bool true and runs the provider update synchronously. The update variable
        /// is not reset here but in LEMServiceInterface_LEMHistoricalLogbookChanged.
        /// </summary>
        private async Task<bool> OnUpdateLogbookChangedAsync(VariableValueChange<object> arg)
        {
            if (arg.Value == null || !(bool)arg.Value)
                return false;

            _logger.Log($"OnUpdateLogbookChangedAsync LEMService {arg.ChangeSource} {arg.ErrorCode} {arg.Quality} {arg.PreviousValue} {arg.Value}");

            int success = _lemServiceProvider.UpdateLEMHistoricalLogbook();

            _logger.Log($"OnUpdateLogbookChangedAsync ResetLEMUpdateLogbookVariableAsync - Success: {success}");

            // Only a provider result of exactly 1 counts as success; every other value, 0 or
            // negative included, gives false.
            if (success == 1)
            {
                return true;
            }
            return false;
        }

        private async Task<bool> OnInstanceIdChangedAsync(VariableValueChange<object> arg)
        {
            // Any non-null value except a bool false is accepted and stored as text via ToString.
            if (arg.Value == null || arg.Value is bool value && !value)
                return false;

            _logger.Log($"OnInstanceIdChangedAsync LEMService  {arg.Value}");

            // When no filter options exist yet, neither the options nor the module receive the id,
            // and the method still returns true.
            if (_logbookFilterOptions != null)
            {
                _logbookFilterOptions.instanceId = arg.Value?.ToString();

                _lemServiceLogbookFilterOptions.InstanceId =
                  arg.Value?.ToString();
            }

            _logger.Log($"OnInstanceIdChangedAsync ResetLEMInstanceIdVariableAsync");

            return true;
        }

        /// <summary>
        /// Acts only on a bool true and sets the module's instance id to the fixed string "0x0".
        /// The instance id in _logbookFilterOptions keeps its old value.
        /// </summary>
        private async Task<bool> OnResetInstanceIdChangedAsync(VariableValueChange<object> arg)
        {
            if (arg.Value == null || !(bool)arg.Value)
                return false;

            _logger.Log($"OnResetInstanceIdChangedAsync LMHService {arg.ChangeSource} {arg.ErrorCode} {arg.Quality} {arg.PreviousValue} {arg.Value}");

            if (_lemServiceLogbookFilterOptions != null)
            {
                _lemServiceLogbookFilterOptions.InstanceId = "0x0";
            }

            _logger.Log($"OnResetInstanceIdChangedAsync ResetLEMInstanceIdVariableAsync");

            // The result is whatever the variable reset reports.
            return await _lemServiceLogbook.ResetLMHInstanceIdVariableAsync();
        }

    }
}
