/*
 * Writes false to the runtime variable named by LEMRequestResetVariableName through the variable
 * connection manager and reports whether the write succeeded, logging each outcome. The instance
 * holds only its injected logger and manager, so it can be called repeatedly.
 */
using FAST.UI.Logging.Contracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.Runtime.VariableServer;

namespace FAST.UI.LEM
{
    public class LEMServiceRequestReset : ILEMServiceRequestReset
    {
        /// <summary>
        /// logger
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// VariableConnectionManager
        /// </summary>
        private readonly IVariableConnectionManager _variableConnectionManager;

        /// <summary>
        ///  LEM Request Reset VariableName
        /// </summary>
        public const string LEMRequestResetVariableName = "__FAST.LEM.RequestReset";

        /// <summary>
        /// Neither argument is checked here. The logger must not be null, because every path of
        /// ResetLEMRequestResetVariableAsync logs, and the null-manager path does so outside the
        /// try block.
        /// </summary>
        public LEMServiceRequestReset(ILogger logger, IVariableConnectionManager variableConnectionManager)
        {
            _logger = logger;
            _variableConnectionManager = variableConnectionManager;
        }

        /// <summary>
        /// Resets the LEMRequestResetVariable to false
        /// </summary>
        public async Task<bool> ResetLEMRequestResetVariableAsync()
        {
            // A missing manager is logged and gives false without any attempt to write.
            if (_variableConnectionManager == null)
            {
                _logger.Log($"ResetLEMRequestResetVariableAsync value failed: variableServer : null");
                return false;
            }

            try
            {
                // The list holds a single value marked with the System change source.
                var variableValues = new List<RaldeRen.RemoteService.RemValueWithFullName>
                {
                    new RaldeRen.RemoteService.RemValueWithFullName()
                    {
                        VariableFullName = LEMRequestResetVariableName,
                        ChangeSource = RaldeRen.RemoteService.RemChangeSources.System,
                        Value = false
                    }
                };

                var result = await _variableConnectionManager.SetVariableValuesAsync(variableValues).ConfigureAwait(false);

                _logger.Log($"ResetLEMRequestResetVariableAsync SetVariableValuesAsync Result: {result.Succeeded}");

                // The manager's Succeeded flag is passed through unchanged. Any exception from the
                // write is logged as an error with its message and becomes false, so the task does
                // not fault.
                return result.Succeeded;
            }
            catch (Exception ex)
            {
                _logger.Log("ResetLEMRequestResetVariableAsync Value: WriteAsync failed: " + ex.Message, LogType.ERR);
                return false;
            }
        }
    }
}
