/*
 * Writes and probes two runtime variables through a variable connection manager: a JSON
 * device-tree string and a component count. Existence checks go through a variable server. Each
 * public method logs its step and turns any exception into a logged error and a neutral result
 * (false or a fixed string), so nothing propagates to the caller. The runtime service calls
 * CheckLMHFunctionViewVariable first and calls WriteLMHFunctionViewVariablesAsync only when that
 * check passes, so a write is attempted only when the tree variable already exists and holds a
 * value.
 */
using FAST.UI.LMH.Contracts;
using FAST.UI.Logging.Contracts;
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;

namespace FAST.UI.LMH
{
    public class LMHServiceFunctionView : ILMHServiceFunctionView
    {
        /// <summary>
        /// Full variable names are public constants, so every caller reads and writes the same
        /// entries.
        /// </summary>
        public const string LMHFunctionViewVariableName = "__FAST.LMH.DeviceTree";
        public const string FastServicesVariableName = "__FAST.Services";
        public const string LMHNumberOfComponentsVariableName = "__FAST.LMH.NumberOfComponents";
        private readonly ILogger _logger;
        private readonly IVariableConnectionManager _variableConnectionManager;
        private readonly IVariableServer _variableServer;

        /// <summary>
        /// Dependencies are stored as given, without null checks. The read and write methods guard
        /// only the connection manager, while CheckLMHFunctionViewVariable relies on its catch
        /// block when a dependency is null.
        /// </summary>
        public LMHServiceFunctionView(ILogger logger, IVariableConnectionManager variableConnectionManager, IVariableServer variableServer) 
        { 
            _logger = logger;
            _variableConnectionManager = variableConnectionManager;
            _variableServer = variableServer;
        }
 
        public async Task<bool> WriteLMHFunctionViewVariablesAsync(string lmhFunctionView, int lmhNumberOfComponents)
        {
            // With no connection manager nothing can be written, so the call reports failure
            // instead of throwing.
            if (_variableConnectionManager == null) return false;
 
            _logger.Log("WriteLMHFunctionViewVariablesAsync Value: LMHFunctionViewVariableName: " + LMHFunctionViewVariableName, LogType.DBG);

            try
            {
                // Both values go into one batch marked as an internal change, so a single
                // SetVariableValuesAsync call submits the tree and its count together. The count
                // is sent as an int and the tree as the string given, which may be null.
                var valueMapping = new List<RemValueWithFullName>() { new RemValueWithFullName() { VariableFullName = LMHFunctionViewVariableName, ChangeSource = RaldeRen.RemoteService.RemChangeSources.Internal, Value = lmhFunctionView },
                    new RemValueWithFullName() { VariableFullName = LMHNumberOfComponentsVariableName, ChangeSource = RaldeRen.RemoteService.RemChangeSources.Internal, Value = lmhNumberOfComponents } 
                };
                var result = await _variableConnectionManager.SetVariableValuesAsync(valueMapping);
                _logger.Log($"WriteLMHFunctionViewVariablesAsync SetVariableValuesAsync Result: {result.Succeeded}", LogType.DBG);

                // Success is exactly what the batch result reports; a failed set shows up only in
                // this flag and the debug log.
                return result.Succeeded;
            }
            catch (System.Exception ex)
            {
                // Any exception, including one raised by the awaited batch call, is logged at
                // error level and mapped to false.
                _logger.Log("WriteLMHFunctionViewVariablesAsync Value: WriteAsync failed: " + ex.Message, LogType.ERR);

                return false;
            }
        }

        public async Task<string> ReadLMHFunctionViewVariableAsync()
        {
            // An empty string signals that no connection manager is present, which callers can
            // tell apart from the strings returned after a read attempt.
            if (_variableConnectionManager == null) return string.Empty;

            _logger.Log("ReadLMHFunctionViewVariableAsync Value: LMHFunctionViewVariableName: " + LMHFunctionViewVariableName, LogType.DBG);

            try
            {
                // ConfigureAwait(false) lets the continuation, including the logging below, run
                // off the caller's synchronization context.
                object result = await _variableConnectionManager.GetValueAsync(LMHFunctionViewVariableName)
                .ConfigureAwait(false);

                _logger.Log($"ReadLMHFunctionViewVariableAsync GetValueAsync Value:  {LMHFunctionViewVariableName} : {result}", LogType.DBG);
                return "empty handles";
            }
            catch (System.Exception ex)
            {
                _logger.Log("ReadLMHFunctionViewVariableAsync Value: ReadAsync failed: " + ex.Message, LogType.ERR);
                // A failed read is signalled by this fixed marker string rather than by an
                // exception.
                return "exception";
            }
        }

        /// <summary>
        /// Returns true only when the server reports that the tree variable exists and its current
        /// value is not null. Existence is checked first, so no read is attempted for a missing
        /// variable.
        /// </summary>
        public async Task<bool> CheckLMHFunctionViewVariable()
        {
            try
            {
                if (_variableServer.IsExistingVariable(LMHFunctionViewVariableName))
                {
                    object result = await _variableConnectionManager.GetValueAsync(LMHFunctionViewVariableName)
                          .ConfigureAwait(false);
                    // An existing variable whose value is null falls through to the final return
                    // false.
                    if (result != null)
                    {
                        _logger.Log($"CheckLMHFunctionViewVariable succeeded {result}", LogType.MSG);
                        _logger.Log("CheckLMHFunctionViewVariable succeeded", LogType.DBG);
                        return true;
                    }
                }
                else
                {
                    return false;
                }
              }                
            catch (System.Exception ex)
            {
                // A null variable server or connection manager throws inside the try, is logged
                // here, and is reported as false below.
                _logger.Log("CheckLMHFunctionViewVariable failed: " + ex.Message, LogType.ERR);
            }

            return false;
        }

    }
}
