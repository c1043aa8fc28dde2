using System.Threading.Tasks;
using FAST.UI.LEM;
using FAST.UI.Logging.Contracts;
using RaldeRen.Runtime;
using RaldeRen.Runtime.AlarmServer;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RuntimeManagement;

namespace FAST.UI.Runtime
{
    /// <summary>
    /// The initialization step 020's LEMService lacks (the runtime base declares it abstract): it gets the
    /// runtime servers as 021's version does, builds the helper objects the handlers use (nothing else
    /// creates them), and attaches the provider events that OnExitAsync detaches. It reports Initialized,
    /// the status in which InitLEMService runs its startup work and the handlers write their variables.
    /// </summary>
    public partial class LEMService
    {
        protected override async Task<RemServerRuntimeStatus> OnInitAsync()
        {
            _logger.Log("OnInitAsync LEMService", LogType.Info);

            _objectService = ObjectService;
            _alarmServer = ObjectService.GetObject<IAlarmServer>();
            if (_alarmServer == null)
            {
                TraceSource.TraceError(LEMServiceTraceGroups.Initialization, "Failed to GetObject of the AlarmServer.");
            }
            _languageServer = ObjectService.GetObject<ILanguageServer>();
            if (_languageServer == null)
            {
                TraceSource.TraceError(LEMServiceTraceGroups.Initialization, "Failed to GetObject of the LanguageServer.");
            }
            _variableConnectionManager = ObjectService.GetObject<IVariableConnectionManager>();
            if (_variableConnectionManager == null)
            {
                TraceSource.TraceError(LEMServiceTraceGroups.Initialization, "Failed to GetObject of the VariableConnectionManager.");
            }
            _variableServer = ObjectService.GetObject<IVariableServer>();
            if (_variableServer == null)
            {
                TraceSource.TraceError(LEMServiceTraceGroups.Initialization, "Failed to GetObject of the VariableServer.");
            }

            _lemServiceCurrentAlarms = new LEMServiceCurrentAlarms(_logger, _variableConnectionManager, _alarmServer, _languageServer,
                _lmhServiceProvider, _lemServiceProvider, _objectService, _logbookService, _lxdService);
            _lemServiceLogbook = new LEMServiceLogbook(_logger, _variableConnectionManager, _variableServer);
            _lemServiceLogbookFilterOptions = new LEMServiceLogbookFilterOptions(_logger, _variableConnectionManager, _lmhServiceProvider, _lemServiceProvider);
            _lemServiceTargetGroups = new LEMServiceTargetGroups(_logger, _variableConnectionManager);
            _lemServiceRequestReset = new LEMServiceRequestReset(_logger, _variableConnectionManager);

            _logbookService.Init();
            await _lemServiceProvider.Init().ConfigureAwait(false);
            _lemServiceProvider.LEMServiceActive = true;
            _lemServiceProvider.LEMCurrentAlarmsChanged += LEMServiceInterface_LEMCurrentAlarmsChanged;
            _lemServiceProvider.LEMHistoricalLogbookChanged += LEMServiceInterface_LEMHistoricalLogbookChanged;

            return RemServerRuntimeStatus.Initialized;
        }
    }
}
